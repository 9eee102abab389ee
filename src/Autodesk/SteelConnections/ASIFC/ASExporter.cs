/*
 * Exports the Advance Steel fabrication elements attached to a Revit model into the IFC file that
 * Revit's IFC export is writing. ExportASElements finds the attached Advance Steel document and
 * collects its relevant elements. Unless a separate link is being exported, it keeps only those
 * whose Revit host is visible in the export filter view. It then fills shared static state (file,
 * product wrapper, 3D context and unit scale factors) before running the IFC plugin's export. The
 * generated instances are wrapped in ConversionMapping objects and placed on storeys by elevation,
 * and a second pass converts relationship instances that are not yet cached. ResetConverter clears
 * that state at the end so the next export starts from defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASIFC.Converters;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Utils;

using IFC = IFCPlugin.IFC;

using Revit.IFC.Export.Utility;

namespace Autodesk.SteelConnections.ASIFC
{
    /// <summary>
    /// Holds only static state and methods, so one export at a time shares the same fields; public
    /// fields and RegisterToCache let other code read and fill them during a run.
    /// </summary>
    public class ASExporter
    {
        #region Members
        // The factors are initialized to 1 because if ExportAdvanceSteel() is called from an unknown source
        // (such as via IFC Doc Checker) these may not be initialized by our custom code.
        public static double lengthScaleFactor = 1;
        /// <summary>
        /// Set in ExportASElements to the size of one Revit display unit in square meters, as the
        /// length factor is in millimeters and the volume factor in cubic meters.
        /// </summary>
        public static double areaScaleFactor = 1;
        public static double volumeScaleFactor = 1;

        /// <summary>
        /// Assigned from exporterIFC.GetFile() once elements remain to export; ResetConverter does
        /// not clear it.
        /// </summary>
        public static IFCFile EDMFile = null;
        /// <summary>
        /// Receives every exported steel product, with or without a level; ResetConverter disposes
        /// it but keeps the reference.
        /// </summary>
        public static IFCProductWrapper productWrapper = null;

        /// <summary>
        /// The geometric context that will be used in converting all the steel members.
        /// </summary>
        public static IFCAnyHandle geometricContext = null;
        /// <summary>
        /// Maps an IFC entity number (EIN) to the handle already created for it;
        /// ConvertRelationships skips any relationship found here, and ResetConverter replaces the
        /// dictionary with an empty one.
        /// </summary>
        public static Dictionary<uint, IFCAnyHandle> conversionCache = new Dictionary<uint, IFCAnyHandle>();
        #endregion

        /// <summary>
        /// Exports the AS Elements to IFC.
        /// </summary>
        public static void ExportASElements(ExporterIFC exporterIFC, Autodesk.Revit.DB.Document rvtDocument)
        {
            // Find the open AS Db associated with this Revit model.
            Autodesk.AdvanceSteel.DocumentManagement.Document asDocument = null;
            // Any exception while looking up the attachment is swallowed and leaves asDocument
            // null, which ends the export silently below.
            try
            {
                SteelAttDocument attachment = SteelModelManager.Instance.GetAttachments(rvtDocument);
                if (attachment != null && null != attachment.ASDoc && attachment.Db != null)
                {
                    // The attached document is made current and pointed at the attachment's
                    // database before any element is read from it; all three of attachment, ASDoc
                    // and Db must be present.
                    DocumentManager.SetCurrentDocument(attachment.ASDoc);
                    attachment.ASDoc.CurrentDatabase = attachment.Db;
                    asDocument = attachment.ASDoc;
                }
            }
            catch { }

            if (asDocument == null)
            {
                return;
            }

            try
            {
                // ToList materializes the elements so the count checks and the visibility filter
                // can work on a concrete list.
                var elementsToExport = ConverterUtils.GetAllRelevantASElements(asDocument, false).ToList<ObjectId>();
                if (elementsToExport != null && elementsToExport.Count > 0)
                {
                    ExportOptionsCache exportOptionsCache = ExporterCacheManager.ExportOptionsCache;
                    View filterView = exportOptionsCache.FilterViewForExport;
                    if (filterView != null)
                    {
                        // Visibility filtering happens only with a filter view and when not
                        // exporting a separate link; otherwise every collected element is
                        // exported.
                        if (!exportOptionsCache.ExportingSeparateLink())
                        {
                            List<ObjectId> visibleASElems = new List<ObjectId>();

                            // Check if visible.
                            FilteredElementCollector viewElementsCollector = new FilteredElementCollector(
                                filterView.Document, filterView.Id);
                            // Re-enumerate elements in the view, so we can check if the main part is visible.
                            // The subelements have a category, but may be visbile and contain category parent that is not visible in this view.
                            ICollection<ElementId> viewElementIds = viewElementsCollector.ToElementIds();

                            // Element lookups against the Revit document run inside this read-only
                            // transaction, which is disposed after the loop.
                            using (new FabricationReadOnlyTransaction(rvtDocument))
                            {
                                foreach (var asElem in elementsToExport)
                                {
                                    FilerObject asObject = DatabaseManager.Open(asElem);

                                    // An element not found directly in Revit is treated as a
                                    // subelement: its parent's id is used for the view check and
                                    // the subelement itself for the category check.
                                    ElementId rvtId = SteelElementProperties.GetRevitId(rvtDocument, asObject.GetUniqueId());
                                    Subelement subElement = null;

                                    // Check for parent
                                    if (rvtId == ElementId.InvalidElementId)
                                    {
                                        rvtId = SteelModelUtilities.GetParentForSubelement(rvtDocument, asObject.GetUniqueId());
                                        // Get subelement
                                        subElement = SteelModelUtilities.GetRvtSubelementFromASObjHandle(rvtDocument, asElem.Handle);
                                    }

                                    // An element whose own and parent ids are both invalid, or
                                    // whose host is not in the view, is dropped here.
                                    if (rvtId != ElementId.InvalidElementId && viewElementIds.Contains(rvtId))
                                    {
                                        bool hiddenInView = false;

                                        if (subElement != null)
                                        {
                                            // Walks from the subelement's category up through its
                                            // parents and stops at the first one hidden in the
                                            // view, so a visible subcategory under a hidden parent
                                            // still hides the element.
                                            for (Category c = subElement.Category;
                                                c != null && !hiddenInView;
                                                c = c.Parent)
                                            {
                                                hiddenInView = !c.get_Visible(filterView);
                                            }
                                        }

                                        if (!hiddenInView)
                                        {
                                            visibleASElems.Add(asElem);
                                        }
                                    }
                                }
                            }
                            // The filtered list replaces the original, so it can now be empty and
                            // is checked again below.
                            elementsToExport = visibleASElems;
                        }
                    }
                }
                
                if (elementsToExport != null && elementsToExport.Count > 0)
                {
                    EDMFile = exporterIFC.GetFile();
                    // Without an IFC file there is nothing to write into, so the method returns
                    // before creating the wrapper or context.
                    if (EDMFile == null)
                    {
                        return;
                    }
                    
                    productWrapper = IFCProductWrapper.Create(exporterIFC, true);

                    // The 3D context requested with an empty identifier becomes the shared context
                    // for converting every steel member.
                    geometricContext = exporterIFC.Get3DContextHandle("");

                    var unitType = rvtDocument.DisplayUnitSystem == DisplayUnit.METRIC ?
                                    IFCPlugin.ExportUnitType.SI :
                                    IFCPlugin.ExportUnitType.Imperial;

                    Units units = rvtDocument.GetUnits();

                    // Each factor is one display unit converted to the target unit; for example, a
                    // length shown in feet gives 304.8 because one foot is 304.8 millimeters.
                    lengthScaleFactor = UnitUtils.Convert(1.0, units.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId(), UnitTypeId.Millimeters);
                    areaScaleFactor = UnitUtils.Convert(1.0, units.GetFormatOptions(SpecTypeId.Area).GetUnitTypeId(), UnitTypeId.SquareMeters);
                    volumeScaleFactor = UnitUtils.Convert(1.0, units.GetFormatOptions(SpecTypeId.Volume).GetUnitTypeId(), UnitTypeId.CubicMeters);

                    RevitStatusBar statusBar = RevitStatusBar.Create();
                    statusBar.Set("IFC Export: Preparing Fabrication Elements export...");

                    IFC ifcApp = new IFC();
                    // The result maps each Advance Steel object to its generated instance; entries
                    // with a null instance are skipped below.
                    Dictionary<FilerObject, EbInstanceModel.P21Instance> dbInstancesGenerated = ifcApp.RunIFCExport(IFCPlugin.ViewType.RevitView, "", unitType, elementsToExport);
                    if (dbInstancesGenerated != null)
                    {
                        var mappings = new List<ConversionMapping>();

                        int i = 0;
                        // Mappings are built inside this write-enabled access scope, and the
                        // changes are committed once after the loop.
                        using (var access = new DocumentAccess(asDocument, true))
                        {
                            // Open the entities for write in the document for fabrication attribute operations.
                            foreach (var entity in dbInstancesGenerated)
                            {
                                if (entity.Value != null)
                                {
                                    // The counter advances only for non-null instances while the
                                    // total is the whole dictionary count, so with null entries
                                    // the last message can read, for example, 3 of 5.
                                    i++;
                                    var mapping = new ConversionMapping(entity.Key, entity.Value, rvtDocument, exporterIFC);
                                    mappings.Add(mapping);
                                    
                                    statusBar.Set(string.Format("IFC Export: Processing Fabrication Elements: {0} of {1} (Element ID: {2})",
                                        i, dbInstancesGenerated.Count, mapping.ElementId));
                                }
                            }
                            access.Commit();
                        }
                        statusBar.Set("IFC Export: Finishing Fabrication Elements export...");

                        // Levels are assigned before relationships are converted, and both use the
                        // mappings and cache filled above.
                        RelateToLevelsByElevation(exporterIFC, mappings);

                        ConvertRelationships();
                    }
                }
            }
            catch { }

            // Reached after the try block whether it completed or an exception was swallowed,
            // restoring the static fields to their defaults.
            ResetConverter();
        }

        /// <summary>
        /// Find a cached <see cref="IFCAnyHandle">IFCAnyHandle</see> base on its IFC entity (EIN).
        /// </summary>
        /// <param name="ein">The IFC entity to find the <see cref="IFCAnyHandle">IFCAnyHandle</see>.</param>
        /// <returns>Return the instance of the found <see cref="IFCAnyHandle">IFCAnyHandle</see>, null if not found.</returns>
        public static IFCAnyHandle GetHandleFromCache(uint ein)
        {
            IFCAnyHandle element = null;
            // TryGetValue leaves element null on a miss, which is what callers test for.
            conversionCache.TryGetValue(ein, out element);
            return element;
        }

        /// <summary>
        /// Places every mapping that is not yet on a level: with no levels each is added without
        /// level info, and otherwise each goes to the level whose elevation band contains it,
        /// falling back to the first level in elevation order.
        /// </summary>
        private static void RelateToLevelsByElevation(ExporterIFC exporterIFC, List<ConversionMapping> mappings)
        {
            LevelInfoCache levelCache = ExporterCacheManager.LevelInfoCache;

            var levelUnsetMappings = mappings.Where(xx => !xx.IsLevelSet).ToList();
            if (levelUnsetMappings.Count > 0)
            {
                if (levelCache.GetLevelsByElevation().Count == 0)
                {
                    foreach (var mapping in levelUnsetMappings)
                    {
                        try
                        {
                            // A null level info adds the element without a storey; IsLevelSet is
                            // set only if AddElement did not throw.
                            productWrapper.AddElement(
                                            mapping.IFCAnyHandle,
                                            null,
                                            productWrapper.FindExtrusionCreationParameters(mapping.IFCAnyHandle),
                                            true );
                            mapping.IsLevelSet = true;
                        }
                        catch { }
                    }
                }
                else
                {
                    // Assign the remaining items by elevation.
                    foreach (var levelId in levelCache.GetLevelsByElevation())
                    {
                        var levelInfo = levelCache.GetLevelInfo(levelId);
                        if (levelInfo != null)
                        {
                            // A level's band runs from its elevation up to elevation plus distance
                            // to the next level, and a zero distance makes it open upward; for
                            // example, a level at 0 with distance 3000 takes elevations from 0 to
                            // 3000.
                            var items = levelUnsetMappings.Where(xx => ConverterUtils.Between(xx.Elevation,
                                                    levelInfo.Elevation,
                                                    ConverterUtils.IsZero(levelInfo.DistanceToNextLevel)
                                                        ? double.MaxValue
                                                        : (levelInfo.Elevation + levelInfo.DistanceToNextLevel)));
                            if (items.Count() > 0)
                            {
                                foreach (ConversionMapping item in items)
                                {
                                    try
                                    {
                                        LinkSteelElementToLevel(item, levelInfo);
                                    }
                                    catch { }
                                }
                                // Assigned mappings are removed only after the loop because items
                                // lazily enumerates this same list, and removing them keeps an
                                // element from also matching the next level's band.
                                levelUnsetMappings.RemoveAll(xx => xx.IsLevelSet == true);
                                if (levelUnsetMappings.Count() == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // Assign to the lowest level, in case there are some left unassigned.
                    if (levelUnsetMappings.Count() > 0)
                    {
                        // Elements outside every band, such as one at -500 when the first level is
                        // at 0, are linked here; ones that failed earlier are retried as well.
                        IFCLevelInfo levelInfo = levelCache.GetLevelInfo(levelCache.GetLevelsByElevation().First());
                        foreach (ConversionMapping item in levelUnsetMappings)
                        {
                            try
                            {
                                LinkSteelElementToLevel(item, levelInfo);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        private static void LinkSteelElementToLevel(ConversionMapping item, IFCLevelInfo levelInfo)
        {
            // Only IfcProduct instances have their placement made relative to the level, but every
            // item is still added to the wrapper with that level.
            if (item.P21Instance is IFC2X3.IfcProduct)
            {
                item.relateToLevelPlacement(levelInfo);
            }
            productWrapper.AddElement(item.IFCAnyHandle, levelInfo, productWrapper.FindExtrusionCreationParameters(item.IFCAnyHandle), true);
            // Marked only after AddElement succeeds, so a thrown exception leaves the item
            // unassigned for later attempts.
            item.IsLevelSet = true;
        }

        /// <summary>
        /// Convert all the relationships. This required a second pass in the post processing.
        /// </summary>
        private static void ConvertRelationships()
        {
            // Visits instance indices from Interval up to the current Index in steps of Interval,
            // and only relationship instances are processed.
            uint interval = EbInstanceModel.EarlyBindingInstanceModel.Interval;
            for (uint i = interval; i <= EbInstanceModel.EarlyBindingInstanceModel.Index; i += interval)
            {
                object instance = EbInstanceModel.EarlyBindingInstanceModel.Get(i);
                if (instance is IFC2X3.IfcRelationship rel)
                {
                    IFCAnyHandle element = GetHandleFromCache(rel.EIN);
                    if (element == null)
                    {
                        try
                        {
                            var propAssociation = rel as IFC2X3.IfcRelDefinesByProperties;
                            // Relationships that attach the common beam, column or member property
                            // sets are skipped entirely; continue works here even inside the try.
                            if (propAssociation != null &&
                                propAssociation.RelatingPropertyDefinition != null &&
                                propAssociation.RelatingPropertyDefinition.Name != null &&
                                (propAssociation.RelatingPropertyDefinition.Name.Value == "Pset_BeamCommon" ||
                                 propAssociation.RelatingPropertyDefinition.Name.Value == "Pset_ColumnCommon" ||
                                 propAssociation.RelatingPropertyDefinition.Name.Value == "Pset_MemberCommon")
                                )
                            {
                                continue;
                            }
                            // Material association must not contain physical elements
                            var materialAssociation = rel as IFC2X3.IfcRelAssociatesMaterial;
                            if (materialAssociation != null)
                            {
                                // Beams, columns and members are removed from the relationship's
                                // related objects in place before conversion.
                                materialAssociation.RelatedObjects.RemoveAll(xx => (xx is IFC2X3.IfcBeam || xx is IFC2X3.IfcColumn || xx is IFC2X3.IfcMember));
                            }
                            // An exception while converting one relationship is swallowed, so the
                            // remaining relationships are still processed.
                            RootConverter.ToIFCAnyHandle(rel);
                        }
                        catch { }
                    }
                }
            }
        }

        public static void RegisterToCache(uint ein, IFCAnyHandle handle)
        {
            // A duplicate EIN overwrites the earlier entry, so the last registered handle is the
            // one returned by GetHandleFromCache.
            if (!conversionCache.ContainsKey(ein))
            {
                conversionCache.Add(ein, handle);
            }
            else
            {
                conversionCache[ein] = handle;
            }
        }

        private static void ResetConverter()
        {
            // Clears the instance model so ConvertRelationships in a later export does not see
            // this run's instances.
            EbInstanceModel.EarlyBindingInstanceModel.Reset();
            conversionCache = new Dictionary<uint, IFCAnyHandle>();
            lengthScaleFactor = 1;
            areaScaleFactor = 1;
            volumeScaleFactor = 1;
            geometricContext = null;
            if (productWrapper != null)
                productWrapper.Dispose();
        }
    }
}
