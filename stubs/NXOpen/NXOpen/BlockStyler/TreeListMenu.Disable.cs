// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.BlockStyler
{
    public partial class TreeListMenu
    {
        /// <summary>The menu items that are greyed out, by id.</summary>
        public HashSet<int> DisabledItems { get; } = new HashSet<int>();

        public void SetItemDisable(int menuItemID, bool disable) { if (disable) DisabledItems.Add(menuItemID); else DisabledItems.Remove(menuItemID); }
    }
}
