// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class DraftingView
    {
        /// <summary>The model point (absolute coordinates) shown at the view's origin.</summary>
        public Point3d AbsoluteOrigin { get; internal set; }
    }
}
