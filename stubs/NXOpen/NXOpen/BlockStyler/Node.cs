// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.BlockStyler
{
    /// <summary>A node of a Tree block: its texts per column, state, icons and place in the tree.</summary>
    public partial class Node : TaggedObject
    {
        public enum ExpandOption { Toggle, Expand, Collapse }

        public enum DragType { None, All }

        public enum DropType { None, On, Before, After, BeforeAndAfter }

        internal readonly List<Node> children = new List<Node>();
        private readonly Dictionary<int, string> columnTexts = new Dictionary<int, string>();
        private int state;

        internal Node(Tree tree, string displayText)
        {
            Tree = tree;
            DisplayText = displayText;
        }

        internal Tree Tree { get; }

        internal bool Inserted { get; set; }

        internal bool Selected { get; set; }

        /// <summary>The text of column 0.</summary>
        public string DisplayText { get { return GetColumnDisplayText(0); } set { SetColumnDisplayText(0, value); } }

        public string DisplayIcon { get; set; }

        public string SelectedIcon { get; set; }

        public bool IsExpanded { get; private set; }

        public Node ParentNode { get; internal set; }

        public Node FirstChildNode { get { return children.Count > 0 ? children[0] : null; } }

        private List<Node> Siblings { get { return ParentNode != null ? ParentNode.children : Tree.topNodes; } }

        public Node NextSiblingNode
        {
            get
            {
                List<Node> s = Siblings;
                int i = s.IndexOf(this);
                return i >= 0 && i + 1 < s.Count ? s[i + 1] : null;
            }
        }

        public Node PreviousSiblingNode
        {
            get
            {
                int i = Siblings.IndexOf(this);
                return i > 0 ? Siblings[i - 1] : null;
            }
        }

        /// <summary>The next node in the tree's order (depth first).</summary>
        public Node NextNode
        {
            get
            {
                List<Node> all = Tree.AllNodes();
                int i = all.IndexOf(this);
                return i >= 0 && i + 1 < all.Count ? all[i + 1] : null;
            }
        }

        public Node PreviousNode
        {
            get
            {
                List<Node> all = Tree.AllNodes();
                int i = all.IndexOf(this);
                return i > 0 ? all[i - 1] : null;
            }
        }

        public void SetColumnDisplayText(int columnID, string text) { columnTexts[columnID] = text; }

        public string GetColumnDisplayText(int columnID)
        {
            string text;
            return columnTexts.TryGetValue(columnID, out text) ? text : string.Empty;
        }

        /// <summary>The check state (0 none, 1 unchecked, 2 checked ...).</summary>
        public void SetState(int newState) { state = newState; }

        public int GetState() { return state; }

        public void Expand(ExpandOption option)
        {
            IsExpanded = option == ExpandOption.Toggle ? !IsExpanded : option == ExpandOption.Expand;
        }

        /// <summary>
        /// Does nothing in this stub; in NX it scrolls the tree so the node comes into view.
        /// </summary>
        public void ScrollTo(int columnID, Tree.ScrollCenter center) { }
    }
}
