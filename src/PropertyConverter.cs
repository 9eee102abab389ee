/*
 * Turns IFC2X3 property objects into entity handles in the export file, so that each object
 * becomes exactly one entity made for its most derived type. Each overload returns a handle
 * already cached for the object's EIN. Otherwise it creates the entity and writes its own
 * attributes, then the shared Name and Description through SetProperty, and registers the handle
 * last. Nested parts are converted into their own handles before they are attached, and any that
 * yield no usable handle are left out. The two base overloads only dispatch: complex or simple,
 * then one of six simple kinds, and they fall back to a plain entity of the base type.
 */
using IFC2X3;
using System.Collections.Generic;
using System.Linq;
using Revit.IFC.Common.Utility;
using Revit.IFC.Common.Enums;
using Autodesk.Revit.DB.IFC;
namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class PropertyConverter
    {

        /// <summary>
        /// General entry point. An object of a known subtype goes to that subtype's overload. Only
        /// an object that is neither complex nor simple becomes a bare IfcProperty entity with just
        /// Name and Description.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcProperty property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // General case
            if (property is IfcComplexProperty)
                return (property as IfcComplexProperty).ToIFCAnyHandle();
            if (property is IfcSimpleProperty)
                return (property as IfcSimpleProperty).ToIFCAnyHandle();

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcProperty);

            // Set attributes
            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// A complex property groups child properties under a usage name. Each child goes through
        /// the general overload, so children of any kind, including nested complex properties, are
        /// converted recursively.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcComplexProperty property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcComplexProperty);

            // Set attributes
            if (property.UsageName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UsageName", property.UsageName.Value);

            // A null or empty child collection leaves HasProperties unset and skips the loop.
            if (property.HasProperties != null && property.HasProperties.Count > 0)
            {
                List<IFCAnyHandle> hasProperties = new List<IFCAnyHandle>();
                foreach (IfcProperty elem in property.HasProperties)
                {
                    // Calling the IfcProperty overload here lets each child pick its own subtype
                    // handler and reuse any handle it already has.
                    IFCAnyHandle elemHandle = elem.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(elemHandle))
                        hasProperties.Add(elemHandle);
                }
                // Only usable child handles are kept. With three children where one yields no
                // value, the list holds two handles. If none are usable, the attribute stays unset
                // rather than being written as an empty list.
                if (hasProperties.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "HasProperties", hasProperties);
            }

            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Sends each of the six simple property kinds to its own overload. An object of none of
        /// them gets a bare IfcSimpleProperty entity with only the shared attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcSimpleProperty property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // General case
            if (property is IfcPropertySingleValue)
                return (property as IfcPropertySingleValue).ToIFCAnyHandle();
            if (property is IfcPropertyEnumeratedValue)
                return (property as IfcPropertyEnumeratedValue).ToIFCAnyHandle();
            if (property is IfcPropertyBoundedValue)
                return (property as IfcPropertyBoundedValue).ToIFCAnyHandle();
            if (property is IfcPropertyTableValue)
                return (property as IfcPropertyTableValue).ToIFCAnyHandle();
            if (property is IfcPropertyReferenceValue)
                return (property as IfcPropertyReferenceValue).ToIFCAnyHandle();
            if (property is IfcPropertyListValue)
                return (property as IfcPropertyListValue).ToIFCAnyHandle();

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcSimpleProperty);

            // Set attributes
            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Writes one nominal value and an optional unit. The value may come back as one item or as
        /// a list, and the attribute is written to match.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertySingleValue property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertySingleValue);
            // A "Span" property gets special handling of its nominal value.
            bool isSpanInNominalValue = false;
            if (property.Name == "Span")
                isSpanInNominalValue = true;
            // Set attributes
            bool isList = false;
            // ToIFCData reports through isList whether the value is a list. The span flag is
            // passed along to it.
            List<IFCData> datas = property.NominalValue.ToIFCData(out isList, isSpanInNominalValue);
            if (datas != null)
            {
                // For a single value, only the first element of the returned list is written.
                // Otherwise the whole list is written as the attribute. A null result leaves
                // NominalValue unset.
                if (!isList)
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "NominalValue", datas.First());
                }
                else
                {
                    IFCAnyHandleUtil.SetAttribute(handle, "NominalValue", datas);
                }
            }

            // The unit is attached only when its conversion gives a usable handle. This same check
            // is used for every unit in this file.
            IFCAnyHandle unitHandle = property.Unit.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "Unit", unitHandle);

            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Writes the chosen enumeration values and an optional reference to the enumeration they
        /// come from.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertyEnumeratedValue property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyEnumeratedValue);

            // The values list goes through the shared helper, which writes it under
            // EnumerationValues.
            Utils.SetMultipleIfcValue(handle, "EnumerationValues", property.EnumerationValues);

            if (property.EnumerationReference != null)
            {
                // The referenced enumeration becomes its own cached handle first, so several
                // properties that share one enumeration point to the same entity.
                IFCAnyHandle enumerationReferenceHandle = property.EnumerationReference.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(enumerationReferenceHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "EnumerationReference", enumerationReferenceHandle);
            }
            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Writes the upper and lower bounds, each through the single-value helper, and then an
        /// optional unit.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertyBoundedValue property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyBoundedValue);

            Utils.SetSingleIfcValue(handle, "UpperBoundValue", property.UpperBoundValue);
            Utils.SetSingleIfcValue(handle, "LowerBoundValue", property.LowerBoundValue);

            IFCAnyHandle unitHandle = property.Unit.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "Unit", unitHandle);
            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// A table property pairs defining values with defined values. It has an optional
        /// expression and a separate unit for each side.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertyTableValue property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyTableValue);

            // The two value lists are written independently of each other, each through the shared
            // helper.
            Utils.SetMultipleIfcValue(handle, "DefiningValues", property.DefiningValues);
            Utils.SetMultipleIfcValue(handle, "DefinedValues", property.DefinedValues);

            if (property.Expression != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Expression", property.Expression.Value);

            // The defining and defined units are converted and checked separately, so either one
            // can be missing while the other is set.
            IFCAnyHandle definingUnitHandle = property.DefiningUnit.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(definingUnitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "DefiningUnit", definingUnitHandle);

            IFCAnyHandle definedUnitHandle = property.DefinedUnit.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(definedUnitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "DefinedUnit", definedUnitHandle);

            property.SetProperty(handle);
            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Writes the usage name and the referenced object, which is attached only if its
        /// conversion gives a usable handle.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertyReferenceValue property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyReferenceValue);

            if (property.UsageName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UsageName", property.UsageName.Value);

            IFCAnyHandle propRefHandle = property.PropertyReference.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(propRefHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "PropertyReference", propRefHandle);

            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// Writes the list of values and an optional unit, then the shared attributes.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertyListValue property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyListValue);

            Utils.SetMultipleIfcValue(handle, "ListValues", property.ListValues);
            IFCAnyHandle unitHandle = property.Unit.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "Unit", unitHandle);

            property.SetProperty(handle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            return handle;
        }

        /// <summary>
        /// IfcPropertyEnumeration is not a property subtype in IFC2X3. It defines a named set of
        /// allowed values, so it sets Name itself and writes no Description.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPropertyEnumeration property)
        {
            // Use instance id to check if it is in the cache.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(property.EIN);
            if (handle != null)
                return handle;

            // Create instance
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPropertyEnumeration);

            // Name is written only when present, through the same null check SetProperty uses.
            if (property.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", property.Name.Value);

            Utils.SetMultipleIfcValue(handle, "EnumerationValues", property.EnumerationValues);

            IFCAnyHandle unitHandle = property.Unit.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "Unit", unitHandle);

            // Register into cache.
            ASExporter.RegisterToCache(property.EIN, handle);

            // Returned after registration, so later enumerated values that reference this
            // enumeration reuse the handle.
            return handle;
        }

        /// <summary>
        /// Writes Name and Description, the two attributes that every IfcProperty entity shares.
        /// Each property overload calls this after its own attributes and before cache
        /// registration, and each field is skipped when null.
        /// </summary>
        private static void SetProperty(this IfcProperty property, IFCAnyHandle handle)
        {
            if (property.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", property.Name.Value);

            if (property.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", property.Description.Value);
        }
    }
}
