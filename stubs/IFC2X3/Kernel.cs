// Stand-in for the steel model's early-binding IFC 2x3 schema classes: the rooted entities
// (objects, products, elements, structural items, relationships, property definitions) with the
// schema's inheritance and only the attributes that the converters read.
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// The schema gives IfcRoot a required GlobalId and an OwnerHistory, but this stub has no
    /// OwnerHistory and leaves GlobalId, like every attribute in this file, null until it is set.
    /// </summary>
    public abstract class IfcRoot : P21Instance
    {
        public IfcGloballyUniqueId GlobalId { get; set; }
        public IfcLabel Name { get; set; }
        public IfcText Description { get; set; }
    }

    public abstract class IfcObjectDefinition : IfcRoot { }
    public abstract class IfcObject : IfcObjectDefinition { public IfcLabel ObjectType { get; set; } }
    public class IfcTypeObject : IfcObjectDefinition
    {
        public IfcLabel ApplicableOccurrence { get; set; }
        public List<IfcPropertySetDefinition> HasPropertySets { get; set; } = new();
    }
    public class IfcTypeProduct : IfcTypeObject
    {
        public List<IfcRepresentationMap> RepresentationMaps { get; set; } = new();
        public IfcLabel Tag { get; set; }
    }

    public class IfcActor : IfcObject { public IfcActorSelect TheActor { get; set; } = new(); }
    public class IfcOccupant : IfcActor { public IfcOccupantTypeEnum? PredefinedType { get; set; } }
    public class IfcControl : IfcObject { }
    public class IfcScheduleTimeControl : IfcControl
    {
        public IfcDateTimeSelect ActualStart { get; set; } = new();
        public IfcDateTimeSelect EarlyStart { get; set; } = new();
        public IfcDateTimeSelect LateStart { get; set; } = new();
        public IfcDateTimeSelect ScheduleStart { get; set; } = new();
        public IfcDateTimeSelect ActualFinish { get; set; } = new();
        public IfcDateTimeSelect EarlyFinish { get; set; } = new();
        public IfcDateTimeSelect LateFinish { get; set; } = new();
        public IfcDateTimeSelect ScheduleFinish { get; set; } = new();
        public IfcTimeMeasure ScheduleDuration { get; set; }
        public IfcTimeMeasure ActualDuration { get; set; }
        public IfcTimeMeasure RemainingTime { get; set; }
        public IfcTimeMeasure FreeFloat { get; set; }
        public IfcTimeMeasure TotalFloat { get; set; }
        public IfcBoolean IsCritical { get; set; }
        public IfcDateTimeSelect StatusTime { get; set; } = new();
        public IfcTimeMeasure StartFloat { get; set; }
        public IfcTimeMeasure FinishFloat { get; set; }
        public IfcPositiveRatioMeasure Completion { get; set; }
    }
    public class IfcGroup : IfcObject { }
    public class IfcCondition : IfcGroup { }
    public class IfcProcess : IfcObject { }
    public class IfcResource : IfcObject { }
    public class IfcProject : IfcObject
    {
        public IfcLabel LongName { get; set; }
        public IfcLabel Phase { get; set; }
        public List<IfcRepresentationContext> RepresentationContexts { get; set; } = new();
        public IfcUnitAssignment UnitsInContext { get; set; }
    }

    /// <summary>
    /// The IFC 2x3 schema declares IfcProduct abstract, and also IfcElement, IfcBuildingElement and
    /// IfcSpatialStructureElement, but these stub classes are concrete and can be created directly.
    /// </summary>
    public class IfcProduct : IfcObject
    {
        public IfcObjectPlacement ObjectPlacement { get; set; }
        public IfcProductRepresentation Representation { get; set; }
    }
    public class IfcAnnotation : IfcProduct { }
    public class IfcPort : IfcProduct { }
    public class IfcDistributionPort : IfcPort { public IfcFlowDirectionEnum? FlowDirection { get; set; } }
    public class IfcSpatialStructureElement : IfcProduct { }
    public class IfcSite : IfcSpatialStructureElement { }
    public class IfcBuilding : IfcSpatialStructureElement { }
    public class IfcBuildingStorey : IfcSpatialStructureElement { }
    public class IfcSpace : IfcSpatialStructureElement { }

    public class IfcElement : IfcProduct { public IfcIdentifier Tag { get; set; } }
    public class IfcBuildingElement : IfcElement { }
    public class IfcBeam : IfcBuildingElement { }
    public class IfcColumn : IfcBuildingElement { }
    public class IfcMember : IfcBuildingElement { }
    public class IfcPlate : IfcBuildingElement { }
    public class IfcCurtainWall : IfcBuildingElement { }
    public class IfcBuildingElementProxy : IfcBuildingElement { public IfcElementCompositionEnum? CompositionType { get; set; } }
    public class IfcCovering : IfcBuildingElement { public IfcCoveringTypeEnum? PredefinedType { get; set; } }
    public class IfcDoor : IfcBuildingElement
    {
        public IfcPositiveLengthMeasure OverallHeight { get; set; }
        public IfcPositiveLengthMeasure OverallWidth { get; set; }
    }
    public class IfcWindow : IfcBuildingElement
    {
        public IfcPositiveLengthMeasure OverallHeight { get; set; }
        public IfcPositiveLengthMeasure OverallWidth { get; set; }
    }
    public class IfcRailing : IfcBuildingElement { public IfcRailingTypeEnum? PredefinedType { get; set; } }
    public class IfcRamp : IfcBuildingElement { public IfcRampTypeEnum? ShapeType { get; set; } }
    public class IfcRampFlight : IfcBuildingElement { }
    public class IfcWall : IfcBuildingElement { }
    public class IfcWallStandardCase : IfcWall { }
    public class IfcSlab : IfcBuildingElement { public IfcSlabTypeEnum? PredefinedType { get; set; } }
    public class IfcStairFlight : IfcBuildingElement
    {
        public IfcInteger NumberOfRiser { get; set; }
        public IfcInteger NumberOfTreads { get; set; }
        public IfcPositiveLengthMeasure RiserHeight { get; set; }
        public IfcPositiveLengthMeasure TreadLength { get; set; }
    }
    /// <summary>
    /// The schema requires ShapeType on IfcStair, IfcRoof and IfcRamp, but this stub types it as a
    /// nullable enum that stays null unless set.
    /// </summary>
    public class IfcStair : IfcBuildingElement { public IfcStairTypeEnum? ShapeType { get; set; } }
    public class IfcRoof : IfcBuildingElement { public IfcRoofTypeEnum? ShapeType { get; set; } }
    public class IfcPile : IfcBuildingElement
    {
        public IfcPileTypeEnum? PredefinedType { get; set; }
        public IfcPileConstructionEnum? ConstructionType { get; set; }
    }
    public class IfcFooting : IfcBuildingElement { public IfcFootingTypeEnum? PredefinedType { get; set; } }
    /// <summary>
    /// The schema declares IfcBuildingElementComponent, IfcReinforcingElement and
    /// IfcElementComponent abstract, but this stub lets each of them be created directly.
    /// </summary>
    public class IfcBuildingElementComponent : IfcBuildingElement { }
    public class IfcBuildingElementPart : IfcBuildingElementComponent { }
    public class IfcReinforcingElement : IfcBuildingElementComponent { public IfcLabel SteelGrade { get; set; } }
    public class IfcReinforcingBar : IfcReinforcingElement
    {
        public IfcPositiveLengthMeasure NominalDiameter { get; set; }
        public IfcAreaMeasure CrossSectionArea { get; set; }
        public IfcPositiveLengthMeasure BarLength { get; set; }
        public IfcReinforcingBarRoleEnum? BarRole { get; set; }
        public IfcReinforcingBarSurfaceEnum? BarSurface { get; set; }
    }
    public class IfcReinforcingMesh : IfcReinforcingElement
    {
        public IfcPositiveLengthMeasure MeshLength { get; set; }
        public IfcPositiveLengthMeasure MeshWidth { get; set; }
        public IfcPositiveLengthMeasure LongitudinalBarNominalDiameter { get; set; }
        public IfcPositiveLengthMeasure TransverseBarNominalDiameter { get; set; }
        public IfcAreaMeasure LongitudinalBarCrossSectionArea { get; set; }
        public IfcAreaMeasure TransverseBarCrossSectionArea { get; set; }
        public IfcPositiveLengthMeasure LongitudinalBarSpacing { get; set; }
        public IfcPositiveLengthMeasure TransverseBarSpacing { get; set; }
    }
    public class IfcTendon : IfcReinforcingElement
    {
        public IfcTendonTypeEnum? PredefinedType { get; set; }
        public IfcPositiveLengthMeasure NominalDiameter { get; set; }
        public IfcAreaMeasure CrossSectionArea { get; set; }
        public IfcForceMeasure TensionForce { get; set; }
        public IfcPressureMeasure PreStress { get; set; }
        public IfcNormalisedRatioMeasure FrictionCoefficient { get; set; }
        public IfcPositiveLengthMeasure AnchorageSlip { get; set; }
        public IfcPositiveLengthMeasure MinCurvatureRadius { get; set; }
    }
    public class IfcTendonAnchor : IfcReinforcingElement { }

    public class IfcFurnishingElement : IfcElement { }
    public class IfcElectricalElement : IfcElement { }
    public class IfcTransportElement : IfcElement
    {
        public IfcTransportElementTypeEnum? OperationType { get; set; }
        public IfcMassMeasure CapacityByWeight { get; set; }
        public IfcCountMeasure CapacityByNumber { get; set; }
    }
    public class IfcEquipmentElement : IfcElement { }
    public class IfcVirtualElement : IfcElement { }
    public class IfcElementAssembly : IfcElement
    {
        public IfcAssemblyPlaceEnum? AssemblyPlace { get; set; }
        public IfcElementAssemblyTypeEnum? PredefinedType { get; set; }
    }
    public class IfcElementComponent : IfcElement { }
    public class IfcFastener : IfcElementComponent { }
    public class IfcMechanicalFastener : IfcFastener
    {
        public IfcPositiveLengthMeasure NominalDiameter { get; set; }
        public IfcPositiveLengthMeasure NominalLength { get; set; }
    }
    public class IfcDiscreteAccessory : IfcElementComponent { }
    public class IfcDistributionElement : IfcElement { }
    public class IfcDistributionFlowElement : IfcDistributionElement { }
    public class IfcDistributionControlElement : IfcDistributionElement { public IfcIdentifier ControlElementId { get; set; } }
    public class IfcFlowFitting : IfcDistributionFlowElement { }
    public class IfcFlowSegment : IfcDistributionFlowElement { }
    public class IfcFlowController : IfcDistributionFlowElement { }
    public class IfcFlowTerminal : IfcDistributionFlowElement { }
    public class IfcFlowMovingDevice : IfcDistributionFlowElement { }
    public class IfcEnergyConversionDevice : IfcDistributionFlowElement { }
    public class IfcFlowStorageDevice : IfcDistributionFlowElement { }
    public class IfcFlowTreatmentDevice : IfcDistributionFlowElement { }
    public class IfcDistributionChamberElement : IfcDistributionFlowElement { }
    /// <summary>
    /// The schema declares IfcFeatureElement, IfcFeatureElementAddition and
    /// IfcFeatureElementSubtraction abstract, but these stub classes are concrete.
    /// </summary>
    public class IfcFeatureElement : IfcElement { }
    public class IfcFeatureElementAddition : IfcFeatureElement { }
    public class IfcProjectionElement : IfcFeatureElementAddition { }
    public class IfcFeatureElementSubtraction : IfcFeatureElement { }
    public class IfcOpeningElement : IfcFeatureElementSubtraction { }
    public class IfcEdgeFeature : IfcFeatureElementSubtraction { public IfcPositiveLengthMeasure FeatureLength { get; set; } }
    public class IfcRoundedEdgeFeature : IfcEdgeFeature { public IfcPositiveLengthMeasure Radius { get; set; } }
    public class IfcChamferEdgeFeature : IfcEdgeFeature
    {
        public IfcPositiveLengthMeasure Width { get; set; }
        public IfcPositiveLengthMeasure Height { get; set; }
    }

    /// <summary>
    /// The schema declares IfcStructuralItem, IfcStructuralMember, IfcStructuralConnection,
    /// IfcStructuralActivity, IfcStructuralAction and IfcStructuralReaction abstract, but this stub
    /// makes all of them concrete.
    /// </summary>
    public class IfcStructuralItem : IfcProduct { }
    public class IfcStructuralMember : IfcStructuralItem { }
    public class IfcStructuralCurveMember : IfcStructuralMember { public IfcStructuralCurveTypeEnum? PredefinedType { get; set; } }
    public class IfcStructuralCurveMemberVarying : IfcStructuralCurveMember { }
    public class IfcStructuralSurfaceMember : IfcStructuralMember
    {
        public IfcStructuralSurfaceTypeEnum? PredefinedType { get; set; }
        public IfcPositiveLengthMeasure Thickness { get; set; }
    }
    public class IfcStructuralSurfaceMemberVarying : IfcStructuralSurfaceMember
    {
        public List<IfcPositiveLengthMeasure> SubsequentThickness { get; set; } = new();
        public IfcShapeAspect VaryingThicknessLocation { get; set; }
    }
    public class IfcStructuralConnection : IfcStructuralItem { public IfcBoundaryCondition AppliedCondition { get; set; } }
    public class IfcStructuralCurveConnection : IfcStructuralConnection { }
    public class IfcStructuralPointConnection : IfcStructuralConnection { }
    public class IfcStructuralSurfaceConnection : IfcStructuralConnection { }
    public class IfcStructuralActivity : IfcProduct
    {
        public IfcStructuralLoad AppliedLoad { get; set; }
        public IfcGlobalOrLocalEnum? GlobalOrLocal { get; set; }
    }
    public class IfcStructuralAction : IfcStructuralActivity
    {
        public IfcBoolean DestabilizingLoad { get; set; }
        public IfcStructuralReaction CausedBy { get; set; }
    }
    public class IfcStructuralPointAction : IfcStructuralAction { }
    public class IfcStructuralLinearAction : IfcStructuralAction { public IfcProjectedOrTrueLengthEnum? ProjectedOrTrue { get; set; } }
    public class IfcStructuralLinearActionVarying : IfcStructuralLinearAction
    {
        public IfcShapeAspect VaryingAppliedLoadLocation { get; set; }
        public List<IfcStructuralLoad> SubsequentAppliedLoads { get; set; } = new();
    }
    public class IfcStructuralPlanarAction : IfcStructuralAction { public IfcProjectedOrTrueLengthEnum? ProjectedOrTrue { get; set; } }
    public class IfcStructuralPlanarActionVarying : IfcStructuralPlanarAction
    {
        public IfcShapeAspect VaryingAppliedLoadLocation { get; set; }
        public List<IfcStructuralLoad> SubsequentAppliedLoads { get; set; } = new();
    }
    public class IfcStructuralReaction : IfcStructuralActivity { }
    public class IfcStructuralPointReaction : IfcStructuralReaction { }

    public abstract class IfcPropertyDefinition : IfcRoot { }
    public abstract class IfcPropertySetDefinition : IfcPropertyDefinition { }
    public class IfcPropertySet : IfcPropertySetDefinition { public List<IfcProperty> HasProperties { get; set; } = new(); }
    public class IfcElementQuantity : IfcPropertySetDefinition
    {
        public IfcLabel MethodOfMeasurement { get; set; }
        public List<IfcPhysicalQuantity> Quantities { get; set; } = new();
    }

    public abstract class IfcRelationship : IfcRoot { }
    public abstract class IfcRelAssigns : IfcRelationship
    {
        /// <summary>
        /// The schema types RelatedObjects as a set of at least one member, but this stub starts
        /// the list empty and allows duplicates, as do the other relationship, property-set and
        /// quantity lists in this file.
        /// </summary>
        public List<IfcObject> RelatedObjects { get; set; } = new();
        public IfcObjectTypeEnum? RelatedObjectsType { get; set; }
    }
    public class IfcRelAssignsToProcess : IfcRelAssigns
    {
        public IfcProcess RelatingProcess { get; set; }
        public IfcMeasureWithUnit QuantityInProcess { get; set; }
    }
    public class IfcRelAssignsToProduct : IfcRelAssigns { public IfcProduct RelatingProduct { get; set; } }
    public class IfcRelAssignsToControl : IfcRelAssigns { public IfcControl RelatingControl { get; set; } }
    public class IfcRelAssignsTasks : IfcRelAssignsToControl { public IfcScheduleTimeControl TimeForTask { get; set; } }
    public class IfcRelAssignsToProjectOrder : IfcRelAssignsToControl { }
    public class IfcRelAssignsToResource : IfcRelAssigns { public IfcResource RelatingResource { get; set; } }
    public class IfcRelAssignsToActor : IfcRelAssigns
    {
        public IfcActor RelatingActor { get; set; }
        public IfcActorRole ActingRole { get; set; }
    }
    public class IfcRelOccupiesSpaces : IfcRelAssignsToActor { }
    public class IfcRelAssignsToGroup : IfcRelAssigns { public IfcGroup RelatingGroup { get; set; } }

    public abstract class IfcRelDecomposes : IfcRelationship
    {
        public IfcObjectDefinition RelatingObject { get; set; }
        public List<IfcObjectDefinition> RelatedObjects { get; set; } = new();
    }
    public class IfcRelAggregates : IfcRelDecomposes { }
    public class IfcRelNests : IfcRelDecomposes { }

    public class IfcRelAssociates : IfcRelationship { public List<IfcRoot> RelatedObjects { get; set; } = new(); }
    public class IfcRelAssociatesClassification : IfcRelAssociates { public IfcClassificationNotationSelect RelatingClassification { get; set; } = new(); }
    public class IfcRelAssociatesDocument : IfcRelAssociates { public IfcDocumentSelect RelatingDocument { get; set; } = new(); }
    public class IfcRelAssociatesLibrary : IfcRelAssociates { public IfcLibrarySelect RelatingLibrary { get; set; } = new(); }
    public class IfcRelAssociatesMaterial : IfcRelAssociates { public IfcMaterialSelect RelatingMaterial { get; set; } = new(); }
    public class IfcRelAssociatesProfileProperties : IfcRelAssociates
    {
        public IfcProfileProperties RelatingProfileProperties { get; set; }
        public IfcShapeAspect ProfileSectionLocation { get; set; }
        public IfcOrientationSelect ProfileOrientation { get; set; } = new();
    }
    public class IfcRelAssociatesAppliedValue : IfcRelAssociates { public IfcAppliedValue RelatingAppliedValue { get; set; } }
    public class IfcRelAssociatesApproval : IfcRelAssociates { public IfcApproval RelatingApproval { get; set; } }
    public class IfcRelAssociatesConstraint : IfcRelAssociates
    {
        public IfcLabel Intent { get; set; }
        public IfcConstraint RelatingConstraint { get; set; }
    }

    public abstract class IfcRelDefines : IfcRelationship { public List<IfcObject> RelatedObjects { get; set; } = new(); }
    public class IfcRelDefinesByProperties : IfcRelDefines { public IfcPropertySetDefinition RelatingPropertyDefinition { get; set; } }
    public class IfcRelOverridesProperties : IfcRelDefinesByProperties { public List<IfcProperty> OverridingProperties { get; set; } = new(); }
    public class IfcRelDefinesByType : IfcRelDefines { public IfcTypeObject RelatingType { get; set; } }

    public abstract class IfcRelConnects : IfcRelationship { }
    public class IfcRelSequence : IfcRelConnects
    {
        public IfcProcess RelatingProcess { get; set; }
        public IfcProcess RelatedProcess { get; set; }
        public IfcTimeMeasure TimeLag { get; set; }
        public IfcSequenceEnum? SequenceType { get; set; }
    }
    public class IfcRelConnectsElements : IfcRelConnects
    {
        public IfcConnectionGeometry ConnectionGeometry { get; set; }
        public IfcElement RelatingElement { get; set; }
        public IfcElement RelatedElement { get; set; }
    }
    public class IfcRelConnectsWithRealizingElements : IfcRelConnectsElements
    {
        public List<IfcElement> RealizingElements { get; set; } = new();
        public IfcLabel ConnectionType { get; set; }
    }
    public class IfcRelConnectsPathElements : IfcRelConnectsElements
    {
        public List<IfcInteger> RelatingPriorities { get; set; } = new();
        public List<IfcInteger> RelatedPriorities { get; set; } = new();
        public IfcConnectionTypeEnum? RelatedConnectionType { get; set; }
        public IfcConnectionTypeEnum? RelatingConnectionType { get; set; }
    }
    public class IfcRelConnectsPortToElement : IfcRelConnects
    {
        public IfcPort RelatingPort { get; set; }
        public IfcElement RelatedElement { get; set; }
    }
    public class IfcRelConnectsPorts : IfcRelConnects
    {
        public IfcPort RelatingPort { get; set; }
        public IfcPort RelatedPort { get; set; }
        public IfcElement RealizingElement { get; set; }
    }
    public class IfcRelConnectsStructuralActivity : IfcRelConnects
    {
        public IfcStructuralActivityAssignmentSelect RelatingElement { get; set; } = new();
        public IfcStructuralActivity RelatedStructuralActivity { get; set; }
    }
    public class IfcRelConnectsStructuralElement : IfcRelConnects
    {
        public IfcElement RelatingElement { get; set; }
        public IfcStructuralMember RelatedStructuralMember { get; set; }
    }
    public class IfcRelConnectsStructuralMember : IfcRelConnects
    {
        public IfcStructuralMember RelatingStructuralMember { get; set; }
        public IfcStructuralConnection RelatedStructuralConnection { get; set; }
        public IfcBoundaryCondition AppliedCondition { get; set; }
        public IfcStructuralConnectionCondition AdditionalCondition { get; set; }
        public IfcLengthMeasure SupportedLength { get; set; }
        public IfcAxis2Placement3D ConditionCoordinateSystem { get; set; }
    }
    public class IfcRelConnectsWithEccentricity : IfcRelConnectsStructuralMember { public IfcConnectionGeometry ConnectionConstraint { get; set; } }
    public class IfcRelContainedInSpatialStructure : IfcRelConnects
    {
        public List<IfcProduct> RelatedElements { get; set; } = new();
        public IfcSpatialStructureElement RelatingStructure { get; set; }
    }
    public class IfcRelCoversBldgElements : IfcRelConnects
    {
        public IfcElement RelatingBuildingElement { get; set; }
        public List<IfcCovering> RelatedCoverings { get; set; } = new();
    }
    public class IfcRelCoversSpaces : IfcRelConnects
    {
        public IfcSpace RelatedSpace { get; set; }
        public List<IfcCovering> RelatedCoverings { get; set; } = new();
    }
    public class IfcRelFillsElement : IfcRelConnects
    {
        public IfcOpeningElement RelatingOpeningElement { get; set; }
        public IfcElement RelatedBuildingElement { get; set; }
    }
    public class IfcRelFlowControlElements : IfcRelConnects
    {
        public List<IfcDistributionControlElement> RelatedControlElements { get; set; } = new();
        public IfcDistributionFlowElement RelatingFlowElement { get; set; }
    }
    public class IfcRelProjectsElement : IfcRelConnects
    {
        public IfcElement RelatingElement { get; set; }
        public IfcFeatureElementAddition RelatedFeatureElement { get; set; }
    }
    public class IfcRelVoidsElement : IfcRelConnects
    {
        public IfcElement RelatingBuildingElement { get; set; }
        public IfcFeatureElementSubtraction RelatedOpeningElement { get; set; }
    }
}
