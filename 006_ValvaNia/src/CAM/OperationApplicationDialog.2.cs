/*
 * Runs a Block Styler dialog that lists CAM milling operations in a tree so the user can tick
 * operations for return, and in edit mode can also copy, rename, edit, delete and regenerate them.
 * The static SelectOperationApplications builds the dialog, shows it and returns
 * Data.SelectOperationApplications whatever the response. NX calls initialize_cb first to bind the
 * blocks and tree handlers, then dialogShown_cb to build the TreeManager over Data.DataItems. The
 * button and menu handlers resolve the current row to its MillOperation through
 * Data.keyValuePairs, so each row must have an entry there. The state-change handler keeps the
 * returned selection list in step with the nodes' check states.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.CAM;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.PublicDialog;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace ValvaNia.CAM 
{
	/// <summary>
	/// 刀路模板
	/// </summary>
	public class OperationApplicationDialog : DialogBase 
	{
        /// <summary>
        /// Held for the whole dialog life and used to refresh the operation navigator and to open
        /// the NX edit dialog for an operation.
        /// </summary>
        private readonly UFSession theUfSession;
        /// <summary>
        /// 表单数据
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OperationApplicationData data;
        /// <summary>
        /// Switches the dialog between a read-only picker (false) and an editor (true); it controls
        /// the title, apply saving and whether cells can be edited.
        /// </summary>
        private bool isEdit;

        /// <summary>
        /// 表单数据
        /// </summary>
        public OperationApplicationData Data
        {
            get { return data; }
            set { data = value; }
        }

		/// <summary>
		/// The display part is captured before showing and restored on either response, so the same
		/// part is displayed after the dialog. Both branches close the data and return the
		/// selection list, so a cancelled dialog still returns whatever was ticked, and rows
		/// deleted during the session have already been removed from it.
		/// </summary>
		public static List<OperationApplication> SelectOperationApplications(bool IsEdit, List<OperationApplication> selectApplications)
		{
			var dispatcher = Session.GetSession().Parts.Display;
			var dialog = new OperationApplicationDialog(IsEdit, selectApplications);
            if (dialog.Show() == Selection.Response.Ok)
            {
                //确保窗口保持激活状态
                Session.GetSession().Parts.SetDisplay( dispatcher, true, true, out PartLoadStatus loadStatus);
                dialog.Data.Colse();
                return dialog.Data.SelectOperationApplications;
            }
            else
            {
                //确保窗口保持激活状态
                Session.GetSession().Parts.SetDisplay(dispatcher, true, true, out PartLoadStatus loadStatus);
                dialog.Data.Colse();
                return dialog.Data.SelectOperationApplications;
			}
		}

        /// <summary>
        /// Supplies the dialog layout bytes that DialogBase loads; the block names looked up in
        /// initialize_cb must exist in this layout.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.OperationApplicationDialog;
            }
        }
        /// <summary>
        /// Resource manager used to resolve label text for the dialog blocks.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return ManufacturingRes.ResourceManager;
            }
        }

        /// <summary>
        /// Built in dialogShown_cb, so it is null during initialize_cb and before the dialog is
        /// shown; every handler that reads CurrentDataRow relies on it.
        /// </summary>
        public TreeManager<OperationApplication> treeOperationApplication;
        /// <summary>
        /// Passed with the tree to the TreeManager constructor in dialogShown_cb.
        /// </summary>
        public const string customizeKey = "bc0bbf68-5675-49fa-998a-5d6b7928ad6b";
        Tree treeOperation;
        Button buttonCopy;
        Button btRename;
        Button buttonEdit;
        Button btDelete;

        /// <summary>
        /// Switches NX into the manufacturing application before any operation data is loaded. A
        /// supplied list becomes the rows as given; with null, the operations are loaded from the
        /// part instead.
        /// </summary>
        public OperationApplicationDialog(bool IsEdit, List<OperationApplication> selectApplications) 
        {
            theUfSession = UFSession.GetUFSession();
            isEdit = false;
			isEdit = IsEdit;
			NXOpenAPI.ToUG_APP_MANUFACTURING();
            Data = new OperationApplicationData();

			if (selectApplications != null)
			{
                Data.DataItems = selectApplications;
			}
			else
			{
				Data.LoadOperations();
			}
		}

        /// <summary>
        /// 保存配置并退出
        /// </summary>
        public override int apply_cb()
        {
            // The column layout is saved on every apply, whether or not the dialog is in edit
            // mode.
            treeOperationApplication.SaveColumnLayout(true);

            // Only the editor persists: the rows are written into the CAM configuration, the
            // configuration is saved, and then the data itself is saved. In picker mode apply
            // keeps nothing but the layout.
            if (isEdit)
            {
                CamConfigData.Config.OperationApplications = this.Data.DataItems;
                CamConfigData.SaveConfig();
                this.Data.Save();
            }
            // Returning 0 from apply_cb lets the dialog proceed with its normal apply handling.
            return 0;
        }
        public override int Cancel_cb()
        {
            // Cancel also keeps the column layout before the base class handles the cancel.
            treeOperationApplication.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        public override void dialogShown_cb() 
        {
            // The action buttons start disabled and are only enabled by the select handler once a
            // node with a data row is selected.
            Nx_Excel_SetButState(false);
            
            treeOperationApplication = new TreeManager<OperationApplication>(treeOperation, customizeKey);
			
            // Rows come from Data.DataItems and the icon of each row is taken from its
            // OperationTypeName field.
            treeOperationApplication.DataSource = Data.DataItems;
            treeOperationApplication.DisplayIcon = "Mt_Operation";
            treeOperationApplication.ImageField = "OperationTypeName";
            // Edit mode and picker mode get different titles and call RefreshNode with a different
            // second argument.
            if (isEdit)
            {
                theDialog.TopBlock.GetProperties().SetString("Label", ManufacturingRes.Basic_Operation_Application);
                treeOperationApplication.RefreshNode(true, 0);
                
            }
            else
            {
                theDialog.TopBlock.GetProperties().SetString("Label", ManufacturingRes.Operation_Application);
                treeOperationApplication.RefreshNode(true, 1);
            }
			// Selects the root node, if the tree has one, so that a row is current when the dialog
			// opens.
			if (treeOperation.RootNode != null)
			{
				treeOperation.SelectNode(treeOperation.RootNode, true, true);
			}
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Each branch acts on the row under CurrentDataRow and does nothing when no row is
                // current.
                if (block == buttonCopy)
                {
                    #region 拷贝
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        // Throws if the row has no entry in keyValuePairs; the catch below then
                        // reports it in a message box.
                        MillOperation operationOld = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        CAMObject[] objectsToBeCopied = { operationOld };
                        Session theSession = Session.GetSession();
                        Part workPart = theSession.Parts.Work;
                        // The operation is buffered before it is copied, and the copy is pasted
                        // after the original operation. Only the first returned object is added
                        // as a new row.
                        workPart.CAMSetup.BufferObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { operationOld });

                        CAMObject[] objectsNew = workPart.CAMSetup.CopyObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { operationOld }, operationOld, CAMSetup.Paste.After);
                        theUfSession.UiOnt.Refresh();

                        // The copied operation is wrapped in a new data row, which is then
                        // inserted as a node relative to the current node and selected.
                        OperationApplication dataNew = Data.AddOperationApplication(objectsNew[0] as MillOperation);

                        Node nodeNew = treeOperationApplication.CreateNode(null, treeOperationApplication.CurrentNode, dataNew, 0, true);
                        treeOperation.SelectNode(nodeNew, true, true);
                    }
                    #endregion
                }
                else if (block == btRename)
                {
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        MillOperation operations = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        // The prompt is pre-filled with the current operation name.
                        string text = InputStringDialog.GetString("", operations.Name);

                        // A cancelled or empty input, or the unchanged name, leaves everything as
                        // it was and returns 0.
                        if (string.IsNullOrEmpty(text) || operations.Name == text)
                        {
                            return default;
                        }

                        // The name must be unique among all loaded operations, compared with exact
                        // string equality: renaming to "Rough1" while another operation is named
                        // "Rough1" shows a warning and renames nothing, but "rough1" passes.
                        MillOperation[] list_y = Data.Operations.Where(d => d.Name == text).ToArray();

                        if (list_y.Length > 0)
                        {
                            DialogBase.theUI.NXMessageBox.Show(ManufacturingRes.Input_OperationApplication_Name, NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.Operation_Name_Already_Exists, text));
                            return default;
                        }
                        else
                        {
                            // The NX operation is renamed first, then the row's name and its node,
                            // and finally the navigator, so all of them show the new name.
                            operations.SetName(text);
                            treeOperationApplication.CurrentDataRow.OperationName = text;
                            treeOperationApplication.UpdateNode(treeOperationApplication.CurrentDataRow);
                            theUfSession.UiOnt.Refresh();
                        }

                    }
                }
                else if (block == buttonEdit)
                {
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        #region 打开操作编辑对话框
                        MillOperation operations = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];

                        //打开对话框
                        theUfSession.UiParam.EditObject(operations.Tag, out int nav_response);
                        // Only response code 2 reads the operation parameters back into the row
                        // and redraws its node; any other response leaves the row unchanged.
                        if (nav_response == 2)
                        {
                            #region  读取操作参数
                            Data.GetParameters(operations, treeOperationApplication.CurrentDataRow);
                            #endregion
                            treeOperationApplication.UpdateNode(treeOperationApplication.CurrentDataRow);
                        }
                        #endregion

                    }
                }
                else if (block == btDelete)
                {
                    var session = Session.GetSession();
                    var workPart = session.Parts.Work;
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        // The NX operation is deleted first; the row is then removed from the
                        // selection list, the tree and DataItems, in that order, each using the
                        // same CurrentDataRow.
                        MillOperation operation = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        OperationHelper.DeleteOperation(operation);
                        theUfSession.UiOnt.Refresh();
                        Data.SelectOperationApplications.Remove(treeOperationApplication.CurrentDataRow);
                        //删除分级节点
                        treeOperationApplication.DeleteNodeByData(treeOperationApplication.CurrentDataRow);
                        Data.DataItems.Remove(treeOperationApplication.CurrentDataRow);
                    }

                }

            }
            catch (System.Exception ex)
            {
                // Any exception from a button action is shown in full in an error box instead of
                // ending the dialog, and update_cb still returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
       /// <summary>
       /// Enables or disables all four action buttons together.
       /// </summary>
       void Nx_Excel_SetButState(bool enable)
        {
            btDelete.Enable = enable;
            btRename.Enable = enable;
            buttonEdit.Enable= enable;
            buttonCopy.Enable= enable;
        }
        /// <summary>
        /// Looks up each block by its name in the layout; a missing name makes the cast or a later
        /// handler call fail, and the error is shown instead of thrown.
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

                // Registers every tree callback here, before the dialog is shown; these handlers
                // reach treeOperationApplication, which is only created in dialogShown_cb.
                treeOperation.SetOnStateChangeHandler(treeOperationSetOnStateChangeHandler);
                treeOperation.SetOnBeginLabelEditHandler(treeOperationSetOnBeginLabelEditHandler);
                treeOperation.SetOnEndLabelEditHandler(treeOperationSetOnEndLabelEditHandler);
                treeOperation.SetOnEditOptionSelectedHandler(treeOperationSetOnEditOptionSelectedHandler);
                treeOperation.SetAskEditControlHandler(treeOperationAskEditControlHandler);
                treeOperation.SetOnMenuHandler(OnMenuCallback);
                treeOperation.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
                treeOperation.SetOnDefaultActionHandler(treeOperationSetOnDefaultActionHandler);
                treeOperation.SetOnSelectHandler(treeOperationSelectHandler);
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Builds the right-click menu with Rename and Generate items; items are disabled while no
        /// row is current.
        /// </summary>
        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(System.Convert.ToInt32(MenuID.Rename), BaseRes.Rename);
            menu.AddMenuItem(System.Convert.ToInt32(MenuID.Generate), BaseRes.Generate);

            menu.SetItemIcon(1, "Mt_Edit_A");
            menu.SetItemIcon(3, "Mt_Generate");

            menu.SetItemDisable(1, treeOperationApplication.CurrentDataRow == null);
            menu.SetItemDisable(3, treeOperationApplication.CurrentDataRow == null);
   
            tree.SetMenu(menu);
        }

        /// <summary>
        /// The item id chosen in the menu is mapped back to a MenuID value.
        /// </summary>
        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            switch ((MenuID)menuItemID)
            {
                case MenuID.Generate:
                    {
              
                        if (treeOperationApplication.CurrentDataRow != null)
                        {
                            MillOperation operations = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                            // Generates the tool path for the current operation only, then
                            // refreshes the navigator.
                            Session.GetSession().Parts.Work.CAMSetup.GenerateToolPath(new CAMObject[] { operations });
                            theUfSession.UiOnt.Refresh();
                        }
                        break;
                    }
                case MenuID.Rename:
                    {
                        // Rename here does not open a prompt: the tree gets focus and an F2 key
                        // press is simulated to start inline label editing, which then passes
                        // through the begin and end label-edit handlers.
                        tree.Focus();
                        WindowsAPI.SimulateF2KeyPress();
                        break;
                    }
            }
        }

		private void treeOperationSetOnDefaultActionHandler(Tree tree, Node node, int columnID)
		{
			// A default action on column 0 opens the NX edit dialog for that row's operation;
			// unlike buttonEdit, the response is discarded and no parameters are read back.
			if (columnID == 0)
			{
				OperationApplication model = treeOperationApplication.GetValue(node);

				if (model != null)
				{
					OperationApplication key = model;
					MillOperation operation = Data.keyValuePairs[key];
					theUfSession.UiParam.EditObject(operation.Tag, out _);
				}
			}
		}

		void treeOperationSelectHandler(Tree NXdialogTree, Node nxNode, int columnId, bool selected)
        {
            try
            {
                // On deselection the tool path of the current row is hidden while CurrentNode
                // still points at it; then CurrentNode is cleared and the buttons are disabled.
                if (!selected)
                {
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        var currentOperations = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        Session.GetSession().CAMSession.PathDisplay.HideToolPath(currentOperations);
                    }
                    treeOperationApplication.CurrentNode = null;
                    Nx_Excel_SetButState(false);
                }
                else
                {
                    // CurrentNode is set before CurrentDataRow is read; buttons are enabled and
                    // the tool path shown only when the node maps to a row.
                    treeOperationApplication.CurrentNode = nxNode;
                    if (treeOperationApplication.CurrentDataRow != null)
                    {
                        Nx_Excel_SetButState(true);
                        var currentOperations = Data.keyValuePairs[treeOperationApplication.CurrentDataRow];
                        Session.GetSession().CAMSession.PathDisplay.ShowToolPath(currentOperations);
                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Operation Select", NXMessageBox.DialogType.Error, ex.ToString());
                return;
            }
        }

        Tree.EditControlOption treeOperationSetOnEditOptionSelectedHandler(Tree tree, Node node, int columnID, int selectedIndex, string selectedOption, Tree.ControlType type)
        {
            Node rowNode = node;

            // Finds the row whose node is the edited node; a node with no model is rejected.
            OperationApplication model = treeOperationApplication.NodeObjects.FirstOrDefault(n => n.Value == rowNode).Key;

            if (model == null)
            {
                return Tree.EditControlOption.Reject;
            }

            // 获取列标题
            string columnTitle = tree.GetColumnTitle(columnID);

            // 根据列标题找到模型类型的属性
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(model.GetType(), columnTitle);

            if (property == null) return Tree.EditControlOption.Reject;

            if (!PubClass.IsPropertyEditable(property)) return Tree.EditControlOption.Reject;

            // 检查属性类型是否是枚举类型
            if (property.PropertyType.IsEnum)
            {
                object selectedEnumValue = PubClass.GetEnumValueByDisplayText(property.PropertyType, selectedOption);

                if (selectedEnumValue != null)
                {
                    property.SetValue(model, selectedEnumValue);
                    return Tree.EditControlOption.Accept;
                }
            }
            return Tree.EditControlOption.Reject;
        }

        Tree.ControlType treeOperationAskEditControlHandler(Tree tree, Node node, int columnID)
        {
            // In picker mode no cell gets an edit control.
            if (!isEdit)
            {
                return Tree.ControlType.None;
            }
            // 获取模型的属性类型
            System.Type type = typeof(OperationApplication);

            // 获取列标题
            string columnTitle = tree.GetColumnTitle(columnID);

            // 根据列标题找到模型类型的属性
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(type, columnTitle);

            if (property == null) return Tree.ControlType.None;

            if (!PubClass.IsPropertyEditable(property)) return Tree.ControlType.None;

            // 检查属性类型是否是枚举类型
            if (property.PropertyType.IsEnum)
            {
                // 获取枚举类型的显示选项
                string[] options = PubClass.GetEnumDisplayOptions(property.PropertyType);
                tree.SetEditOptions(options, 0);
                return Tree.ControlType.ListBox;
            }
            return Tree.ControlType.None;
        }

        Tree.BeginLabelEditState treeOperationSetOnBeginLabelEditHandler(Tree tree, Node node, int columnID)
        {
            // Inline text editing is only allowed in edit mode, only on column 0, and only when
            // that column maps to an editable property.
            if (!isEdit)
            {
                return Tree.BeginLabelEditState.Disallow;
            }

            if (columnID != 0)
            {
                return Tree.BeginLabelEditState.Disallow;
            }

            // 获取模型的属性类型
            System.Type type = typeof(OperationApplication);

            // 获取列标题
            string columnTitle = tree.GetColumnTitle(columnID);

            // 根据列标题找到模型类型的属性
            PropertyInfo property = PubClass.GetPropertyByColumnTitle(type, columnTitle);

            if (property == null || !PubClass.IsPropertyEditable(property))
            {
                return Tree.BeginLabelEditState.Disallow;
            }
            return Tree.BeginLabelEditState.Allow;
        }

        Tree.EndLabelEditState treeOperationSetOnEndLabelEditHandler(Tree tree, Node node, int columnID, string newValue)
        {
            Node rowNode = node;

            OperationApplication model = treeOperationApplication.NodeObjects.FirstOrDefault(n => n.Value == rowNode).Key;

            if (model == null)
                return Tree.EndLabelEditState.RejectText;

            // 获取列标题
            string columnTitle = tree.GetColumnTitle(columnID);

            // Parsing and assigning the new text is done by PubClass.HandlePropertyEdit; its
            // result decides whether the tree keeps the text or reverts it.
            return PubClass.HandlePropertyEdit(model, columnTitle, newValue) ? Tree.EndLabelEditState.AcceptText : Tree.EndLabelEditState.RejectText;
        }

        void treeOperationSetOnStateChangeHandler(Tree NXdialogTree, Node nxNode, int columnId)
        {
          
            Node[] selectedNodes = NXdialogTree.GetSelectedNodes();

            // When other nodes are selected and the clicked node is not among them, the selection
            // moves to the clicked node and the list is cleared, so only that node is toggled.
            if (selectedNodes.Length > 0 && !selectedNodes.Contains(nxNode))
                // 点击了非选中项目，重置选择并选择当前项
            {
                NXdialogTree.SelectNode(nxNode, true, true);
                selectedNodes = new Node[0];
            }

            // State 1 is the case that moves nodes to state 2 and adds them to the selection; any
            // other state moves them to state 1 and removes them.
            bool isChecked = nxNode.GetState() == 1;

            // With a multi-selection that contains the clicked node, every selected node takes the
            // same new state as the clicked one: three selected rows and a click on a state-1 node
            // put all three in state 2 and in the list.
            if (selectedNodes.Length > 0)
            {
                foreach (Node node in selectedNodes)
                {
                 
                    if (isChecked)
                    {
                        node.SetState(2);
                        // An item that is already picked is not added twice.
                        if (!Data.SelectOperationApplications.Contains(treeOperationApplication.GetValue(node)))
                        {
                            Data.SelectOperationApplications.Add(treeOperationApplication.GetValue(node));
                        }
                    }
                    else
                    {
                        node.SetState(1);
                        Data.SelectOperationApplications.Remove(treeOperationApplication.GetValue(node));
                    }

                }
            }
            else
            {
                // With no selection only the clicked node is toggled, and its row is added without
                // the duplicate check used above.
                if (isChecked)
                {
                    nxNode.SetState(2);
                    Data.SelectOperationApplications.Add(treeOperationApplication.GetValue(nxNode));
                }
                else
                {
                    nxNode.SetState(1);
                    Data.SelectOperationApplications.Remove(treeOperationApplication.GetValue(nxNode));
                }
            }
        }
    }
}
