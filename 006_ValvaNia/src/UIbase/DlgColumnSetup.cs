/*
 * Shows a list of column descriptions in an NX Block Styler tree, where the user ticks the visible
 * columns and changes their order. initialize_cb looks up the tree and three buttons and hooks the
 * select and state-change handlers. dialogShown_cb then adds the single Name column and fills the
 * tree from SetupData. nodeColumnMap ties each tree node to a ColumnInfo, and moving a column
 * swaps ColumnInfo objects between two fixed nodes and redraws their texts rather than moving
 * nodes. selectedNode, kept by OnSelect, decides which move buttons are enabled and what update_cb
 * acts on.
 */
namespace ValvaNia.UIbase
{
    using ValvaNia.Base;
    using NXOpen;
    using NXOpen.BlockStyler;
    using System;
    using System.Collections.Generic;
    using System.Resources;

    internal class DlgColumnSetup : DialogBase
    {
        /// <summary>
        /// Node last reported as selected by OnSelect, or null; UpdateButtons and the move actions
        /// read it.
        /// </summary>
        private Node selectedNode;
        /// <summary>
        /// Maps each tree node to the ColumnInfo it currently shows; the set of nodes stays fixed
        /// between loads while the move actions swap the values.
        /// </summary>
        private Dictionary<Node, ColumnInfo> nodeColumnMap;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Button buttonDefault;
        private Tree treeColumns;

        public ColumnSetupData SetupData { get; set; }

        public override int apply_cb()
        {
            return 0;
        }

        /// <summary>
        /// Rebuilds SetupData.ColumnInfos from the map values, so it holds the same ColumnInfo
        /// objects with the Index and Visible edits made in the dialog.
        /// </summary>
        private void SaveColumnInfos()
        {
            SetupData.ColumnInfos.Clear();
            foreach (KeyValuePair<Node, ColumnInfo> pair in nodeColumnMap)
            {
                SetupData.ColumnInfos.Add(pair.Value);
            }
        }

        /// <summary>
        ///     Overridable callback method which is called when a dialog is launched
        ///     using NXOpenUI.NXStyler.DialogCallback
        /// </summary>
        public override void dialogShown_cb()
        {
            // The column is inserted before any node is created; both move buttons start disabled
            // because nothing is selected yet.
            treeColumns.InsertColumn(0, "Name", 300);
            buttonMoveUp.Enable = false;
            buttonMoveDown.Enable = false;
            LoadTree();
        }

