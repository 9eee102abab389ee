// Stand-in for the host's database API (Autodesk.Revit.DB and .Steel): a document with its display
// units, views with the elements they show, categories with per-view visibility, steel subelements,
// and the links from steel objects to host elements. UnitUtils converts for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum DisplayUnit { IMPERIAL, METRIC }

    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
        public bool Equals(ForgeTypeId other) => other is not null && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;
    }

    public static class SpecTypeId
    {
        public static ForgeTypeId Length { get; } = new ForgeTypeId("spec:length");
        public static ForgeTypeId Area { get; } = new ForgeTypeId("spec:area");
        public static ForgeTypeId Volume { get; } = new ForgeTypeId("spec:volume");
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("unit:millimeters");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("unit:meters");
        public static ForgeTypeId SquareMeters { get; } = new ForgeTypeId("unit:squareMeters");
        public static ForgeTypeId CubicMeters { get; } = new ForgeTypeId("unit:cubicMeters");
    }

    public static class UnitUtils
    {
        // Size of one of each unit in the SI base unit of its kind (m, m2, m3).
        private static readonly Dictionary<ForgeTypeId, double> inBaseUnits = new Dictionary<ForgeTypeId, double>
        {
            { UnitTypeId.Millimeters, 0.001 },
            { UnitTypeId.Meters, 1.0 },
            { UnitTypeId.SquareMeters, 1.0 },
            { UnitTypeId.CubicMeters, 1.0 },
        };

        /// <summary>
        /// Only the four units listed above are known, so any other unit throws
        /// KeyNotFoundException. The stub does not check that both units measure the same kind of
        /// quantity, so square meters to meters returns the value unchanged; Revit throws
        /// ArgumentException for units that are not compatible.
        /// </summary>
        public static double Convert(double value, ForgeTypeId fromUnit, ForgeTypeId toUnit) =>
            value * inBaseUnits[fromUnit] / inBaseUnits[toUnit];
    }

    public class FormatOptions
    {
        private readonly ForgeTypeId unitTypeId;
        public FormatOptions(ForgeTypeId unitTypeId) { this.unitTypeId = unitTypeId; }
        public ForgeTypeId GetUnitTypeId() => unitTypeId;
    }

    public class Units
    {
        private readonly Dictionary<ForgeTypeId, FormatOptions> formatOptions = new Dictionary<ForgeTypeId, FormatOptions>();
        /// <summary>
        /// A spec whose options were never set throws KeyNotFoundException in this stub, while
        /// Revit returns format options for any valid spec.
        /// </summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) => formatOptions[specTypeId];
        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => formatOptions[specTypeId] = options;
    }

    public class ElementId : IEquatable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);
        public ElementId(long value) { Value = value; }
        public long Value { get; }
        public bool Equals(ElementId other) => other is not null && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => Value.ToString();
    }

    public class Document
    {
        public Document(DisplayUnit displayUnitSystem, Units units)
        {
            DisplayUnitSystem = displayUnitSystem;
            this.units = units;
        }

        private readonly Units units;

        public DisplayUnit DisplayUnitSystem { get; }
        public Units GetUnits() => units;

        public List<View> Views { get; } = new List<View>();

        /// <summary>Host elements that stand for steel objects, by the steel object's unique id.</summary>
        public Dictionary<string, ElementId> SteelElements { get; } = new Dictionary<string, ElementId>();

        public List<Subelement> Subelements { get; } = new List<Subelement>();
    }

    public class View
    {
        public View(Document document, ElementId id)
        {
            Document = document;
            Id = id;
            document.Views.Add(this);
        }

        public Document Document { get; }
        public ElementId Id { get; }

        /// <summary>The host elements that this view shows.</summary>
        public List<ElementId> ShownElementIds { get; } = new List<ElementId>();
    }

    public class FilteredElementCollector
    {
        private readonly View view;

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            view = document.Views.Single(v => v.Id == viewId);
        }

        /// <summary>
        /// Returns every element the view shows even though no filter was applied; Revit throws
        /// InvalidOperationException from ToElementIds on a collector without a filter.
        /// </summary>
        public ICollection<ElementId> ToElementIds() => view.ShownElementIds.ToList();
    }

    public class Category
    {
        private readonly HashSet<ElementId> hiddenInViews = new HashSet<ElementId>();

        public string Name { get; set; }
        public Category Parent { get; set; }

        public bool get_Visible(View view) => !hiddenInViews.Contains(view.Id);

        public void set_Visible(View view, bool visible)
        {
            if (visible)
                hiddenInViews.Remove(view.Id);
            else
                hiddenInViews.Add(view.Id);
        }
    }

    /// <summary>A part of a host element that stands for one steel object (a bolt of a connection, say).</summary>
    public class Subelement
    {
        public ElementId ParentId { get; set; }
        public Category Category { get; set; }
        public string SteelUniqueId { get; set; }
        public string SteelHandle { get; set; }
    }
}

namespace Autodesk.Revit.DB.Steel
{
    public static class SteelElementProperties
    {
        public static ElementId GetRevitId(Document document, string uniqueId) =>
            document.SteelElements.TryGetValue(uniqueId, out var id) ? id : ElementId.InvalidElementId;
    }
}
