// Stand-in for the steel model's early-binding IFC 2x3 schema classes: the resource entities
// (placements, representations and geometry, units, actors, dates, materials, external
// references, properties, quantities, loads, conditions, styles) with the schema's inheritance and
// only the attributes that the converters read.
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    // Placements and geometry.
    public class IfcObjectPlacement : P21Instance { }
    public class IfcLocalPlacement : IfcObjectPlacement
    {
        public IfcObjectPlacement PlacementRelTo { get; set; }
        public IfcAxis2Placement RelativePlacement { get; set; } = new();
    }
    public class IfcGridPlacement : IfcObjectPlacement
    {
        public IfcVirtualGridIntersection PlacementLocation { get; set; }
        public IfcVirtualGridIntersection PlacementRefDirection { get; set; }
    }
    public class IfcVirtualGridIntersection : P21Instance
    {
        public List<IfcGridAxis> IntersectingAxes { get; set; } = new();
        public List<IfcLengthMeasure> OffsetDistances { get; set; } = new();
    }
    public class IfcGridAxis : P21Instance
    {
        public IfcLabel AxisTag { get; set; }
        public IfcCurve AxisCurve { get; set; }
        public IfcBoolean SameSense { get; set; }
    }

    public class IfcRepresentationItem : P21Instance { }
    public class IfcGeometricRepresentationItem : IfcRepresentationItem { }
    public class IfcPoint : IfcGeometricRepresentationItem { }
    public class IfcCartesianPoint : IfcPoint { public List<IfcLengthMeasure> Coordinates { get; set; } = new(); }
    public class IfcDirection : IfcGeometricRepresentationItem { public List<REAL> DirectionRatios { get; set; } = new(); }
    public class IfcCurve : IfcGeometricRepresentationItem { }
    public class IfcPolyline : IfcCurve { public List<IfcCartesianPoint> Points { get; set; } = new(); }
    public class IfcPlacement : IfcGeometricRepresentationItem { public IfcCartesianPoint Location { get; set; } }
    public class IfcAxis2Placement2D : IfcPlacement { public IfcDirection RefDirection { get; set; } }
    public class IfcAxis2Placement3D : IfcPlacement
    {
        public IfcDirection Axis { get; set; }
        public IfcDirection RefDirection { get; set; }
    }
    public class IfcSolidModel : IfcGeometricRepresentationItem { }
    public class IfcSweptAreaSolid : IfcSolidModel
    {
        public IfcProfileDef SweptArea { get; set; }
        public IfcAxis2Placement3D Position { get; set; }
    }
    public class IfcExtrudedAreaSolid : IfcSweptAreaSolid
    {
        public IfcDirection ExtrudedDirection { get; set; }
        public IfcPositiveLengthMeasure Depth { get; set; }
    }

    public class IfcProfileDef : P21Instance
    {
        public IfcProfileTypeEnum? ProfileType { get; set; }
        public IfcLabel ProfileName { get; set; }
    }
    public class IfcParameterizedProfileDef : IfcProfileDef { public IfcAxis2Placement2D Position { get; set; } }
    public class IfcIShapeProfileDef : IfcParameterizedProfileDef
    {
        public IfcPositiveLengthMeasure OverallWidth { get; set; }
        public IfcPositiveLengthMeasure OverallDepth { get; set; }
        public IfcPositiveLengthMeasure WebThickness { get; set; }
        public IfcPositiveLengthMeasure FlangeThickness { get; set; }
        public IfcPositiveLengthMeasure FilletRadius { get; set; }
    }
    public class IfcRectangleProfileDef : IfcParameterizedProfileDef
    {
        public IfcPositiveLengthMeasure XDim { get; set; }
        public IfcPositiveLengthMeasure YDim { get; set; }
    }
    public class IfcCircleProfileDef : IfcParameterizedProfileDef { public IfcPositiveLengthMeasure Radius { get; set; } }

    // Representations and contexts.
    public class IfcRepresentationContext : P21Instance
    {
        public IfcLabel ContextIdentifier { get; set; }
        public IfcLabel ContextType { get; set; }
    }
    public class IfcGeometricRepresentationContext : IfcRepresentationContext
    {
        public IfcDimensionCount CoordinateSpaceDimension { get; set; }
        public REAL Precision { get; set; }
        public IfcAxis2Placement WorldCoordinateSystem { get; set; } = new();
        public IfcDirection TrueNorth { get; set; }
    }
    public class IfcRepresentation : P21Instance
    {
        public IfcRepresentationContext ContextOfItems { get; set; }
        public IfcLabel RepresentationIdentifier { get; set; }
        public IfcLabel RepresentationType { get; set; }
        public List<IfcRepresentationItem> Items { get; set; } = new();
    }
    public class IfcShapeModel : IfcRepresentation { }
    public class IfcShapeRepresentation : IfcShapeModel { }
    public class IfcProductRepresentation : P21Instance
    {
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
        public List<IfcRepresentation> Representations { get; set; } = new();
    }
    public class IfcProductDefinitionShape : IfcProductRepresentation { }
    public class IfcRepresentationMap : P21Instance
    {
        public IfcAxis2Placement MappingOrigin { get; set; } = new();
        public IfcRepresentation MappedRepresentation { get; set; }
    }
    /// <summary>
    /// This stub has no ProductDefinitional flag, which the IFC 2x3 IfcShapeAspect carries between
    /// Description and PartOfProductDefinitionShape.
    /// </summary>
    public class IfcShapeAspect : P21Instance
    {
        public List<IfcShapeModel> ShapeRepresentations { get; set; } = new();
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
        public IfcProductDefinitionShape PartOfProductDefinitionShape { get; set; }
    }

    // Units and measures.
    public class IfcDimensionalExponents : P21Instance
    {
        public INTEGER LengthExponent { get; set; }
        public INTEGER MassExponent { get; set; }
        public INTEGER TimeExponent { get; set; }
        public INTEGER ElectricCurrentExponent { get; set; }
        public INTEGER ThermodynamicTemperatureExponent { get; set; }
        public INTEGER AmountOfSubstanceExponent { get; set; }
        public INTEGER LuminousIntensityExponent { get; set; }
    }
    public class IfcNamedUnit : P21Instance
    {
        public IfcDimensionalExponents Dimensions { get; set; }
        public IfcUnitEnum? UnitType { get; set; }
    }
    public class IfcSIUnit : IfcNamedUnit
    {
        public IfcSIPrefix? Prefix { get; set; }
        public IfcSIUnitName? Name { get; set; }
    }
    public class IfcConversionBasedUnit : IfcNamedUnit
    {
        public IfcLabel Name { get; set; }
        public IfcMeasureWithUnit ConversionFactor { get; set; }
    }
    public class IfcContextDependentUnit : IfcNamedUnit { public IfcLabel Name { get; set; } }
    public class IfcDerivedUnitElement : P21Instance
    {
        public IfcNamedUnit Unit { get; set; }
        public INTEGER Exponent { get; set; }
    }
    public class IfcDerivedUnit : P21Instance
    {
        public List<IfcDerivedUnitElement> Elements { get; set; } = new();
        public IfcDerivedUnitEnum? UnitType { get; set; }
        public IfcLabel UserDefinedType { get; set; }
    }
    public class IfcUnitAssignment : P21Instance { public List<IfcUnit> Units { get; set; } = new(); }
    public class IfcMeasureWithUnit : P21Instance
    {
        public IfcValue ValueComponent { get; set; } = new();
        public IfcUnit UnitComponent { get; set; } = new();
    }

    // Actors and dates.
    public class IfcActorRole : P21Instance
    {
        public IfcRoleEnum? Role { get; set; }
        public IfcLabel UserDefinedRole { get; set; }
        public IfcText Description { get; set; }
    }
    /// <summary>
    /// This stub has no Addresses attribute, which the IFC 2x3 IfcPerson carries after Roles, so a
    /// person built here holds only an identifier, names, titles and roles.
    /// </summary>
    public class IfcPerson : P21Instance
    {
        public IfcIdentifier Id { get; set; }
        public IfcLabel FamilyName { get; set; }
        public IfcLabel GivenName { get; set; }
        public List<IfcLabel> MiddleNames { get; set; } = new();
        public List<IfcLabel> PrefixTitles { get; set; } = new();
        public List<IfcLabel> SuffixTitles { get; set; } = new();
        public List<IfcActorRole> Roles { get; set; } = new();
    }
    /// <summary>
    /// As with IfcPerson above, this stub has no Addresses attribute, which the IFC 2x3
    /// IfcOrganization carries after Roles.
    /// </summary>
    public class IfcOrganization : P21Instance
    {
        public IfcIdentifier Id { get; set; }
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
        public List<IfcActorRole> Roles { get; set; } = new();
    }
    public class IfcPersonAndOrganization : P21Instance
    {
        public IfcPerson ThePerson { get; set; }
        public IfcOrganization TheOrganization { get; set; }
        public List<IfcActorRole> Roles { get; set; } = new();
    }
    public class IfcCalendarDate : P21Instance
    {
        public IfcDayInMonthNumber DayComponent { get; set; }
        public IfcMonthInYearNumber MonthComponent { get; set; }
        public IfcYearNumber YearComponent { get; set; }
    }
    /// <summary>
    /// This stub has no Zone and no DaylightSavingOffset, which the IFC 2x3 IfcLocalTime carries
    /// after SecondComponent, so a time built here has no time-zone information.
    /// </summary>
    public class IfcLocalTime : P21Instance
    {
        public IfcHourInDay HourComponent { get; set; }
        public IfcMinuteInHour MinuteComponent { get; set; }
        public IfcSecondInMinute SecondComponent { get; set; }
    }
    public class IfcDateAndTime : P21Instance
    {
        public IfcCalendarDate DateComponent { get; set; }
        public IfcLocalTime TimeComponent { get; set; }
    }

    // Materials, classifications, documents and libraries.
    public class IfcMaterial : P21Instance { public IfcLabel Name { get; set; } }
    public class IfcMaterialList : P21Instance { public List<IfcMaterial> Materials { get; set; } = new(); }
    /// <summary>
    /// This stub has no IsVentilated attribute, which the IFC 2x3 IfcMaterialLayer carries after
    /// LayerThickness, so a layer built here is described only by its material and thickness.
    /// </summary>
    public class IfcMaterialLayer : P21Instance
    {
        public IfcMaterial Material { get; set; }
        public IfcPositiveLengthMeasure LayerThickness { get; set; }
    }
    public class IfcMaterialLayerSet : P21Instance
    {
        public List<IfcMaterialLayer> MaterialLayers { get; set; } = new();
        public IfcLabel LayerSetName { get; set; }
    }
    public class IfcMaterialLayerSetUsage : P21Instance
    {
        public IfcMaterialLayerSet ForLayerSet { get; set; }
        public IfcLayerSetDirectionEnum? LayerSetDirection { get; set; }
        public IfcDirectionSenseEnum? DirectionSense { get; set; }
        public IfcLengthMeasure OffsetFromReferenceLine { get; set; }
    }
    public class IfcClassification : P21Instance
    {
        public IfcLabel Source { get; set; }
        public IfcLabel Edition { get; set; }
        public IfcCalendarDate EditionDate { get; set; }
        public IfcLabel Name { get; set; }
    }
    public class IfcClassificationNotationFacet : P21Instance { public IfcLabel NotationValue { get; set; } }
    public class IfcClassificationNotation : P21Instance { public List<IfcClassificationNotationFacet> NotationFacets { get; set; } = new(); }
    public class IfcExternalReference : P21Instance
    {
        public IfcLabel Location { get; set; }
        public IfcIdentifier ItemReference { get; set; }
        public IfcLabel Name { get; set; }
    }
    public class IfcClassificationReference : IfcExternalReference { public IfcClassification ReferencedSource { get; set; } }
    public class IfcDocumentReference : IfcExternalReference { }
    public class IfcLibraryReference : IfcExternalReference { }
    /// <summary>
    /// This stub has fewer attributes than the IFC 2x3 IfcDocumentInformation. That class also
    /// carries Purpose, IntendedUse and Scope before Revision, and Editors, LastRevisionTime,
    /// ElectronicFormat, ValidFrom, ValidUntil, Confidentiality and Status after DocumentOwner.
    /// </summary>
    public class IfcDocumentInformation : P21Instance
    {
        public IfcIdentifier DocumentId { get; set; }
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
        public List<IfcDocumentReference> DocumentReferences { get; set; } = new();
        public IfcLabel Revision { get; set; }
        public IfcActorSelect DocumentOwner { get; set; } = new();
        public IfcDateAndTime CreationTime { get; set; }
    }
    public class IfcLibraryInformation : P21Instance
    {
        public IfcLabel Name { get; set; }
        public IfcLabel Version { get; set; }
        public IfcOrganization Publisher { get; set; }
        public IfcCalendarDate VersionDate { get; set; }
        public List<IfcLibraryReference> LibraryReference { get; set; } = new();
    }

    // Applied values, approvals and constraints.
    public class IfcAppliedValue : P21Instance
    {
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
        public IfcAppliedValueSelect AppliedValue { get; set; } = new();
        public IfcMeasureWithUnit UnitBasis { get; set; }
        public IfcDateTimeSelect ApplicableDate { get; set; } = new();
        public IfcDateTimeSelect FixedUntilDate { get; set; } = new();
    }
    public class IfcCostValue : IfcAppliedValue
    {
        public IfcLabel CostType { get; set; }
        public IfcText Condition { get; set; }
    }
    public class IfcApproval : P21Instance
    {
        public IfcText Description { get; set; }
        public IfcDateTimeSelect ApprovalDateTime { get; set; } = new();
        public IfcLabel ApprovalStatus { get; set; }
        public IfcLabel ApprovalLevel { get; set; }
        public IfcText ApprovalQualifier { get; set; }
        public IfcLabel Name { get; set; }
        public IfcIdentifier Identifier { get; set; }
    }
    public class IfcConstraint : P21Instance
    {
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
        public IfcConstraintEnum? ConstraintGrade { get; set; }
        public IfcLabel ConstraintSource { get; set; }
        public IfcActorSelect CreatingActor { get; set; } = new();
        public IfcDateTimeSelect CreationTime { get; set; } = new();
        public IfcLabel UserDefinedGrade { get; set; }
    }
    public class IfcObjective : IfcConstraint
    {
        public IfcObjectiveEnum? ObjectiveQualifier { get; set; }
        public IfcLabel UserDefinedQualifier { get; set; }
    }
    public class IfcMetric : IfcConstraint
    {
        public IfcBenchmarkEnum? Benchmark { get; set; }
        public IfcLabel ValueSource { get; set; }
        public IfcMetricValueSelect DataValue { get; set; } = new();
    }

    // Connection geometry and boundary conditions.
    public class IfcConnectionGeometry : P21Instance { }
    public class IfcConnectionPointGeometry : IfcConnectionGeometry
    {
        public IfcPointOrVertexPoint PointOnRelatingElement { get; set; } = new();
        public IfcPointOrVertexPoint PointOnRelatedElement { get; set; } = new();
    }
    public class IfcConnectionPointEccentricity : IfcConnectionPointGeometry
    {
        public IfcLengthMeasure EccentricityInX { get; set; }
        public IfcLengthMeasure EccentricityInY { get; set; }
        public IfcLengthMeasure EccentricityInZ { get; set; }
    }
    public class IfcConnectionCurveGeometry : IfcConnectionGeometry
    {
        public IfcCurveOrEdgeCurve CurveOnRelatingElement { get; set; } = new();
        public IfcCurveOrEdgeCurve CurveOnRelatedElement { get; set; } = new();
    }
    public class IfcConnectionSurfaceGeometry : IfcConnectionGeometry
    {
        public IfcSurfaceOrFaceSurface SurfaceOnRelatingElement { get; set; } = new();
        public IfcSurfaceOrFaceSurface SurfaceOnRelatedElement { get; set; } = new();
    }
    public class IfcBoundaryCondition : P21Instance { public IfcLabel Name { get; set; } }
    public class IfcBoundaryNodeCondition : IfcBoundaryCondition
    {
        public IfcLinearStiffnessMeasure LinearStiffnessX { get; set; }
        public IfcLinearStiffnessMeasure LinearStiffnessY { get; set; }
        public IfcLinearStiffnessMeasure LinearStiffnessZ { get; set; }
        public IfcRotationalStiffnessMeasure RotationalStiffnessX { get; set; }
        public IfcRotationalStiffnessMeasure RotationalStiffnessY { get; set; }
        public IfcRotationalStiffnessMeasure RotationalStiffnessZ { get; set; }
    }
    public class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition { public IfcWarpingMomentMeasure WarpingStiffness { get; set; } }
    public class IfcBoundaryEdgeCondition : IfcBoundaryCondition
    {
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthX { get; set; }
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthY { get; set; }
        public IfcModulusOfLinearSubgradeReactionMeasure LinearStiffnessByLengthZ { get; set; }
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthX { get; set; }
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthY { get; set; }
        public IfcModulusOfRotationalSubgradeReactionMeasure RotationalStiffnessByLengthZ { get; set; }
    }
    public class IfcBoundaryFaceCondition : IfcBoundaryCondition
    {
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaX { get; set; }
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaY { get; set; }
        public IfcModulusOfSubgradeReactionMeasure LinearStiffnessByAreaZ { get; set; }
    }
    public class IfcStructuralConnectionCondition : P21Instance { public IfcLabel Name { get; set; } }
    public class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition
    {
        public IfcLengthMeasure SlippageX { get; set; }
        public IfcLengthMeasure SlippageY { get; set; }
        public IfcLengthMeasure SlippageZ { get; set; }
    }
    public class IfcFailureConnectionCondition : IfcStructuralConnectionCondition
    {
        public IfcForceMeasure TensionFailureX { get; set; }
        public IfcForceMeasure TensionFailureY { get; set; }
        public IfcForceMeasure TensionFailureZ { get; set; }
        public IfcForceMeasure CompressionFailureX { get; set; }
        public IfcForceMeasure CompressionFailureY { get; set; }
        public IfcForceMeasure CompressionFailureZ { get; set; }
    }

    // Structural loads.
    public class IfcStructuralLoad : P21Instance { public IfcLabel Name { get; set; } }
    public class IfcStructuralLoadStatic : IfcStructuralLoad { }
    public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
    {
        public IfcForceMeasure ForceX { get; set; }
        public IfcForceMeasure ForceY { get; set; }
        public IfcForceMeasure ForceZ { get; set; }
        public IfcTorqueMeasure MomentX { get; set; }
        public IfcTorqueMeasure MomentY { get; set; }
        public IfcTorqueMeasure MomentZ { get; set; }
    }
    public class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce { public IfcWarpingMomentMeasure WarpingMoment { get; set; } }
    public class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
    {
        public IfcLinearForceMeasure LinearForceX { get; set; }
        public IfcLinearForceMeasure LinearForceY { get; set; }
        public IfcLinearForceMeasure LinearForceZ { get; set; }
        public IfcLinearMomentMeasure LinearMomentX { get; set; }
        public IfcLinearMomentMeasure LinearMomentY { get; set; }
        public IfcLinearMomentMeasure LinearMomentZ { get; set; }
    }
    public class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
    {
        public IfcPlanarForceMeasure PlanarForceX { get; set; }
        public IfcPlanarForceMeasure PlanarForceY { get; set; }
        public IfcPlanarForceMeasure PlanarForceZ { get; set; }
    }
    public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
    {
        public IfcLengthMeasure DisplacementX { get; set; }
        public IfcLengthMeasure DisplacementY { get; set; }
        public IfcLengthMeasure DisplacementZ { get; set; }
        public IfcPlaneAngleMeasure RotationalDisplacementRX { get; set; }
        public IfcPlaneAngleMeasure RotationalDisplacementRY { get; set; }
        public IfcPlaneAngleMeasure RotationalDisplacementRZ { get; set; }
    }
    public class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement { public IfcCurvatureMeasure Distortion { get; set; } }
    public class IfcStructuralLoadTemperature : IfcStructuralLoadStatic
    {
        public IfcThermodynamicTemperatureMeasure DeltaT_Constant { get; set; }
        public IfcThermodynamicTemperatureMeasure DeltaT_Y { get; set; }
        public IfcThermodynamicTemperatureMeasure DeltaT_Z { get; set; }
    }

    // Properties and quantities.
    public class IfcProperty : P21Instance
    {
        public IfcIdentifier Name { get; set; }
        public IfcText Description { get; set; }
    }
    public class IfcComplexProperty : IfcProperty
    {
        public IfcIdentifier UsageName { get; set; }
        public List<IfcProperty> HasProperties { get; set; } = new();
    }
    public class IfcSimpleProperty : IfcProperty { }
    public class IfcPropertySingleValue : IfcSimpleProperty
    {
        public IfcValue NominalValue { get; set; } = new();
        public IfcUnit Unit { get; set; } = new();
    }
    public class IfcPropertyEnumeratedValue : IfcSimpleProperty
    {
        public List<IfcValue> EnumerationValues { get; set; } = new();
        public IfcPropertyEnumeration EnumerationReference { get; set; }
    }
    public class IfcPropertyBoundedValue : IfcSimpleProperty
    {
        public IfcValue UpperBoundValue { get; set; } = new();
        public IfcValue LowerBoundValue { get; set; } = new();
        public IfcUnit Unit { get; set; } = new();
    }
    public class IfcPropertyTableValue : IfcSimpleProperty
    {
        public List<IfcValue> DefiningValues { get; set; } = new();
        public List<IfcValue> DefinedValues { get; set; } = new();
        public IfcText Expression { get; set; }
        public IfcUnit DefiningUnit { get; set; } = new();
        public IfcUnit DefinedUnit { get; set; } = new();
    }
    public class IfcPropertyReferenceValue : IfcSimpleProperty
    {
        public IfcLabel UsageName { get; set; }
        public IfcObjectReferenceSelect PropertyReference { get; set; } = new();
    }
    public class IfcPropertyListValue : IfcSimpleProperty
    {
        public List<IfcValue> ListValues { get; set; } = new();
        public IfcUnit Unit { get; set; } = new();
    }
    public class IfcPropertyEnumeration : P21Instance
    {
        public IfcLabel Name { get; set; }
        public List<IfcValue> EnumerationValues { get; set; } = new();
        public IfcUnit Unit { get; set; } = new();
    }
    public class IfcPhysicalQuantity : P21Instance
    {
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
    }
    public class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity { public IfcNamedUnit Unit { get; set; } }
    public class IfcQuantityLength : IfcPhysicalSimpleQuantity { public IfcLengthMeasure LengthValue { get; set; } }
    public class IfcQuantityArea : IfcPhysicalSimpleQuantity { public IfcAreaMeasure AreaValue { get; set; } }
    public class IfcQuantityVolume : IfcPhysicalSimpleQuantity { public IfcVolumeMeasure VolumeValue { get; set; } }
    public class IfcQuantityCount : IfcPhysicalSimpleQuantity { public IfcCountMeasure CountValue { get; set; } }
    public class IfcQuantityWeight : IfcPhysicalSimpleQuantity { public IfcMassMeasure WeightValue { get; set; } }
    public class IfcQuantityTime : IfcPhysicalSimpleQuantity { public IfcTimeMeasure TimeValue { get; set; } }
    public class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
    {
        public List<IfcPhysicalQuantity> HasQuantities { get; set; } = new();
        public IfcLabel Discrimination { get; set; }
        public IfcLabel Quality { get; set; }
        public IfcLabel Usage { get; set; }
    }

    // Profile properties.
    public class IfcProfileProperties : P21Instance
    {
        public IfcLabel ProfileName { get; set; }
        public IfcProfileDef ProfileDefinition { get; set; }
    }
    public class IfcGeneralProfileProperties : IfcProfileProperties
    {
        public IfcMassPerLengthMeasure PhysicalWeight { get; set; }
        public IfcPositiveLengthMeasure Perimeter { get; set; }
        public IfcPositiveLengthMeasure MinimumPlateThickness { get; set; }
        public IfcPositiveLengthMeasure MaximumPlateThickness { get; set; }
        public IfcAreaMeasure CrossSectionArea { get; set; }
    }
    public class IfcStructuralProfileProperties : IfcGeneralProfileProperties
    {
        public IfcMomentOfInertiaMeasure TorsionalConstantX { get; set; }
        public IfcMomentOfInertiaMeasure MomentOfInertiaYZ { get; set; }
        public IfcMomentOfInertiaMeasure MomentOfInertiaY { get; set; }
        public IfcMomentOfInertiaMeasure MomentOfInertiaZ { get; set; }
        public IfcWarpingConstantMeasure WarpingConstant { get; set; }
        public IfcLengthMeasure ShearCentreZ { get; set; }
        public IfcLengthMeasure ShearCentreY { get; set; }
        public IfcAreaMeasure ShearDeformationAreaZ { get; set; }
        public IfcAreaMeasure ShearDeformationAreaY { get; set; }
        public IfcSectionModulusMeasure MaximumSectionModulusY { get; set; }
        public IfcSectionModulusMeasure MinimumSectionModulusY { get; set; }
        public IfcSectionModulusMeasure MaximumSectionModulusZ { get; set; }
        public IfcSectionModulusMeasure MinimumSectionModulusZ { get; set; }
        public IfcSectionModulusMeasure TorsionalSectionModulus { get; set; }
        public IfcLengthMeasure CentreOfGravityInX { get; set; }
        public IfcLengthMeasure CentreOfGravityInY { get; set; }
    }
    public class IfcStructuralSteelProfileProperties : IfcStructuralProfileProperties
    {
        public IfcAreaMeasure ShearAreaZ { get; set; }
        public IfcAreaMeasure ShearAreaY { get; set; }
        public IfcPositiveRatioMeasure PlasticShapeFactorY { get; set; }
        public IfcPositiveRatioMeasure PlasticShapeFactorZ { get; set; }
    }
    public class IfcRibPlateProfileProperties : IfcProfileProperties
    {
        public IfcPositiveLengthMeasure Thickness { get; set; }
        public IfcPositiveLengthMeasure RibHeight { get; set; }
        public IfcPositiveLengthMeasure RibWidth { get; set; }
        public IfcPositiveLengthMeasure RibSpacing { get; set; }
        public IfcRibPlateDirectionEnum? Direction { get; set; }
    }

    // Presentation: predefined items and surface styles.
    public class IfcPreDefinedItem : P21Instance { public IfcLabel Name { get; set; } }
    public class IfcPreDefinedTextFont : IfcPreDefinedItem { }
    public class IfcDraughtingPreDefinedTextFont : IfcPreDefinedTextFont { }
    public class IfcTextStyleFontModel : IfcPreDefinedTextFont
    {
        public List<IfcTextFontName> FontFamily { get; set; } = new();
        public IfcFontStyle FontStyle { get; set; }
        public IfcFontVariant FontVariant { get; set; }
        public IfcFontWeight FontWeight { get; set; }
        public IfcSizeSelect FontSize { get; set; } = new();
    }
    public class IfcPreDefinedColour : IfcPreDefinedItem { }
    public class IfcDraughtingPreDefinedColour : IfcPreDefinedColour { }
    public class IfcPreDefinedSymbol : IfcPreDefinedItem { }
    public class IfcColourSpecification : P21Instance { public IfcLabel Name { get; set; } }
    public class IfcColourRgb : IfcColourSpecification
    {
        public IfcNormalisedRatioMeasure Red { get; set; }
        public IfcNormalisedRatioMeasure Green { get; set; }
        public IfcNormalisedRatioMeasure Blue { get; set; }
    }
    public class IfcSurfaceStyleShading : P21Instance { public IfcColourRgb SurfaceColour { get; set; } }
    public class IfcSurfaceStyleRendering : IfcSurfaceStyleShading
    {
        public IfcNormalisedRatioMeasure Transparency { get; set; }
        public IfcColourOrFactor DiffuseColour { get; set; } = new();
        public IfcColourOrFactor TransmissionColour { get; set; } = new();
        public IfcColourOrFactor DiffuseTransmissionColour { get; set; } = new();
        public IfcColourOrFactor ReflectionColour { get; set; } = new();
        public IfcColourOrFactor SpecularColour { get; set; } = new();
        public IfcSpecularHighlightSelect SpecularHighlight { get; set; } = new();
        public IfcReflectanceMethodEnum? ReflectanceMethod { get; set; }
    }
}
