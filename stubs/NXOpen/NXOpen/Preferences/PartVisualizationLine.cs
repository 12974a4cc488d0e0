// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    public partial class PartVisualizationLine
    {
        public bool ShowWidths { get; set; }

        public double WidthScale { get; private set; } = 1.0;

        public void SetWidthOptions(bool showWidths, double scale) { ShowWidths = showWidths; WidthScale = scale; }
    }
}
