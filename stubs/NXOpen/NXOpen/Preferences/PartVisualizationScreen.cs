// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    public partial class PartVisualizationScreen
    {
        public bool TriadVisibility { get; set; } = true;

        public bool Translucency { get; set; }
    }
}
