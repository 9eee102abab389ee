using System;
using Autodesk.Revit.DB.IFC;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class EnumsConverters
    {
        /// <summary>
        /// Converts an IFC 2x3 enumeration value into the file's enumeration value of the same item.
        /// </summary>
        public static IFCData ToIFCEnumeration<T>(this T? value) where T : struct, Enum
        {
            return IFCData.CreateEnumeration(value.Value.ToString());
        }
    }
}
