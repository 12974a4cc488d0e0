// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.CAM
{
    public partial class CAMSession
    {
        public PathDisplay PathDisplay { get; } = new PathDisplay();
    }
}
