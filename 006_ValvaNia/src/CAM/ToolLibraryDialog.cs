/*
 * Backs a two-pane dialog for managing tool libraries: the left tree lists the libraries in
 * Data.ToolLibraries, and the right tree lists the Tools of whichever library is selected.
 * initialize_cb looks up the blocks and registers the tree handlers, then dialogShown_cb loads
 * data and builds the two TreeManager instances. From then on, selection callbacks keep
 * treeManagerLibrary.CurrentNode, treeManagerTools.CurrentNode and Data.CurrentTool in step, and
 * the button enable state and the tool/holder preview are driven from them. The buttons edit these
 * in-memory collections or move tools between the library and the open NX part, and apply_cb
 * writes the libraries and column layouts back.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.CAM;
using ValvaNia.Entity;
using ValvaNia.PublicDialog;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
#region lable
using Labels = ValvaNia.CAM.ToolLibraryRes;
using UFSession = NXOpen.UF.UFSession;
using Tool = GalnoZo.CAM.Tool;
using NxTool = NXOpen.CAM.Tool;
#endregion

namespace ValvaNia.CAM
{
    /// <summary>
    /// Dialog subclass whose layout and label text come from the two resource overrides below. It
    /// keeps the in-memory library data and the holder data, and the select handlers keep the
    /// current library and current tool consistent across both trees.
    /// </summary>
    public class ToolLibraryDialog : DialogBase
    {
        #region ini

        /// <summary>
        /// DialogBase builds the dialog from these layout bytes, and resolves label text through
        /// the resource manager on the next line.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ToolLibraryDialog;
        protected override ResourceManager DlxLableResource => Labels.ResourceManager;

        #endregion

        #region Ctor

        /// <summary>
        /// Set to Ok each time the dialog is shown. It becomes ColumnSetting only when that
        /// context-menu item is chosen, and then the dialog is closed by cancel so the caller can
        /// tell the two outcomes apart.
        /// </summary>
        public DialogResultEnum DialogResult { get; set; }
        public Dictionary<Node, ToolLibrary> ToolLibraryDict { get; set; }
        public Dictionary<Node, Tool> ToolDic { get; set; }

        /// <summary>
        /// Holds the library list, the tool currently chosen for preview (CurrentTool), and the
        /// load and save logic used by dialogShown_cb and apply_cb.
        /// </summary>
        public ToolLibraryData Data { get; set; } = new();
        /// <summary>
        /// Keys handed to the TreeManager constructors to identify each tree's customizable column
        /// layout. They are used only as identifiers.
        /// </summary>
        public const string customizeToolKey = "b140a222-230a-4d62-ba10-97ff9c44e1e6";  // 工具列表表格定制化 GUID
        public const string customizeLibraryKey = "4922f11a-d46d-4e97-b98b-653dca70806b";  // 刀具库表格定制化 GUID
        /// <summary>
        /// Created in InitDialog, so they are null until the dialog has been shown. This is why
        /// apply_cb and Cancel_cb reach them through null-conditional calls.
        /// </summary>
        public TreeManager<ToolLibrary> treeManagerLibrary;   // 刀具库列表管理器
        public TreeManager<Tool> treeManagerTools;                         // 工具列表管理器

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
        private ToolHolderPreview toolHolderPreview;
        /// <summary>
        /// Loaded once in the constructor and read by UpdataPreview to find the holder for the
        /// current tool. CreateSelectedToolInNX loads its own separate copy instead of using this
        /// one.
        /// </summary>
        private readonly HolderLibraryData _holderData;

        /// <summary>
        /// Loads holder data before the dialog is displayed, so that the first preview can resolve
        /// holders without another load.
        /// </summary>
        public ToolLibraryDialog()
        {
            ToolDic = new Dictionary<Node, Tool>();
            _holderData = new HolderLibraryData();
            _holderData.LoadData(); // 提前加载刀柄数据
        }

        #endregion

        #region 方法

        /// <summary>
        /// 应用回调
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Saves both column layouts, writes the libraries through Data.SaveLibrary and clears
            // the preview. Any exception is reported in a message box, and the method returns 0
            // whether or not the save worked.
            try
            {
                treeManagerLibrary?.SaveColumnLayout(true);
                treeManagerTools?.SaveColumnLayout(true);
                Data.SaveLibrary();
                toolHolderPreview.ClearPreview();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Save_column_width, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Keeps column widths changed by the user even when the dialog is dismissed without
        /// applying. The library data itself is not saved on this path.
        /// </summary>
        public override int Cancel_cb()
        {
            treeManagerLibrary?.SaveColumnLayout(true);
            treeManagerTools?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// Runs after initialize_cb has found the blocks. It restores the preview toggle from
        /// _IsPreview, which lives on this instance, then loads the library data before InitDialog
        /// binds it to the trees.
        /// </summary>
        public override void dialogShown_cb()
        {
            DialogResult = DialogResultEnum.Ok;
            togglePreview.Value = _IsPreview;
            Data.LoadData();
            InitDialog();
        }

        /// <summary>
        /// 初始化对话框
        /// </summary>
        /// <returns></returns>
        private void InitDialog()
        {
            // Binds the library tree to Data.ToolLibraries. It starts the tool tree with an empty
            // source, because the tool list is filled only when a library gets selected.
            try
            {
                // 初始化刀具库管理器
                treeManagerLibrary = new TreeManager<ToolLibrary>(tree_controlLibrary, customizeLibraryKey);
                treeManagerLibrary.DisplayIcon = "MT_Tool_Library";
                treeManagerLibrary.DataSource = Data.ToolLibraries;
                treeManagerLibrary.RefreshNode(true);
                // 初始化刀具管理器，传递定制化表格 GUID
                treeManagerTools = new TreeManager<Tool>(tree_controlTools, customizeToolKey);
                // The tool rows take their icon from each Tool's IconName property, while every
                // library row uses the one fixed icon set just above.
                treeManagerTools.ImageField = "IconName";
                treeManagerTools.DataSource = []; // 初始时无刀具
                // 默认选中第一个刀具库
                if (tree_controlLibrary.RootNode != null)
                {
                    // Selecting the root library fires OnLibrarySelectCallback, which binds that
                    // library's tools to the right tree and then selects the first tool. If there
                    // are no libraries, nothing is selected and the tool list stays empty.
                    tree_controlLibrary.SelectNode(tree_controlLibrary.RootNode, true, true);
                }
            }
            catch (Exception ex)
            {
                // 出错后的处理
                theUI.NXMessageBox.Show(Labels.Init_Dialog, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 显示右键菜单
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            // Rebuilds the tool tree's context menu each time it opens. Items are indexed by the
            // order they were added, so index 0 is ColumnSetting and index 1 is Rename.
            TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);
            menu.AddMenuItem(Convert.ToInt32(MenuID.Rename), BaseRes.Rename);
            menu.SetItemIcon(0, "Mt_Parameter");
            menu.SetItemIcon(1, "Mt_Edit_A");
            // Rename is greyed out when no tool is current, because renaming works through
            // in-place label editing of the current tool row.
            menu.SetItemDisable(1, treeManagerTools.CurrentDataRow == null);
            tree.SetMenu(menu);
        }

        /// <summary>
        /// 立刻菜单回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="menuItemID"></param>
        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            // The menu item IDs are the MenuID enum values passed to AddMenuItem, so casting back
            // gives the item that was chosen. Unknown IDs are ignored.
            MenuID type = (MenuID)menuItemID;
            switch (type)
            {
                case MenuID.ColumnSetting:
                    // Records the reason before cancelling, because Cancel_cb saves the column
                    // layouts and the caller then reads DialogResult to open column settings.
                    DialogResult = DialogResultEnum.ColumnSetting;
                    theDialog.PerformCancel();
                    break;
                case MenuID.Rename:
                    // Focuses the tree and simulates F2 so NX starts in-place editing.
                    // OnBeginLabelEditCallback allows this only for column 0, and
                    // OnEndLabelEditCallback validates the new text.
                    tree.Focus();
                    WindowsAPI.SimulateF2KeyPress();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends each button or toggle press to its handler. Any exception is shown as a message
        /// box rather than passed to NX, and the method returns 0 on every path.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonNew) // 新建刀具库

                {
                    // NewLibrary may return null, for example when no library is created, and in
                    // that case the tree is left unchanged. Otherwise the new node is created and
                    // selected, which loads its empty tool list on the right.
                    var newLib = Data.NewLibrary();
                    if (newLib != null)
                    {
                        var treeNode = treeManagerLibrary.CreateNode(null, null, newLib, 0, true);
                        tree_controlLibrary.SelectNode(treeNode, true, true);
                    }
                }
                else if (block == buttonDelete)
                {
                    // Multi-selection takes priority. When the tree reports nothing selected, the
                    // manager's current node is used as a single-item selection. If neither
                    // exists, nothing is deleted.
                    Node[] selectedNodes = tree_controlLibrary.GetSelectedNodes();
                    if (selectedNodes == null || selectedNodes.Length == 0)
                    {
                        if (treeManagerLibrary.CurrentNode != null)
                            selectedNodes = [treeManagerLibrary.CurrentNode];
                        else
                            return 0;
                    }

                    // 获取所有要删除的数据对象
                    var libsToDelete = new List<ToolLibrary>();
                    foreach (var node in selectedNodes)
                    {
                        var lib = treeManagerLibrary.GetValue(node);
                        if (lib != null)
                            libsToDelete.Add(lib);
                    }

                    // Nodes that map to no library are skipped above, so an empty list here means
                    // nothing valid is left to delete.
                    if (libsToDelete.Count == 0) return 0;

                    // 显示确认对话框
                    string confirmMessage = libsToDelete.Count == 1
                        ? string.Format(Labels.Confirm_Delete_Library, libsToDelete[0].Name)
                        : string.Format(Labels.Confirm_Delete_Selected_ToolLibraries, libsToDelete.Count, string.Join("\n", libsToDelete.Take(10).Select(l => l.Name)));

                    // The prompt names the library when there is only one. For several, it shows
                    // the total count but lists at most ten names: selecting 15 shows "15" and the
                    // first ten names.
                    int result = UI.GetUI().NXMessageBox.Show(Labels.Confirm_Delete, NXMessageBox.DialogType.Question, confirmMessage);
                    // Only a return of 1 from the question box continues. Any other response
                    // leaves both Data.ToolLibraries and the tree untouched.
                    if (result == 1)
                    {
                        foreach (var lib in libsToDelete)
                        {
                            // Each library is removed from the data list and from the tree, so the
                            // two stay the same length.
                            Data.ToolLibraries.Remove(lib);
                            treeManagerLibrary.DeleteNodeByData(lib);
                        }
                        if (tree_controlLibrary.RootNode != null)
                            tree_controlLibrary.SelectNode(tree_controlLibrary.RootNode, true, true);
                        else
                        {
#pragma warning disable CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                            // With no libraries left, nothing can be selected, so the current node
                            // is cleared by hand. SetLibraryButton(false) also empties the tool
                            // list and disables the right pane.
                            treeManagerLibrary.CurrentNode = null;
#pragma warning restore CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                            SetLibraryButton(false);
                        }
                    }
                }
                else if (block == buttonCopy)
                {
                    // Uses the same fallback to the current node as delete. Each valid selected
                    // library is cloned next to its source node, and the last clone created ends
                    // up selected.
                    Node[] selectedNodes = tree_controlLibrary.GetSelectedNodes();
                    if (selectedNodes == null || selectedNodes.Length == 0)
                    {
                        if (treeManagerLibrary.CurrentDataRow != null)
                            selectedNodes = [treeManagerLibrary.CurrentNode];
                        else
                            return 0;
                    }

                    Node lastNode = null;
                    foreach (var node in selectedNodes)
                    {
                        var lib = treeManagerLibrary.GetValue(node);
                        if (lib == null) continue;

                        // 生成副本名称：原名_Copy，如果重名则加序号
                        string newName = lib.Name + "_Copy";
                        // The name passed in is the source name plus "_Copy".
                        // Data.GetToolLibraryName returns the name the copy actually receives, for
                        // instance "A_Copy" for a library named "A".
                        newName = Data.GetToolLibraryName(newName);

                        // The clone gets a fresh Guid so it can be told apart from its source.
                        // Names and Guids are the only fields changed on the copy.
                        var copy = CloneTool.ToClone(lib);
                        copy.Name = newName;
                        copy.Guid = Guid.NewGuid().ToString();
                        Data.ToolLibraries.Add(copy);

                        // The source node is passed as the second argument, which places the new
                        // node relative to it rather than at an unspecified spot. lastNode tracks
                        // the final copy so it can be selected after the loop.
                        lastNode = treeManagerLibrary.CreateNode(null, node, copy);
                    }

                    if (lastNode != null)
                        tree_controlLibrary.SelectNode(lastNode, true, true);
                }
                else if (block == buttonRename) // 重命名
                {
                    RenameLibrary();
                }
                else if (block == buttonImport) // 导入
                {
                    // Libraries read by InputExcel are appended, and the whole library tree is
                    // rebuilt. A null or empty result leaves the tree as it was.
                    var import = new ToolLibraryImportExport(Data);
                    var libraries = import.InputExcel();
                    if (libraries != null && libraries.Count > 0)
                    {
                        Data.ToolLibraries.AddRange(libraries);
                        treeManagerLibrary.RefreshNode(true);
                    }

                }
                else if (block == buttonExport) // 导出
                {
                    var import = new ToolLibraryImportExport(Data);
                    var selectedLibraries = new List<ToolLibrary>();
                    // With no selection, an empty list is passed to ExportExcel. Otherwise each
                    // selected node's library is collected in selection order.
                    if (tree_controlLibrary.GetSelectedNodes() == null || tree_controlLibrary.GetSelectedNodes().Length < 1)
                    {
                        import.ExportExcel(selectedLibraries);
                    }
                    else
                    {
                        foreach (Node selectNode in tree_controlLibrary.GetSelectedNodes())
                        {
                            selectedLibraries.Add(treeManagerLibrary.GetValue(selectNode));
                        }
                        import.ExportExcel(selectedLibraries);
                    }
                }
                else if (block == togglePreview)
                {
                    // Stores the toggle state in _IsPreview so that dialogShown_cb can restore it
                    // on the next show, then shows or hides the preview to match.
                    _IsPreview = togglePreview.Value;
                    UpdataPreview();
                }
                else if (block == buttonAddTool)
                {
                    AddNewTool();
                }
                else if (block == buttonModifyTool)
                {
                    ModifySelectedTool();
                }
                else if (block == buttonCopyTool)
                {
                    CopySelectedTool();
                }
                else if (block == buttonDeleteTool)
                {
                    DeleteSelectedTool();
                }
                else if (block == buttonCreateToNx)
                {
                    // After creating tools in the part, it reads the current Operation Navigator
                    // view, switches to the Method view, refreshes, and switches back to the
                    // stored view. The net effect is a refreshed navigator that stays in the view
                    // the user had.
                    CreateSelectedToolInNX();
                    UFSession session = UFSession.GetUFSession();
                    UFUiOnt.TreeMode mode;
                    session.UiOnt.AskView(out mode);
                    session.UiOnt.SwitchView(UFUiOnt.TreeMode.Method);
                    session.UiOnt.Refresh();
                    session.UiOnt.SwitchView(mode);
                }
                else if (block == buttonImportFromNx)
                {
                    ImportToolsFromNX();
                }
            }
            catch (Exception ex)
            {
                // One catch covers every branch above, so a failure in any handler ends up as this
                // error box and the dialog stays open.
                theUI.NXMessageBox.Show(Labels.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        // 刀具按钮：
        /// <summary>
        /// 导入NX中的刀具
        /// </summary>
        private void ImportToolsFromNX()
        {
            // The Import-from-NX button is enabled only through SetLibraryButton, so a library is
            // current when this runs from the button. The tools are added to that library's Tools,
            // which is the collection bound to the right tree.
            try
            {
                var currentLibrary = treeManagerLibrary.CurrentDataRow;
                var nxTools = GetSelectedNXTols(out bool isFromSelectionManager);
                if (nxTools == null || nxTools.Count == 0)
                {
                    theUI.NXMessageBox.Show(Labels.Import_Tools_From_NX, NXMessageBox.DialogType.Warning, Labels.No_Tools_Found);
                    return;
                }

                // import and fail count the results per tool. Only tools whose conversion throws
                // add a line to failBuilder; tools that convert to null are counted as failures
                // without any detail.
                int import = 0;
                int fail = 0;
                System.Text.StringBuilder failBuilder = new System.Text.StringBuilder();

                foreach (var camTool in nxTools)
                {
                    try
                    {
                        // A new Guid is created during conversion, so importing the same NX tool
                        // twice gives two separate library entries.
                        var convertedTool = ConvertNxToolToLibraryTool(camTool, currentLibrary);
                        if (convertedTool == null)
                        {
                            fail++;
                            continue;
                        }

                        // If Data.GetToolName hands back a different name than the NX one, the
                        // name is already taken. The original name then gets an underscore and the
                        // first four characters of the new Guid, so "T1" whose Guid starts "a1b2"
                        // becomes "T1_a1b2".
                        string shortName = convertedTool.ToolName;
                        convertedTool.ToolName = Data.GetToolName(currentLibrary, convertedTool.ToolName);
                        if (convertedTool.ToolName != shortName)
                        {
                            convertedTool.ToolName = shortName + "_" + convertedTool.Guid.Substring(0, 4);
                        }

                        currentLibrary.Tools.Add(convertedTool);
                        import++;
                    }
                    catch (Exception ex)
                    {
                        fail++;
                        failBuilder.AppendLine(string.Format(Labels.Import_Tool_Failed, camTool?.JournalIdentifier, ex.Message + ex.StackTrace));
                    }
                }

                // Redraws the tool tree from the library's Tools, which now holds the imported
                // entries. The summary that follows adds failure details only when at least one
                // tool threw.
                treeManagerTools.RefreshNode(true);

                string result = string.Format(Labels.Import_Completed, import, fail);
                if (failBuilder.Length > 0)
                {
                    result += string.Format(Labels.Import_Failure_Details, failBuilder);
                }
                theUI.NXMessageBox.Show(Labels.Import_Tools_From_NX, NXMessageBox.DialogType.Information, result);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Import_Tools_From_NX, NXMessageBox.DialogType.Error, string.Format(Labels.Import_Exception, ex.Message + ex.StackTrace));
            }
        }

        /// <summary>
        /// 获取NX工具集合（优先操作导航器中的选择）
        /// </summary>
        /// <param name="isFromSelectionManager"></param>
        /// <returns></returns>
        private List<NxTool> GetSelectedNXTols(out bool isFromSelectionManager)
        {
            // Returns an empty list if there is no work part or no CAM setup. The caller treats an
            // empty list as no tools found.
            isFromSelectionManager = false;
            var nxTools = new List<NxTool>();

            try
            {
                var session = Session.GetSession();
                var work = session.Parts.Work;

                if (work == null || work.CAMSetup == null)
                    return nxTools;

                // 方法1：尝试从操作导航器选择获取
                try
                {
                    UFSession ufSession = UFSession.GetUFSession();
                    int selectedCount;
                    Tag[] selectedNodes;

                    // First choice: the nodes selected in the Operation Navigator. Tags that do
                    // not resolve to NX CAM tools are skipped one by one.
                    ufSession.UiOnt.AskSelectedNodes(out selectedCount, out selectedNodes);

                    if (selectedCount > 0 && selectedNodes != null)
                    {
                        for (int i = 0; i < selectedCount; i++)
                        {
                            try
                            {
                                var taggedObject = NXObjectManager.Get(selectedNodes[i]);

                                if (taggedObject is NxTool tool)
                                {
                                    nxTools.Add(tool);
                                }
                            }
                            catch (Exception)
                            {
                                // 忽略单个对象错误
                            }
                        }

                        // Returns as soon as the navigator selection yields at least one tool.
                        // Otherwise, including after any exception above, it falls back to every
                        // tool in the part.
                        if (nxTools.Count > 0)
                            return nxTools;
                    }
                }
                catch (Exception)
                {
                    // 操作导航器获取失败，继续尝试其他方法
                }
            }
            catch (Exception)
            {
                // 获取失败，继续尝试遍历所有工具
            }

            // 方法2：如果操作导航器没有选中工具，则遍历所有工具
            var partWork = Session.GetSession().Parts.Work;
            // Fallback: every entry of the CAMGroupCollection that is an NX CAM tool is collected.
            // The result is empty when there is no work part or CAM setup.
            if (partWork != null && partWork.CAMSetup != null)
            {
                foreach (var camObject in partWork.CAMSetup.CAMGroupCollection)
                {
                    if (camObject is NxTool tool)
                    {
                        nxTools.Add(tool);
                    }
                }
            }

            return nxTools;
        }

        /// <summary>
        /// 将NX工具对象转换为工具库中的Tool实体
        /// </summary>
        private Tool ConvertNxToolToLibraryTool(NxTool camTool, ToolLibrary currentLibrary)
        {
            // Conversion order matters: the basic parameters, including Diameter, must be read
            // before IdentifyToolType, because the round-nose test compares LowerRadius against
            // Diameter. Shank values are read last.
            var ufs = UFSession.GetUFSession();

            // 创建基础刀具对象
            var tool = new Tool
            {
                Guid = Guid.NewGuid().ToString(),
                ToolName = camTool.JournalIdentifier,
            };

            // 读取基本信息
            ReadBasicToolParams(camTool, tool, ufs);
            var toolType = IdentifyToolType(camTool, tool, ufs);

            // 设置刀具类型
            tool.ToolType = toolType;

            // 读取刀柄参数
            ReadShankParams(camTool, tool);

            return tool;
        }

        /// <summary>
        /// 读取基本刀具参数
        /// </summary>
        private void ReadBasicToolParams(NxTool camTool, Tool tool, UFSession ufs)
        {
            // 设置刀具号
            ufs.Param.AskIntValue(camTool.Tag, 1038, out int toolNumber);

            // 读取工具直径
            ufs.Param.AskDoubleValue(camTool.Tag, 1000, out double diameter);

            // 读取工具长度
            ufs.Param.AskDoubleValue(camTool.Tag, 1001, out double length);

            // 读取有效切削长度
            ufs.Param.AskDoubleValue(camTool.Tag, 1002, out double fluteLength);

            // 长度减去刀尖距离
            ufs.Param.AskDoubleValue(camTool.Tag, 1049, out double tipDistance);
            // The stored length is the value read at index 1001 minus the value at index 1049. For
            // example, 75 read at 1001 and 5 at 1049 give a stored Length of 70.
            length = length - tipDistance;

            // The adjust and cutcom registers are both set equal to the tool number read from the
            // part.
            tool.ToolNumber = toolNumber;
            tool.AdjustRegister = toolNumber;
            tool.CutcomRegister = toolNumber;
            tool.Diameter = diameter;
            tool.Length = length;
            tool.FluteLength = fluteLength;

            // 读取刀齿数量
            int flutes = 0;
            // If the flute count cannot be read, the tool keeps 0 instead of aborting the whole
            // import.
            try
            {
                ufs.Param.AskIntValue(camTool.Tag, 1017, out flutes);
            }
            catch (Exception)
            {
                // 如果获取失败，使用默认值
            }
            tool.Flutes = flutes;
        }

        /// <summary>
        /// 识别刀具类型
        /// </summary>
        private ToolTypeEnum IdentifyToolType(NxTool camTool, Tool tool, UFSession ufs)
        {
            NxTool.Types toolType = default;
            NxTool.Subtypes toolSubType = default;
            // The NX type and subtype choose the library type. Mill subtypes ball, chamfer and
            // spherical map directly, while every other mill goes through the corner-radius test.
            camTool.GetTypeAndSubtype(out toolType, out toolSubType);

            // 根据Tool类型和子类型分类
            switch (toolType)
            {
                case NxTool.Types.Mill:
                    // 铣刀类别
                    switch (toolSubType)
                    {
                        case NxTool.Subtypes.MillBall:
                            // 球头铣刀
                            return ToolTypeEnum.BALL_MILL;
                        case NxTool.Subtypes.MillChamfer:
                            // 倒角铣刀
                            return ToolTypeEnum.CHAMFER_MILL;
                        case NxTool.Subtypes.MillSpherical:
                            // 球铣刀
                            return ToolTypeEnum.SPHERICAL_MILL;

                        case NxTool.Subtypes.Mill5:
                        default:
                            ReadMillLowerRadius(camTool, tool);
                            // A mill with a positive corner radius becomes ROUND_NOSE_MILL unless
                            // twice that radius equals the diameter within 0.001. For example,
                            // diameter 10 with radius 2 gives |4 - 10| = 6, so it is round-nose.
                            // Radius 5 gives 0, so it is MILL, and radius 0 is MILL.
                            if (tool.LowerRadius > 0 &&
                            Math.Abs((tool.LowerRadius * 2) - tool.Diameter) > 0.001)
                                return ToolTypeEnum.ROUND_NOSE_MILL;
                            else
                                return ToolTypeEnum.MILL;
                    }

                // T-cutters also have their upper and lower radii and neck diameter read here,
                // because the base parameters do not cover them.
                case NxTool.Types.Tcutter:
                    // T型刀
                    ReadTToolParams(camTool, tool);
                    return ToolTypeEnum.T_CUTTER;

                // Drill subtypes map to spot drill or reamer. Plain drills, and any drill subtype
                // not listed, become STD_DRILL.
                case NxTool.Types.Drill:
                    // 钻类
                    switch (toolSubType)
                    {
                        case NxTool.Subtypes.DrillSpotDrill:
                            // 定心钻
                            return ToolTypeEnum.SPOT_DRILL;
                        case NxTool.Subtypes.DrillReam:
                            // 铰刀
                            return ToolTypeEnum.REAMER;
                        case NxTool.Subtypes.Drill:
                        default:
                            // 标准钻
                            return ToolTypeEnum.STD_DRILL;
                    }

                // For any other NX type, the builders are probed in turn to decide the type.
                default:
                    // 对于其他类型，根据构建器进一步判断
                    return IdentifyToolTypeByBuilder(camTool, tool, ufs);
            }
        }

        /// <summary>
        /// Reads the lower corner radius through a temporary mill builder. If creating it or
        /// reading the value fails, LowerRadius keeps its current value, and the builder is
        /// destroyed in finally whether or not the read worked.
        /// </summary>
        private void ReadMillLowerRadius(NxTool camTool, Tool tool)
        {
            MillToolBuilder millBuilder = null;
            try
            {
                millBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camTool);
                tool.LowerRadius = millBuilder.TlCor1RadBuilder.Value;
            }
            catch (Exception) { }
            finally
            {
                millBuilder?.Destroy();
            }
        }

        private void ReadTToolParams(NxTool camTool, Tool tool)
        {
            // A null work part or a builder that cannot be created throws inside the try. The tool
            // then keeps all three T-cutter values at their previous state.
            Part? work = Session.GetSession().Parts.Work;
            TToolBuilder tToolBuilder = null;
            try
            {
                tToolBuilder = work.CAMSetup.CAMGroupCollection.CreateTToolBuilder(camTool);
                if (tToolBuilder != null)
                {
                    // 从TToolBuilder获取参数
                    double upRadius = 0;
                    // Each value is read on its own, so a failure leaves only that value at 0
                    // while the others are still copied.
                    double lowerRadius = 0;
                    double neckDiameter = 0;
                    try
                    {
                        upRadius = tToolBuilder.TlUpCorRadBuilder.Value;
                    }
                    catch (Exception) { }

                    try
                    {
                        lowerRadius = tToolBuilder.TlLowCorRadBuilder.Value;
                    }
                    catch (Exception) { }

                    try
                    {
                        neckDiameter = tToolBuilder.TlShankDiaBuilder.Value;
                    }
                    catch (Exception) { }

                    tool.UpRadius = upRadius;
                    tool.LowerRadius = lowerRadius;
                    tool.NeckDiameter = neckDiameter;
                }
            }
            catch (Exception) { }
            finally
            {
                // NX builders must be destroyed after use. finally does this even when creating or
                // reading the builder threw.
                tToolBuilder?.Destroy();
            }
        }

        /// <summary>
        /// 通过BuilderType识别特殊刀具类型
        /// </summary>
        private ToolTypeEnum IdentifyToolTypeByBuilder(NxTool camTool, Tool tool, UFSession ufs)
        {
            // Probes the builders in a fixed order: spot drill, then standard drill, then reamer.
            // The first builder that can be created for this tool decides both the type and which
            // extra values are copied. If none can be created, the tool becomes MILL.
            Part? work = Session.GetSession().Parts.Work;
            DrillSpotdrillToolBuilder spotDrillBuilder = null;
            try
            {
                spotDrillBuilder = work.CAMSetup.CAMGroupCollection.CreateDrillSpotdrillToolBuilder(camTool);
                if (spotDrillBuilder != null)
                {
                    double pointAngle = 0;
                    double pointLength = 0;
                    try
                    {
                        pointAngle = spotDrillBuilder.TlPointAngBuilder.Value;
                    }
                    catch { }

                    try
                    {
                        pointLength = spotDrillBuilder.TlPointLengthBuilder.Value;
                    }
                    catch { }

                    tool.PointAngle = pointAngle;
                    tool.PointLength = pointLength;
                    // finally still destroys the builder after this return, so each successful
                    // probe leaves no builder open.
                    return ToolTypeEnum.SPOT_DRILL;
                }
            }
            catch { }
            finally
            {
                spotDrillBuilder?.Destroy();
            }

            // Reached only when the spot-drill builder could not be created or returned null. Any
            // point angle, point length or corner radius that cannot be read stays 0.
            DrillStdToolBuilder stdDrillBuilder = null;
            try
            {
                stdDrillBuilder = work.CAMSetup.CAMGroupCollection.CreateDrillStdToolBuilder(camTool);
                if (stdDrillBuilder != null)
                {
                    double pointAngle = 0;
                    double pointLength = 0;
                    double cornerRadius = 0;
                    try
                    {
                        pointAngle = stdDrillBuilder.TlPointAngBuilder.Value;
                    }
                    catch { }

                    try
                    {
                        pointLength = stdDrillBuilder.TlPointLengthBuilder.Value;
                    }
                    catch { }

                    try
                    {
                        cornerRadius = stdDrillBuilder.TlCor1RadBuilder.Value;
                    }
                    catch { }

                    tool.PointAngle = pointAngle;
                    tool.PointLength = pointLength;
                    tool.CornerRadius = cornerRadius;
                    return ToolTypeEnum.STD_DRILL;
                }
            }
            catch { }
            finally
            {
                stdDrillBuilder?.Destroy();
            }

            // Last probe. The reamer's taper angle, taper diameter distance, neck diameter and tip
            // length default to 0 when a single read fails.
            DrillReamerToolBuilder reamerBuilder = null;
            try
            {
                reamerBuilder = work.CAMSetup.CAMGroupCollection.CreateDrillReamerToolBuilder(camTool);
                if (reamerBuilder != null)
                {
                    double taperAngle = 0;
                    double taperDiaMiter = 0;
                    double neckDiameter = 0;
                    double tipLength = 0;
                    try
                    {
                        taperAngle = reamerBuilder.TlTaperAngBuilder.Value;
                    }
                    catch { }
                    try
                    {
                        taperDiaMiter = reamerBuilder.TlTaperDiaDistBuilder.Value;
                    }
                    catch { }
                    try
                    {
                        neckDiameter = reamerBuilder.TlShankDiaBuilder.Value;
                    }
                    catch { }
                    try
                    {
                        tipLength = reamerBuilder.TlTipLengthBuilder.Value;
                    }
                    catch { }
                    tool.TaperAngle = taperAngle;
                    tool.TaperDiameterDistance = taperDiaMiter;
                    tool.NeckDiameter = neckDiameter;
                    tool.TipLength = tipLength;
                    return ToolTypeEnum.REAMER;
                }
            }
            catch { }
            finally
            {
                reamerBuilder?.Destroy();
            }
            // 默认返回铣刀类型
            return ToolTypeEnum.MILL;
        }

        /// <summary>
        /// 读取刀柄参数
        /// </summary>
        private void ReadShankParams(NxTool camTool, Tool tool)
        {
            // 尝试从MillToolBuilder获取刀柄参数
            MillToolBuilder millBuilder = null;
            // Tries the mill builder first. If it reports a tapered shank, the tool is marked
            // DefineShank, the three shank values are copied, and the method returns without
            // trying the T builder.
            try
            {
                Part? work = Session.GetSession().Parts.Work;
                millBuilder = work.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(camTool);
                if (millBuilder != null && millBuilder.UseTaperedShank)
                {
                    tool.DefineShank = true;

                    try
                    {
                        tool.ShankDiameter = millBuilder.TaperedShankDiameterBuilder.Value;
                    }
                    catch (Exception) { }

                    try
                    {
                        tool.ShankLength = millBuilder.TaperedShankLengthBuilder.Value;
                    }
                    catch (Exception) { }

                    try
                    {
                        tool.ShankTaperLength = millBuilder.TaperedShankTaperLengthBuilder.Value;
                    }
                    catch (Exception) { }
                    // The return runs the finally first, so the mill builder is destroyed before
                    // control leaves the method.
                    return;
                }
            }
            catch (Exception)
            {
                // MillToolBuilder不适用
            }
            finally
            {
                millBuilder?.Destroy();
            }

            // 尝试从TToolBuilder获取刀柄参数
            TToolBuilder tBuilder = null;
            // Reached when the mill builder is unavailable or has no tapered shank. If neither
            // builder reports one, DefineShank and the shank values keep their existing values.
            try
            {
                Part? work = Session.GetSession().Parts.Work;
                tBuilder = work.CAMSetup.CAMGroupCollection.CreateTToolBuilder(camTool);
                if (tBuilder != null && tBuilder.UseTaperedShank)
                {
                    tool.DefineShank = true;

                    try
                    {
                        tool.ShankDiameter = tBuilder.TaperedShankDiameterBuilder.Value;
                    }
                    catch (Exception) { }

                    try
                    {
                        tool.ShankLength = tBuilder.TaperedShankLengthBuilder.Value;
                    }
                    catch (Exception) { }

                    try
                    {
                        tool.ShankTaperLength = tBuilder.TaperedShankTaperLengthBuilder.Value;
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {
                // TToolBuilder不适用
            }
            finally
            {
                tBuilder?.Destroy();
            }
        }

        /// <summary>
        /// 重命名工具库
        /// </summary>
        private void RenameLibrary()
        {
            // Renames the current library. A cancelled, empty or unchanged input does nothing.
            if (treeManagerLibrary.CurrentDataRow == null) return;
            var currentLib = treeManagerLibrary.CurrentDataRow;
            string newName = InputStringDialog.GetString(Labels.Input_New_Library_Name_Rename, currentLib.Name);
            // The existence check below ignores letter case and includes the current library
            // itself. So a new name that differs from the old one only in case is reported as
            // already existing.
            if (string.IsNullOrEmpty(newName) || newName == currentLib.Name) return;
            // 检查是否已存在
            bool isExist = Data.ToolLibraries.Any(d =>
                d.Name.Equals(newName, StringComparison.OrdinalIgnoreCase));

            if (isExist)
            {
                theUI.NXMessageBox.Show(Labels.Rename_Library, NXMessageBox.DialogType.Warning, string.Format(Labels.ToolLibrary_Name_Already_Exists, newName));
                return;
            }
            // 更新数据和树节点
            currentLib.Name = newName;
            // Only the name changes on the same library object; UpdateNode then redraws its row.
            treeManagerLibrary.UpdateNode(currentLib);
        }

        /// <summary>
        /// Refreshes the UF display first, then calls UpdateDisplay on every non-null view of the
        /// work part. Only NXException is caught and reported; other exception types reach the
        /// caller.
        /// </summary>
        private void RefreshSpecificView()
        {
            Session theSession = Session.GetSession();

            // Get the current work part
            Part workPart = theSession.Parts.Work;

            if (workPart == null) return;

            try
            {
                // 先刷新UF显示
                UFSession ufSession = UFSession.GetUFSession();
                ufSession.Disp.Refresh();

                // 刷新所有视图
                foreach (NXOpen.View view in workPart.Views)
                {
                    if (view == null) continue;

                    view.UpdateDisplay();
                }
            }
            catch (NXException ex)
            {

                // Get the error message.
                UI.GetUI().NXMessageBox.Show(Labels.Refresh_failed, NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 添加新工具
        /// </summary>
        private void AddNewTool()
        {
            // Needs a current library, because the new tool is checked against and added to that
            // library's Tools. The name check ignores letter case.
            try
            {
                // 检查当前是否选中了刀具库
                if (treeManagerLibrary.CurrentDataRow == null)
                {
                    theUI.NXMessageBox.Show(Labels.Add_Tool, NXMessageBox.DialogType.Warning, Labels.Select_Library_First);
                    return;
                }

                // 输入工具名称
                var newName = InputStringDialog.GetString(Labels.Input_New_Tool_Name, "Mill");
                if (string.IsNullOrWhiteSpace(newName)) return;

                var currentLib = treeManagerLibrary.CurrentDataRow;
                var isExist = currentLib.Tools.Any(d =>
                        d.ToolName.Equals(newName, StringComparison.OrdinalIgnoreCase));

                if (isExist)
                {
                    theUI.NXMessageBox.Show(Labels.Add_Tool, NXMessageBox.DialogType.Warning, Labels.The_tool_name_already_exists);
                    return;
                }

                // 创建新工具实例
                var createToolDialog = new CreateToolDialog();
                // These defaults only pre-fill the create dialog. The user may change any of them
                // there, including the name, because AllowEditName is true.
                var newTool = new Tool
                {
                    ToolName = newName,
                    ToolType = ToolTypeEnum.MILL,
                    ToolNumber = 0,
                    AdjustRegister = 0,
                    CutcomRegister = 0,
                    Diameter = 30,
                    Length = 75,
                    FluteLength = 50,
                    Flutes = 2,
                    ShankDiameter = 45,
                    ShankLength = 75,
                    ShankTaperLength = 18.75,
                    Guid = Guid.NewGuid().ToString(),
                };
                createToolDialog.tool = newTool;
                createToolDialog.ToolType = ToolTypeEnum.MILL;
                createToolDialog.AllowEditName = true;
                // Only an Ok response adds the tool. Any other response drops the prepared Tool
                // without touching the library.
                Selection.Response res = createToolDialog.Show(BlockDialog.DialogMode.Create);
                if (res == Selection.Response.Ok)
                {
                    // 再次检查工具名称是否已存在（防止对话框打开期间被其他操作改变）
                    var isStillExist = currentLib.Tools.Any(d =>
                            d.ToolName.Equals(createToolDialog.tool.ToolName, StringComparison.OrdinalIgnoreCase));

                    // The name is checked again because it may have been edited in the create
                    // dialog after the first check.
                    if (isStillExist)
                    {
                        theUI.NXMessageBox.Show(Labels.Add_Tool, NXMessageBox.DialogType.Warning, Labels.The_tool_name_already_exists);
                        return;
                    }
                    // 添加到当前刀具库
                    currentLib.Tools.Add(createToolDialog.tool);

                    // 添加到树控件并选中新节点
                    var newTreeNode = treeManagerTools.CreateNode(null, null, createToolDialog.tool);
                    // The new node is selected so that the tool select handler makes it the
                    // current tool and refreshes the preview.
                    tree_controlTools.SelectNode(newTreeNode, true, true);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Add_New_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 修改选中工具
        /// </summary>
        private void ModifySelectedTool()
        {
            // Does nothing when no tool is current. This covers the button and a double-click on
            // the tool tree.
            try
            {
                // 检查是否选中了工具
                if (treeManagerTools.CurrentDataRow != null)
                {
                    var currentTool = treeManagerTools.CurrentDataRow;
                    var currentLib = treeManagerLibrary.CurrentDataRow;

                    // 打开修改对话框
                    var createToolDialog = new CreateToolDialog();
                    // The dialog edits a clone, so a cancelled edit leaves the library tool
                    // unchanged. Only after Ok and a passing name check are the values copied
                    // back.
                    var toolCopy = CloneTool.ToClone(currentTool);
                    createToolDialog.tool = toolCopy;
                    createToolDialog.ToolType = toolCopy.ToolType;
                    createToolDialog.AllowEditName = true;

                    // The duplicate check leaves out the tool being edited, by reference, so
                    // keeping the same name passes. A case-insensitive clash with any other tool
                    // stops the edit without applying it.
                    if (createToolDialog.Show(BlockDialog.DialogMode.Edit) == Selection.Response.Ok)
                    // 对话框确认后更新数据和树节点
                    {
                        // 修改后再次检查工具名称是否与其他工具重复（排除当前工具自身）
                        var isStillExist = currentLib.Tools.Any(d =>
                                d != currentTool &&  // 排除当前正在修改的工具
                                d.ToolName.Equals(toolCopy.ToolName, StringComparison.OrdinalIgnoreCase));

                        if (isStillExist)
                        {
                            theUI.NXMessageBox.Show(Labels.Modify_Tool, NXMessageBox.DialogType.Warning, Labels.The_tool_name_already_exists);
                            return;
                        }
                        // Copies the edited values back onto the library tool. The tree row is
                        // then redrawn and the preview compared again, which redraws it if
                        // geometry or holder changed.
                        ReflectionTool.Clone(toolCopy, ref currentTool);
                        treeManagerTools.UpdateNode(currentTool);
                        UpdataPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Modify_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 复制选中工具
        /// </summary>
        private void CopySelectedTool()
        {
            try
            {
                // Falls back to the current tool when nothing is multi-selected. A missing current
                // library stops the copy, since copies are added to that library.
                Node[] selectedNodes = tree_controlTools.GetSelectedNodes();
                if (selectedNodes == null || selectedNodes.Length == 0)
                {
                    if (treeManagerTools.CurrentDataRow != null)
                        selectedNodes = [treeManagerTools.CurrentNode];
                    else
                        return;
                }

                var currentLib = treeManagerLibrary.CurrentDataRow;
                if (currentLib == null) return;

                Node lastNode = null;
                foreach (var node in selectedNodes)
                {
                    var tool = treeManagerTools.GetValue(node);
                    if (tool == null) continue;

                    // 生成副本名称：原名_Copy，如果重名则加序号
                    string newName = tool.ToolName + "_Copy0";
                    // The base name is the source name plus "_Copy0". Data.GetToolName decides the
                    // final name within this library, given the library and that base.
                    newName = Data.GetToolName(currentLib, newName);

                    // Each copy is a clone with its own Guid, added to the library's Tools and
                    // inserted in the tree next to its source node. The last copy is selected.
                    var copy = CloneTool.ToClone(tool);
                    copy.ToolName = newName;
                    copy.Guid = Guid.NewGuid().ToString();
                    currentLib.Tools.Add(copy);

                    lastNode = treeManagerTools.CreateNode(null, node, copy);
                }

                if (lastNode != null)
                    tree_controlTools.SelectNode(lastNode, true, true);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Copy_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 删除选中工具
        /// </summary>
        private void DeleteSelectedTool()
        {
            try
            {
                // Uses the current tool when nothing is multi-selected. Nodes that map to no tool
                // are skipped, and an empty result ends the method.
                Node[] selectedNodes = tree_controlTools.GetSelectedNodes();
                if (selectedNodes == null || selectedNodes.Length == 0)
                {
                    if (treeManagerTools.CurrentNode != null)
                        selectedNodes = [treeManagerTools.CurrentNode];
                    else
                        return;
                }

                // 获取所有要删除的工具数据对象
                var toolsToDelete = new List<Tool>();
                foreach (var node in selectedNodes)
                {
                    var tool = treeManagerTools.GetValue(node);
                    if (tool != null)
                        toolsToDelete.Add(tool);
                }

                if (toolsToDelete.Count == 0) return;

                // 显示确认对话框
                string confirmMessage = toolsToDelete.Count == 1
                    ? string.Format(Labels.Confirm_Delete_Tool, toolsToDelete[0].ToolName)
                    : string.Format(Labels.Confirm_Delete_Selected_Tools, toolsToDelete.Count, string.Join("\n", toolsToDelete.Take(10).Select(t => t.ToolName)));

                // The prompt names one tool, or for several gives the count and at most ten names.
                // Only a return of 1 deletes.
                int result = UI.GetUI().NXMessageBox.Show(Labels.Confirm_Delete, NXMessageBox.DialogType.Question, confirmMessage);
                if (result == 1)
                {
                    // Data.CurrentTool is cleared when its tool is deleted, so the preview never
                    // refers to a removed tool. The tool is then removed from both the library and
                    // the tree.
                    var currentLib = treeManagerLibrary.CurrentDataRow;
                    foreach (var tool in toolsToDelete)
                    {
                        // 如果当前预览工具被删除，重置引用
                        if (Data.CurrentTool == tool)
                            Data.CurrentTool = null;

                        // 从数据集合中移除
                        currentLib.Tools.Remove(tool);
                        // 从树中删除节点
                        treeManagerTools.DeleteNodeByData(tool);
                    }

                    // 树删除后刷新选中状态
                    if (tree_controlTools.RootNode != null)
                        tree_controlTools.SelectNode(tree_controlTools.RootNode, true, true); // 默认选中第一个节点
                    else
                    {
                        // 强制重置CurrentNode
#pragma warning disable CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                        treeManagerTools.CurrentNode = null;
#pragma warning restore CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                        // With the tool tree empty, no select event will arrive. So the current
                        // tool, the tool buttons and the preview are reset here directly.
                        Data.CurrentTool = null;
                        SetToolButton(false);
                        UpdataPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Delete_Tool, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 在NX中创建选中的工具（支持多选）
        /// </summary>
        private void CreateSelectedToolInNX()
        {
            try
            {
                // 收集所有选中工具
                var selectedTools = new List<Tool>();
                // Creates the multi-selected tools, or the current tool if nothing is
                // multi-selected. It warns and stops when neither gives a tool.
                Node[] selectedNodes = tree_controlTools.GetSelectedNodes();

                if (selectedNodes != null && selectedNodes.Length > 0)
                {
                    foreach (var node in selectedNodes)
                    {
                        var tool = treeManagerTools.GetValue(node);
                        if (tool != null)
                        {
                            selectedTools.Add(tool);
                        }
                    }
                }
                else if (treeManagerTools.CurrentNode != null)
                {
                    var tool = treeManagerTools.CurrentDataRow;
                    if (tool != null)
                    {
                        selectedTools.Add(tool);
                    }
                }

                if (selectedTools.Count == 0)
                {
                    UI.GetUI().NXMessageBox.Show(Labels.Create_Tool, NXMessageBox.DialogType.Warning, Labels.Select_Tool_To_Create);
                    return;
                }

                // 获取所有刀柄数据（用于查找不同类型刀具的刀柄）
                List<Holder> holders = new List<Holder>();
                // Holder data is reloaded on each call. If loading fails, the list stays empty,
                // and every tool is created with a null holder.
                try
                {
                    HolderLibraryData holderdata = new HolderLibraryData();
                    holderdata.LoadData();
                    holders = holderdata.Holders;
                }
                catch (Exception ex) { }

                // 统计创建结果
                int success = 0;
                int fail = 0;
                System.Text.StringBuilder failDetails = new System.Text.StringBuilder();

                // 批量创建刀具
                foreach (var tool in selectedTools)
                {
                    try
                    {
                        // 查找选中刀具的刀柄数据
                        Holder selectedholder = null;
                        // Holders are matched to the tool's HolderName ignoring letter case. A
                        // tool with no HolderName, or with no match, gets a null holder.
                        if (holders.Any() && !string.IsNullOrEmpty(tool.HolderName))
                        {
                            selectedholder = holders.FirstOrDefault(h =>
                                                        h.HolderName.Equals(tool.HolderName, StringComparison.OrdinalIgnoreCase));
                        }

                        // Each library type goes to its own ToolHelper creator. An unlisted type
                        // throws NotSupportedException, which the per-tool catch counts as a
                        // failure.
                        switch (tool.ToolType)
                        {
                            case ToolTypeEnum.MILL:
                                ToolHelper.CreateMillTool(tool, selectedholder);
                                break;

                            case ToolTypeEnum.CHAMFER_MILL:
                                ToolHelper.CreateChamferMill(tool, selectedholder);
                                break;

                            case ToolTypeEnum.BALL_MILL:
                                ToolHelper.CreateBallMill(tool, selectedholder);
                                break;

                            case ToolTypeEnum.SPHERICAL_MILL:
                                ToolHelper.CreateSphericalMill(tool, selectedholder);
                                break;

                            case ToolTypeEnum.T_CUTTER:
                                ToolHelper.CreateTcutter(tool, selectedholder);
                                break;

                            case ToolTypeEnum.SPOT_DRILL:
                                ToolHelper.CreateSpotDrill(tool, selectedholder);
                                break;

                            case ToolTypeEnum.STD_DRILL:
                                ToolHelper.CreateStdDrill(tool, selectedholder);
                                break;

                            case ToolTypeEnum.REAMER:
                                ToolHelper.CreateReamer(tool, selectedholder);
                                break;

                            case ToolTypeEnum.ROUND_NOSE_MILL:
                                ToolHelper.CreateRoundNoseMill(tool, selectedholder);
                                break;

                            default:
                                throw new NotSupportedException(string.Format(Labels.UnsupportedToolType, tool.ToolType));
                        }
                        // Counted only when the creator returned without throwing. A failure on
                        // one tool does not stop the others.
                        success++;
                    }
                    catch (Exception ex)
                    {
                        fail++;
                        failDetails.AppendLine(string.Format(Labels.Create_Tool_Failed, tool.ToolName, ex.Message + ex.StackTrace));
                    }
                }

                // 显示结果
                string resultMessage = string.Format(Labels.Tool_Creation_Completed, success, fail);
                // Failure details are appended to the summary only when at least one tool failed.
                if (fail > 0)
                {
                    resultMessage += string.Format(Labels.Create_Fail_Details, failDetails);
                }
                UI.GetUI().NXMessageBox.Show(Labels.Create_Tool, NXMessageBox.DialogType.Information, resultMessage);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(Labels.Create_Tool, NXMessageBox.DialogType.Error, string.Format(Labels.Create_Failed, ex.Message + ex.StackTrace));
            }
        }

        /// <summary>
        /// 刀具库选择回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="selected"></param>
        private void OnLibrarySelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // A deselected library disables the library buttons, which also empties the tool
                // tree. It clears the current library and tool and hides the preview.
                if (!selected)
                {
                    SetLibraryButton(false);
                    // 树控件没有选中的节点
#pragma warning disable CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                    treeManagerLibrary.CurrentNode = null;
#pragma warning restore CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                    Data.CurrentTool = null;
                    UpdataPreview();
                    return;
                }
                // 状态同步
                treeManagerLibrary.CurrentNode = node;
                // 刷新刀具列表
                if (treeManagerLibrary.CurrentDataRow != null)
                {
                    // The tool tree is bound to this library's own Tools list. This is why later
                    // adds, copies and deletes on currentLib.Tools appear after a RefreshNode.
                    var selectedLibrary = treeManagerLibrary.CurrentDataRow;
                    treeManagerTools.DataSource = selectedLibrary.Tools;  // 绑定工具集合
                    treeManagerTools.RefreshNode(true);  // 初始化刀具树显示

                    // Library buttons are enabled before the first tool is selected, because
                    // SetLibraryButton(true) also re-enables the right pane.
                    SetLibraryButton(true);
                    // 默认选中第一个刀具
                    if (tree_controlTools.RootNode != null)
                    {
                        tree_controlTools.SelectNode(tree_controlTools.RootNode, true, true);
                    }
                    else
                    {
#pragma warning disable CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                        treeManagerTools.CurrentNode = null;
#pragma warning restore CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                        Data.CurrentTool = null;
                        SetToolButton(false);
                        UpdataPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(Labels.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void OnToolSelectCallback(Tree tree, Node node, int columnID, bool selected)
        {
            try
            {
                // The tool buttons follow the selection state directly. The current tool is set or
                // cleared to match, and the preview is then updated in both cases.
                SetToolButton(selected);
                if (selected)
                {
                    // 状态同步
                    treeManagerTools.CurrentNode = node;
                    Tool tool = treeManagerTools.GetValue(node);
                    Data.CurrentTool = tool;
                }
                else
                {
#pragma warning disable CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                    treeManagerTools.CurrentNode = null;
#pragma warning restore CS8625 // 无法将 null 字面量转换为非 null 的引用类型。
                    Data.CurrentTool = null;
                }
                UpdataPreview();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Library_Select, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 设置按钮开关
        /// </summary>
        /// <param name="isEnable"></param>
        private void SetLibraryButton(bool isEnable)
        {
            // These four buttons act on the current library, so they go on and off together with
            // library selection.
            buttonDelete.Enable = isEnable;
            buttonCopy.Enable = isEnable;
            buttonRename.Enable = isEnable;
            buttonImportFromNx.Enable = isEnable;
            // Setting the tool tree's source to null and refreshing clears the rows but keeps the
            // column headers.
            if (!isEnable)
            {
                // 刀具列表设置为null，然后初始化，这样可以显示出表头
                treeManagerTools.DataSource = null;
                treeManagerTools.RefreshNode(true);
            }
            // Enabling or disabling the whole right pane covers the tool tree and its other
            // controls at once.
            scrolledWindowRight.Enable = isEnable;
        }

        /// <summary>
        /// 设置工具选项
        /// </summary>
        /// <param name="isEnable"></param>
        private void SetToolButton(bool isEnable)
        {
            // These act on the current tool. Add-tool is left enabled, since it needs only a
            // library.
            buttonModifyTool.Enable = isEnable;
            buttonCopyTool.Enable = isEnable;
            buttonDeleteTool.Enable = isEnable;
            buttonCreateToNx.Enable = isEnable;
        }

        public override void initialize_cb()
        {
            try
            {
                // Each block is found by name in the dialog layout. A name that does not match
                // gives null or a failed cast, which the catch below reports.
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

                // Created here so that apply_cb and UpdataPreview can use it once the dialog is
                // shown.
                toolHolderPreview = new ToolHolderPreview();

                // 注册刀具库的事件
                tree_controlLibrary.SetOnSelectHandler(OnLibrarySelectCallback);
                // A double-click on a library renames it. On the tool tree, a double-click opens
                // the modify dialog.
                tree_controlLibrary.SetOnDefaultActionHandler(OnLibraryDefaultActionCallback);

                // 注册工具库的事件
                tree_controlTools.SetOnSelectHandler(OnToolSelectCallback);
                // Custom sort: the tool number column sorts numerically, and other columns sort by
                // their displayed text.
                tree_controlTools.SetColumnSortHandler(OnToolColumnSort);
                // Together these two limit in-place editing to column 0 and accept only a
                // non-clashing tool name.
                tree_controlTools.SetOnBeginLabelEditHandler(OnBeginLabelEditCallback);
                tree_controlTools.SetOnEndLabelEditHandler(OnEndLabelEditCallback);
                tree_controlTools.SetOnEditOptionSelectedHandler(OnEditToolOptionSelectedCallback);
                tree_controlTools.SetAskEditControlHandler(AskEditToolControlCallback);
                // 注册右键菜单
                tree_controlTools.SetOnMenuHandler(OnMenuCallback);
                // The menu is built on demand by OnMenuCallback, and item choices are routed to
                // OnMenuSelectionCallback.
                tree_controlTools.SetOnMenuSelectionHandler(OnMenuSelectionCallback);

                // Double-clicking a tool row opens the same modify dialog as the Modify button.
                tree_controlTools.SetOnDefaultActionHandler(OnToolsDefaultActionCallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(Labels.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 工具列表的排序，根据特定的列进行排序，而不是根据字符排序
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="columnID"></param>
        /// <param name="node1"></param>
        /// <param name="node2"></param>
        /// <returns></returns>
        private int OnToolColumnSort(Tree tree, int columnID, Node node1, Node node2)
        {
            // Returns a negative, zero or positive value, like CompareTo. Rows without a tool
            // compare as equal.
            try
            {
                var tool1 = treeManagerTools.GetValue(node1);
                var tool2 = treeManagerTools.GetValue(node2);

                if (tool1 == null || tool2 == null) return 0;

                // 获取列标题
                string columnTitle = tree.GetColumnTitle(columnID);

                // 刀号列按数值排序
                if (columnTitle == "刀号" || columnTitle == "ToolNumber")
                {
                    // The tool number column is recognised by either of two header titles and
                    // compared as integers, so 2 sorts before 10. A text compare would put "10"
                    // first.
                    return tool1.ToolNumber.CompareTo(tool2.ToolNumber);
                }

                // 对其他列按显示文本字符串排序
                string text1 = node1.GetColumnDisplayText(columnID) ?? "";
                string text2 = node2.GetColumnDisplayText(columnID) ?? "";

                // Every other column compares display text by current culture, with missing text
                // treated as empty.
                return string.Compare(text1, text2, StringComparison.CurrentCulture);
            }
            catch (Exception ex)
            {
                // Any error during comparison treats the two rows as equal, so sorting continues.
                return 0;
            }
        }

        /// <summary>
        /// 获取该列的编辑方式
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <returns></returns>
        private Tree.ControlType AskEditToolControlCallback(Tree tree, Node node, int columnID)
        {
            // Chooses the in-place editor by mapping the column title to a Tool property. Unknown
            // titles and rows without a tool get no editor.
            var tool = treeManagerTools.GetValue(node);
            if (tool == null) return Tree.ControlType.None;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo prop = GalnoZo.PubClass.GetPropertyByColumnTitle(tool.GetType(), columnTitle);
            if (prop == null) return Tree.ControlType.None;

            // 枚举类型用下拉框
            if (prop.PropertyType.IsEnum)
            {
                // Enum properties offer their display texts. The list opens on the option whose
                // value equals the current value, or on the first option when none matches.
                string[] options = GalnoZo.PubClass.GetEnumDisplayOptions(prop.PropertyType);
                object currentEnumValue = prop.GetValue(tool);

                int currentIndex = Array.FindIndex(options, opt =>
                {
                    var v = GalnoZo.PubClass.GetEnumValueByDisplayText(prop.PropertyType, opt);
                    return v != null && v.Equals(currentEnumValue);
                });

                if (currentIndex < 0) currentIndex = 0;

                tree.SetEditOptions(options, currentIndex);
                return Tree.ControlType.ListBox;
            }
            else if (prop.Name == nameof(Tool.CuttingParameterName))
            {
                // The parameter-name list shows only CuttingParameters whose TypeValue equals the
                // tool's current CuttingParameterType text, with duplicates removed. An empty list
                // means the cell is not editable.
                string typeValue = tool.CuttingParameterType.ToString();
                string[] names = tool.CuttingParameters?
                    .Where(p => p.TypeValue == typeValue)
                    .Select(p => p.Name)
                    .Distinct()
                    .ToArray() ?? Array.Empty<string>();

                if (names.Length == 0) return Tree.ControlType.None;

                // If the current name is not among the options, the list opens on the first one.
                int selectedIndex = Array.IndexOf(names, tool.CuttingParameterName);
                if (selectedIndex < 0) selectedIndex = 0;

                tree.SetEditOptions(names, selectedIndex);
                return Tree.ControlType.ListBox;
            }

            return Tree.ControlType.None;
        }

        /// <summary>
        /// 下拉框选中值的回调
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="selectedOptionID"></param>
        /// <param name="selectedOptionText"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private Tree.EditControlOption OnEditToolOptionSelectedCallback(Tree tree, Node node, int columnID, int selectedOptionID, string selectedOptionText, Tree.ControlType type)
        {
            // Writes the chosen list option back to the property found through the column title. A
            // missing tool, an unknown column, or display text that maps to no enum value is
            // rejected.
            var tool = treeManagerTools.GetValue(node);
            if (tool == null) return Tree.EditControlOption.Reject;

            string columnTitle = tree.GetColumnTitle(columnID);
            PropertyInfo prop = GalnoZo.PubClass.GetPropertyByColumnTitle(tool.GetType(), columnTitle);
            if (prop == null) return Tree.EditControlOption.Reject;

            if (prop.PropertyType.IsEnum)
            {
                object newValue = GalnoZo.PubClass.GetEnumValueByDisplayText(prop.PropertyType, selectedOptionText);
                if (newValue != null)
                {
                    prop.SetValue(tool, newValue);

                    // 如果是加工类型，更新对应参数名
                    if (prop.Name == nameof(Tool.CuttingParameterType))
                    {
                        // Changing the cutting type also resets the parameter name to the first
                        // parameter of that type, or to empty if none exists. The row is redrawn
                        // so both cells show the change.
                        string newTypeValue = newValue.ToString();
                        var firstParam = tool.CuttingParameters.FirstOrDefault(p => p.TypeValue == newTypeValue);
                        tool.CuttingParameterName = firstParam?.Name ?? "";

                        treeManagerTools.UpdateNode(tool);
                    }

                    return Tree.EditControlOption.Accept;
                }
            }
            else if (prop.Name == nameof(Tool.CuttingParameterName))
            {
                // The parameter name is stored as the option text, which came from the list built
                // in AskEditToolControlCallback.
                prop.SetValue(tool, selectedOptionText);
                return Tree.EditControlOption.Accept;
            }

            return Tree.EditControlOption.Reject;
        }

        /// <summary>
        /// Last toggle state, kept on the instance so dialogShown_cb can restore it when the dialog
        /// is shown again.
        /// </summary>
        private bool _IsPreview = false;

        /// <summary>
        /// 更新预览
        /// </summary>
        public void UpdataPreview()
        {
            // 检查当前工具是否为空
            if (Data.CurrentTool == null)
            {
                // With no current tool there is nothing to show. The cached pair is also cleared,
                // so the next tool is always redrawn.
                toolHolderPreview.HidePreview();
                _currentPreviewTool = null;
                _currentPreviewHolder = null;
                return;
            }

            // 根据当前工具的刀柄名称查找刀柄
            var holder = _holderData.Holders.FirstOrDefault(h => h.HolderName == Data.CurrentTool.HolderName);

            // When preview is on, it redraws only if the tool or holder differs from what was last
            // drawn; otherwise it just shows the existing preview. When preview is off, it hides
            // the preview and clears the cache.
            if (togglePreview.Value)
            {
                // 检查是否需要更新预览
                bool needUpdate = !IsToolEqual(Data.CurrentTool, _currentPreviewTool) ||
                                  !IsHolderEqual(holder, _currentPreviewHolder);

                // The current tool is compared to a clone made at the last redraw, not to the same
                // object. Field changes to the live tool are therefore detected even when the
                // reference is the same.
                if (needUpdate)
                {
                    // 需要更新预览
                    toolHolderPreview.Preview(holder, Data.CurrentTool);

                    // 保存当前预览的刀具和刀柄（克隆工具对象避免引用问题）
                    _currentPreviewTool = Data.CurrentTool == null ? null : CloneTool.ToClone(Data.CurrentTool);
#pragma warning disable CS8601 // 引用类型赋值可能为 null。
                    // The holder may be null when no holder has the tool's HolderName. Two nulls
                    // compare equal in IsHolderEqual, so the preview is not redrawn for that
                    // alone.
                    _currentPreviewHolder = holder;
#pragma warning restore CS8601 // 引用类型赋值可能为 null。
                }
                else
                {
                    // 不需要更新，直接显示现有预览
                    toolHolderPreview.ShowPreview();
                }
            }
            else
            {
                toolHolderPreview.HidePreview();
                // 清除预览状态
                _currentPreviewTool = null;
                _currentPreviewHolder = null;
            }
        }

        // 跟踪当前预览的刀具和刀柄
        private Tool? _currentPreviewTool = null;
        /// <summary>
        /// Snapshot of what was last drawn. The tool is a clone so that later edits to the library
        /// tool count as changes.
        /// </summary>
        private Holder? _currentPreviewHolder = null;

        /// <summary>
        /// 检查两个工具是否相等
        /// </summary>
        /// <param name="tool1">工具1</param>
        /// <param name="tool2">工具2</param>
        /// <returns>true表示相等，false表示不相等</returns>
        private bool IsToolEqual(Tool? tool1, Tool? tool2)
        {
            // 处理空值情况
            if (tool1 == null && tool2 == null) return true;
            // Exactly one null means they differ. Otherwise it compares the identity fields and
            // every listed geometry and shank field with plain equality, so any tiny difference in
            // a double triggers a redraw.
            if (tool1 == null || tool2 == null) return false;

            // 先比较核心标识符
            bool coreEqual = tool1.Guid == tool2.Guid &&
                           tool1.ToolName == tool2.ToolName &&
                           tool1.ToolNumber == tool2.ToolNumber &&
                           tool1.ToolType == tool2.ToolType;

            // 比较关键几何参数（影响预览显示的核心参数）
            bool geometryEqual = tool1.Diameter == tool2.Diameter &&
                               tool1.Length == tool2.Length &&
                               tool1.FluteLength == tool2.FluteLength &&
                               tool1.LowerRadius == tool2.LowerRadius &&
                               tool1.UpRadius == tool2.UpRadius &&
                               tool1.TipAngle == tool2.TipAngle &&
                               tool1.TaperAngle == tool2.TaperAngle &&
                               tool1.Pitch == tool2.Pitch &&
                               tool1.ChamferLength == tool2.ChamferLength &&
                               tool1.ChamferAngle == tool2.ChamferAngle &&
                               tool1.NeckDiameter == tool2.NeckDiameter &&
                               tool1.PointAngle == tool2.PointAngle &&
                               tool1.PointLength == tool2.PointLength &&
                               tool1.CornerRadius == tool2.CornerRadius &&
                               tool1.TaperDiameterDistance == tool2.TaperDiameterDistance &&
                               tool1.TipDiameter == tool2.TipDiameter &&
                               tool1.TipLength == tool2.TipLength &&
                               tool1.ShankDiameter == tool2.ShankDiameter &&
                               tool1.ShankLength == tool2.ShankLength &&
                               tool1.ShankTaperLength == tool2.ShankTaperLength &&
                               tool1.DefineShank == tool2.DefineShank &&
                               tool1.Offset == tool2.Offset;

            // Both groups must match. A field not listed here can change without causing a redraw.
            return coreEqual && geometryEqual;
        }

        /// <summary>
        /// 检查两个刀柄是否相等
        /// </summary>
        /// <param name="holder1">刀柄1</param>
        /// <param name="holder2">刀柄2</param>
        /// <returns>true表示相等，false表示不相等</returns>
        private bool IsHolderEqual(Holder? holder1, Holder? holder2)
        {
            // 处理空值情况
            if (holder1 == null && holder2 == null) return true;
            // Holders count as equal when names match and they have the same number of sections. A
            // change in section values alone does not redraw.
            if (holder1 == null || holder2 == null) return false;

            // 比较核心标识符
            return holder1.HolderName == holder2.HolderName &&
                   holder1.HolderSections.Count == holder2.HolderSections.Count;
        }

        /// <summary>
        /// 处理工具双击
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <returns></returns>
        private void OnToolsDefaultActionCallback(Tree tree, Node node, int columnID)
        {
            // A null node, such as a double-click on empty space, is ignored.
            if (node != null)
            {
                ModifySelectedTool();
            }
        }

        private void OnLibraryDefaultActionCallback(Tree tree, Node node, int columnID)
        {
            if (node != null)
            {
                // Uses the same rename prompt as the Rename button, acting on the current library.
                RenameLibrary();
            }
        }

        /// <summary>
        /// 双击开始编辑前回调
        /// </summary>
        private Tree.BeginLabelEditState OnBeginLabelEditCallback(Tree tree, Node node, int columnID)
        {
            // Only column 0, the tool name, allows in-place editing.
            if (columnID != 0)
            {
                // Only column 0 opens an editor. Every other column is either not editable or
                // edited through list options in AskEditToolControlCallback.
                return Tree.BeginLabelEditState.Disallow;
            }
            else
            {
                return Tree.BeginLabelEditState.Allow;
            }
        }

        /// <summary>
        /// 编辑结束回调
        /// </summary>
        private Tree.EndLabelEditState OnEndLabelEditCallback(Tree tree, Node node, int columnID, string editedText)
        {
            // Works on the current tool rather than the node passed in. The edited column must map
            // to the ToolName property, otherwise the text is rejected.
            var currentLib = treeManagerLibrary.CurrentDataRow;
            var CurrentTool = treeManagerTools.CurrentDataRow;
            PropertyInfo editedProp = GalnoZo.PubClass.GetPropertyByColumnTitle(CurrentTool.GetType(), tree.GetColumnTitle(columnID));
            if (editedProp == null || editedProp.Name != nameof(Tool.ToolName)) return Tree.EndLabelEditState.RejectText;
            // Unchanged text is rejected, so nothing is written.
            if (CurrentTool.ToolName == editedText) return Tree.EndLabelEditState.RejectText;
            string newName = editedText;
            // 检查是否已存在
            var isExist = currentLib.Tools.Any(d =>
                    d.ToolName.Equals(newName, StringComparison.OrdinalIgnoreCase));

            // The name check ignores letter case and includes the tool being edited, so changing
            // only the case of its own name is refused.
            if (isExist)
            {
                theUI.NXMessageBox.Show(Labels.Add_Tool, NXMessageBox.DialogType.Warning, Labels.The_tool_name_already_exists);
                return Tree.EndLabelEditState.RejectText;
            }
            // Only the data is changed here. Accepting the text lets the tree keep the edited
            // label in the cell.
            CurrentTool.ToolName = newName;
            return Tree.EndLabelEditState.AcceptText;
        }

        #endregion
    }
}
