// Stand-in for the steel model's early-binding IFC 2x3 schema classes: defined types, selects and
// enumerations that the converters read. Each defined type keeps the schema's underlying value.
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcGloballyUniqueId : STRING { }
    public class IfcLabel : STRING { }
    public class IfcText : STRING { }
    public class IfcIdentifier : STRING { }
    public class IfcTextFontName : STRING { }
    public class IfcFontStyle : STRING { }
    public class IfcFontVariant : STRING { }
    public class IfcFontWeight : STRING { }

    public class IfcInteger : INTEGER { }
    public class IfcBoolean : BOOLEAN { }

    public class IfcReal : REAL { }
    /// <summary>
    /// The schema's IfcPositiveLengthMeasure requires its value to be above zero, but this stub
    /// inherits a plain settable double and accepts zero or negative lengths.
    /// </summary>
    public class IfcLengthMeasure : REAL { }
    public class IfcPositiveLengthMeasure : IfcLengthMeasure { }
    public class IfcAreaMeasure : REAL { }
    public class IfcVolumeMeasure : REAL { }
    public class IfcMassMeasure : REAL { }
    public class IfcCountMeasure : REAL { }
    public class IfcTimeMeasure : REAL { }
    public class IfcForceMeasure : REAL { }
    public class IfcPressureMeasure : REAL { }
    public class IfcTorqueMeasure : REAL { }
    public class IfcLinearForceMeasure : REAL { }
    public class IfcLinearMomentMeasure : REAL { }
    public class IfcPlanarForceMeasure : REAL { }
    public class IfcWarpingMomentMeasure : REAL { }
    public class IfcCurvatureMeasure : REAL { }
    public class IfcThermodynamicTemperatureMeasure : REAL { }
    public class IfcPlaneAngleMeasure : REAL { }
    public class IfcRatioMeasure : REAL { }
    /// <summary>
    /// In the schema, IfcNormalisedRatioMeasure must lie from 0 to 1 and IfcPositiveRatioMeasure
    /// must be above 0, but neither stub class checks the value it is given.
    /// </summary>
    public class IfcNormalisedRatioMeasure : IfcRatioMeasure { }
    public class IfcPositiveRatioMeasure : IfcRatioMeasure { }
    public class IfcMassPerLengthMeasure : REAL { }
    public class IfcMomentOfInertiaMeasure : REAL { }
    public class IfcWarpingConstantMeasure : REAL { }
    public class IfcSectionModulusMeasure : REAL { }
    public class IfcParameterValue : REAL { }
    public class IfcSpecularExponent : REAL { }
    public class IfcSpecularRoughness : REAL { }
    public class IfcDescriptiveMeasure : STRING { }

    /// <summary>Base of the select types: Value holds the selected entity or defined-type value.</summary>
    public abstract class Select
    {
        public object Value { get; set; }
    }

    public class IfcValue : Select { }
    public class IfcUnit : Select { }
    public class IfcActorSelect : Select { }
    public class IfcDateTimeSelect : Select { }
    public class IfcClassificationNotationSelect : Select { }
    public class IfcDocumentSelect : Select { }
    public class IfcLibrarySelect : Select { }
    public class IfcMaterialSelect : Select { }
    public class IfcOrientationSelect : Select { }
    public class IfcObjectReferenceSelect : Select { }
    public class IfcColourOrFactor : Select { }
    public class IfcSpecularHighlightSelect : Select { }
    public class IfcSizeSelect : Select { }
    public class IfcAxis2Placement : Select { }
    public class IfcStructuralActivityAssignmentSelect : Select { }

    public enum IfcObjectTypeEnum { PRODUCT, PROCESS, CONTROL, RESOURCE, ACTOR, GROUP, PROJECT, NOTDEFINED }
    public enum IfcSequenceEnum { START_START, START_FINISH, FINISH_START, FINISH_FINISH, NOTDEFINED }
    public enum IfcConnectionTypeEnum { ATPATH, ATSTART, ATEND, NOTDEFINED }
    public enum IfcOccupantTypeEnum { ASSIGNEE, ASSIGNOR, LESSEE, LESSOR, LETTINGAGENT, OWNER, TENANT, USERDEFINED, NOTDEFINED }
    public enum IfcFlowDirectionEnum { SOURCE, SINK, SOURCEANDSINK, NOTDEFINED }
    public enum IfcAssemblyPlaceEnum { SITE, FACTORY, NOTDEFINED }
    public enum IfcElementAssemblyTypeEnum { ACCESSORY_ASSEMBLY, ARCH, BEAM_GRID, BRACED_FRAME, GIRDER, REINFORCEMENT_UNIT, RIGID_FRAME, SLAB_FIELD, TRUSS, USERDEFINED, NOTDEFINED }
    public enum IfcFootingTypeEnum { FOOTING_BEAM, PAD_FOOTING, PILE_CAP, STRIP_FOOTING, USERDEFINED, NOTDEFINED }
    public enum IfcPileTypeEnum { COHESION, FRICTION, SUPPORT, USERDEFINED, NOTDEFINED }
    public enum IfcPileConstructionEnum { CAST_IN_PLACE, COMPOSITE, PRECAST_CONCRETE, PREFAB_STEEL, USERDEFINED, NOTDEFINED }
    public enum IfcRoofTypeEnum { FLAT_ROOF, SHED_ROOF, GABLE_ROOF, HIP_ROOF, HIPPED_GABLE_ROOF, GAMBREL_ROOF, MANSARD_ROOF, BARREL_ROOF, RAINBOW_ROOF, BUTTERFLY_ROOF, PAVILION_ROOF, DOME_ROOF, FREEFORM, NOTDEFINED }
    public enum IfcStairTypeEnum { STRAIGHT_RUN_STAIR, TWO_STRAIGHT_RUN_STAIR, QUARTER_WINDING_STAIR, QUARTER_TURN_STAIR, HALF_WINDING_STAIR, HALF_TURN_STAIR, TWO_QUARTER_WINDING_STAIR, TWO_QUARTER_TURN_STAIR, THREE_QUARTER_WINDING_STAIR, THREE_QUARTER_TURN_STAIR, SPIRAL_STAIR, DOUBLE_RETURN_STAIR, CURVED_RUN_STAIR, TWO_CURVED_RUN_STAIR, USERDEFINED, NOTDEFINED }
    public enum IfcSlabTypeEnum { FLOOR, ROOF, LANDING, BASESLAB, USERDEFINED, NOTDEFINED }
    public enum IfcRampTypeEnum { STRAIGHT_RUN_RAMP, TWO_STRAIGHT_RUN_RAMP, QUARTER_TURN_RAMP, TWO_QUARTER_TURN_RAMP, HALF_TURN_RAMP, SPIRAL_RAMP, USERDEFINED, NOTDEFINED }
    public enum IfcRailingTypeEnum { HANDRAIL, GUARDRAIL, BALUSTRADE, USERDEFINED, NOTDEFINED }
    public enum IfcCoveringTypeEnum { CEILING, FLOORING, CLADDING, ROOFING, INSULATION, MEMBRANE, SLEEVING, WRAPPING, USERDEFINED, NOTDEFINED }
    public enum IfcElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL }
    public enum IfcReinforcingBarRoleEnum { MAIN, SHEAR, LIGATURE, STUD, PUNCHING, EDGE, RING, USERDEFINED, NOTDEFINED }
    public enum IfcReinforcingBarSurfaceEnum { PLAIN, TEXTURED }
    public enum IfcTendonTypeEnum { STRAND, WIRE, BAR, COATED, USERDEFINED, NOTDEFINED }
    public enum IfcTransportElementTypeEnum { ELEVATOR, ESCALATOR, MOVINGWALKWAY, USERDEFINED, NOTDEFINED }
    public enum IfcStructuralCurveTypeEnum { RIGID_JOINED_MEMBER, PIN_JOINED_MEMBER, CABLE, TENSION_MEMBER, COMPRESSION_MEMBER, USERDEFINED, NOTDEFINED }
    public enum IfcStructuralSurfaceTypeEnum { BENDING_ELEMENT, MEMBRANE_ELEMENT, SHELL, USERDEFINED, NOTDEFINED }
    public enum IfcGlobalOrLocalEnum { GLOBAL_COORDS, LOCAL_COORDS }
    public enum IfcProjectedOrTrueLengthEnum { PROJECTED_LENGTH, TRUE_LENGTH }
    public enum IfcReflectanceMethodEnum { BLINN, FLAT, GLASS, MATT, METAL, MIRROR, PHONG, PLASTIC, STRAUSS, NOTDEFINED }
    public enum IfcRibPlateDirectionEnum { DIRECTION_X, DIRECTION_Y }
    public enum IfcRoleEnum { SUPPLIER, MANUFACTURER, CONTRACTOR, SUBCONTRACTOR, ARCHITECT, STRUCTURALENGINEER, COSTENGINEER, CLIENT, BUILDINGOWNER, BUILDINGOPERATOR, MECHANICALENGINEER, ELECTRICALENGINEER, PROJECTMANAGER, FACILITIESMANAGER, CIVILENGINEER, COMISSIONINGENGINEER, ENGINEER, OWNER, CONSULTANT, CONSTRUCTIONMANAGER, FIELDCONSTRUCTIONMANAGER, RESELLER, USERDEFINED }
    public enum IfcUnitEnum { ABSORBEDDOSEUNIT, AMOUNTOFSUBSTANCEUNIT, AREAUNIT, DOSEEQUIVALENTUNIT, ELECTRICCAPACITANCEUNIT, ELECTRICCHARGEUNIT, ELECTRICCONDUCTANCEUNIT, ELECTRICCURRENTUNIT, ELECTRICRESISTANCEUNIT, ELECTRICVOLTAGEUNIT, ENERGYUNIT, FORCEUNIT, FREQUENCYUNIT, ILLUMINANCEUNIT, INDUCTANCEUNIT, LENGTHUNIT, LUMINOUSFLUXUNIT, LUMINOUSINTENSITYUNIT, MAGNETICFLUXDENSITYUNIT, MAGNETICFLUXUNIT, MASSUNIT, PLANEANGLEUNIT, POWERUNIT, PRESSUREUNIT, RADIOACTIVITYUNIT, SOLIDANGLEUNIT, THERMODYNAMICTEMPERATUREUNIT, TIMEUNIT, VOLUMEUNIT, USERDEFINED }
    public enum IfcSIPrefix { EXA, PETA, TERA, GIGA, MEGA, KILO, HECTO, DECA, DECI, CENTI, MILLI, MICRO, NANO, PICO, FEMTO, ATTO }
    public enum IfcSIUnitName { AMPERE, BECQUEREL, CANDELA, COULOMB, CUBIC_METRE, DEGREE_CELSIUS, FARAD, GRAM, GRAY, HENRY, HERTZ, JOULE, KELVIN, LUMEN, LUX, METRE, MOLE, NEWTON, OHM, PASCAL, RADIAN, SECOND, SIEMENS, SIEVERT, SQUARE_METRE, STERADIAN, TESLA, VOLT, WATT, WEBER }
    public enum IfcProfileTypeEnum { CURVE, AREA }
}

