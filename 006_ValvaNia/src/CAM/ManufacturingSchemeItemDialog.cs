/*
 * Shows a Block Styler dialog that lists the steps of one manufacturing scheme in a tree, where
 * they can be added, deleted, copied, reordered and given a default tool. All edits go to
 * Data.CloneData, whose item list is the tree manager's data source, and apply_cb copies its items
 * back onto Data.CurrentManufacturingScheme. initialize_cb finds the blocks and binds the tree
 * callbacks, and dialogShown_cb then builds the tree manager through InitDialog, so any handler
 * that uses treeSchemeItemsManager depends on that order. The tree's context menu does not pick a
 * tool itself: it marks DialogResult and cancels, leaving the caller to pick the tool and show the
 * dialog again.
 */
using PelvaLio.Properties;
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 制造方案详细工序对话框
    /// </summary>
    public class ManufacturingSchemeItemDialog : DialogBase
    {
        /// <summary>
        /// 对话框返回结果
        /// </summary>
        public DialogResultEnum DialogResult { get; set; }

        #region 操作数据管理
        /// <summary>
        /// 详细方案工序树管理
        /// </summary>
        public TreeManager<ManufacturingSchemeItem> treeSchemeItemsManager;

        /// <summary>
        /// 详细方案工序树列保存布局KEY
        /// </summary>
        public const string customizeKey = "ca6bdbd4-b607-4502-87c6-4679f2ef0d32";

        #endregion

        #region 对话框UI控件
        /// <summary>
        /// Filled by initialize_cb from the block names in the dialog resource, and null before
        /// that.
        /// </summary>
        private StringBlock stringSchemeName;
        private Tree treeSchemeItems;
        private Button btAddItem;
        private Button btDeleteItem;
        private Button btSelectTool;
        private Button btCopyItem;

        /// <summary>
        /// These two are enabled only by OnSchemeItemSelectCallback, depending on whether the
        /// selected node has a previous or next sibling.
        /// </summary>
        private Button btItemUp;
        private Button btItemDown;

        #endregion

        /// <summary>
        /// 资源类
        /// </summary>
        protected override byte[] DlxResource { get { return Resources.ManufacturingSchemeItemDialog; } }

        /// <summary>
        /// 语言包
        /// </summary>
        protected override ResourceManager DlxLableResource { get { return ManufacturingRes.ResourceManager; } }

        /// <summary>
        /// 对话框数据
        /// </summary>
        public ManufacturingSchemeItemData Data { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManufacturingSchemeItemDialog()
        {
            // Data is created here so the caller can fill it before Show. dialogShown_cb later
            // reads CurrentManufacturingScheme and CloneData from it.
            Data = new ManufacturingSchemeItemData();
        }

        /// <summary>
        /// 调用Apply，在这里还原修改的数据
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Column layout is saved before copies of the clone's items are handed over, so
            // edits made after apply stay out of the scheme.
            treeSchemeItemsManager.SaveColumnLayout(true);
            Data.CurrentManufacturingScheme.ManufacturingSchemeItems = Data.CloneData.ManufacturingSchemeItems.Select(item => item.ToClone()).ToList();
            return (0);
        }

        /// <summary>
        /// 对话框显示时
        /// </summary>
        public override void dialogShown_cb()
        {
            // Reset on every show, so a SelectTool mark from an earlier round does not make the
            // caller's loop act again on a plain cancel.
            DialogResult = DialogResultEnum.Ok;

            stringSchemeName.Value = Data.CurrentManufacturingScheme.Name;
            // The scheme name is shown read-only.
            stringSchemeName.Enable = false;

            // The tree manager is built only now, after initialize_cb has found the blocks.
            InitDialog();
        }

        /// <summary>
        /// 对话框初始化
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // Each cast assumes the named block exists with that type. A missing or different
                // block throws, and the catch below reports it.
                stringSchemeName = (StringBlock)theDialog.TopBlock.FindBlock("stringSchemeName");
                treeSchemeItems = (Tree)theDialog.TopBlock.FindBlock("treeSchemeItems");
                btAddItem = (Button)theDialog.TopBlock.FindBlock("btAddItem");
                btDeleteItem = (Button)theDialog.TopBlock.FindBlock("btDeleteItem");
                btSelectTool = (Button)theDialog.TopBlock.FindBlock("btSelectTool");
                btCopyItem = (Button)theDialog.TopBlock.FindBlock("btCopyItem");
                btItemUp = (Button)theDialog.TopBlock.FindBlock("btItemUp");
                btItemDown = (Button)theDialog.TopBlock.FindBlock("btItemDown");

                // The label-edit and edit-control handlers map each column title to a property of
                // ManufacturingSchemeItem to decide what can be edited.
                treeSchemeItems.SetOnBeginLabelEditHandler(OnBeginSchemeItemLabelEditCallback);
                treeSchemeItems.SetOnEndLabelEditHandler(OnEndSchemeItemLabelEditCallback);
                treeSchemeItems.SetOnEditOptionSelectedHandler(OnEditSchemeItemSelectedCallback);
                treeSchemeItems.SetAskEditControlHandler(AskEditSchemeItemControlCallback);
                treeSchemeItems.SetOnMenuHandler(OnSchemeItemMenuCallback);
                treeSchemeItems.SetOnMenuSelectionHandler(OnSchemeItemMenuSelectionCallback);
                treeSchemeItems.SetOnDefaultActionHandler(OnDefaultSchemeItemActionCallback);
                treeSchemeItems.SetOnSelectHandler(OnSchemeItemSelectCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Each branch handles one button. An exception from any of them is shown in a
                // message box, and the callback still returns 0.
                if (block == btAddItem)//添加工序应用
                {
                    // Each application picked becomes a new item appended at the end of
                    // CloneData's list.
                    var selectedApplication = OperationApplicationDialog.SelectOperationApplications(false, Data.SelectApplications);
                    foreach (var selectedOperation in selectedApplication)
                    {
                        if (selectedOperation != null)
                        {
                            // Items are matched by name, ignoring case. The first duplicate
                            // returns at once, so applications after it are not added, while those
                            // added before it stay.
                            bool isExist = Data.CloneData.ManufacturingSchemeItems.Any(d => d.Name.Equals(selectedOperation.Name, StringComparison.OrdinalIgnoreCase));
                            if (isExist)
                            {
                                theUI.NXMessageBox.Show(ManufacturingRes.Input_OperationApplication_Name, NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.OperationApplication_Name_Already_Exists, selectedOperation.Name));
                                return 0;
                            }

                            // Step numbers are 1-based, so with 3 items the new one gets 4.
                            int stepIndex = Data.CloneData.ManufacturingSchemeItems.Count + 1;
                            string name = string.Empty;
                            name = Data.GetOperationApplicationName(Data.CloneData, name);
                            var newApp = new ManufacturingSchemeItem
                            {
                                Name = selectedOperation.Name,
                                MachiningMethod = selectedOperation.MachiningMethod,
                                OperationTemplate = selectedOperation.OperationTemplate,
                                StepIndex = stepIndex,
                                OperationName = selectedOperation.OperationName,
                                DefaultTool = "",
                                PartSideStock = selectedOperation.PartSideStock,
                                PartFloorStock = selectedOperation.PartFloorStock,
                                Tolerance = selectedOperation.Tolerance
                            };
                            Data.CloneData.ManufacturingSchemeItems.Add(newApp);
                            treeSchemeItemsManager.RefreshNode(true);

                            // After the refresh, NodeObjects maps the new item to its node.
                            // Selecting it with callbacks on makes it the current row.
                            Node node = treeSchemeItemsManager.NodeObjects[newApp];
                            treeSchemeItems.SelectNode(node, true, true);
                        }
                    }
                }
                else if (block == btDeleteItem)//删除选中项
                {
                    // CurrentDataRow is null when nothing is selected, and the button then does
                    // nothing.
                    if (treeSchemeItemsManager.CurrentDataRow != null)
                    {
                        // The next sibling is remembered before removal so the selection can move
                        // to it. Deleting the last item leaves nothing selected.
                        Node nextNode = null;
                        Node selectedNode = treeSchemeItemsManager.NodeObjects[treeSchemeItemsManager.CurrentDataRow];
                        if (selectedNode.NextNode != null)
                        {
                            nextNode = selectedNode.NextNode;
                        }
                        // CurrentDataRow is still read here and on the next line, so CurrentNode
                        // is cleared only after both removals. Remaining step numbers are
                        // renumbered afterwards.
                        treeSchemeItemsManager.DeleteNodeByData(treeSchemeItemsManager.CurrentDataRow);
                        Data.CloneData.ManufacturingSchemeItems.Remove(treeSchemeItemsManager.CurrentDataRow);
                        treeSchemeItemsManager.CurrentNode = null;
                        // Example: with items at steps 1, 2 and 3, deleting step 2 leaves steps 1
                        // and 3, which this loop turns into 1 and 2.
                        for (int i = 0; i < Data.CloneData.ManufacturingSchemeItems.Count; i++)
                        {
                            Data.CloneData.ManufacturingSchemeItems[i].StepIndex = i + 1;
                        }
                        treeSchemeItemsManager.RefreshNode(false);

                        if (nextNode != null)
                        {
                            treeSchemeItems.SelectNode(nextNode, true, true);
                        }
                    }
                }
                else if (block == btSelectTool)//选默认加工刀具
                {
                    // A default tool is picked only from a library chosen beforehand. Without a
                    // GUID a warning is shown and nothing changes.
                    if (string.IsNullOrEmpty(Data.CurrentToolLibraryGuId))
                    {
                        theUI.NXMessageBox.Show(ManufacturingRes.Tool_library_not_selected, NXMessageBox.DialogType.Warning, ManufacturingRes.Before_selecting_the_default_tool_first_choose_the_tool_library_in_the_Machine_Tool_tab);
                        return 0;
                    }
                    // When no tool comes back, the item keeps its DefaultTool.
                    Tool tool = ToolSelectDialog.SelectTool(Data.CurrentToolLibraryGuId);
                    if (tool != null)
                    {
                        // Only the tool's name is stored on the item.
                        treeSchemeItemsManager.CurrentDataRow.DefaultTool = tool.ToolName;
                        treeSchemeItemsManager.RefreshNode(false);
                    }
                }
                else if (block == btCopyItem)//复制
                {
                    if (treeSchemeItemsManager.CurrentDataRow != null)
                    {
                        // The copy's name is derived from the source name and is unused within
                        // CloneData. The copy is appended at the end with the next step number,
                        // not placed after its source.
                        var name = treeSchemeItemsManager.CurrentDataRow.Name;
                        name = Data.GetOperationApplicationName(Data.CloneData, name);

                        ManufacturingSchemeItem clone = treeSchemeItemsManager.CurrentDataRow.ToClone();
                        clone.Name = name;
                        clone.StepIndex = Data.CloneData.ManufacturingSchemeItems.Count + 1;
                        Data.CloneData.ManufacturingSchemeItems.Add(clone);
                        treeSchemeItemsManager.RefreshNode(true);

                        var node = treeSchemeItemsManager.NodeObjects[clone];
                        treeSchemeItems.SelectNode(node, true, true);
                    }
                }
                else if (block == btItemUp)//上移
                {
                    if (treeSchemeItemsManager.CurrentDataRow != null)
                    {
                        // IndexOf finds the row by reference in CloneData's list. Index 0 means
                        // the row is first, so there is nothing above it to swap with.
                        var index = Data.CloneData.ManufacturingSchemeItems.IndexOf(treeSchemeItemsManager.CurrentDataRow);
                        if (index > 0)
                        {
                            // Example: with [A, B, C] and C selected, index is 2. C is removed and
                            // inserted at 1, giving [A, C, B], and the steps are then renumbered
                            // 1, 2, 3.
                            Data.CloneData.ManufacturingSchemeItems.Remove(treeSchemeItemsManager.CurrentDataRow);
                            Data.CloneData.ManufacturingSchemeItems.Insert(index - 1, treeSchemeItemsManager.CurrentDataRow);

                            for (int i = 0; i < Data.CloneData.ManufacturingSchemeItems.Count; i++)
                            {
                                Data.CloneData.ManufacturingSchemeItems[i].StepIndex = i + 1;
                            }

                            // The tree is rebuilt from the list, so the moved item's node is
                            // looked up again and reselected.
                            treeSchemeItemsManager.RefreshNode(true);

                            var node = treeSchemeItemsManager.NodeObjects[treeSchemeItemsManager.CurrentDataRow];
                            treeSchemeItems.SelectNode(node, true, true);
                        }
                    }
                }
                else if (block == btItemDown)//下移
                {
                    if (treeSchemeItemsManager.CurrentDataRow != null)
                    {
                        var index = Data.CloneData.ManufacturingSchemeItems.IndexOf(treeSchemeItemsManager.CurrentDataRow);
                        // The last item (index Count - 1) cannot move down. With 3 items, only
                        // indexes 0 and 1 pass.
                        if (index >= 0 && index < Data.CloneData.ManufacturingSchemeItems.Count - 1)
                        {
                            // Removing first shifts later items left, so inserting at index + 1
                            // places the item after its former next neighbour. Example: [A, B, C]
                            // with A selected becomes [B, A, C].
                            Data.CloneData.ManufacturingSchemeItems.Remove(treeSchemeItemsManager.CurrentDataRow);
                            Data.CloneData.ManufacturingSchemeItems.Insert(index + 1, treeSchemeItemsManager.CurrentDataRow);

                            for (int i = 0; i < Data.CloneData.ManufacturingSchemeItems.Count; i++)
                            {
                                Data.CloneData.ManufacturingSchemeItems[i].StepIndex = i + 1;
                            }
                            treeSchemeItemsManager.RefreshNode(true);

                            var node = treeSchemeItemsManager.NodeObjects[treeSchemeItemsManager.CurrentDataRow];
                            treeSchemeItems.SelectNode(node, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return (0);
        }

        #region 详细方案工序树
        /// <summary>
        /// 初始化Dialog
        /// </summary>
        private void InitDialog()
        {
            try
            {
                // The layout key adds a suffix to customizeKey, and apply_cb saves the column
                // layout through this manager.
                treeSchemeItemsManager = new TreeManager<ManufacturingSchemeItem>(treeSchemeItems, customizeKey + "_items");
                // The manager works on CloneData's own list, so every handler that changes that
                // list refreshes the tree afterwards.
                treeSchemeItemsManager.DataSource = Data.CloneData.ManufacturingSchemeItems;
                treeSchemeItemsManager.RefreshNode(true);

                // RootNode is the first top-level node. Selecting it with callbacks on runs
                // OnSchemeItemSelectCallback, which sets CurrentNode and the button states. With
                // no items, nothing is selected.
                if (treeSchemeItems.RootNode != null)
                {
                    treeSchemeItems.SelectNode(treeSchemeItems.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Init Dialog", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 按钮状态
        /// </summary>
        /// <param name="isEnable"></param>
        private void SetButton(bool isEnable)
        {
            // The up and down buttons are not covered here; OnSchemeItemSelectCallback sets them
            // from the node's neighbours.
            btSelectTool.Enable = isEnable;
            btDeleteItem.Enable = isEnable;
            btCopyItem.Enable = isEnable;
        }

        /// <summary>
        /// 详细方案工序菜单回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        private void OnSchemeItemMenuCallback(Tree tree, Node node, int columnID)
        {
            // The menu is rebuilt on every request, and SelectTool is disabled while no row is
            // current.
            TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.SelectTool), BaseRes.SelectTool);
            menu.SetItemIcon((int)MenuID.SelectTool, "Mt_Edit_A");
            menu.SetItemDisable((int)MenuID.SelectTool, treeSchemeItemsManager.CurrentDataRow == null);
            tree.SetMenu(menu);
        }

        /// <summary>
        /// 详细方案工序菜单回调响应
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="menuItemID"></param>
        private void OnSchemeItemMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            switch ((MenuID)menuItemID)
            {
                case MenuID.SelectTool:
                    if (string.IsNullOrEmpty(Data.CurrentToolLibraryGuId))
                    {
                        theUI.NXMessageBox.Show(ManufacturingRes.Tool_library_not_selected, NXMessageBox.DialogType.Warning, ManufacturingRes.Before_selecting_the_default_tool_first_choose_the_tool_library_in_the_Machine_Tool_tab);
                        return;
                    }
                    // The dialog closes as Cancel with DialogResult marked. The caller's loop then
                    // picks the tool and shows the dialog again.
                    DialogResult = DialogResultEnum.SelectTool;
                    theDialog.PerformCancel();
                    break;
            }
        }

        /// <summary>
        /// 选择状态发生改变
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="selected"></param>
        private void OnSchemeItemSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // On deselection, CurrentNode is cleared and the delete, copy and tool buttons are
                // disabled.
                if (!selected)
                {
                    treeSchemeItemsManager.CurrentNode = null;
                    SetButton(false);
                    return;
                }
                else
                {
                    SetButton(true);
                }

                // The first node cannot move up and the last cannot move down, which matches the
                // index checks in update_cb.
                if (node.NextNode == null)
                {
                    btItemDown.Enable = false;
                }
                else
                {
                    btItemDown.Enable = true;
                }

                if (node.PreviousNode == null)
                {
                    btItemUp.Enable = false;
                }
                else
                {
                    btItemUp.Enable = true;
                }

                // update_cb reads the selected item through CurrentDataRow, which follows the node
                // stored here.
                treeSchemeItemsManager.CurrentNode = node;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Scheme Item Select", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 详细方案工序节点开始编辑回调
        /// </summary>
        /// <param name="columnID"></param>
        /// <returns></returns>
        private Tree.BeginLabelEditState OnBeginSchemeItemLabelEditCallback(Tree tree, Node node, int columnID)
        {
            // Edit permission depends on the column, not the node: the column title must match a
            // property of ManufacturingSchemeItem, and that property must be editable.
            Type type = typeof(ManufacturingSchemeItem);
            var columnTitle = tree.GetColumnTitle(columnID);
            var property = PubClass.GetPropertyByColumnTitle(type, columnTitle);
            if (property == null || !PubClass.IsPropertyEditable(property))
            {
                return Tree.BeginLabelEditState.Disallow;
            }
            return Tree.BeginLabelEditState.Allow;
        }

        /// <summary>
        /// 详细方案工序节点编辑完成回调
        /// </summary>
        /// <param name="columnID"></param>
        /// <returns></returns>
        private Tree.EndLabelEditState OnEndSchemeItemLabelEditCallback(Tree tree, Node node, int columnID, string editedText)
        {
            // The item is found by searching NodeObjects for this node. If none matches, the
            // default pair has a null Key and the edit is rejected.
            var data = treeSchemeItemsManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (data == null) return Tree.EndLabelEditState.RejectText;

            var columnTitle = tree.GetColumnTitle(columnID);
            // HandlePropertyEdit decides whether the text is applied, and its result picks accept
            // or reject.
            return PubClass.HandlePropertyEdit(data, columnTitle, editedText) ? Tree.EndLabelEditState.AcceptText : Tree.EndLabelEditState.RejectText;
        }

        /// <summary>
        /// 详细方案工序节点选择回调
        /// </summary>
        /// <param name="columnID"></param>
        /// <returns></returns>
        private Tree.EditControlOption OnEditSchemeItemSelectedCallback(Tree tree, Node node, int columnID, int selectedOptionID, string selectedOptionText, Tree.ControlType type)
        {
            // Same reverse lookup as in the label edit; a node with no item rejects the choice.
            var data = treeSchemeItemsManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (data == null) return Tree.EditControlOption.Reject;

            var columnTitle = tree.GetColumnTitle(columnID);
            var property = PubClass.GetPropertyByColumnTitle(data.GetType(), columnTitle);

            if (property == null) return Tree.EditControlOption.Reject;
            if (!PubClass.IsPropertyEditable(property)) return Tree.EditControlOption.Reject;

            // Only enum properties are set here. The chosen display text is turned back into an
            // enum value; any other property type, or text with no matching value, is rejected.
            if (property.PropertyType.IsEnum)
            {
                // 根据显示文本获取对应的枚举值
                var enumValue = PubClass.GetEnumValueByDisplayText(property.PropertyType, selectedOptionText);
                if (enumValue != null)
                {
                    property.SetValue(data, enumValue);
                    return Tree.EditControlOption.Accept;
                }
            }

            return Tree.EditControlOption.Reject;
        }

        /// <summary>
        /// 详细方案工序节点编辑控件
        /// </summary>
        /// <param name="columnID"></param>
        /// <returns></returns>
        private Tree.ControlType AskEditSchemeItemControlCallback(Tree tree, Node node, int columnID)
        {
            // Decided from the column alone, like the begin-edit check, so a column gets the same
            // control on every row.
            var data = typeof(ManufacturingSchemeItem);
            var columnTitle = tree.GetColumnTitle(columnID);
            var property = PubClass.GetPropertyByColumnTitle(data, columnTitle);
            if (property == null) return Tree.ControlType.None;
            if (!PubClass.IsPropertyEditable(property)) return Tree.ControlType.None;

            // 如果是枚举类型，设置枚举选项
            if (property.PropertyType.IsEnum)
            {
                var displayOptions = PubClass.GetEnumDisplayOptions(property.PropertyType);
                // The options are the enum's display texts, with index 0 as the default.
                // OnEditSchemeItemSelectedCallback maps the chosen text back to a value.
                tree.SetEditOptions(displayOptions, 0);
                return Tree.ControlType.ComboBox;
            }

            return Tree.ControlType.None;
        }

        /// <summary>
        /// 双击节点触发事件
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        private void OnDefaultSchemeItemActionCallback(Tree tree, Node node, int columnID)
        {
            var columnTitle = tree.GetColumnTitle(columnID);
            var property = PubClass.GetPropertyByColumnTitle(typeof(ManufacturingSchemeItem), columnTitle);
            // Double-click acts only on the DefaultTool column; other columns are ignored.
            if (property == null || property.Name != "DefaultTool") return;

            if (string.IsNullOrEmpty(Data.CurrentToolLibraryGuId))
            {
                theUI.NXMessageBox.Show(ManufacturingRes.Tool_library_not_selected, NXMessageBox.DialogType.Warning, ManufacturingRes.Before_selecting_the_default_tool_first_choose_the_tool_library_in_the_Machine_Tool_tab);
                return;
            }
            Tool tool = ToolSelectDialog.SelectTool(Data.CurrentToolLibraryGuId);
            if (tool != null)
            {
                // The item comes from the clicked node, not from CurrentDataRow.
                var data = treeSchemeItemsManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
                data.DefaultTool = tool.ToolName;

                // CurrentNode is saved across the refresh and restored afterwards.
                var currentNode = treeSchemeItemsManager.CurrentNode;
                treeSchemeItemsManager.RefreshNode(false);
                treeSchemeItemsManager.CurrentNode = currentNode;
            }
        }
        #endregion
    }
}
