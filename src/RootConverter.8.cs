using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    public static partial class RootConverter
    {
        /// <summary>
        /// Writes TheActor through the actor select, then the object and root attributes.
        /// </summary>
        static void SetActor(this IfcActor actor, IFCAnyHandle handle)
        {
            if (actor.TheActor != null)
            {
                var theActor = actor.TheActor.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(theActor))
                    IFCAnyHandleUtil.SetAttribute(handle, "TheActor", theActor);
            }

            actor.SetObject(handle);
        }

        /// <summary>
        /// Writes the scaled FeatureLength, then the element chain with the optional guid.
        /// </summary>
        static void SetEdgeFeature(this IfcEdgeFeature feature, IFCAnyHandle handle, string guid = null)
        {
            if (feature.FeatureLength != null)
                IFCAnyHandleUtil.SetAttribute(handle, "FeatureLength", feature.FeatureLength.Value.ToScaledLength());

            feature.SetElement(handle, guid);
        }

        /// <summary>
        /// Writes the member, the connection, both conditions, the scaled supported length and the
        /// condition coordinate system, each only when present, then the root attributes.
        /// </summary>
        static void SetRelConnectsStructuralMember(this IfcRelConnectsStructuralMember rel, IFCAnyHandle handle)
        {
            if (rel.RelatingStructuralMember != null)
            {
                var member = rel.RelatingStructuralMember.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(member))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatingStructuralMember", member);
            }

            if (rel.RelatedStructuralConnection != null)
            {
                var connection = rel.RelatedStructuralConnection.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(connection))
                    IFCAnyHandleUtil.SetAttribute(handle, "RelatedStructuralConnection", connection);
            }

            if (rel.AppliedCondition != null)
            {
                var condition = rel.AppliedCondition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(condition))
                    IFCAnyHandleUtil.SetAttribute(handle, "AppliedCondition", condition);
            }

            if (rel.AdditionalCondition != null)
            {
                var condition = rel.AdditionalCondition.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(condition))
                    IFCAnyHandleUtil.SetAttribute(handle, "AdditionalCondition", condition);
            }

            if (rel.SupportedLength != null)
                IFCAnyHandleUtil.SetAttribute(handle, "SupportedLength", rel.SupportedLength.Value.ToScaledLength());

            if (rel.ConditionCoordinateSystem != null)
            {
                var system = rel.ConditionCoordinateSystem.ToIFCAnyHandle();
                if (!IFCAnyHandleUtil.IsNullOrHasNoValue(system))
                    IFCAnyHandleUtil.SetAttribute(handle, "ConditionCoordinateSystem", system);
            }

            rel.SetRoot(handle);
        }
    }
}