namespace IFC2X3
{
    /// <summary>
    /// The schema limits the day, month, hour, minute and second types to calendar and clock
    /// ranges, but these stub classes accept any int or double.
    /// </summary>
    public class IfcDayInMonthNumber : INTEGER { }
    public class IfcMonthInYearNumber : INTEGER { }
    public class IfcYearNumber : INTEGER { }
    public class IfcHourInDay : INTEGER { }
    public class IfcMinuteInHour : INTEGER { }
    public class IfcSecondInMinute : REAL { }
    /// <summary>
    /// The schema limits IfcDimensionCount to 1, 2 or 3, but this stub accepts any int.
    /// </summary>
    public class IfcDimensionCount : INTEGER { }
    public class IfcMonetaryMeasure : REAL { }
    public class IfcLinearStiffnessMeasure : REAL { }
    public class IfcRotationalStiffnessMeasure : REAL { }
    public class IfcModulusOfLinearSubgradeReactionMeasure : REAL { }
    public class IfcModulusOfRotationalSubgradeReactionMeasure : REAL { }
    public class IfcModulusOfSubgradeReactionMeasure : REAL { }

    public class IfcAppliedValueSelect : Select { }
    public class IfcMetricValueSelect : Select { }
    public class IfcPointOrVertexPoint : Select { }
    public class IfcCurveOrEdgeCurve : Select { }
    public class IfcSurfaceOrFaceSurface : Select { }

