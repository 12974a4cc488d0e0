/*
 * Lets the user reorder and show or hide a tree's columns, and stores the result under a customize
 * key through ColumnConstants. The constructor fills columnInfos from saved settings, or from the
 * given names when nothing was saved. initialize_cb finds the list tree and buttons, and
 * dialogShown_cb fills the tree with one checkable node per column, ordered by Index. Moving a
 * column swaps two Index values and rebuilds the whole list. The check-state handler writes
 * Visible, and Apply or OK saves the list. Column Index 0 is always kept visible and cannot be
 * moved.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.BlockStyler;

namespace ValvaNia.Base
{
    public class ColumnSetupDialog : DialogBase
    {
        NXOpen.BlockStyler.Tree tree_controlColumns;

        NXOpen.BlockStyler.Button buttonMoveUp;
        NXOpen.BlockStyler.Button buttonMoveDown;
        NXOpen.BlockStyler.Button buttonDefault;
        NXOpen.BlockStyler.Tree treeSetting;
        /// <summary>
        /// The working copy this dialog edits: Index sets list order and Visible sets the check
        /// state; Apply saves exactly this list.
        /// </summary>
        private List<ColumnInfo> columnInfos;
        private string _customizeKey;
        /// <summary>
        /// Rebuilt on every refresh, because InitializeColumnsList recreates all nodes and the old
        /// node keys no longer exist.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, ColumnInfo> nodeColumnMapping; // 节点与列信息的映射
        private List<string> _columnNames; // 所有列名

        /// <summary>
        /// 初始化列设置对话框
        /// </summary>
        /// <param name="tree">需要设置列的树控件</param>
        /// <param name="customizeKey">配置键</param>
        /// <param name="columnNames">列名列表</param>
        public ColumnSetupDialog(NXOpen.BlockStyler.Tree tree, string customizeKey, List<string> columnNames)
        {
            this.treeSetting = tree;
            this.columnInfos = new List<ColumnInfo>();
            this.nodeColumnMapping = new Dictionary<NXOpen.BlockStyler.Node, ColumnInfo>();
            this._customizeKey = customizeKey;
            this._columnNames = columnNames ?? new List<string>();

            // Loading in the constructor means the list is ready before dialogShown_cb builds the
            // tree from it.
            LoadColumnInfos();
        }

        /// <summary>
        /// DialogBase writes these layout bytes to disk under this class's name before the dialog
        /// is created.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ColumnSetupDialog;

        protected override System.Resources.ResourceManager DlxLableResource => BaseRes.ResourceManager;

        /// <summary>
        /// Runs for Apply and, through DialogBase.ok_cb, for OK; a save error is shown but 0 is
        /// still returned.
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                SaveColumnSettings();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        public override void dialogShown_cb()
        {
            InitDialog();
        }


        private void InitDialog()
        {
            // Runs from dialogShown_cb, so the blocks found in initialize_cb are already set. It
            // adds the single name column and starts with both move buttons off because nothing is
            // selected yet.
            try
            {
                // 初始化TreeList
                tree_controlColumns.InsertColumn(0, "列名", 200);

                // 初始状态禁用按钮
                buttonMoveUp.Enable = false;
                buttonMoveDown.Enable = false;

                // 初始化 TreeList 列表
                InitializeColumnsList();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Init Dialog", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // These string IDs must match the block names in the layout resource.
                tree_controlColumns = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlColumns");
                buttonMoveUp = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonMoveUp");
                buttonMoveDown = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonMoveDown");
                buttonDefault = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDefault");

                // 设置回调函数
                tree_controlColumns.SetOnSelectHandler(OnColumnSelectCallback);
                // Selection drives the move buttons and check toggles drive visibility; both
                // handlers look the column up through nodeColumnMapping.
                tree_controlColumns.SetOnStateChangeHandler(OnStateChangeCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// 加载列设置 - 使用外部提供的列名
        /// </summary>
        private void LoadColumnInfos()
        {
            try
            {
                // 首先尝试加载保存的设置
                var savedSettings = LoadColumnSettings();
                // Saved settings replace the defaults whole, so the names passed to the
                // constructor are ignored whenever anything was saved for the key.
                if (savedSettings != null && savedSettings.Count > 0)
                {
                    columnInfos = savedSettings;
                    return;
                }

                // 如果没有保存的设置或者为空，则根据外部提供的列名创建默认设置
                LoadDefaultColumnInfos();
            }
            catch (Exception)
            {
                // 发生错误时加载默认设置
                LoadDefaultColumnInfos();
            }
        }

        /// <summary>
        /// 加载默认列设置 - 基于外部提供的列名
        /// </summary>
        private void LoadDefaultColumnInfos()
        {
            // Cleared in place, so the same list object is kept; the Default button relies on this
            // followed by a rebuild of the tree.
            columnInfos.Clear();

            // 根据外部提供的列名创建默认设置
            for (int i = 0; i < _columnNames.Count; i++)
            {
                string columnName = _columnNames[i];

                // 根据列名和索引决定可见性
                // 第一列总是可见的（索引0），前5列可见
                bool defaultVisible = (i == 0 || i < 5);

                // Width starts at 120 and Index follows the order of the supplied names.
                ColumnInfo columnInfo = new ColumnInfo
                {
                    PropertyName = columnName,
                    DisplayText = columnName,
                    Visible = defaultVisible,
                    Width = 120,
                    Index = i
                };

                columnInfos.Add(columnInfo);
            }
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitializeColumnsList()
        {
            try
            {
                // 清除现有节点
                while (tree_controlColumns.RootNode != null)
                {
                    // Each delete makes the next top-level node the RootNode, so this loop empties
                    // the list one node at a time.
                    tree_controlColumns.DeleteNode(tree_controlColumns.RootNode);
                }

                // The old nodes were just deleted, so their entries must go before new nodes are
                // mapped.
                nodeColumnMapping.Clear();

                // 按顺序添加列
                var orderedColumns = columnInfos.OrderBy(c => c.Index).ToList();

                foreach (ColumnInfo column in orderedColumns)
                {
                    NXOpen.BlockStyler.Node node = tree_controlColumns.CreateNode(column.DisplayText);
                    tree_controlColumns.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.AlwaysLast);

                    // 设置显示文本和状态
                    node.DisplayText = column.DisplayText;

                    // 名称列（第一列，索引为0）不能取消勾选
                    if (column.Index == 0)
                    {
                        node.SetState(2); // 强制设置为选中状态
                        // Visible is forced true as well, so a saved setting that hid column 0 is
                        // corrected the next time the list is built and saved.
                        column.Visible = true;
                    }
                    else
                    {
                        // Uses 2 for a checked node and 1 for an unchecked one, as in the Index 0
                        // branch.
                        node.SetState(column.Visible ? 2 : 1);
                    }

                    // 建立映射关系
                    nodeColumnMapping[node] = column;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Initialize Columns", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonMoveUp)
                {
                    MoveSelectedColumnUp();
                }
                else if (block == buttonMoveDown)
                {
                    MoveSelectedColumnDown();
                }
                else if (block == buttonDefault)
                {
                    // 重置为默认设置
                    LoadDefaultColumnInfos();
                    // Defaults are rebuilt from the constructor's names, so a custom order or
                    // visibility is dropped and is not saved until Apply or OK.
                    InitializeColumnsList();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 树节点选择回调
        /// </summary>
        public void OnColumnSelectCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                // Button state follows the column's Index, not the node's position. Index 0
                // disables both buttons and Index 1 can only move down. Otherwise Move Down stays
                // enabled while Index is below the last position, so with 6 columns an Index of 5
                // disables it.
                if (selected && nodeColumnMapping.TryGetValue(node, out ColumnInfo column))
                {
                    // 名称列（索引为0）禁用上下移按钮
                    if (column.Index == 0)
                    {
                        buttonMoveUp.Enable = false;
                        buttonMoveDown.Enable = false;
                    }
                    else if (column.Index == 1)
                    {
                        // 第二列可以下移，但不能上移（因为上方是名称列）
                        buttonMoveUp.Enable = false;
                        buttonMoveDown.Enable = true;
                    }
                    else
                    {
                        buttonMoveUp.Enable = true;
                        buttonMoveDown.Enable = column.Index < columnInfos.Count - 1;
                    }
                }
                else
                {
                    // 没有选中节点时禁用按钮
                    buttonMoveUp.Enable = false;
                    // Deselecting, or selecting a node with no mapped column, leaves nothing to
                    // move.
                    buttonMoveDown.Enable = false;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Column Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>   
        /// 节点状态改变回调
        /// </summary>
        public void OnStateChangeCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int state)
        {
            try
            {
                // Nodes without a mapped column are ignored.
                if (nodeColumnMapping.TryGetValue(node, out ColumnInfo column))
                {
                    // 名称列（索引0）强制保持选中状态，不能取消勾选
                    if (column.Index == 0)
                    {
                        node.SetState(2); // 强制设置为选中状态
                        column.Visible = true;
                        return;
                    }

                    // 检查当前是否为未选中状态
                    bool attemptingToUncheck = node.GetState() == 1;

                    // The node's current state is read and flipped: a node reading 1 is set to 2
                    // and its column made visible, and any other state is set to 1 and the column
                    // hidden, so the check state and Visible change together.
                    if (attemptingToUncheck)
                    {
                        // 切换为选中状态
                        node.SetState(2);
                        column.Visible = true;
                    }
                    else
                    {
                        // 切换为未选中状态
                        node.SetState(1);
                        column.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("State Change", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 上移列
        /// </summary>
        private void MoveSelectedColumnUp()
        {
            try
            {
                NXOpen.BlockStyler.Node[] selectedNodes = tree_controlColumns.GetSelectedNodes();
                // Only the first selected node is moved; with none selected nothing happens.
                if (selectedNodes.Length == 0) return;

                var selectedNode = selectedNodes[0];
                var prevNode = selectedNode.PreviousNode;

                // The top node has no PreviousNode, so moving it up does nothing; both nodes must
                // also be mapped.
                if (prevNode != null &&
                    nodeColumnMapping.TryGetValue(selectedNode, out ColumnInfo currentColumn) &&
                    nodeColumnMapping.TryGetValue(prevNode, out ColumnInfo prevColumn))
                {
                    // 交换列顺序
                    int tempIndex = currentColumn.Index;
                    // Only the Index values swap; columnInfos keeps its list order and the rebuild
                    // sorts by the new Index values.
                    currentColumn.Index = prevColumn.Index;
                    // The rebuild recreates every node, so the moved column has to be found again
                    // by its display text to restore the selection.
                    prevColumn.Index = tempIndex;

                    // 重新初始化列表以反映新的顺序
                    InitializeColumnsList();

                    // 重新选择之前选中的列
                    SelectNodeByDisplayText(currentColumn.DisplayText);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Move Up", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 下移列
        /// </summary>
        private void MoveSelectedColumnDown()
        {
            try
            {
                NXOpen.BlockStyler.Node[] selectedNodes = tree_controlColumns.GetSelectedNodes();
                if (selectedNodes.Length == 0) return;

                var selectedNode = selectedNodes[0];
                var nextNode = selectedNode.NextNode;

                // Mirrors the move up: the last node has no NextNode, so moving it down does
                // nothing.
                if (nextNode != null &&
                    nodeColumnMapping.TryGetValue(selectedNode, out ColumnInfo currentColumn) &&
                    nodeColumnMapping.TryGetValue(nextNode, out ColumnInfo nextColumn))
                {
                    // 交换列顺序
                    int tempIndex = currentColumn.Index;
                    // The two columns trade Index values, so the rebuild lists the selected one
                    // after its former neighbour.
                    currentColumn.Index = nextColumn.Index;
                    nextColumn.Index = tempIndex;

                    // 重新初始化列表以反映新的顺序
                    InitializeColumnsList();

                    // 重新选择之前选中的列
                    SelectNodeByDisplayText(currentColumn.DisplayText);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Move Down", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 根据显示文本选择节点
        /// </summary>
        private void SelectNodeByDisplayText(string displayText)
        {
            try
            {
                NXOpen.BlockStyler.Node currentNode = tree_controlColumns.RootNode;
                while (currentNode != null)
                {
                    // Walks only top-level siblings from RootNode and selects the first match, so
                    // if two columns share a display text the earlier one is selected.
                    if (currentNode.DisplayText == displayText)
                    {
                        tree_controlColumns.SelectNode(currentNode, true, false);
                        break;
                    }
                    currentNode = currentNode.NextNode;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Select Node", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 保存列设置
        /// </summary>
        private void SaveColumnSettings()
        {
            // Stores the whole working list, including Index order and visibility, under the key
            // given to the constructor.
            ColumnConstants.SaveColumnSettings(_customizeKey, columnInfos);
        }
        private List<ColumnInfo> LoadColumnSettings()
        {
            // May return null or an empty list; LoadColumnInfos treats both as having no saved
            // settings.
            return ColumnConstants.LoadColumnSettings(_customizeKey);
        }
    }

}
