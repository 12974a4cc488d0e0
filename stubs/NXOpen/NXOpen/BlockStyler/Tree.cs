// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.BlockStyler
{
    /// <summary>A tree list block: columns, nodes, selection and the callbacks set on it.</summary>
    public partial class Tree : UIBlock
    {
        public enum NodeInsertOption { First, Last, AlwaysFirst, AlwaysLast, Sort, Append = Last, NodeInsertOptionAlwaysLast = AlwaysLast }

        public enum ControlType { None, ListBox, ComboBox }

        public enum EditControlOption { Accept, Reject, Cancel, AcceptControl }

        public enum BeginLabelEditState { Allow, Disallow, Veto, Abort, Continue, Cancel }

        public enum EndLabelEditState { AcceptText, RejectText }

        public enum ColumnSortOption { Unsorted, Ascending, Descending, Alphabetical, Numerical, Numeric = Numerical }

        public enum ScrollCenter { Undefined, Horizontal, Vertical, Both }

        public delegate void OnSelectCallback(Tree tree, Node node, int columnID, bool selected);
        public delegate void OnStateChangeCallback(Tree tree, Node node, int state);
        public delegate void OnMenuCallback(Tree tree, Node node, int columnID);
        public delegate void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID);
        public delegate BeginLabelEditState OnBeginLabelEditCallback(Tree tree, Node node, int columnID);
        public delegate EndLabelEditState OnEndLabelEditCallback(Tree tree, Node node, int columnID, string editedText);
        public delegate EditControlOption OnEditOptionSelectedCallback(Tree tree, Node node, int columnID, int selectedOptionID, string selectedOptionText, ControlType type);
        public delegate ControlType AskEditControlCallback(Tree tree, Node node, int columnID);
        public delegate void OnDefaultActionCallback(Tree tree, Node node, int columnID);
        public delegate Node.DragType IsDragAllowedCallback(Tree tree, Node node, int columnID);
        public delegate Node.DropType IsDropAllowedCallback(Tree tree, Node node, int columnID, Node targetNode, int targetColumnID);
        public delegate bool OnDropCallback(Tree tree, Node[] node, int columnID, Node targetNode, int targetColumnID, Node.DropType dropType, int dropMenuItemId);
        public delegate int ColumnSortCallback(Tree tree, int columnID, Node node1, Node node2);

        private class Column
        {
            public string Title;
            public int Width;
            public bool Visible = true;
            public bool Sortable;
            public ColumnSortOption SortOption;
        }

        internal readonly List<Node> topNodes = new List<Node>();
        private readonly SortedDictionary<int, Column> columns = new SortedDictionary<int, Column>();

        public OnSelectCallback OnSelect { get; private set; }
        public OnStateChangeCallback OnStateChange { get; private set; }
        public OnMenuCallback OnMenu { get; private set; }
        public OnMenuSelectionCallback OnMenuSelection { get; private set; }
        public OnBeginLabelEditCallback OnBeginLabelEdit { get; private set; }
        public OnEndLabelEditCallback OnEndLabelEdit { get; private set; }
        public OnEditOptionSelectedCallback OnEditOptionSelected { get; private set; }
        public AskEditControlCallback AskEditControl { get; private set; }
        public OnDefaultActionCallback OnDefaultAction { get; private set; }
        public IsDragAllowedCallback IsDragAllowed { get; private set; }
        public IsDropAllowedCallback IsDropAllowed { get; private set; }
        public OnDropCallback OnDrop { get; private set; }
        public ColumnSortCallback ColumnSort { get; private set; }

        /// <summary>The menu set last (SetMenu).</summary>
        public TreeListMenu Menu { get; private set; }

        /// <summary>The edit options set last (SetEditOptions) and the one chosen.</summary>
        public string[] EditOptions { get; private set; } = new string[0];

        public int EditOptionIndex { get; private set; }

        public void SetOnSelectHandler(OnSelectCallback handler) { OnSelect = handler; }
        public void SetOnStateChangeHandler(OnStateChangeCallback handler) { OnStateChange = handler; }
        public void SetOnMenuHandler(OnMenuCallback handler) { OnMenu = handler; }
        public void SetOnMenuSelectionHandler(OnMenuSelectionCallback handler) { OnMenuSelection = handler; }
        public void SetOnBeginLabelEditHandler(OnBeginLabelEditCallback handler) { OnBeginLabelEdit = handler; }
        public void SetOnEndLabelEditHandler(OnEndLabelEditCallback handler) { OnEndLabelEdit = handler; }
        public void SetOnEditOptionSelectedHandler(OnEditOptionSelectedCallback handler) { OnEditOptionSelected = handler; }
        public void SetAskEditControlHandler(AskEditControlCallback handler) { AskEditControl = handler; }
        public void SetOnDefaultActionHandler(OnDefaultActionCallback handler) { OnDefaultAction = handler; }
        public void SetIsDragAllowedHandler(IsDragAllowedCallback handler) { IsDragAllowed = handler; }
        public void SetIsDropAllowedHandler(IsDropAllowedCallback handler) { IsDropAllowed = handler; }
        public void SetOnDropHandler(OnDropCallback handler) { OnDrop = handler; }
        public void SetColumnSortHandler(ColumnSortCallback handler) { ColumnSort = handler; }

        public void InsertColumn(int columnID, string columnTitle, int columnWidth)
        {
            columns[columnID] = new Column { Title = columnTitle, Width = columnWidth };
        }

        private Column GetColumn(int columnID)
        {
            Column c;
            if (!columns.TryGetValue(columnID, out c)) throw new NXException("No column " + columnID);
            return c;
        }

        public int NumberOfColumns { get { return columns.Count; } }

        public string GetColumnTitle(int columnID) { return GetColumn(columnID).Title; }

        public void SetColumnTitle(int columnID, string title) { GetColumn(columnID).Title = title; }

        public int GetColumnWidth(int columnID) { return GetColumn(columnID).Width; }

        public void SetColumnWidth(int columnID, int width) { GetColumn(columnID).Width = width; }

        public bool GetColumnVisible(int columnID) { return GetColumn(columnID).Visible; }

        public void SetColumnVisible(int columnID, bool visible) { GetColumn(columnID).Visible = visible; }

        public void SetColumnSortable(int columnID, bool sortable) { GetColumn(columnID).Sortable = sortable; }

        public void SetColumnSortOption(int columnID, ColumnSortOption option) { GetColumn(columnID).SortOption = option; }

        public Node CreateNode(string displayText) { return new Node(this, displayText); }

        /// <summary>Puts a node under parentNode (top level when null), after afterNode when given.</summary>
        public void InsertNode(Node node, Node parentNode, Node afterNode, NodeInsertOption option)
        {
            List<Node> list = parentNode != null ? parentNode.children : topNodes;
            node.ParentNode = parentNode;
            node.Inserted = true;
            int after = afterNode != null ? list.IndexOf(afterNode) : -1;
            if (after >= 0) list.Insert(after + 1, node);
            else if (option == NodeInsertOption.First || option == NodeInsertOption.AlwaysFirst) list.Insert(0, node);
            else list.Add(node);
        }

        /// <summary>Removes a node with its children.</summary>
        public void DeleteNode(Node node)
        {
            if (node == null) return;
            (node.ParentNode != null ? node.ParentNode.children : topNodes).Remove(node);
            node.Inserted = false;
            node.Selected = false;
        }

        public Node RootNode { get { return topNodes.Count > 0 ? topNodes[0] : null; } }

        /// <summary>Every node, depth first.</summary>
        internal List<Node> AllNodes()
        {
            List<Node> all = new List<Node>();
            Action<List<Node>> walk = null;
            walk = list => { foreach (Node n in list) { all.Add(n); walk(n.children); } };
            walk(topNodes);
            return all;
        }

        public Node[] GetSelectedNodes() { return AllNodes().Where(n => n.Selected).ToArray(); }

        /// <summary>Selects or unselects a node; with notify the select callback runs.</summary>
        public void SelectNode(Node node, bool select, bool notify)
        {
            node.Selected = select;
            if (notify) OnSelect?.Invoke(this, node, 0, select);
        }

        public void SelectNodes(Node[] nodes, bool select, bool notify)
        {
            foreach (Node n in nodes) SelectNode(n, select, notify);
        }

        public TreeListMenu CreateMenu() { return new TreeListMenu(); }

        public void SetMenu(TreeListMenu menu) { Menu = menu; }

        public void SetEditOptions(string[] options, int defaultIndex)
        {
            EditOptions = options ?? new string[0];
            EditOptionIndex = defaultIndex;
        }

        public void Redraw(bool redraw) { }

        /// <summary>An answer is the display text (column 0) of the node to select; the select
        /// callback runs for it. "a/b" names a child b of node a. Ending in " [x]" (checked, state 2)
        /// or " [ ]" (unchecked, state 1), the answer clicks the node's check box instead when its
        /// state is another: the state change callback runs with the node's state, as the host's
        /// does, and sets the new one (the box flips by itself when there is no such callback).</summary>
        internal override void TakeAnswer(string answer)
        {
            int state = answer.EndsWith("[x]", StringComparison.OrdinalIgnoreCase) ? 2 : answer.EndsWith("[ ]") ? 1 : 0;
            if (state != 0) answer = answer.Substring(0, answer.Length - 3).Trim();
            Node node = null;
            List<Node> level = topNodes;
            foreach (string part in answer.Split('/'))
            {
                node = level.FirstOrDefault(n => n.DisplayText == part.Trim());
                if (node == null) throw new NXException("No node " + answer + " in " + Name + " (there: " + string.Join(", ", level.Select(n => n.DisplayText)) + ")");
                level = node.children;
            }
            if (state != 0)
            {
                if (node.GetState() == state) return;
                if (OnStateChange != null) OnStateChange(this, node, node.GetState());
                else node.SetState(state);
                return;
            }
            foreach (Node n in GetSelectedNodes()) n.Selected = false;
            SelectNode(node, true, true);
        }

        /// <summary>Whether the root nodes are kept sorted.</summary>
        public bool SortRootNodes { get; set; } = true;
    }
}
