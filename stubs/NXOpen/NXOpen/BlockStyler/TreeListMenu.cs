// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.BlockStyler
{
    /// <summary>A tree's context menu: its items by id.</summary>
    public partial class TreeListMenu
    {
        public Dictionary<int, string> Items { get; } = new Dictionary<int, string>();

        public void AddMenuItem(int menuItemID, string menuItemText) { Items[menuItemID] = menuItemText; }

        public void Dispose() { }
    }
}
