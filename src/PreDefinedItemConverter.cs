/*
 * Converts IFC2X3 predefined items (text fonts, colours and symbols) into handles in
 * ASExporter.EDMFile, using the same EIN cache pattern: look up first, otherwise create, fill and
 * register. The base overload dispatches to the font, colour and symbol overloads. The font and
 * colour overloads choose between a draughting entity and the general one, and the font overload
 * hands font models to their own converter. SetPreDefinedItem writes the shared Name attribute
 * last.
 */
using System.Linq;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class PreDefinedItemConverter
    {
        /// <summary>
        /// Catch-all for items reached through the base type. An item that is none of the three
        /// known kinds becomes a plain IfcPreDefinedItem carrying only Name.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPreDefinedItem item) {
            var handle = ASExporter.GetHandleFromCache (item.EIN);
            if (handle != null)
                return handle;

            if (item is IfcPreDefinedTextFont) {
                return ((IfcPreDefinedTextFont)item).ToIFCAnyHandle ();
            } else if (item is IfcPreDefinedColour) {
                return ((IfcPreDefinedColour)item).ToIFCAnyHandle ();
            } else if (item is IfcPreDefinedSymbol) {
                return ((IfcPreDefinedSymbol)item).ToIFCAnyHandle ();
            }

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPreDefinedItem);
            item.SetPreDefinedItem(handle);
            ASExporter.RegisterToCache (item.EIN, handle);
            return handle;
        }


        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPreDefinedTextFont font) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (font.EIN);
            if (handle != null)
                return handle;

            // A draughting font gets its own entity type but is filled the same way as a general
            // predefined font. A font model returns early because it has more attributes and does
            // its own cache check and registration.
            if (font is IfcDraughtingPreDefinedTextFont) {
                handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcDraughtingPreDefinedTextFont);
            } else if (font is IfcTextStyleFontModel) {
                return ((IfcTextStyleFontModel)font).ToIFCAnyHandle ();
            } else {
                handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPreDefinedTextFont);
            }

            font.SetPreDefinedItem (handle);
            ASExporter.RegisterToCache (font.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Each font attribute is written only when present. FontFamily is written as a list of
        /// each entry's Value, and only when the list has at least one entry; e.g. two families
        /// yield a two-element list, and none yields no attribute.
        /// </summary>
        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcTextStyleFontModel model) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (model.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcTextStyleFontModel);

            if (model.FontFamily != null && model.FontFamily.Count > 0) {
                IFCAnyHandleUtil.SetAttribute (handle, "FontFamily", model.FontFamily.Select (xx => xx.Value).ToList ());
            }

            if (model.FontStyle != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "FontStyle", model.FontStyle.Value);
            }

            if (model.FontVariant != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "FontVariant", model.FontVariant.Value);
            }

            if (model.FontWeight != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "FontWeight", model.FontWeight.Value);
            }

            // Unlike the other attributes, this tests the Value inside FontSize and then writes
            // the result of ToValue(), not Value itself.
            if (model.FontSize.Value != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "FontSize", model.FontSize.ToValue ());
            }

            model.SetPreDefinedItem (handle);
            ASExporter.RegisterToCache (model.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPreDefinedColour colour) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (colour.EIN);
            if (handle != null)
                return handle;

            // Only the entity type differs between the two branches; both then get Name and
            // registration.
            if (colour is IfcDraughtingPreDefinedColour) {
                handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcDraughtingPreDefinedColour);
            } else {
                handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPreDefinedColour);
            }

            colour.SetPreDefinedItem (handle);
            ASExporter.RegisterToCache (colour.EIN, handle);
            return handle;
        }

        public static Autodesk.Revit.DB.IFC.IFCAnyHandle ToIFCAnyHandle (this IfcPreDefinedSymbol symbol) {
            Autodesk.Revit.DB.IFC.IFCAnyHandle handle = ASExporter.GetHandleFromCache (symbol.EIN);
            if (handle != null)
                return handle;

            // A symbol carries only the Name attribute here.
            handle = IFCAnyHandleUtil.CreateInstance (ASExporter.EDMFile, IFCEntityType.IfcPreDefinedSymbol);
            symbol.SetPreDefinedItem (handle);
            ASExporter.RegisterToCache (symbol.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Name is written whenever the wrapper exists, even when its text is empty. This differs
        /// from the quantity converters, which skip empty strings.
        /// </summary>
        static void SetPreDefinedItem (this IfcPreDefinedItem item, Autodesk.Revit.DB.IFC.IFCAnyHandle handle) {
            if (item.Name != null) {
                IFCAnyHandleUtil.SetAttribute (handle, "Name", item.Name.Value);
            }
        }
    }
}
