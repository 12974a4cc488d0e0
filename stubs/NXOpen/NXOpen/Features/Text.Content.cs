// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class Text
    {
        public string TextString { get; internal set; } = string.Empty;
        public string FontName { get; internal set; } = string.Empty;
        public Point3d Origin { get; internal set; }
        /// <summary>The letters' height (the frame's) and the text's axes (the WCS X and Y when made).</summary>
        public double Height { get; internal set; }
        internal double[] XAxis = { 1, 0, 0 }, YAxis = { 0, 1, 0 };
    }
}
