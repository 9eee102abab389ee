/*
 * Writes an IFC 2x3 actor role into the host's file as an IfcActorRole, copying only the
 * attributes the source sets. The new handle is kept in the exporter's cache under the role's EIN,
 * so one source role always yields one entity.
 */
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Enums;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters
{
    /// <summary>
    /// Converts actor roles.
    /// </summary>
    public static class ActorRoleConverter
    {
        /// <summary>
        /// Converts an IfcActorRole: its role, user-defined role and description.
        /// </summary>
        public static IFCAnyHandle ToIFCAnyHandle(this IfcActorRole role)
        {
            IFCAnyHandle handle = ASExporter.GetHandleFromCache(role.EIN);
            if (handle != null)
                return handle;

            handle = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, IFCEntityType.IfcActorRole);
            // Role is a nullable enumeration, and ToIFCEnumeration writes the name of its item.
            if (role.Role != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Role", role.Role.ToIFCEnumeration());
            if (role.UserDefinedRole != null)
                IFCAnyHandleUtil.SetAttribute(handle, "UserDefinedRole", role.UserDefinedRole.Value);
            if (role.Description != null)
                IFCAnyHandleUtil.SetAttribute(handle, "Description", role.Description.Value);
            ASExporter.RegisterToCache(role.EIN, handle);
            return handle;
        }
    }
}
