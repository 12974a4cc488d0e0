/*
 * Shows CAM operations as rows of an NX Block Styler tree. In edit mode the user can copy, rename,
 * edit, delete, reorder and generate the operations. In select mode the user ticks rows, and those
 * rows are returned to the caller. The calls run in a fixed order: the constructor fills Data,
 * initialize_cb binds the blocks and the tree handlers, and dialogShown_cb wraps the tree in a
 * TreeManager over Data.DataItems that every later callback uses. Data.DataItems holds the row
 * order, Data.keyValuePairs maps each row to its NX operation, and
 * Data.SelectOperationApplications holds the ticked rows; each action changes the NX work part and
 * then brings these lists and the tree back in step.
 */
using GalnoZo;
using GalnoZo.CAM;
using ValvaNia.Base;
using ValvaNia.PublicDialog;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    public class OperationApplicationDialog : DialogBase
    {
        #region 构造函数
        /// <summary>
        /// Static entry point that builds the dialog, shows it and returns the ticked rows on Ok or
        /// null on any other response. Callers should read null as a cancel. On both paths it
        /// restores the earlier display part and calls Data.Colse before returning. When
        /// selectApplications is given, those rows replace the operations the constructor would
        /// otherwise load.
        /// </summary>
        public static List<OperationApplication> SelectOperationApplications(bool IsEdit, List<OperationApplication> selectApplications = null)
        {
            // The display part is captured before the dialog is built, so both branches can put it
            // back whatever the dialog changed in between.
            var currentDisplayPart = NXOpen.Session.GetSession().Parts.Display;
            var dialog = new OperationApplicationDialog(IsEdit, selectApplications);
            if (dialog.Show() == Selection.Response.Ok)
            {
                theSession.Parts.SetDisplay(currentDisplayPart, true, true, out PartLoadStatus partLoadStatus);
                dialog.Data.Colse();
                return dialog.Data.SelectOperationApplications;
            }
            else
            {
                theSession.Parts.SetDisplay(currentDisplayPart, true, true, out PartLoadStatus partLoadStatus);
                dialog.Data.Colse();
                return null;
            }
        }
        /// <summary>
        /// Layout resource the DialogBase uses to build the Block Styler dialog.
        /// </summary>
        protected override byte[] DlxResource { get => global::PelvaLio.Properties.Resources.OperationApplicationDialog; }

        /// <summary>
        /// Resource manager used for the dialog's label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource => ManufacturingRes.ResourceManager;

        public OperationApplicationData Data { get; set; }
        #endregion
        #region UG界面参数
        /// <summary>
        /// Key handed to the TreeManager; the same manager saves the column layout in apply_cb and
        /// Cancel_cb.
        /// </summary>
        public const string customizeKey = "bc0bbf68-5675-49fa-998a-5d6b7928ad6b";
        /// <summary>
        /// Created only in dialogShown_cb, so it is null until the dialog has been shown; every
        /// update and tree callback depends on it.
        /// </summary>
        public TreeManager<OperationApplication> treeOperationApplication;
        private Tree treeOperation;
        private Button buttonCopy;
        private Button btRename;
        private Button buttonEdit;
        /// <summary>
        /// Flipped on each btAll press; its new value decides whether that press ticks or unticks
        /// every row.
        /// </summary>
        private bool isAllChecked = false;


        private Button btDelete;
        private Button btAll;
        #endregion
        UFSession ufs = UFSession.GetUFSession();
        //是否是编辑模式
        private bool _IsEdit = false;

        /// <summary>
        /// Switches NX to the manufacturing application before any operation data is loaded. It
        /// then uses the caller's list as the rows, or loads them through Data.LoadOperations with
        /// the mode flag.
        /// </summary>
        public OperationApplicationDialog(bool IsEdit, List<OperationApplication> selectApplications)
        {
            this._IsEdit = IsEdit;
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            Data = new OperationApplicationData();
            if (selectApplications != null)
            {
                Data.DataItems = selectApplications;
            }
            else
            {
                Data.LoadOperations(IsEdit);
            }
        }
        /// <summary>
        /// Always saves the column layout. Only edit mode persists anything: the row list is stored
        /// in CamConfigData, the config is saved, and then Data.Save runs. In select mode the
        /// ticked rows simply stay in Data for the static entry point to return.
        /// </summary>
        public override int apply_cb()
        {
            treeOperationApplication.SaveColumnLayout(true);
            if (_IsEdit)
            {
                CamConfigData.Config.OperationApplications = Data.DataItems;
                CamConfigData.SaveConfig();

                Data.Save();
            }

            return 0;
        }

        /// <summary>
        /// Saves the column layout on cancel too, so column changes survive however the dialog
        /// closes.
        /// </summary>
        public override int Cancel_cb()
        {
            treeOperationApplication.SaveColumnLayout(true);
            return base.Cancel_cb();
        }
        /// <summary>
        /// Disables the four row buttons and hides btAll first; edit mode turns the buttons back on
        /// only once a row is selected. It then binds the tree to Data.DataItems with the Cutting
        /// column hidden and row icons chosen from OperationTypeName. The title and the second
        /// RefreshNode argument (0 in edit mode, 1 in select mode) depend on the mode. Finally it
        /// selects the root node so the first row starts highlighted.
        /// </summary>
        public override void dialogShown_cb()
        {
            SetButton(false);
            SetSelectNodeButton(false);

            treeOperationApplication = new TreeManager<OperationApplication>(treeOperation, customizeKey);
            treeOperationApplication.NotVisibleColumns.Add("Cutting");
            treeOperationApplication.DataSource = Data.DataItems;
            treeOperationApplication.DisplayIcon = "Mt_Operation";
            treeOperationApplication.ImageField = "OperationTypeName";
            if (_IsEdit)
            {
                theDialog.TopBlock.GetProperties().SetString(nameof(theDialog.TopBlock.Label), ManufacturingRes.Basic_Operation_Application);

                treeOperationApplication.RefreshNode(true, 0);
            }
            else
            {
                theDialog.TopBlock.GetProperties().SetString(nameof(theDialog.TopBlock.Label), ManufacturingRes.Operation_Application);
                //列表里的数据是否可选择
                treeOperationApplication.RefreshNode(true, 1);
                // In select mode only, btAll is enabled and made visible again.
                SetSelectNodeButton(true);
            }

            if (treeOperation.RootNode != null)
            {
                treeOperation.SelectNode(treeOperation.RootNode, true, true);
            }
        }

        /// <summary>
        /// Dispatches on the pressed button. Each branch acts on the current row only when one
        /// exists. Any exception is shown in an error box, and the method returns 0 in every case.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Copy duplicates the current NX operation, adds a row for the copy just below the
                // source row, and selects the new node.
                if (block == buttonCopy)
                {
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        /// 获取当前操作
                        var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        var namedObjects = new CAMObject[] { currentOperation };
                        var theSession = Session.GetSession();
                        var workPart = theSession.Parts.Work;
                        // 将对象缓存到粘贴缓冲区中，确保存的是独立副本
                        CAMObject[] oldObjects = new CAMObject[1];
                        oldObjects[0] = currentOperation;

                        // The operation goes into the paste buffer for the program order view
                        // before CopyObjects runs against that view.
                        workPart.CAMSetup.BufferObjects(CAMSetup.View.ProgramOrder, oldObjects);


                        CAMObject[] newObjects = new CAMObject[1];
                        newObjects[0] = currentOperation;


                        // The copy is pasted after the source in program order, which matches
                        // inserting the new row at the next list position below.
                        CAMObject[] pastedObjects = workPart.CAMSetup.CopyObjects(CAMSetup.View.ProgramOrder, newObjects, currentOperation, CAMSetup.Paste.After);

                        ufs.UiOnt.Refresh();

                        // For example, a source row at index 2 gives insert position 3; if the row
                        // is not in DataItems, IndexOf gives -1 and -1 is passed on.
                        var index = this.Data.DataItems.IndexOf(treeOperationApplication.CurrentDataRow);


                        // The first pasted object is cast with as, so a non-MillOperation result
                        // reaches AddOperationApplication as null.
                        var operationApplication = Data.AddOperationApplication(pastedObjects[0] as MillOperation, index >= 0 ? index + 1 : -1);
                        // The copy takes its OperationStep and SelectionStrategy from the source
                        // row, not from the NX object.
                        operationApplication.OperationStep = treeOperationApplication.CurrentDataRow.OperationStep;
                        operationApplication.SelectionStrategy = treeOperationApplication.CurrentDataRow.SelectionStrategy;
                        // The node is created after the current node, so the tree order matches
                        // the insert position in DataItems.
                        var node = treeOperationApplication.CreateNode(null, treeOperationApplication.CurrentNode, operationApplication, 0, true);
                        treeOperation.SelectNode(node, true, true);
                    }
                }
                else if (block == btRename)
                {
                    // Rename asks for a new name prefilled with the current one. It stops quietly
                    // on blank input or an unchanged name. Otherwise it renames the NX operation
                    // first and then updates the row's OperationName and its node.
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        var newName = InputStringDialog.GetString("", currentOperation.Name);
                        if (string.IsNullOrWhiteSpace(newName) || currentOperation.Name == newName) return 0;

                        // Names are compared with exact, case-sensitive equality against every
                        // entry in Data.Operations.
                        var sameNameOperations = Data.Operations.Where(d => d.Name == newName).ToArray();
                        if (sameNameOperations.Length > 0)
                        {
                            theUI.NXMessageBox.Show(ManufacturingRes.Input_OperationApplication_Name, NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.Operation_Name_Already_Exists, newName));
                            return 0;
                        }


                        currentOperation.SetName(newName);
                        treeOperationApplication.CurrentDataRow.OperationName = newName;
                        treeOperationApplication.UpdateNode(treeOperationApplication.CurrentDataRow);
                        ufs.UiOnt.Refresh();
                    }
                }
                else if (block == buttonEdit)
                {
                    // Opens NX's own parameter dialog for the operation. Only when that dialog
                    // returns 2 are the parameters read back into the row and its node redrawn.
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        ufs.UiParam.EditObject(currentOperation.Tag, out var response);
                        if (response == 2)
                        {
                            //如果点击确认做如下操作，点击OK时为2
                            this.Data.GetParameters(currentOperation, treeOperationApplication.CurrentDataRow);
                            this.treeOperationApplication.UpdateNode(treeOperationApplication.CurrentDataRow);
                        }
                    }
                }
                else if (block == btDelete)
                {
                    // These two locals are not used by the delete steps below.
                    Session theSession = Session.GetSession();
                    Part workPart = theSession.Parts.Work;
                    // Delete removes the NX operation first, then the tree node, and last the row
                    // from DataItems. DeleteNodeByData still receives the row object, so the node
                    // goes before the list entry.
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        OperationHelper.DeleteOperation(currentOperation);
                        this.ufs.UiOnt.Refresh();
                        this.treeOperationApplication.DeleteNodeByData(treeOperationApplication.CurrentDataRow);
                        this.Data.DataItems.Remove(treeOperationApplication.CurrentDataRow);
                    }
                }
                else if (block == btAll)
                {
                    // Exceptions while ticking or unticking all rows are swallowed, so the outer
                    // error box never shows for btAll.
                    try
                    {
                        this.isAllChecked = !this.isAllChecked;
                        List<Node> allNode = GetAllNodes();
                        foreach (var node in allNode)
                        {
                            if (this.isAllChecked)
                            {

                                // Ticking sets state 2 and adds the row only if it is not already
                                // listed, so rows ticked earlier one by one are not added twice.
                                node.SetState(2);
                                if (!Data.SelectOperationApplications.Contains(treeOperationApplication.GetValue(node)))
                                {
                                    Data.SelectOperationApplications.Add(treeOperationApplication.GetValue(node));
                                }
                            }
                            else
                            {
                                // Unticking sets state 1 and removes the row; removing a row that
                                // is not listed changes nothing.
                                node.SetState(1);
                                Data.SelectOperationApplications.Remove(treeOperationApplication.GetValue(node));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Enables or disables delete, rename, edit and copy together; they are on only while a row
        /// is selected in edit mode.
        /// </summary>
        private void SetButton(bool isEnable)
        {
            btDelete.Enable = isEnable;
            btRename.Enable = isEnable;
            buttonEdit.Enable = isEnable;
            buttonCopy.Enable = isEnable;
        }

        /// <summary>
        /// Enable and Show are set together, so btAll is either usable and visible or fully hidden.
        /// </summary>
        private void SetSelectNodeButton(bool isEnable)
        {
            btAll.Enable = isEnable;
            btAll.Show = isEnable;
        }

        /// <summary>
        /// Looks up each block by the ID defined in the dialog layout and registers every tree
        /// handler before the dialog is shown. A missing block ID makes the cast or a later call
        /// fail, and that failure is reported in the error box.
        /// </summary>
        public override void initialize_cb()
        {

            try
            {
                treeOperation = (Tree)theDialog.TopBlock.FindBlock("treeOperation");
                buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                btRename = (Button)theDialog.TopBlock.FindBlock("btRename");
                buttonEdit = (Button)theDialog.TopBlock.FindBlock("buttonEdit");
                btDelete = (Button)theDialog.TopBlock.FindBlock("btDelete");
                btAll = (Button)theDialog.TopBlock.FindBlock("btAll");
                treeOperation.SetOnStateChangeHandler(OnStateChangecallback);
                treeOperation.SetOnBeginLabelEditHandler(OnBeginLabelEditCallback);
                treeOperation.SetOnEndLabelEditHandler(OnEndLabelEditCallback);
                treeOperation.SetOnEditOptionSelectedHandler(OnEditOptionSelectedCallback);
                treeOperation.SetAskEditControlHandler(AskEditControlCallback);
                treeOperation.SetOnMenuHandler(OnMenuCallback);
                treeOperation.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
                treeOperation.SetIsDropAllowedHandler(IsDropAllowedCallback);
                treeOperation.SetIsDragAllowedHandler(IsDragAllowedCallback);
                treeOperation.SetOnDropHandler(OnDropCallback);
                treeOperation.SetOnDefaultActionHandler(OnDefaultActionCallback);
                treeOperation.SetOnSelectHandler(OnOperationSelectCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Builds the right-click menu with Rename and Generate. Icons and the disabled state are
        /// set by the literal item IDs 1 and 3, so these must match the MenuID values given to
        /// AddMenuItem. Both items are disabled while no row is current.
        /// </summary>
        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.Rename), BaseRes.Rename);
            menu.AddMenuItem(Convert.ToInt32(MenuID.Generate), BaseRes.Generate);

            menu.SetItemIcon(1, "Mt_Edit_A");
            menu.SetItemIcon(3, "Mt_Generate");

            menu.SetItemDisable(1, treeOperationApplication.CurrentDataRow == null);
            menu.SetItemDisable(3, treeOperationApplication.CurrentDataRow == null);

            tree.SetMenu(menu); // react to right-clicking on items
        }

        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="menuItemID"></param>
        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            var operationMenuID = (MenuID)menuItemID;
            switch (operationMenuID)
            {
                // Generate builds the tool path for that single operation in the work part and
                // then refreshes the navigator.
                case MenuID.Generate:
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        var theSession = Session.GetSession();
                        var workPart = theSession.Parts.Work;
                        workPart.CAMSetup.GenerateToolPath(new CAMObject[] { currentOperation });
                        ufs.UiOnt.Refresh();
                    }
                    break;
                // Rename focuses the tree and sends a simulated F2 press; the label edit that
                // follows is vetted by OnBeginLabelEditCallback and saved by
                // OnEndLabelEditCallback.
                case MenuID.Rename:
                    ((UIBlock)tree).Focus();
                    ValvaNia.Utils.WindowsAPI.SimulateF2KeyPress();

                    break;

            }
        }


        /// <summary>
        /// The default action opens the same NX parameter dialog as the edit button. It works only
        /// in edit mode, only on column 0, and uses the acted-on node rather than the current row.
        /// </summary>
        private void OnDefaultActionCallback(Tree tree, Node node, int columnID)
        {
            if (_IsEdit)
            {
                if (columnID == 0)
                {
                    var operationApplication = treeOperationApplication.GetValue(node);
                    if (operationApplication != null)
                    {
                        var currentOperation = this.Data.keyValuePairs[operationApplication];
                        ufs.UiParam.EditObject(currentOperation.Tag, out var response);
                        if (response == 2)
                        {
                            this.Data.GetParameters(currentOperation, operationApplication);
                            this.treeOperationApplication.UpdateNode(operationApplication);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only in edit mode. On deselect, the tool path of the old row is hidden while
        /// CurrentDataRow still refers to it, and only then is CurrentNode cleared and the buttons
        /// disabled. On select, CurrentNode is set first so CurrentDataRow can be read; the buttons
        /// are enabled and the path shown only if that row is found.
        /// </summary>
        private void OnOperationSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                if (_IsEdit)
                {
                    if (!selected)
                    {
                        if (treeOperationApplication.CurrentDataRow != null)
                        {
                            var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                            Session.GetSession().CAMSession.PathDisplay.HideToolPath(currentOperation);
                        }
                        treeOperationApplication.CurrentNode = null;
                        SetButton(false);
                    }
                    else
                    {
                        treeOperationApplication.CurrentNode = node;

                        if (treeOperationApplication.CurrentDataRow != null)
                        {
                            SetButton(true);
                            var currentOperation = this.Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                            Session.GetSession().CAMSession.PathDisplay.ShowToolPath(currentOperation);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Operation Select", NXMessageBox.DialogType.Error, ex.ToString());
            }


        }

        /// <summary>
        /// Handles a choice made in a combo box. The row is found by scanning NodeObjects for the
        /// node; when none matches, FirstOrDefault yields a default pair whose Key is null, and the
        /// edit is rejected.
        /// </summary>
        private Tree.EditControlOption OnEditOptionSelectedCallback(
               Tree tree,
               Node node,
               int columnID,
               int selectedOptionID,
               string selectedOptionText,
               Tree.ControlType type)
        {
            var data = treeOperationApplication.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (data == null) return Tree.EditControlOption.Reject;

            // Retrieve column header text directly
            string columnName = tree.GetColumnTitle(columnID);
            // The column title is mapped to a property of the row's runtime type; an unknown title
            // or a non-editable property rejects the edit.
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(data.GetType(), columnName);
            if (property == null)
                return Tree.EditControlOption.Reject;

            // Exit if the property is not editable by dialog based on an attribute or naming convention.
            if (!PubClass.IsPropertyEditable(property))
                return Tree.EditControlOption.Reject;

            // Only enum properties are handled here. The chosen display text is mapped back to an
            // enum value and written straight into the row; text that maps to nothing is rejected.
            if (property.PropertyType.IsEnum)
            {
                // Map the option text back to the corresponding enum value.
                var currentEnumValue = PubClass.GetEnumValueByDisplayText(property.PropertyType, selectedOptionText);
                if (currentEnumValue != null)
                {
                    property.SetValue(data, currentEnumValue);
                    return Tree.EditControlOption.Accept;
                }
            }

            return Tree.EditControlOption.Reject;
        }

        /// <summary>
        /// Decides which in-place editor a cell gets. In select mode no cell is editable. In edit
        /// mode a combo box is offered only for editable enum properties, with its options taken
        /// from the enum's display texts.
        /// </summary>
        private Tree.ControlType AskEditControlCallback(Tree tree, Node node, int columnID)
        {
            if (!this._IsEdit)
            {
                return Tree.ControlType.None;
            }
            var data = treeOperationApplication.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (data == null) return Tree.ControlType.None;
            Type dataType = typeof(OperationApplication);
            // Retrieve column header text directly
            string columnName = tree.GetColumnTitle(columnID);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(data.GetType(), columnName);
            if (property == null)
                return Tree.ControlType.None;

            // Exit if the property is not editable by dialog based on an attribute or naming convention.
            if (!PubClass.IsPropertyEditable(property))
                return Tree.ControlType.None;

            // Only show a combo box if the property type is enum with defined options.
            if (property.PropertyType.IsEnum)
            {
                string[] options = PubClass.GetEnumDisplayOptions(property.PropertyType);
                // OperationStep drops its last display option; for example, four options become
                // three on offer.
                if (property.Name == nameof(OperationApplication.OperationStep))
                {
                    Array.Resize(ref options, options.Length - 1);
                }
                object currentEnumValue = property.GetValue(data);
                string dispalyName = currentEnumValue.ToString();

                // The preselected entry is the option whose enum value equals the row's current
                // value. If the current value is the dropped option, FindIndex returns -1 and the
                // first option is preselected instead.
                int index = Array.FindIndex(options,
                     opt => PubClass.GetEnumValueByDisplayText(property.PropertyType, opt).Equals(currentEnumValue)
                 );

                if (index < 0)
                    index = 0;

                // Assign the options to the control
                tree.SetEditOptions(options, index);

                // Indicate that the control should be a combo box.
                return Tree.ControlType.ComboBox;
            }

            return Tree.ControlType.None;
        }

        /// <summary>
        /// Allows label editing only in edit mode and only on the Name column. The property is
        /// resolved on OperationApplication itself, not on the row's runtime type.
        /// </summary>
        private Tree.BeginLabelEditState OnBeginLabelEditCallback(
               Tree tree,
               Node node,
               int columnID)
        {
            if (!this._IsEdit)
            {
                return Tree.BeginLabelEditState.Veto;
            }
            Type dataType = typeof(OperationApplication);
            // Retrieve column header text directly
            string columnName = tree.GetColumnTitle(columnID);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(dataType, columnName);
            if (property == null || !PubClass.IsPropertyEditable(property))
            {
                return Tree.BeginLabelEditState.Veto;
            }
            // 仅允许编辑 Name 属性
            if (property.Name != nameof(OperationApplication.Name))
            {
                return Tree.BeginLabelEditState.Veto;
            }
            return Tree.BeginLabelEditState.Allow;
        }

        /// <summary>
        /// Commits a label edit to the row. A Name value is trimmed, a blank result is rejected,
        /// and the trimmed text is written into the row property only; unlike the rename button, it
        /// does not rename the NX operation. Any other column is passed to
        /// PubClass.HandlePropertyEdit, and its result decides accept or reject.
        /// </summary>
        private Tree.EndLabelEditState OnEndLabelEditCallback(
            Tree tree,
            Node node,
            int columnID,
            string editedText)
        {
            var data = treeOperationApplication.NodeObjects.FirstOrDefault(n => n.Value == node).Key;
            if (data == null) return Tree.EndLabelEditState.RejectText;


            // Retrieve column header text directly
            string columnName = tree.GetColumnTitle(columnID);
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(data.GetType(), columnName);
            if (property == null)
                return Tree.EndLabelEditState.RejectText;
            // 仅允许编辑 Name 属性
            if (property.Name == nameof(OperationApplication.Name))
            {
                string trimmed = editedText.Trim();
                if (string.IsNullOrWhiteSpace(trimmed))
                {
                    return Tree.EndLabelEditState.RejectText;
                }
                property.SetValue(data, trimmed);
                return Tree.EndLabelEditState.AcceptText;
            }
            return PubClass.HandlePropertyEdit(data, columnName, editedText) ? Tree.EndLabelEditState.AcceptText : Tree.EndLabelEditState.RejectText;
        }



        /// <summary>
        /// Keeps tick states and Data.SelectOperationApplications in step. If the ticked node is
        /// outside the current selection, that node is selected and handled alone. Otherwise every
        /// selected node takes the same new state. For example, with three rows selected and a
        /// click on one still in state 1, all three are set to 2 and each is added once.
        /// </summary>
        private void OnStateChangecallback(Tree tree, Node node, int state)
        {
            Node[] selectedNodes = tree.GetSelectedNodes();
            //选择一个启用的节点，勾选其他选中的
            //更改回调会反复进入这里
            if (selectedNodes.Length != 0 && !selectedNodes.Contains(node))
            {
                tree.SelectNode(node, true, true);

                selectedNodes = new Node[0];
            }
            // State 1 at this point means the box was not yet ticked, so this click ticks it.
            bool bChecked = (node.GetState() == 1);//先点击是未选中效果
            if (selectedNodes.Length != 0)
            {
                foreach (Node selectedNode in selectedNodes)
                {
                    if (bChecked)
                    {
                        selectedNode.SetState(2);
                        if (!this.Data.SelectOperationApplications.Contains(treeOperationApplication.GetValue(selectedNode)))
                        {
                            this.Data.SelectOperationApplications.Add(treeOperationApplication.GetValue(selectedNode));
                        }
                    }
                    else
                    {
                        selectedNode.SetState(1);
                        this.Data.SelectOperationApplications.Remove(treeOperationApplication.GetValue(selectedNode));
                    }
                }
            }
            else
            {
                if (bChecked)
                {
                    node.SetState(2);
                    // The single-node path adds the row without the Contains check that the
                    // multi-node path uses.
                    this.Data.SelectOperationApplications.Add(treeOperationApplication.GetValue(node));
                }
                else
                {
                    node.SetState(1);
                    this.Data.SelectOperationApplications.Remove(treeOperationApplication.GetValue(node));
                }
            }
        }

        private Node.DropType IsDropAllowedCallback(
               Tree tree,
               Node node,
               int columnID,
               Node targetNode,
               int targetColumnID)
        {
            // Any node may be dropped before or after any other; OnDropCallback rejects every
            // other drop type.
            return Node.DropType.BeforeAndAfter;
        }

        private Node.DragType IsDragAllowedCallback(Tree tree, Node node, int columnID)
        {
            return Node.DragType.All;
        }

        /// <summary>
        /// Reorders a row by drag and drop. The moved row is taken from the tree's first selected
        /// node, not from the node array argument. The NX operation is moved in program order
        /// first, and then DataItems is reordered to match.
        /// </summary>
        private bool OnDropCallback(
               Tree tree,
               Node[] node,
               int columnID,
               Node targetNode,
               int targetColumnID,
               Node.DropType dropType,
               int dropMenuItemId)
        {
            Node[] selectedNodes = treeOperation.GetSelectedNodes();

            // 检查是否有节点被拖拽且目标节点存在
            if (selectedNodes == null || selectedNodes.Length == 0 || targetNode == null) return false;
            {
                try
                {
                    ///找出被拖动的节点
                    var dropNode = selectedNodes[0];
                    var dropOperation = treeOperationApplication.GetValue(dropNode);
                    if (dropOperation == null) return false;
                    int sourceIndex = Data.DataItems.IndexOf(dropOperation);
                    if (sourceIndex == -1) return false;
                    ///找出目标节点


                    var targetOperation = treeOperationApplication.GetValue(targetNode);
                    if (targetOperation == null) return false;
                    int targetIndex = this.Data.DataItems.IndexOf(targetOperation);
                    if (targetIndex == -1) return false;

                    // 计算插入的目标位置
                    int newIndex = -1;
                    if (dropType == Node.DropType.Before)
                    {
                        newIndex = targetIndex;//目标节点前插入,放置获得原来位置
                        OperationMove(dropOperation.OperationName, targetOperation.OperationName, CAMSetup.Paste.Before);
                    }
                    else if (dropType == Node.DropType.After)
                    {
                        newIndex = targetIndex + 1;//目标节点后插入，放置获得原来位置
                        OperationMove(dropOperation.OperationName, targetOperation.OperationName, CAMSetup.Paste.After);
                    }
                    else
                    {
                        // 其他放置方式，默认拒绝操作

                        return false;
                    }
                    // Removing the row shifts every later index down by one, so a target past the
                    // source is reduced. For example, in [A,B,C,D], dropping A after C gives 3,
                    // then 2, and the result is [B,C,A,D]. Dropping D before B keeps 1 and gives
                    // [A,D,B,C].
                    if (newIndex > sourceIndex)
                    {
                        newIndex--;
                    }
                    // 更新集合：先移除，再插入到新位置
                    this.Data.DataItems.Remove(dropOperation);
                    this.Data.DataItems.Insert(newIndex, dropOperation);

                    // 刷新树形结构，使 UI 与数据同步
                    this.treeOperationApplication.RefreshNode(true, 0);
                    var newNode = treeOperationApplication.NodeObjects[dropOperation];
                    tree.SelectNode(newNode, true, true);
                    return true;
                }
                catch (Exception)
                {

                    return false;
                }
            }


        }

        /// <summary>
        /// Finds both operations by name in the work part's operation collection and moves the
        /// first one before or after the second in the program order view. Any exception is
        /// swallowed, so the caller reorders its list even if the NX move failed. This relies on
        /// row OperationName values matching the NX operation names.
        /// </summary>
        private void OperationMove(string operationName, string previousOperationName, CAMSetup.Paste position)
        {
            try
            {
                // 获取 CAMSetup
                var camsetup = DialogBase.theSession.Parts.Work.CAMSetup;

                // 查找操作对象
                var cutData = camsetup.CAMOperationCollection.FindObject(operationName);
                var afterCutData = camsetup.CAMOperationCollection.FindObject(previousOperationName);
                var movedObjects = new CAMObject[] { cutData };
                // 移动操作对象
                camsetup.MoveObjects(CAMSetup.View.ProgramOrder, movedObjects, afterCutData, position);
                // 刷新界面
                UFSession.GetUFSession().UiOnt.Refresh();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 获取所有树结点
        /// </summary>
        /// <returns></returns>
        private List<Node> GetAllNodes()
        {
            List<Node> list = new List<Node>();

            for (Node node = treeOperation.RootNode; node != null; node = node.NextNode)
            {
                list.Add(node);
            }

            return list;
        }
    }



}
