/*
 * Edits a tool's cutting parameters in an NX Block Styler dialog. The parameters sit in one group
 * per cutting type and are shown as a tree, with a group node for each group and a child node for
 * each item; a property panel edits the selected item. initialize_cb must run first, because it
 * resolves the blocks and fills the dropdown value lists that every later index lookup uses.
 * dialogShown_cb then adds the tree columns, loads the groups from TargetTool or from defaults,
 * and builds the tree. Two dictionaries map tree nodes back to groups and items, and the shared
 * selectedNode and isUpdatingControls fields link the tree select handler, update_cb and the panel
 * so that changes made by code are not written back. Panel edits flow live into the selected item,
 * button0 creates or retypes items, and apply_cb flattens all groups back into
 * TargetTool.CuttingParameters.
 */
using GalnoZo;
using GalnoZo.CAM;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 切削参数编辑器 - 用Tree控件展示，支持新建、修改、删除
    /// </summary>
    public class CuttingParametersDialog : DialogBase
    {
        #region UI控件声明

        /// <summary>
        /// Each block field is filled in initialize_cb by FindBlock with the identically named
        /// block, so renaming a block in the layout means changing the lookup string there too.
        /// </summary>
        private ScrolledWindow scrolledWindow;
        private Tree tree_control0;
        private Button buttonUp;
        private Button buttonDown;
        private Button buttonDelete;

        /// <summary>
        /// update_cb watches these panel blocks, except enumCuttingType, table and label0;
        /// enumCuttingType is read only when button0 is pressed, so changing it alone does not move
        /// an item.
        /// </summary>
        private ScrolledWindow scrolledWindow1;
        private Enumeration enumCuttingType;
        private StringBlock string0;
        private IntegerBlock integerSpeed;
        private IntegerBlock integerFeed;
        private DoubleBlock doubleDepth;
        private Table table;
        private Label label0;
        private DoubleBlock doubleMaxValue;
        private Enumeration enumStepover;
        private Button button0;
        private DoubleBlock doubleEngageFeed;
        private Enumeration enumEngageUnit;
        private DoubleBlock doubleTransferFeed;
        private Enumeration enumTransferUnit;


        // 内部管理类型枚举的选项映射表（与枚举成员一一对应）

        private readonly List<string> cuttingTypeValues = new List<string>
        {
            "Null", "RoughCut", "SemiFinishContour", "SemiFinishPlanar",
            "FinishContour", "FinishPlanar"
        };

        // 内部管理类型枚举的显示名称映射表（与枚举成员一一对应）

        private readonly List<string> cuttingTypeNames = new List<string>
        {
            ToolLibraryRes.Custom, ToolLibraryRes.Roughing,
            ToolLibraryRes.Semi_Finish_Contour, ToolLibraryRes.Semi_Finish_Planar,
            ToolLibraryRes.Finish_Contour, ToolLibraryRes.Finish_Planar
        };

        // Stepover枚举的显示名称列表
        private readonly List<string> stepoverTypeNames = new List<string>();
        // Stepover枚举的选项映射表（存储英文名称）
        private readonly List<string> stepoverTypeValues = new List<string>();

        // Feed Unit 枚举
        private readonly List<string> feedUnitTypeNames = new List<string>();
        /// <summary>
        /// Filled in InitEnumFeedUnit with the enum member names in the same order as
        /// feedUnitTypeNames, so a dropdown index maps to a member name by position; the engage and
        /// transfer dropdowns share this list.
        /// </summary>
        private readonly List<string> feedUnitTypeValues = new List<string>();

        // Tree节点映射：Node -> 参数组/参数项
        private readonly Dictionary<Node, CuttingParameterGroup> groupNodeMap = new Dictionary<Node, CuttingParameterGroup>();
        /// <summary>
        /// Both maps are rebuilt from scratch by RefreshTree, and a node is a key in at most one of
        /// them, which is how the callbacks tell a group node from an item node. Nodes from before
        /// a rebuild are no longer keys, so code that keeps a selection afterwards searches the map
        /// by value.
        /// </summary>
        private readonly Dictionary<Node, CuttingParameterItem> itemNodeMap = new Dictionary<Node, CuttingParameterItem>();

        // 当前选中
        private Node selectedNode = null;
        // 正在加载控件时为true，防止update_cb循环
        private bool isUpdatingControls = false;
        // 防止重复初始化 Tree 列
        private bool _treeColsInited = false;

        #endregion

        // PelvaLio.Properties.Resources样式资源
        protected override byte[] DlxResource
        {
            // Supplies the dialog layout as an embedded byte resource; every block name looked up
            // in initialize_cb has to exist in it.
            get { return PelvaLio.Properties.Resources.ToolCuttingParametersDialog; }
        }

        // 语言资源
        protected override System.Resources.ResourceManager DlxLableResource
        {
            // Resource manager handed to the base class for label texts; the same ToolLibraryRes
            // also supplies the column headers and message texts used below.
            get { return ToolLibraryRes.ResourceManager; }
        }

        /// <summary>
        /// 参数组列表（公开属性，与Tool解耦）
        /// </summary>
        public List<CuttingParameterGroup> ParameterGroups { get; set; }

        /// <summary>
        /// 目标刀具：OpenDlg 时读取其切削参数，Apply 时写回
        /// </summary>
        public GalnoZo.CAM.Tool TargetTool { get; set; }

        #region 回调函数

        /// <summary>
        /// Returns 0 when writing back succeeds; on any exception it shows the exception text in an
        /// error box and returns 1.
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                // 点击 OK/Apply 时将参数写回目标刀具
                SaveToTargetTool();
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Save_Failed, NXMessageBox.DialogType.Error, ex.ToString());
                return 1;
            }
        }

        public override void dialogShown_cb()
        {
            try
            {
                // 对话框第一次显示后初始化 Tree 列（必须在对话框可见后才能调用 InsertColumn）
                if (!_treeColsInited)
                {
                    EnsureTreeColumns();
                    _treeColsInited = true;
                }

                // A target tool takes priority: its parameters replace ParameterGroups even if the
                // caller also set them. Without a tool, groups supplied by the caller are kept,
                // and only a null or empty list gets the six default groups.
                if (TargetTool != null)
                {
                    LoadFromTargetTool();
                }
                else if (ParameterGroups == null || ParameterGroups.Count == 0)
                {
                    InitDefaultGroups();
                }

                // Drawing is switched off while every node is deleted and recreated, then switched
                // back on once the rebuild is complete.
                tree_control0.Redraw(false);
                RefreshTree();
                tree_control0.Redraw(true);

                // 默认选中第一个节点
                if (tree_control0.RootNode != null)
                {
                    // The first root node is the node of the first entry in ParameterGroups, which
                    // is the Null group when the defaults were used.
                    tree_control0.SelectNode(tree_control0.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Runs before dialogShown_cb. It resolves every block and fills the dropdown members and
        /// their value lists, and all later index lookups depend on these.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // 获取控件引用
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonUp = (Button)theDialog.TopBlock.FindBlock("buttonUp");
                buttonDown = (Button)theDialog.TopBlock.FindBlock("buttonDown");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                enumCuttingType = (Enumeration)theDialog.TopBlock.FindBlock("enumCuttingType");
                string0 = (StringBlock)theDialog.TopBlock.FindBlock("string0");
                integerSpeed = (IntegerBlock)theDialog.TopBlock.FindBlock("integerSpeed");
                integerFeed = (IntegerBlock)theDialog.TopBlock.FindBlock("integerFeed");
                doubleDepth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDepth");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                doubleMaxValue = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxValue");
                enumStepover = (Enumeration)theDialog.TopBlock.FindBlock("enumStepover");
                button0 = (Button)theDialog.TopBlock.FindBlock("button0");
                doubleEngageFeed = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleEngageFeed");
                enumEngageUnit = (Enumeration)theDialog.TopBlock.FindBlock("enumEngageUnit");
                doubleTransferFeed = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleTransferFeed");
                enumTransferUnit = (Enumeration)theDialog.TopBlock.FindBlock("enumTransferUnit");

                // 初始化枚举控件
                InitEnumFeedUnit();
                // Each Init method fills only its own lists, so their order among themselves does
                // not matter, but all three must finish before a tree node is selected.
                InitEnumCuttingType();
                InitEnumStepover();

                // 注册 Tree 的选中回调（BlockStyler 标准方式，比 update_cb 更可靠）
                tree_control0.SetOnSelectHandler(OnTreeSelectCallback);

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the block that changed. Buttons act on the selected tree node; value
        /// blocks push their new value into the selected item unless the change came from code
        /// filling the controls. Always returns 0, even after showing an exception.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // 节点选中已改为通过 Tree.SetOnSelectHandler 回调处理，此处处理按钮
                if (block == buttonUp)
                {
                    // Up and down only reorder items inside their own group; see MoveSelectedItem.
                    MoveSelectedItem(true);
                }
                else if (block == buttonDown)
                {
                    MoveSelectedItem(false);
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedItem();
                }
                else if (block == button0) // 修改按钮
                {
                    // button0 updates the selected item or, when a group node or no node is
                    // selected, adds a new item to the group picked in enumCuttingType.
                    SaveOrUpdateItem();
                }
                else if (block == string0 || block == integerSpeed || block == integerFeed
                    || block == doubleDepth || block == doubleMaxValue || block == enumStepover
                    || block == doubleEngageFeed || block == enumEngageUnit
                    || block == doubleTransferFeed || block == enumTransferUnit)
                {
                    // 用户在属性面板修改参数时，实时更新树节点显示
                    if (!isUpdatingControls) UpdateSelectedItemFromControl(block);
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// BlockStyler 标准——Tree节点选中时由 NX 框架调用（比 update_cb 更可靠）
        /// </summary>
        private void OnTreeSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            // Deselect events are ignored, so selectedNode keeps the last selected node until
            // another node is selected or the item is deleted.
            if (!selected) return;
            selectedNode = node;
            if (itemNodeMap.ContainsKey(node))
            {
                // Item node: its values go into the panel under the change guard, so the update_cb
                // calls this triggers do not write them back into the item.
                LoadItemToControls(itemNodeMap[node]);
                SetControlsEnable(true);
            }
            else if (groupNodeMap.ContainsKey(node))
            {
                // Group node: the panel is cleared and the type dropdown is set to the group's
                // type, so pressing button0 next creates a new item in that group.
                ClearControls();
                // 选中组节点时显示该组类型
                int idx = cuttingTypeValues.IndexOf(groupNodeMap[node].TypeValue);
                // IndexOf gives the dropdown position because the dropdown members were loaded
                // from cuttingTypeNames in the same order; for example, a group with TypeValue
                // "SemiFinishPlanar" gives index 3, the fourth member. An unknown type (-1) leaves
                // the dropdown as it was.
                if (idx >= 0) enumCuttingType.GetProperties().SetEnum("Value", idx);
                // 组节点清空名称，避免组名称被写入树节点
                SetControlsEnable(true);
                // With a group selected, UpdateSelectedItemFromControl returns early, so typing
                // here never changes the group node's text; the blank name must be filled in
                // before button0 will accept a new item.
                string0.GetProperties().SetString("Value", "");
            }
        }
        #endregion

        #region Tree操作

        /// <summary>
        /// Rebuilds every node from ParameterGroups, which must not be null because the foreach
        /// would throw. Any Node held from before, such as selectedNode, stops being a key in the
        /// maps after this call.
        /// </summary>
        private void RefreshTree()
        {
            groupNodeMap.Clear();
            itemNodeMap.Clear();
            // 逐个删除根节点
            while (tree_control0.RootNode != null)
                tree_control0.DeleteNode(tree_control0.RootNode);

            // Groups become root nodes and items become their children, both appended in list
            // order, so list order is display order.
            foreach (CuttingParameterGroup group in ParameterGroups)
            {
                Node groupNode = tree_control0.CreateNode(group.TypeName);
                tree_control0.InsertNode(groupNode, null, null, Tree.NodeInsertOption.AlwaysLast);
                groupNodeMap[groupNode] = group;

                // 清空分组节点的列显示文本
                int cols = tree_control0.NumberOfColumns;
                // Column 0 holds the node's own text; columns 1 and up are blanked for group rows.
                for (int c = 1; c < cols; c++)
                {
                    groupNode.SetColumnDisplayText(c, "");
                }

                foreach (CuttingParameterItem item in group.Items)
                {
                    Node itemNode = tree_control0.CreateNode(item.Name);
                    tree_control0.InsertNode(itemNode, groupNode, null, Tree.NodeInsertOption.AlwaysLast);
                    itemNodeMap[itemNode] = item;
                    RefreshItemNodeDisplay(itemNode, item);
                }

                // Each group is expanded so that its items are visible right after every rebuild.
                groupNode.Expand(Node.ExpandOption.Expand);
            }
        }

        /// <summary>
        /// Fills columns 1 to 9 in the order EnsureTreeColumns created them; column 0 is the node's
        /// own text and is set elsewhere. A null node or item does nothing.
        /// </summary>
        private void RefreshItemNodeDisplay(Node node, CuttingParameterItem item)
        {
            if (node == null || item == null) return;

            node.SetColumnDisplayText(1, item.Speed.ToString());
            node.SetColumnDisplayText(2, item.Feed.ToString());
            // Double values are shown with four decimals; speed and feed are integers and are
            // shown as they are.
            node.SetColumnDisplayText(3, item.Depth.ToString("F4"));

            // MaxValue goes into one of two columns depending on the stepover type. Constant shows
            // the raw value in column 4; ToolFlat holds a fraction and shows it as a percentage in
            // column 5, for example 0.35 becomes "35.00%". Any other type leaves both columns
            // empty.
            if (item.StepoverTypeValue == "Constant")
            {
                node.SetColumnDisplayText(4, item.MaxValue.ToString("F4"));
                node.SetColumnDisplayText(5, "");
            }
            else if (item.StepoverTypeValue == "ToolFlat")
            {
                node.SetColumnDisplayText(4, "");
                node.SetColumnDisplayText(5, (item.MaxValue * 100).ToString("F2") + "%");
            }
            else
            {
                node.SetColumnDisplayText(4, "");
                node.SetColumnDisplayText(5, "");
            }

            node.SetColumnDisplayText(6, item.EngageFeed.ToString("F4"));
            // Unit columns show the display name of the FeedUnitTypeEnum member, not the stored
            // member name.
            node.SetColumnDisplayText(7, GetEnumDisplayText(typeof(GalnoZo.CAM.FeedUnitTypeEnum), item.EngageUnitTypeValue));
            node.SetColumnDisplayText(8, item.TransferFeed.ToString("F4"));
            node.SetColumnDisplayText(9, GetEnumDisplayText(typeof(GalnoZo.CAM.FeedUnitTypeEnum), item.TransferUnitTypeValue));
        }

        /// <summary>
        /// 将枚举英文名称转换为中文显示名称
        /// </summary>
        private string GetEnumDisplayText(Type enumType, string valueStr)
        {
            // A null or empty member name gives an empty cell.
            if (string.IsNullOrEmpty(valueStr)) return "";
            try
            {
                // Looks up the enum field by member name. A name that is not a member, an empty
                // display name, or an exception from the lookup all fall back to returning the raw
                // name.
                var field = enumType.GetField(valueStr);
                if (field != null)
                {
                    string displayName = PubClass.GetItemDispName(field);
                    if (!string.IsNullOrEmpty(displayName)) return displayName;
                }
            }
            catch (Exception)
            {
            }
            return valueStr; // 兜底返回原英文
        }

        /// <summary>
        /// Builds a candidate item from the panel, then either copies it onto the selected item or
        /// adds it as a new item. The target group always comes from the type dropdown, not from
        /// the group of the selected node.
        /// </summary>
        private void SaveOrUpdateItem()
        {
            CuttingParameterItem item = GetItemFromControls();
            // Names that are empty or only whitespace are refused before anything changes.
            if (string.IsNullOrWhiteSpace(item.Name))
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.Type_name_cannot_be_empty);
                return;
            }

            // 必须根据切削类型确定目标分组
            int cuttingTypeIdx = enumCuttingType.GetProperties().GetEnum("Value");
            // A dropdown index out of range falls back to "Null", the first default group, which
            // is shown with the Custom label.
            string targetType = (cuttingTypeIdx >= 0 && cuttingTypeIdx < cuttingTypeValues.Count) ? cuttingTypeValues[cuttingTypeIdx] : "Null";
            CuttingParameterGroup group = ParameterGroups.FirstOrDefault(g => g.TypeValue == targetType);
            // If no group has that type, for example in a caller-supplied list that lacks it, the
            // method returns without a message.
            if (group == null) return;

            // Edit mode applies only when the selected node is an item; a selected group node, or
            // no selection, means create mode.
            if (selectedNode != null && itemNodeMap.ContainsKey(selectedNode))
            {
                // 修改模式
                CuttingParameterItem existing = itemNodeMap[selectedNode];

                // 同名检查时排除自己
                if (group.Items.Any(i => i.Name == item.Name && i != existing))
                {
                    // Duplicate names are checked only inside the target group, with an exact,
                    // case-sensitive comparison. The item being edited is excluded, so saving it
                    // under its own name passes.
                    theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.This_type_name_already_exists_in_the_current_group);
                    return;
                }

                // 类型切换时，直接修改节点结构（BlockStyler Tree 不支持跨分组 InsertNode）
                if (existing.TypeValue != targetType)
                {
                    // Change of type: the item object is removed from whichever group holds it and
                    // appended to the target group, then the whole tree is rebuilt. The panel's
                    // other values need no copying here, because panel edits already reached this
                    // object through UpdateSelectedItemFromControl.
                    CuttingParameterGroup oldGroup = ParameterGroups.FirstOrDefault(g => g.Items.Contains(existing));
                    oldGroup?.Items.Remove(existing);
                    existing.TypeValue = targetType;
                    group.Items.Add(existing);

                    // 刷新整棵树并重新选中
                    tree_control0.Redraw(false);
                    RefreshTree();
                    tree_control0.Redraw(true);

                    // The new node is found by reference equality on the item, since RefreshTree
                    // replaced every node.
                    Node newNode = itemNodeMap.FirstOrDefault(kv => kv.Value == existing).Key;
                    if (newNode != null)
                    {
                        tree_control0.SelectNode(newNode, true, true);
                        selectedNode = newNode;
                    }
                    return;
                }

                // 类型未变：仅更新参数
                existing.Name = item.Name;
                // Same type: the fields are copied onto the existing object, so the group list and
                // itemNodeMap still point to the same instance and its position is kept.
                existing.Speed = item.Speed;
                existing.Feed = item.Feed;
                existing.Depth = item.Depth;
                existing.MaxValue = item.MaxValue;
                existing.StepoverTypeValue = item.StepoverTypeValue;
                existing.EngageFeed = item.EngageFeed;
                existing.EngageUnitTypeValue = item.EngageUnitTypeValue;
                existing.TransferFeed = item.TransferFeed;
                existing.TransferUnitTypeValue = item.TransferUnitTypeValue;
                // Column 0 is the node text and is set directly; the other columns come from
                // RefreshItemNodeDisplay.
                selectedNode.DisplayText = existing.Name;
                RefreshItemNodeDisplay(selectedNode, existing);
            }
            else
            {
                // 新建模式
                if (group.Items.Any(i => i.Name == item.Name))
                {
                    // In create mode, any item of the same name in the target group blocks the
                    // add.
                    theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.please_modify_before_saving);
                    return;
                }

                // The new item is appended to the group's data, and a node is appended under that
                // group's node without a full rebuild. If the group has no node, the item is still
                // in the data and appears at the next RefreshTree.
                item.TypeValue = targetType;
                group.Items.Add(item);
                Node groupNode = groupNodeMap.FirstOrDefault(kv => kv.Value == group).Key;
                if (groupNode != null)
                {
                    Node newNode = tree_control0.CreateNode(item.Name);
                    tree_control0.InsertNode(newNode, groupNode, null, Tree.NodeInsertOption.AlwaysLast);
                    itemNodeMap[newNode] = item;
                    RefreshItemNodeDisplay(newNode, item);
                    // Selecting the new node and storing it in selectedNode means a second press
                    // of button0 edits this item instead of adding another.
                    tree_control0.SelectNode(newNode, true, true);
                    selectedNode = newNode;
                }
            }
        }

        /// <summary>
        /// Deletes only item nodes, without asking for confirmation. A selected group node produces
        /// a warning, and no selection does nothing.
        /// </summary>
        private void DeleteSelectedItem()
        {
            if (selectedNode == null)
            {
                return;
            }

            if (itemNodeMap.ContainsKey(selectedNode))
            {
                CuttingParameterItem item = itemNodeMap[selectedNode];
                CuttingParameterGroup parentGroup = ParameterGroups.FirstOrDefault(g => g.Items.Contains(item));
                // The item is removed from its data group first, then its node, then its map
                // entry. selectedNode is cleared so that later button presses hit the early
                // returns.
                parentGroup?.Items.Remove(item);

                tree_control0.DeleteNode(selectedNode);
                itemNodeMap.Remove(selectedNode);
                selectedNode = null;
                ClearControls();
            }
            else if (groupNodeMap.ContainsKey(selectedNode))
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.System_parameter_groups_cannot_be_deleted);
            }
        }

        /// <summary>
        /// Swaps the selected item with its neighbour in its group's list and rebuilds the tree.
        /// For example, with items [A, B, C] and B selected, moving up gives index 1 and target 0,
        /// so the list becomes [B, A, C].
        /// </summary>
        private void MoveSelectedItem(bool moveUp)
        {
            if (selectedNode == null || !itemNodeMap.ContainsKey(selectedNode)) return;

            CuttingParameterItem item = itemNodeMap[selectedNode];
            CuttingParameterGroup parentGroup = ParameterGroups.FirstOrDefault(g => g.Items.Contains(item));
            if (parentGroup == null) return;

            int index = parentGroup.Items.IndexOf(item);
            int targetIndex = moveUp ? index - 1 : index + 1;

            // Moving the first item up or the last item down is a no-op; items never cross into
            // another group.
            if (targetIndex < 0 || targetIndex >= parentGroup.Items.Count) return;

            // 交换
            CuttingParameterItem temp = parentGroup.Items[index];
            parentGroup.Items[index] = parentGroup.Items[targetIndex];
            parentGroup.Items[targetIndex] = temp;

            // A full rebuild is used after the swap, so the selection has to be restored by
            // looking up the moved item afterwards.
            tree_control0.Redraw(false);
            RefreshTree();
            tree_control0.Redraw(true);

            // 重新选中移动后的节点
            Node newSelected = itemNodeMap.FirstOrDefault(kv => kv.Value == item).Key;
            if (newSelected != null)
            {
                tree_control0.SelectNode(newSelected, true, true);
                selectedNode = newSelected;
            }
        }
        #endregion

        #region Block关联处理（属性面板实时同步树节点）

        /// <summary>
        /// 当用户在属性面板修改某个控件时，实时更新当前选中的 CuttingParameterItem 和树节点显示
        /// </summary>
        private void UpdateSelectedItemFromControl(UIBlock block)
        {
            // 若是组节点被选中，其他 Block 不应更新组节点 DisplayText
            if (selectedNode == null || !itemNodeMap.ContainsKey(selectedNode)) return;

            // Writes only the one field that belongs to the changed block, then refreshes the
            // node's columns at the end.
            CuttingParameterItem item = itemNodeMap[selectedNode];

            if (block == string0)
            {
                item.Name = GetStringValue(string0);
                // The new name shows in the tree at once; duplicate names are not checked here,
                // only in SaveOrUpdateItem.
                selectedNode.DisplayText = item.Name;
            }
            else if (block == integerSpeed)
            {
                item.Speed = GetIntegerValue(integerSpeed);
            }
            else if (block == integerFeed)
            {
                item.Feed = GetIntegerValue(integerFeed);
            }
            else if (block == doubleDepth)
            {
                item.Depth = GetDoubleValue(doubleDepth);
            }
            else if (block == doubleMaxValue)
            {
                // For ToolFlat the control shows a percentage while the item stores a fraction, so
                // the value is divided by 100: entering 40 stores 0.4. Other types store the value
                // as typed, and an unknown dropdown index counts as Constant.
                double displayValue = GetDoubleValue(doubleMaxValue);
                int idx = enumStepover.GetProperties().GetEnum("Value");
                string stepType = (idx >= 0 && idx < stepoverTypeValues.Count) ? stepoverTypeValues[idx] : "Constant";
                if (stepType == "ToolFlat")
                    item.MaxValue = displayValue / 100.0;
                else
                    item.MaxValue = displayValue;
            }
            else if (block == enumStepover)
            {
                int idx = enumStepover.GetProperties().GetEnum("Value");
                string newStepType = (idx >= 0 && idx < stepoverTypeValues.Count) ? stepoverTypeValues[idx] : "Constant";
                // Constant and ToolFlat read MaxValue differently (raw value versus fraction shown
                // as percent), so after a switch any non-zero MaxValue is reset to 0.
                item.StepoverTypeValue = newStepType;

                // 切换步进模式后，若 MaxValue 非 0 则重置为 0 并同步界面和树
                if (item.MaxValue != 0)
                {
                    item.MaxValue = 0;
                    // The guard keeps the programmatic reset of doubleMaxValue from re-entering
                    // this method through update_cb; the finally clears it even if the set throws.
                    isUpdatingControls = true;
                    try
                    {
                        doubleMaxValue.GetProperties().SetDouble("Value", 0);
                    }
                    finally
                    {
                        isUpdatingControls = false;
                    }
                    RefreshItemNodeDisplay(selectedNode, item);
                }
            }
            else if (block == doubleEngageFeed)
            {
                item.EngageFeed = GetDoubleValue(doubleEngageFeed);
            }
            else if (block == enumEngageUnit)
            {
                int idx = enumEngageUnit.GetProperties().GetEnum("Value");
                // An unknown index falls back to the string "None"; SaveToTargetTool later parses
                // these strings back into FeedUnitTypeEnum values.
                item.EngageUnitTypeValue = (idx >= 0 && idx < feedUnitTypeValues.Count) ? feedUnitTypeValues[idx] : "None";
            }
            else if (block == doubleTransferFeed)
            {
                item.TransferFeed = GetDoubleValue(doubleTransferFeed);
            }
            else if (block == enumTransferUnit)
            {
                int idx = enumTransferUnit.GetProperties().GetEnum("Value");
                item.TransferUnitTypeValue = (idx >= 0 && idx < feedUnitTypeValues.Count) ? feedUnitTypeValues[idx] : "None";
            }

            // Runs for every branch, including the ones already refreshed above, so all columns
            // always match the item.
            RefreshItemNodeDisplay(selectedNode, item);
        }

        private void LoadItemToControls(CuttingParameterItem item)
        {
            // The guard is raised before any control is set, so the update_cb calls these sets
            // cause do not write back into the item; the finally lowers it even on failure.
            isUpdatingControls = true;
            try
            {
                int typeIdx = cuttingTypeValues.IndexOf(item.TypeValue);
                // A value missing from its lookup list (index -1) leaves that dropdown unchanged,
                // so it can still show the previous item's choice.
                if (typeIdx >= 0) enumCuttingType.GetProperties().SetEnum("Value", typeIdx);
                string0.GetProperties().SetString("Value", item.Name ?? "");
                integerSpeed.GetProperties().SetInteger("Value", item.Speed);
                integerFeed.GetProperties().SetInteger("Value", item.Feed);
                doubleDepth.GetProperties().SetDouble("Value", item.Depth);
                // A ToolFlat fraction is shown multiplied by 100, the inverse of the division on
                // input: 0.25 shows as 25.
                if (item.StepoverTypeValue == "ToolFlat")
                    doubleMaxValue.GetProperties().SetDouble("Value", item.MaxValue * 100);
                else
                    doubleMaxValue.GetProperties().SetDouble("Value", item.MaxValue);
                int stepIdx = stepoverTypeValues.IndexOf(item.StepoverTypeValue);
                if (stepIdx >= 0) enumStepover.GetProperties().SetEnum("Value", stepIdx);
                doubleEngageFeed.GetProperties().SetDouble("Value", item.EngageFeed);
                int engIdx = feedUnitTypeValues.IndexOf(item.EngageUnitTypeValue);
                if (engIdx >= 0) enumEngageUnit.GetProperties().SetEnum("Value", engIdx);
                doubleTransferFeed.GetProperties().SetDouble("Value", item.TransferFeed);
                int traIdx = feedUnitTypeValues.IndexOf(item.TransferUnitTypeValue);
                if (traIdx >= 0) enumTransferUnit.GetProperties().SetEnum("Value", traIdx);
            }
            finally
            {
                isUpdatingControls = false;
            }
        }

        /// <summary>
        /// Builds a fresh, detached item from the panel, mapping each dropdown index through its
        /// value list with the fallbacks "Null", "Constant" and "None" for indices outside the
        /// list.
        /// </summary>
        private CuttingParameterItem GetItemFromControls()
        {
            int typeIdx = enumCuttingType.GetProperties().GetEnum("Value");
            int stepIdx = enumStepover.GetProperties().GetEnum("Value");
            int engIdx = enumEngageUnit.GetProperties().GetEnum("Value");
            int traIdx = enumTransferUnit.GetProperties().GetEnum("Value");

            string stepType = (stepIdx >= 0 && stepIdx < stepoverTypeValues.Count) ? stepoverTypeValues[stepIdx] : "Constant";
            double maxVal = GetDoubleValue(doubleMaxValue);
            // Percent back to fraction, matching UpdateSelectedItemFromControl: 50 in the control
            // becomes 0.5.
            if (stepType == "ToolFlat") maxVal = maxVal / 100.0;

            return new CuttingParameterItem
            {
                TypeValue = (typeIdx >= 0 && typeIdx < cuttingTypeValues.Count) ? cuttingTypeValues[typeIdx] : "Null",
                Name = GetStringValue(string0),
                Speed = GetIntegerValue(integerSpeed),
                Feed = GetIntegerValue(integerFeed),
                Depth = GetDoubleValue(doubleDepth),
                MaxValue = maxVal,
                StepoverTypeValue = stepType,
                EngageFeed = GetDoubleValue(doubleEngageFeed),
                EngageUnitTypeValue = (engIdx >= 0 && engIdx < feedUnitTypeValues.Count) ? feedUnitTypeValues[engIdx] : "None",
                TransferFeed = GetDoubleValue(doubleTransferFeed),
                TransferUnitTypeValue = (traIdx >= 0 && traIdx < feedUnitTypeValues.Count) ? feedUnitTypeValues[traIdx] : "None"
            };
        }

        /// <summary>
        /// Resets the panel values to zero or empty and sets the stepover and unit dropdowns to
        /// their first member, under the write-back guard. enumCuttingType is left as it is.
        /// </summary>
        private void ClearControls()
        {
            isUpdatingControls = true;
            try
            {
                string0.GetProperties().SetString("Value", "");
                integerSpeed.GetProperties().SetInteger("Value", 0);
                integerFeed.GetProperties().SetInteger("Value", 0);
                doubleDepth.GetProperties().SetDouble("Value", 0);
                doubleMaxValue.GetProperties().SetDouble("Value", 0);
                // Index 0 is set only when the list has members, that is, after the Init methods
                // have run.
                if (stepoverTypeValues.Count > 0) enumStepover.GetProperties().SetEnum("Value", 0);
                doubleEngageFeed.GetProperties().SetDouble("Value", 0);
                if (feedUnitTypeValues.Count > 0) enumEngageUnit.GetProperties().SetEnum("Value", 0);
                doubleTransferFeed.GetProperties().SetDouble("Value", 0);
                if (feedUnitTypeValues.Count > 0) enumTransferUnit.GetProperties().SetEnum("Value", 0);
            }
            finally
            {
                isUpdatingControls = false;
            }
        }

        /// <summary>
        /// Toggles every panel block except the scrolled windows, the table and the label; each
        /// call in this class passes true.
        /// </summary>
        private void SetControlsEnable(bool enable)
        {
            string0.Enable = enable;
            integerSpeed.Enable = enable;
            integerFeed.Enable = enable;
            doubleDepth.Enable = enable;
            doubleMaxValue.Enable = enable;
            enumStepover.Enable = enable;
            // 类型下拉框保持可用，以便用户选中条目后能切换类型
            enumCuttingType.Enable = enable;
            button0.Enable = enable; // 修改/更新
            doubleEngageFeed.Enable = enable;
            enumEngageUnit.Enable = enable;
            doubleTransferFeed.Enable = enable;
            enumTransferUnit.Enable = enable;
        }

        private string GetStringValue(StringBlock control)
        {
            // These readers return "", 0 or 0.0 when the block or its properties are null or the
            // read throws, so callers never see an exception from them.
            try { return control?.GetProperties()?.GetString("Value") ?? ""; }
            catch (Exception) { return ""; }
        }

        private int GetIntegerValue(IntegerBlock control)
        {
            try { return control?.GetProperties()?.GetInteger("Value") ?? 0; }
            catch (Exception) { return 0; }
        }

        private double GetDoubleValue(DoubleBlock control)
        {
            try { return control?.GetProperties()?.GetDouble("Value") ?? 0; }
            catch (Exception) { return 0; }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// Replaces ParameterGroups with one empty group per entry of cuttingTypeValues, each
        /// paired with the display name at the same index. This gives six groups in the fixed order
        /// Null, RoughCut, SemiFinishContour, SemiFinishPlanar, FinishContour, FinishPlanar.
        /// </summary>
        private void InitDefaultGroups()
        {
            ParameterGroups = new List<CuttingParameterGroup>();
            for (int i = 0; i < cuttingTypeValues.Count; i++)
            {
                ParameterGroups.Add(new CuttingParameterGroup
                {
                    TypeName = cuttingTypeNames[i],
                    TypeValue = cuttingTypeValues[i],
                    Items = new List<CuttingParameterItem>()
                });
            }
        }

        /// <summary>
        /// 确保 Tree 控件已插入所有需要的列。
        /// 必须在 dialogShown_cb 或首次访问 tree 前调用。
        /// </summary>
        private void EnsureTreeColumns()
        {
            // Does nothing if the tree already has any columns, even if they differ from the ten
            // below.
            if (tree_control0.NumberOfColumns > 0) return;
            // Column indices 0 to 9 must match the ones written in RefreshItemNodeDisplay; column
            // 0 carries the node text.
            tree_control0.InsertColumn(0, ToolLibraryRes.Type_Name, 120);
            tree_control0.InsertColumn(1, ToolLibraryRes.Speed, 60);
            tree_control0.InsertColumn(2, ToolLibraryRes.Feed, 60);
            tree_control0.InsertColumn(3, ToolLibraryRes.Depth, 70);
            tree_control0.InsertColumn(4, ToolLibraryRes.Stepover, 90);
            tree_control0.InsertColumn(5, ToolLibraryRes.Stepover_Tool, 90);
            tree_control0.InsertColumn(6, ToolLibraryRes.Engage, 70);
            tree_control0.InsertColumn(7, ToolLibraryRes.Engage_Unit, 80);
            tree_control0.InsertColumn(8, ToolLibraryRes.Retracts, 70);
            tree_control0.InsertColumn(9, ToolLibraryRes.Retract_Unit, 80);
        }
        /// <summary>
        /// 初始化刀具类型（使用内部管理的下拉列表）
        /// </summary>
        private void InitEnumCuttingType()
        {
            // 直接使用内部定义的类型名称列表
            enumCuttingType.GetProperties().SetEnumMembers("Value", cuttingTypeNames.ToArray());
        }

        /// <summary>
        /// 初始化步距计算方式枚举
        /// </summary>
        private void InitEnumStepover()
        {
            // Members are taken in the order Enum.GetValues returns them, so a dropdown index
            // equals a position in stepoverTypeValues. That list holds the member names that
            // item.StepoverTypeValue is compared against.
            var enumType = typeof(StepoverTypeEnum);
            var enumValues = Enum.GetValues(enumType);
            var enumUINames = new List<string>();

            stepoverTypeValues.Clear();
            stepoverTypeNames.Clear();

            foreach (var value in enumValues)
            {
                // The display name comes from the enum field's metadata; the member name itself is
                // what gets stored.
                string enumUIName = PubClass.GetItemDispName(enumType.GetField(value.ToString()));
                enumUINames.Add(enumUIName);
                stepoverTypeValues.Add(value.ToString());        // 存储英文名称
                stepoverTypeNames.Add(enumUIName);              // 显示中文名称
            }

            enumStepover.GetProperties().SetEnumMembers("Value", enumUINames.ToArray());
        }

        /// <summary>
        /// 从 TargetTool.CuttingParameters 加载参数到树（供外部传入刀具对象后调用）
        /// </summary>
        private void LoadFromTargetTool()
        {
            // Rebuilds ParameterGroups from the tool: six empty default groups first, then one
            // item per stored parameter. Any unsaved dialog edits are discarded.
            if (TargetTool == null) return;
            ParameterGroups = new List<CuttingParameterGroup>();
            InitDefaultGroups();

            // Parameters whose TypeValue matches no group are skipped. Enum-typed fields are
            // stored as member names, so the panel dropdowns can find them with IndexOf.
            if (TargetTool.CuttingParameters != null && TargetTool.CuttingParameters.Count > 0)
            {
                foreach (var param in TargetTool.CuttingParameters)
                {
                    var group = ParameterGroups.FirstOrDefault(g => g.TypeValue == param.TypeValue);
                    if (group == null) continue;
                    group.Items.Add(new CuttingParameterItem
                    {
                        TypeValue = param.TypeValue,
                        Name = param.Name,
                        Speed = param.Speed,
                        Feed = param.Feed,
                        Depth = param.Depth,
                        StepoverTypeValue = param.StepoverType.ToString(),
                        MaxValue = param.MaximumValue,
                        EngageFeed = param.EngageFeed,
                        EngageUnitTypeValue = param.EngageUnitType.ToString(),
                        TransferFeed = param.TransferFeed,
                        TransferUnitTypeValue = param.TransferUnitType.ToString()
                    });
                }
            }
            else
            {
                // A tool with no parameters gets ten preset named items spread over five groups,
                // all with zero values and Constant stepover; the Null group stays empty.
                AddDefaultItem("RoughCut", ToolLibraryRes.General_Roughing, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("RoughCut", ToolLibraryRes.Pocket_Roughing, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("SemiFinishContour", ToolLibraryRes.Semi_Finish_Surface, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("SemiFinishContour", ToolLibraryRes.Semi_Finish_Contours, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("SemiFinishContour", ToolLibraryRes.Semi_Finish_Side_Wall, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("SemiFinishPlanar", ToolLibraryRes.Semi_Finish_Planars, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("FinishContour", ToolLibraryRes.Finish_Surface, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("FinishContour", ToolLibraryRes.Finish_Contours, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("FinishContour", ToolLibraryRes.Finish_Side_Wall, 0, 0, 0, StepoverTypeEnum.Constant, 0);
                AddDefaultItem("FinishPlanar", ToolLibraryRes.Finish_Planars, 0, 0, 0, StepoverTypeEnum.Constant, 0);
            }
        }

        /// <summary>
        /// 初始化进退刀单位枚举下拉框
        /// </summary>
        private void InitEnumFeedUnit()
        {
            // Uses the same index-by-position scheme as stepover. One member list serves both the
            // engage and transfer dropdowns, so their indices mean the same thing.
            var enumType = typeof(GalnoZo.CAM.FeedUnitTypeEnum);
            var enumValues = Enum.GetValues(enumType);

            feedUnitTypeNames.Clear();
            feedUnitTypeValues.Clear();

            foreach (var val in enumValues)
            {
                string display = PubClass.GetItemDispName(enumType.GetField(val.ToString()));
                feedUnitTypeNames.Add(display);
                feedUnitTypeValues.Add(val.ToString());
            }

            enumEngageUnit.GetProperties().SetEnumMembers("Value", feedUnitTypeNames.ToArray());
            enumTransferUnit.GetProperties().SetEnumMembers("Value", feedUnitTypeNames.ToArray());
        }

        private void AddDefaultItem(string typeValue, string name, int speed, int feed,
            double depth, StepoverTypeEnum stepover, double maxValue)
        {
            // Appends to the group with the given type value; an unknown type is ignored.
            var group = ParameterGroups.FirstOrDefault(g => g.TypeValue == typeValue);
            if (group == null) return;

            group.Items.Add(new CuttingParameterItem
            {
                TypeValue = typeValue,
                Name = name,
                Speed = speed,
                Feed = feed,
                Depth = depth,
                StepoverTypeValue = stepover.ToString(),
                MaxValue = maxValue,
                // 默认进退刀为 0 且单位为空，不需要用户输入
                EngageFeed = 0.0,
                EngageUnitTypeValue = "None",
                TransferFeed = 0.0,
                TransferUnitTypeValue = "None"
            });
        }

        // 将对话框中的参数写回 TargetTool
        private void SaveToTargetTool()
        {
            // Without a tool nothing is written, and the edited groups exist only in the dialog.
            if (TargetTool == null) return;

            // 清空并根据当前对话框状态重新填充刀具的切削参数列表
            TargetTool.CuttingParameters = new System.Collections.Generic.List<GalnoZo.CAM.ToolCuttingParameter>();

            // Flattens the groups in list order, so the tool's list is ordered by group and then
            // by the order set with up and down in the tree.
            foreach (var group in ParameterGroups)
            {
                foreach (var item in group.Items)
                {
                    // 将 UI 字符串值转换为强类型枚举
                    if (!Enum.TryParse<GalnoZo.CAM.StepoverTypeEnum>(item.StepoverTypeValue, out var stepoverType))
                        stepoverType = GalnoZo.CAM.StepoverTypeEnum.Constant;
                    // Strings that fail to parse fall back to Constant for stepover and PercentCut
                    // for units. This TryParse overload is case-sensitive and also accepts numeric
                    // strings.
                    if (!Enum.TryParse<GalnoZo.CAM.FeedUnitTypeEnum>(item.EngageUnitTypeValue, out var engageUnit))
                        engageUnit = GalnoZo.CAM.FeedUnitTypeEnum.PercentCut;
                    if (!Enum.TryParse<GalnoZo.CAM.FeedUnitTypeEnum>(item.TransferUnitTypeValue, out var transferUnit))
                        transferUnit = GalnoZo.CAM.FeedUnitTypeEnum.PercentCut;

                    TargetTool.CuttingParameters.Add(new GalnoZo.CAM.ToolCuttingParameter
                    {
                        TypeValue = item.TypeValue,
                        Name = item.Name,
                        Speed = item.Speed,
                        Feed = item.Feed,
                        Depth = item.Depth,
                        StepoverType = stepoverType,
                        MaximumValue = item.MaxValue,
                        EngageFeed = item.EngageFeed,
                        EngageUnitType = engageUnit,
                        TransferFeed = item.TransferFeed,
                        TransferUnitType = transferUnit
                    });
                }
            }

            // 通过属性更新触发 CuttingParameterName 和 CuttingParameterType 的重算
            if (TargetTool != null)
            {
                var curType = TargetTool.CuttingParameterType;
                TargetTool.CuttingParameterType = curType; // 触发 setter 中的重算逻辑
            }

            // 确保 CuttingParameterName 与当前切削参数类型同步
            string currentTypeValue = TargetTool.CuttingParameterType.ToString();
            // The name is taken from the first parameter whose TypeValue equals the member name of
            // the current type; if none matches, the name becomes empty.
            var current = TargetTool.CuttingParameters?.FirstOrDefault(p => p.TypeValue == currentTypeValue);
            TargetTool.CuttingParameterName = current?.Name ?? "";
        }

        /// <summary>
        /// Uses the first FinishPlanar depth as base. Both semi-finish types get base ×
        /// STFDepthRatio and RoughCut gets base × RTFDepthRatio; for example, base 0.2 with ratio
        /// 2.5 gives 0.5. Other types keep their depth. It writes to TargetTool directly, then
        /// reloads the dialog data from it.
        /// </summary>
        private void ApplyRatio()
        {
            var finishPlanarDepth = TargetTool.CuttingParameters.FirstOrDefault(a => a.TypeValue == "FinishPlanar").Depth;
            foreach (var item in TargetTool.CuttingParameters)
            {
                if (item.TypeValue == "SemiFinishContour" || item.TypeValue == "SemiFinishPlanar")
                {
                    item.Depth = finishPlanarDepth * TargetTool.DepthRatio.STFDepthRatio;
                }
                else if (item.TypeValue == "RoughCut")
                {
                    item.Depth = finishPlanarDepth * TargetTool.DepthRatio.RTFDepthRatio;
                }
            }
            // LoadFromTargetTool only replaces ParameterGroups, so the tree has to be rebuilt to
            // show the new depths.
            LoadFromTargetTool();
            RefreshTree();
        }
        /// <summary>
        /// Sets the depth of every parameter, FinishPlanar included, to the first FinishPlanar
        /// depth, then reloads and rebuilds the tree the same way ApplyRatio does.
        /// </summary>
        private void MakeConstant()
        {
            var finishPlanarDepth = TargetTool.CuttingParameters.FirstOrDefault(a => a.TypeValue == "FinishPlanar").Depth;
            foreach (var item in TargetTool.CuttingParameters)
            {
                item.Depth = finishPlanarDepth;
            }
            LoadFromTargetTool();
            RefreshTree();
        }
        #endregion
    }
}
