// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.BlockStyler
{
    public partial class TreeListMenu
    {
        public HashSet<int> DialogLaunchingItems { get; } = new HashSet<int>();
        public HashSet<int> HiddenItems { get; } = new HashSet<int>();
        public Dictionary<int, TreeListMenu> SubMenus { get; } = new Dictionary<int, TreeListMenu>();

        /// <summary>Marks an item as opening a dialog (the host shows "..." after its text).</summary>
        public void SetItemDialogLaunching(int menuItemID, bool launching) { if (launching) DialogLaunchingItems.Add(menuItemID); else DialogLaunchingItems.Remove(menuItemID); }

        public void SetItemHidden(int menuItemID, bool hidden) { if (hidden) HiddenItems.Add(menuItemID); else HiddenItems.Remove(menuItemID); }

        public void SetSubMenu(int menuItemID, TreeListMenu subMenu) { SubMenus[menuItemID] = subMenu; }
    }
}
