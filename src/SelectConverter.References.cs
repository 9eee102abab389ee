using Autodesk.Revit.DB.IFC;
using IFC2X3;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    /// <summary>
    /// Select converters for classifications, documents, libraries, materials, object references
    /// and structural activity assignments.
    /// </summary>
    public static partial class SelectConverter
    {
        /// <summary>
        /// Converts the selected classification notation or classification reference; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(IfcClassificationNotationSelect select)
        {
            object value = select?.Value;
            if (value is IfcClassificationNotation notation)
                return notation.ToIFCAnyHandle();
            if (value is IfcClassificationReference reference)
                return reference.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts the selected document reference or document information; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(IfcDocumentSelect select)
        {
            object value = select?.Value;
            if (value is IfcDocumentReference reference)
                return reference.ToIFCAnyHandle();
            if (value is IfcDocumentInformation information)
                return information.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts the selected library reference or library information; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(IfcLibrarySelect select)
        {
            object value = select?.Value;
            if (value is IfcLibraryReference reference)
                return reference.ToIFCAnyHandle();
            if (value is IfcLibraryInformation information)
                return information.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts the selected material, material list, layer set usage, layer set or layer; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(IfcMaterialSelect select)
        {
            object value = select?.Value;
            if (value is IfcMaterial material)
                return material.ToIFCAnyHandle();
            if (value is IfcMaterialList list)
                return list.ToIFCAnyHandle();
            if (value is IfcMaterialLayerSetUsage usage)
                return usage.ToIFCAnyHandle();
            if (value is IfcMaterialLayerSet layerSet)
                return layerSet.ToIFCAnyHandle();
            if (value is IfcMaterialLayer layer)
                return layer.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts the referenced object through the converter of its type; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcObjectReferenceSelect select)
        {
            object value = select?.Value;
            if (value is IfcMaterial material)
                return material.ToIFCAnyHandle();
            if (value is IfcPerson person)
                return person.ToIFCAnyHandle();
            if (value is IfcDateAndTime dateAndTime)
                return dateAndTime.ToIFCAnyHandle();
            if (value is IfcMaterialList list)
                return list.ToIFCAnyHandle();
            if (value is IfcOrganization organization)
                return organization.ToIFCAnyHandle();
            if (value is IfcCalendarDate date)
                return date.ToIFCAnyHandle();
            if (value is IfcLocalTime time)
                return time.ToIFCAnyHandle();
            if (value is IfcPersonAndOrganization personAndOrganization)
                return personAndOrganization.ToIFCAnyHandle();
            if (value is IfcMaterialLayer layer)
                return layer.ToIFCAnyHandle();
            if (value is IfcExternalReference reference)
                return reference.ToIFCAnyHandle();
            if (value is IfcAppliedValue appliedValue)
                return appliedValue.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts the selected structural item or element through RootConverter; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcStructuralActivityAssignmentSelect select)
        {
            object value = select?.Value;
            if (value is IfcStructuralItem item)
                return item.ToIFCAnyHandle();
            if (value is IfcElement element)
                return element.ToIFCAnyHandle(null);

            return null;
        }
    }
}
