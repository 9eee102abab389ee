/*
 * Converts the structural load hierarchy into IFC handles in the export file, creating each entity
 * once per EIN through the exporter's cache. The public overloads form a dispatch chain down the
 * type tree. The IfcStructuralLoad overload hands static loads on, and the static overload picks
 * single force, linear force, planar force, single displacement or temperature. The single force
 * and single displacement overloads in turn pick their warping and distortion subtypes. The most
 * derived overload creates the entity, writes its own optional attributes, then calls private
 * helpers for the inherited ones down to Name, and only then registers the handle. Displacement
 * lengths are scaled with ToScaledLength; forces, moments, rotations and temperatures are written
 * as given.
 */
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters;

/// <summary>
/// Provides a function to convert a <see cref="IfcStructuralLoad"/> instance into an <see cref="IFCAnyHandle"/>.
/// </summary>
public static class StructuralLoadConverter
{
    /// <summary>
    /// Convert the <see cref="IfcStructuralLoad"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoad load)
    {
        // Returning the cached handle keeps repeated conversions of one EIN pointing to the same
        // entity; subtype overloads register under the same EIN, so the hit can come from any
        // level of the chain.
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        // Extension overloads bind on the compile-time type, so this runtime check is what lets a
        // derived load reach its specific overload. Example: an
        // IfcStructuralLoadSingleForceWarping passed as IfcStructuralLoad comes here, then goes to
        // the static overload, then the single force overload, then the warping overload, which
        // finally creates the IfcStructuralLoadSingleForceWarping entity.
        if (load is IfcStructuralLoadStatic loadStatic)
        {
            return loadStatic.ToIFCAnyHandle();
        }

        // Only a load that is not static is exported as this plain entity, with nothing but its
        // Name.
        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoad);

        load.SetStructuralLoad(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadStatic"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadStatic load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        // Warping and distortion loads are diverted further down, inside the single force and
        // single displacement overloads, so this level needs only the five direct branches.
        if (load is IfcStructuralLoadSingleForce loadSingleForce)
        {
            return loadSingleForce.ToIFCAnyHandle();
        }
        if (load is IfcStructuralLoadLinearForce loadLinearForce)
        {
            return loadLinearForce.ToIFCAnyHandle();
        }
        if (load is IfcStructuralLoadPlanarForce loadPlanarForce)
        {
            return loadPlanarForce.ToIFCAnyHandle();
        }
        if (load is IfcStructuralLoadSingleDisplacement loadSingleDisplacement)
        {
            return loadSingleDisplacement.ToIFCAnyHandle();
        }
        if (load is IfcStructuralLoadTemperature loadTemperature)
        {
            return loadTemperature.ToIFCAnyHandle();
        }

        // A static load of none of the five listed kinds becomes a plain IfcStructuralLoadStatic
        // with only its Name.
        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadStatic);

