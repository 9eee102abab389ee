/*
 * Turns in-memory IFC 2x3 model objects into entity handles in the shared ASExporter.EDMFile, so
 * that each source object, keyed by its EIN, becomes one entity no matter how often it is reached.
 * Every converter follows the same steps: look up the EIN in the exporter cache and return any
 * handle found, or else create an instance of the exact entity type, copy the attributes that type
 * adds, fill the inherited attributes through SetElement, SetEdgeFeature or SetObject, then
 * register the handle under the EIN. Converters for broader types first test whether the object is
 * a more specific subtype and hand it to that subtype's converter, so the entity written is always
 * the narrowest type these converters know. Length attributes go through ToScaledLength before they
 * are written, and other values are written as stored.
 */
using IFC2X3;
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    static public partial class RootConverter
    {
        #region IFC2X3
        /// <summary>
        /// Creates an IfcFlowController entity with only the attributes SetElement fills, and
        /// reuses the cached handle when the EIN was already converted.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFlowController flow)
        {
            // A non-null cached handle means this EIN has been converted, so it is returned as is
            // and no second entity is written to the file.
            IFCAnyHandle result = ASExporter.GetHandleFromCache(flow.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowController);
            flow.SetElement(result);

            // The handle is registered only after its attributes are set, so any later lookup by
            // this EIN gets a fully populated entity.
            ASExporter.RegisterToCache(flow.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcFlowTerminal entity in the same cache-then-create way, with no attributes
        /// beyond those SetElement fills.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFlowTerminal flow)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(flow.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowTerminal);
            flow.SetElement(result);

            ASExporter.RegisterToCache(flow.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcFlowMovingDevice entity, reusing the cached handle for an EIN that was
        /// already seen.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFlowMovingDevice flow)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(flow.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowMovingDevice);
            flow.SetElement(result);

            ASExporter.RegisterToCache(flow.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcEnergyConversionDevice entity with only the inherited element attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcEnergyConversionDevice device)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(device.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcEnergyConversionDevice);
            device.SetElement(result);

            ASExporter.RegisterToCache(device.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcFlowStorageDevice entity with only the inherited element attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFlowStorageDevice device)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(device.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowStorageDevice);
            device.SetElement(result);

            ASExporter.RegisterToCache(device.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcFlowTreatmentDevice entity with only the inherited element attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFlowTreatmentDevice device)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(device.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowTreatmentDevice);
            device.SetElement(result);

            ASExporter.RegisterToCache(device.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcDistributionChamberElement entity with only the inherited element
        /// attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcDistributionChamberElement element)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDistributionChamberElement);
            element.SetElement(result);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcDistributionControlElement entity and adds its optional ControlElementId
        /// before the inherited attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcDistributionControlElement element)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDistributionControlElement);

            // ControlElementId is optional. When it is null the attribute is left unset instead of
            // being written as an empty value.
            if (element.ControlElementId != null) IFCAnyHandleUtil.SetAttribute(result, "ControlElementId", element.ControlElementId.Value);
            element.SetElement(result);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a general element component. The optional guid is used only when the object is
        /// none of the subtypes tested below and a plain IfcElementComponent is created.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcElementComponent element, string guid = null)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            // Subtypes are handed to their own converters, which run their own cache check and
            // registration, so this method creates nothing for them.
            if (element is IfcFastener)
                return ((IfcFastener)element).ToIFCAnyHandle();

            if (element is IfcDiscreteAccessory)
                return ((IfcDiscreteAccessory)element).ToIFCAnyHandle();

            // Reached only for components that are neither fasteners nor discrete accessories.
            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcElementComponent);
            element.SetElement(result, guid);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a fastener, sending mechanical fasteners to their own converter so that their
        /// size attributes are written.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFastener fastener)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(fastener.EIN);
            if (result != null) return result;

            // Without this test a mechanical fastener would be written as a plain IfcFastener and
            // would lose its diameter and length.
            if (fastener is IfcMechanicalFastener)
                return ((IfcMechanicalFastener)fastener).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFastener);
            fastener.SetElement(result);

            ASExporter.RegisterToCache(fastener.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcMechanicalFastener entity and writes its nominal diameter and length in
        /// export units.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcMechanicalFastener fastener)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(fastener.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMechanicalFastener);
            
            // Each size is written only when present, and it is converted from model length to
            // export length units by ToScaledLength.
            if (fastener.NominalDiameter != null) IFCAnyHandleUtil.SetAttribute(result, "NominalDiameter", fastener.NominalDiameter.Value.ToScaledLength());
            if (fastener.NominalLength != null) IFCAnyHandleUtil.SetAttribute(result, "NominalLength", fastener.NominalLength.Value.ToScaledLength());
            fastener.SetElement(result);

            ASExporter.RegisterToCache(fastener.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcDiscreteAccessory entity with only the inherited element attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcDiscreteAccessory accessory)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(accessory.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDiscreteAccessory);
            accessory.SetElement(result);

            ASExporter.RegisterToCache(accessory.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcTransportElement entity with its operation type and capacities, and passes
        /// the optional guid on to SetElement.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcTransportElement element, string guid = null)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcTransportElement);

            // The operation type is converted to an IFC enumeration value. The two capacities are
            // written unscaled because they are not lengths.
            if (element.OperationType != null) IFCAnyHandleUtil.SetAttribute(result, "OperationType", element.OperationType.ToIFCEnumeration());
            if (element.CapacityByWeight != null) IFCAnyHandleUtil.SetAttribute(result, "CapacityByWeight", element.CapacityByWeight.Value);
            if (element.CapacityByNumber != null) IFCAnyHandleUtil.SetAttribute(result, "CapacityByNumber", element.CapacityByNumber.Value);
            element.SetElement(result, guid);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcEquipmentElement entity with the inherited attributes and the optional
        /// guid.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcEquipmentElement element, string guid = null)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcEquipmentElement);
            element.SetElement(result, guid);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a feature element, sending additions and subtractions to their own converters.
        /// The guid is used only for the plain IfcFeatureElement fallback.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFeatureElement element, string guid = null)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            // Additions and subtractions are tested separately because each dispatches further to
            // its own subtypes.
            if (element is IfcFeatureElementAddition)
                return ((IfcFeatureElementAddition)element).ToIFCAnyHandle();

            if (element is IfcFeatureElementSubtraction)
                return ((IfcFeatureElementSubtraction)element).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFeatureElement);
            element.SetElement(result, guid);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a feature addition, sending projection elements to their own converter before
        /// falling back to a plain IfcFeatureElementAddition.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFeatureElementAddition element)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            if (element is IfcProjectionElement)
                return ((IfcProjectionElement)element).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFeatureElementAddition);
            element.SetElement(result);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcProjectionElement entity with only the inherited element attributes.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcProjectionElement element)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProjectionElement);
            element.SetElement(result);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a feature subtraction, sending openings and edge features to their own
        /// converters before falling back to a plain IfcFeatureElementSubtraction.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcFeatureElementSubtraction element)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            // Openings are tested first, and edge features next, which then dispatch further to
            // rounded and chamfer features.
            if (element is IfcOpeningElement)
                return ((IfcOpeningElement)element).ToIFCAnyHandle();

            if (element is IfcEdgeFeature)
                return ((IfcEdgeFeature)element).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFeatureElementSubtraction);
            element.SetElement(result);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcOpeningElement entity whose guid comes from its EIN and not from a caller.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcOpeningElement element)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(element.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcOpeningElement);

            // The guid is built from the entity type and the text "EIN: " followed by the EIN, so
            // two openings with different EINs get different inputs, and the same EIN always gives
            // the same input.
            string guid = GUIDUtil.GenerateIFCGuidFrom(GUIDUtil.CreateGUIDString(IFCEntityType.IfcOpeningElement, "EIN: " + element.EIN.ToString()), true);
            element.SetElement(result, guid);

            ASExporter.RegisterToCache(element.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts an edge feature, sending rounded and chamfer features to their own converters
        /// before falling back to a plain IfcEdgeFeature.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcEdgeFeature feature)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(feature.EIN);
            if (result != null) return result;

            if (feature is IfcRoundedEdgeFeature)
                return ((IfcRoundedEdgeFeature)feature).ToIFCAnyHandle();

            if (feature is IfcChamferEdgeFeature)
                return ((IfcChamferEdgeFeature)feature).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcEdgeFeature);
            // Edge features use SetEdgeFeature in place of SetElement, so that the attributes
            // shared by all edge features are filled as well.
            feature.SetEdgeFeature(result);

            ASExporter.RegisterToCache(feature.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcRoundedEdgeFeature entity and writes its radius in export units when one
        /// is present.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcRoundedEdgeFeature feature)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(feature.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRoundedEdgeFeature);
            // A missing radius leaves the attribute unset, and a present radius is scaled like
            // every other length in this converter.
            if (feature.Radius != null) IFCAnyHandleUtil.SetAttribute(result, "Radius", feature.Radius.Value.ToScaledLength());
            feature.SetEdgeFeature(result);

            ASExporter.RegisterToCache(feature.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates an IfcChamferEdgeFeature entity with its width and height scaled to export
        /// units.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcChamferEdgeFeature feature)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(feature.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcChamferEdgeFeature);

            // Width and height are checked on their own, so a chamfer with only one dimension
            // still gets that one written.
            if (feature.Width != null) IFCAnyHandleUtil.SetAttribute(result, "Width", feature.Width.Value.ToScaledLength());
            if (feature.Height != null) IFCAnyHandleUtil.SetAttribute(result, "Height", feature.Height.Value.ToScaledLength());
            feature.SetEdgeFeature(result);

            ASExporter.RegisterToCache(feature.EIN, result);
            return result;
        }

        /// <summary>
        /// Creates the IfcProject entity with its names, phase, representation contexts and units.
        /// Each referenced object is converted through its own converter and is cached on its own.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcProject project)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(project.EIN);
            if (result != null) return result;

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProject);

            if (project.LongName != null) IFCAnyHandleUtil.SetAttribute(result, "LongName", project.LongName.Value);
            if (project.Phase != null) IFCAnyHandleUtil.SetAttribute(result, "Phase", project.Phase.Value);
            // A null or empty context collection leaves RepresentationContexts unset instead of
            // writing an empty list.
            if (project.RepresentationContexts != null && project.RepresentationContexts.Count > 0)
            {
                System.Collections.Generic.List<IFCAnyHandle> representationContexts = new System.Collections.Generic.List<IFCAnyHandle>();
                foreach (var r in project.RepresentationContexts)
                {
                    IFCAnyHandle handle = r.ToIFCAnyHandle();
                    // Contexts whose conversion gives a null handle or a handle without a value
                    // are skipped, so only real entities are referenced.
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(handle)) representationContexts.Add(handle);
                }
                // The attribute is set only if at least one context survived the filter. If every
                // conversion fails, the attribute stays unset.
                if (representationContexts.Count > 0) IFCAnyHandleUtil.SetAttribute(result, "RepresentationContexts", representationContexts);
            }
            if (project.UnitsInContext != null)
            {
                // The units object is converted like the contexts and is assigned only when its
                // handle holds a value.
                IFCAnyHandle handle = project.UnitsInContext.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(handle)) IFCAnyHandleUtil.SetAttribute(result, "UnitsInContext", handle);
            }

            // SetObject is used here, not SetElement, because a project is an object and not a
            // building element.
            project.SetObject(result);

            ASExporter.RegisterToCache(project.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a group, sending conditions to their own converter before falling back to a
        /// plain IfcGroup filled through SetObject.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcGroup group)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(group.EIN);
            if (result != null) return result;

            if (group is IfcCondition)
                return ((IfcCondition)group).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcGroup);
            group.SetObject(result);

            ASExporter.RegisterToCache(group.EIN, result);
            return result;
        }

        /// <summary>
        /// Converts a control, sending schedule time controls to their own converter before falling
        /// back to a plain IfcControl filled through SetObject.
        /// </summary>
        static public IFCAnyHandle ToIFCAnyHandle(this IfcControl control)
        {
            IFCAnyHandle result = ASExporter.GetHandleFromCache(control.EIN);
            if (result != null) return result;

            if (control is IfcScheduleTimeControl)
                return ((IfcScheduleTimeControl)control).ToIFCAnyHandle();

            result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcControl);
            control.SetObject(result);

            ASExporter.RegisterToCache(control.EIN, result);
            return result;
        }
        #endregion
    }

}
