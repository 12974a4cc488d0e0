// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.BlockStyler
{
    /// <summary>The dialog's top block: finds the blocks of the layout by id.</summary>
    public partial class CompositeBlock : UIBlock
    {
        internal readonly List<UIBlock> blocks = new List<UIBlock>();

        public UIBlock FindBlock(string blockId)
        {
            return blocks.Find(b => b.Name == blockId);
        }
    }
}
