// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class SelectObject
    {
        /// <summary>Where the user picked the selected object.</summary>
        public Point3d PickPoint { get; set; }
    }
}
