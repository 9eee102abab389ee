/*
 * Tests of the export run through HostModel, which builds a host document, a filter view, levels
 * and an attached steel database, runs ASExporter.ExportASElements, and captures what the export
 * prints. The tests then read the written IFC file back by entity type name and attribute, through
 * TestBase.Value. Because TestBase resets the exporter's static state in its constructor, each
 * test starts from an empty instance model and cache. The relationship tests also build
 * early-binding entities directly, before or instead of an export, to drive the second pass and
 * RootConverter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;
using Autodesk.SteelConnections.ASIFC.Converters;
using EbInstanceModel;
using IFC2X3;
using Revit.IFC.Common.Utility;
using Revit.IFC.Export.Utility;
using Xunit;

namespace ASIFC.Tests
{
    /// <summary>
    /// The export through ASExporter.ExportASElements: what it writes, when it writes nothing,
    /// the state it leaves, and the unit its lengths are written in.
    /// </summary>
    public class ExportTests : TestBase
    {
        /// <summary>
        /// Reads an aggregate attribute and returns its first member as an instance. A missing
        /// attribute makes Value return null and the indexing then throws, and an empty aggregate
        /// throws out of range, so either case fails the test rather than returning null.
        /// </summary>
        private static IFCAnyHandle Item(IFCAnyHandle handle, string attribute) =>
            ((IReadOnlyList<IFCData>)Value(handle, attribute))[0].AsInstance();

        /// <summary>The extruded body of a product: Representation / first representation / first item.</summary>
        private static IFCAnyHandle Body(IFCAnyHandle product) =>
            Item(Item((IFCAnyHandle)Value(product, "Representation"), "Representations"), "Items");

        /// <summary>
        /// The steel lengths are in millimetres and the host document is in metres, so every length
        /// written here is scaled by 0.001.
        /// </summary>
        [Fact]
        public void ExportWritesEachSteelObjectAsItsProductInMetres()
        {
            var model = new HostModel();
            var beam = model.Add(FilerObjectType.Beam, "B1", 0);
            // This overrides the default length of 1000 that Add gives, so the beam's body depth
            // traces to 6000 mm and then to 6.0 m.
            beam.Length = 6000;
            var column = model.Add(FilerObjectType.Column, "C1", 0);
            var plate = model.Add(FilerObjectType.Plate, "P1", 0);
            var connection = model.Add(FilerObjectType.Connection, "Joint", 0);
            var bolt = model.Add(FilerObjectType.Bolt, "Bolt M20", 0);
            model.MakeSubelement(bolt, connection, new Category { Name = "Bolts" });

            model.Export();

            var expected = new (FilerObject Object, string Type)[]
            {
                (beam, "IfcBeam"), (column, "IfcColumn"), (plate, "IfcPlate"), (bolt, "IfcMechanicalFastener"),
            };
            // The connection is not in this list, so only these four products are checked by type
            // and GlobalId.
            foreach (var (steelObject, type) in expected)
            {
                IFCAnyHandle product = model.Product(steelObject.Name);
                Assert.Equal(type, product.TypeName);
                // The GlobalId is derived from the steel object's UniqueId ("uid-1" for the beam,
                // and so on), so it stays stable from one export to the next.
                Assert.Equal(GUIDUtil.GenerateIFCGuidFrom(steelObject.UniqueId, true), Value(product, "GlobalId"));
            }
            // Host IDs are 1000 plus the order of Add: beam 1001, column 1002, plate 1003. The
            // bolt's own 1005 was removed by MakeSubelement. The total of 4 is asserted on each
            // line.
            Assert.Contains("IFC Export: Processing Fabrication Elements: 1 of 4 (Element ID: 1001)", model.Output);
            Assert.Contains("IFC Export: Processing Fabrication Elements: 2 of 4 (Element ID: 1002)", model.Output);
            Assert.Contains("IFC Export: Processing Fabrication Elements: 3 of 4 (Element ID: 1003)", model.Output);
            // The bolt is a subelement: its line names its parent, the connection's host element.
            Assert.Contains("IFC Export: Processing Fabrication Elements: 4 of 4 (Element ID: 1004)", model.Output);

            IFCAnyHandle beamProduct = model.Product("B1");
            // The beam is extruded along its length: 6000 mm × 0.001 = 6.0 m, compared to 9
            // decimal places.
            Assert.Equal(6.0, (double)Value(Body(beamProduct), "Depth"), 9);
            IFCAnyHandle shape = Item((IFCAnyHandle)Value(beamProduct, "Representation"), "Representations");
            // The representation must use the context handed to ExporterIFC, not a context of its
            // own.
            Assert.Same(model.Context, Value(shape, "ContextOfItems"));
        }

        /// <summary>
        /// This document is never attached to SteelModelManager, so the exporter finds no steel
        /// model for it.
        /// </summary>
        [Fact]
        public void ExportOfADocumentWithNoSteelModelWritesNothing()
        {
            var model = new HostModel();
            model.Add(FilerObjectType.Beam, "B1", 0);
            // The count is taken after HostModel has written its context and level placements, so
            // any growth would come from the export alone.
            int count = model.File.Instances.Count;

            model.Export(new Document(DisplayUnit.METRIC, new Units()));

            Assert.Equal(count, model.File.Instances.Count);
            Assert.DoesNotContain("Processing Fabrication Elements", model.Output);
        }

        /// <summary>
        /// Every static the exporter sets during a run must be back at its starting value once it
        /// returns, so that a later export does not inherit a stale cache, scale or context.
        /// </summary>
        [Fact]
        public void ExportResetsTheConverterAfterwards()
        {
            var model = new HostModel();
            model.Add(FilerObjectType.Beam, "B1", 0);

            model.Export();

            // This checks that the export really wrote something, so the reset below follows a
            // real run and not an empty one.
            Assert.NotEmpty(model.Entities("IfcBeam"));
            Assert.Empty(ASExporter.conversionCache);
            Assert.Equal(1, ASExporter.lengthScaleFactor);
            Assert.Equal(1, ASExporter.areaScaleFactor);
            Assert.Equal(1, ASExporter.volumeScaleFactor);
            Assert.Null(ASExporter.geometricContext);
            Assert.Equal(0u, EarlyBindingInstanceModel.Index);
            // The wrapper is disposed but still referenced, which is what lets HostModel.Levels
            // read it after an export.
            Assert.True(ASExporter.productWrapper.IsDisposed);
        }

        /// <summary>
        /// With the document in millimetres the length scale is 1, so the default 1000 mm length is
        /// written as 1000.
        /// </summary>
        [Fact]
        public void ExportInMillimetresWritesLengthsUnscaled()
        {
            var model = new HostModel(lengthUnit: UnitTypeId.Millimeters);
            model.Add(FilerObjectType.Beam, "B1", 0);

            model.Export();

            Assert.Equal(1000.0, (double)Value(Body(model.Product("B1")), "Depth"), 9);
        }
    }

    /// <summary>
    /// The filter view: only objects whose host element the view shows, and subelements whose
    /// category and parent categories are visible in it, are exported - unless a separate link is
    /// being exported, where the view is not applied.
    /// </summary>
    public class FilterViewTests : TestBase
    {
        /// <summary>
        /// Not separate link: "Off view" is off the view, "Hidden bolt" has a hidden category, and
        /// "Hidden parent bolt" has a visible category under a hidden parent, so only "Shown" and
        /// "Visible bolt" remain. As a separate link, all five are kept. "Joint" is in neither
        /// list.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { "Shown", "Visible bolt" })]
        [InlineData(true, new[] { "Shown", "Off view", "Hidden bolt", "Hidden parent bolt", "Visible bolt" })]
        public void ExportKeepsWhatTheFilterViewShows(bool separateLink, string[] expected)
        {
            var model = new HostModel();
            model.Add(FilerObjectType.Beam, "Shown", 0);
            var offView = model.Add(FilerObjectType.Beam, "Off view", 0);
            // Add put the host ID in the view, so taking it out leaves the steel object with a
            // host element the view does not show.
            model.View.ShownElementIds.Remove(model.Document.SteelElements[offView.UniqueId]);
            var connection = model.Add(FilerObjectType.Connection, "Joint", 0);

            var connections = new Category { Name = "Structural Connections" };
            var hiddenConnections = new Category { Name = "Hidden connections" };
            hiddenConnections.set_Visible(model.View, false);
            var hiddenBolts = new Category { Name = "Hidden bolts", Parent = connections };
            hiddenBolts.set_Visible(model.View, false);
            model.MakeSubelement(model.Add(FilerObjectType.Bolt, "Hidden bolt", 0), connection, hiddenBolts);
            model.MakeSubelement(model.Add(FilerObjectType.Bolt, "Hidden parent bolt", 0), connection,
                new Category { Name = "Anchors", Parent = hiddenConnections });
            model.MakeSubelement(model.Add(FilerObjectType.Bolt, "Visible bolt", 0), connection,
                new Category { Name = "Bolts", Parent = connections });
            // This is set on the cache TestBase created. HostModel has already put the filter view
            // on that same cache.
            ExporterCacheManager.ExportOptionsCache.IsExportingSeparateLink = separateLink;

            model.Export();

            // Products are told apart from other named entities by having an ObjectPlacement. Both
            // sides are sorted, so the export order does not matter.
            var exported = model.File.Instances
                .Where(e => e.GetAttribute("ObjectPlacement") != null)
                .Select(e => e.GetAttribute("Name").AsString());
            Assert.Equal(expected.OrderBy(n => n), exported.OrderBy(n => n));
        }
    }

    /// <summary>
    /// The link of each product to the host level its elevation falls in, with its placement made
    /// relative to the level's.
    /// </summary>
    public class LevelTests : TestBase
    {
        /// <summary>
        /// Follows the placement through RelativePlacement and Location to the point's coordinates
        /// as doubles.
        /// </summary>
        private static IReadOnlyList<double> Location(IFCAnyHandle placement)
        {
            var relative = (IFCAnyHandle)Value(placement, "RelativePlacement");
            var point = (IFCAnyHandle)Value(relative, "Location");
            return ((IReadOnlyList<IFCData>)Value(point, "Coordinates")).Select(c => c.AsDouble()).ToList();
        }

        /// <summary>
        /// Level 1 is at 0 m and Level 2 at 3 m. The heights, in millimetres, become 0, 2.9, 3.0,
        /// 3.5 and −0.5 m. Exactly 3.0 goes to Level 2, so a level's own elevation belongs to it.
        /// Below every level falls back to the lowest one.
        /// </summary>
        [Fact]
        public void ProductsGoToTheLevelTheirElevationFallsIn()
        {
            var model = new HostModel();
            model.Add(FilerObjectType.Beam, "At 0", 0);
            model.Add(FilerObjectType.Beam, "At 2900", 2900);
            model.Add(FilerObjectType.Beam, "At 3000", 3000);
            model.Add(FilerObjectType.Beam, "At 3500", 3500);
            model.Add(FilerObjectType.Beam, "Below all", -500);

            model.Export();

            Assert.Equal(new Dictionary<string, string>
            {
                { "At 0", "Level 1" }, { "At 2900", "Level 1" }, { "At 3000", "Level 2" },
                { "At 3500", "Level 2" }, { "Below all", "Level 1" },
            }, model.Levels());

            LevelInfoCache levels = ExporterCacheManager.LevelInfoCache;
            var upper = (IFCAnyHandle)Value(model.Product("At 3500"), "ObjectPlacement");
            // ElementId 2 is Level 2. Its relative placement is 3.5 − 3.0 = 0.5 m, so placements
            // are made relative to the level's elevation.
            Assert.Same(levels.GetLevelInfo(new ElementId(2)).LocalPlacement, Value(upper, "PlacementRelTo"));
            Assert.Equal(new[] { 0.0, 0.0, 0.5 }, Location(upper));
            var below = (IFCAnyHandle)Value(model.Product("Below all"), "ObjectPlacement");
            // −0.5 m minus Level 1's 0 m gives −0.5, so the offset keeps its sign below the level.
            Assert.Same(levels.GetLevelInfo(new ElementId(1)).LocalPlacement, Value(below, "PlacementRelTo"));
            Assert.Equal(new[] { 0.0, 0.0, -0.5 }, Location(below));
        }

        [Fact]
        public void WithNoLevelsProductsAreAddedWithNoLevel()
        {
            var model = new HostModel(withLevels: false);
            model.Add(FilerObjectType.Beam, "At 0", 0);
            model.Add(FilerObjectType.Column, "At 3000", 3000);

            model.Export();

            // Levels maps a product with no level to "".
            Assert.Equal(new Dictionary<string, string> { { "At 0", "" }, { "At 3000", "" } }, model.Levels());
            var placement = (IFCAnyHandle)Value(model.Product("At 3000"), "ObjectPlacement");
            Assert.Null(Value(placement, "PlacementRelTo"));
        }
    }

    /// <summary>
    /// The second pass over the instance model: relationships are converted, except the common
    /// property sets of beams, columns and members, and material associations lose their beams,
    /// columns and members.
    /// </summary>
    public class RelationshipTests : TestBase
    {
        private static IfcLabel Label(string text) => new IfcLabel { Value = text };

        /// <summary>
        /// Returns null when no property set has the name, and throws if two share it.
        /// </summary>
        private static IFCAnyHandle PropertySet(HostModel model, string name) =>
            model.Entities("IfcPropertySet").SingleOrDefault(e => (string)Value(e, "Name") == name);

        /// <summary>
        /// A relation with no RelatedObjects is read as empty, so Contains and Any just return
        /// false.
        /// </summary>
        private static IEnumerable<IFCAnyHandle> Related(IFCAnyHandle relation) =>
            ((IReadOnlyList<IFCData>)Value(relation, "RelatedObjects") ?? new List<IFCData>()).Select(d => d.AsInstance());

        /// <summary>
        /// Beams and columns lose their common property sets and their place in the material
        /// association. The plate keeps both its "Fabrication" set and the only association.
        /// </summary>
        [Fact]
        public void SecondPassSkipsBeamPropertySetsAndStripsMaterialAssociations()
        {
            var model = new HostModel();
            model.Add(FilerObjectType.Beam, "B1", 0);
            model.Add(FilerObjectType.Column, "C1", 0);
            model.Add(FilerObjectType.Plate, "P1", 0);

            model.Export();

            Assert.Null(PropertySet(model, "Pset_BeamCommon"));
            IFCAnyHandle plate = model.Product("P1");
            IFCAnyHandle plateRelation = model.Entities("IfcRelDefinesByProperties").Single(r => Related(r).Contains(plate));
            IFCAnyHandle plateSet = (IFCAnyHandle)Value(plateRelation, "RelatingPropertyDefinition");
            Assert.Equal("IfcPropertySet", plateSet.TypeName);
            Assert.Equal("Fabrication", Value(plateSet, "Name"));
            IFCAnyHandle material = Assert.Single(model.Entities("IfcRelAssociatesMaterial"));
            Assert.Equal(new[] { plate }, Related(material));
        }

        /// <summary>
        /// Nothing holds these entities. The test counts on constructing them being enough to add
        /// them to the instance model that the second pass reads.
        /// </summary>
        [Fact]
        public void SecondPassSkipsColumnAndMemberPropertySetsMadeBeforeTheExport()
        {
            var model = new HostModel();
            foreach (string name in new[] { "Pset_ColumnCommon", "Pset_MemberCommon", "Other" })
                new IfcRelDefinesByProperties { RelatingPropertyDefinition = new IfcPropertySet { Name = Label(name) } };
            var association = new IfcRelAssociatesMaterial();
            // M1 is an IfcMember and P2 an IfcPlate. Only P2 should survive in the association,
            // and no IfcMember should be written at all.
            association.RelatedObjects.Add(new IfcMember { Name = Label("M1") });
            association.RelatedObjects.Add(new IfcPlate { Name = Label("P2") });
            model.Add(FilerObjectType.Plate, "P1", 0);

            model.Export();

            Assert.Null(PropertySet(model, "Pset_ColumnCommon"));
            Assert.Null(PropertySet(model, "Pset_MemberCommon"));
            IFCAnyHandle other = PropertySet(model, "Other");
            Assert.NotNull(other);
            // A converted set that is not one of the skipped names keeps its relation to its
            // defining relationship.
            Assert.Contains(model.Entities("IfcRelDefinesByProperties"), r => Value(r, "RelatingPropertyDefinition") == other);
            Assert.Empty(model.Entities("IfcMember"));
            IFCAnyHandle stripped = model.Entities("IfcRelAssociatesMaterial").Single(r => Related(r).Any(o => (string)Value(o, "Name") == "P2"));
            Assert.Equal(new[] { "IfcPlate" }, Related(stripped).Select(o => o.TypeName));
        }

        /// <summary>
        /// Converting a relationship whose related plate has no handle yet must convert and write
        /// the plate, rather than leaving the reference empty.
        /// </summary>
        [Fact]
        public void RelationshipNamingAnUnconvertedPlateWritesThePlate()
        {
            var plate = new IfcPlate { Name = Label("P1") };
            IfcRelationship relation = new IfcRelConnectsElements { RelatingElement = plate };

            IFCAnyHandle handle = RootConverter.ToIFCAnyHandle(relation);

            // File here is ASExporter.EDMFile, which TestBase made new, so this plate is the only
            // one in it.
            IFCAnyHandle plateHandle = Assert.Single(Entities(File, "IfcPlate"));
            Assert.Equal("IfcRelConnectsElements", handle.TypeName);
            Assert.Same(plateHandle, Value(handle, "RelatingElement"));
            Assert.Equal("P1", Value(plateHandle, "Name"));
        }
    }
}
