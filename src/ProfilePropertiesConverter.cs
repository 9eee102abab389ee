/*
 * Turns IFC2X3 profile-properties objects into entity handles in the export file, picking the most
 * derived entity type for each input and reusing any handle already made for the same EIN. Each
 * public overload looks in the cache first, passes subtypes on to the next more specific overload,
 * and otherwise creates its own entity. The private setters fill attributes in a chain from
 * derived to base: steel, then structural, then general, then the shared profile fields. The
 * handle is registered in the cache only after all of its attributes, including nested handles,
 * have been written.
 */
using IFC2X3;
using Revit.IFC.Common.Utility;
using Revit.IFC.Common.Enums;
using Autodesk.Revit.DB.IFC;
namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class ProfilePropertiesConverter
    {
        /// <summary>
        /// Entry point for any profile-properties object. The type tests pass an instance on to the
        /// overload for its static type. For example, a structural steel object matches the general
        /// test and goes to the general overload, which sends it to the structural overload, which
        /// sends it to the steel overload. Only an object that matches no subtype becomes a plain
        /// IfcProfileProperties entity.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcProfileProperties profile)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            // A handle already registered for this EIN is returned unchanged, so the same object
            // converted twice ends up as one entity in the file.
            if (handle != null)
                return handle;

            // General case
            if (profile is IfcGeneralProfileProperties)
                return (profile as IfcGeneralProfileProperties).ToIFCAnyHandle();

            // Rib plate properties derive straight from profile properties, not from general
            // properties, so they need their own branch here.
            if (profile is IfcRibPlateProfileProperties)
                return (profile as IfcRibPlateProfileProperties).ToIFCAnyHandle();

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProfileProperties);

            // Set attributes
            profile.SetProfileProperties(handle);

            // Register into cache.
            ASExporter.RegisterToCache(profile.EIN, handle);

            // By this point the entity has its attributes and is registered under the EIN. Later
            // calls for the same object stop at the cache check.
            return handle;
        }

        /// <summary>
        /// Handles general profile properties and sends structural ones, including steel, further
        /// down the dispatch chain.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcGeneralProfileProperties profile)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            // General case
            if (profile is IfcStructuralProfileProperties)
                return (profile as IfcStructuralProfileProperties).ToIFCAnyHandle();

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcGeneralProfileProperties);

            // Set attributes
            profile.SetGeneralProfileProperties(handle);

            // Register into cache.
            ASExporter.RegisterToCache(profile.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Handles structural profile properties. Steel profiles go to their own overload, which
        /// writes its extra fields before the shared chain.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralProfileProperties profile)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            // General case
            if (profile is IfcStructuralSteelProfileProperties)
                return (profile as IfcStructuralSteelProfileProperties).ToIFCAnyHandle();

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralProfileProperties);

            // Set attributes
            profile.SetStructuralProfileProperties(handle);

            // Register into cache.
            ASExporter.RegisterToCache(profile.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Last level of the chain, with no further dispatch. The four steel-only attributes are
        /// written first, and each is skipped when its source value is null.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralSteelProfileProperties profile)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralSteelProfileProperties);

            // Set attributes
            if (profile.ShearAreaZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ShearAreaZ", Utils.ToScaledArea(profile.ShearAreaZ.Value));
            if (profile.ShearAreaY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ShearAreaY", Utils.ToScaledArea(profile.ShearAreaY.Value));
            // Plastic shape factors are written unscaled, while the shear areas above go through
            // area scaling.
            if (profile.PlasticShapeFactorY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "PlasticShapeFactorY", profile.PlasticShapeFactorY.Value);
            if (profile.PlasticShapeFactorZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "PlasticShapeFactorZ", profile.PlasticShapeFactorZ.Value);

            // Fills the structural fields, which in turn fill the general fields and the base
            // profile fields, so one steel entity gets attributes from all four levels.
            profile.SetStructuralProfileProperties(handle);

            // Register into cache.
            ASExporter.RegisterToCache(profile.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Rib plate profiles carry four length attributes and a direction. Each one is written
        /// only when present.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRibPlateProfileProperties profile)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRibPlateProfileProperties);

            // Set attributes
            if (profile.Thickness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Thickness", Utils.ToScaledLength(profile.Thickness.Value));

            if (profile.RibHeight != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RibHeight", Utils.ToScaledLength(profile.RibHeight.Value));

            if (profile.RibWidth != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RibWidth", Utils.ToScaledLength(profile.RibWidth.Value));

            if (profile.RibSpacing != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RibSpacing", Utils.ToScaledLength(profile.RibSpacing.Value));

            // The direction is written as an IFC enumeration value through its own conversion, not
            // as a raw value.
            if (profile.Direction != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Direction", profile.Direction.ToIFCEnumeration());

            // Rib plates skip the general and structural setters and get only the base name and
            // profile definition.
            profile.SetProfileProperties(handle);

            // Register into cache.
            ASExporter.RegisterToCache(profile.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Writes the two attributes every profile-properties entity shares. Every other setter and
        /// overload ends by calling this, directly or through the chain.
        /// </summary>
        private static void SetProfileProperties(this IfcProfileProperties profile, IFCAnyHandle handle)
        {
            if (profile.ProfileName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ProfileName", profile.ProfileName.Value);

            if (profile.ProfileDefinition != null)
            {
                // The profile definition becomes its own handle first. The reference is set only
                // if that conversion gives a usable handle, so a failed definition leaves
                // ProfileDefinition empty and does not stop the export.
                IFCAnyHandle profileDefHandle = profile.ProfileDefinition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(profileDefHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ProfileDefinition", profileDefHandle);
            }
        }

        /// <summary>
        /// Writes the general fields and then calls the base setter. Lengths use length scaling,
        /// the area uses area scaling, and the weight is written as it is.
        /// </summary>
        private static void SetGeneralProfileProperties(this IfcGeneralProfileProperties profile, IFCAnyHandle handle)
        {
            // The weight gets no unit scaling, unlike the length and area fields below.
            if (profile.PhysicalWeight != null)
                IFCAnyHandleUtil.SetAttribute(handle, "PhysicalWeight", profile.PhysicalWeight.Value);

            if (profile.Perimeter != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Perimeter", Utils.ToScaledLength(profile.Perimeter.Value));

            if (profile.MinimumPlateThickness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MinimumPlateThickness", Utils.ToScaledLength(profile.MinimumPlateThickness.Value));

            if (profile.MaximumPlateThickness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MaximumPlateThickness", Utils.ToScaledLength(profile.MaximumPlateThickness.Value));

            if (profile.CrossSectionArea != null)
                IFCAnyHandleUtil.SetAttribute(handle, "CrossSectionArea", Utils.ToScaledArea(profile.CrossSectionArea.Value));

            profile.SetProfileProperties(handle);
        }

        /// <summary>
        /// Writes the structural fields and then the general and base fields. A field added here
        /// needs the scaling that fits its dimension, going by the pattern below.
        /// </summary>
        private static void SetStructuralProfileProperties(this IfcStructuralProfileProperties profile, IFCAnyHandle handle)
        {
            // The torsional constant, the moments of inertia and the warping constant are all
            // written without scaling.
            if (profile.TorsionalConstantX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "TorsionalConstantX", profile.TorsionalConstantX.Value);

            if (profile.MomentOfInertiaYZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MomentOfInertiaYZ", profile.MomentOfInertiaYZ.Value);

            if (profile.MomentOfInertiaY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MomentOfInertiaY", profile.MomentOfInertiaY.Value);

            if (profile.MomentOfInertiaZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MomentOfInertiaZ", profile.MomentOfInertiaZ.Value);

            if (profile.WarpingConstant != null)
                IFCAnyHandleUtil.SetAttribute(handle, "WarpingConstant", profile.WarpingConstant.Value);

            // Shear centre and centre of gravity positions are lengths, and the shear deformation
            // areas are areas, each scaled to match.
            if (profile.ShearCentreZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ShearCentreZ", Utils.ToScaledLength(profile.ShearCentreZ.Value));

            if (profile.ShearCentreY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ShearCentreY", Utils.ToScaledLength(profile.ShearCentreY.Value));

            if (profile.ShearDeformationAreaZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ShearDeformationAreaZ", Utils.ToScaledArea(profile.ShearDeformationAreaZ.Value));

            if (profile.ShearDeformationAreaY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ShearDeformationAreaY", Utils.ToScaledArea(profile.ShearDeformationAreaY.Value));

            // Section moduli are scaled as volumes.
            if (profile.MaximumSectionModulusY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MaximumSectionModulusY", Utils.ToScaledVolume(profile.MaximumSectionModulusY.Value));

            if (profile.MinimumSectionModulusY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MinimumSectionModulusY", Utils.ToScaledVolume(profile.MinimumSectionModulusY.Value));

            if (profile.MaximumSectionModulusZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MaximumSectionModulusZ", Utils.ToScaledVolume(profile.MaximumSectionModulusZ.Value));

            if (profile.MinimumSectionModulusZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MinimumSectionModulusZ", Utils.ToScaledVolume(profile.MinimumSectionModulusZ.Value));

            if (profile.TorsionalSectionModulus != null)
                IFCAnyHandleUtil.SetAttribute(handle, "TorsionalSectionModulus", Utils.ToScaledVolume(profile.TorsionalSectionModulus.Value));

            if (profile.CentreOfGravityInX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "CentreOfGravityInX", Utils.ToScaledLength(profile.CentreOfGravityInX.Value));

            if (profile.CentreOfGravityInY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "CentreOfGravityInY", Utils.ToScaledLength(profile.CentreOfGravityInY.Value));

            // Goes on down the chain. SetGeneralProfileProperties then calls SetProfileProperties,
            // so one call fills three levels.
            profile.SetGeneralProfileProperties(handle);
        }
    }
}
