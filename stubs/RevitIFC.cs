// Stand-in for the host's IFC file API (Autodesk.Revit.DB.IFC): an IFC file that keeps the entities
// created in it, in order, each with its attributes; typed attribute values; the exporter's bridge
// object; the product wrapper that records which level each product is added to; level data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB.IFC
{
    public class IFCFile
    {
        private readonly List<IFCAnyHandle> instances = new List<IFCAnyHandle>();

        public IReadOnlyList<IFCAnyHandle> Instances => instances;

        public IFCAnyHandle CreateInstance(string typeName)
        {
            var handle = new IFCAnyHandle(instances.Count + 1, typeName);
            instances.Add(handle);
            return handle;
        }
    }

    public class IFCAnyHandle
    {
        private readonly List<KeyValuePair<string, IFCData>> attributes = new List<KeyValuePair<string, IFCData>>();

        internal IFCAnyHandle(int id, string typeName)
        {
            Id = id;
            TypeName = typeName;
        }

        public int Id { get; }
        public string TypeName { get; }
        public bool HasValue => TypeName != null;
        public IReadOnlyList<KeyValuePair<string, IFCData>> Attributes => attributes;

        public IFCData GetAttribute(string name) => attributes.FirstOrDefault(a => a.Key == name).Value;

        public void SetAttribute(string name, IFCData value)
        {
            int index = attributes.FindIndex(a => a.Key == name);
            if (index >= 0)
                attributes[index] = new KeyValuePair<string, IFCData>(name, value);
            else
                attributes.Add(new KeyValuePair<string, IFCData>(name, value));
        }

        public override string ToString() => "#" + Id;
    }

    public enum IFCDataPrimitiveType { Integer, Double, String, Boolean, Enumeration, Instance, Aggregate }

    public class IFCData
    {
        private readonly object value;

        private IFCData(IFCDataPrimitiveType type, object value, string typeName)
        {
            PrimitiveType = type;
            this.value = value;
            TypeName = typeName;
        }

        public IFCDataPrimitiveType PrimitiveType { get; }

        /// <summary>The IFC defined type that the value is written as, or null for a plain value.</summary>
        public string TypeName { get; }

        public static IFCData CreateInteger(int value) => new IFCData(IFCDataPrimitiveType.Integer, value, null);
        public static IFCData CreateDouble(double value) => new IFCData(IFCDataPrimitiveType.Double, value, null);
        public static IFCData CreateString(string value) => new IFCData(IFCDataPrimitiveType.String, value, null);
        public static IFCData CreateBoolean(bool value) => new IFCData(IFCDataPrimitiveType.Boolean, value, null);
        public static IFCData CreateEnumeration(string value) => new IFCData(IFCDataPrimitiveType.Enumeration, value, null);
        public static IFCData CreateIFCAnyHandle(IFCAnyHandle value) => new IFCData(IFCDataPrimitiveType.Instance, value, null);
        public static IFCData CreateIntegerOfType(int value, string typeName) => new IFCData(IFCDataPrimitiveType.Integer, value, typeName);
        public static IFCData CreateDoubleOfType(double value, string typeName) => new IFCData(IFCDataPrimitiveType.Double, value, typeName);
        public static IFCData CreateStringOfType(string value, string typeName) => new IFCData(IFCDataPrimitiveType.String, value, typeName);
        public static IFCData CreateBooleanOfType(bool value, string typeName) => new IFCData(IFCDataPrimitiveType.Boolean, value, typeName);
        public static IFCData CreateAggregate(IEnumerable<IFCData> values) => new IFCData(IFCDataPrimitiveType.Aggregate, values.ToList(), null);

        public int AsInteger() => (int)value;
        public double AsDouble() => (double)value;
        public string AsString() => (string)value;
        public bool AsBoolean() => (bool)value;
        public IFCAnyHandle AsInstance() => (IFCAnyHandle)value;
        public IReadOnlyList<IFCData> AsAggregate() => (List<IFCData>)value;

        public override string ToString()
        {
            string text = PrimitiveType switch
            {
                IFCDataPrimitiveType.Double => ((double)value).ToString("0.0###########", CultureInfo.InvariantCulture),
                IFCDataPrimitiveType.String => "'" + value + "'",
                IFCDataPrimitiveType.Boolean => (bool)value ? ".T." : ".F.",
                IFCDataPrimitiveType.Enumeration => "." + value + ".",
                IFCDataPrimitiveType.Aggregate => "(" + string.Join(",", AsAggregate()) + ")",
                _ => value.ToString(),
            };
            return TypeName == null ? text : TypeName.ToUpperInvariant() + "(" + text + ")";
        }
    }

    /// <summary>The host exporter's bridge object: the file being written and its 3D context.</summary>
    public class ExporterIFC
    {
        private readonly IFCFile file;
        private readonly IFCAnyHandle context3D;

        public ExporterIFC(IFCFile file, IFCAnyHandle context3D)
        {
            this.file = file;
            this.context3D = context3D;
        }

        public IFCFile GetFile() => file;

        /// <summary>
        /// The identifier is ignored and every call returns the one handle given to the
        /// constructor, while the host returns the subcontext that matches the identifier asked
        /// for.
        /// </summary>
        public IFCAnyHandle Get3DContextHandle(string identifier) => context3D;
    }

    /// <summary>Extrusion data that the host keeps for a product; this stand-in keeps none.</summary>
    public class IFCExtrusionCreationData { }

    /// <summary>Collects the products of one export with the level each goes to.</summary>
    public class IFCProductWrapper : IDisposable
    {
        private readonly List<KeyValuePair<IFCAnyHandle, IFCLevelInfo>> elements = new List<KeyValuePair<IFCAnyHandle, IFCLevelInfo>>();

        public static IFCProductWrapper Create(ExporterIFC exporterIFC, bool allowRelateToLevel) => new IFCProductWrapper();

        /// <summary>Each added product with its level, null where it was added with no level.</summary>
        public IReadOnlyList<KeyValuePair<IFCAnyHandle, IFCLevelInfo>> Elements => elements;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The extrusion data argument is not kept, so FindExtrusionCreationParameters gives null
        /// for every handle; the host's wrapper returns the data an element was added with.
        /// </summary>
        public void AddElement(IFCAnyHandle handle, IFCLevelInfo levelInfo, IFCExtrusionCreationData data, bool relateToLevel)
        {
            if (handle == null)
                throw new ArgumentNullException(nameof(handle));
            elements.Add(new KeyValuePair<IFCAnyHandle, IFCLevelInfo>(handle, relateToLevel ? levelInfo : null));
        }

        public IFCExtrusionCreationData FindExtrusionCreationParameters(IFCAnyHandle handle) => null;

        public void Dispose() => IsDisposed = true;
    }

    /// <summary>A level as the exporter sees it: its name, placement and elevation range (file units).</summary>
    public class IFCLevelInfo
    {
        public string Name { get; set; }
        public double Elevation { get; set; }
        public double DistanceToNextLevel { get; set; }
        public IFCAnyHandle LocalPlacement { get; set; }
    }
}
