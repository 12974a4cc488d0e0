/*
 * Runs an NX Block Styler dialog for managing tool libraries. A left tree lists the libraries held
 * in a ToolLibraryData, and a right tree lists the tools of whichever library is selected.
 * initialize_cb binds the blocks and registers the tree handlers, and dialogShown_cb loads the
 * data and builds both TreeManager instances. From then on selection events drive the dialog:
 * Tree_LibrarySelect refills the tools tree, Tree_ToolSelect sets Data.CurrentTool, and
 * UpdataPreview draws or hides a tool-and-holder preview from that value. Button presses arrive in
 * update_cb, which edits the library and tool lists together with the trees, exchanges libraries
 * with Excel and builds the selected tools in the NX part, while apply_cb saves the libraries and
 * both apply and cancel save the column layouts.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.PublicDialog;
using ValvaNia.Utils;
using ValvaNia.WorkObj;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static ValvaNia.CAM.ToolHelper;

namespace ValvaNia.CAM
{
    public class ToolLibraryDialog : ValvaNia.Base.DialogBase
    {
        /// <summary>
        /// Fixed keys, one per tree, passed to the TreeManager constructors in InitTreeV3; the
        /// tools tree gets the first and the library tree the second, so the two must stay
        /// different.
        /// </summary>
        public const string customizeToolKey = "b140a222-230a-4d62-ba10-97ff9c44e1e6";
        public const string customizeLibraryKey = "4922f11a-d46d-4e97-b98b-653dca70806b";

        /// <summary>
        /// These block fields are filled by id in initialize_cb; each id looked up there must exist
        /// in the layout returned by DlxResource.
        /// </summary>
        private ScrolledWindow scrolledWindowLeft;
        private Tree tree_controlLibrary;
        private Button buttonNew;
        private Button buttonDelete;
        private Button buttonCopy;
        private Button buttonRename;
        private Button buttonImport;
        private Button buttonExport;
        private ScrolledWindow scrolledWindowRight;
        private Tree tree_controlTools;
        private Toggle togglePreview;
        private Button buttonAddTool;
        private Button buttonModifyTool;
        private Button buttonCopyTool;
        private Button buttonDeleteTool;
        private Button buttonImportFromNx;
        private Button buttonCreateToNx;

        /// <summary>
        /// 刀具预览
        /// </summary>
        private ToolHolderPreview toolPreview;

        /// <summary>
        /// 是否预览刀具
        /// </summary>
        private bool isViewTool;

        /// <summary>
        /// 刀柄库数据
        /// </summary>
        private readonly HolderLibraryData holderLibraryData;

        /// <summary>
        /// 上次预览刀具数据记录
        /// </summary>
        private GalnoZo.CAM.Tool lastTool;

        /// <summary>
        /// 上次预览的刀柄数据记录
        /// </summary>
        private GalnoZo.CAM.Holder lastHolder;

        /// <summary>
        /// 返回的对话框值
        /// </summary>
        public ValvaNia.Entity.DialogResultEnum DialogResult { get; set; } = ValvaNia.Entity.DialogResultEnum.Ok;

        /// <summary>
        /// 存储刀具库NODE与字典的对应关系
        /// 用于后续进行数据同步操作
        /// </summary>
        public Dictionary<NXOpen.BlockStyler.Node, GalnoZo.CAM.ToolLibrary> ToolLibraryDict { get; set; }

        /// <summary>
        /// 存储刀具NODE与字典的对应关系
        /// 用于后续进行数据同步操作
        /// </summary>
        public Dictionary<NXOpen.BlockStyler.Node, GalnoZo.CAM.Tool> ToolDic { get; set; }

        /// <summary>
        /// 刀具库数据  
        /// </summary>
        public ToolLibraryData Data { get; set; }

        /// <summary>
        /// Tree Manager
        /// </summary>
        public ValvaNia.Base.TreeManager<GalnoZo.CAM.ToolLibrary> treeManagerLibrary;

        /// <summary>
        /// Tree Manager
        /// </summary>
        public ValvaNia.Base.TreeManager<GalnoZo.CAM.Tool> treeManagerTools;

        #region 初始化

        /// <summary>
        /// constructor
        /// </summary>
        public ToolLibraryDialog()
        {
            // Data starts empty and is filled by LoadData in dialogShown_cb; InitTreeV3 binds
            // Data.ToolLibraries only after that load.
            Data = new ToolLibraryData();

            //是否预览刀具
            isViewTool = false;

            //上次预览刀具数据记录
            lastTool = default(GalnoZo.CAM.Tool);

            //上次预览的刀柄数据记录
            lastHolder = default(GalnoZo.CAM.Holder);

            // ToolDic starts empty; the rows shown in both trees come from the TreeManager data
            // sources set in InitTreeV3 and Tree_LibrarySelect.
            ToolDic = new Dictionary<NXOpen.BlockStyler.Node, GalnoZo.CAM.Tool>();

            // Holder data is loaded once here and kept for the life of the dialog; UpdataPreview
            // looks holders up in it by name, while Create_Tool loads its own fresh copy for each
            // run.
            holderLibraryData = new HolderLibraryData();
            holderLibraryData.LoadData();

        }

        /// <summary>
        /// dialog apply event
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            try
            {
                // Both managers are null-checked because InitTreeV3 creates them only when the
                // dialog is shown, and its try block can stop before both exist.
                treeManagerLibrary?.SaveColumnLayout(true);
                treeManagerTools?.SaveColumnLayout(true);

                // Library and tool edits made by the handlers live in Data's lists until this
                // call; if any step throws, the later steps are skipped and the exception text is
                // shown.
                Data.SaveLibrary();
                toolPreview.ClearPreview();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Save_column_width, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Dialog Cancel
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            // Cancel also saves the column layouts, so widths changed during the session are kept
            // even when the dialog is cancelled.
            treeManagerLibrary?.SaveColumnLayout(true);
            treeManagerTools?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// init dialog
        /// </summary>
        public override void dialogShown_cb()
        {
            // DialogResult is reset each time the dialog appears, so a ColumnSetting result from
            // an earlier showing is not reported again.
            DialogResult = DialogResultEnum.Ok;
            togglePreview.Value = isViewTool;

            // Order matters: LoadData must fill Data.ToolLibraries before InitTreeV3 binds that
            // list as the library tree's data source.
            Data.LoadData();

            InitTreeV3();

        }

        /// <summary>
        /// 初始化刀具库树控件
        /// </summary>
        private void InitTreeV3()
        {
            // Builds the library tree from Data.ToolLibraries and an empty tools tree, then
            // selects the first library so that Tree_LibrarySelect can fill the tools side.
            try
            {
                //刀具库列表
                treeManagerLibrary = new ValvaNia.Base.TreeManager<GalnoZo.CAM.ToolLibrary>(tree_controlLibrary, customizeLibraryKey);
                treeManagerLibrary.DisplayIcon = "MT_Tool_Library";
                treeManagerLibrary.DataSource = Data.ToolLibraries;
                treeManagerLibrary.RefreshNode(true, 0);

                //刀具库下刀具列表
                treeManagerTools = new ValvaNia.Base.TreeManager<GalnoZo.CAM.Tool>(tree_controlTools, customizeToolKey);
                // Tool rows take their icon from each tool's IconName field, whereas every library
                // row uses the single fixed icon set above.
                treeManagerTools.ImageField = "IconName";
                // An empty list rather than null keeps the tools tree bound to something until a
                // library is selected and Tree_LibrarySelect swaps in that library's Tools list.
                treeManagerTools.DataSource = new List<Tool>();

                // RootNode is null when there are no libraries; nothing is then selected, and the
                // tools tree stays empty.
                if (tree_controlLibrary.RootNode != null)
                {
                    tree_controlLibrary.SelectNode(tree_controlLibrary.RootNode, true, true);
                }

            }
            catch (System.Exception ex)
            {
                // A failure here can leave one or both managers null, which apply_cb and Cancel_cb
                // allow for when saving layouts.
                theUI.NXMessageBox.Show(ToolLibraryRes.Init_Dialog, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 菜单创建
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        public void OnMenuCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            // The menu is rebuilt on every right-click, so the Rename item's enabled state matches
            // the current tool selection. The indices passed to SetItemIcon and SetItemDisable are
            // positions in the order items were added: 0 is ColumnSetting and 1 is Rename.
            var menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);
            menu.AddMenuItem(Convert.ToInt32(MenuID.Rename), BaseRes.Rename);

            menu.SetItemIcon(0, "Mt_Parameter");
            menu.SetItemIcon(1, "Mt_Edit_A");

            // Rename is disabled when no tool is current, because the inline edit ends in
            // Tree_OnEndLabelEdit, which works on treeManagerTools.CurrentDataRow.
            menu.SetItemDisable(1, treeManagerTools.CurrentDataRow == null);

            tree.SetMenu(menu);
        }

        /// <summary>
        /// 菜单响应
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="menuItemID"></param>
        public void OnMenuSelectionCallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int menuItemID)
        {
            // Menu item ids were created from MenuID values in OnMenuCallback, so the cast maps
            // them straight back; any other id falls to the default branch and does nothing.
            MenuID menuType = (MenuID)menuItemID;
            switch (menuType)
            {
                case MenuID.ColumnSetting:
                    // Setting DialogResult before PerformCancel lets the code that showed this
                    // dialog tell a column-setting request apart from an ordinary close.
                    DialogResult = DialogResultEnum.ColumnSetting;
                    theDialog.PerformCancel();

                    break;
                case MenuID.Rename:
                    // Focus moves to the tools tree first so that the simulated F2 key press
                    // reaches it and starts the inline label edit, which Tree_OnBeginLabelEdit
                    // limits to the first column.
                    tree.Focus();
                    WindowsAPI.SimulateF2KeyPress();
                    break;
                default:
                    break;
            }

        }

        #endregion

        #region button Events

        /// <summary>
        /// Dispatches every button and toggle press by comparing block references. One try block
        /// covers all branches, so an exception in any of them is shown with the Block_Styler title
        /// and the callback still returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonNew)
                {
                    // When NewLibrary returns null the tree is left unchanged; otherwise the new
                    // library gets a node, which is selected at once.
                    GalnoZo.CAM.ToolLibrary tl = Data.NewLibrary();
                    if (tl != null)
                    {
                        //新建刀具库
                        var node = treeManagerLibrary.CreateNode(null, null, tl);
                        tree_controlLibrary.SelectNode(node, true, true);
                    }
                }
                else if (block == buttonDelete)
                {
                    if (treeManagerLibrary.CurrentNode != null)
                    {
                        // The neighbours are read before deletion because the current node is gone
                        // afterwards; they decide which library is selected next. Example:
                        // deleting B from A, B, C selects C; deleting C from A, C then selects A;
                        // deleting the only library leaves nothing selected.
                        var Next = treeManagerLibrary.CurrentNode.NextNode;
                        var Previous = treeManagerLibrary.CurrentNode.PreviousNode;

                        //获取当前选择的刀具库
                        var currentLibrary = treeManagerLibrary.CurrentDataRow;
                        if (NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Confirm_Delete, NXMessageBox.DialogType.Question, string.Format(ToolLibraryRes.Confirm_Delete_Library, currentLibrary.Name)) == (int)DialogResponse.Yes)
                        {

                            //删除刀具库
                            Data.ToolLibraries.Remove(currentLibrary);
                            // The row is found and deleted by its data object right after that
                            // object leaves Data.ToolLibraries, which keeps the list and the tree
                            // rows in step.
                            treeManagerLibrary.DeleteNodeByData(currentLibrary);
                            
                            //优化体验，删除一个刀具库后，自动选择下一个刀具库
                            if (Next != null)
                            {
                                tree_controlLibrary.SelectNode(Next, true, true);
                            }
                            else
                            {
                                if (Previous != null)
                                {
                                    tree_controlLibrary.SelectNode(Previous, true, true);
                                }
                            }
                        }
                    }
                }
                else if (block == buttonCopy)
                {
                    if (treeManagerLibrary.CurrentDataRow != null)
                    {
                        GalnoZo.CAM.ToolLibrary currentLibrary = treeManagerLibrary.CurrentDataRow;

                        //复制一个刀具库
                        string copyLibraryName = currentLibrary.Name + "_Copy";
                        // The name gets a _Copy suffix and then passes through
                        // Data.GetToolLibraryName before use; for a library named Face the
                        // starting name is Face_Copy.
                        copyLibraryName = Data.GetToolLibraryName(copyLibraryName);

                        // The copy gets a new Guid so it does not share the identifier of the
                        // library it came from, and it is added to Data before its tree node is
                        // created.
                        var copyLibrary = CloneTool.ToClone(currentLibrary);
                        copyLibrary.Name = copyLibraryName;
                        copyLibrary.Guid = Guid.NewGuid().ToString();
                        Data.ToolLibraries.Add(copyLibrary);

                        var node = treeManagerLibrary.CreateNode(null, treeManagerLibrary.CurrentNode, copyLibrary);
                        tree_controlLibrary.SelectNode(node, true, true);
                    }
                }
                else if (block == buttonRename)
                {
                    Rename_Library();
                }
                else if (block == buttonImport)
                {
                    // This button hands ExportExcel the libraries of all selected rows, or an
                    // empty list when no row is selected.
                    ToolLibraryImportExport toolLibraryImportExport = new ToolLibraryImportExport(Data);

                    List<ToolLibrary> toolLibraryList = new List<ToolLibrary>(); ;
                    // A null result and an empty array both count as no selection; ExportExcel
                    // then receives the empty list and the handler returns early.
                    if (tree_controlLibrary.GetSelectedNodes() == null || tree_controlLibrary.GetSelectedNodes().Length < 1)
                    {
                        toolLibraryImportExport.ExportExcel(toolLibraryList);
                        return 0;
                    }

                    foreach (var node in tree_controlLibrary.GetSelectedNodes())
                    {
                        toolLibraryList.Add(treeManagerLibrary.GetValue(node));
                    }

                    toolLibraryImportExport.ExportExcel(toolLibraryList);

                }
                else if (block == buttonExport)
                {
                    ToolLibraryImportExport toolLibraryImportExport = new ToolLibraryImportExport(Data);

                    // This button reads libraries through InputExcel. A null or empty result
                    // leaves Data unchanged; otherwise the libraries are appended to
                    // Data.ToolLibraries and the library tree is refreshed from that list.
                    var res = toolLibraryImportExport.InputExcel();

                    if (res != null && res.Count > 0)
                    {
                        Data.ToolLibraries.AddRange(res);
                        treeManagerLibrary.RefreshNode(true, 0);
                    }
                }
                else if (block == togglePreview)
                {
                    //预览刀具
                    isViewTool = togglePreview.Value;
                    // isViewTool keeps the toggle state so that dialogShown_cb restores it on
                    // later showings; UpdataPreview itself reads the toggle value directly.
                    UpdataPreview();
                }
                else if (block == buttonAddTool)
                {
                    AddTool();
                }
                else if (block == buttonModifyTool)
                {
                    Modify_Tool();
                }
                else if (block == buttonCopyTool)
                {
                    Copy_Tool();
                }
                else if (block == buttonDeleteTool)
                {
                    Delete_Tool();
                }
                else if (block == buttonImportFromNx)
                {
                }
                else if (block == buttonCreateToNx)
                {
                    Create_Tool();

                    //切换导航器视图以刷新显示
                    UFSession theUFSession = UFSession.GetUFSession();
                    // The current navigator mode is read before the switch so that the user's view
                    // can be restored after the Method view has been shown and refreshed.
                    UFUiOnt.TreeMode treeMode;
                    theUFSession.UiOnt.AskView(out treeMode);
                    theUFSession.UiOnt.SwitchView(UFUiOnt.TreeMode.Method);
                    theUFSession.UiOnt.Refresh();
                    theUFSession.UiOnt.SwitchView(treeMode);
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// 重命名刀具库
        /// </summary>
        private void Rename_Library()
        {
            // Renames the current library through a text prompt that starts with its current name;
            // an empty answer or the unchanged name does nothing.
            if (treeManagerLibrary.CurrentDataRow != null)
            {
                //获取当前选择的刀具库
                var library = treeManagerLibrary.CurrentDataRow;

                //把名字的修改交给nx自带的输入框
                string newlibraryName = InputStringDialog.GetString(ToolLibraryRes.Input_New_Library_Name_Rename, library.Name);

                if (!string.IsNullOrEmpty(newlibraryName) && newlibraryName != library.Name)
                {
                    // The duplicate check ignores case and includes the library being renamed, so
                    // changing only the letter case, for example Rough to ROUGH, is reported as an
                    // existing name and refused.
                    bool alreadyExist = Data.ToolLibraries.Any(d => d.Name.Equals(newlibraryName, StringComparison.OrdinalIgnoreCase));
                    if (alreadyExist)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Rename_Library, NXMessageBox.DialogType.Warning, $"刀具库名称'{newlibraryName}'已存在");
                        return;
                    }

                    // Only Name changes and the Guid stays; UpdateNode then redraws the row that
                    // holds this same object.
                    library.Name = newlibraryName;
                    treeManagerLibrary.UpdateNode(library);
                }
            }
        }

        /// <summary>
        /// 刷新当前部件的显示
        /// </summary>
        private void RefreshDisplay()
        {
            Session theSession = Session.GetSession();
            BasePart workPart = theSession.Parts.Work;

            // Without a work part there are no views to update, so the method returns before
            // touching the display.
            if (workPart == null)
            { return; }

            try
            {
                UFSession theUFSession = UFSession.GetUFSession();
                // The whole display is refreshed first, then each view of the work part is
                // updated, skipping null entries. Only NXException is caught here, so other
                // exceptions reach the caller.
                theUFSession.Disp.Refresh();

                foreach (View v in workPart.Views)
                {
                    if (v == null)
                    {
                        continue;
                    }

                    v.UpdateDisplay();
                }
            }
            catch (NXException ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Refresh_failed, NXMessageBox.DialogType.Error, ex.Message);
            }
        }

        #endregion

        #region 刀具编辑

        /// <summary>
        /// 刀具添加
        /// </summary>
        private void AddTool()
        {
            try
            {
                // A library must be current because the new tool is added to its Tools list and
                // numbered from its count.
                if (treeManagerLibrary.CurrentDataRow == null)
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Add_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Select_Library_First);
                    return;
                }

                // Mill is only the suggested name; blank or whitespace-only input ends the method
                // without creating anything.
                var inputName = InputStringDialog.GetString(ToolLibraryRes.Input_New_Tool_Name, "Mill");
                
                if (string.IsNullOrWhiteSpace(inputName))
                {
                    return;
                }

                var library = treeManagerLibrary.CurrentDataRow;

                // Names are compared ignoring case, so mill is refused when Mill already exists in
                // this library; tools in other libraries are not checked.
                bool alreadyExist = library.Tools.Any(d => d.ToolName.Equals(inputName, StringComparison.OrdinalIgnoreCase));
                if (alreadyExist)
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Add_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_tool_name_already_exists);
                    return;
                }

                var dialog = new CreateToolDialog();

                // Defaults describe a flat mill ready for editing. ToolNumber and AdjustRegister
                // both take the tool count plus one, so a library holding 4 tools proposes 5 for
                // each.
                Tool tool = new Tool()
                {
                    ToolName = inputName,
                    ToolType = ToolTypeEnum.MILL,
                    ToolNumber = library.Tools.Count + 1,
                    AdjustRegister = library.Tools.Count + 1,
                    Diameter = 30,
                    Length = 75,
                    FluteLength = 50,
                    Flutes = 2,
                    ShankDiameter = 45,
                    ShankLength = 75,
                    ShankTaperLength = 18.75,
                    Guid = Guid.NewGuid().ToString()
                };

                // The dialog works on this Tool, and its type is fixed to MILL for creation;
                // dialog.tool is read again after Ok, so whatever object the dialog leaves there
                // is what gets stored.
                dialog.tool = tool;
                dialog.ToolType = GalnoZo.CAM.ToolTypeEnum.MILL;
                var response = dialog.Show(BlockDialog.DialogMode.Create);

                // Only Ok stores the tool and creates its row; any other response discards it and
                // leaves the library and the tree unchanged.
                if (response == NXOpen.Selection.Response.Ok)
                {
                    library.Tools.Add(dialog.tool);
                    var node = treeManagerTools.CreateNode(null, null, dialog.tool);
                    tree_controlTools.SelectNode(node, true, true);
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Add_New_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 刀具修改
        /// </summary>
        private void Modify_Tool()
        {
            try
            {
                if (treeManagerTools.CurrentDataRow != null)
                {
                    // The dialog edits a clone, so a cancelled dialog leaves the stored tool
                    // unchanged; the dialog's type is taken from the tool rather than a fixed
                    // default.
                    GalnoZo.CAM.Tool currentTool = treeManagerTools.CurrentDataRow;

                    var dialog = new CreateToolDialog();
                    var _tool = CloneTool.ToClone(currentTool);

                    dialog.tool = _tool;
                    dialog.ToolType = _tool.ToolType;

                    var response = dialog.Show(BlockDialog.DialogMode.Edit);

                    if (response == NXOpen.Selection.Response.Ok)
                    {
                        // On Ok the edited values are written back into currentTool through
                        // ReflectionTool.Clone. The row is then redrawn, and UpdataPreview
                        // compares the tool against its last snapshot, rebuilding the preview if
                        // any compared field changed.
                        ReflectionTool.Clone(_tool, ref currentTool);
                        treeManagerTools.UpdateNode(currentTool);
                        UpdataPreview();
                    }

                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Modify_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 复制刀具
        /// </summary>
        private void Copy_Tool()
        {
            try
            {
                if (treeManagerTools.CurrentDataRow != null)
                {
                    // The copy goes into the current library, and the source tool's node, found by
                    // GetNode, is passed to CreateNode with it.
                    var library = treeManagerLibrary.CurrentDataRow;
                    var tool = treeManagerTools.CurrentDataRow;

                    // The starting name is the source name plus _Copy0, so D10 becomes D10_Copy0,
                    // before Data.GetToolName processes it against this library.
                    string copyToolName = tool.ToolName + "_Copy0";
                    copyToolName = Data.GetToolName(library, copyToolName);

                    var copyTool = CloneTool.ToClone(tool);

                    copyTool.ToolName = copyToolName;
                    // A fresh Guid keeps the copy distinct from its source; this matters to
                    // AreToolsEqual, which checks Guid first.
                    copyTool.Guid = Guid.NewGuid().ToString();

                    library.Tools.Add(copyTool);

                    var currentNode = treeManagerTools.GetNode(tool);
                    var node = treeManagerTools.CreateNode(null, currentNode, copyTool);
                    tree_controlTools.SelectNode(node, true, true);
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Copy_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 刀具删除
        /// </summary>
        private void Delete_Tool()
        {
            try
            {
                if (treeManagerTools.CurrentNode != null)
                {
                    // As in library deletion, the neighbours are captured before the row is
                    // deleted and choose the next selection: the next row first, then the previous
                    // one, otherwise none.
                    var Next = treeManagerTools.CurrentNode.NextNode;
                    var Previous = treeManagerTools.CurrentNode.PreviousNode;
                    var tool = treeManagerTools.CurrentDataRow;

                    if (NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Confirm_Delete, NXMessageBox.DialogType.Question,
                        string.Format(ToolLibraryRes.Confirm_Delete_Tool, tool.ToolName)) == (int)DialogResponse.Yes)
                    {
                        var library = treeManagerLibrary.CurrentDataRow;
                        // The list removal uses Data.CurrentTool, which Tree_ToolSelect sets from
                        // the selected row, while the tree deletion below uses CurrentDataRow.
                        library.Tools.Remove(this.Data.CurrentTool);

                        treeManagerTools.DeleteNodeByData(tool);
                        if (Next != null)
                        {
                            tree_controlTools.SelectNode(Next, true, true);
                        }
                        else
                        {
                            if (Previous != null)
                            {
                                tree_controlTools.SelectNode(Previous, true, true);
                            }
                        }

                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Delete_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #endregion

        #region 刀具导入
        /// <summary>
        /// 创建刀具
        /// </summary>
        private void Create_Tool()
        {
            // Builds NX tools from the tools tree: every selected row, or the current row when
            // nothing is selected. Each tool is created by a creator chosen from its ToolType.
            try
            {
                //获取选中的刀具
                var tl = new List<Tool>();
                var selectedNodes = tree_controlTools.GetSelectedNodes();

                if (selectedNodes != null && selectedNodes.Length != 0)
                {
                    foreach (var node in selectedNodes)
                    {
                        var tool = this.treeManagerTools.GetValue(node);
                        if (tool != null)
                        {
                            tl.Add(tool);
                        }
                    }
                }
                else if (treeManagerTools.CurrentNode != null)
                {
                    var currentTool = treeManagerTools.CurrentDataRow;
                    if (currentTool != null)
                    {
                        tl.Add(currentTool);
                    }
                }

                // When no tool was gathered the user is warned and nothing is created.
                if (tl.Count == 0)
                {
                    theUI.NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Warning, "请先选择需要创建的刀具");
                    return;
                }

                //获取刀柄数据
                List<Holder> holderList = new List<Holder>();
                // A fresh HolderLibraryData is loaded for each run. If loading throws, the error
                // is swallowed and holderList stays empty, so every tool is created with a null
                // holder.
                try
                {
                    HolderLibraryData holderLibraryData2 = new HolderLibraryData();
                    holderLibraryData2.LoadData();
                    holderList = holderLibraryData2.Holders;
                }
                catch (Exception)
                {
                }

                //在NX中创建刀具
                int successCount = 0, failCount = 0;
                StringBuilder details = new StringBuilder();

                foreach (var tool in tl)
                {
                    try
                    {
                        Holder holder = null;
                        // A holder is looked up only when holders loaded and the tool names one;
                        // the match ignores case and gives null when no holder has that name.
                        if (holderList.Any() && !string.IsNullOrEmpty(tool.HolderName))
                        {
                            holder = holderList.FirstOrDefault(h => h.HolderName.Equals(tool.HolderName, StringComparison.OrdinalIgnoreCase));
                        }

                        // Eight tool types have creators; any other ToolType throws
                        // NotSupportedException, which the per-tool catch below counts as a
                        // failure.
                        switch (tool.ToolType)
                        {
                            case ToolTypeEnum.MILL:
                                CreateMillTool(tool, holder);
                                break;
                            case ToolTypeEnum.CHAMFER_MILL:
                                CreateChamferMill(tool, holder);
                                break;
                            case ToolTypeEnum.BALL_MILL:
                                CreateBallMill(tool, holder);
                                break;
                            case ToolTypeEnum.SPHERICAL_MILL:
                                CreateSphericalMill(tool, holder);
                                break;
                            case ToolTypeEnum.T_CUTTER:
                                CreateTcutter(tool, holder);
                                break;
                            case ToolTypeEnum.SPOTFACING:
                                CreateSpotDrill(tool, holder);
                                break;
                            case ToolTypeEnum.DRILL:
                                CreateStdDrill(tool, holder);
                                break;
                            case ToolTypeEnum.REAMER:
                                CreateReamer(tool, holder);
                                break;
                            default:
                                throw new NotSupportedException($"不支持的刀具类型: {tool.ToolType}");
                        }

                        successCount++;
                    }
                    catch (Exception ex)
                    {
                        // Each tool has its own try block, so one failure does not stop the rest,
                        // and the details collect one line per failed tool.
                        failCount++;
                        details.AppendLine($"刀具 {tool.ToolName} 创建失败: {ex.Message}");
                    }
                }

                //显示操作结果
                string message = $"创建完成 - 成功: {successCount}, 失败: {failCount}";
                // The summary always shows both counts, and failure details are appended only when
                // something failed. Example: three tools where one has an unsupported type give 2
                // successes, 1 failure and one detail line.
                if (failCount > 0)
                {
                    message += $"\n失败详情:\n{details}";
                }

                theUI.NXMessageBox.Show(ToolLibraryRes.Create_Tool,
                    NXMessageBox.DialogType.Information, message);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Error, "创建失败: " + ex.Message);
            }
        }
        #endregion

        #region 库和刀选择事件

        /// <summary>
        /// 当前选择库
        /// </summary>
        private void Tree_LibrarySelect(Tree tree, Node node, int columnID, bool state)
        {
            try
            {
                // On deselection the tool side is disabled and emptied, and Data.CurrentTool is
                // cleared before UpdataPreview so that the preview is hidden.
                if (!state)
                {
                    ChangeLibrarySelectedState(false);
                    treeManagerLibrary.CurrentNode = null;
                    //清空预览
                    Data.CurrentTool = null;
                    UpdataPreview();
                    return;
                }

                // CurrentNode is set before CurrentDataRow is read, because this dialog takes the
                // current library's data from CurrentDataRow.
                treeManagerLibrary.CurrentNode = node;
                var library = treeManagerLibrary.CurrentDataRow;
                if (library != null)
                {
                    var tools = library.Tools;

                    // The tools tree is bound to the library's own Tools list, the same list that
                    // AddTool, Copy_Tool and Delete_Tool change.
                    treeManagerTools.DataSource = tools;
                    treeManagerTools.RefreshNode(true, 0);

                    ChangeLibrarySelectedState(true);

                    if (tree_controlTools.RootNode != null)
                    {
                        //优化:当库的node删掉时会根据的删除时下的下一个和上一个node确定选择项，不是清除选择项
                        //所以加入当前库切换时将刀具的选择项直接设置为默认项，避免元素越界预览出错，刀具库列表不加sorte项，sorte项会有BUG
                        tree_controlTools.SelectNode(tree_controlTools.RootNode, true, true);
                    }

                }

            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        /// <summary>
        /// 当前选择刀具
        /// </summary>
        private void Tree_ToolSelect(Tree tree, Node node, int columnID, bool state)
        {
            // Button state follows the select flag first. Then the current node and
            // Data.CurrentTool are set or cleared together, and UpdataPreview runs in both cases
            // so that the preview follows the selection.
            try
            {
                //设置按钮状态是否可用
                ChangeToolSelectedState(state);
                //预览
                if (state)
                {
                    treeManagerTools.CurrentNode = node;
                    // The tool is taken from the node passed in; Data.CurrentTool is the value
                    // that UpdataPreview and Delete_Tool read.
                    var tool = treeManagerTools.GetValue(node);
                    Data.CurrentTool = tool;
                }
                else
                {
                    treeManagerTools.CurrentNode = null;
                    Data.CurrentTool = null;
                }
                UpdataPreview();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 修改刀具库选中状态
        /// </summary>
        private void ChangeLibrarySelectedState(bool state)
        {
            // Library buttons follow the library selection. buttonImportFromNx is also set by
            // ChangeToolSelectedState, so its state comes from whichever of the two calls ran
            // last.
            buttonDelete.Enable = state;
            buttonCopy.Enable = state;
            buttonRename.Enable = state;
            buttonImportFromNx.Enable = state;

            if (!state)
            {
                // Deselecting a library unbinds the tools tree and refreshes it empty, so no tool
                // row stays behind without its library.
                treeManagerTools.DataSource = null;
                treeManagerTools.RefreshNode(true, 0);

            }

            // Disabling the right scrolled window disables the whole tool side at once.
            scrolledWindowRight.Enable = state;
        }

        /// <summary>
        /// 修改刀具选中状态
        /// </summary>
        private void ChangeToolSelectedState(bool state)
        {
            // The tool actions are enabled or disabled together, following the selection state
            // passed in from Tree_ToolSelect.
            buttonModifyTool.Enable = state;
            buttonCopyTool.Enable = state;
            buttonModifyTool.Enable = state;
            buttonDeleteTool.Enable = state;
            buttonImportFromNx.Enable = state;
            buttonCreateToNx.Enable = state;
        }
        #endregion

        public override void initialize_cb()
        {
            try
            {
                // Each block is found by its id and cast to its expected type; a missing id or
                // wrong type throws, the error is shown, and the fields after it stay null.
                scrolledWindowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowLeft");
                tree_controlLibrary = (Tree)theDialog.TopBlock.FindBlock("tree_controlLibrary");
                buttonNew = (Button)theDialog.TopBlock.FindBlock("buttonNew");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                buttonRename = (Button)theDialog.TopBlock.FindBlock("buttonRename");
                buttonImport = (Button)theDialog.TopBlock.FindBlock("buttonImport");
                buttonExport = (Button)theDialog.TopBlock.FindBlock("buttonExport");

                scrolledWindowRight = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindowRight");
                tree_controlTools = (Tree)theDialog.TopBlock.FindBlock("tree_controlTools");
                togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                buttonAddTool = (Button)theDialog.TopBlock.FindBlock("buttonAddTool");
                buttonModifyTool = (Button)theDialog.TopBlock.FindBlock("buttonModifyTool");
                buttonCopyTool = (Button)theDialog.TopBlock.FindBlock("buttonCopyTool");
                buttonDeleteTool = (Button)theDialog.TopBlock.FindBlock("buttonDeleteTool");
                buttonImportFromNx = (Button)theDialog.TopBlock.FindBlock("buttonImportFromNx");
                buttonCreateToNx = (Button)theDialog.TopBlock.FindBlock("buttonCreateToNx");
                //预览
                toolPreview = new ToolHolderPreview();

                //回调函数事件

                tree_controlLibrary.SetOnSelectHandler(Tree_LibrarySelect);
                // The library tree gets only select and double-click handlers; the context menu
                // and inline editing are registered on the tools tree alone, so libraries are
                // renamed through Rename_Library.
                tree_controlLibrary.SetOnDefaultActionHandler(On_LibraryDefaultAction);

                tree_controlTools.SetOnSelectHandler(Tree_ToolSelect);
                // The begin and end label-edit handlers work as a pair: the first limits editing
                // to column 0, and the second checks the new name and stores it.
                tree_controlTools.SetOnBeginLabelEditHandler(Tree_OnBeginLabelEdit);
                tree_controlTools.SetOnEndLabelEditHandler(Tree_OnEndLabelEdit);
                tree_controlTools.SetOnMenuHandler(OnMenuCallback);
                tree_controlTools.SetOnMenuSelectionHandler(OnMenuSelectionCallback);
                tree_controlTools.SetOnDefaultActionHandler(OnToolDefaultAction);
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #region 预览方法

        /// <summary>
        /// 刀具预览
        /// </summary>
        public void UpdataPreview()
        {
            //直接隐藏刀具
            if (this.Data.CurrentTool == null)
            {
                // With no current tool the preview is hidden and both snapshots are cleared, so
                // the next tool previewed is always rebuilt rather than just shown again.
                toolPreview.HidePreview();
                lastTool = null;
                lastHolder = null;
                return;
            }

            // The holder is matched by exact, case-sensitive name, unlike the case-insensitive
            // match in Create_Tool; h is null when no holder matches and is passed to Preview as
            // it is.
            var h = holderLibraryData.Holders.FirstOrDefault(holder => holder.HolderName == this.Data.CurrentTool.HolderName);

            if (this.togglePreview.Value)
            {
                // The preview is rebuilt only when the tool or holder differs from the last one
                // previewed; otherwise the existing preview is just shown again. Example:
                // reselecting an unchanged tool calls ShowPreview, while changing its Diameter
                // from 10 to 12 forces Preview.
                bool needPreview = !AreToolsEqual(this.Data.CurrentTool, lastTool)
                              || !AreHolderEqual(h, lastHolder);

                if (needPreview)
                {
                    //刷新预览
                    toolPreview.Preview(h, this.Data.CurrentTool);
                    // lastTool holds a snapshot from CloneTool.ToClone rather than the stored tool
                    // itself, because Modify_Tool writes its edits into the stored tool and a
                    // shared reference would always compare equal.
                    lastTool = CloneTool.ToClone(this.Data.CurrentTool);
                    lastHolder = h;
                }
                else
                {
                    //显示预览
                    toolPreview.ShowPreview();
                }
            }
            else
            {
                //关闭预览
                toolPreview.HidePreview();
                // Clearing the snapshots while the toggle is off means that switching it back on
                // always rebuilds the preview.
                lastTool = null;
                lastHolder = null;
            }
        }

        /// <summary>
        /// 比较两个刀具对象是否相同
        /// </summary>
        private bool AreToolsEqual(GalnoZo.CAM.Tool a, GalnoZo.CAM.Tool b)
        {
            //优化：增加空值判断的早期返回，提高可读性
            if (a == null && b == null)
            {
                return true;
            }
            // One null and one non-null value count as different; in UpdataPreview this is the
            // case right after the snapshots were cleared.
            if (a == null || b == null)
            {
                return false;
            }

            // Fields are compared with ==, so numeric values must match exactly. Identity fields
            // form one group and geometry fields the other, and both groups must match.
            bool a1 = a.Guid == b.Guid &&
                    a.ToolName == b.ToolName &&
                    a.ToolNumber == b.ToolNumber &&
                    a.ToolType == b.ToolType;
            bool a2 = a.Diameter == b.Diameter &&
                    a.Length == b.Length &&
                    a.FluteLength == b.FluteLength &&
                    a.LowerRadius == b.LowerRadius &&
                    a.UpRadius == b.UpRadius &&
                    a.TipAngle == b.TipAngle &&
                    a.TaperAngle == b.TaperAngle &&
                    a.ChamferLength == b.ChamferLength &&
                    a.ChamferAngle == b.ChamferAngle &&
                    a.NeckDiameter == b.NeckDiameter &&
                    a.PointAngle == b.PointAngle &&
                    a.PointLength == b.PointLength &&
                    a.CornerRadius == b.CornerRadius &&
                    a.TaperDiameterDistance == b.TaperDiameterDistance &&
                    a.TipDiameter == b.TipDiameter &&
                    a.TipLength == b.TipLength &&
                    a.ShankDiameter == b.ShankDiameter &&
                    a.ShankLength == b.ShankLength &&
                    a.ShankTaperLength == b.ShankTaperLength &&
                    a.DefineShank == b.DefineShank &&
                    a.Offset == b.Offset;

            return a1 && a2;
        }

        /// <summary>
        /// 比较两个刀柄对象是否相同
        /// </summary>
        private bool AreHolderEqual(Holder a, Holder b)
        {
            //优化：增加空值判断的早期返回，提高可读性
            if (a == null && b == null)
            {
                return true;
            }
            if (a == null || b == null)
            {
                return false;
            }

            // Holders count as equal when their names and section counts match; the sections
            // themselves are not compared, so two holders with the same name and, for example, 3
            // sections each do not trigger a rebuild.
            return a.HolderName == b.HolderName && a.HolderSections.Count == b.HolderSections.Count;
        }

        /// <summary>
        /// 双击打开修改
        /// </summary>
        private void OnToolDefaultAction(Tree tree, Node node, int columnID)
        {
            // Double-clicking a tool row opens the edit dialog for the current tool; the node
            // argument is only checked for null.
            if (node != null)
            {
                Modify_Tool();
            }

        }

        /// <summary>
        /// 库双击的动作
        /// </summary>
        private void On_LibraryDefaultAction(Tree tree, Node node, int columnID)
        {
            // Double-clicking a library row opens the rename prompt for the current library.
            if (node != null)
            {
                Rename_Library();
            }
        }
        #endregion

        #region 重命名

        /// <summary>
        /// 开始名称编辑回调
        /// 获取重命名类型并判断是否可以编辑
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <returns></returns>
        public NXOpen.BlockStyler.Tree.BeginLabelEditState Tree_OnBeginLabelEdit(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID)
        {
            // Only column 0 can be edited inline, and it goes through the end-edit check below.
            if (columnID != 0)
            {
                //只允许编辑第一列
                return Tree.BeginLabelEditState.Disallow;
            }

            // Column 0 carries the label that Tree_OnEndLabelEdit writes back to ToolName.
            return Tree.BeginLabelEditState.Allow;

        }

        /// <summary>
        /// 编辑名称结束后回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="label"></param>
        /// <returns></returns>

        public NXOpen.BlockStyler.Tree.EndLabelEditState Tree_OnEndLabelEdit(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, string label)
        {
            // The edited tool and its library come from the current rows rather than the node
            // argument; RejectText keeps the old label in the tree.
            var library = treeManagerLibrary.CurrentDataRow;
            var tool = treeManagerTools.CurrentDataRow;

            // An unchanged name is rejected, which leaves the label as it was and skips the
            // duplicate check.
            if (tool.ToolName == label)
            {
                return Tree.EndLabelEditState.RejectText;
            }

            // The check ignores case and covers only this library; it also sees the tool being
            // renamed, so a case-only change such as T1 to t1 is refused as existing.
            bool alreadyExist = library.Tools.Any(d => d.ToolName.Equals(label, StringComparison.OrdinalIgnoreCase));
            if (alreadyExist)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Add_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_tool_name_already_exists);
                return Tree.EndLabelEditState.RejectText;
            }

            // Only ToolName changes; AcceptText lets the tree keep the typed label, so no
            // UpdateNode call is needed.
            tool.ToolName = label;
            return Tree.EndLabelEditState.AcceptText;
        }
        #endregion

        protected override byte[] DlxResource
        {
            get
            {
                // Supplies the embedded dialog layout; the block ids in it must match those looked
                // up in initialize_cb.
                return PelvaLio.Properties.Resources.ToolLibraryDialog;
            }
        }

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                // Supplies the resource manager that holds the dialog's label texts.
                return ToolLibraryRes.ResourceManager;
            }
        }
    }
}
