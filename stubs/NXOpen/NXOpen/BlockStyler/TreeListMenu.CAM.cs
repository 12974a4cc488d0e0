// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.BlockStyler
{
    public partial class TreeListMenu
    {
        /// <summary>The icon of each menu item, by id.</summary>
        public Dictionary<int, string> ItemIcons { get; } = new Dictionary<int, string>();

        public void SetItemIcon(int menuItemID, string iconName) { ItemIcons[menuItemID] = iconName; }
    }
}
