/*
 * Converts steel-model objects into IFC entity handles written to ASExporter.EDMFile. Each public
 * ToIFCAnyHandle overload first looks up the object's EIN in the exporter cache and returns any
 * handle already registered there. Otherwise it creates the instance, writes its own attributes,
 * and calls a chain of private Set helpers that follows the IFC inheritance upward, for example
 * SetElement, then SetProduct, then SetObject, and finally SetRoot. Optional attributes are
 * written only when the source value is present and, for references, when the converted handle is
 * non-null. The new handle is registered under the EIN last, so later references to the same
 * object reuse it.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;
using IfcTypeObject = IFC2X3.IfcTypeObject;


namespace Autodesk.SteelConnections.ASIFC.Converters {
    public static partial class RootConverter {

        /// <summary>
        /// Writes each of the eight date references by converting it through its own
        /// ToIFCAnyHandle. A date that converts to a null or empty handle is left unset rather than
        /// failing. Scalar fields are copied from their wrapper's Value only when the wrapper is
        /// not null. SetObject then adds ObjectType and the root identity attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcScheduleTimeControl control) {
            // A cache hit returns the earlier handle untouched, so converting the same EIN twice
            // never rewrites its attributes and never creates a second entity.
            var handle = ASExporter.GetHandleFromCache(control.EIN);
            if (handle != null) return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcScheduleTimeControl);
            var actualStart = control.ActualStart.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(actualStart))
                IFCAnyHandleUtil.SetAttribute(handle, "ActualStart", actualStart);
            var earlyStart = control.EarlyStart.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(earlyStart))
                IFCAnyHandleUtil.SetAttribute(handle, "EarlyStart", earlyStart);
            var lateStart = control.LateStart.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(lateStart))
                IFCAnyHandleUtil.SetAttribute(handle, "LateStart", lateStart);
            var scheduleStart = control.ScheduleStart.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(scheduleStart))
                IFCAnyHandleUtil.SetAttribute(handle, "ScheduleStart", scheduleStart);
            var actualFinish = control.ActualFinish.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(actualFinish))
                IFCAnyHandleUtil.SetAttribute(handle, "ActualFinish", actualFinish);
            var earlyFinish = control.EarlyFinish.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(earlyFinish))
                IFCAnyHandleUtil.SetAttribute(handle, "EarlyFinish", earlyFinish);
            var lateFinish = control.LateFinish.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(lateFinish))
                IFCAnyHandleUtil.SetAttribute(handle, "LateFinish", lateFinish);
            var scheduleFinish = control.ScheduleFinish.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(scheduleFinish))
                IFCAnyHandleUtil.SetAttribute(handle, "ScheduleFinish", scheduleFinish);
            // Durations and floats are passed through as stored values. Unlike the surface
            // thickness, they are not run through ToScaledLength.
            if (control.ScheduleDuration != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ScheduleDuration",
                    control.ScheduleDuration.Value);
            if (control.ActualDuration != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ActualDuration",
                    control.ActualDuration.Value);
            if (control.RemainingTime != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RemainingTime",
                    control.RemainingTime.Value);
            if (control.FreeFloat != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FreeFloat",
                    control.FreeFloat.Value);
            if (control.TotalFloat != null)
                IFCAnyHandleUtil.SetAttribute(handle, "TotalFloat",
                    control.TotalFloat.Value);
            if (control.IsCritical != null)
                IFCAnyHandleUtil.SetAttribute(handle, "IsCritical",
                    control.IsCritical.Value);
            var statusTime = control.StatusTime.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(statusTime))
                IFCAnyHandleUtil.SetAttribute(handle, "StatusTime",
                    statusTime);
            if (control.StartFloat != null)
                IFCAnyHandleUtil.SetAttribute(handle, "StartFloat",
                    control.StartFloat.Value);
            if (control.FinishFloat != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FinishFloat",
                    control.FinishFloat.Value);
            if (control.Completion != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Completion",
                    control.Completion.Value);

            // Adds ObjectType, GlobalId, OwnerHistory, Name and Description. It runs before
            // registration, so the cached handle is always fully filled.
            control.SetObject(handle);
            ASExporter.RegisterToCache(control.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates a process with only the object and root attributes, since nothing
        /// process-specific is read here. The cache check and registration follow the same pattern
        /// as the other overloads.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcProcess process) {
            var handle = ASExporter.GetHandleFromCache(process.EIN);
            if (handle != null) return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProcess);
            process.SetObject(handle);
            ASExporter.RegisterToCache(process.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same pattern as the process overload: the resource receives only object and root
        /// attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcResource resource) {
            var handle = ASExporter.GetHandleFromCache(resource.EIN);
            if (handle != null) return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcResource);
            resource.SetObject(handle);
            ASExporter.RegisterToCache(resource.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same pattern again: the condition receives only object and root attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcCondition condition) {
            var handle = ASExporter.GetHandleFromCache(condition.EIN);
            if (handle != null) return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCondition);
            condition.SetObject(handle);
            ASExporter.RegisterToCache(condition.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Handles the general type-object case and sends type products to their own overload, so
        /// their representation maps and Tag are written too.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcTypeObject typeObj) {
            var handle = ASExporter.GetHandleFromCache(typeObj.EIN);
            if (handle != null) return handle;

            // The pattern variable is statically an IfcTypeProduct, so this call binds to the more
            // specific overload rather than recursing here. That overload repeats the cache check
            // and does its own registration.
            if (typeObj is IfcTypeProduct product) return ToIFCAnyHandle(product);

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcTypeObject);
            typeObj.SetTypeObject(handle);
            ASExporter.RegisterToCache(typeObj.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Writes representation maps and Tag, then SetTypeObject adds ApplicableOccurrence,
        /// property sets and the root attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcTypeProduct product) {
            var handle = ASExporter.GetHandleFromCache(product.EIN);
            if (handle != null) return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcTypeProduct);
            // The property pattern rejects both a null list and an empty one. Maps that convert to
            // null are dropped, and if all of them drop, the attribute is not written at all.
            if (product.RepresentationMaps is { Count: > 0 }) {
                var maps = new List<IFCAnyHandle>();
                foreach (var map in product.RepresentationMaps) {
                    var ifcMap = map.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(ifcMap)) maps.Add(ifcMap);
                }

                if (maps.Count > 0) IFCAnyHandleUtil.SetAttribute(handle, "RepresentationMaps", maps);
            }

            if (product.Tag != null) IFCAnyHandleUtil.SetAttribute(handle, "Tag", product.Tag.Value);
            product.SetTypeObject(handle);
            ASExporter.RegisterToCache(product.EIN, handle);
            return handle;
        }

        /// <summary>
        /// A non-empty guid argument overrides the model's GlobalId. For example, with guid null or
        /// "", root.GlobalId is used; with guid "X", "X" is written. The owner history handle comes
        /// from ExporterCacheManager and is shared by every entity set through here.
        /// </summary>
        static void SetRoot(this IfcRoot root, IFCAnyHandle handle, string guid = null) {
            var id = string.IsNullOrEmpty(guid) ? (string)root.GlobalId : guid;
            var ownerHistory = ExporterCacheManager.OwnerHistoryHandle;
            ExporterUtil.SetGlobalId(handle, id, null);
            IFCAnyHandleUtil.SetAttribute(handle, "OwnerHistory", ownerHistory);
            if (root.Name != null) IFCAnyHandleUtil.SetAttribute(handle, "Name", root.Name.Value);
            if (root.Description != null) IFCAnyHandleUtil.SetAttribute(handle, "Description", root.Description.Value);
        }

        /// <summary>
        /// Each related object is converted through the ToIFCAnyHandle overload chosen by its
        /// element type. Null or empty handles are filtered out, so the written list can be shorter
        /// than the source list.
        /// </summary>
        static void SetRelAssigns(this IfcRelAssigns rel, IFCAnyHandle handle) {
            if (rel.RelatedObjects is { Count: > 0 }) {
                var objs = (from obj in rel.RelatedObjects
                    select obj.ToIFCAnyHandle()
                    into objHandle
                    where !IFCAnyHandleUtil.IsNullOrHasNoValue(objHandle)
                    select objHandle).ToList();
                if (objs.Count > 0) IFCAnyHandleUtil.SetAttribute(handle, "RelatedObjects", objs);
            }

            // The enumeration is written only when the source value is present. The conversion
            // happens through ToIFCEnumeration.
            if (rel.RelatedObjectsType != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatedObjectsType", rel.RelatedObjectsType.ToIFCEnumeration());
            }

            // Root attributes come last, after the relation-specific ones. The same ordering holds
            // in every relation helper below.
            rel.SetRoot(handle);
        }

        /// <summary>
        /// Writes RelatingControl, then delegates to SetRelAssigns, which writes RelatedObjects,
        /// RelatedObjectsType and the root attributes.
        /// </summary>
        static void SetRelAssignsToControl(this IfcRelAssignsToControl rel, IFCAnyHandle handle) {
            if (rel.RelatingControl != null) {
                var ctrl = rel.RelatingControl.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(ctrl))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingControl", ctrl);
            }

            rel.SetRelAssigns(handle);
        }

        /// <summary>
        /// Writes the parent (RelatingObject) and the filtered children (RelatedObjects). Either
        /// one may be absent without stopping the other.
        /// </summary>
        static void SetRelDecomposes(this IfcRelDecomposes rel, IFCAnyHandle handle) {
            if (rel.RelatingObject != null) {
                var relObj = rel.RelatingObject.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relObj))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingObject", relObj);
            }

            if (rel.RelatedObjects is { Count: > 0 }) {
                var objs = (from obj in rel.RelatedObjects
                    select obj.ToIFCAnyHandle()
                    into objHandle
                    where !IFCAnyHandleUtil.IsNullOrHasNoValue(objHandle)
                    select objHandle).ToList();
                if (objs.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedObjects", objs);
            }

            rel.SetRoot(handle);
        }

        /// <summary>
        /// Writes only the filtered RelatedObjects and the root attributes. Any
        /// association-specific data is left to the caller.
        /// </summary>
        static void SetRelAssociates(this IfcRelAssociates rel, IFCAnyHandle handle) {
            if (rel.RelatedObjects is { Count: > 0 }) {
                var objs = (from obj in rel.RelatedObjects
                    select obj.ToIFCAnyHandle()
                    into objHandle
                    where !IFCAnyHandleUtil.IsNullOrHasNoValue(objHandle)
                    select objHandle).ToList();
                if (objs.Count > 0) IFCAnyHandleUtil.SetAttribute(handle, "RelatedObjects", objs);
            }

            rel.SetRoot(handle);
        }

        /// <summary>
        /// Shared by the defines-relation helpers. SetRelDefinesByProperties reaches this after
        /// writing its property definition.
        /// </summary>
        static void SetRelDefines(this IfcRelDefines rel, IFCAnyHandle handle) {
            if (rel.RelatedObjects is { Count: > 0 }) {
                var objs = (from obj in rel.RelatedObjects
                    select obj.ToIFCAnyHandle()
                    into objHandle
                    where !IFCAnyHandleUtil.IsNullOrHasNoValue(objHandle)
                    select objHandle).ToList();
                if (objs.Count > 0) IFCAnyHandleUtil.SetAttribute(handle, "RelatedObjects", objs);
            }

            rel.SetRoot(handle);
        }

        /// <summary>
        /// Writes the connection geometry and both connected elements, each skipped when missing or
        /// when it converts to a null handle.
        /// </summary>
        static void SetRelConnectsElements(this IfcRelConnectsElements rel, IFCAnyHandle handle) {
            if (rel.ConnectionGeometry != null) {
                var geo = rel.ConnectionGeometry.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(geo))
                    IFCAnyHandleUtil.SetAttribute(handle, "ConnectionGeometry", geo);
            }

            if (rel.RelatingElement != null) {
                // With no guid to pass, the element goes through the product overload of ToIFCAnyHandle.
                var relEle = rel.RelatingElement.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relEle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingElement", relEle);
            }

            if (rel.RelatedElement != null) {
                var relEle = rel.RelatedElement.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relEle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedElement", relEle);
            }

            rel.SetRoot(handle);
        }

        /// <summary>
        /// Writes the property definition first, then the filtered related objects and root
        /// attributes through SetRelDefines.
        /// </summary>
        static void SetRelDefinesByProperties(this IfcRelDefinesByProperties rel, IFCAnyHandle handle) {
            if (rel.RelatingPropertyDefinition != null) {
                var def = rel.RelatingPropertyDefinition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(def))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingPropertyDefinition", def);
            }

            rel.SetRelDefines(handle);
        }

        /// <summary>
        /// The guid parameter is only passed on to SetRoot, which lets product-based callers
        /// override the GlobalId.
        /// </summary>
        static void SetObject(this IfcObject obj, IFCAnyHandle handle, string guid = null) {
            if (obj.ObjectType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ObjectType", obj.ObjectType.Value);
            obj.SetRoot(handle, guid);
        }

        /// <summary>
        /// Placement and representation are each converted only when present, and each is written
        /// only when the resulting handle has a value. The guid goes down unchanged to SetObject.
        /// </summary>
        static void SetProduct(this IfcProduct product, IFCAnyHandle handle, string guid = null) {
            if (product.ObjectPlacement != null) {
                var placement = product.ObjectPlacement.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(placement))
                    IFCAnyHandleUtil.SetAttribute(handle, "ObjectPlacement", placement);
            }

            if (product.Representation != null) {
                var rep = product.Representation.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(rep))
                    IFCAnyHandleUtil.SetAttribute(handle, "Representation", rep);
            }

            product.SetObject(handle, guid);
        }

        /// <summary>
        /// Tag is the only element-level attribute written. Everything else comes from the product
        /// chain.
        /// </summary>
        static void SetElement(this IfcElement element, IFCAnyHandle handle, string guid = null) {
            if (element.Tag != null) IFCAnyHandleUtil.SetAttribute(handle, "Tag", element.Tag.Value);
            element.SetProduct(handle, guid);
        }

        /// <summary>
        /// Adds nothing of its own and forwards the guid override to SetElement.
        /// </summary>
        static void SetBuildingElement(this IfcBuildingElement element, IFCAnyHandle handle, string guid = null) {
            element.SetElement(handle, guid);
        }

        /// <summary>
        /// SteelGrade is written, then the building-element chain is called without a guid. As a
        /// result, reinforcing elements always take their GlobalId from the model.
        /// </summary>
        static void SetReinforcingElement(this IfcReinforcingElement element, IFCAnyHandle handle) {
            if (element.SteelGrade != null)
                IFCAnyHandleUtil.SetAttribute(handle, "SteelGrade", element.SteelGrade.Value);
            element.SetBuildingElement(handle);
        }

        /// <summary>
        /// HasPropertySets is only checked for null. An empty list, or one whose sets all convert
        /// to null, leaves the attribute unset because propSets stays empty.
        /// </summary>
        static void SetTypeObject(this IfcTypeObject typeObj, IFCAnyHandle handle) {
            if (typeObj.ApplicableOccurrence != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ApplicableOccurrence", typeObj.ApplicableOccurrence.Value);
            if (typeObj.HasPropertySets != null) {
                var propSets = new List<IFCAnyHandle>();
                foreach (var set in typeObj.HasPropertySets) {
                    var ifcSet = set.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(ifcSet)) propSets.Add(ifcSet);
                }

                if (propSets.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "HasPropertySets", propSets);
            }

            typeObj.SetRoot(handle);
        }

        /// <summary>
        /// Writes the curve member's enumeration, then the product, object and root attributes.
        /// </summary>
        static void SetStructuralCurveMember(this IfcStructuralCurveMember member, IFCAnyHandle handle) {
            if (member.PredefinedType != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "PredefinedType", member.PredefinedType.ToIFCEnumeration());
            }

            member.SetProduct(handle);
        }

        /// <summary>
        /// Only Thickness is scaled, through ToScaledLength, before it is written. The enumeration
        /// is written as converted.
        /// </summary>
        static void SetStructuralSurfaceMember(this IfcStructuralSurfaceMember member, IFCAnyHandle handle) {
            if (member.PredefinedType != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "PredefinedType", member.PredefinedType.ToIFCEnumeration());
            }

            if (member.Thickness != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "Thickness", member.Thickness.Value.ToScaledLength());
            }

            member.SetProduct(handle);
        }

        /// <summary>
        /// AppliedCondition is converted and written only when it yields a handle with a value.
        /// Placement, representation and the root attributes follow through SetProduct.
        /// </summary>
        static void SetStructuralConnection(this IfcStructuralConnection connection, IFCAnyHandle handle) {
            if (connection.AppliedCondition != null) {
                var condition = connection.AppliedCondition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(condition))
                    IFCAnyHandleUtil.SetAttribute(handle, "AppliedCondition", condition);
            }

            connection.SetProduct(handle);
        }

        /// <summary>
        /// Writes the applied load and the GlobalOrLocal enumeration, then the product chain.
        /// </summary>
        static void SetStructuralActivity(this IfcStructuralActivity activity, IFCAnyHandle handle) {
            if (activity.AppliedLoad != null) {
                var load = activity.AppliedLoad.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(load))
                    IFCAnyHandleUtil.SetAttribute(handle, "AppliedLoad", load);
            }

            if (activity.GlobalOrLocal != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "GlobalOrLocal", activity.GlobalOrLocal.ToIFCEnumeration());
            }

            activity.SetProduct(handle);
        }

        /// <summary>
        /// DestabilizingLoad and CausedBy are written here. The full path continues through
        /// SetStructuralActivity, SetProduct, SetObject and SetRoot, so one call fills every
        /// inherited attribute.
        /// </summary>
        static void SetStructuralAction(this IfcStructuralAction action, IFCAnyHandle handle) {
            if (action.DestabilizingLoad != null)
                IFCAnyHandleUtil.SetAttribute(handle, "DestabilizingLoad",
                    action.DestabilizingLoad.Value);
            if (action.CausedBy != null) {
                var causedBy = action.CausedBy.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(causedBy)) IFCAnyHandleUtil.SetAttribute(handle, "CausedBy", causedBy);
            }

            action.SetStructuralActivity(handle);
        }

        /// <summary>
        /// Writes ProjectedOrTrue only when present, then all the inherited action attributes.
        /// </summary>
        static void SetStructuralLinearAction(this IfcStructuralLinearAction action, IFCAnyHandle handle) {
            if (action.ProjectedOrTrue != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "ProjectedOrTrue", action.ProjectedOrTrue.ToIFCEnumeration());
            }

            action.SetStructuralAction(handle);
        }

        /// <summary>
        /// Same steps as the linear case: ProjectedOrTrue, then SetStructuralAction.
        /// </summary>
        static void SetStructuralPlanarAction(this IfcStructuralPlanarAction action, IFCAnyHandle handle) {
            if (action.ProjectedOrTrue != null) {
                IFCAnyHandleUtil.SetAttribute(handle, "ProjectedOrTrue", action.ProjectedOrTrue.ToIFCEnumeration());
            }

            action.SetStructuralAction(handle);
        }

        /// <summary>
        /// Writes TheActor through the actor select, then the object and root attributes.
        /// </summary>
        static void SetActor(this IfcActor actor, IFCAnyHandle handle) {
            if (actor.TheActor != null) {
                var theActor = actor.TheActor.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(theActor))
                    IFCAnyHandleUtil.SetAttribute(handle, "TheActor", theActor);
            }

            actor.SetObject(handle);
        }

        /// <summary>
        /// Writes the scaled FeatureLength, then the element chain with the optional guid.
        /// </summary>
        static void SetEdgeFeature(this IfcEdgeFeature feature, IFCAnyHandle handle, string guid = null) {
            if (feature.FeatureLength != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FeatureLength", feature.FeatureLength.Value.ToScaledLength());

            feature.SetElement(handle, guid);
        }

        /// <summary>
        /// Writes the member, the connection, both conditions, the scaled supported length and the
        /// condition coordinate system, each only when present, then the root attributes.
        /// </summary>
        static void SetRelConnectsStructuralMember(this IfcRelConnectsStructuralMember rel, IFCAnyHandle handle) {
            if (rel.RelatingStructuralMember != null) {
                var member = rel.RelatingStructuralMember.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(member))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingStructuralMember", member);
            }

            if (rel.RelatedStructuralConnection != null) {
                var connection = rel.RelatedStructuralConnection.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(connection))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedStructuralConnection", connection);
            }

            if (rel.AppliedCondition != null) {
                var condition = rel.AppliedCondition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(condition))
                    IFCAnyHandleUtil.SetAttribute(handle, "AppliedCondition", condition);
            }

            if (rel.AdditionalCondition != null) {
                var condition = rel.AdditionalCondition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(condition))
                    IFCAnyHandleUtil.SetAttribute(handle, "AdditionalCondition", condition);
            }

            if (rel.SupportedLength != null)
                IFCAnyHandleUtil.SetAttribute(handle, "SupportedLength", rel.SupportedLength.Value.ToScaledLength());

            if (rel.ConditionCoordinateSystem != null) {
                var system = rel.ConditionCoordinateSystem.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(system))
                    IFCAnyHandleUtil.SetAttribute(handle, "ConditionCoordinateSystem", system);
            }

            rel.SetRoot(handle);
        }
    }
}
