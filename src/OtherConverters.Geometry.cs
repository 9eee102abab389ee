/*
 * Turns IFC 2x3 representation, geometry, profile, grid and connection-geometry instances into
 * entities of the host's IFC file. Every converter except the one for the axis placement select
 * first returns the handle cached under the instance's EIN, so an instance reached from several
 * owners is written once. General converters hand a subtype to its own converter by a type test,
 * and otherwise create the supertype entity themselves. New handles are filled through the private
 * Set helpers, which write inherited attributes and recurse into the converters of referenced
 * instances; a handle is cached only after its attributes are written. Lengths pass through
 * ToScaledLength, while direction ratios, precision and dimensions are copied as stored.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static partial class OtherConverters
    {
        #region Product representations and representations

        /// <summary>
        /// Converts a product representation, sending product definition shapes to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcProductRepresentation representation)
        {
            // A cache hit here also covers shapes, because the shape converter registers under the
            // same EIN. The lookup comes before the dispatch, so a shape is never written twice.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(representation.EIN);
            if (handle != null)
                return handle;

            if (representation is IfcProductDefinitionShape shape)
                return shape.ToIFCAnyHandle();

            // Reached only for a product representation that is no IfcProductDefinitionShape; it
            // becomes the plain supertype entity with name, description and representations.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProductRepresentation);
            representation.SetProductRepresentation(handle);
            ASExporter.RegisterToCache(representation.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcProductDefinitionShape with the product representation attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcProductDefinitionShape shape)
        {
            // The shape converter repeats the lookup because it can also be reached directly,
            // through a reference typed as a shape.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(shape.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProductDefinitionShape);
            // The shape adds no attributes of its own here; all of them come from
            // SetProductRepresentation, whose representations are converted before this handle is
            // cached.
            shape.SetProductRepresentation(handle);
            ASExporter.RegisterToCache(shape.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a representation, sending shape models to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRepresentation representation)
        {
            // Shape models are sent on before anything is created, so a shape model never also
            // produces a plain IfcRepresentation.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(representation.EIN);
            if (handle != null)
                return handle;

            if (representation is IfcShapeModel model)
                return model.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRepresentation);
            // Only a representation of no handled subtype gets the plain IfcRepresentation entity,
            // with the same attributes as the others.
            representation.SetRepresentation(handle);
            ASExporter.RegisterToCache(representation.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a shape model, sending shape representations to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcShapeModel model)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(model.EIN);
            if (handle != null)
                return handle;

            // IfcShapeRepresentation is the only shape-model subtype handled. Any other one, such
            // as a topology representation, is written as the IfcShapeModel supertype with its
            // representation attributes.
            if (model is IfcShapeRepresentation shapeRepresentation)
                return shapeRepresentation.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcShapeModel);
            model.SetRepresentation(handle);
            ASExporter.RegisterToCache(model.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcShapeRepresentation with the representation attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcShapeRepresentation shapeRepresentation)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(shapeRepresentation.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcShapeRepresentation);
            // Uses the same helper as every representation, so its items pass through the
            // representation item dispatcher and the context is the host's.
            shapeRepresentation.SetRepresentation(handle);
            ASExporter.RegisterToCache(shapeRepresentation.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcRepresentationMap with its origin and mapped representation.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRepresentationMap map)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(map.EIN);
            if (handle != null)
                return handle;

            // MappingOrigin is an axis placement select, whose converter returns null for an empty
            // or missing select. The check below then leaves the attribute unset instead of
            // writing a null reference.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRepresentationMap);
            IFCAnyHandle originHandle = map.MappingOrigin.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(originHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "MappingOrigin", originHandle);
            if (map.MappedRepresentation != null)
            {
                // The mapped representation goes through the representation dispatcher, so a shape
                // representation keeps its own entity type.
                IFCAnyHandle representationHandle = map.MappedRepresentation.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(representationHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "MappedRepresentation", representationHandle);
            }
            // Registered only after the origin and mapped representation are converted, so a cache
            // hit for this map always returns a fully written entity.
            ASExporter.RegisterToCache(map.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcShapeAspect with its shape representations, names and product definition shape.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcShapeAspect aspect)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(aspect.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcShapeAspect);
            // Representations that convert to no handle are dropped, and the attribute is written
            // only if at least one remains. An empty or missing list leaves it unset.
            if (aspect.ShapeRepresentations != null && aspect.ShapeRepresentations.Count > 0)
            {
                List<IFCAnyHandle> representations = aspect.ShapeRepresentations.Select(x => x.ToIFCAnyHandle())
                    .Where(x => !IFCAnyHandleUtil.IsNullOrHasNoValue(x)).ToList();
                if (representations.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "ShapeRepresentations", representations);
            }
            // Name and Description are labels and are copied as stored.
            if (aspect.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", aspect.Name.Value);
            if (aspect.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", aspect.Description.Value);
            if (aspect.PartOfProductDefinitionShape != null)
            {
                // If a shape was already written for this EIN, the aspect points at that same
                // entity instead of a copy.
                IFCAnyHandle shapeHandle = aspect.PartOfProductDefinitionShape.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(shapeHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "PartOfProductDefinitionShape", shapeHandle);
            }
            ASExporter.RegisterToCache(aspect.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a representation context, sending geometric contexts to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRepresentationContext context)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(context.EIN);
            if (handle != null)
                return handle;

            // Geometric contexts take their own converter. Other contexts get only identifier and
            // type.
            if (context is IfcGeometricRepresentationContext geometricContext)
                return geometricContext.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRepresentationContext);
            context.SetRepresentationContext(handle);
            ASExporter.RegisterToCache(context.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcGeometricRepresentationContext with its dimension, precision, world system and true north.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcGeometricRepresentationContext context)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(context.EIN);
            if (handle != null)
                return handle;

            // Dimension and precision are copied as stored, without scaling.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcGeometricRepresentationContext);
            if (context.CoordinateSpaceDimension != null)
                IFCAnyHandleUtil.SetAttribute(handle, "CoordinateSpaceDimension", context.CoordinateSpaceDimension.Value);
            if (context.Precision != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Precision", context.Precision.Value);
            // No null check is needed here, because the select converter returns null for a
            // missing world coordinate system and IsNullOrHasNoValue rejects it.
            IFCAnyHandle systemHandle = context.WorldCoordinateSystem.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(systemHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "WorldCoordinateSystem", systemHandle);
            // TrueNorth is a direction, so its ratios are written unscaled.
            if (context.TrueNorth != null)
            {
                IFCAnyHandle northHandle = context.TrueNorth.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(northHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "TrueNorth", northHandle);
            }
            // ContextIdentifier and ContextType come from the shared helper, as for a plain
            // context.
            context.SetRepresentationContext(handle);
            ASExporter.RegisterToCache(context.EIN, handle);
            return handle;
        }

        #endregion

        #region Representation items

        /// <summary>
        /// Converts a representation item, sending geometric items to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRepresentationItem item)
        {
            // Items are keyed by EIN like every other instance, so an item reached through several
            // representations or connections maps to one entity.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(item.EIN);
            if (handle != null)
                return handle;

            if (item is IfcGeometricRepresentationItem geometricItem)
                return geometricItem.ToIFCAnyHandle();

            // An item that is not geometric, such as a topological one, becomes a bare
            // IfcRepresentationItem with no attributes.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRepresentationItem);
            ASExporter.RegisterToCache(item.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a geometric item, sending solids, placements, points, directions and curves to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcGeometricRepresentationItem item)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(item.EIN);
            if (handle != null)
                return handle;

            // Each test also matches subclasses, so every listed family reaches its own
            // dispatcher, which then picks the concrete type. These families are disjoint, so
            // their order here does not change the result.
            if (item is IfcSolidModel solid)
                return solid.ToIFCAnyHandle();
            if (item is IfcPlacement placement)
                return placement.ToIFCAnyHandle();
            if (item is IfcPoint point)
                return point.ToIFCAnyHandle();
            if (item is IfcDirection direction)
                return direction.ToIFCAnyHandle();
            if (item is IfcCurve curve)
                return curve.ToIFCAnyHandle();

            // Any other geometric item, such as a surface or a boolean result, is written as the
            // bare supertype with none of its own attributes.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcGeometricRepresentationItem);
            ASExporter.RegisterToCache(item.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a solid model, sending swept area solids to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcSolidModel solid)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(solid.EIN);
            if (handle != null)
                return handle;

            // Only swept area solids are handled; another solid, such as a faceted brep, becomes a
            // bare IfcSolidModel.
            if (solid is IfcSweptAreaSolid sweptSolid)
                return sweptSolid.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcSolidModel);
            ASExporter.RegisterToCache(solid.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a swept area solid, sending extruded area solids to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcSweptAreaSolid solid)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(solid.EIN);
            if (handle != null)
                return handle;

            if (solid is IfcExtrudedAreaSolid extrudedSolid)
                return extrudedSolid.ToIFCAnyHandle();

            // A swept solid of another kind, such as a revolved area solid, keeps only the swept
            // area and position that SetSweptAreaSolid writes.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcSweptAreaSolid);
            solid.SetSweptAreaSolid(handle);
            ASExporter.RegisterToCache(solid.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcExtrudedAreaSolid with its direction and scaled depth.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcExtrudedAreaSolid solid)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(solid.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcExtrudedAreaSolid);
            if (solid.ExtrudedDirection != null)
            {
                // The extrusion direction is unitless and keeps its ratios.
                IFCAnyHandle directionHandle = solid.ExtrudedDirection.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(directionHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ExtrudedDirection", directionHandle);
            }
            // Depth is a length and is scaled. For example, a solid extruded 3000 along (0, 0, 1)
            // has 3000 passed through ToScaledLength, while the direction stays (0, 0, 1).
            if (solid.Depth != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Depth", solid.Depth.Value.ToScaledLength());
            // SweptArea goes through the profile dispatcher and Position through the 3D placement
            // converter, both cached, so a profile shared by several solids is written once.
            solid.SetSweptAreaSolid(handle);
            ASExporter.RegisterToCache(solid.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a placement, sending 3D and 2D axis placements to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPlacement placement)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(placement.EIN);
            if (handle != null)
                return handle;

            // 3D placements are tested before 2D ones. Any other placement, such as a 1D axis
            // placement, is written as IfcPlacement with its location only.
            if (placement is IfcAxis2Placement3D placement3D)
                return placement3D.ToIFCAnyHandle();
            if (placement is IfcAxis2Placement2D placement2D)
                return placement2D.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPlacement);
            placement.SetPlacement(handle);
            ASExporter.RegisterToCache(placement.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcAxis2Placement3D with its location, axis and reference direction.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcAxis2Placement3D placement)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(placement.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcAxis2Placement3D);
            // Axis and RefDirection are optional. When one is absent, its attribute is left unset
            // rather than filled with a default.
            if (placement.Axis != null)
            {
                IFCAnyHandle axisHandle = placement.Axis.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(axisHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Axis", axisHandle);
            }
            if (placement.RefDirection != null)
            {
                IFCAnyHandle directionHandle = placement.RefDirection.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(directionHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RefDirection", directionHandle);
            }
            // The location is written by SetPlacement after the directions. Like every point, it
            // goes through the cartesian point converter and is scaled there.
            placement.SetPlacement(handle);
            ASExporter.RegisterToCache(placement.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcAxis2Placement2D with its location and reference direction.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcAxis2Placement2D placement)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(placement.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcAxis2Placement2D);
            // A 2D placement has no Axis; only RefDirection and, through SetPlacement, Location
            // are written.
            if (placement.RefDirection != null)
            {
                IFCAnyHandle directionHandle = placement.RefDirection.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(directionHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "RefDirection", directionHandle);
            }
            placement.SetPlacement(handle);
            ASExporter.RegisterToCache(placement.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts the axis placement select: null when empty, otherwise its 3D or 2D placement.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcAxis2Placement select)
        {
            // No cache lookup is needed here, because the placement converters it calls do the
            // caching. A null select or an empty value returns null.
            if (select?.Value is IfcAxis2Placement3D placement3D)
                return placement3D.ToIFCAnyHandle();
            if (select?.Value is IfcAxis2Placement2D placement2D)
                return placement2D.ToIFCAnyHandle();
            return null;
        }

        /// <summary>
        /// Converts a point, sending cartesian points to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPoint point)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(point.EIN);
            if (handle != null)
                return handle;

            // Only cartesian points are handled; another point, such as a point on a curve,
            // becomes a bare IfcPoint.
            if (point is IfcCartesianPoint cartesianPoint)
                return cartesianPoint.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPoint);
            ASExporter.RegisterToCache(point.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcCartesianPoint with its coordinates scaled.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcCartesianPoint point)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(point.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCartesianPoint);
            // Each coordinate is scaled on its own and the count is kept, so a 2D point stays 2D.
            // An empty coordinate list leaves the attribute unset.
            if (point.Coordinates != null && point.Coordinates.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, "Coordinates", point.Coordinates.Select(x => x.Value.ToScaledLength()).ToList());
            // Placements, polylines and connection geometries that share one source point all get
            // this one entity.
            ASExporter.RegisterToCache(point.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcDirection with its direction ratios as stored.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDirection direction)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(direction.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDirection);
            // Direction ratios only give a direction, so they are written as stored: neither
            // scaled nor normalized.
            if (direction.DirectionRatios != null && direction.DirectionRatios.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, "DirectionRatios", direction.DirectionRatios.Select(x => x.Value).ToList());
            ASExporter.RegisterToCache(direction.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a curve, sending polylines to their own converter; any other curve is written as IfcCurve, which has no attributes of its own.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcCurve curve)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(curve.EIN);
            if (handle != null)
                return handle;

            // Because of this, a grid axis whose curve is not a polyline gets an AxisCurve that
            // carries no geometry.
            if (curve is IfcPolyline polyline)
                return polyline.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCurve);
            ASExporter.RegisterToCache(curve.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcPolyline with its points converted (and so scaled).
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPolyline polyline)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(polyline.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPolyline);
            if (polyline.Points != null && polyline.Points.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, "Points", polyline.Points.Select(x => x.ToIFCAnyHandle()).ToList());
            ASExporter.RegisterToCache(polyline.EIN, handle);
            return handle;
        }

        #endregion

        #region Profiles

        /// <summary>
        /// Converts a profile definition, sending parameterized profiles to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcProfileDef profile)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            // Other profiles, such as arbitrary closed profiles, get only ProfileType and
            // ProfileName.
            if (profile is IfcParameterizedProfileDef parameterizedProfile)
                return parameterizedProfile.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProfileDef);
            profile.SetProfileDef(handle);
            ASExporter.RegisterToCache(profile.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a parameterized profile, sending I-shape, rectangle and circle profiles to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcParameterizedProfileDef profile)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            // Because the tests also match subtypes, a hollow rectangle or hollow circle takes the
            // solid profile's converter and is written as that solid profile without its wall
            // thickness. A parameterized profile of another shape, such as a T or a channel, keeps
            // only position, type and name.
            if (profile is IfcIShapeProfileDef iShapeProfile)
                return iShapeProfile.ToIFCAnyHandle();
            if (profile is IfcRectangleProfileDef rectangleProfile)
                return rectangleProfile.ToIFCAnyHandle();
            if (profile is IfcCircleProfileDef circleProfile)
                return circleProfile.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcParameterizedProfileDef);
            profile.SetParameterizedProfileDef(handle);
            ASExporter.RegisterToCache(profile.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcIShapeProfileDef with its dimensions scaled.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcIShapeProfileDef profile)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcIShapeProfileDef);
            // Each of the five dimensions is optional: a missing one is left unset, and the others
            // are scaled independently.
            if (profile.OverallWidth != null)
                IFCAnyHandleUtil.SetAttribute(handle, "OverallWidth", profile.OverallWidth.Value.ToScaledLength());
            if (profile.OverallDepth != null)
                IFCAnyHandleUtil.SetAttribute(handle, "OverallDepth", profile.OverallDepth.Value.ToScaledLength());
            if (profile.WebThickness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "WebThickness", profile.WebThickness.Value.ToScaledLength());
            if (profile.FlangeThickness != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FlangeThickness", profile.FlangeThickness.Value.ToScaledLength());
            if (profile.FilletRadius != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FilletRadius", profile.FilletRadius.Value.ToScaledLength());
            // Adds the position and, through SetProfileDef, ProfileType and ProfileName, so the
            // profile carries its inherited attributes too.
            profile.SetParameterizedProfileDef(handle);
            ASExporter.RegisterToCache(profile.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcRectangleProfileDef with its dimensions scaled.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRectangleProfileDef profile)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRectangleProfileDef);
            // XDim and YDim are scaled separately, and a missing one is left unset.
            if (profile.XDim != null)
                IFCAnyHandleUtil.SetAttribute(handle, "XDim", profile.XDim.Value.ToScaledLength());
            if (profile.YDim != null)
                IFCAnyHandleUtil.SetAttribute(handle, "YDim", profile.YDim.Value.ToScaledLength());
            profile.SetParameterizedProfileDef(handle);
            ASExporter.RegisterToCache(profile.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcCircleProfileDef with its radius scaled.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcCircleProfileDef profile)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(profile.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCircleProfileDef);
            // Besides the inherited attributes, only the radius is written here.
            if (profile.Radius != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Radius", profile.Radius.Value.ToScaledLength());
            profile.SetParameterizedProfileDef(handle);
            ASExporter.RegisterToCache(profile.EIN, handle);
            return handle;
        }

        #endregion

        #region Grid intersections

        /// <summary>
        /// Creates an IfcVirtualGridIntersection with its axes and scaled offset distances.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcVirtualGridIntersection intersection)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(intersection.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcVirtualGridIntersection);
            // Grid axes pass through the grid axis converter; axes without a handle are dropped,
            // and the attribute is written only when one remains.
            if (intersection.IntersectingAxes != null && intersection.IntersectingAxes.Count > 0)
            {
                List<IFCAnyHandle> axes = intersection.IntersectingAxes.Select(x => x.ToIFCAnyHandle())
                    .Where(x => !IFCAnyHandleUtil.IsNullOrHasNoValue(x)).ToList();
                if (axes.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "IntersectingAxes", axes);
            }
            // Offsets are lengths, so each is scaled, keeping their order and count.
            if (intersection.OffsetDistances != null && intersection.OffsetDistances.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, "OffsetDistances", intersection.OffsetDistances.Select(x => x.Value.ToScaledLength()).ToList());
            ASExporter.RegisterToCache(intersection.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcGridAxis with its tag, curve and sense.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcGridAxis axis)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(axis.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcGridAxis);
            // AxisTag and SameSense are copied as stored, while AxisCurve goes through the curve
            // dispatcher.
            if (axis.AxisTag != null)
                IFCAnyHandleUtil.SetAttribute(handle, "AxisTag", axis.AxisTag.Value);
            if (axis.AxisCurve != null)
            {
                IFCAnyHandle curveHandle = axis.AxisCurve.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(curveHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "AxisCurve", curveHandle);
            }
            if (axis.SameSense != null)
                IFCAnyHandleUtil.SetAttribute(handle, "SameSense", axis.SameSense.Value);
            ASExporter.RegisterToCache(axis.EIN, handle);
            return handle;
        }

        #endregion

        #region Connection geometry

        /// <summary>
        /// Converts a connection geometry, sending point, curve and surface geometries to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConnectionGeometry geometry)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(geometry.EIN);
            if (handle != null)
                return handle;

            // A geometry of none of these kinds becomes a bare IfcConnectionGeometry with no
            // attributes.
            if (geometry is IfcConnectionPointGeometry pointGeometry)
                return pointGeometry.ToIFCAnyHandle();
            if (geometry is IfcConnectionCurveGeometry curveGeometry)
                return curveGeometry.ToIFCAnyHandle();
            if (geometry is IfcConnectionSurfaceGeometry surfaceGeometry)
                return surfaceGeometry.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConnectionGeometry);
            ASExporter.RegisterToCache(geometry.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a point connection geometry, sending eccentricities to their own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConnectionPointGeometry geometry)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(geometry.EIN);
            if (handle != null)
                return handle;

            // Eccentricities go to their own converter so that their offsets are written as well
            // as the two points.
            if (geometry is IfcConnectionPointEccentricity eccentricity)
                return eccentricity.ToIFCAnyHandle();

            // Reached for a point geometry that is no eccentricity; it carries only the points on
            // the relating and related elements.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConnectionPointGeometry);
            // Each point is written only when its select holds a representation item that converts
            // to a handle.
            geometry.SetConnectionPointGeometry(handle);
            ASExporter.RegisterToCache(geometry.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcConnectionPointEccentricity with its eccentricities scaled.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConnectionPointEccentricity eccentricity)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(eccentricity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConnectionPointEccentricity);
            // Each eccentricity is optional and scaled. For example, offsets given only in X and Z
            // leave EccentricityInY unset.
            if (eccentricity.EccentricityInX != null)
                IFCAnyHandleUtil.SetAttribute(handle, "EccentricityInX", eccentricity.EccentricityInX.Value.ToScaledLength());
            if (eccentricity.EccentricityInY != null)
                IFCAnyHandleUtil.SetAttribute(handle, "EccentricityInY", eccentricity.EccentricityInY.Value.ToScaledLength());
            if (eccentricity.EccentricityInZ != null)
                IFCAnyHandleUtil.SetAttribute(handle, "EccentricityInZ", eccentricity.EccentricityInZ.Value.ToScaledLength());
            // The inherited points are written after the offsets, through the same helper as a
            // plain point geometry.
            eccentricity.SetConnectionPointGeometry(handle);
            ASExporter.RegisterToCache(eccentricity.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcConnectionCurveGeometry with the curves on the relating and related elements.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConnectionCurveGeometry geometry)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(geometry.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConnectionCurveGeometry);
            // Each curve is written only when its select holds a representation item. The item
            // passes through the representation item dispatcher, so a polyline reaches the
            // polyline converter.
            SetGeometrySelect(handle, "CurveOnRelatingElement", geometry.CurveOnRelatingElement);
            SetGeometrySelect(handle, "CurveOnRelatedElement", geometry.CurveOnRelatedElement);
            ASExporter.RegisterToCache(geometry.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Creates an IfcConnectionSurfaceGeometry with the surfaces on the relating and related elements.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConnectionSurfaceGeometry geometry)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(geometry.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConnectionSurfaceGeometry);
            // Surfaces follow the same path as curves. A geometric surface has no converter of its
            // own, so it is written as a bare IfcGeometricRepresentationItem.
            SetGeometrySelect(handle, "SurfaceOnRelatingElement", geometry.SurfaceOnRelatingElement);
            SetGeometrySelect(handle, "SurfaceOnRelatedElement", geometry.SurfaceOnRelatedElement);
            ASExporter.RegisterToCache(geometry.EIN, handle);
            return handle;
        }

        #endregion

        #region Base attribute helpers

        /// <summary>
        /// Shared by the plain product representation and the product definition shape, so both get
        /// the same name, description and representation handling.
        /// </summary>
        private static void SetProductRepresentation(this IfcProductRepresentation representation, IFCAnyHandle handle)
        {
            if (representation.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", representation.Name.Value);
            if (representation.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", representation.Description.Value);
            if (representation.Representations != null && representation.Representations.Count > 0)
            {
                // Each representation passes through the representation dispatcher, so shape
                // representations keep their type. Null or empty handles are dropped, and
                // Representations is set only if one remains.
                List<IFCAnyHandle> representations = representation.Representations.Select(x => x.ToIFCAnyHandle())
                    .Where(x => !IFCAnyHandleUtil.IsNullOrHasNoValue(x)).ToList();
                if (representations.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "Representations", representations);
            }
        }

        /// <summary>
        /// Writes the representation attributes; the context is always the host's 3D context.
        /// </summary>
        private static void SetRepresentation(this IfcRepresentation representation, IFCAnyHandle handle)
        {
            // When the host's context is null or empty, ContextOfItems is left unset.
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(ASExporter.geometricContext))
                IFCAnyHandleUtil.SetAttribute(handle, "ContextOfItems", ASExporter.geometricContext);
            if (representation.RepresentationIdentifier != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RepresentationIdentifier", representation.RepresentationIdentifier.Value);
            if (representation.RepresentationType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "RepresentationType", representation.RepresentationType.Value);
            if (representation.Items != null && representation.Items.Count > 0)
            {
                // Items pass through the representation item dispatcher, which picks the concrete
                // converter. Items without a handle are dropped, and an empty result leaves Items
                // unset.
                List<IFCAnyHandle> items = representation.Items.Select(x => x.ToIFCAnyHandle())
                    .Where(x => !IFCAnyHandleUtil.IsNullOrHasNoValue(x)).ToList();
                if (items.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "Items", items);
            }
        }

        /// <summary>
        /// Used by both context converters, so plain and geometric contexts get the same identifier
        /// and type handling.
        /// </summary>
        private static void SetRepresentationContext(this IfcRepresentationContext context, IFCAnyHandle handle)
        {
            if (context.ContextIdentifier != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ContextIdentifier", context.ContextIdentifier.Value);
            if (context.ContextType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ContextType", context.ContextType.Value);
        }

        /// <summary>
        /// Runs after the subtype's own attributes, or alone for a swept solid of an unlisted kind.
        /// Both references are optional and are checked for a handle before being set.
        /// </summary>
        private static void SetSweptAreaSolid(this IfcSweptAreaSolid solid, IFCAnyHandle handle)
        {
            if (solid.SweptArea != null)
            {
                IFCAnyHandle areaHandle = solid.SweptArea.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(areaHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "SweptArea", areaHandle);
            }
            if (solid.Position != null)
            {
                IFCAnyHandle positionHandle = solid.Position.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(positionHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Position", positionHandle);
            }
        }

        /// <summary>
        /// Used by every placement converter. The location is a cartesian point, so the point
        /// converter scales its coordinates.
        /// </summary>
        private static void SetPlacement(this IfcPlacement placement, IFCAnyHandle handle)
        {
            if (placement.Location != null)
            {
                IFCAnyHandle locationHandle = placement.Location.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(locationHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Location", locationHandle);
            }
        }

        /// <summary>
        /// ProfileType is a nullable enumeration written as its item name; ProfileName is copied as
        /// stored.
        /// </summary>
        private static void SetProfileDef(this IfcProfileDef profile, IFCAnyHandle handle)
        {
            if (profile.ProfileType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ProfileType", profile.ProfileType.ToIFCEnumeration());
            if (profile.ProfileName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ProfileName", profile.ProfileName.Value);
        }

        private static void SetParameterizedProfileDef(this IfcParameterizedProfileDef profile, IFCAnyHandle handle)
        {
            // The position of a parameterized profile is a 2D axis placement, converted and cached
            // by the 2D placement converter.
            if (profile.Position != null)
            {
                IFCAnyHandle positionHandle = profile.Position.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(positionHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Position", positionHandle);
            }
            // The inherited profile attributes follow the position, so every parameterized
            // converter gets them through this one call.
            profile.SetProfileDef(handle);
        }

        private static void SetConnectionPointGeometry(this IfcConnectionPointGeometry geometry, IFCAnyHandle handle)
        {
            // Relating and related points use the same select helper, and either may be absent.
            SetGeometrySelect(handle, "PointOnRelatingElement", geometry.PointOnRelatingElement);
            SetGeometrySelect(handle, "PointOnRelatedElement", geometry.PointOnRelatedElement);
        }

        /// <summary>
        /// Writes a point, curve or surface select (IfcPointOrVertexPoint, IfcCurveOrEdgeCurve,
        /// IfcSurfaceOrFaceSurface) when its value is a representation item.
        /// </summary>
        private static void SetGeometrySelect(IFCAnyHandle handle, string name, Select select)
        {
            // A null select, or one holding something other than a representation item, leaves the
            // attribute unset. So does an item that converts to no handle.
            if (select?.Value is IfcRepresentationItem item)
            {
                // The static type is IfcRepresentationItem, so this goes through the dispatcher:
                // geometric items reach their own converters, and other items become a bare
                // IfcRepresentationItem.
                IFCAnyHandle itemHandle = item.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(itemHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, name, itemHandle);
            }
        }

        #endregion
    }
}
