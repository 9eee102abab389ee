/*
 * Builds the host side that the export tests run against, and resets the exporter between tests.
 * TestBase's constructor puts the exporter's static fields and ExporterCacheManager caches back to
 * a fresh state. HostModel then builds units, a view, levels and a steel database, and attaches
 * the database to its document. Add and MakeSubelement link steel objects to host elements, and
 * Export runs the exporter with console output captured. All of this is static or shared state,
 * which is why the assembly runs its tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;
using Autodesk.SteelConnectionsDB;
using EbInstanceModel;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;
using Xunit;
using SteelDatabase = Autodesk.AdvanceSteel.CADLink.Database.Database;
using SteelDocument = Autodesk.AdvanceSteel.DocumentManagement.Document;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ASIFC.Tests
{
    /// <summary>
    /// Puts the exporter's static state back to a fresh export before each test: an empty file,
    /// cache and instance model, unit scale factors of 1, and new host caches.
    /// </summary>
    public abstract class TestBase
    {
        /// <summary>
        /// The instance model is reset first, and EDMFile is replaced before the owner history is
        /// created, because that handle must be written into the new file.
        /// </summary>
        protected TestBase()
        {
            EarlyBindingInstanceModel.Reset();
            ASExporter.conversionCache = new Dictionary<uint, IFCAnyHandle>();
            ASExporter.EDMFile = new IFCFile();
            ASExporter.lengthScaleFactor = ASExporter.areaScaleFactor = ASExporter.volumeScaleFactor = 1;
            ASExporter.geometricContext = null;
            ASExporter.productWrapper = null;
            ExporterCacheManager.ExportOptionsCache = new ExportOptionsCache();
            ExporterCacheManager.LevelInfoCache = new LevelInfoCache();
            ExporterCacheManager.SiteExportInfo = new SiteExportInfo();
            ExporterCacheManager.OwnerHistoryHandle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcOwnerHistory);
        }

        /// <summary>
        /// This is the exporter's own static file. It is separate from HostModel.File, which each
        /// model passes to ExporterIFC.
        /// </summary>
        protected static IFCFile File => ASExporter.EDMFile;

        protected static List<IFCAnyHandle> Entities(IFCFile file, string typeName) =>
            file.Instances.Where(e => e.TypeName == typeName).ToList();

        /// <summary>
        /// Unboxes an attribute by its primitive type. A missing attribute gives null, and any type
        /// not listed here is read as a string.
        /// </summary>
        protected static object Value(IFCAnyHandle handle, string attribute)
        {
            IFCData data = handle.GetAttribute(attribute);
            if (data == null)
                return null;
            return data.PrimitiveType switch
            {
                IFCDataPrimitiveType.Double => data.AsDouble(),
                IFCDataPrimitiveType.Integer => data.AsInteger(),
                IFCDataPrimitiveType.Boolean => data.AsBoolean(),
                IFCDataPrimitiveType.Instance => data.AsInstance(),
                IFCDataPrimitiveType.Aggregate => data.AsAggregate(),
                _ => data.AsString(),
            };
        }
    }

    /// <summary>
    /// A host document in metres with a view that shows every host element, a host IFC file with two
    /// levels (0 m and 3 m), and a steel model attached to the document.
    /// </summary>
    public class HostModel
    {
        /// <summary>
        /// Numbers the objects in the order they are added: the first gets handle "H1", unique id
        /// "uid-1" and host element 1001.
        /// </summary>
        private int nextHandle = 1;

        /// <summary>
        /// File and Steel are set by property initialisers before this body runs, so the context
        /// and level placements can be written into File here. It must be made after TestBase has
        /// run, so that the filter view lands on the fresh options cache.
        /// </summary>
        public HostModel(bool withLevels = true, ForgeTypeId lengthUnit = null)
        {
            var units = new Units();
            units.SetFormatOptions(SpecTypeId.Length, new FormatOptions(lengthUnit ?? UnitTypeId.Meters));
            units.SetFormatOptions(SpecTypeId.Area, new FormatOptions(UnitTypeId.SquareMeters));
            units.SetFormatOptions(SpecTypeId.Volume, new FormatOptions(UnitTypeId.CubicMeters));
            Document = new Document(DisplayUnit.METRIC, units);
            View = new View(Document, new ElementId(100));
            ExporterCacheManager.ExportOptionsCache.FilterViewForExport = View;
            Context = IFCAnyHandleUtil.CreateInstance(File, IFCEntityType.IfcGeometricRepresentationContext);
            if (withLevels)
            {
                // Elevations are in metres. Level 1 covers 0 to 3 m, and Level 2 starts at 3 m
                // with no next level.
                AddLevel(1, "Level 1", 0, 3);
                AddLevel(2, "Level 2", 3, 0);
            }
            SteelModelManager.Instance.Attach(Document, new SteelAttDocument { ASDoc = new SteelDocument(), Db = Steel });
        }

        public IFCFile File { get; } = new IFCFile();
        public IFCAnyHandle Context { get; }
        public Document Document { get; }
        public View View { get; }
        public SteelDatabase Steel { get; } = new SteelDatabase();
        public string Output { get; private set; }

        /// <summary>Adds a steel object at height z (mm) with a host element shown in the view.</summary>
        public FilerObject Add(FilerObjectType type, string name, double z, string material = "S355")
        {
            int number = nextHandle++;
            // Sizes are in millimetres, and z is placed in the origin's third coordinate.
            var steelObject = new FilerObject(type, "H" + number, "uid-" + number)
            {
                Name = name, Material = material, Length = 1000, Width = 100, Depth = 200, WebThickness = 5, FlangeThickness = 8,
                Origin = new double[] { 0, 0, z },
            };
            Steel.Add(steelObject);
            var hostId = new ElementId(1000 + number);
            Document.SteelElements[steelObject.UniqueId] = hostId;
            View.ShownElementIds.Add(hostId);
            return steelObject;
        }

        /// <summary>Makes the object a subelement of the host element of the parent object.</summary>
        public Subelement MakeSubelement(FilerObject steelObject, FilerObject parent, Category category)
        {
            // The object loses its own host element and is reached only through the parent's. The
            // parent must still have a host element, so it cannot itself have been made a
            // subelement.
            Document.SteelElements.Remove(steelObject.UniqueId);
            var subelement = new Subelement
            {
                ParentId = Document.SteelElements[parent.UniqueId], Category = category,
                SteelUniqueId = steelObject.UniqueId, SteelHandle = steelObject.ObjectId.Handle,
            };
            Document.Subelements.Add(subelement);
            return subelement;
        }

        /// <summary>Exports the given host document (the model's own by default).</summary>
        public void Export(Document document = null)
        {
            // Console output is redirected so that the exporter's progress lines can be asserted.
            // The finally block restores the console even if the export throws, and in that case
            // Output is not updated.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                ASExporter.ExportASElements(new ExporterIFC(File, Context), document ?? Document);
            }
            finally
            {
                Console.SetOut(console);
            }
            Output = output.ToString();
        }

        public List<IFCAnyHandle> Entities(string typeName) => File.Instances.Where(e => e.TypeName == typeName).ToList();

        /// <summary>
        /// Throws unless exactly one entity with a placement has the name, so names in a test must
        /// be unique.
        /// </summary>
        public IFCAnyHandle Product(string name) =>
            File.Instances.Single(e => e.GetAttribute("Name")?.AsString() == name && e.GetAttribute("ObjectPlacement") != null);

        /// <summary>The level name each product was added to ("" for none).</summary>
        public Dictionary<string, string> Levels() =>
            ASExporter.productWrapper.Elements.ToDictionary(e => e.Key.GetAttribute("Name").AsString(), e => e.Value?.Name ?? "");

        /// <summary>
        /// The level's placement is written into the model's file and registered under its element
        /// ID, which is where LevelTests finds it again.
        /// </summary>
        private void AddLevel(long id, string name, double elevation, double distanceToNextLevel)
        {
            var placement = IFCAnyHandleUtil.CreateInstance(File, IFCEntityType.IfcLocalPlacement);
            ExporterCacheManager.LevelInfoCache.AddLevelInfo(new ElementId(id), new IFCLevelInfo
            {
                Name = name, Elevation = elevation, DistanceToNextLevel = distanceToNextLevel, LocalPlacement = placement,
            });
        }
    }
}
