// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    public partial class PartDrafting
    {
        public bool DisplayBorders { get; set; } = true;

        public bool DelayViewUpdate { get; set; }
    }
}
