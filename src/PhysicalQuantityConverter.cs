/*
 * Converts IFC2X3 physical quantity objects into entity handles in the export file held by
 * ASExporter.EDMFile. Each ToIFCAnyHandle overload first looks up the object's EIN in the exporter
 * cache and returns any handle it finds. Otherwise it creates the entity of the matching type,
 * writes its attributes, and registers the new handle under that EIN. The base-type overloads only
 * dispatch to the most specific overload, which does its own cache check.
 * SetPhysicalSimpleQuantity writes Unit and SetPhysicalQuantity writes Name and Description; they
 * are chained, so every simple quantity gets all three.
 */
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class PhysicalQuantityConverter
    {
        /// <summary>
        /// Entry point for any quantity reached through its base type. Returning a cached handle
        /// first means an object that was already exported, by whichever overload, is not created a
        /// second time.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPhysicalQuantity quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            // Subtypes go to their own overloads, which create the more specific entity type. Only
            // an object matching neither falls through to a plain IfcPhysicalQuantity entity
            // carrying just Name and Description.
            if (quantity is IfcPhysicalSimpleQuantity) {
                return ((IfcPhysicalSimpleQuantity)quantity).ToIFCAnyHandle ();
            } else if (quantity is IfcPhysicalComplexQuantity) {
                return ((IfcPhysicalComplexQuantity)quantity).ToIFCAnyHandle ();
            }

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPhysicalQuantity);
            quantity.SetPhysicalQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Same dispatch one level down: each of the six measure kinds has its own overload. A
        /// simple quantity that is none of them still gets Unit, Name and Description through
        /// SetPhysicalSimpleQuantity.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPhysicalSimpleQuantity quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            if (quantity is IfcQuantityLength) {
                return ((IfcQuantityLength)quantity).ToIFCAnyHandle ();
            } else if (quantity is IfcQuantityArea) {
                return ((IfcQuantityArea)quantity).ToIFCAnyHandle ();
            } else if (quantity is IfcQuantityVolume) {
                return ((IfcQuantityVolume)quantity).ToIFCAnyHandle ();
            } else if (quantity is IfcQuantityCount) {
                return ((IfcQuantityCount)quantity).ToIFCAnyHandle ();
            } else if (quantity is IfcQuantityWeight) {
                return ((IfcQuantityWeight)quantity).ToIFCAnyHandle ();
            } else if (quantity is IfcQuantityTime) {
                return ((IfcQuantityTime)quantity).ToIFCAnyHandle ();
            }

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPhysicalSimpleQuantity);
            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcQuantityLength quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            // Each measure overload follows this pattern. It creates the specific entity and
            // writes the value attribute only when the wrapper is present, so an absent value
            // stays unset. It then adds Unit, Name and Description and registers the handle. The
            // attribute name string must match the IFC attribute of that entity, e.g.
            // "LengthValue" for IfcQuantityLength.
            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcQuantityLength);
            if (quantity.LengthValue != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "LengthValue", quantity.LengthValue.Value);
            }

            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcQuantityArea quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcQuantityArea);
            if (quantity.AreaValue != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "AreaValue", quantity.AreaValue.Value);
            }

            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcQuantityVolume quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcQuantityVolume);
            if (quantity.VolumeValue != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "VolumeValue", quantity.VolumeValue.Value);
            }

            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcQuantityCount quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcQuantityCount);
            if (quantity.CountValue != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "CountValue", quantity.CountValue.Value);
            }

            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcQuantityWeight quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcQuantityWeight);
            if (quantity.WeightValue != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "WeightValue", quantity.WeightValue.Value);
            }

            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcQuantityTime quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcQuantityTime);
            if (quantity.TimeValue != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "TimeValue", quantity.TimeValue.Value);
            }

            quantity.SetPhysicalSimpleQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Builds a grouping quantity. Child quantities are converted first, through the base-type
        /// overload, so each child is created and cached, or taken from the cache, before the
        /// parent is registered.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPhysicalComplexQuantity quantity) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (quantity.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPhysicalComplexQuantity);
            // A null or empty child collection leaves HasQuantities unset. Children whose handle
            // is null or has no value are dropped. If all are dropped, e.g. three children that
            // all yield empty handles, the attribute is still left unset rather than written as an
            // empty list.
            if (quantity.HasQuantities != null && quantity.HasQuantities.Count > 0) {
                var quants = new System.Collections.Generic.List<Autodesk.Revit.DB.IFC.IFCAnyHandle> ();
                foreach (var item in quantity.HasQuantities) {
                    var subQuant = item.ToIFCAnyHandle ();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue (subQuant))
                        quants.Add (subQuant);
                }

                if (quants.Count > 0) {
                    IFCAnyHandleUtil.SetAttribute (handle, "HasQuantities", quants);
                }
            }

            // These three optional strings are handled like Name and Description: written only
            // when the wrapper exists and its text is non-empty, so an empty string never reaches
            // the file.
            if (quantity.Discrimination != null && !string.IsNullOrEmpty (quantity.Discrimination.Value)) {
                IFCAnyHandleUtil.SetAttribute (handle, "Discrimination", quantity.Discrimination.Value);
            }

            if (quantity.Quality != null && !string.IsNullOrEmpty (quantity.Quality.Value)) {
                IFCAnyHandleUtil.SetAttribute (handle, "Quality", quantity.Quality.Value);
            }

            if (quantity.Usage != null && !string.IsNullOrEmpty (quantity.Usage.Value)) {
                IFCAnyHandleUtil.SetAttribute (handle, "Usage", quantity.Usage.Value);
            }

            // A complex quantity has no Unit here, so it goes straight to SetPhysicalQuantity
            // instead of the simple-quantity helper.
            quantity.SetPhysicalQuantity (handle);
            ASExporter.RegisterToCache (quantity.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Writes the attributes common to every quantity. Each creating method calls it last,
        /// after the type-specific attributes; a null wrapper or an empty string leaves the
        /// attribute unset.
        /// </summary>
        static void SetPhysicalQuantity (this IfcPhysicalQuantity quantity, Autodesk.Revit.DB.IFC.IFCAnyHandle handle) {
            if (quantity.Name != null && !string.IsNullOrEmpty (quantity.Name.Value)) {
                IFCAnyHandleUtil.SetAttribute (handle, "Name", quantity.Name.Value);
            }
            if (quantity.Description != null && !string.IsNullOrEmpty (quantity.Description.Value)) {
                IFCAnyHandleUtil.SetAttribute (handle, "Description", quantity.Description.Value);
            }
        }

        /// <summary>
        /// Converts Unit through its own ToIFCAnyHandle and attaches it only when the result is
        /// usable. It then delegates to SetPhysicalQuantity, so callers of this helper need not
        /// call both.
        /// </summary>
        static void SetPhysicalSimpleQuantity (this IfcPhysicalSimpleQuantity quantity, Autodesk.Revit.DB.IFC.IFCAnyHandle handle) {
            if (quantity.Unit != null) {
                var unitHandle = quantity.Unit.ToIFCAnyHandle ();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue (unitHandle))
                    IFCAnyHandleUtil.SetAttribute (handle, "Unit", unitHandle);
            }
            quantity.SetPhysicalQuantity (handle);
        }
    }
}
