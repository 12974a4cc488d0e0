// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen.BlockStyler
{
    public partial class Tree
    {
        /// <summary>The first selected node (null when none is selected).</summary>
        public Node FirstSelectedNode { get { return GetSelectedNodes().FirstOrDefault(); } }
    }
}
