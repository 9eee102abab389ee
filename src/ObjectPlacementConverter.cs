/*
 * Converts IFC2X3 object placements into handles created in ASExporter.EDMFile, caching each
 * result under the placement's EIN so that a placement referenced several times yields a single
 * handle. The general overload checks the cache, then dispatches on runtime type to the grid or
 * local overload. Each of those builds a new instance, copies converted child references and
 * registers the result. Any other placement becomes a bare IfcObjectPlacement with no attributes.
 */
namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class ObjectPlacementConverter
    {
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcObjectPlacement placement)
        {
            Autodesk.Revit.DB.IFC.IFCAnyHandle ifcAnyHandle;

            // A cache hit returns at once, before any type dispatch.
            ifcAnyHandle = ASExporter.GetHandleFromCache(placement.EIN);
            if (ifcAnyHandle != null)
                return ifcAnyHandle;

            // A placement matching neither pattern falls through to the bare instance below.
            if (placement is IFC2X3.IfcGridPlacement gridPlacement)
            {
                // Because gridPlacement is statically typed as IfcGridPlacement, overload
                // resolution picks the grid overload rather than recursing into this method.
                return ToIFCAnyHandle(gridPlacement);
            }

            if (placement is IFC2X3.IfcLocalPlacement localPlacement)
            {
                return ToIFCAnyHandle(localPlacement);
            }

            ifcAnyHandle = global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcObjectPlacement);
            ASExporter.RegisterToCache(placement.EIN, ifcAnyHandle);

            return ifcAnyHandle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcGridPlacement placement)
        {
            Autodesk.Revit.DB.IFC.IFCAnyHandle ifcAnyHandle;

            ifcAnyHandle = ASExporter.GetHandleFromCache(placement.EIN);
            if (ifcAnyHandle != null)
                return ifcAnyHandle;

            ifcAnyHandle = global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcGridPlacement);
            // Each optional attribute is set only when the source reference exists and its
            // converted handle has a value; otherwise it stays unset.
            if (placement.PlacementLocation is not null)
            {
                var val = placement.PlacementLocation.ToIFCAnyHandle();
                if (!global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(val))
                    global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.SetAttribute(ifcAnyHandle, "PlacementLocation", val);
            }

            if (placement.PlacementRefDirection is not null)
            {
                var val = placement.PlacementRefDirection.ToIFCAnyHandle();
                if (!global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(val))
                    global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.SetAttribute(ifcAnyHandle, "PlacementRefDirection", val);
            }

            // Registration comes after the children are converted, so a cached handle already
            // carries its attributes.
            ASExporter.RegisterToCache(placement.EIN, ifcAnyHandle);

            return ifcAnyHandle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcLocalPlacement placement)
        {
            Autodesk.Revit.DB.IFC.IFCAnyHandle ifcAnyHandle;

            ifcAnyHandle = ASExporter.GetHandleFromCache(placement.EIN);
            if (ifcAnyHandle != null)
                return ifcAnyHandle;

            ifcAnyHandle = global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcLocalPlacement);
            if (placement.PlacementRelTo is not null)
            {
                // The placement this one is relative to is converted first and attached only when
                // that yields a usable handle.
                var val = placement.PlacementRelTo.ToIFCAnyHandle();
                if (!global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(val))
                    global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.SetAttribute(ifcAnyHandle, "PlacementRelTo", val);
            }

            {
                // RelativePlacement is converted without a null check, but its attribute is still
                // set only when the result has a value.
                var val = placement.RelativePlacement.ToIFCAnyHandle();
                if (!global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.IsNullOrHasNoValue(val))
                    global::Revit.IFC.Common.Utility.IFCAnyHandleUtil.SetAttribute(ifcAnyHandle, "RelativePlacement", val);
            }
            ASExporter.RegisterToCache(placement.EIN, ifcAnyHandle);
            return ifcAnyHandle;
        }
    }
}
