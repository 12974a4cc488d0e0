/*
 * Bundles the template name and subtype with the program group, method, tool and feature geometry
 * used together when creating a CAM operation.
 */
using NXOpen.CAM;

namespace ValvaNia.CAM
{
    // CAM object identity is Tag-based, never display Name/Path/AncestorPath-based.
    internal sealed class CamOperationCreateContextV2
    {
        public string TemplateName { get; set; }
        public string TemplateSubtype { get; set; }
        public NCGroup ProgramGroup { get; set; }
        public Method Method { get; set; }
        public Tool Tool { get; set; }
        public FeatureGeometry FeatureGeometry { get; set; }
    }
}
