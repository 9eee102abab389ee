/*
 * Converts IFC2X3 root entities, property definitions and relationships into handles in the
 * exporter's output file, with one extension overload per entity type. Every overload first looks
 * up the entity's EIN in the exporter's handle cache and returns the cached handle if one exists.
 * If not, it hands off to the overload for a more specific subtype, and only when no subtype
 * matches does it create an instance of its own entity type. That new instance gets its
 * type-specific attributes, then a shared setter such as SetRoot, SetRelAssigns,
 * SetRelAssignsToControl, SetRelDecomposes or SetRelAssociates, and is registered in the cache
 * under the EIN before being returned. The cache lets an entity referenced from several places map
 * to a single output handle.
 */
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;
using System.Collections.Generic;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static partial class RootConverter
    {
        #region Public Methods

        /// <summary>
        /// Entry point for any IfcRoot. The casts before each call make the compiler pick the more
        /// specific extension overload. Without a cast, root.ToIFCAnyHandle() would resolve back to
        /// this same method and recurse without end.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRoot root)
        {
            // A non-null cache hit means this EIN was already converted, so the earlier handle is
            // reused and no second instance is created for the same entity.
            var handle = ASExporter.GetHandleFromCache(root.EIN);
            if (handle != null)
                return handle;

            // Each branch returns the subtype overload's result directly. That overload does its
            // own cache lookup and registration, so nothing is registered here on those paths.
            if (root is IFC2X3.IfcPropertyDefinition)
                return ((IFC2X3.IfcPropertyDefinition)root).ToIFCAnyHandle();
            if (root is IFC2X3.IfcRelationship)
                return ((IFC2X3.IfcRelationship)root).ToIFCAnyHandle();
            if (root is IFC2X3.IfcObjectDefinition)
                return ((IFC2X3.IfcObjectDefinition)root).ToIFCAnyHandle();

            //No IfcObject class in IFC2X3. We need something as a workaround.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcGroup);  //Group has no attributes in IFC2X3, 
                                                                                                 //so we can safely use it as a dummy object.
            SetRoot(root, handle, null);
            // The dummy group is cached under the root's EIN, so later conversions of the same
            // object return this same group handle.
            ASExporter.RegisterToCache(root.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Property definitions that are not property set definitions fall through to a plain
        /// IfcPropertyDefinition instance that only gets SetRoot.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPropertyDefinition def)
        {
            var handle = ASExporter.GetHandleFromCache(def.EIN);
            if (handle != null)
                return handle;

            if (def is IFC2X3.IfcPropertySetDefinition)
                return ((IFC2X3.IfcPropertySetDefinition)def).ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyDefinition);
            SetRoot(def, handle, null);
            ASExporter.RegisterToCache(def.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Dispatches to IfcPropertySet or IfcElementQuantity. Any other property set definition
        /// becomes a bare IfcPropertySetDefinition with only SetRoot applied.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPropertySetDefinition def)
        {
            var handle = ASExporter.GetHandleFromCache(def.EIN);
            if (handle != null)
                return handle;

            if (def is IFC2X3.IfcPropertySet)
                return ((IFC2X3.IfcPropertySet)def).ToIFCAnyHandle();
            if (def is IFC2X3.IfcElementQuantity)
                return ((IFC2X3.IfcElementQuantity)def).ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertySetDefinition);
            SetRoot(def, handle, null);
            ASExporter.RegisterToCache(def.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Builds an IfcPropertySet by converting each contained property through PropertyConverter
        /// and attaching the resulting handles as one list.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcPropertySet pset)
        {
            var handle = ASExporter.GetHandleFromCache(pset.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertySet);

            // A null or empty HasProperties collection leaves the attribute unset rather than
            // writing an empty list.
            if (pset.HasProperties != null && pset.HasProperties.Count > 0)
            {
                List<Autodesk.Revit.DB.IFC.IFCAnyHandle> hasProperties = new List<Autodesk.Revit.DB.IFC.IFCAnyHandle>();
                foreach (IFC2X3.IfcProperty prop in pset.HasProperties)
                {
                    // Properties whose conversion yields a null or valueless handle are dropped.
                    // For example, three properties where one converts to nothing give a two-item
                    // list.
                    var propHandle = PropertyConverter.ToIFCAnyHandle(prop);
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(propHandle))
                        hasProperties.Add(propHandle);
                }
                // If every property was dropped, the attribute is left unset, just as for an empty
                // input.
                if (hasProperties.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "HasProperties", hasProperties);
            }

            // SetRoot and the cache registration come last, after the type-specific attributes,
            // and the same order is kept in every overload below.
            SetRoot(pset, handle, null);
            ASExporter.RegisterToCache(pset.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Builds an IfcElementQuantity, converting each physical quantity through
        /// PhysicalQuantityConverter in the same way property sets convert their properties.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcElementQuantity quantity)
        {
            var handle = ASExporter.GetHandleFromCache(quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcElementQuantity);

            // MethodOfMeasurement is optional. When present, its wrapped Value, not the wrapper
            // object, is passed to SetAttribute.
            if (quantity.MethodOfMeasurement != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MethodOfMeasurement", quantity.MethodOfMeasurement.Value);

            // The attribute stays unset when Quantities is null or empty, or when every item
            // converts to a null or valueless handle.
            if (quantity.Quantities != null && quantity.Quantities.Count > 0)
            {
                List<Autodesk.Revit.DB.IFC.IFCAnyHandle> quantities = new List<Autodesk.Revit.DB.IFC.IFCAnyHandle>();
                foreach (IFC2X3.IfcPhysicalQuantity physicalQuantity in quantity.Quantities)
                {
                    var quantityHandle = PhysicalQuantityConverter.ToIFCAnyHandle(physicalQuantity);
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(quantityHandle))
                        quantities.Add(quantityHandle);
                }
                if (quantities.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "Quantities", quantities);
            }

            SetRoot(quantity, handle, null);
            ASExporter.RegisterToCache(quantity.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Routes a relationship to one of five relationship families. The casts select the family
        /// overload, which may dispatch again to a concrete subtype.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelationship rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            if (rel is IFC2X3.IfcRelAssigns)
                return ((IFC2X3.IfcRelAssigns)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelDecomposes)
                return ((IFC2X3.IfcRelDecomposes)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociates)
                return ((IFC2X3.IfcRelAssociates)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelDefines)
                return ((IFC2X3.IfcRelDefines)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelConnects)
                return ((IFC2X3.IfcRelConnects)rel).ToIFCAnyHandle();
            
            // Only relationships outside those five families reach this point and become a bare
            // IfcRelationship with just SetRoot applied.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelationship);
            SetRoot(rel, handle, null);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Each of the six assignment kinds has its own overload. An assignment of none of these
        /// kinds becomes a bare IfcRelAssigns filled only by SetRelAssigns.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssigns rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            if (rel is IFC2X3.IfcRelAssignsToProcess)
                return ((IFC2X3.IfcRelAssignsToProcess)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssignsToProduct)
                return ((IFC2X3.IfcRelAssignsToProduct)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssignsToControl)
                return ((IFC2X3.IfcRelAssignsToControl)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssignsToResource)
                return ((IFC2X3.IfcRelAssignsToResource)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssignsToActor)
                return ((IFC2X3.IfcRelAssignsToActor)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssignsToGroup)
                return ((IFC2X3.IfcRelAssignsToGroup)rel).ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssigns);
            SetRelAssigns(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Adds RelatingProcess and the optional QuantityInProcess before SetRelAssigns is applied.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToProcess rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToProcess);

            // Each attribute is set only when its source is non-null and converts to a handle that
            // has a value. Otherwise it stays unset.
            if (rel.RelatingProcess != null)
            {
                var relatingProcessHandle = rel.RelatingProcess.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingProcessHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingProcess", relatingProcessHandle);
            }
            if (rel.QuantityInProcess != null)
            {
                var quantityInProcessHandle = OtherConverters.ToIFCAnyHandle(rel.QuantityInProcess);
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(quantityInProcessHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "QuantityInProcess", quantityInProcessHandle);
            }

            SetRelAssigns(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same shape as the process case: RelatingProduct is attached only if present and
        /// convertible, then SetRelAssigns runs.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToProduct rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToProduct);

            if (rel.RelatingProduct != null)
            {
                var relatingProductHandle = rel.RelatingProduct.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingProductHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingProduct", relatingProductHandle);
            }

            SetRelAssigns(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// IfcRelAssignsTasks is checked first and returns through its own overload. A project
        /// order only changes which entity type is created: neither it nor the plain control case
        /// sets any extra attribute here.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToControl rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            if (rel is IFC2X3.IfcRelAssignsTasks)
                return ((IFC2X3.IfcRelAssignsTasks)rel).ToIFCAnyHandle();
            else if (rel is IFC2X3.IfcRelAssignsToProjectOrder)
                handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToProjectOrder);
            else
                handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToControl);

            // Reached only for project orders and plain control assignments, because the tasks
            // branch has already returned.
            SetRelAssignsToControl(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Adds TimeForTask, then applies SetRelAssignsToControl rather than SetRelAssigns, the
        /// same setter used by the control overload above.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsTasks rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsTasks);

            if (rel.TimeForTask != null)
            {
                var timeForTaskHandle = rel.TimeForTask.ToIFCAnyHandle();
                // Here only a null reference is rejected, unlike the IsNullOrHasNoValue checks
                // used for the other attributes in this class.
                if (timeForTaskHandle != null)
                    IFCAnyHandleUtil.SetAttribute(handle, "TimeForTask", timeForTaskHandle);
            }
            SetRelAssignsToControl(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Attaches RelatingResource when present and convertible, then applies SetRelAssigns.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToResource rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToResource);
            if (rel.RelatingResource != null)
            {
                var relatingResourceHandle = rel.RelatingResource.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingResourceHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingResource", relatingResourceHandle);
            }

            SetRelAssigns(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }


        /// <summary>
        /// Handles actor assignments and IfcRelOccupiesSpaces together. The subtype only changes
        /// the created entity type, and both get RelatingActor and ActingRole in the same way.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToActor rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            if (rel is IFC2X3.IfcRelOccupiesSpaces)
                handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelOccupiesSpaces);
            else
                handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToActor);

            if (rel.RelatingActor != null)
            {
                var relatingActorHandle = rel.RelatingActor.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingActorHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingActor", relatingActorHandle);
            }
            // ActingRole is optional and is converted through ActorRoleConverter. A null role, or
            // one that converts to nothing, leaves the attribute unset.
            if (rel.ActingRole != null)
            {
                var actingRoleHandle = ActorRoleConverter.ToIFCAnyHandle(rel.ActingRole);
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(actingRoleHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ActingRole", actingRoleHandle);
            }

            SetRelAssigns(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }


        /// <summary>
        /// Attaches RelatingGroup when present and convertible, then applies SetRelAssigns.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssignsToGroup rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssignsToGroup);
            if (rel.RelatingGroup != null)
            {
                var relatingGroupHandle = rel.RelatingGroup.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingGroupHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingGroup", relatingGroupHandle);
            }

            SetRelAssigns(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Aggregation and nesting each have their own overload. Any other decomposition becomes a
        /// bare IfcRelDecomposes.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelDecomposes rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            if (rel is IFC2X3.IfcRelAggregates)
                return ((IFC2X3.IfcRelAggregates)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelNests)
                return ((IFC2X3.IfcRelNests)rel).ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelDecomposes);
            SetRelDecomposes(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Aggregates add no attributes of their own. The only difference from the base
        /// decomposition is the entity type created before SetRelDecomposes.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAggregates rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAggregates);
            SetRelDecomposes(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Mirrors the aggregation case, with IfcRelNests as the created entity type.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelNests rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelNests);
            SetRelDecomposes(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Dispatches eight association kinds to their overloads. The classification, document,
        /// library and material overloads in this class convert their relating object through
        /// SelectConverter.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociates rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            if (rel is IFC2X3.IfcRelAssociatesClassification)
                return ((IFC2X3.IfcRelAssociatesClassification)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesDocument)
                return ((IFC2X3.IfcRelAssociatesDocument)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesLibrary)
                return ((IFC2X3.IfcRelAssociatesLibrary)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesMaterial)
                return ((IFC2X3.IfcRelAssociatesMaterial)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesProfileProperties)
                return ((IFC2X3.IfcRelAssociatesProfileProperties)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesAppliedValue)
                return ((IFC2X3.IfcRelAssociatesAppliedValue)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesApproval)
                return ((IFC2X3.IfcRelAssociatesApproval)rel).ToIFCAnyHandle();
            if (rel is IFC2X3.IfcRelAssociatesConstraint)
                return ((IFC2X3.IfcRelAssociatesConstraint)rel).ToIFCAnyHandle();

            // Reached for association kinds other than the eight listed, and only SetRelAssociates
            // is applied.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociates);
            SetRelAssociates(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Unlike the assignment overloads, the relating classification is passed to
        /// SelectConverter without a null check. Only the converted handle is tested before the
        /// attribute is set.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesClassification rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesClassification);
            var relatingClassificationHandle = SelectConverter.ToIFCAnyHandle(rel.RelatingClassification);
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingClassificationHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingClassification", relatingClassificationHandle);

            SetRelAssociates(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same pattern as classification: the document goes to SelectConverter and is set as
        /// RelatingDocument only when it converts to a handle with a value.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesDocument rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesDocument);
            var relatingDocumentHandle = SelectConverter.ToIFCAnyHandle(rel.RelatingDocument);
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingDocumentHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingDocument", relatingDocumentHandle);

            SetRelAssociates(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same pattern again, with the relating library set as RelatingLibrary when its converted
        /// handle has a value.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesLibrary rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesLibrary);
            var relatingLibraryHandle = SelectConverter.ToIFCAnyHandle(rel.RelatingLibrary);
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingLibraryHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingLibrary", relatingLibraryHandle);

            SetRelAssociates(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same pattern for materials. The converted material is attached when it has a value, then
        /// SetRelAssociates is applied and the handle is cached under the EIN.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle(this IFC2X3.IfcRelAssociatesMaterial rel)
        {
            var handle = ASExporter.GetHandleFromCache(rel.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelAssociatesMaterial);
            var relatingMaterialHandle = SelectConverter.ToIFCAnyHandle(rel.RelatingMaterial);
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(relatingMaterialHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingMaterial", relatingMaterialHandle);

            SetRelAssociates(rel, handle);
            ASExporter.RegisterToCache(rel.EIN, handle);
            return handle;
        }

        #endregion
    }
}
