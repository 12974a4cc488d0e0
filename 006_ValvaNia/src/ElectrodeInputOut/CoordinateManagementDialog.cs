/*
 * Lists the work part's saved Cartesian coordinate systems in an NX BlockStyler tree and lets the
 * user create, delete, rename and mark them as default. dialogShown_cb builds the two columns and
 * the allowed name list, then LoadData fills the tree. Every later change to the part is followed
 * by a fresh LoadData, which rebuilds both the tree and the keyValues map from tree node to
 * coordinate system. Selecting a node moves the WCS onto that coordinate system and records it in
 * CurrentNode and CurrentCoordinate, which the delete and default buttons act on. Names are edited
 * through a list box offered only in the first column, and the chosen name is written straight
 * onto the NX object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace ValvaNia.ElectrodeInputOut
{
    /// <summary>
    /// The dialog blocks are looked up in initialize_cb, so every handler that touches them depends
    /// on that callback having run; nameList and treeManager are only set later, in dialogShown_cb.
    /// </summary>
    public class CoordinateManagementDialog : DialogBase
    {
        /// <summary>
        /// The name key
        /// </summary>
        public string SelectName { get; set; } = string.Empty;

        /// <summary>
        /// CustomizeKey
        /// </summary>
        public const string customizeKey = "CoordinateManagementDialog-TreeControl";

        /// <summary>
        /// The tree manager
        /// </summary>
        public TreeManager<object> treeManager;

        /// <summary>
        /// The dialog blocks
        /// </summary>
        private ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.Button buttonNew;
        private NXOpen.BlockStyler.Button buttonDelete;
        private NXOpen.BlockStyler.Button buttonDefault;
        /// <summary>
        /// Saves the WCS as it currently stands, whereas buttonNew first asks the user to pick a
        /// coordinate system.
        /// </summary>
        private NXOpen.BlockStyler.Button buttonNewFromWcs;

        /// <summary>
        /// The key values
        /// </summary>
        Dictionary<Node, CartesianCoordinateSystem> keyValues = new Dictionary<Node, CartesianCoordinateSystem>();

        /// <summary>
        /// The current node
        /// </summary>
        Node CurrentNode = null;

        /// <summary>
        /// Gets or sets the name list.
        /// </summary>
        /// <value>The name list.</value>
        List<string> nameList { get; set; }

        /// <summary> 
        /// curName
        /// </summary>
        string curName { get; set; } = string.Empty;

        /// <summary>
        /// CurrentCoordinateSystem
        /// </summary>
        public CartesianCoordinateSystem CurrentCoordinate { get; set; } = null;

        /// <summary>
        /// The uf session
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();

        /// <summary>
        /// Gets the dlx resource.
        /// </summary>
        /// <value>The dlx resource.</value>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CoordinateManagementDialog;

        /// <summary>
        /// Gets the DLX lable resource.
        /// </summary>
        /// <value>The DLX lable resource.</value>
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeInputOut.CoordinateManagementRes.ResourceManager;

        /// <summary>
        /// Apply按钮事件
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // A configured layer of 0 is replaced by 256, the same fallback update_cb uses when it
            // places new coordinate systems, so Apply acts on the layer those objects were put on.
            int Layer = ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
            if (Layer == 0)
                Layer = 256;
            ufs.Layer.SetStatus(Layer, 4);
            // Column layout is saved on Apply and on Cancel alike; the null check covers a dialog
            // closed before dialogShown_cb created the manager.
            treeManager?.SaveColumnLayout();
            return 0;
        }

        /// <summary>
        /// Cancel回调
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            treeManager?.SaveColumnLayout();
            return base.Cancel_cb();
        }

        /// <summary>
        /// dialogShown事件
        /// </summary>
        public override void dialogShown_cb()
        {
            //初始化
            InitTree();

            //加载坐标系
            LoadData();

            // 2. 自动选中逻辑
            if (!string.IsNullOrEmpty(SelectName) && keyValues.Count > 0)
            {
                // 在 keyValues 中寻找 DisplayText 匹配 SelectName 的节点
                var targetNode = keyValues.Keys
                    .Where(n => n.DisplayText == SelectName)
                    .FirstOrDefault();

                // SelectName is compared with each node's DisplayText using an exact,
                // case-sensitive match; with several matches the first key found is used, and no
                // match leaves the tree unselected.
                if (targetNode != null)
                {
                    // 3. 执行选中
                    tree_control0.SelectNode(targetNode, true, true);
                }
            }
        }

        /// <summary>
        /// 构建回调
        /// </summary>
        public override void initialize_cb()
        {
            // Assign Names to UIBlocks
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            // The casts rely on these block names matching the blocks in the dialog layout loaded
            // from DlxResource.
            tree_control0 = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonNew = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNew");
            buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");
            buttonDefault = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDefault");
            // The tree hooks are wired before any node exists; selection drives the WCS and the
            // delete and default buttons, while the two edit handlers together implement renaming.
            tree_control0.SetOnSelectHandler(OnSelectcallback);
            tree_control0.SetAskEditControlHandler(AskEditControlCallback);
            tree_control0.SetOnEditOptionSelectedHandler(OnEditOptionSelectedCallback);
            buttonNewFromWcs = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNewFromWcs");
            //初始化控件可用性
            buttonDefault.GetProperties().SetLogical("Enable", false);
            buttonDelete.GetProperties().SetLogical("Enable", false);
            buttonDefault.Show = false;
        }

        /// <summary>
        /// Ons the edit option selected callback.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="node">The node.</param>
        /// <param name="columnID">The column identifier.</param>
        /// <param name="selectedOptionID">The selected option identifier.</param>
        /// <param name="selectedOptionText">The selected option text.</param>
        /// <param name="type">The type.</param>
        /// <returns>Tree.EditControlOption.</returns>
        public Tree.EditControlOption OnEditOptionSelectedCallback(Tree tree, Node node, int columnID,
            int selectedOptionID, string selectedOptionText, Tree.ControlType type)
        {
            // Re-enables New, which AskEditControlCallback disabled while the list box was open;
            // this happens even when the edit is then rejected.
            buttonNew.Enable = true;
            // Only column 0 holds names; edits on other columns, on nodes not in keyValues, or
            // with empty text are rejected and leave the object name unchanged.
            if (columnID != 0 || !keyValues.ContainsKey(node) || string.IsNullOrEmpty(selectedOptionText))
                return Tree.EditControlOption.Reject;
            var csys = keyValues[node];
            // The name is set through UF on the object tag, so it reaches the part immediately
            // rather than on Apply.
            ufs.Obj.SetName(csys.Tag, selectedOptionText);
            // Remembered so that the next list box opens with this name preselected.
            curName = selectedOptionText;
            return Tree.EditControlOption.Accept;
        }

        /// <summary>
        /// Asks the edit control callback.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="node">The node.</param>
        /// <param name="columnID">The column identifier.</param>
        /// <returns>Tree.ControlType.</returns>
        public Tree.ControlType AskEditControlCallback(Tree tree, Node node, int columnID)
        {
            // Column 0 gets a list box of the configured names; every other column reports no edit
            // control.
            if (columnID == 0)
            {
                // The index falls back to 0 when curName is not in the list. For example, nameList
                // [TOP, SIDE] with curName SIDE gives index 1, and an empty curName gives 0, the
                // first entry.
                int index = 0;
                if (nameList.Contains(curName))
                    index = nameList.IndexOf(curName);
                //传入下拉选项
                tree.SetEditOptions(nameList.ToArray(), index);
                // New stays disabled until OnEditOptionSelectedCallback or a selection event
                // re-enables it.
                buttonNew.Enable = false;
                return Tree.ControlType.ListBox;
            }
            else
                return Tree.ControlType.None;
        }

        /// <summary>
        /// Initializes the tree.
        /// </summary>
        private void InitTree()
        {
            // The keys MtName and MtLayer are the same names given to the dynamic node properties
            // in LoadDataToListView.
            List<ColumnInfo> lists = new List<ColumnInfo>();
            lists.Add(new ColumnInfo("MtName", CoordinateManagementRes.Mt_Name, 200, 0));
            lists.Add(new ColumnInfo("MtLayer", CoordinateManagementRes.Mt_Layer, 80, 1));
            // Created in dialogShown_cb, after initialize_cb, which is why apply_cb and Cancel_cb
            // guard against a null manager.
            treeManager = new TreeManager<object>(tree_control0, customizeKey, lists.ToArray());
            nameList = new List<string>();
            // Names may be separated by ';' or ','. Empty pieces are dropped before trimming, so
            // "TOP; SIDE,,BOTTOM" gives TOP, SIDE and BOTTOM, while a piece made only of spaces
            // survives and becomes an empty entry.
            var werer = ConfigData.Config.CoordinateNames.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries)
                      .ToList();
            foreach (var item in werer)
            {
                nameList.Add(item.Trim());
            }
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        private void LoadData()
        {
            // The tree and the map are cleared together, so every Node held before this call,
            // including CurrentNode, no longer appears in keyValues.
            DelAllNodes();
            keyValues.Clear();
            foreach (CartesianCoordinateSystem coordinate in Session.GetSession().Parts.Work.CoordinateSystems)
            {
                // Temporary coordinate systems are skipped; the same filter is used when update_cb
                // resets the default flag.
                if (coordinate.IsTemporary)
                    continue;
                LoadDataToListView(coordinate);
            }
        }

        /// <summary>
        /// 鼠标选中回调事件
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="node">The node.</param>
        /// <param name="columnID">The column identifier.</param>
        /// <param name="Selected">if set to <c>true</c> [selected].</param>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            // New is re-enabled on any selection event, which ends the disabled state set while a
            // name list box was open.
            buttonNew.Enable = true;
            // Events for nodes outside keyValues are ignored, leaving the current selection and
            // the buttons as they were.
            if (!keyValues.ContainsKey(node)) return;
            CartesianCoordinateSystem csys = keyValues[node];
            if (Selected)
            {
                CurrentNode = node;
                CurrentCoordinate = csys;
                buttonDefault.GetProperties().SetLogical("Enable", true);
                buttonDelete.GetProperties().SetLogical("Enable", true);
                // Selecting a node moves the work part WCS onto that coordinate system's origin
                // and orientation, so a later save from the WCS starts from this frame.
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(csys.Origin, csys.Orientation.Element);
            }
            else
            {
                // Deselection clears the state that Delete and Default act on and disables both
                // buttons.
                CurrentCoordinate = null;
                CurrentNode = null;
                buttonDefault.GetProperties().SetLogical("Enable", false);
                buttonDelete.GetProperties().SetLogical("Enable", false);
            }
        }

        /// <summary>
        /// Dels all nodes.
        /// </summary>
        private void DelAllNodes()
        {
            treeManager?.ClearNode();
        }

        /// <summary>
        /// Loads the data to list view.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        private void LoadDataToListView(CartesianCoordinateSystem coordinate)
        {
            // Unnamed coordinate systems are shown by their journal identifier instead.
            string name = coordinate.Name;
            if (string.IsNullOrEmpty(name))
                name = coordinate.JournalIdentifier;
            bool DefaultCoordinates = false;
            // A missing attribute counts as not default; a present value is cast to bool, so it
            // must have been stored as a bool, as update_cb does.
            object DefaultCoordinatesValue = PropertyTool.GetAttribute(coordinate, "Default_Coordinates");
            if (DefaultCoordinatesValue != null)
                DefaultCoordinates = (bool)DefaultCoordinatesValue;
            string IsDefaultCoordinate = string.Empty;
            if (DefaultCoordinates)
            {
                IsDefaultCoordinate = CoordinateManagementRes.Mt_True;
            }

            //MtName,MtLayer
            object cDynamic = ReflectionTool.GetDynamic("CoordinateNodeData", new List<string>() { "MtName", "MtLayer" });
            ReflectionTool.SetDynamicProperty(cDynamic, "MtName", name);
            ReflectionTool.SetDynamicProperty(cDynamic, "MtLayer", coordinate.Layer.ToString());
            // Created as a root node with no parent; when treeManager is null the node is null and
            // the coordinate system is left out of keyValues.
            Node node = treeManager?.CreateNode(null, null, cDynamic, "Mt_Coordinate_a", 0);

            if (node != null)
                keyValues.Add(node, coordinate);
        }

        /// <summary>
        /// 回调函数与检查
        /// </summary>
        /// <param name="block">回调块</param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            // Each button branch returns 0, and any exception raised in them is caught below and
            // shown in a message box instead of propagating.
            try
            {
                // 工具栏执行动作
                if (block == buttonNew)
                {//创建
                    // init draws temporary guide lines around picked bodies or faces and returns
                    // false when nothing is picked, in which case nothing is created.
                    SelectCoordinate select = new SelectCoordinate();
                    if (select.init())
                    {
                        // SelectCsys removes the guide lines and returns null if the pick is not
                        // confirmed.
                        CoordinatesData data = select.SelectCsys();
                        if (data != null)
                        {
                            int Layer = ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
                            if (Layer == 0)
                                Layer = 256;
                            // The picked frame is applied to the WCS first, and saving the WCS
                            // then creates a new persistent coordinate system from it.
                            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(data.OriginPoint, data.PartM3x3);
                            CartesianCoordinateSystem NowCoordinateSystem = Session.GetSession().Parts.Work.WCS.Save();
                            ufs.Obj.SetLayer(NowCoordinateSystem.Tag, Layer);
                            // The name is WCS followed by the current time formatted as
                            // yyMMddHHmmss, a two-digit year down to seconds.
                            string now = "WCS" + DateTime.Now.ToString("yyMMddHHmmss");
                            NowCoordinateSystem.SetName(now);
                            ufs.Layer.SetStatus(Layer, 2);
                            // keyValues still reflects the tree before this save, so a count of 0
                            // means no coordinate system was listed, and the new one becomes the
                            // default.
                            if (keyValues.Count == 0)
                            {
                                //第一个坐标系设为默认坐标系
                                PropertyTool.SetAttribute(NowCoordinateSystem, "Default_Coordinates", true);
                            }
                            // The rebuild gives the new object a node; the last key in keyValues
                            // is then selected.
                            LoadData();
                            tree_control0.SelectNode(keyValues.Keys.LastOrDefault(), true, true);
                        }
                    }
                    return 0;
                }
                else if (block == buttonDelete)
                {//删除
                    if (CurrentCoordinate != null)
                    {
                        // The object is deleted from the part first and then dropped from the map
                        // and the tree, so no rebuild is needed.
                        ufs.Obj.DeleteObject(CurrentCoordinate.Tag);
                        keyValues.Remove(CurrentNode);
                        tree_control0.DeleteNode(CurrentNode);
                        CurrentCoordinate = null;
                        CurrentNode = null;
                        buttonDefault.GetProperties().SetLogical("Enable", false);
                        buttonDelete.GetProperties().SetLogical("Enable", false);
                        buttonNew.Enable = true;
                    }
                    return 0;
                }
                else if (block == buttonDefault)
                {//设为默认
                    if (CurrentCoordinate != null)
                    {
                        // Every non-temporary coordinate system is reset to false before the
                        // current one is set to true, leaving only the current one flagged.
                        foreach (CartesianCoordinateSystem item in Session.GetSession().Parts.Work.CoordinateSystems)
                        {
                            if (item.IsTemporary)
                                continue;
                            PropertyTool.SetAttribute(item, "Default_Coordinates", false);
                        }
                        PropertyTool.SetAttribute(CurrentCoordinate, "Default_Coordinates", true);
                        LoadData();
                        // LoadData replaced every node, so the node is found again by matching the
                        // object Tag; if none matches, FirstOrDefault yields a null key and
                        // nothing is selected.
                        CurrentNode = keyValues.FirstOrDefault(p => p.Value.Tag == CurrentCoordinate.Tag).Key;
                        if (CurrentNode != null) tree_control0.SelectNode(CurrentNode, true, true);
                    }
                    return 0;
                }
                else if (block == buttonNewFromWcs)
                { // 从WCS创建
                    int Layer = ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
                    if (Layer == 0) Layer = 256;
                    // Same layer, naming and first-default rules as buttonNew, but without any
                    // pick.
                    CartesianCoordinateSystem NowCoordinateSystem = Session.GetSession().Parts.Work.WCS.Save();
                    ufs.Obj.SetLayer(NowCoordinateSystem.Tag, Layer);
                    ufs.Layer.SetStatus(Layer, 2);
                    string now = "WCS" + DateTime.Now.ToString("yyMMddHHmmss");
                    NowCoordinateSystem.SetName(now);
                    if (keyValues.Count == 0)
                    {
                        PropertyTool.SetAttribute(NowCoordinateSystem, "Default_Coordinates", true);
                    }
                    LoadData();
                    var lastNode = keyValues.Keys.LastOrDefault();
                    if (lastNode != null) tree_control0.SelectNode(lastNode, true, true);
                    return 0;
                }
                return 0;
            }
            catch (Exception)
            {
                // Returns 0 after the message, the same value as the normal paths.
                UI.GetUI().NXMessageBox.Show(CoordinateManagementRes.SelectionError, NXMessageBox.DialogType.Error,
                    "不能选择单一平面，请选择实体或具有厚度的几何体。");
                return 0;
            }
        }
    }

}
