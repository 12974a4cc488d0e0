// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.MenuBar;

namespace NXOpen
{
    /// <summary>The host's user interface: message boxes, the menu bar, selection.</summary>
    public partial class UI
    {
        public enum Status { Locked, NotLocked }

        private static UI theUI;

        public static UI GetUI()
        {
            return theUI ?? (theUI = new UI());
        }

        public NXMessageBox NXMessageBox { get; } = new NXMessageBox();

        public MenuBarManager MenuBarManager { get; } = new MenuBarManager();

        public Status AskLockStatus()
        {
            return Status.NotLocked;
        }
    }
}