        load.SetStructuralLoad(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadSingleForce"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadSingleForce load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        // A warping load is also a single force, so it must be diverted here, before the base
        // single force entity is created.
        if (load is IfcStructuralLoadSingleForceWarping loadSingleForceWarping)
        {
            return loadSingleForceWarping.ToIFCAnyHandle();
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadSingleForce);

        load.SetStructuralLoadSingleForce(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadSingleForceWarping"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadSingleForceWarping load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadSingleForceWarping);

        // The warping moment is the only attribute this subtype adds; the forces, moments and Name
        // it inherits are written by SetStructuralLoadSingleForce below.
        if (load.WarpingMoment is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "WarpingMoment", load.WarpingMoment.Value);
        }

        load.SetStructuralLoadSingleForce(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadLinearForce"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadLinearForce load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadLinearForce);

        // Each of the six linear force and moment components is optional and is written unscaled
        // only when present; the entity then gets its Name from SetStructuralLoad.
        if (load.LinearForceX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "LinearForceX", load.LinearForceX.Value);
        }
        if (load.LinearForceY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "LinearForceY", load.LinearForceY.Value);
        }
        if (load.LinearForceZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "LinearForceZ", load.LinearForceZ.Value);
        }
        if (load.LinearMomentX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "LinearMomentX", load.LinearMomentX.Value);
        }
        if (load.LinearMomentY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "LinearMomentY", load.LinearMomentY.Value);
        }
        if (load.LinearMomentZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "LinearMomentZ", load.LinearMomentZ.Value);
        }

        load.SetStructuralLoad(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadPlanarForce"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadPlanarForce load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadPlanarForce);

        // Planar force components follow the same optional, unscaled pattern as the linear ones.
        if (load.PlanarForceX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "PlanarForceX", load.PlanarForceX.Value);
        }
        if (load.PlanarForceY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "PlanarForceY", load.PlanarForceY.Value);
        }
        if (load.PlanarForceZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "PlanarForceZ", load.PlanarForceZ.Value);
        }

        load.SetStructuralLoad(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadSingleDisplacement"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadSingleDisplacement load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        // A distortion load is also a single displacement, so it must be routed to its own
        // overload before the base displacement entity is created here.
        if (load is IfcStructuralLoadSingleDisplacementDistortion loadSingleDisplacementDistortion)
        {
            return loadSingleDisplacementDistortion.ToIFCAnyHandle();
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadSingleDisplacement);

        load.SetStructuralLoadSingleDisplacement(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadSingleDisplacementDistortion"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadSingleDisplacementDistortion load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadSingleDisplacementDistortion);

        // Only Distortion is specific to this subtype; the inherited displacements, rotations and
        // Name come from SetStructuralLoadSingleDisplacement.
        if (load.Distortion is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "Distortion", load.Distortion.Value);
        }
        load.SetStructuralLoadSingleDisplacement(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcStructuralLoadTemperature"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLoadTemperature load)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(load.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcStructuralLoadTemperature);

        // The three temperature changes are optional and are written as given, without scaling.
        if (load.DeltaT_Constant is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DeltaT_Constant", load.DeltaT_Constant.Value);
        }
        if (load.DeltaT_Y is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DeltaT_Y", load.DeltaT_Y.Value);
        }
        if (load.DeltaT_Z is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DeltaT_Z", load.DeltaT_Z.Value);
        }

        load.SetStructuralLoad(result);

        ASExporter.RegisterToCache(load.EIN, result);
        return result;
    }

    /// <summary>
    /// Writes the Name that every structural load entity inherits; a null Name leaves the attribute
    /// unset. The other helpers end by calling it, so each created load has its Name written once.
    /// </summary>
    private static void SetStructuralLoad(this IfcStructuralLoad load, IFCAnyHandle handle)
    {
        if (null != load.Name)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "Name", load.Name.Value);
        }
    }

    /// <summary>
    /// Writes the three force and three moment components shared by single force and warping loads,
    /// each only when present, then the Name through SetStructuralLoad.
    /// </summary>
    private static void SetStructuralLoadSingleForce(this IfcStructuralLoadSingleForce load, IFCAnyHandle handle)
    {
        if (load.ForceX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "ForceX", load.ForceX.Value);
        }
        if (load.ForceY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "ForceY", load.ForceY.Value);
        }
        if (load.ForceZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "ForceZ", load.ForceZ.Value);
        }
        if (load.MomentX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "MomentX", load.MomentX.Value);
        }
        if (load.MomentY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "MomentY", load.MomentY.Value);
        }
        if (load.MomentZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "MomentZ", load.MomentZ.Value);
        }
        load.SetStructuralLoad(handle);
    }

    /// <summary>
    /// Shared by single displacement and distortion loads. Translations are lengths and go through
    /// ToScaledLength, while the three rotational displacements are written unchanged; absent
    /// components stay unset, and Name is written last.
    /// </summary>
    private static void SetStructuralLoadSingleDisplacement(this IfcStructuralLoadSingleDisplacement load, IFCAnyHandle handle)
    {
        if (load.DisplacementX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "DisplacementX", load.DisplacementX.Value.ToScaledLength());
        }
        if (load.DisplacementY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "DisplacementY", load.DisplacementY.Value.ToScaledLength());
        }
        if (load.DisplacementZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "DisplacementZ", load.DisplacementZ.Value.ToScaledLength());
        }
        if (load.RotationalDisplacementRX is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "RotationalDisplacementRX", load.RotationalDisplacementRX.Value);
        }
        if (load.RotationalDisplacementRY is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "RotationalDisplacementRY", load.RotationalDisplacementRY.Value);
        }
        if (load.RotationalDisplacementRZ is not null)
        {
            IFCAnyHandleUtil.SetAttribute(handle, "RotationalDisplacementRZ", load.RotationalDisplacementRZ.Value);
        }
        load.SetStructuralLoad(handle);
    }
}
