/*
 * Maps structural analysis objects (members, connections, reactions, items and planar actions with
 * varying loads) and building elements to the IFC entity matching their most derived model type,
 * and writes each one into ASExporter.EDMFile. Every overload first looks up the EIN in the
 * exporter cache, so an object referenced from several places produces a single entity. The
 * base-type overloads run type tests in a fixed order and pass the object to a narrower overload,
 * which does its own lookup and registration. Only when no subtype test matches do they create the
 * base entity themselves. The element overloads carry a guid down the Set helper chain, where a
 * non-empty value takes the place of the model GlobalId.
 */
using System.Collections.Generic;
using System.Linq;
using Revit.IFC.Common.Utility;
using Revit.IFC.Common.Enums;
using Autodesk.Revit.DB.IFC;
using IFC2X3;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static partial class RootConverter
    {
        /// <summary>
        /// Writes the two varying-load attributes here. SetStructuralPlanarAction then adds
        /// ProjectedOrTrue, DestabilizingLoad, CausedBy, AppliedLoad, GlobalOrLocal and the
        /// product, object and root attributes, so one call fills every inherited attribute.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralPlanarActionVarying action)
        {
            var handle = ASExporter.GetHandleFromCache(action.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralPlanarActionVarying);
            // A missing location and a location that converts to a null or empty handle lead to
            // the same result: the attribute stays unset.
            if(action.VaryingAppliedLoadLocation != null)
            {
                var locationHandle = action.VaryingAppliedLoadLocation.ToIFCAnyHandle();
                if(!IFCAnyHandleUtil.IsNullOrHasNoValue(locationHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "VaryingAppliedLoadLocation", locationHandle);
                }
            }
            // A null list and an empty list are treated the same and both skip the attribute. A
            // load that converts to a null handle is dropped while the source order of the rest is
            // kept, so three loads with one failing yield a two-item list.
            if(action.SubsequentAppliedLoads != null && action.SubsequentAppliedLoads.Count > 0)
            {
                List<IFCAnyHandle> handles = new List<IFCAnyHandle>();
                foreach(var load in action.SubsequentAppliedLoads)
                {
                    var loadHandle = load.ToIFCAnyHandle();
                    if(!IFCAnyHandleUtil.IsNullOrHasNoValue(loadHandle))
                    {
                        handles.Add(loadHandle);
                    }
                }
                // If every load was dropped, SubsequentAppliedLoads is left unset instead of being
                // written as an empty list.
                if(handles.Count > 0)
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "SubsequentAppliedLoads", handles);
                }
            }
            SetStructuralPlanarAction(action, handle);
            // The cache entry is made only after the nested conversions above, so a lookup of this
            // EIN during those conversions still finds nothing.
            ASExporter.RegisterToCache(action.EIN, handle);
            return handle;
        }
        /// <summary>
        /// Everything that fails the point-reaction test becomes an IfcStructuralSurfaceReaction,
        /// including an object whose model type is plain IfcStructuralReaction.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralReaction reaction)
        {
            var handle = ASExporter.GetHandleFromCache(reaction.EIN);
            if(handle != null)
                return handle;
            if(reaction is IfcStructuralPointReaction)
            {
                handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralPointReaction);
            }
            else
            {
                handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralSurfaceReaction);
            }
            // No reaction-specific attribute is written. SetStructuralActivity supplies
            // AppliedLoad and GlobalOrLocal, then the product chain.
            SetStructuralActivity(reaction, handle);
            ASExporter.RegisterToCache(reaction.EIN, handle);
            return handle;
        }

        /// <summary>
        /// This is the widest structural entry point. Members and connections are handed on to
        /// their own overloads, and any other item becomes a bare IfcStructuralItem carrying only
        /// product, object and root attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralItem item)
        {
            var handle = ASExporter.GetHandleFromCache(item.EIN);
            if(handle != null)
                return handle;
            if(item is IfcStructuralMember)
                return (item as IfcStructuralMember).ToIFCAnyHandle();
            if(item is IfcStructuralConnection)
                return (item as IfcStructuralConnection).ToIFCAnyHandle();
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralItem);
            // Passing a null guid makes SetRoot fall back to the model's GlobalId.
            SetProduct(item, handle, null);
            ASExporter.RegisterToCache(item.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralMember member)
        {
            var handle = ASExporter.GetHandleFromCache(member.EIN);
            if(handle != null)
                return handle;
            // The curve test runs before the surface test. A member that matches neither is
            // created as a plain IfcStructuralMember with product attributes only.
            if(member is IfcStructuralCurveMember)
                return (member as IfcStructuralCurveMember).ToIFCAnyHandle();
            if(member is IfcStructuralSurfaceMember)
                return (member as IfcStructuralSurfaceMember).ToIFCAnyHandle();
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralMember);
            SetProduct(member, handle, null);
            ASExporter.RegisterToCache(member.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralCurveMember member)
        {
            var handle = ASExporter.GetHandleFromCache(member.EIN);
            if(handle != null)
                return handle;
            // The varying test has to come first. Without it, a varying member would get a plain
            // IfcStructuralCurveMember entity from the lines below.
            if(member is IfcStructuralCurveMemberVarying)
                return (member as IfcStructuralCurveMemberVarying).ToIFCAnyHandle();
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralCurveMember);
            SetStructuralCurveMember(member, handle);
            ASExporter.RegisterToCache(member.EIN, handle);
            return handle;
        }

        /// <summary>
        /// This overload writes no varying-specific attributes. It shares SetStructuralCurveMember
        /// with the plain curve member, so the two differ only in entity type.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralCurveMemberVarying member)
        {
            var handle = ASExporter.GetHandleFromCache(member.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralCurveMemberVarying);
            SetStructuralCurveMember(member, handle);
            ASExporter.RegisterToCache(member.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralSurfaceMember member)
        {
            var handle = ASExporter.GetHandleFromCache(member.EIN);
            if(handle != null)
                return handle;
            // As with curve members, the varying subtype is tested first so that it gets its own
            // entity type and its extra thickness attributes.
            if(member is IfcStructuralSurfaceMemberVarying)
                return (member as IfcStructuralSurfaceMemberVarying).ToIFCAnyHandle();
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralSurfaceMember);
            SetStructuralSurfaceMember(member, handle);
            ASExporter.RegisterToCache(member.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralSurfaceMemberVarying member)
        {
            var handle = ASExporter.GetHandleFromCache(member.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralSurfaceMemberVarying);
            // Both null and empty lists skip SubsequentThickness. Unlike load lists, items are not
            // filtered, so the written list has exactly one scaled value per source entry, in the
            // same order.
            if(member.SubsequentThickness != null && member.SubsequentThickness.Count > 0)
            {
                // Each subsequent thickness goes through ToScaledLength, the same scaling that
                // SetStructuralSurfaceMember applies to Thickness, so the base and varying
                // thickness values get the same scaling.
                IFCAnyHandleUtil.SetAttribute(handle, "SubsequentThickness", member.SubsequentThickness.Select(xx => Utils.ToScaledLength(xx.Value)).ToList());
            }
            if(member.VaryingThicknessLocation != null)
            {
                var locationHandle = member.VaryingThicknessLocation.ToIFCAnyHandle();
                if(!IFCAnyHandleUtil.IsNullOrHasNoValue(locationHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "VaryingThicknessLocation", locationHandle);
                }
            }
            // SetStructuralSurfaceMember writes PredefinedType and the scaled Thickness, then the
            // product chain. It runs after the varying attributes, but it writes other attribute
            // names, so the order does not overwrite anything.
            SetStructuralSurfaceMember(member, handle);
            ASExporter.RegisterToCache(member.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralConnection connection)
        {
            var handle = ASExporter.GetHandleFromCache(connection.EIN);
            if(handle != null)
                return handle;
            // Tests run in the order curve, point, surface. A connection matching none of them
            // becomes a base IfcStructuralConnection with AppliedCondition and product attributes.
            if(connection is IfcStructuralCurveConnection)
                return (connection as IfcStructuralCurveConnection).ToIFCAnyHandle();
            if(connection is IfcStructuralPointConnection)
                return (connection as IfcStructuralPointConnection).ToIFCAnyHandle();
            if(connection is IfcStructuralSurfaceConnection)
                return (connection as IfcStructuralSurfaceConnection).ToIFCAnyHandle();
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralConnection);
            SetStructuralConnection(connection, handle);
            ASExporter.RegisterToCache(connection.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralCurveConnection connection)
        {
            var handle = ASExporter.GetHandleFromCache(connection.EIN);
            if(handle != null)
                return handle;
            // The curve, point and surface connection overloads differ only in the entity type
            // they create. All three fill attributes through SetStructuralConnection.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralCurveConnection);
            SetStructuralConnection(connection, handle);
            ASExporter.RegisterToCache(connection.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralPointConnection connection)
        {
            var handle = ASExporter.GetHandleFromCache(connection.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralPointConnection);
            SetStructuralConnection(connection, handle);
            ASExporter.RegisterToCache(connection.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralSurfaceConnection connection)
        {
            var handle = ASExporter.GetHandleFromCache(connection.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralSurfaceConnection);
            SetStructuralConnection(connection, handle);
            ASExporter.RegisterToCache(connection.EIN, handle);
            return handle;
        }

        /// <summary>
        /// The guid is passed unchanged to whichever overload handles the element, and in the end
        /// it reaches SetRoot.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcElement element, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(element.EIN);
            if(handle != null)
                return handle;
            // The tests run top to bottom, and the first match wins. An object that satisfies more
            // than one test is converted by the earliest branch, so reordering these lines can
            // change the entity type that gets written.
            if(element is IfcBuildingElement)
                return (element as IfcBuildingElement).ToIFCAnyHandle(guid);
            if(element is IfcFurnishingElement)
                return (element as IfcFurnishingElement).ToIFCAnyHandle(guid);
            if(element is IfcElectricalElement)
                return (element as IfcElectricalElement).ToIFCAnyHandle(guid);
            if(element is IfcDistributionElement)
                return (element as IfcDistributionElement).ToIFCAnyHandle(guid);
            if(element is IfcTransportElement)
                return (element as IfcTransportElement).ToIFCAnyHandle(guid);
            if(element is IfcEquipmentElement)
                return (element as IfcEquipmentElement).ToIFCAnyHandle(guid);
            if(element is IfcFeatureElement)
                return (element as IfcFeatureElement).ToIFCAnyHandle(guid);
            if(element is IfcElementAssembly)
                return (element as IfcElementAssembly).ToIFCAnyHandle(guid);
            if(element is IfcVirtualElement)
                return (element as IfcVirtualElement).ToIFCAnyHandle(guid);
            if(element is IfcElementComponent)
                return (element as IfcElementComponent).ToIFCAnyHandle(guid);
            // This fallback writes only Tag and the product attributes through SetElement.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcElement);
            SetElement(element, handle, guid);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Furnishing, electrical and virtual elements have no subtype-specific attributes here.
        /// They differ from the IfcElement fallback only in entity type.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcFurnishingElement element, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(element.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFurnishingElement);
            SetElement(element, handle, guid);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcElectricalElement element, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(element.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcElectricalElement);
            SetElement(element, handle, guid);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcElementAssembly element, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(element.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcElementAssembly);
            // AssemblyPlace and PredefinedType are independent: either one can be present without
            // the other, and each is converted through ToIFCEnumeration only when it is non-null.
            if(element.AssemblyPlace != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "AssemblyPlace", element.AssemblyPlace.ToIFCEnumeration());
            }
            if(element.PredefinedType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "PredefinedType", element.PredefinedType.ToIFCEnumeration());
            }
            // The guid reaches SetRoot through SetElement and SetProduct. A null or empty guid
            // keeps the model GlobalId.
            SetElement(element, handle, guid);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcVirtualElement element, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(element.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcVirtualElement);
            SetElement(element, handle, guid);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcBuildingElement element, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(element.EIN);
            if(handle != null)
                return handle;
            // There are twenty subtype branches here, and the first match wins. For example, a
            // slab is tested only after the IfcWall check has failed, so the order decides the
            // result for any object that passes more than one test.
            if(element is IfcBuildingElementProxy)
                return (element as IfcBuildingElementProxy).ToIFCAnyHandle(guid);
            if(element is IfcCovering)
                return (element as IfcCovering).ToIFCAnyHandle(guid);
            if(element is IfcBeam)
                return (element as IfcBeam).ToIFCAnyHandle(guid);
            if(element is IfcColumn)
                return (element as IfcColumn).ToIFCAnyHandle(guid);
            if(element is IfcCurtainWall)
                return (element as IfcCurtainWall).ToIFCAnyHandle(guid);
            if(element is IfcDoor)
                return (element as IfcDoor).ToIFCAnyHandle(guid);
            if(element is IfcMember)
                return (element as IfcMember).ToIFCAnyHandle(guid);
            if(element is IfcRailing)
                return (element as IfcRailing).ToIFCAnyHandle(guid);
            if(element is IfcRamp)
                return (element as IfcRamp).ToIFCAnyHandle(guid);
            if(element is IfcRampFlight)
                return (element as IfcRampFlight).ToIFCAnyHandle(guid);
            if(element is IfcWall)
                return (element as IfcWall).ToIFCAnyHandle(guid);
            if(element is IfcSlab)
                return (element as IfcSlab).ToIFCAnyHandle(guid);
            if(element is IfcStairFlight)
                return (element as IfcStairFlight).ToIFCAnyHandle(guid);
            if(element is IfcWindow)
                return (element as IfcWindow).ToIFCAnyHandle(guid);
            if(element is IfcStair)
                return (element as IfcStair).ToIFCAnyHandle(guid);
            if(element is IfcRoof)
                return (element as IfcRoof).ToIFCAnyHandle(guid);
            if(element is IfcPile)
                return (element as IfcPile).ToIFCAnyHandle(guid);
            if(element is IfcFooting)
                return (element as IfcFooting).ToIFCAnyHandle(guid);
            if(element is IfcBuildingElementComponent)
                return (element as IfcBuildingElementComponent).ToIFCAnyHandle(guid);
            if(element is IfcPlate)
                return (element as IfcPlate).ToIFCAnyHandle(guid);
            // This is reached only when none of the twenty tests matches. The generic entity gets
            // Tag, placement, representation and the root attributes.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBuildingElement);
            SetBuildingElement(element, handle, guid);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        /// <summary>
        /// A plate has no plate-specific attributes. Its entity differs from the building-element
        /// fallback only in type.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPlate plate, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(plate.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPlate);
            SetBuildingElement(plate, handle, guid);
            ASExporter.RegisterToCache(plate.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcFooting footing, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(footing.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFooting);
            // PredefinedType is converted through ToIFCEnumeration only when the model value is
            // non-null. Otherwise the attribute stays unset.
            if(footing.PredefinedType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "PredefinedType", footing.PredefinedType.ToIFCEnumeration());
            }
            SetBuildingElement(footing, handle, guid);
            ASExporter.RegisterToCache(footing.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcPile pile, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(pile.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPile);
            // PredefinedType and ConstructionType are checked separately, so a pile with only a
            // construction type writes only ConstructionType.
            if(pile.PredefinedType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "PredefinedType", pile.PredefinedType.ToIFCEnumeration());
            }
            if(pile.ConstructionType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "ConstructionType", pile.ConstructionType.ToIFCEnumeration());
            }
            SetBuildingElement(pile, handle, guid);
            ASExporter.RegisterToCache(pile.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcRoof roof, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(roof.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRoof);
            // Roofs and stairs both write ShapeType through ToIFCEnumeration. Each is written only
            // when the model value is non-null.
            if(roof.ShapeType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "ShapeType", roof.ShapeType.ToIFCEnumeration());
            }
            SetBuildingElement(roof, handle, guid);
            ASExporter.RegisterToCache(roof.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcStair stair, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(stair.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStair);
            if(stair.ShapeType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "ShapeType", stair.ShapeType.ToIFCEnumeration());
            }
            SetBuildingElement(stair, handle, guid);
            ASExporter.RegisterToCache(stair.EIN, handle);
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcWindow window, string guid)
        {
            var handle = ASExporter.GetHandleFromCache(window.EIN);
            if(handle != null)
                return handle;
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcWindow);
            // Height and width are each scaled with ToScaledLength and skipped independently. For
            // example, a window with a height but a null width writes only OverallHeight.
            if(window.OverallHeight != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "OverallHeight", Utils.ToScaledLength(window.OverallHeight.Value));
            }
            if(window.OverallWidth != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "OverallWidth", Utils.ToScaledLength(window.OverallWidth.Value));
            }
            // SetBuildingElement passes the guid through SetElement and SetProduct to SetRoot. A
            // caller-supplied non-empty guid therefore becomes the window's GlobalId instead of
            // the model value.
            SetBuildingElement(window, handle, guid);
            ASExporter.RegisterToCache(window.EIN, handle);
            return handle;
        }
    }
}