        private void LoadTree()
        {
            try
            {
                // Deletes the current root node until the tree is empty, so a reload such as the
                // one from the Default button leaves no old nodes; the map is cleared for the same
                // reason.
                while (treeColumns.RootNode != null)
                {
                    Node rootNode = treeColumns.RootNode;
                    treeColumns.DeleteNode(rootNode);
                }

                nodeColumnMap.Clear();
                if (SetupData != null)
                {
                    foreach (ColumnInfo columnInfo in SetupData.ColumnInfos)
                    {
                        Node node = treeColumns.CreateNode(columnInfo.DisplayText);
                        treeColumns.InsertNode(node, null, null, Tree.NodeInsertOption.Last);
                        nodeColumnMap.Add(node, columnInfo);
                        // State 2 is used for a visible column and 1 for a hidden one;
                        // OnStateChange and RefreshNodeTexts use the same pair.
                        if (columnInfo.Visible)
                        {
                            node.SetState(2);
                        }
                        else
                        {
                            node.SetState(1);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show("Init Dialog", NXMessageBox.DialogType.Error, exception.ToString());
            }
        }

        public void OnSelect(Tree tree, Node node, int columnId, bool selected)
        {
            try
            {
                if (selected)
                {
                    selectedNode = node;
                }
                else
                {
                    selectedNode = null;
                }

                // Runs on every select and deselect so the buttons follow the current position in
                // the list.
                UpdateButtons();
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show("Column Select", NXMessageBox.DialogType.Error, exception.ToString());
            }
        }

        public void OnStateChange(Tree tree, Node node, int state)
        {
            try
            {
                // A node missing from the map makes the dictionary indexer throw, and the catch
                // below reports it.
                ColumnInfo columnInfo = nodeColumnMap[node];
                // The column whose Index is 0 keeps its check state; the handler returns without
                // touching the node.
                if (columnInfo.Index == 0)
                {
                    return;
                }

                // The incoming state is turned around: 1 becomes 2, any other value becomes 1, and
                // Visible is then read back from the node.
                state = state == 1 ? 2 : 1;

                node.SetState(state);
                columnInfo.Visible = node.GetState() == 2;
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show("State Change", NXMessageBox.DialogType.Error, exception.ToString());
            }
        }

        private void UpdateButtons()
        {
            buttonMoveUp.Enable = selectedNode != null;
            buttonMoveDown.Enable = selectedNode != null;
            if (selectedNode != null)
            {
                // The first node cannot move up and the last cannot move down, so each button is
                // disabled at its end even while a node is selected.
                if (selectedNode.PreviousNode == null)
                {
                    buttonMoveUp.Enable = false;
                }

                if (selectedNode.NextNode == null)
                {
                    buttonMoveDown.Enable = false;
                }
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonMoveUp)
                {
                    if (selectedNode == null || selectedNode.PreviousNode == null)
                    {
                        return 0;
                    }

                    // Nodes stay in place while their ColumnInfo objects and Index values trade.
                    // Example: node A shows column X (Index 3) and node B below it shows Y (Index
                    // 4). With B selected, B now maps to X and A maps to Y, Y gets Index 3 and X
                    // gets 4, and after the refresh A reads Y's text.
                    ColumnInfo selectedColumn = nodeColumnMap[selectedNode];
                    ColumnInfo previousColumn = nodeColumnMap[selectedNode.PreviousNode];
                    nodeColumnMap[selectedNode] = previousColumn;
                    nodeColumnMap[selectedNode.PreviousNode] = selectedColumn;
                    int selectedIndex = selectedColumn.Index;
                    selectedColumn.Index = previousColumn.Index;
                    previousColumn.Index = selectedIndex;
                    RefreshNodeTexts();
                    // The moved column now sits on the previous node, so selecting that node keeps
                    // the highlight on the same column.
                    treeColumns.SelectNode(selectedNode.PreviousNode, true, true);
                }
                else if (block == buttonMoveDown)
                {
                    if (selectedNode == null || selectedNode.NextNode == null)
                    {
                        return 0;
                    }

                    // Same swap as the move-up case, done with the next node.
                    ColumnInfo selectedColumn = nodeColumnMap[selectedNode];
                    ColumnInfo nextColumn = nodeColumnMap[selectedNode.NextNode];
                    nodeColumnMap[selectedNode] = nextColumn;
                    nodeColumnMap[selectedNode.NextNode] = selectedColumn;
                    int selectedIndex = selectedColumn.Index;
                    selectedColumn.Index = nextColumn.Index;
                    nextColumn.Index = selectedIndex;
                    RefreshNodeTexts();
                    treeColumns.SelectNode(selectedNode.NextNode, true, true);
                }
                else if (block == buttonDefault)
                {
                    // Restores each column's default Index and Visible, sorts the list with
                    // TreeColumnComparer and rebuilds the tree from it. The old nodes are gone
                    // after the rebuild, so selectedNode is cleared and both move buttons are
                    // disabled.
                    foreach (ColumnInfo columnInfo in SetupData.ColumnInfos)
                    {
                        columnInfo.Index = columnInfo.DefaultIndex;
                        columnInfo.Visible = columnInfo.DefaultVisible;
                    }

                    TreeColumnComparer comparer = new TreeColumnComparer();
                    SetupData.ColumnInfos.Sort(comparer);
                    LoadTree();
                    selectedNode = null;
                    UpdateButtons();
                }
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show("Column Setup", NXMessageBox.DialogType.Error, exception.ToString());
            }

            // Returns 0 in every case, including the early returns and after an error message.
            return 0;
        }

        private void RefreshNodeTexts()
        {
            foreach (KeyValuePair<Node, ColumnInfo> pair in nodeColumnMap)
            {
                // After a swap a node shows the text and the check state of the ColumnInfo it
                // now maps to.
                pair.Key.DisplayText = pair.Value.DisplayText;
                pair.Key.SetState(pair.Value.Visible ? 2 : 1);
            }
        }

        protected override byte[] DlxResource
        {
            get
            {
                // Supplies the dialog layout as raw bytes from the project resources.
                return global::PelvaLio.Properties.Resources.ColumnSetupDialog;
            }
        }

        /// <summary>
        ///     Specifies the string resource which will be used for a dialog title and tooltip
        ///     and can be displayed in other user interface objects such as commands and menus.
        /// </summary>
        /// <value>
        ///     A dialog title and tooltip string.
        /// </value>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return BaseRes.ResourceManager;
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // These block names must match the ones in the dialog layout; the handlers
                // registered below drive selection and check-state changes.
                treeColumns = (Tree)theDialog.TopBlock.FindBlock("tree_controlColumns");
                buttonMoveUp = (Button)theDialog.TopBlock.FindBlock("buttonMoveUp");
                buttonMoveDown = (Button)theDialog.TopBlock.FindBlock("buttonMoveDown");
                buttonDefault = (Button)theDialog.TopBlock.FindBlock("buttonDefault");
                treeColumns.SetOnSelectHandler(OnSelect);
                treeColumns.SetOnStateChangeHandler(OnStateChange);
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, exception.ToString());
            }
        }

        public DlgColumnSetup()
            : base()
        {
            // Created here so that LoadTree and the callbacks can use the map before any node
            // exists.
            nodeColumnMap = new Dictionary<Node, ColumnInfo>();
        }
    }
}
