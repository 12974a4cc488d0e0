// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class ViewStyleHiddenLinesBuilder : TaggedObject
    {
        public Preferences.Width Width { get; set; } = Preferences.Width.Original;
        public Preferences.Font HiddenlineFont { get; set; } = Preferences.Font.Invisible;
    }
}
