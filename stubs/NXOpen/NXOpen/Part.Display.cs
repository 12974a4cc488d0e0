// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private PartPreferences preferences;
        private LayoutCollection layouts;

        public PartPreferences Preferences { get { return preferences ?? (preferences = new PartPreferences()); } }

        public LayoutCollection Layouts { get { return layouts ?? (layouts = new LayoutCollection(this)); } }
    }
}
