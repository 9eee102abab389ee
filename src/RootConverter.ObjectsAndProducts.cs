/*
 * Converts IFC 2x3 relationships, object definitions, actors, products, ports, annotations and
 * structural actions into entity handles in ASExporter.EDMFile, keyed by EIN in the exporter
 * cache. Each converter first returns any cached handle for the EIN, so one source object yields
 * at most one entity. Relationship converters convert the objects at both ends through those
 * objects' own converters, drop handles that are null or hold no value, and then fill root
 * attributes through SetRoot. Converters for broad types hand subtypes to narrower converters
 * before creating anything. Site, building and project handles reached through IfcObjectDefinition
 * come from ExporterCacheManager and are not created here.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Utility;
using Revit.IFC.Common.Enums;
using Revit.IFC.Export.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
   public static partial class RootConverter
   {
      /// <summary>
      /// Links elements to the spatial structure that contains them; each end is converted on
      /// demand, so calling this can write the related elements and the structure as well as the
      /// relation.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelContainedInSpatialStructure rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelContainedInSpatialStructure);

         // A null or empty element collection leaves RelatedElements unset instead of writing an
         // empty list.
         if (rel.RelatedElements != null && rel.RelatedElements.Count > 0)
         {
            List<IFCAnyHandle> relatedElements = new List<IFCAnyHandle>();
            foreach (var src in rel.RelatedElements)
            {
               // Each element goes through its own converter and cache, so an element already
               // written elsewhere is referenced again, not duplicated.
               var target = src.ToIFCAnyHandle();
               if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
                  relatedElements.Add(target);
            }

            // If every element conversion gives an empty handle, the attribute stays unset. For
            // example, three elements with one empty handle give a list of two.
            if (relatedElements.Count > 0)
               handle.SetAttribute("RelatedElements", relatedElements);
         }

         if (rel.RelatingStructure != null)
         {
            var target = rel.RelatingStructure.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatingStructure", target);
         }

         // The relation gets only root attributes from SetRoot and is cached after both ends are
         // set, so a later lookup by this EIN finds the finished entity.
         SetRoot(rel, handle);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Relates one building element to its coverings; the single element and the covering list
      /// are handled separately, so either may be set without the other.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelCoversBldgElements rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelCoversBldgElements);

         // The building element is referenced only when its conversion gives a handle that holds a
         // value.
         if (rel.RelatingBuildingElement != null)
         {
            var target = rel.RelatingBuildingElement.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatingBuildingElement", target);
         }
         if (rel.RelatedCoverings != null && rel.RelatedCoverings.Count > 0)
         {
            List<IFCAnyHandle> relatedCoverings = new List<IFCAnyHandle>();
            foreach (var src in rel.RelatedCoverings)
            {
               var target = src.ToIFCAnyHandle();
               if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
                  relatedCoverings.Add(target);
            }

            if (relatedCoverings.Count > 0)
               handle.SetAttribute("RelatedCoverings", relatedCoverings);
         }

         SetRoot(rel, handle);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Relates a space to its coverings in the same way as the building element form, with the
      /// space as the single end.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelCoversSpaces rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelCoversSpaces);

         // A missing space or an empty space handle leaves RelatedSpace unset, and the coverings
         // are still processed.
         if (rel.RelatedSpace != null)
         {
            var target = rel.RelatedSpace.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatedSpace", target);
         }
         if (rel.RelatedCoverings != null && rel.RelatedCoverings.Count > 0)
         {
            List<IFCAnyHandle> relatedCoverings = new List<IFCAnyHandle>();
            foreach (var src in rel.RelatedCoverings)
            {
               var target = src.ToIFCAnyHandle();
               if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
                  relatedCoverings.Add(target);
            }

            if (relatedCoverings.Count > 0)
               handle.SetAttribute("RelatedCoverings", relatedCoverings);
         }

         SetRoot(rel, handle);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Relates an opening to the building element that fills it; both ends are single references
      /// and each is set only when its converted handle holds a value.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelFillsElement rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelFillsElement);

         // The opening is converted through its own converter, which builds its guid from its EIN,
         // so the same opening reached here and elsewhere maps to one entity.
         if (rel.RelatingOpeningElement != null)
         {
            var target = rel.RelatingOpeningElement.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatingOpeningElement", target);
         }
         if (rel.RelatedBuildingElement != null)
         {
            var target = rel.RelatedBuildingElement.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatedBuildingElement", target);
         }

         SetRoot(rel, handle);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Relates control elements to a flow element; the control list is filtered like the other
      /// relation lists before the flow element is set.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelFlowControlElements rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelFlowControlElements);

         if (rel.RelatedControlElements != null && rel.RelatedControlElements.Count > 0)
         {
            List<IFCAnyHandle> relatedControlElements = new List<IFCAnyHandle>();
            foreach (var src in rel.RelatedControlElements)
            {
               var target = src.ToIFCAnyHandle();
               if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
                  relatedControlElements.Add(target);
            }

            if (relatedControlElements.Count > 0)
               handle.SetAttribute("RelatedControlElements", relatedControlElements);
         }
         // The flow element is converted after the controls, and an empty handle leaves
         // RelatingFlowElement unset.
         if (rel.RelatingFlowElement != null)
         {
            var target = rel.RelatingFlowElement.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatingFlowElement", target);
         }

         SetRoot(rel, handle);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Relates an element to a feature that projects from it, converting each end through its own
      /// converter.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelProjectsElement rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelProjectsElement);

         if (rel.RelatingElement != null)
         {
            var target = rel.RelatingElement.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatingElement", target);
         }
         if (rel.RelatedFeatureElement != null)
         {
            // The feature end goes through the feature element converter chain, which picks the
            // narrowest feature type it knows.
            var target = rel.RelatedFeatureElement.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("RelatedFeatureElement", target);
         }

         SetRoot(rel, handle);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Unlike the other relations, this one is written only when both the voided element and the
      /// opening convert to handles with values.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcRelVoidsElement rel)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(rel.EIN);
         if (handle != null) return handle;

         // The null-conditional calls give null for a missing end, and both ends are converted
         // before anything is created for the relation.
         var relatingElement = rel.RelatingBuildingElement?.ToIFCAnyHandle();
         var relatedOpening = rel.RelatedOpeningElement?.ToIFCAnyHandle();
         // On a missing or empty end the method returns the null from the cache lookup, so no
         // relation entity is created and nothing is cached for this EIN; a later call tries
         // again.
         if (IFCAnyHandleUtil.IsNullOrHasNoValue(relatingElement) || IFCAnyHandleUtil.IsNullOrHasNoValue(relatedOpening))
            return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcRelVoidsElement);

         handle.SetAttribute("RelatingBuildingElement", relatingElement);
         handle.SetAttribute("RelatedOpeningElement", relatedOpening);

         // The guid comes from the entity type and the two end handles, so the same element and
         // opening pair gives the same guid input.
         string guid = GUIDUtil.GenerateIFCGuidFrom(GUIDUtil.CreateGUIDString(IFCEntityType.IfcRelVoidsElement, relatingElement, relatedOpening), true);
         SetRoot(rel, handle, guid);
         ASExporter.RegisterToCache(rel.EIN, handle);
         return handle;
      }
      #region IfcObject

      /// <summary>
      /// Picks the converter for an object definition by its runtime type and creates a plain
      /// IfcObjectDefinition only when no test matches.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcObjectDefinition def)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(def.EIN);
         if (handle != null) return handle;

         // Site, building and project are not created here; the handles already held by
         // ExporterCacheManager are returned and this EIN is not registered.
         if (def is IfcSite)
            return ExporterCacheManager.SiteExportInfo.SiteHandle;
         if (def is IfcBuilding)
            return ExporterCacheManager.BuildingHandle;
         if( def is IfcProject)
            return ExporterCacheManager.ProjectHandle;
         // The project test above must stay before this one, because a project is also an
         // IfcObject and would otherwise be sent down the object converter chain.
         if (def is IfcObject)
            return ((IfcObject)def).ToIFCAnyHandle();
         if (def is IfcTypeObject)
            return ((IfcTypeObject)def).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcObjectDefinition);

         SetRoot(def, handle);
         ASExporter.RegisterToCache(def.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Sends an object to the converter of the first matching subtype, in the order tested below,
      /// and creates a plain IfcObject filled through SetObject only when none match.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcObject obj)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(obj.EIN);
         if (handle != null) return handle;

         if (obj is IfcActor)
            return ((IfcActor)obj).ToIFCAnyHandle();
         if (obj is IfcControl)
            return ((IfcControl)obj).ToIFCAnyHandle();
         if (obj is IfcGroup)
            return ((IfcGroup)obj).ToIFCAnyHandle();
         if (obj is IfcProcess)
            return ((IfcProcess)obj).ToIFCAnyHandle();
         if (obj is IfcProduct)
            return ((IfcProduct)obj).ToIFCAnyHandle();
         // A project reaching this method, rather than through IfcObjectDefinition, is converted
         // by the project converter instead of taken from ExporterCacheManager.
         if (obj is IfcProject)
            return ((IfcProject)obj).ToIFCAnyHandle();
         if (obj is IfcResource)
            return ((IfcResource)obj).ToIFCAnyHandle();
         
         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcObject);

         SetObject(obj, handle);
         ASExporter.RegisterToCache(obj.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Converts an actor, handing occupants to their own converter; otherwise a plain IfcActor is
      /// filled through SetActor.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcActor actor)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(actor.EIN);
         if (handle != null) return handle;

         if (actor is IfcOccupant)
            return ((IfcOccupant)actor).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcActor);

         SetActor(actor, handle);
         ASExporter.RegisterToCache(actor.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Occupants are filled through SetActor like any actor, after their own predefined type is
      /// set.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcOccupant occupant)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(occupant.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcOccupant);
         // The predefined type is written as an IFC enumeration value only when present; otherwise
         // the attribute is left unset.
         if (occupant.PredefinedType != null)
            handle.SetAttribute("PredefinedType", occupant.PredefinedType.ToIFCEnumeration());
         SetActor(occupant, handle);
         ASExporter.RegisterToCache(occupant.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Converts a product by handing it to the converter of the first matching subtype and
      /// creating a plain IfcProduct filled through SetProduct only when none match.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcProduct product)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(product.EIN);
         if (handle != null) return handle;

         // Elements are passed an explicit null argument, so the element converter receives no
         // value from this path.
         if (product is IfcElement)
            return ((IfcElement)product).ToIFCAnyHandle(null);
         if (product is IfcPort)
            return ((IfcPort)product).ToIFCAnyHandle();
         if (product is IfcStructuralItem)
            return ((IfcStructuralItem)product).ToIFCAnyHandle();
         if(product is IfcStructuralActivity)
            return ((IfcStructuralActivity)product).ToIFCAnyHandle();
         if (product is IfcAnnotation)
            return ((IfcAnnotation)product).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProduct);

         SetProduct(product, handle);
            ASExporter.RegisterToCache(product.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Converts a port, sending distribution ports to their own converter so their flow direction
      /// is written.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcPort port)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(port.EIN);
         if (handle != null) return handle;

         if (port is IfcDistributionPort)
            return ((IfcDistributionPort)port).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPort);

         SetProduct(port, handle);
         ASExporter.RegisterToCache(port.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Creates a distribution port entity and fills inherited product attributes through
      /// SetProduct after its own attribute.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcDistributionPort port)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(port.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDistributionPort);

         // A missing flow direction leaves the attribute unset; a present one is converted to an
         // IFC enumeration value.
         if (port.FlowDirection != null)
            handle.SetAttribute("FlowDirection", port.FlowDirection.ToIFCEnumeration());

         SetProduct(port, handle);
         ASExporter.RegisterToCache(port.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Creates an annotation entity with only the product attributes that SetProduct fills.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcAnnotation annotation)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(annotation.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcAnnotation);

         SetProduct(annotation, handle);
         ASExporter.RegisterToCache(annotation.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Converts a structural activity, sending actions and reactions to their own converters
      /// before falling back to a plain IfcStructuralActivity filled through SetStructuralActivity.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralActivity activity)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(activity.EIN);
         if (handle != null) return handle;

         if (activity is IfcStructuralAction)
            return ((IfcStructuralAction)activity).ToIFCAnyHandle();
         if (activity is IfcStructuralReaction)
            return ((IfcStructuralReaction)activity).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralActivity);

         SetStructuralActivity(activity, handle);
         ASExporter.RegisterToCache(activity.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Sends point, linear and planar actions to their own converters, tested in that order.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralAction action)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(action.EIN);
         if (handle != null) return handle;

         if (action is IfcStructuralPointAction)
            return ((IfcStructuralPointAction)action).ToIFCAnyHandle();
         if (action is IfcStructuralLinearAction)
            return ((IfcStructuralLinearAction)action).ToIFCAnyHandle();
         if (action is IfcStructuralPlanarAction)
            return ((IfcStructuralPlanarAction)action).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralLinearAction);

         SetStructuralAction(action, handle);
         ASExporter.RegisterToCache(action.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Creates a point action entity with only the attributes SetStructuralAction fills.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralPointAction action)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(action.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralPointAction);

         SetStructuralAction(action, handle);

         ASExporter.RegisterToCache(action.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Converts a linear action, sending varying linear actions to their own converter before
      /// creating a plain linear action filled through SetStructuralLinearAction.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLinearAction action)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(action.EIN);
         if (handle != null) return handle;

         if (action is IfcStructuralLinearActionVarying)
            return ((IfcStructuralLinearActionVarying)action).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralLinearAction);

         SetStructuralLinearAction(action, handle);
         ASExporter.RegisterToCache(action.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Creates a varying linear action with its load location and subsequent loads, then fills
      /// the shared linear action attributes.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralLinearActionVarying action)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(action.EIN);
         if (handle != null) return handle;

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralLinearActionVarying);

         // The load location is converted through its own converter and set only when its handle
         // holds a value.
         if (action.VaryingAppliedLoadLocation != null)
         {
            var target = action.VaryingAppliedLoadLocation.ToIFCAnyHandle();
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
               handle.SetAttribute("VaryingAppliedLoadLocation", target);
         }
         // Subsequent loads are converted one by one; empty handles are dropped, and the attribute
         // stays unset when none survive.
         if (action.SubsequentAppliedLoads != null && action.SubsequentAppliedLoads.Count > 0)
         {
            List<IFCAnyHandle> subsequentAppliedLoads = new List<IFCAnyHandle>();
            foreach (var src in action.SubsequentAppliedLoads)
            {
               var target = src.ToIFCAnyHandle();
               if (IFCAnyHandleUtil.IsNullOrHasNoValue(target) == false)
                  subsequentAppliedLoads.Add(target);
            }

            if (subsequentAppliedLoads.Count > 0)
               handle.SetAttribute("SubsequentAppliedLoads", subsequentAppliedLoads);
         }

         // SetStructuralLinearAction is used here too, so a varying action gets the same inherited
         // attributes as a plain linear action.
         SetStructuralLinearAction(action, handle);
         ASExporter.RegisterToCache(action.EIN, handle);
         return handle;
      }
      /// <summary>
      /// Converts a planar action, sending varying planar actions to their own converter before
      /// creating a plain planar action filled through SetStructuralPlanarAction.
      /// </summary>
      public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralPlanarAction action)
      {
         IFCAnyHandle handle = ASExporter.GetHandleFromCache(action.EIN);
         if (handle != null) return handle;

         if (action is IfcStructuralPlanarActionVarying)
            return ((IfcStructuralPlanarActionVarying)action).ToIFCAnyHandle();

         handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcStructuralPlanarAction);

         SetStructuralPlanarAction(action, handle);
         ASExporter.RegisterToCache(action.EIN, handle);
         return handle;
      }
      #endregion
   }
}
