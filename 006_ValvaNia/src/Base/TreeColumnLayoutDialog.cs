/*
 * Edits the order and visibility of a caller-supplied ColumnSetupData directly on its ColumnInfo
 * objects, using the same layout resource as ColumnSetupDialog. The caller sets ColumnSetup before
 * showing the dialog. dialogShown_cb then lists each ColumnInfo as a checkable node, and keyValues
 * maps each node to its column. A move swaps the ColumnInfo objects between two fixed nodes and
 * swaps their Index values, then repaints text and check state from the map. The Default button
 * restores DefaultIndex and DefaultVisible, sorts the list and rebuilds it. apply_cb does no
 * saving.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;

namespace ValvaNia.Base
{
    internal class TreeColumnLayoutDialog : DialogBase
    {
        /// <summary>
        /// The currently selected node, or null; the move buttons act only on this node.
        /// </summary>
        private Node currentNode = null;
        /// <summary>
        /// Node positions stay fixed after moves; only the ColumnInfo each node maps to changes.
        /// </summary>
        Dictionary<Node, ColumnInfo> keyValues = new Dictionary<Node, ColumnInfo>();
        NXOpen.BlockStyler.Button buttonMoveUp;
        NXOpen.BlockStyler.Button buttonMoveDown;
        NXOpen.BlockStyler.Button buttonDefault;
        NXOpen.BlockStyler.Tree tree;
        /// <summary>
        /// Must be set before the dialog is shown; when it is null, the list stays empty.
        /// </summary>
        public ColumnSetupData ColumnSetup
        {
            get;
            set;
        }

        public override int apply_cb()
        {
            return 0;
        }


        void UpdateColumnList()
        {
            // Rebuilds the column list in the map's enumeration order rather than by Index.
            this.ColumnSetup.ColumnInfos.Clear();
            foreach (var item in keyValues)
            {
                this.ColumnSetup.ColumnInfos.Add(item.Value);
            }
        }
        public override void dialogShown_cb()
        {
            // Runs on showing, after initialize_cb has found the tree and buttons it uses here.
            this.tree.InsertColumn(0, "Name", 300);

            this.buttonMoveUp.Enable = false;
            this.buttonMoveDown.Enable = false;

            this.LoadColumnInfos();
        }

        private void LoadColumnInfos()
        {
            try
            {
                // Each delete makes the next top-level node the RootNode, so the loop removes them
                // one by one.
                while (this.tree.RootNode != null)
                {
                    Node nodeItem = this.tree.RootNode;
                    this.tree.DeleteNode(nodeItem);
                }
                this.keyValues.Clear();

                if (this.ColumnSetup != null)
                {
                    // Nodes follow the list order as given; they are not sorted by Index here.
                    foreach (var column in this.ColumnSetup.ColumnInfos)
                    {
                        Node nodeItem = this.tree.CreateNode(column.DisplayText);
                        this.tree.InsertNode(nodeItem, null, null, Tree.NodeInsertOption.AlwaysLast);

                        this.keyValues.Add(nodeItem, column);

                        // Uses 2 for a checked node and 1 for an unchecked one, matching the state
                        // handler below.
                        if (column.Visible)
                        {
                            nodeItem.SetState(2);
                        }
                        else
                        {
                            nodeItem.SetState(1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Init Dialog", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public void OnSelectCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                if (selected)
                {
                    currentNode = node;
                }
                else
                {
                    this.currentNode = null;
                }
                // Both selecting and deselecting refresh the buttons, so they always reflect
                // currentNode.
                UpdateButtonState();
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Column Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public void OnStateChangeCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int state)
        {

            try
            {
                // A node missing from the map throws KeyNotFoundException here, which ends in the
                // error box.
                var column = keyValues[node];
                //索引为0的固定为名称列，不能取消
                if (column.Index == 0)
                {
                    // The column with Index 0 returns before anything is written, so its Visible
                    // flag is never changed here.
                    return;
                }

                // The incoming state is inverted, 1 to 2 and any other value to 1; Visible is then
                // read back from the node, so it is true only when the node reports 2.
                if (state == 1)
                {
                    state = 2;
                }
                else
                {
                    state = 1;
                }
                node.SetState(state);

                column.Visible = node.GetState() == 2;
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("State Change", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void UpdateButtonState()
        {
            // Both buttons are enabled only while a node is selected; the first node then loses
            // Move Up and the last loses Move Down.
            buttonMoveUp.Enable = this.currentNode != null;
            buttonMoveDown.Enable = this.currentNode != null;
            if (this.currentNode != null)
            {
                if (this.currentNode.PreviousNode == null)
                {
                    buttonMoveUp.Enable = false;
                }
                if (this.currentNode.NextNode == null)
                {
                    buttonMoveDown.Enable = false;
                }
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonMoveUp)
                {
                    // Nothing happens when nothing is selected or the selection is already at the
                    // top.
                    if (this.currentNode == null || this.currentNode.PreviousNode == null)
                    {
                        return 0;
                    }

                    var nodeInfo = keyValues[currentNode];
                    var prevNodeInfo = keyValues[currentNode.PreviousNode];
                    // With node P above C showing columns Y and X, after the swap P maps to X and
                    // C maps to Y, so the moved column now sits on P.
                    this.keyValues[currentNode] = prevNodeInfo;
                    this.keyValues[currentNode.PreviousNode] = nodeInfo;

                    int index = nodeInfo.Index;
                    // Index values swap too, so each column's Index keeps matching its node's
                    // position.
                    nodeInfo.Index = prevNodeInfo.Index;
                    prevNodeInfo.Index = index;

                    // Repaints every node's text and check state from the updated map.
                    UpdateNodeText();

                    // Selecting the previous node follows the moved column to its new place.
                    this.tree.SelectNode(currentNode.PreviousNode, true, true);

                }
                else if (block == buttonMoveDown)
                {
                    if (this.currentNode == null || this.currentNode.NextNode == null)
                    {
                        return 0;
                    }

                    // The same swap as Move Up, done with the next node, so the moved column ends
                    // up on NextNode.
                    var nodeInfo = keyValues[currentNode];
                    var nextNodeInfo = keyValues[currentNode.NextNode];
                    this.keyValues[currentNode] = nextNodeInfo;
                    this.keyValues[currentNode.NextNode] = nodeInfo;

                    int index = nodeInfo.Index;
                    nodeInfo.Index = nextNodeInfo.Index;
                    nextNodeInfo.Index = index;

                    UpdateNodeText();
                    this.tree.SelectNode(currentNode.NextNode, true, true);

                }
                else if (block == buttonDefault)
                {
                    foreach (var column in this.ColumnSetup.ColumnInfos)
                    {
                        // Each column returns to its default position and visibility.
                        column.Index = column.DefaultIndex;
                        column.Visible = column.DefaultVisible;
                    }
                    TreeColumnComparer comparer = new TreeColumnComparer();
                    // The list is sorted with TreeColumnComparer, and LoadColumnInfos then creates
                    // nodes in that sorted order.
                    this.ColumnSetup.ColumnInfos.Sort(comparer);

                    this.LoadColumnInfos();

                }
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        private void UpdateNodeText()
        {
            foreach (var item in this.keyValues)
            {
                // The text and check state of each node are set from the column it now maps to.
                item.Key.DisplayText = item.Value.DisplayText;
                item.Key.SetState(item.Value.Visible ? 2 : 1);
            }
        }
        public override void initialize_cb()
        {
            try
            {
                // Uses the same block IDs as ColumnSetupDialog, because both share one layout
                // resource.
                this.tree = (Tree)theDialog.TopBlock.FindBlock("tree_controlColumns");
                this.buttonMoveUp = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonMoveUp");
                this.buttonMoveDown = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonMoveDown");
                this.buttonDefault = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonDefault");

                tree.SetOnSelectHandler(OnSelectCallback);
                tree.SetOnStateChangeHandler(OnStateChangeCallback);
            }
            catch (Exception ex)
            {
                DialogBase.theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        protected override byte[] DlxResource
        {
            // The layout is shared with ColumnSetupDialog, and DialogBase writes it out as
            // TreeColumnLayoutDialog.dlx.
            get { return PelvaLio.Properties.Resources.ColumnSetupDialog; }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return BaseRes.ResourceManager; }
        }
    }
}
