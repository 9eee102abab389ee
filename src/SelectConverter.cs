using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using EbInstanceModel;
using IFC2X3;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    /// <summary>
    /// Select converters for values, measures, units, dates, actors, colours and orientations.
    /// </summary>
    public static partial class SelectConverter
    {
        /// <summary>
        /// Converts the selected value into typed values: one for a single value, one per component
        /// for a list-valued type (isList is then true); null when the select is empty.
        /// A REAL value of a "Span" property (isSpan) is a length and is scaled.
        /// </summary>
        public static List<IFCData> ToIFCData(this IfcValue value, out bool isList, bool isSpan)
        {
            isList = false;
            object selected = value?.Value;
            if (selected is IfcCompoundPlaneAngleMeasure compound)
            {
                if (compound.Value == null || compound.Value.Count == 0)
                    return null;

                isList = true;
                return compound.Value
                    .Select(component => IFCData.CreateIntegerOfType(component, nameof(IfcCompoundPlaneAngleMeasure)))
                    .ToList();
            }

            IFCData data = CreateTypedValue(selected, isSpan);
            if (data == null)
                return null;

            return new List<IFCData> { data };
        }

        /// <summary>
        /// Converts the selected plane angle into a typed value or the selected direction into its
        /// handle; null when the select is empty.
        /// </summary>
        public static IFCData ToIFCData(this IfcOrientationSelect select)
        {
            object value = select?.Value;
            if (value is IfcPlaneAngleMeasure angle)
                return CreateTypedValue(angle, false);
            if (value is IfcDirection direction)
                return CreateHandleValue(direction.ToIFCAnyHandle());

            return null;
        }

        /// <summary>
        /// Converts the selected ratio or monetary measure into a typed value or the selected measure
        /// with unit into its handle; null when the select is empty.
        /// </summary>
        public static IFCData ToIFCData(this IfcAppliedValueSelect select)
        {
            object value = select?.Value;
            if (value is IfcMeasureWithUnit measure)
                return CreateHandleValue(measure.ToIFCAnyHandle());

            return CreateTypedValue(value, false);
        }

        /// <summary>
        /// Converts the selected metric value (date or time, measure with unit, cost value or text)
        /// into its handle or typed value; null when the select is empty.
        /// </summary>
        public static IFCData ToIFCData(this IfcMetricValueSelect select)
        {
            object value = select?.Value;
            if (value is IfcDateTimeSelect dateTime)
                return CreateHandleValue(dateTime.ToIFCAnyHandle());
            if (value is IfcCalendarDate || value is IfcLocalTime || value is IfcDateAndTime)
                return CreateHandleValue(ToDateTimeHandle(value));
            if (value is IfcMeasureWithUnit measure)
                return CreateHandleValue(measure.ToIFCAnyHandle());
            if (value is IfcCostValue cost)
                return CreateHandleValue(cost.ToIFCAnyHandle());
            if (value is IfcText text)
                return CreateTypedValue(text, false);

            return null;
        }

        /// <summary>
        /// Converts the selected size into a typed value, lengths scaled; null when the select is empty.
        /// </summary>
        public static IFCData ToValue(this IfcSizeSelect select)
        {
            object value = select?.Value;
            return CreateTypedValue(value, value is IfcLengthMeasure);
        }

        /// <summary>
        /// Converts the selected specular exponent or roughness into a typed value; null when the select is empty.
        /// </summary>
        public static IFCData ToValue(this IfcSpecularHighlightSelect select)
        {
            return CreateTypedValue(select?.Value, false);
        }

        /// <summary>
        /// Converts the selected colour into its handle or returns the selected factor as a double;
        /// null when the select is empty.
        /// </summary>
        public static object ToIFCAnyHandle(this IfcColourOrFactor select)
        {
            object value = select?.Value;
            if (value is IfcColourSpecification colour)
                return colour.ToIFCAnyHandle();
            if (value is IfcNormalisedRatioMeasure factor)
                return factor.Value;

            return null;
        }

        /// <summary>
        /// Converts the selected named or derived unit; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcUnit unit)
        {
            object value = unit?.Value;
            if (value is IfcNamedUnit namedUnit)
                return namedUnit.ToIFCAnyHandle();
            if (value is IfcDerivedUnit derivedUnit)
                return derivedUnit.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts the selected calendar date, local time or date and time; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDateTimeSelect select)
        {
            return ToDateTimeHandle(select?.Value);
        }

        /// <summary>
        /// Converts the selected person, organization or person and organization; null when the select is empty.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcActorSelect select)
        {
            object value = select?.Value;
            if (value is IfcPerson person)
                return person.ToIFCAnyHandle();
            if (value is IfcOrganization organization)
                return organization.ToIFCAnyHandle();
            if (value is IfcPersonAndOrganization personAndOrganization)
                return personAndOrganization.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Converts a calendar date, local time or date and time; null for anything else.
        /// </summary>
        private static IFCAnyHandle ToDateTimeHandle(object value)
        {
            if (value is IfcCalendarDate date)
                return date.ToIFCAnyHandle();
            if (value is IfcLocalTime time)
                return time.ToIFCAnyHandle();
            if (value is IfcDateAndTime dateAndTime)
                return dateAndTime.ToIFCAnyHandle();

            return null;
        }

        /// <summary>
        /// Writes a defined-type value as a value of that type (its class name), by its underlying
        /// REAL, INTEGER, STRING or BOOLEAN; a REAL length is scaled. Null for anything else.
        /// </summary>
        private static IFCData CreateTypedValue(object value, bool isLength)
        {
            if (value is REAL real)
                return IFCData.CreateDoubleOfType(isLength ? real.Value.ToScaledLength() : real.Value, value.GetType().Name);
            if (value is INTEGER integer)
                return IFCData.CreateIntegerOfType(integer.Value, value.GetType().Name);
            if (value is STRING text)
                return IFCData.CreateStringOfType(text.Value, value.GetType().Name);
            if (value is BOOLEAN boolean)
                return IFCData.CreateBooleanOfType(boolean.Value, value.GetType().Name);

            return null;
        }

        /// <summary>
        /// Wraps a converted handle as a value; null when the handle is null or has no value.
        /// </summary>
        private static IFCData CreateHandleValue(IFCAnyHandle handle)
        {
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(handle))
                return null;

            return IFCData.CreateIFCAnyHandle(handle);
        }
    }
}
