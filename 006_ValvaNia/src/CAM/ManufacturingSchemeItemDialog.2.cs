/*
 * Edits the ordered step list of one manufacturing scheme in an NX Block Styler dialog, working on
 * Data.CloneData rather than on the scheme itself. initialize_cb binds the UI blocks and registers
 * the tree callbacks, and dialogShown_cb fills the name field and binds a TreeManager to the
 * cloned list. The buttons add, delete, copy, reorder and assign tools by changing that list and
 * then calling RefreshNode, and the tree rebuilds its nodes from it. Delete, up and down renumber
 * StepIndex to 1..n after the change, and add and copy append with Count + 1. Only apply_cb writes
 * the list back to CurrentManufacturingScheme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.Entity;
using NXOpen.BlockStyler;

namespace ValvaNia.CAM {
    public class ManufacturingSchemeItemDialog : DialogBase {
        /// <summary>
        /// Holds the tree binding and the mapping from each data item to its Node. It is built in
        /// InitTreeSchemeItems, so it is null until the dialog is shown, and update_cb and the tree
        /// callbacks use it after that.
        /// </summary>
        public TreeManager<ManufacturingSchemeItem> treeSchemeItemsManager;

        /// <summary>
        /// Prefix of the TreeManager key; "_items" is added to it in InitTreeSchemeItems, and
        /// apply_cb saves the column layout through the manager that uses it.
        /// </summary>
        public const string customizeKey = "ca6bdbd4-b607-4502-87c6-4679f2ef0d32";

        private StringBlock stringSchemeName;
        private Tree treeSchemeItems;
        private Button btAddItem;
        private Button btDeleteItem;
        private Button btSelectTool;
        private Button btCopyItem;
        private Button btItemUp;
        private Button btItemDown;

        /// <summary>
        /// 传出对话框的返回结果
        /// </summary>
        public DialogResultEnum DialogResult { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ManufacturingSchemeItemDialog;

        protected override System.Resources.ResourceManager DlxLableResource =>
            ValvaNia.CAM.ManufacturingRes.ResourceManager;

        /// <summary>
        /// dialogShown_cb reads Data.CurrentManufacturingScheme, and the tree binds Data.CloneData,
        /// so the caller fills these before the dialog is shown.
        /// </summary>
        public ManufacturingSchemeItemData Data { get; set; }

        public ManufacturingSchemeItemDialog() {
            Data = new ManufacturingSchemeItemData();
        }
 
        /// <summary>
        /// 对话框启动后
        /// </summary>
        public override void dialogShown_cb() {
            // Ok is the default; only the tree's Select Tool menu changes it to SelectTool.
            DialogResult = DialogResultEnum.Ok;
            stringSchemeName.Value = Data.CurrentManufacturingScheme.Name;
            // The scheme name is shown for context only and cannot be edited here.
            stringSchemeName.Enable = false;
            InitTreeSchemeItems();
        }

        /// <summary>
        /// 加载对话框时执行
        /// </summary>
        public override void initialize_cb() {
            try {
                // The string IDs must match the block names in DlxResource; a missing block gives
                // null, and a wrong type throws InvalidCastException, which the catch below
                // reports.
                stringSchemeName = (StringBlock) theDialog.TopBlock.FindBlock("stringSchemeName");
                treeSchemeItems = (Tree) theDialog.TopBlock.FindBlock("treeSchemeItems");
                btAddItem = (Button) theDialog.TopBlock.FindBlock("btAddItem");
                btDeleteItem = (Button) theDialog.TopBlock.FindBlock("btDeleteItem");
                btSelectTool = (Button) theDialog.TopBlock.FindBlock("btSelectTool");
                btCopyItem = (Button) theDialog.TopBlock.FindBlock("btCopyItem");
                btItemUp = (Button) theDialog.TopBlock.FindBlock("btItemUp");
                btItemDown = (Button) theDialog.TopBlock.FindBlock("btItemDown");
                // The label-edit, edit-option and edit-control handlers together make cells
                // editable according to the property behind each column title.
                treeSchemeItems.SetOnBeginLabelEditHandler(treeSchemeItems_OnBeginLabelEdit);
                treeSchemeItems.SetOnEndLabelEditHandler(treeSchemeItems_OnEndLabelEdit);
                treeSchemeItems.SetOnEditOptionSelectedHandler(treeSchemeItems_OnEditOptionSelected);
                treeSchemeItems.SetAskEditControlHandler(treeSchemeItems_AskEditControl);
                treeSchemeItems.SetOnMenuHandler(GetMenu);
                treeSchemeItems.SetOnMenuSelectionHandler(OnTreeMenuItemSelected);
                treeSchemeItems.SetOnDefaultActionHandler(OnTreeDefaultSelected);
                treeSchemeItems.SetOnSelectHandler(OnTreeNodeSelected);
            }
            catch (Exception ex) {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int update_cb(UIBlock block) {
            try {
                if (block == btAddItem) {
                    //首选工序中未选的工序名称
                    List<OperationApplication> operationApplications =
                        OperationApplicationDialog.SelectOperationApplications(false, Data.SelectApplications);
                    foreach (var operationApplication in operationApplications) {
                        if (operationApplication != null) {
                            bool isExists = Data.CloneData.ManufacturingSchemeItems.Any(d =>
                                d.Name.Equals(operationApplication.Name, StringComparison.OrdinalIgnoreCase));
                            // Names are compared without regard to case; returning here leaves any
                            // applications from this same selection that were already added in the
                            // list.
                            if (isExists) {
                                //如果已存在该应用,提示并停止添加
                                theUI.NXMessageBox.Show(ManufacturingRes.Input_OperationApplication_Name, NXOpen.NXMessageBox.DialogType.Warning
                                    , string.Format(ManufacturingRes.OperationApplication_Name_Already_Exists,operationApplication.Name));
                                return 0;
                            }
                            // The new step is numbered after the last one, e.g. with 3 items the
                            // new item gets StepIndex 4.
                            int stepIndex = Data.CloneData.ManufacturingSchemeItems.Count + 1;
                            //获取选中行的操作步骤
                            string currentSelectOperationStep = string.Empty;
                            if (treeSchemeItemsManager.CurrentDataRow != null) {
                                currentSelectOperationStep = treeSchemeItemsManager.CurrentDataRow.OperationStep;
                            }

                            // The selected row's OperationStep, or an empty string when no row is
                            // selected, goes to Data.GetOperationApplicationName to produce the
                            // new item's step.
                            var operationStep = Data.GetOperationApplicationName(Data.CloneData,currentSelectOperationStep);
                            var newItem = new ManufacturingSchemeItem {
                                Name = operationApplication.Name,
                                MachiningMethod = operationApplication.MachiningMethod,
                                OperationTemplate = operationApplication.OperationTemplate,
                                OperationStep = operationStep,
                                StepIndex = stepIndex,
                                OperationName = operationApplication.OperationName,
                                DefaultTool = "",
                                PartSideStock = operationApplication.PartSideStock,
                                PartFloorStock = operationApplication.PartFloorStock,
                                Tolerance = operationApplication.Tolerance
                            };
                            Data.CloneData.ManufacturingSchemeItems.Add(newItem);
                            // RefreshNode must rebuild the nodes before NodeObjects is read, or
                            // the new item would have no Node entry.
                            treeSchemeItemsManager.RefreshNode();
                            Node node = treeSchemeItemsManager.NodeObjects[newItem];
                            treeSchemeItems.SelectNode(node, true, true);
                        }
                    }
                }
                else if (block == btDeleteItem) {
                    if (treeSchemeItemsManager.CurrentDataRow != null) {
                        // The following node is captured before deletion so that the selection can
                        // move to it afterwards; when the last row is deleted, nothing is
                        // selected.
                        Node nextNode = null;
                        Node currrentNode = treeSchemeItemsManager.NodeObjects[treeSchemeItemsManager.CurrentDataRow];
                        if (currrentNode.NextNode != null) {
                            nextNode = currrentNode.NextNode;
                        }

                        treeSchemeItemsManager.DeleteNodeByData(treeSchemeItemsManager.CurrentDataRow);
                        // Like up and down, removal renumbers StepIndex, so no gaps remain in the
                        // numbering after a delete.
                        Data.CloneData.ManufacturingSchemeItems.Remove(treeSchemeItemsManager.CurrentDataRow);
                        // CurrentNode is cleared after the row is removed from both the tree and
                        // the list, so no later action uses the deleted row.
                        treeSchemeItemsManager.CurrentNode = null;
                        for (int i = 0; i < Data.CloneData.ManufacturingSchemeItems.Count; i++) {
                            // Example: steps 1, 2, 3 with step 2 deleted become 1, 2.
                            Data.CloneData.ManufacturingSchemeItems[i].StepIndex = i + 1;
                        }
                        treeSchemeItemsManager.RefreshNode(false);
                        if (nextNode != null) {
                            treeSchemeItems.SelectNode(nextNode, true, true);
                        }
                    }
                }
                else if (block == btSelectTool) {
                    // A tool library GUID is required because ToolSelectDialog lists tools from
                    // that library.
                    if (string.IsNullOrEmpty(Data.CurrentToolLibraryGuId)) {
                        theUI.NXMessageBox.Show(ManufacturingRes.Tool_library_not_selected, NXOpen.NXMessageBox.DialogType.Warning, ManufacturingRes.Before_selecting_the_default_tool_first_choose_the_tool_library_in_the_Machine_Tool_tab);
                        return 0;
                    }
                    Tool result = ToolSelectDialog.SelectTool(Data.CurrentToolLibraryGuId, false);
                    if (result != null) {
                        // CurrentDataRow is not checked for null here; the button is enabled only
                        // while a node is selected (see setOperateButton).
                        treeSchemeItemsManager.CurrentDataRow.DefaultTool = result.ToolName;
                        treeSchemeItemsManager.RefreshNode(false);
                    }
                }
                else if (block == btCopyItem) {
                    if (treeSchemeItemsManager.CurrentDataRow != null) {
                        var newApplicationName = treeSchemeItemsManager.CurrentDataRow.Name;
                        // The source row's name goes through GetOperationApplicationName, so the
                        // copy gets a name derived from it rather than the same string.
                        newApplicationName = Data.GetOperationApplicationName(Data.CloneData, newApplicationName);
                        // The copy comes from ToClone, and only Name and StepIndex are then set on
                        // it, so all other fields come from the source row.
                        var newItem = treeSchemeItemsManager.CurrentDataRow.ToClone();
                        newItem.Name = newApplicationName;
                        // The copy goes to the end of the list with the next step number.
                        newItem.StepIndex = Data.CloneData.ManufacturingSchemeItems.Count + 1;
                        Data.CloneData.ManufacturingSchemeItems.Add(newItem);
                        treeSchemeItemsManager.RefreshNode();
                        Node node = treeSchemeItemsManager.NodeObjects[newItem];
                        treeSchemeItems.SelectNode(node, true, true);
                    }
                }
                else if (block == btItemUp) {
                    //上移一行
                    if (treeSchemeItemsManager.CurrentDataRow != null) {
                        int index = Data.CloneData.ManufacturingSchemeItems.IndexOf(treeSchemeItemsManager.CurrentDataRow);
                        // The first row cannot move up; IndexOf returns -1 for a row not in the
                        // list, which also fails this test.
                        if (index > 0) {
                            Data.CloneData.ManufacturingSchemeItems.Remove(treeSchemeItemsManager.CurrentDataRow);
                            // Example: the row at index 2 is removed and inserted at index 1, then
                            // renumbering gives it StepIndex 2 and the row it passed StepIndex 3.
                            Data.CloneData.ManufacturingSchemeItems.Insert(index - 1, treeSchemeItemsManager.CurrentDataRow);
                            for (int i = 0; i < Data.CloneData.ManufacturingSchemeItems.Count; i++) {
                                Data.CloneData.ManufacturingSchemeItems[i].StepIndex = i + 1;
                            }
                            treeSchemeItemsManager.RefreshNode();
                            // After RefreshNode the Node objects are rebuilt, so the moved row's
                            // node is looked up again before it is selected.
                            Node currrentNode = treeSchemeItemsManager.NodeObjects[treeSchemeItemsManager.CurrentDataRow];
                            treeSchemeItems.SelectNode(currrentNode, true, true);
                        }
                    }
                }
                else if (block == btItemDown) {
                    //下移一行
                    if (treeSchemeItemsManager.CurrentDataRow != null) {
                        int index = Data.CloneData.ManufacturingSchemeItems.IndexOf(treeSchemeItemsManager.CurrentDataRow);
                        // The last row cannot move down, and a row not found (index -1) is
                        // skipped.
                        if (index >= 0 && index < Data.CloneData.ManufacturingSchemeItems.Count - 1) {
                            Data.CloneData.ManufacturingSchemeItems.Remove(treeSchemeItemsManager.CurrentDataRow);
                            // Removing first shortens the list by one, so inserting at index + 1
                            // puts the row just after its old neighbour.
                            Data.CloneData.ManufacturingSchemeItems.Insert(index + 1, treeSchemeItemsManager.CurrentDataRow);
                            for (int i = 0; i < Data.CloneData.ManufacturingSchemeItems.Count; i++) {
                                Data.CloneData.ManufacturingSchemeItems[i].StepIndex = i + 1;
                            }
                            treeSchemeItemsManager.RefreshNode();
                            Node currrentNode = treeSchemeItemsManager.NodeObjects[treeSchemeItemsManager.CurrentDataRow];
                            treeSchemeItems.SelectNode(currrentNode, true, true);
                        }
                    }
                }
            }
            catch (Exception ex) {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        public override int apply_cb() {
            // Saves the column layout of the tree under the key built from customizeKey.
            treeSchemeItemsManager.SaveColumnLayout(true);
            //点击"应用"时才将克隆的制造方案步骤写回当前制造方案
            this.Data.CurrentManufacturingScheme.ManufacturingSchemeItems =
                this.Data.CloneData.ManufacturingSchemeItems.Select(item => item.ToClone()).ToList();

            return 0;
        }

        private void InitTreeSchemeItems() {
            try {
                // DataSource is the same list object that update_cb changes, so each RefreshNode
                // shows the current content of Data.CloneData.
                treeSchemeItemsManager = new TreeManager<ManufacturingSchemeItem>(treeSchemeItems, customizeKey + "_items");
                treeSchemeItemsManager.DataSource = Data.CloneData.ManufacturingSchemeItems;
                treeSchemeItemsManager.RefreshNode();
                // The root node is selected at start so that the buttons are set for the first
                // row; an empty list leaves no root and no selection.
                if (treeSchemeItems.RootNode != null)
                {
                    treeSchemeItems.SelectNode(treeSchemeItems.RootNode, true, true);
                }
            }
            catch (Exception ex) {
                theUI.NXMessageBox.Show("Init Dialog", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Enables the buttons that need a selected row; up and down also depend on the row's
        /// neighbours and are set in OnTreeNodeSelected.
        /// </summary>
        private void setOperateButton(bool selected) {
            btSelectTool.Enable = selected;
            btDeleteItem.Enable = selected;
            btCopyItem.Enable = selected;
        }
        /// <summary>
        /// Tree控件右键菜单
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnId"></param>
        private void GetMenu(Tree tree, Node node, int columnId) {
            TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.SelectTool), BaseRes.SelectTool);
            menu.SetItemIcon(2, "Mt_Edit_A");
            // The item is disabled when no row is current.
            menu.SetItemDisable(2, treeSchemeItemsManager.CurrentDataRow == null);

            tree.SetMenu(menu);
        }
        /// <summary>
        /// 右键菜单选择
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnId"></param>
        private void OnTreeMenuItemSelected(Tree tree, Node node, int columnId) {
            // For this menu callback the third argument holds the chosen menu item ID, which is
            // cast to MenuID.
            var state = (MenuID)columnId;
            switch (state) {
                case MenuID.SelectTool:
                    if (string.IsNullOrEmpty(Data.CurrentToolLibraryGuId)) {
                        theUI.NXMessageBox.Show(ManufacturingRes.Tool_library_not_selected, NXOpen.NXMessageBox.DialogType.Warning,
                            ManufacturingRes.Before_selecting_the_default_tool_first_choose_the_tool_library_in_the_Machine_Tool_tab);
                        return;
                    }
                    // The dialog is closed through PerformCancel, and the caller learns from
                    // DialogResult that a tool selection was asked for.
                    this.DialogResult = DialogResultEnum.SelectTool;
                    theDialog.PerformCancel();
                    break;
            }
        }
        private void OnTreeNodeSelected(Tree tree, Node node, int columnId, bool select)
        {
            try
            {
                // On deselection the current row is cleared and the row buttons are disabled, so
                // update_cb has nothing to act on.
                if (!select)
                {
                    treeSchemeItemsManager.CurrentNode = null;
                    setOperateButton(false);
                    return;
                }
                else
                {
                    setOperateButton(true);
                }
                // Down is disabled on the last node and up on the first, matching the index checks
                // in update_cb.
                if (node.NextNode == null) {
                    btItemDown.Enable = false;
                }
                else {
                    btItemDown.Enable = true;
                }
                if (node.PreviousNode == null) {
                    btItemUp.Enable = false;
                }
                else {
                    btItemUp.Enable = true;
                }

                // Setting CurrentNode makes the manager's CurrentDataRow refer to this node's
                // item, which update_cb then uses.
                treeSchemeItemsManager.CurrentNode = node;
            }
            catch (Exception exception)
            {
                theUI.NXMessageBox.Show("Scheme Item Select", NXOpen.NXMessageBox.DialogType.Error, exception.ToString());
            }
        }

        private Tree.BeginLabelEditState treeSchemeItems_OnBeginLabelEdit(
            Tree boundBlock, Node node, int columnId) {
            // Columns map to ManufacturingSchemeItem properties by column title; an unknown title
            // or a property that is not editable blocks editing.
            Type type = typeof(ManufacturingSchemeItem);
            string columnTitle = boundBlock.GetColumnTitle(columnId);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(type, columnTitle);
            //判断是否使用用户编辑，属性是否可编辑
            if (property == null || !PubClass.IsPropertyEditable(property)) {
                return Tree.BeginLabelEditState.Disallow;
            }
            return Tree.BeginLabelEditState.Allow;
        }
        private Tree.EndLabelEditState treeSchemeItems_OnEndLabelEdit(
            Tree boundBlock, Node node, int columnId, string text) {
            // Finds the data item by a linear search of NodeObjects for the edited node; with no
            // match the text is rejected.
            var treeValue = this.treeSchemeItemsManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (treeValue == null) return Tree.EndLabelEditState.RejectText;
            string columnTitle = boundBlock.GetColumnTitle(columnId);
            // PubClass.HandlePropertyEdit converts the text and sets the property; a false result
            // makes the tree keep the old text.
            return PubClass.HandlePropertyEdit(treeValue, columnTitle, text)
                ? Tree.EndLabelEditState.AcceptText
                : Tree.EndLabelEditState.RejectText;
        }
        private Tree.EditControlOption treeSchemeItems_OnEditOptionSelected(
            Tree boundBlock, Node node, int columnId, int optionIndex, string text,
            Tree.ControlType controlType) {
            // Uses the same reverse lookup from node to item as the end-edit handler.
            var treeValue = this.treeSchemeItemsManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (treeValue == null) return Tree.EditControlOption.Reject;
            //动态Enum编辑菜单，需要重新匹配值
            string columnTitle = boundBlock.GetColumnTitle(columnId);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(treeValue.GetType(), columnTitle);
            if (property == null) return Tree.EditControlOption.Reject;
            //判断是否使用用户编辑，属性是否可编辑
            if (!PubClass.IsPropertyEditable(property)) return Tree.EditControlOption.Reject;
            //枚举类型需要匹配对应编辑菜单值
            if (property.PropertyType.IsEnum) {
                var res = PubClass.GetEnumValueByDisplayText(property.PropertyType, text);
                if (res != null) {
                    property.SetValue(treeValue, res);
                    return Tree.EditControlOption.Accept;
                }
            }
            return Tree.EditControlOption.Reject;
        }
        private Tree.ControlType treeSchemeItems_AskEditControl(Tree boundBlock, Node node, int columnId) {
            Type type = typeof(ManufacturingSchemeItem);
            string columnTitle = boundBlock.GetColumnTitle(columnId);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(type, columnTitle);
            if (property == null) return Tree.ControlType.None;
            //判断是否使用用户编辑，属性是否可编辑
            if (!PubClass.IsPropertyEditable(property)) return Tree.ControlType.None;
            // Enum properties get a list box built from their display names; all other properties
            // return ControlType.None.
            if (property.PropertyType.IsEnum) {
                string[] options = PubClass.GetEnumDisplayOptions(property.PropertyType);
                boundBlock.SetEditOptions(options, 0);//动态Enum编辑菜单界面只显示，值需要通过EditOption_Callback回调设置
                return Tree.ControlType.ListBox;
            }

            return Tree.ControlType.None;
        }
        /// <summary>
        /// 树状图双击回调函数
        /// </summary>
        /// <param name="boundBlock"></param>
        /// <param name="node"></param>
        /// <param name="columnId"></param>
        private void OnTreeDefaultSelected(Tree boundBlock, Node node, int columnId) {
            //设置默认刀具
            string columnTitle = boundBlock.GetColumnTitle(columnId);
            // A double-click acts only on the DefaultTool column; every other column is ignored.
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(typeof(ManufacturingSchemeItem), columnTitle);
            if (property == null || property.Name != nameof(ManufacturingSchemeItem.DefaultTool)) return;
            if (string.IsNullOrEmpty(Data.CurrentToolLibraryGuId)) {
                theUI.NXMessageBox.Show(ManufacturingRes.Tool_library_not_selected, NXOpen.NXMessageBox.DialogType.Warning,
                    ManufacturingRes.Before_selecting_the_default_tool_first_choose_the_tool_library_in_the_Machine_Tool_tab);
                return;
            }

            // Unlike the button path, this sets the tool on the item under the double-clicked
            // node, not on CurrentDataRow.
            Tool result = ToolSelectDialog.SelectTool(Data.CurrentToolLibraryGuId, false);
            if (result != null) {
                var treeValue = this.treeSchemeItemsManager.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
                treeValue.DefaultTool = result.ToolName;
                //更新刷新后重新选中
                var currentnode = this.treeSchemeItemsManager.CurrentNode;
                treeSchemeItemsManager.RefreshNode(false);
                this.treeSchemeItemsManager.CurrentNode = currentnode;
            }
        }
    }
}