    public enum IfcDerivedUnitEnum { ANGULARVELOCITYUNIT, COMPOUNDPLANEANGLEUNIT, DYNAMICVISCOSITYUNIT, HEATFLUXDENSITYUNIT, INTEGERCOUNTRATEUNIT, ISOTHERMALMOISTURECAPACITYUNIT, KINEMATICVISCOSITYUNIT, LINEARVELOCITYUNIT, MASSDENSITYUNIT, MASSFLOWRATEUNIT, MOISTUREDIFFUSIVITYUNIT, MOLECULARWEIGHTUNIT, SPECIFICHEATCAPACITYUNIT, THERMALADMITTANCEUNIT, THERMALCONDUCTANCEUNIT, THERMALRESISTANCEUNIT, THERMALTRANSMITTANCEUNIT, VAPORPERMEABILITYUNIT, VOLUMETRICFLOWRATEUNIT, ROTATIONALFREQUENCYUNIT, TORQUEUNIT, MOMENTOFINERTIAUNIT, LINEARMOMENTUNIT, LINEARFORCEUNIT, PLANARFORCEUNIT, MODULUSOFELASTICITYUNIT, SHEARMODULUSUNIT, LINEARSTIFFNESSUNIT, ROTATIONALSTIFFNESSUNIT, MODULUSOFSUBGRADEREACTIONUNIT, ACCELERATIONUNIT, CURVATUREUNIT, HEATINGVALUEUNIT, IONCONCENTRATIONUNIT, LUMINOUSINTENSITYDISTRIBUTIONUNIT, MASSPERLENGTHUNIT, MODULUSOFLINEARSUBGRADEREACTIONUNIT, MODULUSOFROTATIONALSUBGRADEREACTIONUNIT, PHUNIT, ROTATIONALMASSUNIT, SECTIONAREAINTEGRALUNIT, SECTIONMODULUSUNIT, SOUNDPOWERUNIT, SOUNDPRESSUREUNIT, TEMPERATUREGRADIENTUNIT, THERMALEXPANSIONCOEFFICIENTUNIT, WARPINGCONSTANTUNIT, WARPINGMOMENTUNIT, USERDEFINED }
    public enum IfcLayerSetDirectionEnum { AXIS1, AXIS2, AXIS3 }
    public enum IfcDirectionSenseEnum { POSITIVE, NEGATIVE }
    public enum IfcConstraintEnum { HARD, SOFT, ADVISORY, USERDEFINED, NOTDEFINED }
    public enum IfcObjectiveEnum { CODECOMPLIANCE, DESIGNINTENT, HEALTHANDSAFETY, REQUIREMENT, SPECIFICATION, TRIGGERCONDITION, USERDEFINED }
    public enum IfcBenchmarkEnum { GREATERTHAN, GREATERTHANOREQUALTO, LESSTHAN, LESSTHANOREQUALTO, EQUALTO, NOTEQUALTO }
}

namespace IFC2X3
{
    /// <summary>A list-valued defined type: degrees, minutes, seconds and millionths of a second.</summary>
    public class IfcCompoundPlaneAngleMeasure
    {
        /// <summary>
        /// The schema requires this list to hold three or four integers, but here it starts empty
        /// and takes any count.
        /// </summary>
        public List<int> Value { get; set; } = new();
    }
}
