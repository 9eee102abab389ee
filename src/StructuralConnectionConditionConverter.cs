/*
 * Turns a structural connection condition into an IFC handle in the export file, creating at most
 * one handle per EIN by checking the exporter's cache first and registering the new handle only
 * after its attributes are written. The base overload sends slippage and failure conditions to
 * their own overloads at run time, because extension methods bind on the static type. Each
 * overload creates its specific entity and writes only the attributes that have values. It then
 * writes the shared Name through the private helper before caching.
 */
using Autodesk.Revit.DB.IFC;
using IFC2X3;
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
        // A cached handle means this EIN was already converted, possibly by a subtype overload, so
        // the same handle is returned rather than a duplicate entity.
        IFCAnyHandle result = ASExporter.GetHandleFromCache(condition.EIN);
        if (result != null)
        {
            return result;
        }

        // A slippage condition held in a base-typed variable would otherwise be exported as a
        // plain IfcStructuralConnectionCondition without its slippage values.
        if (condition is IfcSlippageConnectionCondition slippageCondition)
        {
            return slippageCondition.ToIFCAnyHandle();
        }
        if (condition is IfcFailureConnectionCondition failureCondition)
        {
            return failureCondition.ToIFCAnyHandle();
        }

        // Reached only for instances of neither subtype; the plain entity carries just the Name.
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
        // Slippage values are lengths, so they pass through ToScaledLength before being written;
        // an absent axis is left unset in the entity.
        if (condition.SlippageX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SlippageX", condition.SlippageX.Value.ToScaledLength());
        }
        if (condition.SlippageY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SlippageY", condition.SlippageY.Value.ToScaledLength());
        }
        if (condition.SlippageZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SlippageZ", condition.SlippageZ.Value.ToScaledLength());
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
        // Failure values are written unscaled, unlike slippage; each of the six optional values is
        // written only when present.
        if (condition.TensionFailureX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TensionFailureX", condition.TensionFailureX.Value);
        }
        if (condition.TensionFailureY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TensionFailureY", condition.TensionFailureY.Value);
        }
        if (condition.TensionFailureZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TensionFailureZ", condition.TensionFailureZ.Value);
        }
        if (condition.CompressionFailureX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "CompressionFailureX", condition.CompressionFailureX.Value);
        }
        if (condition.CompressionFailureY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "CompressionFailureY", condition.CompressionFailureY.Value);
        }
        if (condition.CompressionFailureZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "CompressionFailureZ", condition.CompressionFailureZ.Value);
        }
        condition.SetStructuralConnectionCondition(result);
        ASExporter.RegisterToCache(condition.EIN, result);
        return result;
    }

    /// <summary>
    /// Writes the Name attribute shared by every connection condition entity; a null Name leaves
    /// the attribute unset. Each overload calls it after its own attributes and before registering
    /// the handle.
    /// </summary>
    private static void SetStructuralConnectionCondition(this IfcStructuralConnectionCondition condition, IFCAnyHandle handle)
    {
        if (null != condition.Name)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "Name", condition.Name.Value);
        }
    }
}
