// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    public partial class PartVisualizationColorSetting
    {
        public bool MonochromeDisplay { get; set; }

        public int MonochromeBackgroundColor { get; set; }

        public bool ShowWidths { get; set; }
    }
}
