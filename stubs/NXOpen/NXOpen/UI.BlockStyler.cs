// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.BlockStyler;

namespace NXOpen
{
    public partial class UI
    {
        private Selection selectionManager;

        public Selection SelectionManager { get { return selectionManager ?? (selectionManager = new Selection()); } }

        /// <summary>Makes a block dialog from the layout file (a path, or a name in the current folder).</summary>
        public BlockDialog CreateDialog(string dialogName)
        {
            return new BlockDialog(dialogName);
        }
    }
}
