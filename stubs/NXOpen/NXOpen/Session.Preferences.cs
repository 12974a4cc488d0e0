// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        private SessionPreferences preferences;

        public SessionPreferences Preferences { get { return preferences ?? (preferences = new SessionPreferences()); } }
    }
}
