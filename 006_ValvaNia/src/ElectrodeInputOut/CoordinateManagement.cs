/*
 * Lists the work part's non-temporary Cartesian coordinate systems in a tree, with name and layer
 * columns, and lets the user pick, create, delete, rename or mark one. CoordinateObjs maps each
 * tree node to its system and is rebuilt by CoordinateObjsInit after each creation or default
 * marking. OnSelectcallback records the current node and system, moves the WCS onto that system,
 * and enables the buttons that act on it; update_cb reads this state. The name cell edits through
 * a combo box of names from config, and choosing one renames the object. The static entry points
 * open the dialog, and GetCurCoordinate returns whichever system is current when Show returns.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.BlockStyler;
using System.Linq;
using NXOpen.UF;
using ValvaNia.Base;
using ValvaNia.Utils;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeInputOut
{
    /// <summary>
    /// 坐标系管理。
    /// </summary>
    public class CoordinateManagement
    {
        /// <summary>
        /// Opens the dialog with no system selected in advance.
        /// </summary>
        public static void Main()
        {
            CoordinateManagementDialog headerMainDialog = new CoordinateManagementDialog();
            headerMainDialog.Show();
        }
        /// <summary>
        /// 获取单个坐标系弹窗
        /// </summary>
        /// <returns></returns>
        public static CartesianCoordinateSystem GetCurCoordinate(string selectName)
        {
            // SelectName is matched against node display text in dialogShown_cb. The returned
            // value is null if nothing is selected, or if the last action was a deselection or a
            // delete.
            CoordinateManagementDialog headerMainDialog = new CoordinateManagementDialog();
            headerMainDialog.SelectName = selectName;
            headerMainDialog.Show();
            return headerMainDialog.CurrentCoordinate;
        }
    }

    public class CoordinateManagementDialog : DialogBase
    {
        #region Designer Variables
        /// <summary>
        /// This key is given to TreeManager, and the column layout is saved under it on OK and
        /// Cancel.
        /// </summary>
        public const string customizeKey = "CoordinateManagementDialog-TreeControl";
        public TreeManager<object> treeManager;
        ScrolledWindow scrolledWindow;
        Tree tree_control0;
        Button buttonNew;
        Button buttonDelete;
        Button buttonDefault;
        #endregion

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CoordinateManagementDialog;

        protected override System.Resources.ResourceManager DlxLableResource => CoordinateManagementRes.ResourceManager;

        /// <summary>
        /// 自动选择项。
        /// </summary>
        public string SelectName { get => selectName; set => selectName = value; }
        string selectName = "";
        /// <summary>
        /// Keys come only from the latest refill, because CoordinateObjsInit clears the map first.
        /// A node held from before a refill is no longer a key.
        /// </summary>
        Dictionary<Node, CartesianCoordinateSystem> CoordinateObjs;
        /// <summary>
        /// This is set together with currentCoordinate in OnSelectcallback, and both are cleared on
        /// deselection or delete.
        /// </summary>
        Node currentNode = null;
        public CartesianCoordinateSystem CurrentCoordinate { get => currentCoordinate; set => currentCoordinate = value; }
        CartesianCoordinateSystem currentCoordinate = null;

        #region 对话框内部方法

        UFSession theUfSession;

        /// <summary>
        /// OK按钮回调动作
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // A configured layer of 0 is treated as unset, and layer 256 is used instead. The New
            // button applies the same rule.
            int coordinateLayer = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
            if (coordinateLayer == 0)
            {
                coordinateLayer = 256;//默认坐标系，层
            }
            // Makes the coordinate layer inactive when OK is pressed.
            theUfSession.Layer.SetStatus(coordinateLayer, UFConstants.UF_LAYER_INACTIVE_LAYER);
            // The null-conditional is needed because treeManager is created only in
            // dialogShown_cb.
            treeManager?.SaveColumnLayout(true);
            return 0;
        }
        /// <summary>
        /// 取消按钮回调事件
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            treeManager?.SaveColumnLayout(true);
            return base.Cancel_cb();
        }
        /// <summary>
        /// 控制对话框初始状态
        /// </summary>
        public override void dialogShown_cb()
        {
            // The tree manager must exist before the refill. Otherwise CreateNode through ?.
            // returns null and no system gets a node.
            initTreeControl();
            CoordinateObjsInit();
            if (!string.IsNullOrEmpty(SelectName) && CoordinateObjs.Count > 0)
            {
                // When several nodes share the name, the first match in map order is selected.
                var node = CoordinateObjs.Keys.Where(a => a.DisplayText == SelectName).FirstOrDefault();
                if (node != null)
                {
                    tree_control0.SelectNode(node, true, true);
                }
            }
        }
        /// <summary>
        /// 初始化事件
        /// </summary>
        public override void initialize_cb()
        {
            // Binds the blocks and the tree callbacks. Delete and Default stay disabled until a
            // node is selected.
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonNew = (Button)theDialog.TopBlock.FindBlock("buttonNew");
            buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
            buttonDefault = (Button)theDialog.TopBlock.FindBlock("buttonDefault");

            tree_control0.SetOnSelectHandler(OnSelectcallback);
            tree_control0.SetAskEditControlHandler(AskEditControlCallback);
            tree_control0.SetOnEditOptionSelectedHandler(OnEditOptionSelectedCallback);

            buttonDefault.GetProperties().SetLogical("Enable", false);
            buttonDelete.GetProperties().SetLogical("Enable", false);
            // The Default button is hidden here and never shown again in this class, so its
            // update_cb branch runs only if something else shows it.
            buttonDefault.Show = false;
        }
      
        public Tree.EditControlOption OnEditOptionSelectedCallback(Tree tree, Node node, int columnID, int selectedOptionID, string selectedOptionText, Tree.ControlType type)
        {
            // Turns New back on, because AskEditControlCallback disables it while the combo box is
            // open.
            buttonNew.Enable = true;
          
            // Only the name column of a known node accepts a non-empty choice. Anything else
            // cancels the edit, and the object keeps its name.
            if (columnID != 0 || !CoordinateObjs.ContainsKey(node) || string.IsNullOrEmpty(selectedOptionText))
            {
                return Tree.EditControlOption.Cancel;
            }
            var coordinateSystem = CoordinateObjs[node];
            theUfSession.Obj.SetName(coordinateSystem.Tag, selectedOptionText);

            // The chosen name is remembered so that the next combo box opens with it selected.
            StandardCoord = selectedOptionText;
          
            return Tree.EditControlOption.Accept;
        }

        /// <summary>
        /// Only column 0 can be edited, and it opens a combo of configured names. The combo starts
        /// at the last chosen name, or at index 0 when that name is not in the list, as for the
        /// initial "".
        /// </summary>
        public Tree.ControlType AskEditControlCallback(Tree tree, Node node, int columnID)
        {
            if (columnID == 0)
            {
                int index = 0;
                if (StandardCoordinates.Contains(StandardCoord))
                {
                    index = StandardCoordinates.IndexOf(StandardCoord);
                }
                tree.SetEditOptions(StandardCoordinates.ToArray(), index);
                buttonNew.Enable = false;
                return Tree.ControlType.ComboBox;
            }
            return Tree.ControlType.None;

        }

        #endregion
        private void initTreeControl()
        {
            //定义树形控件的列信息
            List<ColumnInfo> treeColumnInfos = new List<ColumnInfo>();
            treeColumnInfos.Add(new ColumnInfo("MtName", CoordinateManagementRes.Mt_Name, 200, 0));
            treeColumnInfos.Add(new ColumnInfo("MtLayer", CoordinateManagementRes.Mt_Layer, 80, 1));
           
            treeManager = new TreeManager<object>(tree_control0, customizeKey, treeColumnInfos.ToArray());

            // Names are split on ';' and ',' and then trimmed, so "A; B,C" gives A, B, C.
            StandardCoordinates = new List<string>();
            foreach (var item in ConfigData.Config.CoordinateNames.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList())
            {
                StandardCoordinates.Add(item.Trim());
            }
           
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void CoordinateObjsInit()
        {
            // Clears the tree and the map, then adds one node per saved system in the work part's
            // enumeration order. Temporary systems are skipped.
            treeManager?.ClearNode();
            CoordinateObjs.Clear();

            foreach (CartesianCoordinateSystem cc in Session.GetSession().Parts.Work.CoordinateSystems)
            {
                if (cc.IsTemporary == true)
                {
                    continue;
                }
                CoordinateInit(cc);
            }
        }
        /// <summary>
        /// 树状坐标系表添加配置
        /// </summary>
        /// <param name="cc"></param>
        private void CoordinateInit(CartesianCoordinateSystem cc)
        {
            // A system with no name is listed under its journal identifier.
            string coordName = cc.Name;
            if (string.IsNullOrEmpty(coordName))
            {
                coordName = cc.JournalIdentifier;
            }

            // The property names MtName and MtLayer match the column keys set in initTreeControl,
            // which is how each value reaches its column. The layer number is stored as text.
            var NodeData = ReflectionTool.GetDynamic("CoordinateNodeData", new List<string>() { "MtName", "MtLayer" });
            ReflectionTool.SetDynamicProperty(NodeData, "MtName", coordName);
            ReflectionTool.SetDynamicProperty(NodeData, "MtLayer", cc.Layer.ToString());
            
            // A node is recorded only when one was created, so the map and the tree hold the same
            // systems.
            var node = treeManager?.CreateNode(null, null, NodeData, "Mt_Coordinate_a", 0, true);
            if (node != null)
                CoordinateObjs.Add(node, cc);
        }

        /// <summary>
        /// 选中节点, 添加当前坐标系
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            // Events for nodes not in the map only re-enable New. Selecting a node moves the WCS
            // to that system's origin and orientation; deselecting it clears the current selection
            // and disables Delete and Default.
            buttonNew.Enable = true;
            if (CoordinateObjs.ContainsKey(node))
            {
                CartesianCoordinateSystem cartesian = CoordinateObjs[node];
                if (Selected == true)
                {
                    currentNode = node;
                    CurrentCoordinate = cartesian;
                    // Enable 按钮（默认和删除）
                    buttonDefault.GetProperties().SetLogical("Enable", true);
                    buttonDelete.GetProperties().SetLogical("Enable", true);
                    Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(cartesian.Origin, cartesian.Orientation.Element);// 将给定的绝对坐标系设置用户相对坐标系（可能）
                }
                else
                {
                    CurrentCoordinate = null;
                    currentNode = null;
                    buttonDefault.GetProperties().SetLogical("Enable", false);
                    buttonDelete.GetProperties().SetLogical("Enable", false);
                }
            }
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Creates a system by placing the WCS on the one the user picks and saving the WCS
                // as a new object. The object goes onto the coordinate layer and is named WCS plus
                // twelve digits: two each for year, month, day, hour, minute and second.
                if (block == buttonNew)
                {
                    //新建
                    var cartesianDialog = new SelectCoordinate();
                    if (cartesianDialog.init())
                    {
                       var mole = cartesianDialog.SelectCsys();
                        if (mole != null)
                        {
                            int Layer = GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.CoordinateLayer;
                            if (Layer == 0)
                            {
                                Layer = 256;//默认坐标系，层
                            }
                            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(mole.OriginPoint, mole.PartM3x3);
                            var cartesianCoordinates= Session.GetSession().Parts.Work.WCS.Save();
                            theUfSession.Obj.SetLayer(cartesianCoordinates.Tag,Layer);
                            string coordName = "WCS" + DateTime.Now.ToString("yyMMddHHmmss");
                            cartesianCoordinates.SetName(coordName);
                            // The layer is made active here. apply_cb sets the same layer inactive
                            // when OK is pressed.
                            theUfSession.Layer.SetStatus(Layer, UFConstants.UF_LAYER_ACTIVE_LAYER);
                            //坐标系为0个，就加属性
                            if (CoordinateObjs.Count == 0)
                            {
                                PropertyTool.SetAttribute(cartesianCoordinates, "Default_Coordinates", true);
                            }

                            CoordinateObjsInit();
                            //定位到当前坐标系
                            tree_control0.SelectNode(CoordinateObjs.Keys.LastOrDefault(), true, true);

                            
                        }
                    }
                }
                else if (block == buttonDelete)
                {
                    if (CurrentCoordinate != null)
                    {
                        // Deletes the NX object first, then removes the node from the map and the
                        // tree, so the map never points at a deleted system.
                        theUfSession.Obj.DeleteObject(CurrentCoordinate.Tag);

                        CoordinateObjs.Remove(currentNode);                        
                        tree_control0.DeleteNode(currentNode);
                        
                        CurrentCoordinate = null;
                        currentNode = null;
                        //清空
                        buttonDefault.GetProperties().SetLogical("Enable", false);
                        buttonDelete.GetProperties().SetLogical("Enable", false);
                    }
                }
                else if (block == buttonDefault)
                {
                    // Every saved system gets Default_Coordinates set to false before the selected
                    // one is set to true, so only one system is marked. After the refill the node of
                    // CurrentCoordinate is looked up again and selected.
                    if(CurrentCoordinate!=null)
                    {
                        //清理默认坐标系为 false
                        foreach (CartesianCoordinateSystem cartersian in Session.GetSession().Parts.Work.CoordinateSystems)
                        {
                            if (cartersian.IsTemporary == false)
                            {
                                PropertyTool.SetAttribute(cartersian, "Default_Coordinates", false);
                            }
                        }
                        PropertyTool.SetAttribute(CurrentCoordinate, "Default_Coordinates", true);
                        
                        //重绘 Tree属性界面
                        CoordinateObjsInit();
                        // Finds the refilled node by matching object tags, because the node held
                        // before the refill is no longer a key.
                        currentNode = CoordinateObjs.FirstOrDefault(p => p.Value.Tag == CurrentCoordinate.Tag).Key;
                        if (currentNode != null)
                        {
                            tree_control0.SelectNode(currentNode, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


        public CoordinateManagementDialog()
        {
            // The UF session and the map are created here, before any callback uses them.
            theUfSession = UFSession.GetUFSession();
            CoordinateObjs = new Dictionary<Node, CartesianCoordinateSystem>();
        }

        /// <summary>
        /// Built in initTreeControl, so this is null until dialogShown_cb has run.
        /// </summary>
        private List<string> StandardCoordinates { get => standardCoordinates; set => standardCoordinates = value; }
        private List<string> standardCoordinates;

        /// <summary>
        /// Holds the last name applied through the combo box. It starts as "", which selects index
        /// 0.
        /// </summary>
        private string StandardCoord { get => standardCoord; set => standardCoord = value; }
        private string standardCoord = "";
    }
}
