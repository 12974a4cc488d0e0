// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    /// <summary>Shows tool paths: nothing is drawn.</summary>
    public partial class PathDisplay
    {
        public void ShowToolPath(CAMObject obj) { }

        public void HideToolPath(CAMObject obj) { }
    }
}
