/*
 * Runs an NX Block Styler dialog where the user reorders columns and ticks which ones are visible,
 * then saves the result under a configuration key. The constructor loads the stored column list,
 * or builds defaults from the given names. initialize_cb finds the tree and buttons in the layout
 * and hooks the tree's select and state-change callbacks, and dialogShown_cb fills the tree. Each
 * tree node is mapped to its ColumnInfo, so ticking a node changes that column's Visible flag. The
 * move buttons swap Index values and then rebuild the whole list, keeping Index 0 first and
 * visible. Apply, and OK through the base class, write the list back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.Base
{
    /// <summary>
    /// 列设置对话框 - 完全参照Block Styler生成的代码
    /// </summary>
    public class ColumnSetupDialog : DialogBase
    {
        // 节点勾选状态
        private const int NodeStateUnchecked = 1;
        /// <summary>
        /// These values are passed to SetState and compared with GetState.
        /// </summary>
        private const int NodeStateChecked = 2;

        // UI控件
        private NXOpen.BlockStyler.Tree treeControlColumns;
        private NXOpen.BlockStyler.Button buttonMoveUp;
        private NXOpen.BlockStyler.Button buttonMoveDown;
        private NXOpen.BlockStyler.Button buttonDefault;
        private NXOpen.BlockStyler.Tree TreeView;

        // 列数据
        private List<ColumnInfo> availableColumns = new List<ColumnInfo>();
        private string configurationKey;
        /// <summary>
        /// Links each node currently in treeControlColumns to its column entry. It is rebuilt on
        /// every refresh because the old nodes are deleted, so their keys would never match again.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, ColumnInfo> nodeColumnMap = new Dictionary<NXOpen.BlockStyler.Node, ColumnInfo>();

        private List<string> columnNames = new List<string>();
        /// <summary>
        /// The base constructor runs first, so the NX dialog is already created and its layout file
        /// already written before these fields are set.
        /// </summary>
        public ColumnSetupDialog(NXOpen.BlockStyler.Tree tree, string customizeKey, List<string> columnNames)
        {
            this.TreeView = tree;
            this.availableColumns = new List<ColumnInfo>();
            this.nodeColumnMap = new Dictionary<NXOpen.BlockStyler.Node, ColumnInfo>();
            this.configurationKey = customizeKey;
            this.columnNames = columnNames ?? new List<string>();
            // Loading here, before the dialog is shown, makes availableColumns ready by the time
            // dialogShown_cb fills the tree.
            LoadCurrentConfiguration();
        }
        /// <summary>
        /// The base constructor reads these two properties before this constructor's body runs, so
        /// they must not depend on instance fields.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ColumnSetupDialog;
        protected override System.Resources.ResourceManager DlxLableResource => BaseRes.ResourceManager;


        /// <summary>
        /// Apply按钮回调 - 参照NX模板
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                // Saves the whole list, including the Index order and Visible flags. An error is
                // reported, but 0 is still returned.
                SaveCurrentConfiguration();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 对话框显示回调 - 参照NX模板
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // The setup tree has a single column, 200 wide, that lists column labels.
                treeControlColumns.InsertColumn(0, "列名", 200);

                // 初始状态下禁用移动按钮
                buttonMoveUp.Enable = false;    // 上移按钮
                // Nothing is selected yet; OnColumnSelectCallback enables the buttons once the
                // user selects a node.
                buttonMoveDown.Enable = false;  // 下移按钮

                // Relies on initialize_cb having already assigned treeControlColumns and the
                // buttons.
                RefreshColumnList();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Init Dialog", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 初始化回调 - 参照NX模板
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // These names must match the block names in the dialog layout resource.
                treeControlColumns = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_controlColumns");
                buttonMoveUp = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonMoveUp");
                buttonMoveDown = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonMoveDown");
                buttonDefault = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDefault");

                // The select callback drives which move buttons are enabled, and the state-change
                // callback drives visibility; both find their column through nodeColumnMap.
                treeControlColumns.SetOnSelectHandler(OnColumnSelectCallback);
                treeControlColumns.SetOnStateChangeHandler(OnStateChangeCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 加载当前配置
        /// </summary>
        private void LoadCurrentConfiguration()
        {
            try
            {
                var config = LoadConfiguration();
                if (config != null && config.Count > 0)
                {
                    // Stored entries are used as loaded, including their Index and Visible values.
                    availableColumns = config;
                }
                else
                {
                    InitializeDefaultColumns();
                }
            }
            catch (Exception)
            {
                // A load failure is handled the same way as an empty store.
                InitializeDefaultColumns();
            }
        }

        /// <summary>
        /// 初始化默认列配置
        /// </summary>
        private void InitializeDefaultColumns()
        {
            // Clearing drops any reordering, so the Default button resets Index to 0 upward in
            // name order.
            availableColumns.Clear();

            for (int i = 0; i < columnNames.Count; i++)
            {
                string col = columnNames[i];

                // Same rule as the column manager: indices 0 to 4 visible, every width 120.
                bool defaultVisible = (i == 0) || (i < 5); // 第一列 + 前5列默认显示
                availableColumns.Add(new ColumnInfo
                {
                    PropertyName = col,
                    DisplayText = col,
                    Visible = defaultVisible,
                    Width = 120,
                    Index = i
                });
            }
        }

        /// <summary>
        /// 刷新列列表
        /// </summary>
        private void RefreshColumnList()
        {
            try
            {
                // 清空树形控件
                while (treeControlColumns.RootNode != null)
                {
                    // All nodes are top-level, so deleting the root again and again empties the
                    // tree.
                    treeControlColumns.DeleteNode(treeControlColumns.RootNode);
                }
                // The old node keys could never match the recreated nodes.
                nodeColumnMap.Clear();

                // 添加列项目 - 按索引排序，Index小的在上面
                var sortedColumns = availableColumns.OrderBy(c => c.Index).ToList();
                foreach (var column in sortedColumns)
                {
                    NXOpen.BlockStyler.Node node = treeControlColumns.CreateNode(column.DisplayText);
                    treeControlColumns.InsertNode(node, null, null, NXOpen.BlockStyler.Tree.NodeInsertOption.Last);
                    node.DisplayText = column.DisplayText;

                    // 第一列必须可见
                    if (column.Index == 0)
                    {
                        node.SetState(NodeStateChecked);
                        // This writes into the shared ColumnInfo, so a stored hidden first column
                        // becomes visible as soon as the list is shown, and is saved that way.
                        column.Visible = true; // 强制设置为可见
                    }
                    else
                    {
                        // 设置显示状态
                        node.SetState(column.Visible ? NodeStateChecked : NodeStateUnchecked);
                    }

                    // Without this entry, the callbacks could not find the column for a node the
                    // user touched.
                    nodeColumnMap[node] = column;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Initialize Columns", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        // --------------------------------------------------
        //   回调方法
        // --------------------------------------------------
        /// <summary>
        /// Callback Method
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Blocks are matched by reference against the fields set in initialize_cb.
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
                    // 恢复默认设置
                    InitializeDefaultColumns();
                    // The tree has to be rebuilt because defaults replace every entry the old
                    // nodes pointed to.
                    RefreshColumnList();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Column Setup", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        // 树形控件选择回调
        public void OnColumnSelectCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool selected)
        {
            try
            {
                // Deselecting, or a node missing from the map, disables both buttons.
                if (selected && nodeColumnMap.TryGetValue(node, out var selectedColumn))
                {
                    // 根据列的位置启用/禁用按钮
                    if (selectedColumn.Index == 0) // 第一列
                    {
                        buttonMoveUp.Enable = false;
                        buttonMoveDown.Enable = false;
                    }
                    else if (selectedColumn.Index == 1) // 第二列，为了保证第一列在第一的位置，所以不启用上移
                    {
                        buttonMoveUp.Enable = false;
                        buttonMoveDown.Enable = true;
                    }
                    else
                    {
                        buttonMoveUp.Enable = true;
                        // Example: with 6 columns, Index 5 is last, so only Move Up is enabled.
                        // This relies on Index values running from 0 to Count-1 without gaps.
                        buttonMoveDown.Enable = selectedColumn.Index < availableColumns.Count - 1;
                    }
                }
                else
                {
                    buttonMoveUp.Enable = false;
                    buttonMoveDown.Enable = false;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Column Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        // 状态改变回调
        public void OnStateChangeCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int state)
        {
            try
            {
                if (nodeColumnMap.TryGetValue(node, out var column))
                {
                    // 第一列必须始终可见，不能改变状态
                    if (column.Index == 0)
                    {
                        // 第一列强制保持可见状态
                        node.SetState(NodeStateChecked);
                        column.Visible = true;
                        return;
                    }

                    // A node that reports state 1 is set to checked and its column shown; any
                    // other reported state sets it to unchecked and hides the column.
                    bool isChecked = node.GetState() == NodeStateUnchecked;
                    if (isChecked)
                    {
                        node.SetState(NodeStateChecked);
                        column.Visible = true;
                    }
                    else
                    {
                        node.SetState(NodeStateUnchecked);
                        column.Visible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("State Change", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        // 上移按钮回调
        private void MoveSelectedColumnUp()
        {
            try
            {
                // Only the first selected node is moved.
                var selectedNodes = treeControlColumns.GetSelectedNodes();
                if (selectedNodes.Length > 0)
                {
                    var node = selectedNodes[0];
                    // The top row has no previous node, so Move Up on it changes nothing.
                    var previousNode = node.PreviousNode;
                    if (previousNode != null &&
                        nodeColumnMap.TryGetValue(node, out var currentColumn) &&
                        nodeColumnMap.TryGetValue(previousNode, out var prevColumn))
                    {
                        // 交换索引
                        int tempIndex = currentColumn.Index;
                        currentColumn.Index = prevColumn.Index;
                        // Only Index values are swapped; availableColumns keeps its list order,
                        // and display order comes back through sorting. Example: moving Index 3 up
                        // gives it Index 2. After the rebuild the moved row is found again by its
                        // text, because the earlier nodes were deleted.
                        prevColumn.Index = tempIndex;

                        // 刷新界面
                        RefreshColumnList();

                        // 重新选择被移动的键
                        SelectNodeByText(currentColumn.DisplayText);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Move Up", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        // 下移按钮回调
        private void MoveSelectedColumnDown()
        {
            try
            {
                var selectedNodes = treeControlColumns.GetSelectedNodes();
                if (selectedNodes.Length > 0)
                {
                    var node = selectedNodes[0];
                    // The bottom row has no next node, so Move Down on it changes nothing.
                    var nextNode = node.NextNode;
                    if (nextNode != null &&
                        nodeColumnMap.TryGetValue(node, out var currentColumn) &&
                        nodeColumnMap.TryGetValue(nextNode, out var nextColumn))
                    {
                        // 交换索引
                        int tempIndex = currentColumn.Index;
                        currentColumn.Index = nextColumn.Index;
                        // Example: moving Index 1 down gives it Index 2, and the former Index 2
                        // becomes 1.
                        nextColumn.Index = tempIndex;

                        // 刷新界面
                        RefreshColumnList();

                        // 重新选择被移动的列名
                        SelectNodeByText(currentColumn.DisplayText);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Move Down", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 根据文本选择节点
        /// </summary>
        private void SelectNodeByText(string text)
        {
            try
            {
                var rootNode = treeControlColumns.RootNode;
                while (rootNode != null)
                {
                    // When display texts repeat, the first matching row from the top is selected.
                    if (rootNode.DisplayText == text)
                    {
                        treeControlColumns.SelectNode(rootNode, true, false);
                        break;
                    }
                    // Walking NextNode from the root reaches every row, because all nodes are
                    // inserted without a parent.
                    rootNode = rootNode.NextNode;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Select Node", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 保存当前配置
        /// </summary>
        private void SaveCurrentConfiguration()
        {
            // Writes availableColumns as they stand, with the Index and Visible values edited in
            // this dialog.
            ColumnConstants.SaveColumnSettings(configurationKey, availableColumns);
        }

        /// <summary>
        /// 加载配置
        /// </summary>
        private List<ColumnInfo> LoadConfiguration()
        {
            // A null or empty result makes LoadCurrentConfiguration use defaults.
            return ColumnConstants.LoadColumnSettings(configurationKey);
        }
    }
}
