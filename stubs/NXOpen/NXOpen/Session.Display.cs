// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Session
    {
        private DisplayManager displayManager;

        public DisplayManager DisplayManager { get { return displayManager ?? (displayManager = new DisplayManager()); } }
    }
}
