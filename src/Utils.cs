using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static class Utils
    {
        /// <summary>
        /// Converts a length of the steel model (mm) into the file's length unit.
        /// </summary>
        public static double ToScaledLength(this double value)
        {
            return value / ASExporter.lengthScaleFactor;
        }

        /// <summary>
        /// Converts an area of the steel model (m2) into the file's area unit.
        /// </summary>
        public static double ToScaledArea(this double value)
        {
            return value / ASExporter.areaScaleFactor;
        }

        /// <summary>
        /// Converts a volume of the steel model (m3) into the file's volume unit.
        /// </summary>
        public static double ToScaledVolume(this double value)
        {
            return value / ASExporter.volumeScaleFactor;
        }

        /// <summary>
        /// Sets the attribute to the value, when there is one.
        /// </summary>
        public static void SetSingleIfcValue(IFCAnyHandle handle, string name, IfcValue value)
        {
            bool isList;
            List<IFCData> datas = value.ToIFCData(out isList, false);
            if (datas == null)
                return;

            if (isList)
                IFCAnyHandleUtil.SetAttribute(handle, name, datas);
            else
                IFCAnyHandleUtil.SetAttribute(handle, name, datas.First());
        }

        /// <summary>
        /// Sets the attribute to the list of the values, when there are any.
        /// </summary>
        public static void SetMultipleIfcValue(IFCAnyHandle handle, string name, List<IfcValue> values)
        {
            if (values == null || values.Count == 0)
                return;

            List<IFCData> datas = new List<IFCData>();
            foreach (IfcValue value in values)
            {
                bool isList;
                List<IFCData> valueDatas = value.ToIFCData(out isList, false);
                if (valueDatas == null)
                    continue;
                if (isList)
                    datas.Add(IFCData.CreateAggregate(valueDatas));
                else
                    datas.AddRange(valueDatas);
            }
            if (datas.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, name, datas);
        }
    }
}
