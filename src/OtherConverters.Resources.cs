/*
 * Turns IFC2X3 resource objects into instances created in ASExporter.EDMFile and returns the
 * handle for each. The objects covered are measures, units, dates and times, people and
 * organizations, colours, applied values, approvals and constraints. Every public converter takes
 * the same path: it looks the object's EIN up in the ASExporter cache and returns any handle
 * found. Otherwise it creates the entity, copies each non-null attribute, converts referenced
 * objects through their own converters, and only then registers the new handle under that EIN.
 * Converters for a base entity first test for a known subtype and pass the object to that
 * subtype's converter, falling back to a plain base instance. The private Set helpers write the
 * attributes a base entity shares with its subtypes, so base and subtype converters both call them
 * on the handle they build.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    /// <summary>
    /// Converters of the resource entities: measures with unit, units, dates and times, actors,
    /// colours, applied values, approvals and constraints.
    /// </summary>
    public static partial class OtherConverters
    {
        /// <summary>
        /// Converts an IfcMeasureWithUnit: its value (as stored) and its unit.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMeasureWithUnit measure)
        {
            // The cache is keyed by EIN, so once a measure has been registered, any later request
            // for it returns the same instance and skips rebuilding its attributes.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(measure.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMeasureWithUnit);
            bool isList;
            // ToIFCData reports through isList whether the value came out as several IFCData
            // items. When it returns null, ValueComponent is simply left unset.
            List<IFCData> values = measure.ValueComponent.ToIFCData(out isList, false);
            if (values != null)
            {
                // A list value is written as a whole list; otherwise only the first item is
                // written as a single value, so a one-item result becomes a scalar attribute
                // rather than a one-element list.
                if (isList)
                    IFCAnyHandleUtil.SetAttribute(handle, "ValueComponent", values);
                else
                    IFCAnyHandleUtil.SetAttribute(handle, "ValueComponent", values.First());
            }
            // UnitComponent is converted with no null test of its own, and the attribute is
            // written only when the resulting handle exists and has a value.
            IFCAnyHandle unitHandle = measure.UnitComponent.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "UnitComponent", unitHandle);
            // Registration comes after all attributes are set, so the nested conversions above run
            // before this EIN is cached. Without this call, every later request for the same
            // measure would create another instance.
            ASExporter.RegisterToCache(measure.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a named unit, handing SI, conversion-based and context-dependent units to their
        /// own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcNamedUnit unit)
        {
            // The cache lookup comes before the type tests, so a unit already converted under this
            // EIN is returned directly without going through dispatch again.
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(unit.EIN);
            if (handle != null)
                return handle;

            // Each recognised subtype goes to its own converter, which does its own cache check
            // and registration under the same EIN. Only a unit matching none of the three types
            // reaches the generic IfcNamedUnit code below.
            if (unit is IfcSIUnit siUnit)
                return siUnit.ToIFCAnyHandle();
            if (unit is IfcConversionBasedUnit conversionBasedUnit)
                return conversionBasedUnit.ToIFCAnyHandle();
            if (unit is IfcContextDependentUnit contextDependentUnit)
                return contextDependentUnit.ToIFCAnyHandle();

            // The generic fallback carries only the attributes shared by all named units, which
            // SetNamedUnit writes.
            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcNamedUnit);
            unit.SetNamedUnit(handle);
            ASExporter.RegisterToCache(unit.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcSIUnit: its prefix and name.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcSIUnit unit)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(unit.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcSIUnit);
            // Prefix and Name are each converted to IFC enumeration values and written only when
            // present, so a unit with no prefix gets no Prefix attribute at all.
            if (unit.Prefix != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Prefix", unit.Prefix.ToIFCEnumeration());
            if (unit.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", unit.Name.ToIFCEnumeration());
            // SetNamedUnit receives this SI unit, and its IfcSIUnit test makes it write only
            // UnitType here, leaving Dimensions out.
            unit.SetNamedUnit(handle);
            ASExporter.RegisterToCache(unit.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcConversionBasedUnit: its name and conversion factor.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConversionBasedUnit unit)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(unit.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConversionBasedUnit);
            // Name is written as its plain value, unlike the enumeration-typed names of SI units.
            if (unit.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", unit.Name.Value);
            if (unit.ConversionFactor != null)
            {
                // The conversion factor goes through its own converter, and its handle is attached
                // only when it has a value.
                IFCAnyHandle factorHandle = unit.ConversionFactor.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(factorHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ConversionFactor", factorHandle);
            }
            // Unlike the SI case, SetNamedUnit writes Dimensions here whenever the unit has them,
            // followed by UnitType.
            unit.SetNamedUnit(handle);
            ASExporter.RegisterToCache(unit.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcContextDependentUnit: its name.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcContextDependentUnit unit)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(unit.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcContextDependentUnit);
            // The name is the only attribute specific to this subtype; Dimensions and UnitType
            // come from SetNamedUnit below.
            if (unit.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", unit.Name.Value);
            unit.SetNamedUnit(handle);
            ASExporter.RegisterToCache(unit.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcDimensionalExponents: its seven exponents.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDimensionalExponents exponents)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(exponents.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDimensionalExponents);
            // Each of the seven exponents is written only when non-null. For example, exponents
            // with only LengthExponent set to 2 produce a handle with that one attribute while the
            // other six stay unset.
            if (exponents.LengthExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LengthExponent", exponents.LengthExponent.Value);
            if (exponents.MassExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MassExponent", exponents.MassExponent.Value);
            if (exponents.TimeExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "TimeExponent", exponents.TimeExponent.Value);
            if (exponents.ElectricCurrentExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ElectricCurrentExponent", exponents.ElectricCurrentExponent.Value);
            if (exponents.ThermodynamicTemperatureExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ThermodynamicTemperatureExponent", exponents.ThermodynamicTemperatureExponent.Value);
            if (exponents.AmountOfSubstanceExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "AmountOfSubstanceExponent", exponents.AmountOfSubstanceExponent.Value);
            if (exponents.LuminousIntensityExponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "LuminousIntensityExponent", exponents.LuminousIntensityExponent.Value);
            ASExporter.RegisterToCache(exponents.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcDerivedUnit: its elements, unit type and user-defined type.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDerivedUnit unit)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(unit.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDerivedUnit);
            // A null or empty element list skips the Elements attribute entirely.
            if (unit.Elements != null && unit.Elements.Count > 0)
            {
                List<IFCAnyHandle> elements = new List<IFCAnyHandle>();
                foreach (IfcDerivedUnitElement element in unit.Elements)
                {
                    // Each element goes through the IfcDerivedUnitElement converter below.
                    // Elements whose handle is null or has no value are dropped, so three elements
                    // with one failing give a list of two.
                    IFCAnyHandle elementHandle = element.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(elementHandle))
                        elements.Add(elementHandle);
                }
                // If every element was dropped, Elements is not written at all rather than written
                // as an empty list.
                if (elements.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "Elements", elements);
            }
            // UnitType is written as an enumeration, while UserDefinedType is written as its plain
            // value.
            if (unit.UnitType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UnitType", unit.UnitType.ToIFCEnumeration());
            if (unit.UserDefinedType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UserDefinedType", unit.UserDefinedType.Value);
            ASExporter.RegisterToCache(unit.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcDerivedUnitElement: its named unit and exponent.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDerivedUnitElement element)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(element.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDerivedUnitElement);
            if (element.Unit != null)
            {
                // The referenced unit is converted through its own converter and attached only
                // when the handle has a value, so an element can end up with an Exponent but no
                // Unit.
                IFCAnyHandle unitHandle = element.Unit.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Unit", unitHandle);
            }
            // The exponent is written independently of the unit, whenever it is present.
            if (element.Exponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Exponent", element.Exponent.Value);
            ASExporter.RegisterToCache(element.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcUnitAssignment: its units.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcUnitAssignment assignment)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(assignment.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcUnitAssignment);
            // Units follow the same pattern as derived-unit elements: convert each one, drop
            // handles without a value, and write the list only if something remains.
            if (assignment.Units != null && assignment.Units.Count > 0)
            {
                List<IFCAnyHandle> units = new List<IFCAnyHandle>();
                foreach (IfcUnit unit in assignment.Units)
                {
                    // Each unit is converted through its own converter, so a unit also referenced
                    // elsewhere resolves to the cached instance after its first conversion.
                    IFCAnyHandle unitHandle = unit.ToIFCAnyHandle();
                    if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitHandle))
                        units.Add(unitHandle);
                }
                if (units.Count > 0)
                    IFCAnyHandleUtil.SetAttribute(handle, "Units", units);
            }
            ASExporter.RegisterToCache(assignment.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcCalendarDate: its day, month and year.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcCalendarDate date)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(date.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCalendarDate);
            // Day, month and year are each optional here; a date missing its month still gets its
            // day and year written.
            if (date.DayComponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "DayComponent", date.DayComponent.Value);
            if (date.MonthComponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MonthComponent", date.MonthComponent.Value);
            if (date.YearComponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "YearComponent", date.YearComponent.Value);
            ASExporter.RegisterToCache(date.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcLocalTime: its hour, minute and second.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcLocalTime time)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(time.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcLocalTime);
            // Hour, minute and second are written independently, each only when present.
            if (time.HourComponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "HourComponent", time.HourComponent.Value);
            if (time.MinuteComponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "MinuteComponent", time.MinuteComponent.Value);
            if (time.SecondComponent != null)
                IFCAnyHandleUtil.SetAttribute(handle, "SecondComponent", time.SecondComponent.Value);
            ASExporter.RegisterToCache(time.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcDateAndTime: its date and its time.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcDateAndTime dateAndTime)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(dateAndTime.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcDateAndTime);
            if (dateAndTime.DateComponent != null)
            {
                // The date goes through the IfcCalendarDate converter above, so a date shared by
                // several date-and-time objects becomes one cached instance.
                IFCAnyHandle dateHandle = dateAndTime.DateComponent.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(dateHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "DateComponent", dateHandle);
            }
            if (dateAndTime.TimeComponent != null)
            {
                // The time goes through the IfcLocalTime converter above, and is attached only
                // when its handle has a value.
                IFCAnyHandle timeHandle = dateAndTime.TimeComponent.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(timeHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "TimeComponent", timeHandle);
            }
            ASExporter.RegisterToCache(dateAndTime.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcPerson: its identifier, names, titles and roles.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPerson person)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(person.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPerson);
            // The identifier and the two single names are copied as plain values, each only when
            // present.
            if (person.Id != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Id", person.Id.Value);
            if (person.FamilyName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FamilyName", person.FamilyName.Value);
            if (person.GivenName != null)
                IFCAnyHandleUtil.SetAttribute(handle, "GivenName", person.GivenName.Value);
            // The three label lists go through SetLabelList, which drops null labels and writes
            // nothing for a list that is null, empty or all nulls.
            SetLabelList(handle, "MiddleNames", person.MiddleNames);
            SetLabelList(handle, "PrefixTitles", person.PrefixTitles);
            SetLabelList(handle, "SuffixTitles", person.SuffixTitles);
            // Roles are converted one by one by SetActorRoles, and any role whose handle has no
            // value is left out.
            SetActorRoles(handle, person.Roles);
            ASExporter.RegisterToCache(person.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcOrganization: its identifier, name, description and roles.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcOrganization organization)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(organization.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcOrganization);
            // Identifier, name and description are copied as plain values, each only when present.
            if (organization.Id != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Id", organization.Id.Value);
            if (organization.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", organization.Name.Value);
            if (organization.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", organization.Description.Value);
            // Roles are handled exactly as for a person, through the shared SetActorRoles helper.
            SetActorRoles(handle, organization.Roles);
            ASExporter.RegisterToCache(organization.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcPersonAndOrganization: its person, organization and roles.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcPersonAndOrganization personAndOrganization)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(personAndOrganization.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcPersonAndOrganization);
            if (personAndOrganization.ThePerson != null)
            {
                // The person and organization go through their own converters above, so a person
                // who appears in several pairings is written once and referenced from each
                // pairing.
                IFCAnyHandle personHandle = personAndOrganization.ThePerson.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(personHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "ThePerson", personHandle);
            }
            if (personAndOrganization.TheOrganization != null)
            {
                IFCAnyHandle organizationHandle = personAndOrganization.TheOrganization.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(organizationHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "TheOrganization", organizationHandle);
            }
            // Roles belonging to the pairing itself are written separately from any roles already
            // written on the person or the organization.
            SetActorRoles(handle, personAndOrganization.Roles);
            ASExporter.RegisterToCache(personAndOrganization.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a colour specification, handing an RGB colour to its own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcColourSpecification colour)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(colour.EIN);
            if (handle != null)
                return handle;

            // An RGB colour is handed to its own converter, which does its own caching; any other
            // colour specification becomes a plain IfcColourSpecification carrying only its name.
            if (colour is IfcColourRgb rgb)
                return rgb.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcColourSpecification);
            colour.SetColourSpecification(handle);
            ASExporter.RegisterToCache(colour.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcColourRgb: its red, green and blue components.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcColourRgb colour)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(colour.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcColourRgb);
            // Each channel is written only when present, so a colour missing Blue still gets Red
            // and Green.
            if (colour.Red != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Red", colour.Red.Value);
            if (colour.Green != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Green", colour.Green.Value);
            if (colour.Blue != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Blue", colour.Blue.Value);
            // Name belongs to the base colour specification, so both the RGB path and the generic
            // path write it through SetColourSpecification.
            colour.SetColourSpecification(handle);
            ASExporter.RegisterToCache(colour.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an applied value, handing a cost value to its own converter.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcAppliedValue value)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(value.EIN);
            if (handle != null)
                return handle;

            // A cost value is handed to its own converter; any other applied value becomes a plain
            // IfcAppliedValue with only the shared attributes.
            if (value is IfcCostValue costValue)
                return costValue.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcAppliedValue);
            value.SetAppliedValue(handle);
            ASExporter.RegisterToCache(value.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcCostValue: its cost type and condition.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcCostValue value)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(value.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcCostValue);
            // CostType and Condition are the only cost-specific attributes, each copied as a plain
            // value when present.
            if (value.CostType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "CostType", value.CostType.Value);
            if (value.Condition != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Condition", value.Condition.Value);
            // The shared applied-value attributes are written after the cost-specific ones. Every
            // attribute name is different, so this order does not affect the result.
            value.SetAppliedValue(handle);
            ASExporter.RegisterToCache(value.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcApproval: its description, date, status, level, qualifier, name and identifier.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcApproval approval)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(approval.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcApproval);
            // Most approval attributes are plain values copied only when present; the date-time is
            // the one reference, converted to a handle.
            if (approval.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", approval.Description.Value);
            // The approval date-time is converted directly and attached only when the result
            // exists and has a value.
            IFCAnyHandle dateTimeHandle = approval.ApprovalDateTime.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(dateTimeHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "ApprovalDateTime", dateTimeHandle);
            if (approval.ApprovalStatus != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ApprovalStatus", approval.ApprovalStatus.Value);
            if (approval.ApprovalLevel != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ApprovalLevel", approval.ApprovalLevel.Value);
            if (approval.ApprovalQualifier != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ApprovalQualifier", approval.ApprovalQualifier.Value);
            if (approval.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", approval.Name.Value);
            if (approval.Identifier != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Identifier", approval.Identifier.Value);
            ASExporter.RegisterToCache(approval.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts a constraint, handing objectives and metrics to their own converters.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcConstraint constraint)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(constraint.EIN);
            if (handle != null)
                return handle;

            // Objectives and metrics each go to their own converter; any other constraint becomes
            // a plain IfcConstraint with only the shared attributes.
            if (constraint is IfcObjective objective)
                return objective.ToIFCAnyHandle();
            if (constraint is IfcMetric metric)
                return metric.ToIFCAnyHandle();

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcConstraint);
            constraint.SetConstraint(handle);
            ASExporter.RegisterToCache(constraint.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcObjective: its qualifier and user-defined qualifier.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcObjective objective)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(objective.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcObjective);
            // ObjectiveQualifier is written as an enumeration, while UserDefinedQualifier is
            // written as a plain value, each only when present.
            if (objective.ObjectiveQualifier != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ObjectiveQualifier", objective.ObjectiveQualifier.ToIFCEnumeration());
            if (objective.UserDefinedQualifier != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UserDefinedQualifier", objective.UserDefinedQualifier.Value);
            objective.SetConstraint(handle);
            ASExporter.RegisterToCache(objective.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Converts an IfcMetric: its benchmark, value source and data value.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcMetric metric)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(metric.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcMetric);
            // Benchmark is an enumeration, while ValueSource is a plain value.
            if (metric.Benchmark != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Benchmark", metric.Benchmark.ToIFCEnumeration());
            if (metric.ValueSource != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ValueSource", metric.ValueSource.Value);
            // DataValue is converted to IFCData, and the attribute is written only when that
            // conversion returns something.
            IFCData dataValue = metric.DataValue.ToIFCData();
            if (dataValue != null)
                IFCAnyHandleUtil.SetAttribute(handle, "DataValue", dataValue);
            // The shared constraint attributes are written last, on the same handle, after the
            // metric-specific ones.
            metric.SetConstraint(handle);
            ASExporter.RegisterToCache(metric.EIN, handle);
            return handle;
        }

        /// <summary>
        /// Writes the IfcNamedUnit attributes: dimensions (derived for an SI unit, so not written
        /// there) and unit type.
        /// </summary>
        private static void SetNamedUnit(this IfcNamedUnit unit, IFCAnyHandle handle)
        {
            // The IfcSIUnit test matters only when the SI converter calls this helper, because the
            // generic named-unit path has already sent every SI unit to that converter.
            if (unit.Dimensions != null && !(unit is IfcSIUnit))
            {
                // Dimensions go through the dimensional-exponents converter above, so identical
                // exponent objects under one EIN become a single shared instance.
                IFCAnyHandle dimensionsHandle = unit.Dimensions.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(dimensionsHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "Dimensions", dimensionsHandle);
            }
            // UnitType is written for every named unit that has one, including SI units.
            if (unit.UnitType != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UnitType", unit.UnitType.ToIFCEnumeration());
        }

        /// <summary>
        /// Writes the IfcColourSpecification attributes: name.
        /// </summary>
        private static void SetColourSpecification(this IfcColourSpecification colour, IFCAnyHandle handle)
        {
            // Name is the only shared attribute written for a colour specification, and only when
            // present.
            if (colour.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", colour.Name.Value);
        }

        /// <summary>
        /// Writes the IfcAppliedValue attributes: name, description, value, unit basis and dates.
        /// </summary>
        private static void SetAppliedValue(this IfcAppliedValue value, IFCAnyHandle handle)
        {
            if (value.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", value.Name.Value);
            if (value.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", value.Description.Value);
            // AppliedValue is converted to IFCData and written only when that conversion returns
            // something.
            IFCData appliedValue = value.AppliedValue.ToIFCData();
            if (appliedValue != null)
                IFCAnyHandleUtil.SetAttribute(handle, "AppliedValue", appliedValue);
            if (value.UnitBasis != null)
            {
                // The unit basis goes through its converter and is attached only when its handle
                // has a value.
                IFCAnyHandle unitBasisHandle = value.UnitBasis.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(unitBasisHandle))
                    IFCAnyHandleUtil.SetAttribute(handle, "UnitBasis", unitBasisHandle);
            }
            // Both dates are converted directly, with no null test beforehand, and each is
            // attached only when its handle exists and has a value.
            IFCAnyHandle applicableDateHandle = value.ApplicableDate.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(applicableDateHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "ApplicableDate", applicableDateHandle);
            IFCAnyHandle fixedUntilDateHandle = value.FixedUntilDate.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(fixedUntilDateHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "FixedUntilDate", fixedUntilDateHandle);
        }

        /// <summary>
        /// Writes the IfcConstraint attributes: name, description, grade, source, creating actor,
        /// creation time and user-defined grade.
        /// </summary>
        private static void SetConstraint(this IfcConstraint constraint, IFCAnyHandle handle)
        {
            if (constraint.Name != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Name", constraint.Name.Value);
            if (constraint.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", constraint.Description.Value);
            if (constraint.ConstraintGrade != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ConstraintGrade", constraint.ConstraintGrade.ToIFCEnumeration());
            if (constraint.ConstraintSource != null)
                IFCAnyHandleUtil.SetAttribute(handle, "ConstraintSource", constraint.ConstraintSource.Value);
            // The creating actor is converted directly, and the attribute is written only when the
            // handle has a value.
            IFCAnyHandle actorHandle = constraint.CreatingActor.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(actorHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "CreatingActor", actorHandle);
            // CreationTime follows the same rule: it is attached only when the converted handle
            // exists and has a value.
            IFCAnyHandle creationTimeHandle = constraint.CreationTime.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(creationTimeHandle))
                IFCAnyHandleUtil.SetAttribute(handle, "CreationTime", creationTimeHandle);
            // UserDefinedGrade is written last, as a plain value, when present.
            if (constraint.UserDefinedGrade != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UserDefinedGrade", constraint.UserDefinedGrade.Value);
        }

        /// <summary>
        /// Writes the labels of a list attribute, when there are any.
        /// </summary>
        private static void SetLabelList(IFCAnyHandle handle, string name, List<IfcLabel> labels)
        {
            // A null or empty list returns early, leaving the attribute unset rather than writing
            // an empty list.
            if (labels == null || labels.Count == 0)
                return;

            // Null labels are filtered out before their values are read. For example, labels [A,
            // null, B] produce the two strings A and B.
            List<string> values = labels.Where(label => label != null).Select(label => label.Value).ToList();
            // If every label was null, nothing is written.
            if (values.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, name, values);
        }

        /// <summary>
        /// Writes the Roles attribute from the converted actor roles, when there are any.
        /// </summary>
        private static void SetActorRoles(IFCAnyHandle handle, List<IfcActorRole> roles)
        {
            // A null or empty role list returns early, so the Roles attribute is left unset.
            if (roles == null || roles.Count == 0)
                return;

            List<IFCAnyHandle> roleHandles = new List<IFCAnyHandle>();
            foreach (IfcActorRole role in roles)
            {
                // Each role goes through its own converter, and roles whose handle is null or has
                // no value are skipped.
                IFCAnyHandle roleHandle = role.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(roleHandle))
                    roleHandles.Add(roleHandle);
            }
            // Roles are written only when at least one role converted successfully, so a list of
            // failed roles leaves the attribute unset.
            if (roleHandles.Count > 0)
                IFCAnyHandleUtil.SetAttribute(handle, "Roles", roleHandles);
        }
    }
}
