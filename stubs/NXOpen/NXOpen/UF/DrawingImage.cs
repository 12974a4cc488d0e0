// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>An image placed on a drawing.</summary>
    public partial class DrawingImage : DisplayableObject
    {
        public string FileName { get; internal set; } = string.Empty;
        public Point3d Origin { get; internal set; }
        public double Height { get; internal set; }
    }
}
