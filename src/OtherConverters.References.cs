/*
 * Turns material, classification, external-reference, document, library and boundary-condition
 * objects from the IFC2X3 model into entity instances in the export file held by
 * ASExporter.EDMFile. Every converter follows one pattern. It looks up the object's EIN in the
 * exporter cache and returns the cached handle on a hit. Otherwise it creates the entity, copies
 * each non-null attribute, registers the new handle under the EIN and returns it. Nested objects
 * are converted recursively through the matching overload before the parent is registered, so a
 * child shared under one EIN becomes one instance. The base-type converters for external
 * references, boundary conditions and node conditions test the runtime type and forward to a
 * subtype converter, and three private helpers write the attributes the subtypes inherit.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    /// <summary>
    /// Converters for materials, classifications, external references, documents, libraries and
    /// boundary conditions.
    /// </summary>
    public static partial class OtherConverters
    {
        #region Materials

        /// <summary>
        /// Creates an IfcMaterial with its name.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMaterial material)
        {
            // The cache is keyed by EIN. Converting the same material twice, for example once from
            // a layer and once from a list, returns the handle made on the first call instead of
            // creating a second IfcMaterial instance.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(material.EIN);
            if (handle != null)
                return handle;

            // Name is optional. When material.Name is null the entity is still created and cached,
            // only without a Name attribute.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMaterial);
            if (material.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", material.Name.Value);

            // Registration happens only after every attribute has been written, so a handle found
            // in the cache already carries its attributes. Every converter in this class ends the
            // same way.
            ASExporter.RegisterToCache(material.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcMaterialList with its converted materials.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMaterialList list)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(list.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMaterialList);
            // A null Materials collection leaves the attribute unset. A non-null one is filtered
            // before anything is written.
            if (list.Materials != null)
            {
                List<IFCAnyHandle> materials = new List<IFCAnyHandle>();
                // Null entries are skipped, and a converted handle is kept only if it is neither
                // null nor valueless. For example, [A, null, B] yields two handles in source
                // order.
                foreach (IfcMaterial material in list.Materials)
                {
                    if (material == null)
                        continue;
                    IFCAnyHandle materialHandle = material.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(materialHandle))
                        materials.Add(materialHandle);
                }
                // An empty result, such as one from an empty or all-null collection, leaves
                // Materials unset rather than writing an empty list. The same rule holds for every
                // list attribute in this class.
                if (materials.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "Materials", materials);
            }

            // The list is cached under its own EIN. Its member materials were already cached under
            // theirs during the loop above.
            ASExporter.RegisterToCache(list.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcMaterialLayer with its material and scaled thickness.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMaterialLayer layer)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(layer.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMaterialLayer);
            // The material goes through the IfcMaterial converter. A material shared by several
            // layers under one EIN therefore maps to a single IfcMaterial instance, and each layer
            // references that one handle.
            if (layer.Material != null)
            {
                IFCAnyHandle materialHandle = layer.Material.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(materialHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Material", materialHandle);
            }
            // Thickness passes through ToScaledLength before it is written. The stiffness values
            // of the boundary conditions further down are written unchanged.
            if (layer.LayerThickness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LayerThickness", layer.LayerThickness.Value.ToScaledLength());

            ASExporter.RegisterToCache(layer.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcMaterialLayerSet with its converted layers and name.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMaterialLayerSet layerSet)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(layerSet.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMaterialLayerSet);
            // A null MaterialLayers collection leaves the attribute unset, just as an empty or
            // all-null one does after filtering.
            if (layerSet.MaterialLayers != null)
            {
                List<IFCAnyHandle> layers = new List<IFCAnyHandle>();
                foreach (IfcMaterialLayer layer in layerSet.MaterialLayers)
                {
                    if (layer == null)
                        continue;
                    // layer has IfcMaterialLayer as its static type, so this binds to the layer
                    // overload above, which in turn converts that layer's material.
                    IFCAnyHandle layerHandle = layer.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(layerHandle))
                        layers.Add(layerHandle);
                }
                if (layers.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "MaterialLayers", layers);
            }
            // LayerSetName is independent of the layers. It is written whenever present, even if
            // no layer survived filtering.
            if (layerSet.LayerSetName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LayerSetName", layerSet.LayerSetName.Value);

            ASExporter.RegisterToCache(layerSet.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcMaterialLayerSetUsage with its layer set, direction enumerations and
        /// scaled offset.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMaterialLayerSetUsage usage)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(usage.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMaterialLayerSetUsage);
            if (usage.ForLayerSet != null)
            {
                // Converting ForLayerSet cascades down through the layers to their materials. One
                // call here can therefore create a whole layer set, its layers and their
                // materials, each registered under its own EIN.
                IFCAnyHandle layerSetHandle = usage.ForLayerSet.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(layerSetHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ForLayerSet", layerSetHandle);
            }
            // Both direction values are enumeration objects converted by ToIFCEnumeration. A null
            // one leaves its attribute unset.
            if (usage.LayerSetDirection != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LayerSetDirection", usage.LayerSetDirection.ToIFCEnumeration());
            if (usage.DirectionSense != null)
                IFCAnyHandleUtil.SetAttribute(handle, "DirectionSense", usage.DirectionSense.ToIFCEnumeration());
            // The offset is scaled through ToScaledLength, like LayerThickness.
            if (usage.OffsetFromReferenceLine != null)
                IFCAnyHandleUtil.SetAttribute(handle, "OffsetFromReferenceLine", usage.OffsetFromReferenceLine.Value.ToScaledLength());

            ASExporter.RegisterToCache(usage.EIN, handle);
            return handle;
        }

        #endregion

        #region Classifications

        /// <summary>
        /// Creates an IfcClassification with its source, edition, edition date and name.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcClassification classification)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(classification.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcClassification);
            // Source, Edition and Name are copied as their plain Value when present. EditionDate
            // is the only attribute that needs a nested entity.
            if (classification.Source != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Source", classification.Source.Value);
            if (classification.Edition != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Edition", classification.Edition.Value);
            if (classification.EditionDate != null)
            {
                // EditionDate is a nested object converted by its own ToIFCAnyHandle overload. It
                // is attached only when the returned handle has a value.
                IFCAnyHandle dateHandle = classification.EditionDate.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(dateHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "EditionDate", dateHandle);
            }
            if (classification.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", classification.Name.Value);

            ASExporter.RegisterToCache(classification.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcClassificationNotation with its converted facets.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcClassificationNotation notation)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(notation.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcClassificationNotation);
            if (notation.NotationFacets != null)
            {
                List<IFCAnyHandle> facets = new List<IFCAnyHandle>();
                // Facets follow the same filtering as material lists: null entries and valueless
                // handles are dropped, and nothing is written if none remain.
                foreach (IfcClassificationNotationFacet facet in notation.NotationFacets)
                {
                    if (facet == null)
                        continue;
                    // facet has the facet type as its static type, so this binds to the facet
                    // converter below, which writes only NotationValue.
                    IFCAnyHandle facetHandle = facet.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(facetHandle))
                        facets.Add(facetHandle);
                }
                if (facets.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "NotationFacets", facets);
            }

            ASExporter.RegisterToCache(notation.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcClassificationNotationFacet with its notation value.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcClassificationNotationFacet facet)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(facet.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcClassificationNotationFacet);
            // A facet without a NotationValue is still created and cached as an empty entity.
            if (facet.NotationValue != null)
                IFCAnyHandleUtil.SetAttribute(handle, "NotationValue", facet.NotationValue.Value);

            ASExporter.RegisterToCache(facet.EIN, handle);
            return handle;
        }

        #endregion

        #region External references

        /// <summary>
        /// Converts an external reference, handing classification, document and library
        /// references to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcExternalReference reference)
        {
            // The cache check comes before the type tests. An object already converted through a
            // subtype converter is found here as well, because each subtype converter registers
            // under the same EIN.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(reference.EIN);
            if (handle != null)
                return handle;

            // Each pattern variable has the subtype as its static type, so the call binds to the
            // more specific overload. Calling ToIFCAnyHandle on reference itself would bind back
            // to this method and recurse without end.
            if (reference is IfcClassificationReference classificationReference)
                return classificationReference.ToIFCAnyHandle();
            if (reference is IfcDocumentReference documentReference)
                return documentReference.ToIFCAnyHandle();
            if (reference is IfcLibraryReference libraryReference)
                return libraryReference.ToIFCAnyHandle();

            // Only an object that matches none of the three subtypes reaches this point. It
            // becomes a plain IfcExternalReference carrying just the shared attributes.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcExternalReference);
            reference.SetExternalReference(handle);

            ASExporter.RegisterToCache(reference.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcClassificationReference with its referenced classification.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcClassificationReference reference)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(reference.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcClassificationReference);
            if (reference.ReferencedSource != null)
            {
                // ReferencedSource has IfcClassification as its static type, so it goes through
                // the classification converter and is shared with any other reference to the same
                // classification EIN.
                IFCAnyHandle sourceHandle = reference.ReferencedSource.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(sourceHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ReferencedSource", sourceHandle);
            }
            // The inherited Location, ItemReference and Name come from the shared helper, written
            // after ReferencedSource.
            reference.SetExternalReference(handle);

            ASExporter.RegisterToCache(reference.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcDocumentReference with the external reference attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDocumentReference reference)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(reference.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDocumentReference);
            // Document references add nothing beyond the shared attributes, so creating the entity
            // and calling SetExternalReference is the whole conversion.
            reference.SetExternalReference(handle);

            ASExporter.RegisterToCache(reference.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcLibraryReference with the external reference attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcLibraryReference reference)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(reference.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcLibraryReference);
            // Like document references, library references carry only the shared Location,
            // ItemReference and Name.
            reference.SetExternalReference(handle);

            ASExporter.RegisterToCache(reference.EIN, handle);
            return handle;
        }

        #endregion

        #region Documents and libraries

        /// <summary>
        /// Creates an IfcDocumentInformation with its identity, references, revision, owner and
        /// creation time.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDocumentInformation information)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(information.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDocumentInformation);
            // DocumentId, Name, Description and Revision are copied as plain values when present.
            // References, owner and creation time need nested entities.
            if (information.DocumentId != null)
                IFCAnyHandleUtil.SetAttribute(handle, "DocumentId", information.DocumentId.Value);
            if (information.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", information.Name.Value);
            if (information.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", information.Description.Value);
            if (information.DocumentReferences != null)
            {
                List<IFCAnyHandle> references = new List<IFCAnyHandle>();
                foreach (IfcDocumentReference reference in information.DocumentReferences)
                {
                    if (reference == null)
                        continue;
                    // Each entry has IfcDocumentReference as its static type, so this binds
                    // straight to the document-reference converter and skips the
                    // external-reference dispatcher. A reference already converted elsewhere is
                    // reused from the cache.
                    IFCAnyHandle referenceHandle = reference.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(referenceHandle))
                        references.Add(referenceHandle);
                }
                if (references.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "DocumentReferences", references);
            }
            if (information.Revision != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Revision", information.Revision.Value);
            if (information.DocumentOwner != null)
            {
                // DocumentOwner and CreationTime are nested objects converted by their own
                // ToIFCAnyHandle overloads. Each is attached only when the result has a value.
                IFCAnyHandle ownerHandle = information.DocumentOwner.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(ownerHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "DocumentOwner", ownerHandle);
            }
            if (information.CreationTime != null)
            {
                IFCAnyHandle timeHandle = information.CreationTime.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(timeHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "CreationTime", timeHandle);
            }

            ASExporter.RegisterToCache(information.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcLibraryInformation with its name, version, publisher, version date and
        /// library references.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcLibraryInformation information)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(information.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcLibraryInformation);
            if (information.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", information.Name.Value);
            if (information.Version != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Version", information.Version.Value);
            if (information.Publisher != null)
            {
                // Publisher and VersionDate are nested objects handled like DocumentOwner and
                // CreationTime above: converted, then attached only if the handle has a value.
                IFCAnyHandle publisherHandle = information.Publisher.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(publisherHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Publisher", publisherHandle);
            }
            if (information.VersionDate != null)
            {
                IFCAnyHandle dateHandle = information.VersionDate.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(dateHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "VersionDate", dateHandle);
            }
            if (information.LibraryReference != null)
            {
                List<IFCAnyHandle> references = new List<IFCAnyHandle>();
                foreach (IfcLibraryReference reference in information.LibraryReference)
                {
                    if (reference == null)
                        continue;
                    // Each entry has IfcLibraryReference as its static type, so this binds
                    // directly to the library-reference converter. Null entries and valueless
                    // handles are dropped, and an empty result leaves LibraryReference unset.
                    IFCAnyHandle referenceHandle = reference.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(referenceHandle))
                        references.Add(referenceHandle);
                }
                if (references.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "LibraryReference", references);
            }

            ASExporter.RegisterToCache(information.EIN, handle);
            return handle;
        }

        #endregion

        #region Boundary conditions

        /// <summary>
        /// Converts a boundary condition, handing node, edge and face conditions to their own
        /// converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBoundaryCondition condition)
        {
            // As with external references, the cache check runs first. A condition already
            // converted through a subtype converter returns its existing handle here.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(condition.EIN);
            if (handle != null)
                return handle;

            // Node conditions are routed to the node converter, which forwards warping conditions
            // in turn. A warping condition therefore passes through two dispatch steps before
            // reaching its own converter.
            if (condition is IfcBoundaryNodeCondition nodeCondition)
                return nodeCondition.ToIFCAnyHandle();
            if (condition is IfcBoundaryEdgeCondition edgeCondition)
                return edgeCondition.ToIFCAnyHandle();
            if (condition is IfcBoundaryFaceCondition faceCondition)
                return faceCondition.ToIFCAnyHandle();

            // Only a condition that is none of the three subtypes becomes a plain
            // IfcBoundaryCondition, carrying nothing but its Name.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBoundaryCondition);
            condition.SetBoundaryCondition(handle);

            ASExporter.RegisterToCache(condition.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcBoundaryNodeCondition, handing warping conditions to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBoundaryNodeCondition condition)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(condition.EIN);
            if (handle != null)
                return handle;

            // A warping condition is also a node condition, since it is passed to
            // SetBoundaryNodeCondition below. This test must run before a plain
            // IfcBoundaryNodeCondition is created, or the warping stiffness would never be
            // written.
            if (condition is IfcBoundaryNodeConditionWarping warpingCondition)
                return warpingCondition.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBoundaryNodeCondition);
            // The helper writes the six node stiffnesses and then the Name, so this converter sets
            // no attributes of its own.
            condition.SetBoundaryNodeCondition(handle);

            ASExporter.RegisterToCache(condition.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcBoundaryNodeConditionWarping with its warping stiffness and the node
        /// stiffnesses.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBoundaryNodeConditionWarping condition)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(condition.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBoundaryNodeConditionWarping);
            // WarpingStiffness is the only attribute this subtype adds. It is written as stored,
            // and then the helper adds the six node stiffnesses and the Name.
            if (condition.WarpingStiffness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "WarpingStiffness", condition.WarpingStiffness.Value);
            condition.SetBoundaryNodeCondition(handle);

            ASExporter.RegisterToCache(condition.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcBoundaryEdgeCondition with its stiffnesses by length.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBoundaryEdgeCondition condition)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(condition.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBoundaryEdgeCondition);
            // Each of the six by-length stiffnesses is optional and written unscaled. For example,
            // a condition with only LinearStiffnessByLengthZ set yields an entity with that one
            // stiffness plus any Name.
            if (condition.LinearStiffnessByLengthX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessByLengthX", condition.LinearStiffnessByLengthX.Value);
            if (condition.LinearStiffnessByLengthY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessByLengthY", condition.LinearStiffnessByLengthY.Value);
            if (condition.LinearStiffnessByLengthZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessByLengthZ", condition.LinearStiffnessByLengthZ.Value);
            if (condition.RotationalStiffnessByLengthX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RotationalStiffnessByLengthX", condition.RotationalStiffnessByLengthX.Value);
            if (condition.RotationalStiffnessByLengthY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RotationalStiffnessByLengthY", condition.RotationalStiffnessByLengthY.Value);
            if (condition.RotationalStiffnessByLengthZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RotationalStiffnessByLengthZ", condition.RotationalStiffnessByLengthZ.Value);
            // Edge conditions are not node conditions. They skip the node helper and take only the
            // shared Name.
            condition.SetBoundaryCondition(handle);

            ASExporter.RegisterToCache(condition.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcBoundaryFaceCondition with its stiffnesses by area.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBoundaryFaceCondition condition)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(condition.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBoundaryFaceCondition);
            // The three by-area stiffnesses follow the same rule as the edge values: each is
            // optional and copied as its Value without conversion.
            if (condition.LinearStiffnessByAreaX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessByAreaX", condition.LinearStiffnessByAreaX.Value);
            if (condition.LinearStiffnessByAreaY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessByAreaY", condition.LinearStiffnessByAreaY.Value);
            if (condition.LinearStiffnessByAreaZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessByAreaZ", condition.LinearStiffnessByAreaZ.Value);
            // Like edge conditions, face conditions take only the shared Name after their own
            // stiffnesses.
            condition.SetBoundaryCondition(handle);

            ASExporter.RegisterToCache(condition.EIN, handle);
            return handle;
        }

        #endregion

        #region Base attribute helpers

        /// <summary>
        /// Writes the attributes every external reference has: Location, ItemReference and Name.
        /// </summary>
        private static void SetExternalReference(this IfcExternalReference reference, IFCAnyHandle handle)
        {
            // Called by all four external-reference converters after their own attributes. Each of
            // the three values is optional and copied as its Value.
            if (reference.Location != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Location", reference.Location.Value);
            if (reference.ItemReference != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ItemReference", reference.ItemReference.Value);
            if (reference.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", reference.Name.Value);
        }

        /// <summary>
        /// Writes the node stiffnesses as stored, then the boundary condition's Name.
        /// </summary>
        private static void SetBoundaryNodeCondition(this IfcBoundaryNodeCondition condition, IFCAnyHandle handle)
        {
            // Shared by the node and warping converters. The six stiffnesses are written as
            // stored, without conversion, and Name follows through SetBoundaryCondition, so the
            // warping, node and base chain writes each inherited attribute once.
            if (condition.LinearStiffnessX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessX", condition.LinearStiffnessX.Value);
            if (condition.LinearStiffnessY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessY", condition.LinearStiffnessY.Value);
            if (condition.LinearStiffnessZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LinearStiffnessZ", condition.LinearStiffnessZ.Value);
            if (condition.RotationalStiffnessX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RotationalStiffnessX", condition.RotationalStiffnessX.Value);
            if (condition.RotationalStiffnessY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RotationalStiffnessY", condition.RotationalStiffnessY.Value);
            if (condition.RotationalStiffnessZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RotationalStiffnessZ", condition.RotationalStiffnessZ.Value);
            condition.SetBoundaryCondition(handle);
        }

        /// <summary>
        /// Writes the Name every boundary condition has.
        /// </summary>
        private static void SetBoundaryCondition(this IfcBoundaryCondition condition, IFCAnyHandle handle)
        {
            // Every boundary-condition converter reaches this helper exactly once, either directly
            // or through SetBoundaryNodeCondition, so Name is set once per entity.
            if (condition.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", condition.Name.Value);
        }

        #endregion
    }
}
