// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Preferences.PartViewPreferences viewPreferences;

        public Preferences.PartViewPreferences ViewPreferences { get { return viewPreferences ?? (viewPreferences = new Preferences.PartViewPreferences()); } }
    }
}
