// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        /// <summary>The application the session is in (e.g. UG_APP_MODELING).</summary>
        public string ApplicationName { get; private set; } = "UG_APP_MODELING";

        public void ApplicationSwitchImmediate(string application) { ApplicationName = application; }

        private bool partNavigatorOpen;

        public void OpenPartNavigator() { partNavigatorOpen = true; }

        public bool IsPartNavigatorOpen() { return partNavigatorOpen; }

        public void ExitPartNavigator() { partNavigatorOpen = false; }
    }
}
