/*
 * Checks the IFC 2x3 converters from the outside: each test builds in-memory IFC instances, passes
 * them to a family's public ToIFCAnyHandle, then reads the written entities back by attribute name
 * from the returned handles or from File. ConverterTestBase supplies small builders for measures,
 * labels, units and directions, and the look-ups that turn attribute data into a handle, a list of
 * handles or plain values. ConverterFamilyTests covers what each converter family writes,
 * ConverterRuleTests the rules shared by all of them (reused handles, narrowest type, unit
 * scaling, unset optionals), and ConverterRegressionTests a few particular cases. Tests whose
 * expected numbers depend on scaling assign the static factors on ASExporter before converting
 * anything.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;
using Autodesk.SteelConnections.ASIFC.Converters;
using EbInstanceModel;
using IFC2X3;
using Revit.IFC.Export.Utility;
using Xunit;

namespace ASIFC.Tests
{
    /// <summary>
    /// Builders of IFC 2x3 values and look-ups of converted entities shared by the converter tests.
    /// </summary>
    public abstract class ConverterTestBase : TestBase
    {
        /// <summary>
        /// Each builder wraps a raw number or string in the IFC 2x3 defined type the attribute
        /// expects, so a test can write Length(6000) instead of a full initializer; the wrapped
        /// type is what the written value is tagged with, as the later reads of IfcMassMeasure and
        /// IfcLengthMeasure show.
        /// </summary>
        protected static IfcLabel Label(string value) => new IfcLabel { Value = value };
        protected static IfcIdentifier Id(string value) => new IfcIdentifier { Value = value };
        protected static IfcGloballyUniqueId Guid(string value) => new IfcGloballyUniqueId { Value = value };
        protected static IfcLengthMeasure Length(double value) => new IfcLengthMeasure { Value = value };
        protected static IfcPositiveLengthMeasure PositiveLength(double value) => new IfcPositiveLengthMeasure { Value = value };
        protected static IfcAreaMeasure Area(double value) => new IfcAreaMeasure { Value = value };
        protected static IfcForceMeasure Force(double value) => new IfcForceMeasure { Value = value };
        protected static IfcNormalisedRatioMeasure Ratio(double value) => new IfcNormalisedRatioMeasure { Value = value };
        /// <summary>
        /// Wraps any measure or label into the IfcValue select, for attributes such as
        /// NominalValue, the bound values and enumeration lists that accept more than one value
        /// type.
        /// </summary>
        protected static IfcValue Val(object value) => new IfcValue { Value = value };
        /// <summary>
        /// Builds a select-wrapped SI unit; the prefix is nullable because a unit may carry none,
        /// as the unprefixed metre in the quantity test shows.
        /// </summary>
        protected static IfcUnit SIUnit(IfcUnitEnum type, IfcSIPrefix? prefix, IfcSIUnitName name) =>
            new IfcUnit { Value = new IfcSIUnit { UnitType = type, Prefix = prefix, Name = name } };
        /// <summary>
        /// Each channel goes in as a normalised ratio, the type IfcColourRgb requires, so values
        /// are expected in 0 to 1; the rendering test reads them back as plain doubles such as 0.8.
        /// </summary>
        protected static IfcColourRgb Rgb(double red, double green, double blue) =>
            new IfcColourRgb { Red = Ratio(red), Green = Ratio(green), Blue = Ratio(blue) };
        /// <summary>
        /// params lets a test write Direction(0, 0, 1); each ratio becomes a REAL, and the
        /// placement test reads them back unscaled through Values.
        /// </summary>
        protected static IfcDirection Direction(params double[] ratios) =>
            new IfcDirection { DirectionRatios = ratios.Select(r => new REAL { Value = r }).ToList() };

        /// <summary>The only entity of the type in the file.</summary>
        protected static IFCAnyHandle Single(string typeName) => Assert.Single(Entities(File, typeName));

        /// <summary>
        /// A direct cast, so an attribute holding a primitive instead of an entity reference makes
        /// the test fail with InvalidCastException, while an attribute that Value reports as null
        /// gives null.
        /// </summary>
        protected static IFCAnyHandle Ref(IFCAnyHandle handle, string attribute) => (IFCAnyHandle)Value(handle, attribute);

        /// <summary>
        /// For aggregate attributes: the value is cast to a list of IFCData and each item turned
        /// into its entity handle by AsInstance, keeping the written order, which the property set
        /// and quantity tests rely on when they index properties[0] or quantities[1].
        /// </summary>
        protected static List<IFCAnyHandle> Refs(IFCAnyHandle handle, string attribute) =>
            ((IReadOnlyList<IFCData>)Value(handle, attribute)).Select(d => d.AsInstance()).ToList();

        /// <summary>
        /// Reads an aggregate of primitives: items typed Double come back as double, every other
        /// item through AsString, so expected arrays mix boxed doubles and strings, e.g. { 1.0,
        /// 2.0, 3.0 } for coordinates or { "Galvanised", "Painted" } for enumeration values.
        /// </summary>
        protected static List<object> Values(IFCAnyHandle handle, string attribute) =>
            ((IReadOnlyList<IFCData>)Value(handle, attribute)).Select(d => d.PrimitiveType == IFCDataPrimitiveType.Double ? (object)d.AsDouble() : d.AsString()).ToList();
    }

    /// <summary>
    /// One test per converter family: each builds IFC 2x3 instances, converts them through the family's
    /// public ToIFCAnyHandle and checks the narrowest entity type written and its key attributes.
    /// </summary>
    public class ConverterFamilyTests : ConverterTestBase
    {
        /// <summary>
        /// Four association and aggregation relationships all point at the same beam; converting
        /// each must write the beam once and let every relationship reference that single entity,
        /// which is why each RelatedObjects list is compared against the one IfcBeam handle found
        /// by Single.
        /// </summary>
        [Fact]
        public void Relationships_AreWrittenWithTheirRelatingReferenceAndRelatedObjects()
        {
            var beam = new IfcBeam { GlobalId = Guid("beam"), Name = Label("B1") };
            var classification = new IfcRelAssociatesClassification { Name = Label("Uniclass"), RelatedObjects = { beam } };
            // RelatingClassification, RelatingDocument and RelatingMaterial are select attributes
            // set through .Value, and the test expects the referenced entity to be written as its
            // concrete type: IfcClassificationReference, IfcDocumentReference or IfcMaterial.
            classification.RelatingClassification.Value = new IfcClassificationReference { ItemReference = Id("Ss_20_10"), Name = Label("Steel frames") };
            var document = new IfcRelAssociatesDocument { Name = Label("Drawings"), RelatedObjects = { beam } };
            document.RelatingDocument.Value = new IfcDocumentReference { Location = Label("drawings/B1.pdf"), Name = Label("Shop drawing") };
            var material = new IfcRelAssociatesMaterial { Name = Label("Material"), RelatedObjects = { beam } };
            material.RelatingMaterial.Value = new IfcMaterial { Name = Label("S355") };
            var assembly = new IfcElementAssembly { Name = Label("Frame") };
            // The assembly is set directly as RelatingObject and never converted on its own, so it
            // only appears in the file if the aggregation writes it.
            var aggregates = new IfcRelAggregates { GlobalId = Guid("agg"), RelatingObject = assembly, RelatedObjects = { beam } };

            // Only the relationships are converted, each through the IfcRoot entry point; the beam
            // and the referenced resources reach the file solely through them.
            foreach (IfcRoot rel in new IfcRoot[] { classification, document, material, aggregates })
                RootConverter.ToIFCAnyHandle(rel);

            // Single fails if the beam had been written again by any of the four relationships.
            IFCAnyHandle beamHandle = Single("IfcBeam");
            IFCAnyHandle classificationRel = Single("IfcRelAssociatesClassification");
            Assert.Equal("Uniclass", Value(classificationRel, "Name"));
            Assert.Equal(new[] { beamHandle }, Refs(classificationRel, "RelatedObjects"));
            IFCAnyHandle classificationRef = Ref(classificationRel, "RelatingClassification");
            Assert.Equal("IfcClassificationReference", classificationRef.TypeName);
            Assert.Equal("Ss_20_10", Value(classificationRef, "ItemReference"));
            Assert.Equal("Steel frames", Value(classificationRef, "Name"));

            IFCAnyHandle documentRel = Single("IfcRelAssociatesDocument");
            Assert.Equal(new[] { beamHandle }, Refs(documentRel, "RelatedObjects"));
            IFCAnyHandle documentRef = Ref(documentRel, "RelatingDocument");
            Assert.Equal("IfcDocumentReference", documentRef.TypeName);
            Assert.Equal("drawings/B1.pdf", Value(documentRef, "Location"));

            IFCAnyHandle materialRel = Single("IfcRelAssociatesMaterial");
            Assert.Equal(new[] { beamHandle }, Refs(materialRel, "RelatedObjects"));
            // Assert.Same, not Equal: the material relationship has to reference the exact handle
            // stored in the file, and a second IfcMaterial would also make Single fail here.
            Assert.Same(Single("IfcMaterial"), Ref(materialRel, "RelatingMaterial"));
            Assert.Equal("S355", Value(Single("IfcMaterial"), "Name"));

            IFCAnyHandle aggregatesRel = Single("IfcRelAggregates");
            Assert.Equal("agg", Value(aggregatesRel, "GlobalId"));
            Assert.Same(Single("IfcElementAssembly"), Ref(aggregatesRel, "RelatingObject"));
            Assert.Equal(new[] { beamHandle }, Refs(aggregatesRel, "RelatedObjects"));

            // An IfcRelVoidsElement with only its opening and no RelatingBuildingElement is
            // expected to give null from RootConverter and to leave no IfcRelVoidsElement in the
            // file.
            var voidsWithoutElement = new IfcRelVoidsElement { RelatedOpeningElement = new IfcOpeningElement() };
            Assert.Null(RootConverter.ToIFCAnyHandle((IfcRoot)voidsWithoutElement));
            Assert.Empty(Entities(File, "IfcRelVoidsElement"));
        }

        /// <summary>
        /// Objects passed as IfcRoot are expected to come out as their concrete element type, with
        /// both the inherited root and object attributes and their own, such as the fastener's
        /// nominal sizes, filled in.
        /// </summary>
        [Fact]
        public void ObjectsReachedThroughTheRootConverter_AreWrittenAsTheirElementKind()
        {
            var beam = new IfcBeam { GlobalId = Guid("beam"), Name = Label("Beam"), Description = new IfcText { Value = "Main beam" }, ObjectType = Label("HEA200"), Tag = Id("B-1") };
            var bolt = new IfcMechanicalFastener { Name = Label("Bolt"), NominalDiameter = PositiveLength(20), NominalLength = PositiveLength(60) };

            IFCAnyHandle beamHandle = RootConverter.ToIFCAnyHandle((IfcRoot)beam);
            IFCAnyHandle boltHandle = RootConverter.ToIFCAnyHandle((IfcRoot)bolt);

            Assert.Equal("IfcBeam", beamHandle.TypeName);
            Assert.Equal("beam", Value(beamHandle, "GlobalId"));
            // The beam takes the exporter's shared owner history: the reference must be the very
            // handle held by ExporterCacheManager.OwnerHistoryHandle.
            Assert.Same(ExporterCacheManager.OwnerHistoryHandle, Ref(beamHandle, "OwnerHistory"));
            Assert.Equal("Beam", Value(beamHandle, "Name"));
            Assert.Equal("Main beam", Value(beamHandle, "Description"));
            Assert.Equal("HEA200", Value(beamHandle, "ObjectType"));
            Assert.Equal("B-1", Value(beamHandle, "Tag"));
            Assert.Equal("IfcMechanicalFastener", boltHandle.TypeName);
            Assert.Equal("Bolt", Value(boltHandle, "Name"));
            // Read back as boxed doubles, so the expected values are written 20.0 and 60.0; a
            // boxed int 20 would not compare equal.
            Assert.Equal(20.0, Value(boltHandle, "NominalDiameter"));
            Assert.Equal(60.0, Value(boltHandle, "NominalLength"));
        }

        [Fact]
        public void StructuralConnectionAndAction_CarryTheirConditionAndLoad()
        {
            // The support nests an IfcBoundaryNodeCondition and the action an
            // IfcStructuralLoadLinearForce; both are separate entities that must be written on the
            // way and linked through AppliedCondition and AppliedLoad.
            var support = new IfcStructuralPointConnection
            {
                Name = Label("Support"),
                AppliedCondition = new IfcBoundaryNodeCondition
                {
                    Name = Label("Pinned"),
                    LinearStiffnessZ = new IfcLinearStiffnessMeasure { Value = 1e9 },
                    RotationalStiffnessX = new IfcRotationalStiffnessMeasure { Value = 0 },
                },
            };
            var action = new IfcStructuralLinearAction
            {
                Name = Label("Snow"),
                GlobalOrLocal = IfcGlobalOrLocalEnum.GLOBAL_COORDS,
                ProjectedOrTrue = IfcProjectedOrTrueLengthEnum.PROJECTED_LENGTH,
                DestabilizingLoad = new IfcBoolean { Value = false },
                AppliedLoad = new IfcStructuralLoadLinearForce { Name = Label("q"), LinearForceZ = new IfcLinearForceMeasure { Value = -2.5 } },
            };

            IFCAnyHandle supportHandle = RootConverter.ToIFCAnyHandle((IfcRoot)support);
            IFCAnyHandle actionHandle = RootConverter.ToIFCAnyHandle((IfcRoot)action);

            Assert.Equal("IfcStructuralPointConnection", supportHandle.TypeName);
            Assert.Equal("Support", Value(supportHandle, "Name"));
            IFCAnyHandle condition = Ref(supportHandle, "AppliedCondition");
            Assert.Equal("IfcBoundaryNodeCondition", condition.TypeName);
            Assert.Equal("Pinned", Value(condition, "Name"));
            // A stiffness of 0 was assigned, so it is expected written as 0.0, unlike attributes
            // never assigned, which stay null.
            Assert.Equal(1e9, Value(condition, "LinearStiffnessZ"));
            Assert.Equal(0.0, Value(condition, "RotationalStiffnessX"));

            Assert.Equal("IfcStructuralLinearAction", actionHandle.TypeName);
            // Enumerations are read back as their upper-case labels and the IfcBoolean as a bool,
            // so false is compared as a written value.
            Assert.Equal("GLOBAL_COORDS", Value(actionHandle, "GlobalOrLocal"));
            Assert.Equal("PROJECTED_LENGTH", Value(actionHandle, "ProjectedOrTrue"));
            Assert.Equal(false, Value(actionHandle, "DestabilizingLoad"));
            IFCAnyHandle load = Ref(actionHandle, "AppliedLoad");
            Assert.Equal("IfcStructuralLoadLinearForce", load.TypeName);
            Assert.Equal("q", Value(load, "Name"));
            Assert.Equal(-2.5, Value(load, "LinearForceZ"));
        }

        /// <summary>
        /// IfcActor, IfcProject and IfcTypeProduct each reference resources outside the rooted
        /// objects (a person, representation contexts, a unit assignment, property sets), which are
        /// expected as entities linked from the right attribute.
        /// </summary>
        [Fact]
        public void ActorProjectAndTypeProduct_AreWrittenWithTheirReferencedResources()
        {
            var actor = new IfcActor { Name = Label("Engineer") };
            actor.TheActor.Value = new IfcPerson { FamilyName = Label("Doe"), GivenName = Label("Jane") };
            var project = new IfcProject
            {
                Name = Label("P-1"), LongName = Label("Steel hall"), Phase = Label("Design"),
                RepresentationContexts = { new IfcGeometricRepresentationContext { ContextType = Label("Model"), CoordinateSpaceDimension = new IfcDimensionCount { Value = 3 } } },
                UnitsInContext = new IfcUnitAssignment { Units = { SIUnit(IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.METRE) } },
            };
            var type = new IfcTypeProduct { Name = Label("HEA200"), ApplicableOccurrence = Label("IfcBeam"), Tag = Label("T-1"), HasPropertySets = { new IfcPropertySet { Name = Label("Pset_BeamCommon") } } };

            IFCAnyHandle actorHandle = RootConverter.ToIFCAnyHandle((IfcRoot)actor);
            IFCAnyHandle projectHandle = RootConverter.ToIFCAnyHandle(project);
            IFCAnyHandle typeHandle = RootConverter.ToIFCAnyHandle((IfcRoot)type);

            Assert.Equal("IfcActor", actorHandle.TypeName);
            Assert.Equal("Engineer", Value(actorHandle, "Name"));
            IFCAnyHandle person = Ref(actorHandle, "TheActor");
            Assert.Equal("IfcPerson", person.TypeName);
            Assert.Equal("Doe", Value(person, "FamilyName"));

            Assert.Equal("IfcProject", projectHandle.TypeName);
            Assert.Equal("Steel hall", Value(projectHandle, "LongName"));
            Assert.Equal("Design", Value(projectHandle, "Phase"));
            IFCAnyHandle context = Assert.Single(Refs(projectHandle, "RepresentationContexts"));
            Assert.Equal("IfcGeometricRepresentationContext", context.TypeName);
            Assert.Equal("Model", Value(context, "ContextType"));
            // The dimension count is an integer and compares with boxed int 3, unlike the measures
            // elsewhere, which come back as double.
            Assert.Equal(3, Value(context, "CoordinateSpaceDimension"));
            IFCAnyHandle units = Ref(projectHandle, "UnitsInContext");
            Assert.Equal("IfcUnitAssignment", units.TypeName);
            IFCAnyHandle unit = Assert.Single(Refs(units, "Units"));
            Assert.Equal("IfcSIUnit", unit.TypeName);
            // The unit's type, prefix and name enumerations are expected by their upper-case
            // labels, here from the milli-prefixed metre length unit.
            Assert.Equal(new object[] { "LENGTHUNIT", "MILLI", "METRE" }, new[] { Value(unit, "UnitType"), Value(unit, "Prefix"), Value(unit, "Name") });

            Assert.Equal("IfcTypeProduct", typeHandle.TypeName);
            Assert.Equal("IfcBeam", Value(typeHandle, "ApplicableOccurrence"));
            Assert.Equal("T-1", Value(typeHandle, "Tag"));
            // The type product's property set must be the same handle as the file's only
            // IfcPropertySet, so the set is written once and referenced.
            Assert.Equal(new[] { Single("IfcPropertySet") }, Refs(typeHandle, "HasPropertySets"));
        }

        /// <summary>
        /// The three IfcRelAssigns subtypes are passed as IfcRoot, IfcRelationship and
        /// IfcRelAssigns respectively, and each is still expected to come out as its concrete
        /// relationship type with its own attributes.
        /// </summary>
        [Fact]
        public void AssignmentsToControlsProcessesActorsAndGroups_CarryScheduleQuantityAndRole()
        {
            var resource = new IfcResource { Name = Label("Crane") };
            var condition = new IfcCondition { Name = Label("Site condition") };
            var control = new IfcScheduleTimeControl { Name = Label("Erection"), IsCritical = new IfcBoolean { Value = true } };
            // ActualStart is a select; the date-and-time object set into it must be written with
            // its date and time parts as separate entities linked through DateComponent and
            // TimeComponent.
            control.ActualStart.Value = new IfcDateAndTime
            {
                DateComponent = new IfcCalendarDate { DayComponent = new IfcDayInMonthNumber { Value = 18 }, MonthComponent = new IfcMonthInYearNumber { Value = 12 }, YearComponent = new IfcYearNumber { Value = 2026 } },
                TimeComponent = new IfcLocalTime { HourComponent = new IfcHourInDay { Value = 7 } },
            };
            var tasks = new IfcRelAssignsTasks { RelatingControl = new IfcControl { Name = Label("Plan") }, TimeForTask = control, RelatedObjects = { resource } };
            var process = new IfcRelAssignsToProcess { RelatingProcess = new IfcProcess { Name = Label("Lift") }, RelatedObjects = { resource } };
            // QuantityInProcess is created first, because its ValueComponent and UnitComponent
            // selects are assigned through the new object's properties.
            process.QuantityInProcess = new IfcMeasureWithUnit();
            process.QuantityInProcess.ValueComponent.Value = new IfcMassMeasure { Value = 1200 };
            process.QuantityInProcess.UnitComponent.Value = new IfcSIUnit { UnitType = IfcUnitEnum.MASSUNIT, Prefix = IfcSIPrefix.KILO, Name = IfcSIUnitName.GRAM };
            var actor = new IfcRelAssignsToActor { RelatingActor = new IfcActor { Name = Label("Erector") }, ActingRole = new IfcActorRole { Role = IfcRoleEnum.CONTRACTOR }, RelatedObjects = { condition } };

            IFCAnyHandle tasksHandle = RootConverter.ToIFCAnyHandle((IfcRoot)tasks);
            IFCAnyHandle processHandle = RootConverter.ToIFCAnyHandle((IfcRelationship)process);
            IFCAnyHandle actorHandle = RootConverter.ToIFCAnyHandle((IfcRelAssigns)actor);

            Assert.Equal("IfcRelAssignsTasks", tasksHandle.TypeName);
            Assert.Equal("IfcControl", Ref(tasksHandle, "RelatingControl").TypeName);
            IFCAnyHandle schedule = Ref(tasksHandle, "TimeForTask");
            Assert.Equal("IfcScheduleTimeControl", schedule.TypeName);
            Assert.Equal(true, Value(schedule, "IsCritical"));
            IFCAnyHandle start = Ref(schedule, "ActualStart");
            Assert.Equal("IfcDateAndTime", start.TypeName);
            // Date and time parts are their own entities, so the year and hour are read one level
            // further down, as integers.
            Assert.Equal(2026, Value(Ref(start, "DateComponent"), "YearComponent"));
            Assert.Equal(7, Value(Ref(start, "TimeComponent"), "HourComponent"));
            Assert.Equal(new[] { Single("IfcResource") }, Refs(tasksHandle, "RelatedObjects"));

            Assert.Equal("IfcProcess", Ref(processHandle, "RelatingProcess").TypeName);
            IFCAnyHandle quantity = Ref(processHandle, "QuantityInProcess");
            // ValueComponent is a typed select, so the assertion compares its STEP text, where the
            // measure keeps its type name and 1200 is written as the real 1200.0.
            Assert.Equal("IFCMASSMEASURE(1200.0)", quantity.GetAttribute("ValueComponent").ToString());
            Assert.Equal("GRAM", Value(Ref(quantity, "UnitComponent"), "Name"));

            Assert.Equal("IfcActor", Ref(actorHandle, "RelatingActor").TypeName);
            Assert.Equal("CONTRACTOR", Value(Ref(actorHandle, "ActingRole"), "Role"));
            Assert.Equal("IfcCondition", Assert.Single(Refs(actorHandle, "RelatedObjects")).TypeName);
        }

        /// <summary>
        /// Five property kinds in one set must each be written as their own entity type, in the
        /// order given in HasProperties, which puts the reference value before the list value.
        /// </summary>
        [Fact]
        public void PropertySet_WritesEachPropertyAsItsOwnKind()
        {
            var single = new IfcPropertySingleValue
            {
                Name = Id("Weight"), Description = new IfcText { Value = "Net weight" },
                NominalValue = Val(new IfcMassMeasure { Value = 42 }), Unit = SIUnit(IfcUnitEnum.MASSUNIT, IfcSIPrefix.KILO, IfcSIUnitName.GRAM),
            };
            var bounded = new IfcPropertyBoundedValue { Name = Id("Utilisation"), UpperBoundValue = Val(new IfcReal { Value = 0.9 }), LowerBoundValue = Val(new IfcReal { Value = 0.1 }) };
            var enumerated = new IfcPropertyEnumeratedValue { Name = Id("Finish"), EnumerationValues = { Val(Label("Galvanised")), Val(Label("Painted")) } };
            var angles = new IfcPropertyListValue
            {
                Name = Id("Bevels"),
                ListValues = { Val(new IfcCompoundPlaneAngleMeasure { Value = { 45, 0, 0, 0 } }), Val(new IfcCompoundPlaneAngleMeasure { Value = { 30, 15, 0, 0 } }) },
            };
            var reference = new IfcPropertyReferenceValue { Name = Id("Material"), UsageName = Label("Main") };
            reference.PropertyReference.Value = new IfcMaterial { Name = Label("S355") };
            var pset = new IfcPropertySet { GlobalId = Guid("pset"), Name = Label("Pset_Steel"), HasProperties = { single, bounded, enumerated, reference, angles } };

            IFCAnyHandle psetHandle = RootConverter.ToIFCAnyHandle((IfcRoot)pset);

            Assert.Equal("IfcPropertySet", psetHandle.TypeName);
            Assert.Equal("Pset_Steel", Value(psetHandle, "Name"));
            // Refs keeps the written order of HasProperties, which the indexes below depend on.
            List<IFCAnyHandle> properties = Refs(psetHandle, "HasProperties");
            Assert.Equal(new[] { "IfcPropertySingleValue", "IfcPropertyBoundedValue", "IfcPropertyEnumeratedValue", "IfcPropertyReferenceValue", "IfcPropertyListValue" }, properties.Select(p => p.TypeName));

            Assert.Equal("Weight", Value(properties[0], "Name"));
            Assert.Equal("Net weight", Value(properties[0], "Description"));
            // GetAttribute instead of Value, to see the type name kept with a select value: 42
            // must stay tagged IfcMassMeasure and read back as 42.0.
            IFCData nominal = properties[0].GetAttribute("NominalValue");
            Assert.Equal(("IfcMassMeasure", 42.0), (nominal.TypeName, nominal.AsDouble()));
            IFCAnyHandle unit = Ref(properties[0], "Unit");
            Assert.Equal(("IfcSIUnit", "KILO", "GRAM"), (unit.TypeName, Value(unit, "Prefix"), Value(unit, "Name")));

            Assert.Equal(0.9, Value(properties[1], "UpperBoundValue"));
            Assert.Equal(0.1, Value(properties[1], "LowerBoundValue"));
            Assert.Equal(new object[] { "Galvanised", "Painted" }, Values(properties[2], "EnumerationValues"));
            Assert.Equal("Main", Value(properties[3], "UsageName"));
            IFCAnyHandle material = Ref(properties[3], "PropertyReference");
            Assert.Equal(("IfcMaterial", "S355"), (material.TypeName, Value(material, "Name")));
            // Each list item is itself a compound angle, an aggregate of four integers, so the
            // items are compared as STEP text with every component tagged
            // IFCCOMPOUNDPLANEANGLEMEASURE.
            var listValues = (IReadOnlyList<IFCData>)Value(properties[4], "ListValues");
            Assert.Equal(new[] { "(IFCCOMPOUNDPLANEANGLEMEASURE(45),IFCCOMPOUNDPLANEANGLEMEASURE(0),IFCCOMPOUNDPLANEANGLEMEASURE(0),IFCCOMPOUNDPLANEANGLEMEASURE(0))",
                "(IFCCOMPOUNDPLANEANGLEMEASURE(30),IFCCOMPOUNDPLANEANGLEMEASURE(15),IFCCOMPOUNDPLANEANGLEMEASURE(0),IFCCOMPOUNDPLANEANGLEMEASURE(0))" },
                listValues.Select(v => v.ToString()));
        }

        /// <summary>
        /// The element quantity must write each quantity as its own kind, with the optional unit on
        /// the length and the optional description on the area; no scale factor is assigned in this
        /// test.
        /// </summary>
        [Fact]
        public void ElementQuantity_WritesLengthAndAreaQuantities()
        {
            var quantity = new IfcElementQuantity
            {
                Name = Label("BaseQuantities"), MethodOfMeasurement = Label("Gross"),
                Quantities =
                {
                    new IfcQuantityLength { Name = Label("Length"), LengthValue = Length(6000), Unit = new IfcSIUnit { UnitType = IfcUnitEnum.LENGTHUNIT, Name = IfcSIUnitName.METRE } },
                    new IfcQuantityArea { Name = Label("OuterSurfaceArea"), Description = new IfcText { Value = "Painted area" }, AreaValue = Area(7.5) },
                },
            };

            IFCAnyHandle handle = RootConverter.ToIFCAnyHandle((IfcRoot)quantity);

            Assert.Equal("IfcElementQuantity", handle.TypeName);
            Assert.Equal("BaseQuantities", Value(handle, "Name"));
            Assert.Equal("Gross", Value(handle, "MethodOfMeasurement"));
            List<IFCAnyHandle> quantities = Refs(handle, "Quantities");
            Assert.Equal(new[] { "IfcQuantityLength", "IfcQuantityArea" }, quantities.Select(q => q.TypeName));
            Assert.Equal("Length", Value(quantities[0], "Name"));
            Assert.Equal(6000.0, Value(quantities[0], "LengthValue"));
            Assert.Equal("IfcSIUnit", Ref(quantities[0], "Unit").TypeName);
            Assert.Equal("Painted area", Value(quantities[1], "Description"));
            Assert.Equal(7.5, Value(quantities[1], "AreaValue"));
        }

        /// <summary>
        /// The attributes come from every level of the hierarchy: ProfileName from
        /// IfcProfileProperties, PhysicalWeight from the general level, MomentOfInertiaY from the
        /// structural level, and ShearAreaZ and PlasticShapeFactorY from the steel level, all
        /// expected on the one entity.
        /// </summary>
        [Fact]
        public void StructuralSteelProfileProperties_AreWrittenWithEveryLevelOfAttributes()
        {
            var properties = new IfcStructuralSteelProfileProperties
            {
                ProfileName = Label("HEA200"),
                ProfileDefinition = new IfcIShapeProfileDef { ProfileName = Label("HEA200"), ProfileType = IfcProfileTypeEnum.AREA, OverallWidth = PositiveLength(200) },
                PhysicalWeight = new IfcMassPerLengthMeasure { Value = 42.3 },
                MomentOfInertiaY = new IfcMomentOfInertiaMeasure { Value = 3692 },
                ShearAreaZ = Area(18.1),
                PlasticShapeFactorY = new IfcPositiveRatioMeasure { Value = 1.13 },
            };

            IFCAnyHandle handle = ProfilePropertiesConverter.ToIFCAnyHandle((IfcProfileProperties)properties);

            Assert.Equal("IfcStructuralSteelProfileProperties", handle.TypeName);
            Assert.Equal("HEA200", Value(handle, "ProfileName"));
            IFCAnyHandle profile = Ref(handle, "ProfileDefinition");
            // The profile definition is written as its own shape entity; AREA reads back as its
            // enumeration label and the width 200 as a double.
            Assert.Equal(("IfcIShapeProfileDef", "AREA", 200.0), (profile.TypeName, Value(profile, "ProfileType"), Value(profile, "OverallWidth")));
            Assert.Equal(42.3, Value(handle, "PhysicalWeight"));
            Assert.Equal(3692.0, Value(handle, "MomentOfInertiaY"));
            Assert.Equal(18.1, Value(handle, "ShearAreaZ"));
            Assert.Equal(1.13, Value(handle, "PlasticShapeFactorY"));
        }

        /// <summary>
        /// The font size goes through the length scale: 3.5 with lengthScaleFactor 1000 gives 3.5 /
        /// 1000 = 0.0035, still tagged IfcLengthMeasure.
        /// </summary>
        [Fact]
        public void TextStyleFontModel_WritesItsFontSizeAsAScaledLengthMeasure()
        {
            // The factor is static on ASExporter, so it is assigned before the conversion whose
            // result depends on it.
            ASExporter.lengthScaleFactor = 1000;
            var font = new IfcTextStyleFontModel
            {
                Name = Label("Notes"), FontFamily = { new IfcTextFontName { Value = "Arial" } },
                FontStyle = new IfcFontStyle { Value = "italic" }, FontWeight = new IfcFontWeight { Value = "bold" },
            };
            font.FontSize.Value = Length(3.5);

            IFCAnyHandle handle = PreDefinedItemConverter.ToIFCAnyHandle((IfcPreDefinedItem)font);

            Assert.Equal("IfcTextStyleFontModel", handle.TypeName);
            Assert.Equal("Notes", Value(handle, "Name"));
            Assert.Equal(new object[] { "Arial" }, Values(handle, "FontFamily"));
            Assert.Equal("italic", Value(handle, "FontStyle"));
            Assert.Equal("bold", Value(handle, "FontWeight"));
            IFCData size = handle.GetAttribute("FontSize");
            Assert.Equal(("IfcLengthMeasure", 0.0035), (size.TypeName, size.AsDouble()));
        }

        /// <summary>
        /// lengthScaleFactor 1000 divides every coordinate: Location (1000, 2000, 3000) is expected
        /// as (1.0, 2.0, 3.0), the axis end points 9000 and 6000 as 9.0 and 6.0, the offset 500 as
        /// 0.5, while direction ratios stay (0, 0, 1) and (1, 0, 0).
        /// </summary>
        [Fact]
        public void ObjectPlacements_LocalRelativeToAnotherAndOnAGrid()
        {
            ASExporter.lengthScaleFactor = 1000;
            var parent = new IfcLocalPlacement();
            parent.RelativePlacement.Value = new IfcAxis2Placement3D { Location = new IfcCartesianPoint { Coordinates = { Length(0), Length(0), Length(0) } } };
            // The parent placement is only reachable through PlacementRelTo, so it must be written
            // on the way, with its own axis placement.
            var local = new IfcLocalPlacement { PlacementRelTo = parent };
            local.RelativePlacement.Value = new IfcAxis2Placement3D
            {
                Location = new IfcCartesianPoint { Coordinates = { Length(1000), Length(2000), Length(3000) } },
                Axis = Direction(0, 0, 1), RefDirection = Direction(1, 0, 0),
            };
            var grid = new IfcGridPlacement
            {
                PlacementLocation = new IfcVirtualGridIntersection
                {
                    IntersectingAxes =
                    {
                        new IfcGridAxis { AxisTag = Label("A"), AxisCurve = new IfcPolyline { Points = { new IfcCartesianPoint { Coordinates = { Length(0), Length(0) } }, new IfcCartesianPoint { Coordinates = { Length(0), Length(9000) } } } } },
                        new IfcGridAxis { AxisTag = Label("1"), AxisCurve = new IfcPolyline { Points = { new IfcCartesianPoint { Coordinates = { Length(0), Length(0) } }, new IfcCartesianPoint { Coordinates = { Length(6000), Length(0) } } } } },
                    },
                    OffsetDistances = { Length(0), Length(0), Length(500) },
                },
            };

            IFCAnyHandle localHandle = ObjectPlacementConverter.ToIFCAnyHandle((IfcObjectPlacement)local);
            IFCAnyHandle gridHandle = ObjectPlacementConverter.ToIFCAnyHandle((IfcObjectPlacement)grid);

            Assert.Equal("IfcLocalPlacement", localHandle.TypeName);
            IFCAnyHandle relativeTo = Ref(localHandle, "PlacementRelTo");
            Assert.Equal("IfcLocalPlacement", relativeTo.TypeName);
            Assert.Equal("IfcAxis2Placement3D", Ref(relativeTo, "RelativePlacement").TypeName);
            IFCAnyHandle axes = Ref(localHandle, "RelativePlacement");
            Assert.Equal("IfcAxis2Placement3D", axes.TypeName);
            Assert.Equal(new object[] { 1.0, 2.0, 3.0 }, Values(Ref(axes, "Location"), "Coordinates"));
            Assert.Equal(new object[] { 0.0, 0.0, 1.0 }, Values(Ref(axes, "Axis"), "DirectionRatios"));
            Assert.Equal(new object[] { 1.0, 0.0, 0.0 }, Values(Ref(axes, "RefDirection"), "DirectionRatios"));

            Assert.Equal("IfcGridPlacement", gridHandle.TypeName);
            IFCAnyHandle intersection = Ref(gridHandle, "PlacementLocation");
            Assert.Equal("IfcVirtualGridIntersection", intersection.TypeName);
            List<IFCAnyHandle> gridAxes = Refs(intersection, "IntersectingAxes");
            Assert.Equal(new object[] { "A", "1" }, gridAxes.Select(a => Value(a, "AxisTag")));
            Assert.Equal(new[] { "IfcPolyline", "IfcPolyline" }, gridAxes.Select(a => Ref(a, "AxisCurve").TypeName));
            // The second point of each axis curve carries the scaled coordinate; the first, (0,
            // 0), stays zero whatever the factor.
            Assert.Equal(new object[] { 0.0, 9.0 }, Values(Refs(Ref(gridAxes[0], "AxisCurve"), "Points")[1], "Coordinates"));
            Assert.Equal(new object[] { 6.0, 0.0 }, Values(Refs(Ref(gridAxes[1], "AxisCurve"), "Points")[1], "Coordinates"));
            Assert.Equal(new object[] { 0.0, 0.0, 0.5 }, Values(intersection, "OffsetDistances"));
            // No PlacementRefDirection is given, so the grid placement is expected to leave it
            // unset.
            Assert.Null(Value(gridHandle, "PlacementRefDirection"));
        }

        /// <summary>
        /// Colour-or-factor selects: DiffuseColour and ReflectionColour get RGB entities while
        /// TransmissionColour, DiffuseTransmissionColour and SpecularColour get plain ratios, and
        /// each must be written in the form it was given.
        /// </summary>
        [Fact]
        public void SurfaceStyleRendering_WritesColoursFactorsAndSpecularHighlight()
        {
            var rendering = new IfcSurfaceStyleRendering { SurfaceColour = Rgb(0.5, 0.5, 0.5), Transparency = Ratio(0.25), ReflectanceMethod = IfcReflectanceMethodEnum.PHONG };
            rendering.DiffuseColour.Value = Rgb(0.8, 0.1, 0.1);
            rendering.TransmissionColour.Value = Ratio(0.3);
            rendering.DiffuseTransmissionColour.Value = Ratio(0.4);
            rendering.ReflectionColour.Value = Rgb(0.2, 0.3, 0.4);
            rendering.SpecularColour.Value = Ratio(0.6);
            rendering.SpecularHighlight.Value = new IfcSpecularExponent { Value = 10 };

            IFCAnyHandle handle = SurfaceStyleShadingConverter.ToIFCAnyHandle((IfcSurfaceStyleShading)rendering);

            Assert.Equal("IfcSurfaceStyleRendering", handle.TypeName);
            Assert.Equal(0.5, Value(Ref(handle, "SurfaceColour"), "Red"));
            Assert.Equal(0.25, Value(handle, "Transparency"));
            IFCAnyHandle diffuse = Ref(handle, "DiffuseColour");
            Assert.Equal(("IfcColourRgb", 0.8, 0.1), (diffuse.TypeName, Value(diffuse, "Red"), Value(diffuse, "Green")));
            Assert.Equal(0.3, Value(handle, "TransmissionColour"));
            Assert.Equal(0.4, Value(handle, "DiffuseTransmissionColour"));
            IFCAnyHandle reflection = Ref(handle, "ReflectionColour");
            Assert.Equal(("IfcColourRgb", 0.4), (reflection.TypeName, Value(reflection, "Blue")));
            Assert.Equal(0.6, Value(handle, "SpecularColour"));
            IFCData highlight = handle.GetAttribute("SpecularHighlight");
            Assert.Equal(("IfcSpecularExponent", 10.0), (highlight.TypeName, highlight.AsDouble()));
            Assert.Equal("PHONG", Value(handle, "ReflectanceMethod"));

            // A rendering with only the surface colour must leave its unassigned selects null
            // instead of writing a default colour or factor.
            IFCAnyHandle unset = SurfaceStyleShadingConverter.ToIFCAnyHandle(new IfcSurfaceStyleRendering { SurfaceColour = Rgb(0.5, 0.5, 0.5) });
            Assert.Equal((null, null), (Value(unset, "DiffuseColour"), Value(unset, "SpecularColour")));
        }
    }

    /// <summary>
    /// The rules every converter keeps: one entity per EIN, the narrowest type, the unit scaling of
    /// lengths, areas and volumes only, and optional attributes left unset when absent.
    /// </summary>
    public class ConverterRuleTests : ConverterTestBase
    {
        /// <summary>
        /// Subtypes with no converter of their own; the test expects each written as the nearest
        /// known base, IfcSimpleProperty and IfcBuildingElement, with the base's attributes filled.
        /// </summary>
        private sealed class UnknownProperty : IfcSimpleProperty { }

        private sealed class UnknownBuildingElement : IfcBuildingElement { }

        /// <summary>
        /// The beam is converted twice and shares one placement object with the column, so every
        /// repeat must return the existing handle: one IfcBeam and one IfcLocalPlacement,
        /// referenced by both elements.
        /// </summary>
        [Fact]
        public void ConvertingAnEinTwice_GivesBackTheSameHandleAndOneEntity()
        {
            var placement = new IfcLocalPlacement();
            var beam = new IfcBeam { Name = Label("B1"), ObjectPlacement = placement };
            var column = new IfcColumn { Name = Label("C1"), ObjectPlacement = placement };

            IFCAnyHandle first = RootConverter.ToIFCAnyHandle((IfcRoot)beam);
            IFCAnyHandle second = RootConverter.ToIFCAnyHandle((IfcRoot)beam);
            IFCAnyHandle columnHandle = RootConverter.ToIFCAnyHandle((IfcRoot)column);

            Assert.Same(first, second);
            Assert.Single(Entities(File, "IfcBeam"));
            Assert.Same(Single("IfcLocalPlacement"), Ref(first, "ObjectPlacement"));
            Assert.Same(Ref(first, "ObjectPlacement"), Ref(columnHandle, "ObjectPlacement"));
        }

        [Fact]
        public void BroaderConverters_HandSubtypesOnAndWriteUnknownSubtypesAsTheirBase()
        {
            // The warping load is passed as IfcStructuralLoad; it must come out as its own subtype
            // with both the inherited force and its own warping moment.
            var warping = new IfcStructuralLoadSingleForceWarping { Name = Label("F"), ForceZ = Force(-10), WarpingMoment = new IfcWarpingMomentMeasure { Value = 2 } };
            var property = new UnknownProperty { Name = Id("Custom"), Description = new IfcText { Value = "No converter of its own" } };
            var element = new UnknownBuildingElement { Name = Label("Custom"), Tag = Id("X-1") };

            IFCAnyHandle load = StructuralLoadConverter.ToIFCAnyHandle((IfcStructuralLoad)warping);
            IFCAnyHandle propertyHandle = PropertyConverter.ToIFCAnyHandle((IfcProperty)property);
            IFCAnyHandle elementHandle = RootConverter.ToIFCAnyHandle((IfcRoot)element);

            Assert.Equal("IfcStructuralLoadSingleForceWarping", load.TypeName);
            // The tuple boxes each member in order, so the expected doubles are written 2.0 and
            // -10.0.
            Assert.Equal((2.0, -10.0, "F"), (Value(load, "WarpingMoment"), Value(load, "ForceZ"), Value(load, "Name")));
            Assert.Equal("IfcSimpleProperty", propertyHandle.TypeName);
            Assert.Equal(("Custom", "No converter of its own"), (Value(propertyHandle, "Name"), Value(propertyHandle, "Description")));
            Assert.Equal("IfcBuildingElement", elementHandle.TypeName);
            Assert.Equal(("Custom", "X-1"), (Value(elementHandle, "Name"), Value(elementHandle, "Tag")));
        }

        /// <summary>
        /// The factors divide: with length 1000, area 0.5 and volume 0.25, a diameter of 20 becomes
        /// 0.02, an area of 3 becomes 3 / 0.5 = 6.0, a bar length of 6000 becomes 6.0 and a section
        /// modulus of 1 becomes 1 / 0.25 = 4.0, while force 1500, pressure 2 and moment of inertia
        /// 7 stay as given.
        /// </summary>
        [Fact]
        public void LengthsAreasAndVolumesAreScaled_OtherValuesAreNot()
        {
            ASExporter.lengthScaleFactor = 1000;
            ASExporter.areaScaleFactor = 0.5;
            ASExporter.volumeScaleFactor = 0.25;
            var bar = new IfcReinforcingBar { NominalDiameter = PositiveLength(20), CrossSectionArea = Area(3), BarLength = PositiveLength(6000) };
            // The tendon mixes length attributes (diameter, anchorage slip) with a force and a
            // pressure, so one entity shows both scaled and unscaled values.
            var tendon = new IfcTendon { NominalDiameter = PositiveLength(15), TensionForce = Force(1500), PreStress = new IfcPressureMeasure { Value = 2 }, AnchorageSlip = PositiveLength(6) };
            var section = new IfcStructuralProfileProperties { MaximumSectionModulusY = new IfcSectionModulusMeasure { Value = 1 }, MomentOfInertiaY = new IfcMomentOfInertiaMeasure { Value = 7 } };
            var span = new IfcPropertySingleValue { Name = Id("Span"), NominalValue = Val(Length(6000)) };
            var width = new IfcPropertySingleValue { Name = Id("Width"), NominalValue = Val(Length(6000)) };

            IFCAnyHandle barHandle = RootConverter.ToIFCAnyHandle((IfcRoot)bar);
            IFCAnyHandle tendonHandle = RootConverter.ToIFCAnyHandle((IfcRoot)tendon);
            IFCAnyHandle sectionHandle = ProfilePropertiesConverter.ToIFCAnyHandle((IfcProfileProperties)section);
            IFCAnyHandle spanHandle = PropertyConverter.ToIFCAnyHandle(span);
            IFCAnyHandle widthHandle = PropertyConverter.ToIFCAnyHandle(width);

            Assert.Equal("IfcReinforcingBar", barHandle.TypeName);
            Assert.Equal((0.02, 6.0, 6.0), (Value(barHandle, "NominalDiameter"), Value(barHandle, "CrossSectionArea"), Value(barHandle, "BarLength")));
            Assert.Equal("IfcTendon", tendonHandle.TypeName);
            Assert.Equal((0.015, 1500.0, 2.0, 0.006), (Value(tendonHandle, "NominalDiameter"), Value(tendonHandle, "TensionForce"), Value(tendonHandle, "PreStress"), Value(tendonHandle, "AnchorageSlip")));
            Assert.Equal((4.0, 7.0), (Value(sectionHandle, "MaximumSectionModulusY"), Value(sectionHandle, "MomentOfInertiaY")));
            Assert.Equal(6.0, Value(spanHandle, "NominalValue"));
            Assert.Equal(6000.0, Value(widthHandle, "NominalValue"));
        }

        /// <summary>
        /// Objects built with nothing set are expected to write no optional attributes; the font
        /// model and placement end with no attributes at all.
        /// </summary>
        [Fact]
        public void OptionalAttributes_StayUnsetWhenAbsent()
        {
            // The empty fastener goes through the IfcRoot entry point like any other element.
            IFCAnyHandle fastener = RootConverter.ToIFCAnyHandle((IfcRoot)new IfcMechanicalFastener());
            IFCAnyHandle property = PropertyConverter.ToIFCAnyHandle(new IfcPropertySingleValue { Name = Id("Empty") });
            IFCAnyHandle font = PreDefinedItemConverter.ToIFCAnyHandle(new IfcTextStyleFontModel());
            IFCAnyHandle placement = ObjectPlacementConverter.ToIFCAnyHandle(new IfcLocalPlacement());

            Assert.Equal("IfcMechanicalFastener", fastener.TypeName);
            // Every inherited and own optional attribute of the empty fastener is expected null.
            foreach (string attribute in new[] { "Name", "Description", "ObjectType", "ObjectPlacement", "Representation", "Tag", "NominalDiameter", "NominalLength" })
                Assert.Null(Value(fastener, attribute));
            Assert.Equal("Empty", Value(property, "Name"));
            foreach (string attribute in new[] { "Description", "NominalValue", "Unit" })
                Assert.Null(Value(property, attribute));
            // Empty on Attributes, not only null values, so an attribute written with any default
            // value would also fail.
            Assert.Empty(font.Attributes);
            Assert.Empty(placement.Attributes);
        }
    }

    /// <summary>
    /// Faults once found in the converters, each checked through its family's public converter.
    /// </summary>
    public class ConverterRegressionTests : ConverterTestBase
    {
        /// <summary>
        /// General profile properties passed as IfcProfileProperties must keep their concrete type
        /// and write the general-level weight, perimeter and area.
        /// </summary>
        [Fact]
        public void GeneralProfileProperties_AreWrittenAsGeneralProfileProperties()
        {
            var general = new IfcGeneralProfileProperties
            {
                ProfileName = Label("HEA200"), PhysicalWeight = new IfcMassPerLengthMeasure { Value = 42.3 },
                Perimeter = PositiveLength(1136), CrossSectionArea = Area(53.8),
            };

            IFCAnyHandle handle = ProfilePropertiesConverter.ToIFCAnyHandle((IfcProfileProperties)general);

            Assert.Equal("IfcGeneralProfileProperties", handle.TypeName);
            Assert.Equal("HEA200", Value(handle, "ProfileName"));
            Assert.Equal((42.3, 1136.0, 53.8), (Value(handle, "PhysicalWeight"), Value(handle, "Perimeter"), Value(handle, "CrossSectionArea")));
        }

        /// <summary>
        /// One complex property is reached from two property sets and then converted directly; all
        /// three paths must give the same handle, and its inner single value is written once.
        /// </summary>
        [Fact]
        public void ComplexPropertySharedByTwoPropertySetsAndConvertedDirectly_IsOneEntity()
        {
            var inner = new IfcPropertySingleValue { Name = Id("Grade"), NominalValue = Val(Label("8.8")) };
            var complex = new IfcComplexProperty { Name = Id("Bolt"), UsageName = Id("Connection"), HasProperties = { inner } };
            var first = new IfcPropertySet { Name = Label("Pset_A"), HasProperties = { complex } };
            var second = new IfcPropertySet { Name = Label("Pset_B"), HasProperties = { complex } };

            IFCAnyHandle firstHandle = RootConverter.ToIFCAnyHandle((IfcRoot)first);
            IFCAnyHandle secondHandle = RootConverter.ToIFCAnyHandle((IfcRoot)second);
            // A caller holding the complex property itself reaches its own converter, past the
            // IfcProperty dispatcher's cache check.
            IFCAnyHandle direct = PropertyConverter.ToIFCAnyHandle(complex);

            IFCAnyHandle complexHandle = Single("IfcComplexProperty");
            // The direct call returns the same handle as the sets, so the complex property exists
            // once however it is reached.
            Assert.Same(complexHandle, direct);
            Assert.Same(complexHandle, Assert.Single(Refs(firstHandle, "HasProperties")));
            Assert.Same(complexHandle, Assert.Single(Refs(secondHandle, "HasProperties")));
            Assert.Equal(("Bolt", "Connection"), (Value(complexHandle, "Name"), Value(complexHandle, "UsageName")));
            Assert.Equal(new[] { Single("IfcPropertySingleValue") }, Refs(complexHandle, "HasProperties"));
        }

        /// <summary>
        /// lengthScaleFactor 1000 applies to the slippage length, 2 / 1000 = 0.002, while the
        /// failure forces 5000 and 8000 are expected unchanged, as forces are not lengths.
        /// </summary>
        [Fact]
        public void FailureConditionForcesAreNotScaled_WhileSlippageIs()
        {
            ASExporter.lengthScaleFactor = 1000;
            var failure = new IfcFailureConnectionCondition { Name = Label("Bolt limits"), TensionFailureX = Force(5000), CompressionFailureZ = Force(8000) };
            var slippage = new IfcSlippageConnectionCondition { Name = Label("Slotted hole"), SlippageX = Length(2) };

            IFCAnyHandle failureHandle = StructuralConnectionConditionConverter.ToIFCAnyHandle((IfcStructuralConnectionCondition)failure);
            IFCAnyHandle slippageHandle = StructuralConnectionConditionConverter.ToIFCAnyHandle((IfcStructuralConnectionCondition)slippage);

            Assert.Equal("IfcFailureConnectionCondition", failureHandle.TypeName);
            Assert.Equal(("Bolt limits", 5000.0, 8000.0), (Value(failureHandle, "Name"), Value(failureHandle, "TensionFailureX"), Value(failureHandle, "CompressionFailureZ")));
            Assert.Equal("IfcSlippageConnectionCondition", slippageHandle.TypeName);
            Assert.Equal(("Slotted hole", 0.002), (Value(slippageHandle, "Name"), Value(slippageHandle, "SlippageX")));
        }
    }
}
