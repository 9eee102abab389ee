/*
 * Pairs one converted steel object with its host element and with the host-file entity made from
 * its IFC instance, and can move that entity onto a level. The constructor finds the element,
 * converts the instance and, for a product, records the world Z through GetWorldPlacement.
 * relateToLevelPlacement later recomputes the world frame from the source instance's placement
 * chain and rewrites the handle's existing local placement relative to the level.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASIFC.Converters;
using Autodesk.SteelConnectionsDB.Utils;
using EbInstanceModel;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC
{
    /// <summary>
    /// Links a steel object to the host element it belongs to and to the entity that its IFC
    /// instance was converted into.
    /// </summary>
    public class ConversionMapping
    {
        public ConversionMapping(FilerObject asObject, P21Instance instance, Document rvtDocument, ExporterIFC exporterIFC)
        {
            P21Instance = instance;

            ElementId = SteelElementProperties.GetRevitId(rvtDocument, asObject.GetUniqueId());
            // InvalidElementId means the steel object has no host element of its own, so it is
            // looked up as a subelement and mapped to that element's parent; a bolt of a
            // connection thus gets the connection's element.
            if (ElementId == ElementId.InvalidElementId)
                ElementId = SteelModelUtilities.GetParentForSubelement(rvtDocument, asObject.GetUniqueId());

            // Elements are tested first because an IfcElement is also an IfcRoot. For an instance
            // that is neither, IFCAnyHandle stays null.
            if (instance is IfcElement element)
                IFCAnyHandle = element.ToIFCAnyHandle(null);
            else if (instance is IfcRoot root)
                IFCAnyHandle = RootConverter.ToIFCAnyHandle(root);

            if (instance is IfcProduct product)
            {
                GetWorldPlacement(product.ObjectPlacement, out double[] origin, out _);
                Elevation = origin[2].ToScaledLength();
            }
        }

        /// <summary>
        /// The host element of the steel object, or the parent element of its subelement.
        /// </summary>
        public ElementId ElementId { get; }

        public P21Instance P21Instance { get; }

        public IFCAnyHandle IFCAnyHandle { get; }

        /// <summary>
        /// The product's world Z in the file's length unit; 0 for an instance that is no product.
        /// </summary>
        public double Elevation { get; }

        public bool IsLevelSet { get; set; }

        /// <summary>
        /// Makes the product's placement relative to the level's placement, which lies at the level's
        /// elevation, keeping the product's world position and axes.
        /// </summary>
        public void relateToLevelPlacement(IFCLevelInfo levelInfo)
        {
            // The cast throws for an instance that is no product, so call this only for products.
            // The placement is read from the source instance, not from the converted handle.
            var product = (IfcProduct)P21Instance;
            var placementAttribute = IFCAnyHandle.GetAttribute("ObjectPlacement");
            // A converted product without an object placement is left untouched.
            if (placementAttribute == null)
                return;

            GetWorldPlacement(product.ObjectPlacement, out double[] origin, out double[][] axes);
            var location = origin.Select(xx => xx.ToScaledLength()).ToList();
            // Only Z is lowered by the level's elevation, while X, Y and the axes keep their world
            // values. For example, a scaled world origin (2, 0, 3.2) on a level at elevation 3.0
            // gives the location (2, 0, 0.2).
            location[2] -= levelInfo.Elevation;

            IFCFile file = ASExporter.EDMFile;
            var point = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcCartesianPoint);
            IFCAnyHandleUtil.SetAttribute(point, "Coordinates", location);
            var axis = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcDirection);
            // Axis is the product's world Z and RefDirection its world X, so its orientation
            // survives the change of parent. Direction ratios are unitless and are not scaled.
            IFCAnyHandleUtil.SetAttribute(axis, "DirectionRatios", axes[2]);
            var refDirection = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcDirection);
            IFCAnyHandleUtil.SetAttribute(refDirection, "DirectionRatios", axes[0]);
            var relativePlacement = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcAxis2Placement3D);
            IFCAnyHandleUtil.SetAttribute(relativePlacement, "Location", point);
            IFCAnyHandleUtil.SetAttribute(relativePlacement, "Axis", axis);
            IFCAnyHandleUtil.SetAttribute(relativePlacement, "RefDirection", refDirection);

            // The existing placement entity is rewritten in place, so every reference to it sees
            // the new parent and relative placement.
            IFCAnyHandle placement = placementAttribute.AsInstance();
            IFCAnyHandleUtil.SetAttribute(placement, "PlacementRelTo", levelInfo.LocalPlacement);
            IFCAnyHandleUtil.SetAttribute(placement, "RelativePlacement", relativePlacement);
        }

        /// <summary>
        /// The world origin (mm) and the world X, Y and Z axes of a placement, through the chain of
        /// the placements it is relative to.
        /// </summary>
        private static void GetWorldPlacement(IfcObjectPlacement placement, out double[] origin, out double[][] axes)
        {
            // Starts from the identity frame, so a null placement or one that is no
            // IfcLocalPlacement yields the world origin and axes.
            origin = new double[] { 0, 0, 0 };
            axes = new[] { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 } };

            var localPlacement = placement as IfcLocalPlacement;
            if (localPlacement == null)
                return;
            // The parent chain is resolved first, recursively, so origin and axes hold the
            // parent's world frame before the relative part is applied.
            if (localPlacement.PlacementRelTo != null)
                GetWorldPlacement(localPlacement.PlacementRelTo, out origin, out axes);

            var relative = localPlacement.RelativePlacement.Value as IfcPlacement;
            // A missing location becomes null and counts as the parent's origin below. A 2D
            // placement has no Axis or RefDirection, so it keeps the default Z and X.
            double[] location = ToVector(relative?.Location?.Coordinates.Select(xx => xx.Value));
            var relative3D = relative as IfcAxis2Placement3D;
            double[] z = Normalize(ToVector(relative3D?.Axis?.DirectionRatios.Select(xx => xx.Value)) ?? new double[] { 0, 0, 1 });
            double[] x = ToVector(relative3D?.RefDirection?.DirectionRatios.Select(xx => xx.Value)) ?? new double[] { 1, 0, 0 };
            // X is made orthogonal to Z by removing its Z component, then Y completes a
            // right-handed frame. For example, Axis (0,0,1) and RefDirection (0,1,0) keep x =
            // (0,1,0) and give y = z × x = (-1,0,0).
            x = Normalize(Subtract(x, Scale(z, Dot(x, z))));
            double[] y = Cross(z, x);

            double[] parentOrigin = origin;
            double[][] parentAxes = axes;
            // Local values are expressed in the parent's axes and added to the parent's origin.
            // For example, a parent at (0,0,3000) with world axes and a location (100,0,0) gives
            // (100,0,3000).
            origin = Add(parentOrigin, ToWorld(location ?? new double[] { 0, 0, 0 }, parentAxes));
            axes = new[] { ToWorld(x, parentAxes), ToWorld(y, parentAxes), ToWorld(z, parentAxes) };
        }

        private static double[] ToVector(IEnumerable<double> values)
        {
            if (values == null)
                return null;
            // There are always three components: a 2D list leaves Z at 0, and values past the
            // third are ignored.
            var vector = new double[3];
            int i = 0;
            foreach (double value in values.Take(3))
                vector[i++] = value;
            return vector;
        }

        private static double[] ToWorld(double[] local, double[][] axes) =>
            Add(Add(Scale(axes[0], local[0]), Scale(axes[1], local[1])), Scale(axes[2], local[2]));

        private static double[] Add(double[] a, double[] b) => new[] { a[0] + b[0], a[1] + b[1], a[2] + b[2] };

        private static double[] Subtract(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };

        private static double[] Scale(double[] a, double factor) => new[] { a[0] * factor, a[1] * factor, a[2] * factor };

        private static double Dot(double[] a, double[] b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        private static double[] Normalize(double[] a) => Scale(a, 1 / System.Math.Sqrt(Dot(a, a)));
    }
}
