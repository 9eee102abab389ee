/*
 * Converts IFC2X3 relationship objects from the in-memory model into entity instances in the
 * exporter's EDM file, with one extension method per relationship type. Each method first looks up
 * the object's EIN in the exporter cache and returns an existing handle if there is one, so
 * repeated references share one instance. Otherwise it creates the entity and converts referenced
 * objects through their own ToIFCAnyHandle calls. It sets each attribute only when the converted
 * value is usable, calls a shared helper for the inherited attributes, and then registers the
 * handle under the EIN. The methods for base types (IfcRelDefines, IfcRelDefinesByProperties,
 * IfcRelConnects, IfcRelConnectsElements, IfcRelConnectsStructuralMember) dispatch a subtype
 * instance to its own converter before falling back to building the base entity. Because
 * conversion is recursive, one call can add a whole graph of related instances to the file.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Utility;
using Revit.IFC.Common.Enums;


namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static partial class RootConverter
    {
        /// <summary>
        /// Builds an IfcRelAssociatesProfileProperties instance. Both referenced objects are
        /// optional. Each is converted only when present, and its attribute is written only if
        /// conversion gave a handle with a value. A missing or failed reference therefore leaves
        /// that attribute unset rather than stopping the export.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelAssociatesProfileProperties rel)
        {
            // A non-null hit means this same EIN was converted earlier. Returning that handle
            // keeps one instance per source object, so every entity that points to it shares the
            // same reference.
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelAssociatesProfileProperties
                );
            // Declared up front because ProfileOrientation is the only value here that goes
            // through ToIFCData; the other attributes are entity handles.
            IFCData attribute;

            if (rel.RelatingProfileProperties != null)
            {
                var attributeHandle = rel.RelatingProfileProperties.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingProfileProperties",
                        attributeHandle);
                }
            }

            if (rel.ProfileSectionLocation != null)
            {
                var attributeHandle = rel.ProfileSectionLocation.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "ProfileSectionLocation",
                        attributeHandle);
                }
            }

            // ProfileOrientation is converted with no null check on the property itself. Only the
            // ToIFCData result is checked, and the attribute is written only when that result is
            // non-null.
            attribute = rel.ProfileOrientation.ToIFCData();
            if (attribute != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "ProfileOrientation", attribute);
            }

            // Runs after this type's own attributes are set. It passes rel and the new handle to
            // the helper that every IfcRelAssociates converter in this class calls last.
            SetRelAssociates(rel, handle);

            // The handle is registered only after every attribute is set, so any later lookup with
            // the same EIN gets the finished instance instead of creating a duplicate.
            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Follows the same cache, create, fill, register pattern as the profile-properties
        /// converter, with a single optional reference, RelatingAppliedValue.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelAssociatesAppliedValue rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelAssociatesAppliedValue
                );
            if (rel.RelatingAppliedValue != null)
            {
                var attributeHandle = rel.RelatingAppliedValue.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingAppliedValue",
                        attributeHandle);
                }
            }

            SetRelAssociates(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Unlike the other associates converters, this one converts RelatingApproval with no null
        /// check, so the method expects that property to be set.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelAssociatesApproval rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelAssociatesApproval
                );
            // The approval handle is still checked with IsNullOrHasNoValue, so a conversion that
            // yields no value leaves RelatingApproval unset.
            var attributeHandle = rel.RelatingApproval.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingApproval",
                    attributeHandle);
            }

            SetRelAssociates(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelAssociatesConstraint rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelAssociatesConstraint
                );
            // Intent is written as its raw Value when present. The wrapper object is not passed
            // on.
            if (rel.Intent != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "Intent", rel.Intent.Value);
            }

            // RelatingConstraint follows the usual optional-reference pattern: it is converted
            // only when present and written only when the handle has a value.
            if (rel.RelatingConstraint != null)
            {
                var attributeHandle = rel.RelatingConstraint.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingConstraint",
                        attributeHandle);
                }
            }

            SetRelAssociates(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Dispatcher for IfcRelDefines. The cache is checked before dispatch, and each subtype
        /// converter checks it again by the same EIN. An instance converted earlier through either
        /// path is therefore found.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelDefines rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
            // Subtypes are tested before the base entity is built. If these checks were dropped, a
            // subtype would be written as a plain IfcRelDefines and lose its own attributes.
            if (rel is IfcRelDefinesByProperties)
            {
                return ((IfcRelDefinesByProperties)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelDefinesByType)
            {
                return ((IfcRelDefinesByType)rel).ToIFCAnyHandle();
            }
            

            // Reached only when rel is neither of the two checked subtypes. The base entity then
            // gets only what SetRelDefines writes.
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelDefines
                );
            SetRelDefines(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Converts IfcRelDefinesByProperties, which itself has one more level of dispatch before
        /// the entity is built.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelDefinesByProperties rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
            // Worked path: an IfcRelOverridesProperties passes the IfcRelDefinesByProperties test
            // in the IfcRelDefines dispatcher and lands here. This check then forwards it again to
            // its own converter, so it ends up as an IfcRelOverridesProperties entity.
            if (rel is IfcRelOverridesProperties)
            {
                return ((IfcRelOverridesProperties)rel).ToIFCAnyHandle();
            }
            

            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelDefinesByProperties
                );
            // SetRelDefinesByProperties is shared with the overrides converter, which calls it
            // after writing OverridingProperties.
            SetRelDefinesByProperties(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Writes RelatingType and then the inherited attributes through SetRelDefines, the same
        /// helper the IfcRelDefines fallback uses.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelDefinesByType rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelDefinesByType
                );
            // RelatingType is converted with no null check, so it is expected to be set. A result
            // with no value leaves the attribute unset.
            var attributeHandle = rel.RelatingType.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingType",
                    attributeHandle);
            }

            SetRelDefines(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Builds IfcRelOverridesProperties from its list of overriding properties plus the
        /// attributes written by SetRelDefinesByProperties.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelOverridesProperties rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelOverridesProperties
                );
            // A null or empty list skips the attribute entirely. Each property is converted in
            // order and failed conversions are dropped. For example, three properties where one
            // yields no value give a two-item list, and if all three fail the attribute stays
            // unset.
            if (rel.OverridingProperties != null && rel.OverridingProperties.Count > 0)
            {
                var attributeList = new List<IFCAnyHandle>();
                foreach (IfcProperty x in rel.OverridingProperties)
                {
                    var attributeHandle = x.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                    {
                        attributeList.Add(attributeHandle);
                    }
                }

                if (attributeList.Count > 0)
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "OverridingProperties", attributeList);
                }
            }

            SetRelDefinesByProperties(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Dispatcher for IfcRelConnects. It tests fourteen subtypes in turn and forwards rel to
        /// the converter of the first match. Deeper subtypes, such as those of
        /// IfcRelConnectsElements or IfcRelConnectsStructuralMember, are not tested here; the
        /// dispatchers for those types route them further.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnects rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
            if (rel is IfcRelSequence)
            {
                return ((IfcRelSequence)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsElements)
            {
                return ((IfcRelConnectsElements)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelVoidsElement)
            {
                return ((IfcRelVoidsElement)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsPortToElement)
            {
                return ((IfcRelConnectsPortToElement)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsPorts)
            {
                return ((IfcRelConnectsPorts)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsStructuralActivity)
            {
                return ((IfcRelConnectsStructuralActivity)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsStructuralElement)
            {
                return ((IfcRelConnectsStructuralElement)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsStructuralMember)
            {
                return ((IfcRelConnectsStructuralMember)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelContainedInSpatialStructure)
            {
                return ((IfcRelContainedInSpatialStructure)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelCoversBldgElements)
            {
                return ((IfcRelCoversBldgElements)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelCoversSpaces)
            {
                return ((IfcRelCoversSpaces)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelFillsElement)
            {
                return ((IfcRelFillsElement)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelFlowControlElements)
            {
                return ((IfcRelFlowControlElements)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelProjectsElement)
            {
                return ((IfcRelProjectsElement)rel).ToIFCAnyHandle();
            }
            

            // Fallback when none of the fourteen subtype checks matched. The entity gets only the
            // attributes that SetRoot writes.
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnects
                );
            // Every SetRoot call in this class passes null as the third argument.
            SetRoot(rel, handle, null);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Converts a port-to-element link. Both ends are optional, and each is converted and
        /// written independently, so one end can be set while the other is missing.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsPortToElement rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsPortToElement
                );
            if (rel.RelatingPort != null)
            {
                var attributeHandle = rel.RelatingPort.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingPort",
                        attributeHandle);
                }
            }

            if (rel.RelatedElement != null)
            {
                var attributeHandle = rel.RelatedElement.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedElement",
                        attributeHandle);
                }
            }

            SetRoot(rel, handle, null);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Builds IfcRelSequence from two process references, an optional time lag and an optional
        /// sequence type, and then writes the root attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelSequence rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelSequence
                );
            // Both process references are converted without null checks, so RelatingProcess and
            // RelatedProcess are expected to be set on every sequence passed in.
            var attributeHandle = rel.RelatingProcess.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingProcess",
                    attributeHandle);
            }

            {
                // The extra braces scope child to this step only, apart from attributeHandle,
                // which is declared at method level above.
                var child = rel.RelatedProcess.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(child))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedProcess", child);
                }
            }
            // TimeLag is written as its raw Value, while SequenceType is mapped through
            // ToIFCEnumeration. Both are skipped when null.
            if (rel.TimeLag != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "TimeLag", rel.TimeLag.Value);
            }

            if (rel.SequenceType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "SequenceType",
                    rel.SequenceType.ToIFCEnumeration());
            }

            SetRoot(rel, handle, null);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Dispatcher for IfcRelConnectsElements. It is reached from the IfcRelConnects dispatcher
        /// and forwards the two checked subtypes to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsElements rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
            if (rel is IfcRelConnectsWithRealizingElements)
            {
                return ((IfcRelConnectsWithRealizingElements)rel).ToIFCAnyHandle();
            }
            if (rel is IfcRelConnectsPathElements)
            {
                return ((IfcRelConnectsPathElements)rel).ToIFCAnyHandle();
            }
            

            // Fallback for a plain IfcRelConnectsElements. SetRelConnectsElements is the same
            // helper both subtype converters call last.
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsElements
                );
            SetRelConnectsElements(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Builds IfcRelConnectsWithRealizingElements from its realizing elements and optional
        /// connection type, then writes the attributes shared with IfcRelConnectsElements.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsWithRealizingElements rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsWithRealizingElements
                );
            // There is no Count check here, unlike the overrides converter. An empty source list
            // still ends as an empty attributeList, and the Count guard below leaves the attribute
            // unset.
            if (rel.RealizingElements != null)
            {
                var attributeList = new List<IFCAnyHandle>();
                foreach (IfcElement x in rel.RealizingElements)
                {
                    var attributeHandle = x.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                    {
                        attributeList.Add(attributeHandle);
                    }
                }

                if (attributeList.Count > 0)
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RealizingElements", attributeList);
                }
            }

            // ConnectionType is written as its raw Value when present.
            if (rel.ConnectionType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "ConnectionType", rel.ConnectionType.Value);
            }

            SetRelConnectsElements(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Converts path-element connections. Priorities are copied as plain values, and connection
        /// types are mapped to enumerations.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsPathElements rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsPathElements
                );
            // Priorities are copied as raw values through Select, keeping list order. Unlike the
            // handle lists, items are not filtered one by one; only a null or empty list skips the
            // attribute.
            if (rel.RelatingPriorities != null && rel.RelatingPriorities.Count > 0)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingPriorities",
                    rel.RelatingPriorities.Select(xx => xx.Value).ToList());
            }

            if (rel.RelatedPriorities != null && rel.RelatedPriorities.Count > 0)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatedPriorities",
                    rel.RelatedPriorities.Select(xx => xx.Value).ToList());
            }

            // Each connection type is mapped through ToIFCEnumeration and written only when
            // present. The two types are independent of each other.
            if (rel.RelatedConnectionType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatedConnectionType",
                    rel.RelatedConnectionType.ToIFCEnumeration());
            }

            if (rel.RelatingConnectionType != null)
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingConnectionType",
                    rel.RelatingConnectionType.ToIFCEnumeration());
            }

            SetRelConnectsElements(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Converts a port-to-port link. All three references are optional and each is checked
        /// separately, so any subset of them may end up written.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsPorts rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsPorts
                );
            if (rel.RelatingPort != null)
            {
                var attributeHandle = rel.RelatingPort.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingPort",
                        attributeHandle);
                }
            }

            if (rel.RelatedPort != null)
            {
                var attributeHandle = rel.RelatedPort.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedPort",
                        attributeHandle);
                }
            }

            if (rel.RealizingElement != null)
            {
                var attributeHandle = rel.RealizingElement.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RealizingElement",
                        attributeHandle);
                }
            }

            SetRoot(rel, handle, null);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Links a structural element to a structural activity, then writes the root attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsStructuralActivity rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsStructuralActivity
                );
            // RelatingElement is converted without a null check, while RelatedStructuralActivity
            // is guarded. A separate name, activityHandle, is needed because attributeHandle is
            // already declared at method level.
            var attributeHandle = rel.RelatingElement.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
            {
                IFCAnyHandleUtil.SetAttribute(handle, "RelatingElement",
                    attributeHandle);
            }

            if (rel.RelatedStructuralActivity != null)
            {
                var activityHandle = rel.RelatedStructuralActivity.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(activityHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedStructuralActivity",
                        activityHandle);
                }
            }

            SetRoot(rel, handle, null);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Both references are optional and converted independently; a missing one leaves only that
        /// attribute unset.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsStructuralElement rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
           
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsStructuralElement
                );
            if (rel.RelatingElement != null)
            {
                var attributeHandle = rel.RelatingElement.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingElement",
                        attributeHandle);
                }
            }

            if (rel.RelatedStructuralMember != null)
            {
                var attributeHandle = rel.RelatedStructuralMember.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedStructuralMember",
                        attributeHandle);
                }
            }

            SetRoot(rel, handle, null);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Dispatcher for IfcRelConnectsStructuralMember. It forwards
        /// IfcRelConnectsWithEccentricity to its converter; any other instance becomes the base
        /// entity.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsStructuralMember rel)
        {
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
            if (rel is IfcRelConnectsWithEccentricity)
            {
                return ((IfcRelConnectsWithEccentricity)rel).ToIFCAnyHandle();
            }
            

            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsStructuralMember
                );
            // SetRelConnectsStructuralMember is shared with the eccentricity converter, which
            // calls it after writing ConnectionConstraint.
            SetRelConnectsStructuralMember(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }

        /// <summary>
        /// Builds IfcRelConnectsWithEccentricity from its optional connection constraint plus the
        /// attributes shared with IfcRelConnectsStructuralMember.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRelConnectsWithEccentricity rel)
        {
           
            // This check repeats the one in the dispatcher, so a direct call by EIN also reuses an
            // earlier instance.
            var cachedHandle = ASExporter.GetHandleFromCache(rel.EIN);
            if (cachedHandle != null)
            {
                return cachedHandle;
            }
            var handle = IFCAnyHandleUtil.CreateInstance(
                ASExporter.EDMFile,
                IFCEntityType.IfcRelConnectsWithEccentricity
                );
            // ConnectionConstraint is optional. If it is missing or yields no value, the entity is
            // still finished by the shared helper and cached.
            if (rel.ConnectionConstraint != null)
            {
                var attributeHandle = rel.ConnectionConstraint.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(attributeHandle))
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "ConnectionConstraint",
                        attributeHandle);
                }
            }

            SetRelConnectsStructuralMember(rel, handle);

            ASExporter.RegisterToCache(
                rel.EIN,
                handle
                );
            return handle;
        }
    }
}
