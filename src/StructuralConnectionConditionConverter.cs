using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;
using IFC2X3;
using EbInstanceModel;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters;

/// <summary>
/// Provides a function to convert a <see cref="IfcStructuralConnectionCondition"/> instance into an <see cref="IFCAnyHandle"/>.
/// </summary>
public static class StructuralConnectionConditionConverter
{
    /// <summary>
    /// Convert the <see cref="IfcStructuralConnectionCondition"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralConnectionCondition condition)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(condition.EIN);
        if (result != null)
        {
            return result;
        }

        if (condition is IfcSlippageConnectionCondition slippageCondition)
        {
            return slippageCondition.ToIFCAnyHandle();
        }
        if (condition is IfcFailureConnectionCondition failureCondition)
        {
            return failureCondition.ToIFCAnyHandle();
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralConnectionCondition);
        condition.SetStructuralConnectionCondition(result);
        ASExporter.RegisterToCache(condition.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcSlippageConnectionCondition"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcSlippageConnectionCondition condition)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(condition.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcSlippageConnectionCondition);
        if (condition.SlippageX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SlippageX", ((REAL)condition.SlippageX).Value.ToScaledLength());
        }
        if (condition.SlippageY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SlippageY", ((REAL)condition.SlippageY).Value.ToScaledLength());
        }
        if (condition.SlippageZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SlippageZ", ((REAL)condition.SlippageZ).Value.ToScaledLength());
        }
        condition.SetStructuralConnectionCondition(result);
        ASExporter.RegisterToCache(condition.EIN, result);
        return result;
    }
    /// <summary>
    /// Convert the <see cref="IfcFailureConnectionCondition"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcFailureConnectionCondition condition)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(condition.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcFailureConnectionCondition);
        if (condition.TensionFailureX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TensionFailureX", ((REAL)condition.TensionFailureX).Value);
        }
        if (condition.TensionFailureY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TensionFailureY", ((REAL)condition.TensionFailureY).Value);
        }
        if (condition.TensionFailureZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TensionFailureZ", ((REAL)condition.TensionFailureZ).Value);
        }
        if (condition.CompressionFailureX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "CompressionFailureX", ((REAL)condition.CompressionFailureX).Value);
        }
        if (condition.CompressionFailureY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "CompressionFailureY", ((REAL)condition.CompressionFailureY).Value);
        }
        if (condition.CompressionFailureZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "CompressionFailureZ", ((REAL)condition.CompressionFailureZ).Value);
        }
        condition.SetStructuralConnectionCondition(result);
        ASExporter.RegisterToCache(condition.EIN, result);
        return result;
    }

    private static void SetStructuralConnectionCondition(this IfcStructuralConnectionCondition condition, IFCAnyHandle handle)
    {
        if (null != condition.Name)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "Name", ((STRING)condition.Name).Value);
        }
    }
}
