/*
 * Collects engage (region start) settings for one existing CAM operation in an NX Block Styler
 * dialog and writes them into that operation's non-cutting moves. initialize_cb looks up the
 * blocks, and dialogShown_cb binds the point tree to pointList through a TreeManager. The user
 * then adds or replaces points with the point block and deletes them through the tree's context
 * menu. On apply, apply_cb reads the operation's subtype, opens the matching milling builder and
 * hands it to EngagePointSet, which copies the distances, start type and listed points into the
 * builder and commits. pointList is the shared state: the tree displays it and EngagePointSet
 * turns it into part points.
 */
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The dialog layout comes from DlxResource and its labels from DlxLableResource; the callbacks
    /// below are overrides invoked by the Block Styler framework through DialogBase.
    /// </summary>
    public  class EngagePointDialog : DialogBase
    {
        private NXOpen.BlockStyler.Group group0;
        private Label label0;
        private DoubleBlock doubleDistance;
        private Enumeration enumUnit1;
        private NXOpen.BlockStyler.Group group;
        private Enumeration enumStartPoint;
        private SpecifyPoint point0;
        private Tree treePoint;
        private Enumeration enum02;
        private Label label01;
        private DoubleBlock doublePointDistance;
        private Enumeration enumUnit2;
        private NXOpen.CAM.Operation Operation { get; set; }
        private Part WorkPart { get; set; }
        /// <summary>
        /// Passed unchanged to the TreeManager constructor together with the tree block and column
        /// definitions.
        /// </summary>
        private string key = "359ed340-bec7-4317-9427-755a46cd382c";
        private TreeManager<TreePointDisplay> treePointManager;
        /// <summary>
        /// Single source of truth for the engage points: the tree is refreshed from this list, and
        /// EngagePointSet reads it in order.
        /// </summary>
        private List<TreePointDisplay> pointList = new List<TreePointDisplay>();


        /// <summary>
        /// Keys must match the enumeration block's option strings exactly; any other string makes
        /// the lookup in EngagePointSet throw, which apply_cb reports as an error.
        /// </summary>
        private static Dictionary<string, NcmSubopBuilder.DefaultRegionStartTypes> defaultRegionStartTypes = new Dictionary<string, NcmSubopBuilder.DefaultRegionStartTypes>
        {
            { "Corner",NcmSubopBuilder.DefaultRegionStartTypes  .Corner},
            { "Mid Point",NcmSubopBuilder.DefaultRegionStartTypes.MidPoint}
        };
        /// <summary>
        /// Shared by both unit enumerations: "mm" keeps the value in part units, while "% Tool
        /// Diameter" makes it depend on the tool.
        /// </summary>
        private static Dictionary<string, ParamValueIntent> paramValueIntent = new Dictionary<string, ParamValueIntent>
        {
            { "mm",ParamValueIntent.PartUnits},
            { "% Tool Diameter",ParamValueIntent.ToolDep}
        };
        /// <summary>
        /// Turns the enum02 choice into the flag that tells the builder whether the effective
        /// distance is used.
        /// </summary>
        private static Dictionary<string, bool> useEffectDist = new Dictionary<string, bool> 
        {
            { "Specify",true},
            { "None",false}
        };

        /// <summary>
        /// Resolves the operation by name in the current work part's CAM setup when the dialog is
        /// constructed. WorkPart is not set here, only later in LoadBaseData.
        /// </summary>
        public EngagePointDialog(string operationName)
        {
            Operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationName);
        }

        private void LoadBaseData()
        {
            // apply_cb and EngagePointSet use WorkPart, so applying relies on dialogShown_cb
            // having run first.
            WorkPart = theSession.Parts.Work;
            List<ColumnInfo> columnInfos = new List<ColumnInfo>()
            {
                new ColumnInfo("x", "X", 100,0),
                new ColumnInfo("y", "Y", 100,0),
                new ColumnInfo("z", "Z", 100,0)
            };
            // treePoint must already have been found by initialize_cb; creating the manager
            // earlier would pass a null tree.
            treePointManager = new TreeManager<TreePointDisplay>(treePoint, key, columnInfos.ToArray());
            // Binding the list by reference lets later Add, Remove and index writes show up after
            // RefreshNode.
            treePointManager.DataSource = pointList;
        }


        protected override byte[] DlxResource => global::PelvaLio.Properties.Resources.EngagePointDialog;

        protected override ResourceManager DlxLableResource => EngagePointRes.ResourceManager;




        // ------------------------------------------------------------------------------

        // ------------------------------------------------------------------------------
        ///回调例程: 要应用的应用程序
        // ------------------------------------------------------------------------------
        public override int apply_cb()
        {
            int errorCode = 0;
            int type;
            int subType;//返回操作对象的类型 type 和子类型 subType（例如是固定轴铣、型腔铣还是钻孔）。
            // Only the subtype drives the switch below; type is read but not used.
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(Operation.Tag, out type, out subType);
            try
            {
                // Each milling case opens the builder that matches its subtype for the same
                // operation and shares EngagePointSet. Subtype 210 and any unlisted subtype leave
                // the operation untouched and still return 0.
                switch (subType)
                {
                    case 210://钻攻
                        break;
                    case 261://面铣
                        FaceMillingBuilder faceMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation);
                        EngagePointSet(faceMillingBuilder);
                        break;
                    case 110://平面铣
                        PlanarMillingBuilder planarMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);
                        EngagePointSet(planarMillingBuilder);
                        break;
                    case 260://型腔铣
                        CavityMillingBuilder cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                        EngagePointSet(cavityMillingBuilder);
                        break;
                    case 263://等高
                        ZLevelMillingBuilder zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                        EngagePointSet(zLevelMillingBuilder);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing dictionary key or builder error, sets a nonzero
                // code and shows the full exception text.
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return errorCode;
        }


        // ------------------------------------------------------------------------------
        ///<summary>
        /// 显示此对话框。
        /// </summary>
        public NXOpen.UIStyler.DialogResponse Show()
        {
            try
            {
                theDialog.Show();
            }
            catch (Exception ex)
            {
                //---- 输出未处理的异常 ----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // The returned response is the same whether or not theDialog.Show succeeds.
            return NXOpen.UIStyler.DialogResponse.Invalid;
        }

        // ------------------------------------------------------------------------------
        /// <summary>
        ///  回调例程: 在对话框显示后执行
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // Runs after initialize_cb, so the tree block used by LoadBaseData is already
                // resolved.
                LoadBaseData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        public override void initialize_cb()
        {
            try
            {
                // Each name string must match a block ID in the dialog resource; a mismatch leaves
                // the field null and makes the cast or later use fail.
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                doubleDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDistance");
                enumUnit1 = (Enumeration)theDialog.TopBlock.FindBlock("enumUnit1");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                enumStartPoint = (Enumeration)theDialog.TopBlock.FindBlock("enumStartPoint");
                point0 = (SpecifyPoint)theDialog.TopBlock.FindBlock("point0");
                treePoint = (Tree)theDialog.TopBlock.FindBlock("treePoint");
                doublePointDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePointDistance");
                enumUnit2 = (Enumeration)theDialog.TopBlock.FindBlock("enumUnit2");
                enum02 = (Enumeration)theDialog.TopBlock.FindBlock("enum02");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                label01 = (Label)theDialog.TopBlock.FindBlock("label01");

                // These handlers attach the right-click menu and its selection handling to the
                // point tree.
                treePoint.SetOnMenuHandler(new Tree.OnMenuCallback(TreeMenu));
                treePoint.SetOnMenuSelectionHandler(new Tree.OnMenuSelectionCallback(TreeMenuSelection));
            }
            catch (Exception ex)
            {
                //---- 输出未处理的异常 ----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Builds the same one-item menu for every node; item ID 1 is the delete entry handled in
        /// TreeMenuSelection.
        /// </summary>
        private void TreeMenu(Tree tree, Node node, int columnID)
        {
            // 创建菜单
            TreeListMenu menu = tree.CreateMenu();

            // 添加菜单项
            menu.AddMenuItem(1, "删除");

            // 启用菜单项
            menu.SetItemDisable(1, false);
            // 设置菜单
            tree.SetMenu(menu);
        }

        private void TreeMenuSelection(Tree tree, Node node, int menuItemID)
        {
            // Reverse lookup: NodeObjects maps each displayed point to its node, so the point
            // owning the clicked node is found by scanning for the matching value.
            TreePointDisplay treePointDisplay = treePointManager.NodeObjects.FirstOrDefault(kvp => kvp.Value == node).Key;
            // A node with no matching point, for example after a stale refresh, is ignored.
            if (null == treePointDisplay) return;
            // Selects the clicked node first, so the current selection follows the node the menu
            // was opened on.
            if (treePointManager.CurrentNode != node)
                tree.SelectNode(node, true, true);
            switch (menuItemID)
            {
                case 1:
                    // Removes from the bound list and rebuilds the tree so the deleted row
                    // disappears.
                    pointList.Remove(treePointDisplay);
                    treePointManager.RefreshNode(true);
                    break;
                default:
                    break;
            }
        }

        // ------------------------------------------------------------------------------

        // ------------------------------------------------------------------------------
        ///回调例程: 对话框上的一个字段已修改，请返回 0
        // ---------------------------------------------
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == label0)
                {
                    //---------标签0----
                }
                else if (block == doubleDistance)
                {
                    //---------双重距离----
                }
                else if (block == enumUnit1)
                {
                }
                else if (block == enumStartPoint)
                {
                    //---------枚举起始点----
                }
                else if (block == point0)
                {
                    // With no points yet, the picked point is always appended, whatever the tree
                    // selection. After each add or replace, the new node is scrolled into view and
                    // selected.
                    if (pointList.Count == 0)
                    {
                        TreePointDisplay treePointDisplay = new TreePointDisplay(point0.Point);
                        pointList.Add(treePointDisplay);
                        treePointManager.RefreshNode(true);
                        Node newNode = treePointManager.NodeObjects[treePointDisplay];
                        newNode.ScrollTo(0, Node.Scroll.Center);
                        treePoint.SelectNode(newNode, true, true);
                    }
                    else
                    {
                        // With a selected row, a new pick replaces that point instead of adding
                        // one. For example, if the second of three rows is selected, the list
                        // stays at three entries and index 1 gets the new coordinates.
                        if (treePoint.FirstSelectedNode != null)
                        {
                            TreePointDisplay oldPoint = treePointManager.GetValue(treePoint.FirstSelectedNode);
                            TreePointDisplay newPoint = new TreePointDisplay(point0.Point);
                            // The selected point is found by reference in pointList; only a
                            // non-negative index is overwritten.
                            int oldIndex = pointList.IndexOf(oldPoint);
                            if (oldIndex >= 0)
                            {
                                pointList[oldIndex] = newPoint;
                            }
                            treePointManager.RefreshNode(true);
                            // The node is looked up by the new point object, since RefreshNode
                            // rebuilds NodeObjects from the current list.
                            Node newNode = treePointManager.NodeObjects[newPoint];
                            newNode.ScrollTo(0, Node.Scroll.Center);
                            treePoint.SelectNode(newNode, true, true);
                        }
                        else
                        {
                            // No row selected while points exist: the pick is appended as a
                            // further start point.
                            TreePointDisplay treePointDisplay = new TreePointDisplay(point0.Point);
                            pointList.Add(treePointDisplay);
                            treePointManager.RefreshNode(true);
                            Node newNode = treePointManager.NodeObjects[treePointDisplay];
                            newNode.ScrollTo(0, Node.Scroll.Center);
                            treePoint.SelectNode(newNode, true, true);
                        }
                    }
                }
                else if (block == enum02)
                {
                    //---------枚举02----
                }
                else if (block == label01)
                {
                    //---------标签01----
                }
                else if (block == doublePointDistance)
                {
                    //---------双重点距离----
                }
                else if (block == enumUnit2)
                {
                }
            }
            catch (Exception ex)
            {
                //---- 输出未处理的异常 ----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Always returns 0, including after a reported exception.
            return 0;
        }

        /// <summary>
        /// Takes the builder as dynamic so the face, planar, cavity and Z-level builders can share
        /// this code; their members are resolved at run time by name.
        /// </summary>
        private void EngagePointSet(dynamic builder)
        {
            // Value and Intent are set separately; the unit enumeration decides whether
            // doubleDistance is read as millimetres or as a percentage of the tool diameter.
            builder.NonCuttingBuilder.OverlapDistanceBuilder.Value = doubleDistance.Value;
            builder.NonCuttingBuilder.OverlapDistanceBuilder.Intent = paramValueIntent[enumUnit1.ValueAsString];
            builder.NonCuttingBuilder.DefaultRegionStartType = defaultRegionStartTypes[enumStartPoint.ValueAsString];
            builder.NonCuttingBuilder.StartPointsEffectDistBuilder.Value = doublePointDistance.Value;
            // The effective distance value is written whether or not enum02 selects "Specify";
            // this flag decides whether it is used.
            builder.NonCuttingBuilder.StartPointsUseEffectDist = useEffectDist[enum02.ValueAsString];
            builder.NonCuttingBuilder.StartPointsEffectDistBuilder.Intent = paramValueIntent[enumUnit2.ValueAsString];


            // Each listed coordinate becomes a new point object in the work part, in list order,
            // and all of them are then passed to the builder as the region start points.
            List<Point> points = new List<Point>();
            foreach (TreePointDisplay point in pointList)
            {
                Point3d point3d = new Point3d(point.x, point.y, point.z);
                points.Add(WorkPart.Points.CreatePoint(point3d));
            }
            // With an empty pointList the builder receives an empty array.
            builder.NonCuttingBuilder.SetRegionStartPoints(points.ToArray());
            // Commit writes the settings into the operation. Destroy then releases the builder, so
            // the builder must not be used after this call.
            builder.Commit();
            builder.Destroy();
        }
    }
}
