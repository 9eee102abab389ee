/*
 * Converts surface shading styles into IFC handles, building each one once per EIN through the
 * exporter's cache. The shading overload sends rendering styles to the rendering overload at run
 * time; otherwise it creates a plain shading entity that gets only its surface colour. The
 * rendering overload writes its own optional transparency, colours, specular highlight and
 * reflectance method. It then writes the shared surface colour and registers the handle last.
 */
using Autodesk.Revit.DB.IFC;
using IFC2X3;
using Revit.IFC.Common.Utility;

namespace Autodesk.SteelConnections.ASIFC.Converters;

/// <summary>
/// Provides a function to convert a <see cref="IfcSurfaceStyleShading"/> instance into an <see cref="IFCAnyHandle"/>.
/// </summary>
public static class SurfaceStyleShadingConverter
{
    /// <summary>
    /// Convert the <see cref="IfcSurfaceStyleShading"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcSurfaceStyleShading style)
    {
        // A cached handle means the style was already exported, by this overload or the rendering
        // one, so it is reused instead of duplicated.
        IFCAnyHandle result = ASExporter.GetHandleFromCache(style.EIN);
        if (result != null)
        {
            return result;
        }

        // Needed because extension overloads bind on the static type; without it a rendering style
        // would lose all its rendering attributes.
        if (style is IfcSurfaceStyleRendering styleRendering)
        {
            return styleRendering.ToIFCAnyHandle();
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcSurfaceStyleShading);

        style.SetSurfaceStyleShading(result);

        ASExporter.RegisterToCache(style.EIN, result);
        return result;
    }

    /// <summary>
    /// Convert the <see cref="IfcSurfaceStyleRendering"/> into an <see cref="IFCAnyHandle"/>.
    /// </summary>
    public static IFCAnyHandle ToIFCAnyHandle(this IfcSurfaceStyleRendering style)
    {
        IFCAnyHandle result = ASExporter.GetHandleFromCache(style.EIN);
        if (result != null)
        {
            return result;
        }

        result = IFCAnyHandleUtil.CreateInstance(ASExporter.EDMFile, global::Revit.IFC.Common.Enums.IFCEntityType.IfcSurfaceStyleRendering);

        if (style.Transparency is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "Transparency", style.Transparency.Value);
        }
        // Colour conversion returns an object that may be a handle or a double, and the matching
        // SetAttribute overload is picked by its type; any other result, such as null, leaves the
        // attribute unset. The four colours after this one follow the same pattern.
        object diffuseColour = style.DiffuseColour.ToIFCAnyHandle();
        if (diffuseColour is IFCAnyHandle ifcAnyHandle)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DiffuseColour", ifcAnyHandle);
        }
        else if (diffuseColour is double)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DiffuseColour", (double)diffuseColour);
        }
        object transmissionColour = style.TransmissionColour.ToIFCAnyHandle();
        if (transmissionColour is IFCAnyHandle)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TransmissionColour", (IFCAnyHandle)transmissionColour);
        }
        else if (transmissionColour is double)
        {
            IFCAnyHandleUtil.SetAttribute(result, "TransmissionColour", (double)transmissionColour);
        }
        object diffuseTransmissionColour = style.DiffuseTransmissionColour.ToIFCAnyHandle();
        if (diffuseTransmissionColour is IFCAnyHandle)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DiffuseTransmissionColour", (IFCAnyHandle)diffuseTransmissionColour);
        }
        else if (diffuseTransmissionColour is double)
        {
            IFCAnyHandleUtil.SetAttribute(result, "DiffuseTransmissionColour", (double)diffuseTransmissionColour);
        }
        object reflectionColour = style.ReflectionColour.ToIFCAnyHandle();
        if (reflectionColour is IFCAnyHandle)
        {
            IFCAnyHandleUtil.SetAttribute(result, "ReflectionColour", (IFCAnyHandle)reflectionColour);
        }
        else if (reflectionColour is double)
        {
            IFCAnyHandleUtil.SetAttribute(result, "ReflectionColour", (double)reflectionColour);
        }
        object specularColour = style.SpecularColour.ToIFCAnyHandle();
        if (specularColour is IFCAnyHandle)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SpecularColour", (IFCAnyHandle)specularColour);
        }
        else if (specularColour is double)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SpecularColour", (double)specularColour);
        }
        // The highlight is tested on its inner Value and written through ToValue, so an empty
        // highlight wrapper leaves the attribute unset.
        if (style.SpecularHighlight.Value is not null)
        {
            IFCAnyHandleUtil.SetAttribute(result, "SpecularHighlight", style.SpecularHighlight.ToValue());
        }
        if (style.ReflectanceMethod is not null)
        {
            // The reflectance method is mapped to its IFC enumeration by EnumsConverters before
            // being written.
            IFCAnyHandleUtil.SetAttribute(result, "ReflectanceMethod", EnumsConverters.ToIFCEnumeration(style.ReflectanceMethod));
        }

        style.SetSurfaceStyleShading(result);

        ASExporter.RegisterToCache(style.EIN, result);
        return result;
    }

    /// <summary>
    /// Writes the SurfaceColour shared by both shading entities; it is skipped when the style has
    /// no colour or the converted handle is null or has no value.
    /// </summary>
    private static void SetSurfaceStyleShading(this IfcSurfaceStyleShading style, IFCAnyHandle handle)
    {
        if (null != style.SurfaceColour)
        {
            IFCAnyHandle colour = style.SurfaceColour.ToIFCAnyHandle();
            if (!IFCAnyHandleUtil.IsNullOrHasNoValue(colour))
            {
                IFCAnyHandleUtil.SetAttribute(handle, "SurfaceColour", colour);
            }
        }
    }
}
