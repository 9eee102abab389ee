// Stand-in for the host's IFC exporter toolkit (Revit.IFC.*): entity creation and attribute setting
// on the host's IFC file, IFC GUIDs, and the exporter's caches (export options, levels and the
// project, site, building and owner-history handles), plus the status bar, which prints its line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;
using Revit.IFC.Common.Enums;

namespace Revit.IFC.Common.Utility
{
    public static class IFCAnyHandleUtil
    {
        public static IFCAnyHandle CreateInstance(IFCFile file, IFCEntityType type) => file.CreateInstance(type.ToString());

        public static bool IsNullOrHasNoValue(IFCAnyHandle handle) => handle == null || !handle.HasValue;

        public static void SetAttribute(this IFCAnyHandle handle, string name, IFCData value) => handle.SetAttribute(name, value);
        public static void SetAttribute(this IFCAnyHandle handle, string name, IFCAnyHandle value) => handle.SetAttribute(name, IFCData.CreateIFCAnyHandle(value));
        public static void SetAttribute(this IFCAnyHandle handle, string name, string value) => handle.SetAttribute(name, IFCData.CreateString(value));
        public static void SetAttribute(this IFCAnyHandle handle, string name, double value) => handle.SetAttribute(name, IFCData.CreateDouble(value));
        public static void SetAttribute(this IFCAnyHandle handle, string name, int value) => handle.SetAttribute(name, IFCData.CreateInteger(value));
        public static void SetAttribute(this IFCAnyHandle handle, string name, bool value) => handle.SetAttribute(name, IFCData.CreateBoolean(value));
        public static void SetAttribute(this IFCAnyHandle handle, string name, IEnumerable<IFCData> values) => handle.SetAttribute(name, IFCData.CreateAggregate(values));
        public static void SetAttribute(this IFCAnyHandle handle, string name, IEnumerable<IFCAnyHandle> values) => handle.SetAttribute(name, values.Select(IFCData.CreateIFCAnyHandle));
        public static void SetAttribute(this IFCAnyHandle handle, string name, IEnumerable<string> values) => handle.SetAttribute(name, values.Select(IFCData.CreateString));
        public static void SetAttribute(this IFCAnyHandle handle, string name, IEnumerable<double> values) => handle.SetAttribute(name, values.Select(IFCData.CreateDouble));
        public static void SetAttribute(this IFCAnyHandle handle, string name, IEnumerable<int> values) => handle.SetAttribute(name, values.Select(IFCData.CreateInteger));
    }

    public static class GUIDUtil
    {
        private const string Base64Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        /// <summary>Joins the entity type and the given parts into the text that a GUID is made from.</summary>
        public static string CreateGUIDString(IFCEntityType type, params object[] parts) =>
            type + ":" + string.Join("|", parts.Select(p => p?.ToString()));

        /// <summary>A deterministic 22-character IFC GUID: the MD5 hash of the text, in IFC's base-64 form.</summary>
        public static string GenerateIFCGuidFrom(string text, bool ignored)
        {
            byte[] bytes = MD5.HashData(Encoding.UTF8.GetBytes(text));
            var result = new StringBuilder();
            result.Append(Base64Chars[bytes[0] >> 6]).Append(Base64Chars[bytes[0] & 63]);
            for (int i = 1; i < 16; i += 3)
            {
                int n = (bytes[i] << 16) | (bytes[i + 1] << 8) | bytes[i + 2];
                for (int shift = 18; shift >= 0; shift -= 6)
                    result.Append(Base64Chars[(n >> shift) & 63]);
            }
            return result.ToString();
        }
    }
}

namespace Revit.IFC.Export.Utility
{
    public static class ExporterUtil
    {
        public static void SetGlobalId(IFCAnyHandle handle, string globalId, object element) =>
            handle.SetAttribute("GlobalId", IFCData.CreateString(globalId));
    }

    public class ExportOptionsCache
    {
        public View FilterViewForExport { get; set; }
        public bool IsExportingSeparateLink { get; set; }

        public bool ExportingSeparateLink() => IsExportingSeparateLink;
    }

    public class LevelInfoCache
    {
        private readonly Dictionary<ElementId, IFCLevelInfo> levels = new Dictionary<ElementId, IFCLevelInfo>();

        public void AddLevelInfo(ElementId levelId, IFCLevelInfo levelInfo) => levels[levelId] = levelInfo;

        /// <summary>The level ids, lowest elevation first.</summary>
        public IList<ElementId> GetLevelsByElevation() => levels.OrderBy(l => l.Value.Elevation).Select(l => l.Key).ToList();

        public IFCLevelInfo GetLevelInfo(ElementId levelId) => levels.TryGetValue(levelId, out var info) ? info : null;
    }

    public class SiteExportInfo
    {
        public IFCAnyHandle SiteHandle { get; set; }
    }

    public static class ExporterCacheManager
    {
        public static ExportOptionsCache ExportOptionsCache { get; set; } = new ExportOptionsCache();
        public static LevelInfoCache LevelInfoCache { get; set; } = new LevelInfoCache();
        public static SiteExportInfo SiteExportInfo { get; set; } = new SiteExportInfo();
        public static IFCAnyHandle BuildingHandle { get; set; }
        public static IFCAnyHandle ProjectHandle { get; set; }
        public static IFCAnyHandle OwnerHistoryHandle { get; set; }
    }

    public class RevitStatusBar
    {
        public static RevitStatusBar Create() => new RevitStatusBar();

        /// <summary>
        /// The text goes to the console here, unlike the exporter's status bar class, which shows
        /// it in Revit's status bar.
        /// </summary>
        public void Set(string text) => Console.WriteLine(text);
    }
}
