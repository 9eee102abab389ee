// Stand-in for the steel model's own IFC export (IFCPlugin): for each asked object only, it makes
// the early-binding IFC 2x3 instances that the object stands for - the product with its name,
// GlobalId, absolute local placement (mm) and extruded body, a property set related to it
// (Pset_BeamCommon with the Span of a beam, a fabrication set for the others) - and one material
// association per material. It returns each asked object with its product (null for an object
// that is no piece of steel).
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using EbInstanceModel;
using IFC2X3;
using Revit.IFC.Common.Utility;

namespace IFCPlugin
{
    public enum ViewType { RevitView }

    public enum ExportUnitType { SI, Imperial }

    public class IFC
    {
        public Dictionary<FilerObject, P21Instance> RunIFCExport(ViewType viewType, string viewName, ExportUnitType unitType, List<ObjectId> ids)
        {
            var products = new Dictionary<FilerObject, P21Instance>();
            foreach (ObjectId id in ids)
            {
                FilerObject obj = DatabaseManager.Open(id);
                products[obj] = obj.IsPhysical ? CreateProduct(obj) : null;
            }

            foreach (var byMaterial in products.Where(p => p.Value != null && p.Key.Material != null).GroupBy(p => p.Key.Material))
            {
                var association = new IfcRelAssociatesMaterial { GlobalId = Guid("Material:" + byMaterial.Key) };
                association.RelatingMaterial.Value = new IfcMaterial { Name = new IfcLabel { Value = byMaterial.Key } };
                association.RelatedObjects.AddRange(byMaterial.Select(p => (IfcRoot)p.Value));
            }
            return products;
        }

        private static IfcProduct CreateProduct(FilerObject obj)
        {
            var placement = new IfcLocalPlacement();
            placement.RelativePlacement.Value = Axis2Placement3D(obj.Origin, obj.Direction, obj.XDirection);

            IfcProfileDef profile;
            double depth = obj.Length;
            IfcProduct product;
            switch (obj.Type)
            {
                case FilerObjectType.Plate:
                    profile = new IfcRectangleProfileDef { XDim = Length(obj.Width), YDim = Length(obj.Length) };
                    depth = obj.Depth;
                    product = new IfcPlate();
                    break;
                case FilerObjectType.Bolt:
                    profile = new IfcCircleProfileDef { Radius = Length(obj.Width / 2) };
                    product = new IfcMechanicalFastener { NominalDiameter = Length(obj.Width), NominalLength = Length(obj.Length) };
                    break;
                default:
                    profile = new IfcIShapeProfileDef
                    {
                        OverallWidth = Length(obj.Width),
                        OverallDepth = Length(obj.Depth),
                        WebThickness = Length(obj.WebThickness),
                        FlangeThickness = Length(obj.FlangeThickness),
                    };
                    product = obj.Type == FilerObjectType.Column ? new IfcColumn() : new IfcBeam();
                    break;
            }
            profile.ProfileType = IfcProfileTypeEnum.AREA;
            profile.ProfileName = Label(obj.Name);
            ((IfcParameterizedProfileDef)profile).Position = new IfcAxis2Placement2D { Location = Point(0, 0) };

            var body = new IfcExtrudedAreaSolid
            {
                SweptArea = profile,
                Position = Axis2Placement3D(new double[] { 0, 0, 0 }, null, null),
                ExtrudedDirection = Direction(new double[] { 0, 0, 1 }),
                Depth = Length(depth),
            };
            var shape = new IfcShapeRepresentation { RepresentationIdentifier = Label("Body"), RepresentationType = Label("SweptSolid") };
            shape.Items.Add(body);
            var representation = new IfcProductDefinitionShape();
            representation.Representations.Add(shape);

            product.GlobalId = Guid(obj.UniqueId);
            product.Name = Label(obj.Name);
            product.ObjectType = Label(obj.Type.ToString());
            product.ObjectPlacement = placement;
            product.Representation = representation;
            ((IfcElement)product).Tag = new IfcIdentifier { Value = obj.ObjectId.Handle };

            var propertySet = new IfcPropertySet { GlobalId = Guid("Pset:" + obj.UniqueId) };
            if (obj.Type == FilerObjectType.Beam)
            {
                propertySet.Name = Label("Pset_BeamCommon");
                var span = new IfcPropertySingleValue { Name = new IfcIdentifier { Value = "Span" } };
                span.NominalValue.Value = new IfcPositiveLengthMeasure { Value = obj.Length };
                propertySet.HasProperties.Add(span);
            }
            else
            {
                propertySet.Name = Label("Fabrication");
                var role = new IfcPropertySingleValue { Name = new IfcIdentifier { Value = "Role" } };
                role.NominalValue.Value = Label(obj.Type.ToString());
                propertySet.HasProperties.Add(role);
            }
            var relation = new IfcRelDefinesByProperties { GlobalId = Guid("RelPset:" + obj.UniqueId), RelatingPropertyDefinition = propertySet };
            relation.RelatedObjects.Add(product);
            return product;
        }

        private static IfcGloballyUniqueId Guid(string text) => new IfcGloballyUniqueId { Value = GUIDUtil.GenerateIFCGuidFrom(text, true) };

        private static IfcLabel Label(string text) => text == null ? null : new IfcLabel { Value = text };

        private static IfcPositiveLengthMeasure Length(double value) => new IfcPositiveLengthMeasure { Value = value };

        private static IfcCartesianPoint Point(params double[] coordinates)
        {
            var point = new IfcCartesianPoint();
            point.Coordinates.AddRange(coordinates.Select(c => new IfcLengthMeasure { Value = c }));
            return point;
        }

        private static IfcDirection Direction(double[] ratios)
        {
            if (ratios == null)
                return null;
            var direction = new IfcDirection();
            direction.DirectionRatios.AddRange(ratios.Select(r => new REAL { Value = r }));
            return direction;
        }

        private static IfcAxis2Placement3D Axis2Placement3D(double[] origin, double[] axis, double[] refDirection) =>
            new IfcAxis2Placement3D { Location = Point(origin), Axis = Direction(axis), RefDirection = Direction(refDirection) };
    }
}
