// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    public partial class ViewStyleVisibleLinesBuilder : TaggedObject
    {
        public Preferences.Width VisibleWidth { get; set; } = Preferences.Width.Original;
    }
}
