// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class Text
    {
        public string TextString { get; internal set; } = string.Empty;
        public string FontName { get; internal set; } = string.Empty;
        public Point3d Origin { get; internal set; }
    }
}
