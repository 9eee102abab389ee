// The start: does the host's part of an IFC export and no more. It makes the host's IFC file with
// its 3D context, owner history, project, site, building and two levels, a host document in metric
// units (metres) with a view, and a steel model attached to it (a beam, a column, a base plate and a
// bolt of a beam-column connection, the bolt a subelement of the connection's host element). With
// the view as the filter view it calls ASExporter.ExportASElements, then prints every entity of the
// file with its attributes, and the level that each product was added to.
using System;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;
using Autodesk.SteelConnectionsDB;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;
using SteelDatabase = Autodesk.AdvanceSteel.CADLink.Database.Database;
using SteelDocument = Autodesk.AdvanceSteel.DocumentManagement.Document;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The host's IFC file and the entities the host writes before the plug-in runs.
            var file = new IFCFile();
            var ownerHistory = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcOwnerHistory);
            var context = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcGeometricRepresentationContext);
            context.SetAttribute("ContextType", "Model");
            context.SetAttribute("CoordinateSpaceDimension", 3);
            var project = CreateNamed(file, IFCEntityType.IfcProject, "Project", ownerHistory);
            var site = CreateNamed(file, IFCEntityType.IfcSite, "Site", ownerHistory);
            var building = CreateNamed(file, IFCEntityType.IfcBuilding, "Building", ownerHistory);
            var buildingPlacement = CreatePlacement(file, null, 0);
            building.SetAttribute("ObjectPlacement", buildingPlacement);

            ExporterCacheManager.OwnerHistoryHandle = ownerHistory;
            ExporterCacheManager.ProjectHandle = project;
            ExporterCacheManager.SiteExportInfo.SiteHandle = site;
            ExporterCacheManager.BuildingHandle = building;
            AddLevel(file, ownerHistory, buildingPlacement, 311, "Level 1", 0.0, 3.0);
            AddLevel(file, ownerHistory, buildingPlacement, 312, "Level 2", 3.0, 0.0);

            // The host document: metric display units in metres, and a 3D view showing the steel.
            var units = new Units();
            units.SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Meters));
            units.SetFormatOptions(SpecTypeId.Area, new FormatOptions(UnitTypeId.SquareMeters));
            units.SetFormatOptions(SpecTypeId.Volume, new FormatOptions(UnitTypeId.CubicMeters));
            var rvtDocument = new Document(DisplayUnit.METRIC, units);
            var view = new View(rvtDocument, new ElementId(100));
            ExporterCacheManager.ExportOptionsCache.FilterViewForExport = view;

            // The steel model attached to the document.
            var database = new SteelDatabase();
            var column = new FilerObject(FilerObjectType.Column, "1A1", "steel-column-1")
            {
                Name = "Column C1", Material = "S355", Length = 3000, Width = 200, Depth = 200, WebThickness = 9, FlangeThickness = 15,
                Origin = new double[] { 0, 0, 0 }, Direction = new double[] { 0, 0, 1 }, XDirection = new double[] { 1, 0, 0 },
            };
            var beam = new FilerObject(FilerObjectType.Beam, "1A2", "steel-beam-1")
            {
                Name = "Beam B1", Material = "S355", Length = 6000, Width = 150, Depth = 300, WebThickness = 7.1, FlangeThickness = 10.7,
                Origin = new double[] { 0, 0, 3000 }, Direction = new double[] { 1, 0, 0 }, XDirection = new double[] { 0, 1, 0 },
            };
            var plate = new FilerObject(FilerObjectType.Plate, "1A3", "steel-plate-1")
            {
                Name = "Base plate P1", Material = "S235", Length = 400, Width = 400, Depth = 20,
                Origin = new double[] { -200, -200, -20 }, Direction = new double[] { 0, 0, 1 }, XDirection = new double[] { 1, 0, 0 },
            };
            var connection = new FilerObject(FilerObjectType.Connection, "1A4", "steel-connection-1") { Name = "Beam-column joint" };
            var bolt = new FilerObject(FilerObjectType.Bolt, "1A5", "steel-bolt-1")
            {
                Name = "Bolt M20", Material = "8.8", Length = 60, Width = 20,
                Origin = new double[] { 0, 100, 2900 }, Direction = new double[] { 0, -1, 0 }, XDirection = new double[] { 1, 0, 0 },
            };
            foreach (var steelObject in new[] { column, beam, plate, connection, bolt })
                database.Add(steelObject);
            SteelModelManager.Instance.Attach(rvtDocument, new SteelAttDocument { ASDoc = new SteelDocument(), Db = database });

            // The host elements that stand for the steel objects; the bolt is a subelement of the
            // connection's element, in the Bolts subcategory of Structural Connections.
            var structuralConnections = new Category { Name = "Structural Connections" };
            var bolts = new Category { Name = "Bolts", Parent = structuralConnections };
            rvtDocument.SteelElements[column.UniqueId] = new ElementId(1001);
            rvtDocument.SteelElements[beam.UniqueId] = new ElementId(1002);
            rvtDocument.SteelElements[plate.UniqueId] = new ElementId(1003);
            rvtDocument.SteelElements[connection.UniqueId] = new ElementId(1004);
            rvtDocument.Subelements.Add(new Subelement { ParentId = new ElementId(1004), Category = bolts, SteelUniqueId = bolt.UniqueId, SteelHandle = bolt.ObjectId.Handle });
            view.ShownElementIds.AddRange(new[] { 1001, 1002, 1003, 1004 }.Select(id => new ElementId(id)));

            ASExporter.ExportASElements(new ExporterIFC(file, context), rvtDocument);

            Console.WriteLine();
            Console.WriteLine("Entities of the IFC file:");
            foreach (var entity in file.Instances)
                Console.WriteLine($"{entity}= {entity.TypeName}({string.Join(", ", entity.Attributes.Select(a => a.Key + "=" + a.Value))})");

            Console.WriteLine();
            Console.WriteLine("Levels of the products:");
            foreach (var element in ASExporter.productWrapper.Elements)
                Console.WriteLine($"{element.Key} {element.Key.TypeName} {element.Key.GetAttribute("Name")} -> {element.Value?.Name ?? "no level"}");
        }

        private static IFCAnyHandle CreateNamed(IFCFile file, IFCEntityType type, string name, IFCAnyHandle ownerHistory)
        {
            var handle = IFCAnyHandleUtil.CreateInstance(file, type);
            handle.SetAttribute("GlobalId", GUIDUtil.GenerateIFCGuidFrom(name, true));
            handle.SetAttribute("OwnerHistory", ownerHistory);
            handle.SetAttribute("Name", name);
            return handle;
        }

        private static IFCAnyHandle CreatePlacement(IFCFile file, IFCAnyHandle relativeTo, double elevation)
        {
            var point = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcCartesianPoint);
            point.SetAttribute("Coordinates", new[] { 0.0, 0.0, elevation });
            var axisPlacement = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcAxis2Placement3D);
            axisPlacement.SetAttribute("Location", point);
            var placement = IFCAnyHandleUtil.CreateInstance(file, IFCEntityType.IfcLocalPlacement);
            if (relativeTo != null)
                placement.SetAttribute("PlacementRelTo", relativeTo);
            placement.SetAttribute("RelativePlacement", axisPlacement);
            return placement;
        }

        private static void AddLevel(IFCFile file, IFCAnyHandle ownerHistory, IFCAnyHandle buildingPlacement, long id, string name, double elevation, double distanceToNextLevel)
        {
            var storey = CreateNamed(file, IFCEntityType.IfcBuildingStorey, name, ownerHistory);
            var placement = CreatePlacement(file, buildingPlacement, elevation);
            storey.SetAttribute("ObjectPlacement", placement);
            storey.SetAttribute("Elevation", elevation);
            ExporterCacheManager.LevelInfoCache.AddLevelInfo(new ElementId(id), new IFCLevelInfo
            {
                Name = name, Elevation = elevation, DistanceToNextLevel = distanceToNextLevel, LocalPlacement = placement,
            });
        }
    }
}
