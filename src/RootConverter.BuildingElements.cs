/*
 * Turns IFC2X3 building, reinforcing and distribution element objects into entity handles in
 * ASExporter.EDMFile, using ToIFCAnyHandle extension overloads. Each overload first asks
 * ASExporter for a handle cached under the element's EIN and returns it if one exists, so repeated
 * calls for the same EIN give back the same handle. Otherwise it creates an instance of the
 * matching entity type and copies the non-null type-specific attributes. It then hands the shared
 * attributes to SetBuildingElement, SetReinforcingElement or SetElement, and only after that
 * registers the handle under the EIN. Overloads for general types test the object against derived
 * types and delegate to those overloads, which do their own caching.
 */
using IFC2X3;

using Autodesk.Revit.DB.IFC;

using Revit.IFC.Common.Utility;
using Revit.IFC.Common.Enums;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static partial class RootConverter
    {
        /// <summary>
        /// NumberOfRiser and NumberOfTreads are written unchanged, while RiserHeight and
        /// TreadLength pass through ToScaledLength. Any null attribute is left unset on the new
        /// instance rather than written as a default.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStairFlight stair, string guid)
        {
            // The cache lookup comes before CreateInstance so that a stair reached twice during
            // export returns the first handle instead of adding a second entity to EDMFile.
            IFCAnyHandle hStair = ASExporter.GetHandleFromCache(stair.EIN);
            if (hStair != null)
            {
                return hStair;
            }

            hStair = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStairFlight);

            if (stair.NumberOfRiser is not null) IFCAnyHandleUtil.SetAttribute(hStair, "NumberOfRiser", stair.NumberOfRiser.Value);
            if (stair.NumberOfTreads is not null) IFCAnyHandleUtil.SetAttribute(hStair, "NumberOfTreads", stair.NumberOfTreads.Value);
            if (stair.RiserHeight is not null) IFCAnyHandleUtil.SetAttribute(hStair, "RiserHeight", stair.RiserHeight.Value.ToScaledLength());
            if (stair.TreadLength is not null) IFCAnyHandleUtil.SetAttribute(hStair, "TreadLength", stair.TreadLength.Value.ToScaledLength());

            // SetBuildingElement receives the caller's guid and fills the attributes shared by all
            // building elements, after the stair-specific ones are set.
            SetBuildingElement(stair, hStair, guid);

            // Registering last means the handle is cached only once it is populated. If
            // SetBuildingElement throws, no cache entry is made for this EIN, so a later call
            // creates a fresh instance.
            ASExporter.RegisterToCache(stair.EIN, hStair);

            return hStair;
        }
        /// <summary>
        /// Follows the same lookup, create, populate, register sequence as the stair flight. Its
        /// only type-specific attribute is PredefinedType, converted by ToIFCEnumeration and
        /// omitted when null.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcSlab slab, string guid)
        {
            IFCAnyHandle hSlab = ASExporter.GetHandleFromCache(slab.EIN);
            if (hSlab != null)
            {
                return hSlab;
            }

            hSlab = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcSlab);
            if(slab.PredefinedType is not null) IFCAnyHandleUtil.SetAttribute(hSlab, "PredefinedType", slab.PredefinedType.ToIFCEnumeration());

            SetBuildingElement(slab, hSlab, guid);

            ASExporter.RegisterToCache(slab.EIN, hSlab);

            return hSlab;
        }

        /// <summary>
        /// IfcRampFlight gets no attributes of its own here, so everything beyond the entity type
        /// comes from SetBuildingElement.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcRampFlight ramp, string guid)
        {
            IFCAnyHandle hRamp = ASExporter.GetHandleFromCache(ramp.EIN);
            if (hRamp != null)
            {
                return hRamp;
            }

            hRamp = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRampFlight);

            SetBuildingElement(ramp, hRamp, guid);

            ASExporter.RegisterToCache(ramp.EIN, hRamp);

            return hRamp;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcRamp ramp, string guid)
        {
            IFCAnyHandle hRamp = ASExporter.GetHandleFromCache(ramp.EIN);
            if (hRamp != null)
            {
                return hRamp;
            }

            hRamp = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRamp);
            // ShapeType is optional; when it is null the attribute stays unset.
            if (ramp.ShapeType is not null) IFCAnyHandleUtil.SetAttribute(hRamp, "ShapeType", ramp.ShapeType.ToIFCEnumeration());

            SetBuildingElement(ramp, hRamp, guid);

            ASExporter.RegisterToCache(ramp.EIN, hRamp);

            return hRamp;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcRailing railing, string guid)
        {
            IFCAnyHandle hRailing = ASExporter.GetHandleFromCache(railing.EIN);
            if (hRailing != null)
            {
                return hRailing;
            }

            hRailing = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRailing);
            // PredefinedType goes through ToIFCEnumeration, as it does for slabs and coverings.
            if(railing.PredefinedType is not null) IFCAnyHandleUtil.SetAttribute(hRailing, "PredefinedType", railing.PredefinedType.ToIFCEnumeration());

            SetBuildingElement(railing, hRailing, guid);

            ASExporter.RegisterToCache(railing.EIN, hRailing);

            return hRailing;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcMember member, string guid)
        {
            IFCAnyHandle hMember = ASExporter.GetHandleFromCache(member.EIN);
            if (hMember != null)
            {
                return hMember;
            }

            // Members, curtain walls, columns and beams are written with no type-specific
            // attributes, so what they contain is decided entirely by SetBuildingElement.
            hMember = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMember);

            SetBuildingElement(member, hMember, guid);

            ASExporter.RegisterToCache(member.EIN, hMember);

            return hMember;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcDoor door, string guid)
        {
            IFCAnyHandle hDoor = ASExporter.GetHandleFromCache(door.EIN);
            if (hDoor != null)
            {
                return hDoor;
            }

            hDoor = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDoor);

            // OverallHeight and OverallWidth are lengths, so both pass through ToScaledLength.
            // Either one may be missing without affecting the other.
            if (door.OverallHeight is not null) IFCAnyHandleUtil.SetAttribute(hDoor, "OverallHeight", door.OverallHeight.Value.ToScaledLength());
            if (door.OverallWidth is not null) IFCAnyHandleUtil.SetAttribute(hDoor, "OverallWidth", door.OverallWidth.Value.ToScaledLength());
                
            SetBuildingElement(door, hDoor, guid);

            ASExporter.RegisterToCache(door.EIN, hDoor);

            return hDoor;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcCurtainWall wall, string guid)
        {
            IFCAnyHandle hWall = ASExporter.GetHandleFromCache(wall.EIN);
            if (hWall != null)
            {
                return hWall;
            }

            hWall = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCurtainWall);

            // The guid is passed straight through to SetBuildingElement. The cache is still keyed
            // by EIN, not by guid.
            SetBuildingElement(wall, hWall, guid);

            ASExporter.RegisterToCache(wall.EIN, hWall);

            return hWall;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcColumn column, string guid)
        {
            IFCAnyHandle hColumn = ASExporter.GetHandleFromCache(column.EIN);
            if (hColumn != null)
            {
                return hColumn;
            }

            // Changing what a column carries means changing SetBuildingElement, which the other
            // building-element overloads here also call.
            hColumn = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcColumn);

            SetBuildingElement(column, hColumn, guid);

            ASExporter.RegisterToCache(column.EIN, hColumn);

            return hColumn;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcBeam beam, string guid)
        {
            IFCAnyHandle hBeam = ASExporter.GetHandleFromCache(beam.EIN);
            if (hBeam != null)
            {
                return hBeam;
            }

            hBeam = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBeam);

            // Beam, column and curtain wall differ only in the IFCEntityType passed to
            // CreateInstance.
            SetBuildingElement(beam, hBeam, guid);

            ASExporter.RegisterToCache(beam.EIN, hBeam);

            return hBeam;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcCovering covering, string guid)
        {
            IFCAnyHandle hCovering = ASExporter.GetHandleFromCache(covering.EIN);
            if (hCovering != null)
            {
                return hCovering;
            }

            hCovering = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCovering);
            // The covering's PredefinedType is optional and is converted by ToIFCEnumeration.
            if(covering.PredefinedType is not null) IFCAnyHandleUtil.SetAttribute(hCovering, "PredefinedType", covering.PredefinedType.ToIFCEnumeration());

            SetBuildingElement(covering, hCovering, guid);

            ASExporter.RegisterToCache(covering.EIN, hCovering);

            return hCovering;
        }
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBuildingElementProxy proxy, string guid)
        {
            IFCAnyHandle hProxy = ASExporter.GetHandleFromCache(proxy.EIN);
            if (hProxy != null)
            {
                return hProxy;
            }

            hProxy = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBuildingElementProxy);
            // For a proxy the optional enumeration is CompositionType rather than PredefinedType.
            if(proxy.CompositionType is not null) IFCAnyHandleUtil.SetAttribute(hProxy, "CompositionType", proxy.CompositionType.ToIFCEnumeration());

            SetBuildingElement(proxy, hProxy, guid);

            ASExporter.RegisterToCache(proxy.EIN, hProxy);

            return hProxy;
        }

        /// <summary>
        /// Dispatches after the cache check. Reinforcing elements and building element parts are
        /// forwarded to their own overloads, and only an object matching neither becomes a plain
        /// IfcBuildingElementComponent.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcBuildingElementComponent element, string guid)
        {
            IFCAnyHandle hElement = ASExporter.GetHandleFromCache(element.EIN);
            if (hElement != null)
            {
                return hElement;
            }

            // The forwarded overloads take no guid, so the guid given here is not passed on. These
            // branches return directly because the target overload registers its own cache entry
            // under the same EIN.
            if (element is IfcReinforcingElement reinforcing)
            {
                return reinforcing.ToIFCAnyHandle();
            }
            if (element is IfcBuildingElementPart part)
            {
                return part.ToIFCAnyHandle();
            }

            hElement = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBuildingElementComponent);

            SetBuildingElement(element, hElement, guid);

            ASExporter.RegisterToCache(element.EIN, hElement);

            return hElement;
        }

        /// <summary>
        /// Tests for bar, mesh, tendon and tendon anchor in that order, and the first match handles
        /// the object. Because `is` also matches subclasses, reordering these tests changes which
        /// overload receives an object that fits more than one.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcReinforcingElement element)
        {
            IFCAnyHandle hElement = ASExporter.GetHandleFromCache(element.EIN);
            if (hElement != null)
            {
                return hElement;
            }

            if(element is IfcReinforcingBar bar)
            {
                return bar.ToIFCAnyHandle();
            }
            if (element is IfcReinforcingMesh mesh)
            {
                return mesh.ToIFCAnyHandle();
            }
            if (element is IfcTendon tendon)
            {
                return tendon.ToIFCAnyHandle();
            }
            if (element is IfcTendonAnchor anchor)
            {
                return anchor.ToIFCAnyHandle();
            }
            // Only an object matching none of the four tests reaches this point and becomes a
            // generic IfcReinforcingElement.
            hElement = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcReinforcingElement);

            // Reinforcing elements are populated by SetReinforcingElement, which takes no guid,
            // unlike SetBuildingElement.
            SetReinforcingElement(element, hElement);

            ASExporter.RegisterToCache(element.EIN, hElement);

            return hElement;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcReinforcingBar bar)
        {
            IFCAnyHandle hBar = ASExporter.GetHandleFromCache(bar.EIN);
            if (hBar != null)
            {
                return hBar;
            }

            hBar = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcReinforcingBar);

            // NominalDiameter and BarLength are lengths and go through ToScaledLength, while
            // CrossSectionArea goes through ToScaledArea. Keeping length and area conversions
            // apart matters, since an area would be mis-scaled by a length conversion.
            if (bar.NominalDiameter is not null) IFCAnyHandleUtil.SetAttribute(hBar, "NominalDiameter", bar.NominalDiameter.Value.ToScaledLength());
            if (bar.CrossSectionArea is not null) IFCAnyHandleUtil.SetAttribute(hBar, "CrossSectionArea", bar.CrossSectionArea.Value.ToScaledArea());
            if (bar.BarLength is not null) IFCAnyHandleUtil.SetAttribute(hBar, "BarLength", bar.BarLength.Value.ToScaledLength());
            // BarRole and BarSurface are enumerations and are converted with ToIFCEnumeration
            // rather than scaled.
            if (bar.BarRole is not null) IFCAnyHandleUtil.SetAttribute(hBar, "BarRole", bar.BarRole.ToIFCEnumeration());
            if (bar.BarSurface is not null) IFCAnyHandleUtil.SetAttribute(hBar, "BarSurface", bar.BarSurface.ToIFCEnumeration());

            SetReinforcingElement(bar, hBar);

            ASExporter.RegisterToCache(bar.EIN, hBar);

            return hBar;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcReinforcingMesh mesh)
        {
            IFCAnyHandle hMesh = ASExporter.GetHandleFromCache(mesh.EIN);
            if (hMesh != null)
            {
                return hMesh;
            }

            hMesh = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcReinforcingMesh);

            // All eight mesh attributes are optional and independent. Lengths, widths, diameters
            // and spacings use ToScaledLength, and the two cross-section areas use ToScaledArea.
            if (mesh.MeshLength is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "MeshLength", mesh.MeshLength.Value.ToScaledLength());
            if (mesh.MeshWidth is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "MeshWidth", mesh.MeshWidth.Value.ToScaledLength());
            if (mesh.LongitudinalBarNominalDiameter is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "LongitudinalBarNominalDiameter", mesh.LongitudinalBarNominalDiameter.Value.ToScaledLength());
            if (mesh.TransverseBarNominalDiameter is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "TransverseBarNominalDiameter", mesh.TransverseBarNominalDiameter.Value.ToScaledLength());
            if (mesh.LongitudinalBarCrossSectionArea is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "LongitudinalBarCrossSectionArea", mesh.LongitudinalBarCrossSectionArea.Value.ToScaledArea());
            if (mesh.TransverseBarCrossSectionArea is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "TransverseBarCrossSectionArea", mesh.TransverseBarCrossSectionArea.Value.ToScaledArea());
            if (mesh.LongitudinalBarSpacing is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "LongitudinalBarSpacing", mesh.LongitudinalBarSpacing.Value.ToScaledLength());
            if (mesh.TransverseBarSpacing is not null) IFCAnyHandleUtil.SetAttribute(hMesh, "TransverseBarSpacing", mesh.TransverseBarSpacing.Value.ToScaledLength());

            SetReinforcingElement(mesh, hMesh);

            ASExporter.RegisterToCache(mesh.EIN, hMesh);

            return hMesh;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcTendon tendon)
        {
            IFCAnyHandle hTendon = ASExporter.GetHandleFromCache(tendon.EIN);
            if (hTendon != null)
            {
                return hTendon;
            }

            hTendon = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcTendon);
            // The tendon mixes kinds of values: PredefinedType is an enumeration, diameters and
            // lengths are scaled as lengths, and the area is scaled as an area.
            if(tendon.PredefinedType is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "PredefinedType", tendon.PredefinedType.ToIFCEnumeration());
            if (tendon.NominalDiameter is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "NominalDiameter", tendon.NominalDiameter.Value.ToScaledLength());
            if (tendon.CrossSectionArea is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "CrossSectionArea", tendon.CrossSectionArea.Value.ToScaledArea());
            // TensionForce, PreStress and FrictionCoefficient are written unchanged, because only
            // lengths and areas pass through the scaling helpers.
            if (tendon.TensionForce is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "TensionForce", tendon.TensionForce.Value);
            if (tendon.PreStress is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "PreStress", tendon.PreStress.Value);
            if (tendon.FrictionCoefficient is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "FrictionCoefficient", tendon.FrictionCoefficient.Value);
            if (tendon.AnchorageSlip is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "AnchorageSlip", tendon.AnchorageSlip.Value.ToScaledLength());
            if (tendon.MinCurvatureRadius is not null) IFCAnyHandleUtil.SetAttribute(hTendon, "MinCurvatureRadius", tendon.MinCurvatureRadius.Value.ToScaledLength());

            SetReinforcingElement(tendon, hTendon);

            ASExporter.RegisterToCache(tendon.EIN, hTendon);

            return hTendon;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcTendonAnchor tendon)
        {
            IFCAnyHandle hAnchor = ASExporter.GetHandleFromCache(tendon.EIN);
            if (hAnchor != null)
            {
                return hAnchor;
            }

            // No anchor-specific attributes are written before SetReinforcingElement.
            hAnchor = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcTendonAnchor);

            SetReinforcingElement(tendon, hAnchor);

            ASExporter.RegisterToCache(tendon.EIN, hAnchor);

            return hAnchor;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcBuildingElementPart element)
        {
            IFCAnyHandle hElement = ASExporter.GetHandleFromCache(element.EIN);
            if (hElement != null)
            {
                return hElement;
            }

            // This overload is reached directly or from the IfcBuildingElementComponent
            // dispatcher, and in either case it has no guid.
            hElement = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcBuildingElementPart);

            // SetBuildingElement receives null for the guid because none is available in this
            // overload.
            SetBuildingElement(element, hElement, null);

            ASExporter.RegisterToCache(element.EIN, hElement);

            return hElement;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcWall wall, string guid)
        {
            IFCAnyHandle hWall = ASExporter.GetHandleFromCache(wall.EIN);
            if (hWall != null)
            {
                return hWall;
            }

            // IfcWallStandardCase objects are routed to their own overload before any IfcWall
            // instance is created. The guid argument is not forwarded there.
            if (wall is IfcWallStandardCase wallStandard)
            {
                return wallStandard.ToIFCAnyHandle();
            }

            hWall = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcWall);

            SetBuildingElement(wall, hWall, guid);

            ASExporter.RegisterToCache(wall.EIN, hWall);

            return hWall;
        }

        public static IFCAnyHandle ToIFCAnyHandle(this IfcWallStandardCase wall)
        {
            IFCAnyHandle hWallStandard = ASExporter.GetHandleFromCache(wall.EIN);
            if (hWallStandard != null)
            {
                return hWallStandard;
            }

            hWallStandard = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcWallStandardCase);

            // As with building element parts, SetBuildingElement is called with a null guid.
            SetBuildingElement(wall, hWallStandard, null);

            ASExporter.RegisterToCache(wall.EIN, hWallStandard);

            return hWallStandard;
        }

        /// <summary>
        /// Distribution elements are populated by SetElement, not by SetBuildingElement. Flow and
        /// control elements are forwarded to their overloads first, and only an object that is
        /// neither becomes a generic IfcDistributionElement.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDistributionElement element, string guid)
        {
            IFCAnyHandle hElement = ASExporter.GetHandleFromCache(element.EIN);
            if (hElement != null)
            {
                return hElement;
            }

            // The forwarded overloads take no guid, so only a generic IfcDistributionElement
            // created below receives the caller's guid.
            if (element is IfcDistributionFlowElement flow)
            {
                return flow.ToIFCAnyHandle();
            }
            if (element is IfcDistributionControlElement control)
            {
                return control.ToIFCAnyHandle();
            }
            hElement = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDistributionElement);

            SetElement(element, hElement, guid);

            ASExporter.RegisterToCache(element.EIN, hElement);

            return hElement;
        }

        /// <summary>
        /// Nine type tests run in order, and the first match handles the object. For example, an
        /// object that is an IfcFlowSegment but not an IfcFlowFitting fails the first test, matches
        /// the second, and returns through the segment overload without creating an
        /// IfcDistributionFlowElement.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDistributionFlowElement element)
        {
            IFCAnyHandle hElement = ASExporter.GetHandleFromCache(element.EIN);
            if (hElement != null)
            {
                return hElement;
            }

            if(element is IfcFlowFitting fitting)
            {
                return fitting.ToIFCAnyHandle();
            }
            if (element is IfcFlowSegment segment)
            {
                return segment.ToIFCAnyHandle();
            }
            if (element is IfcFlowController controller)
            {
                return controller.ToIFCAnyHandle();
            }
            if (element is IfcFlowTerminal terminal)
            {
                return terminal.ToIFCAnyHandle();
            }
            if (element is IfcFlowMovingDevice moving)
            {
                return moving.ToIFCAnyHandle();
            }
            if (element is IfcEnergyConversionDevice energy)
            {
                return energy.ToIFCAnyHandle();
            }
            if (element is IfcFlowStorageDevice storage)
            {
                return storage.ToIFCAnyHandle();
            }
            if (element is IfcFlowTreatmentDevice treatment)
            {
                return treatment.ToIFCAnyHandle();
            }
            if (element is IfcDistributionChamberElement chamber)
            {
                return chamber.ToIFCAnyHandle();
            }

            // The generic IfcDistributionFlowElement is created only when none of the nine
            // subtypes match.
            hElement = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDistributionFlowElement);

            // No guid reaches this overload, so SetElement receives null.
            SetElement(element, hElement, null);

            ASExporter.RegisterToCache(element.EIN, hElement);

            return hElement;
        }


        /// <summary>
        /// Flow fittings get no type-specific attributes; the cache check and registration around
        /// SetElement match the other leaf overloads.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcFlowFitting flow)
        {
            IFCAnyHandle hFlow = ASExporter.GetHandleFromCache(flow.EIN);
            if (hFlow != null)
            {
                return hFlow;
            }

            hFlow = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowFitting);

            SetElement(flow, hFlow, null);

            ASExporter.RegisterToCache(flow.EIN, hFlow);

            return hFlow;
        }
        public static IFCAnyHandle ToIFCAnyHandle(this IfcFlowSegment flow)
        {
            IFCAnyHandle hFlow = ASExporter.GetHandleFromCache(flow.EIN);
            if (hFlow != null)
            {
                return hFlow;
            }

            // A flow segment is created exactly like a fitting apart from its entity type, with
            // SetElement given a null guid.
            hFlow = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcFlowSegment);

            SetElement(flow, hFlow, null);

            ASExporter.RegisterToCache(flow.EIN, hFlow);

            return hFlow;
        }
    }
}
