// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SelectObject
    {
        public bool PointOverlay { get { return properties.GetLogical("PointOverlay"); } set { properties.SetLogical("PointOverlay", value); } }
    }
}
