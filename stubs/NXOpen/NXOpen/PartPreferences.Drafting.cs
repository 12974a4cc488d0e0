// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PartPreferences
    {
        public Preferences.PartDrafting Drafting { get; } = new Preferences.PartDrafting();

        public Preferences.PartVisualizationColorSetting ColorSettingVisualization { get; } = new Preferences.PartVisualizationColorSetting();

        public Preferences.PartVisualizationLine LineVisualization { get; } = new Preferences.PartVisualizationLine();
    }
}
