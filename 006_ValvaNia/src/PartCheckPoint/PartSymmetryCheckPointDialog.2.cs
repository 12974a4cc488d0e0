/*
 * Runs an NX Block Styler dialog that lists the check points of a part's workpieces in a tree and
 * lets the user add, inspect and delete them. initialize_cb binds the layout's blocks,
 * dialogShown_cb fills them from Data and builds the tree, and update_cb, the tree select handler
 * and filter_cb route user input back to Data. Three dictionaries tie tree nodes to model objects:
 * folder nodes map to their WorkpieceData and point nodes map to their ViewCheckPoint. Each add or
 * delete keeps the tree, these dictionaries and Data in step. Data must be assigned before
 * initialize_cb runs, since that callback already reads its probe names.
 */
using ValvaNia.Base;
using ValvaNia.ElectrodeCheckPoint;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// Dialog built on DialogBase, which supplies theDialog, theUI and the layout loading driven by
    /// DlxResource and DlxLableResource.
    /// </summary>
    public class PartSymmetryCheckPointDialog : DialogBase
    {
        /// <summary>
        /// Model behind the dialog; read and written by almost every callback, so it has to be set
        /// by the caller before the dialog is launched.
        /// </summary>
        public PartSymmetryCheckPointData Data { get; set; }

        /// <summary>
        /// Maps each check point node in the tree to the ViewCheckPoint it shows; only nodes in
        /// this map count as deletable points or drive the point and vector display.
        /// </summary>
        private Dictionary<Node, Entity.ViewCheckPoint> dicViewCheckPoint;

        /// <summary>
        /// 零件主目录节点
        /// </summary>
        private Dictionary<Node, WorkpieceData> dicWorkpiece_DatumPlaneNode;
        /// <summary>
        /// Maps each datum side folder node to the workpiece that owns it; together with the datum
        /// plane map it tells which kind of point a manual pick creates.
        /// </summary>
        private Dictionary<Node, WorkpieceData> dicWorkpiece_DatumSideFaceNode;


        /// <summary>
        /// The check point whose node was selected last; reset to null whenever the tree is cleared
        /// or the selection is dropped.
        /// </summary>
        private Entity.ViewCheckPoint curSelViewData;

        /// <summary>
        /// 当前选择的工件节点
        /// </summary>
        private Node nodeCurWorkPart;
        /// <summary>
        /// Rewritten for each workpiece in BindTreeData, so after binding they refer to the folders
        /// of the last workpiece only.
        /// </summary>
        private Node datumPlaneNode, datumSideFaceNode;

        private UFSession theUFSession;

        #region 界面
        private NXOpen.BlockStyler.SpecifyPoint point0;
        private NXOpen.BlockStyler.SpecifyVector vector0;
        private TabControl tabControl;
        private NXOpen.BlockStyler.Group tabPage;
        private NXOpen.BlockStyler.DoubleBlock doubleBlock, doubleBlock1;
        private NXOpen.BlockStyler.DoubleBlock doubleBlock2;
        private NXOpen.BlockStyler.Enumeration enumeration;
        private NXOpen.BlockStyler.Group tabPage1;
        private NXOpen.BlockStyler.Toggle toggle;
        private NXOpen.BlockStyler.Toggle toggleUpload;
        private ScrolledWindow scrolledWindow;
        private Tree tree_control;
        private Button buttonDelShapeAll, buttonDelSelList, buttonDelSelPoint, buttonElePointSort;
        #endregion

        /// <summary>
        /// The dialog keeps no state to commit on Apply; changes are written into Data as each
        /// block changes.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
                // Runs after initialize_cb has found the blocks, so every block field is already
                // set here.
                InitDataUI();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        #region 初始化数据

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDataUI()
        {
            // Opens the first tab each time the dialog is shown.
            tabControl.GetProperties().SetInteger("ActivePage", 0);
            doubleBlock.GetProperties().SetDouble("Value", Data.ToleranceMax);
            doubleBlock1.GetProperties().SetDouble("Value", Data.ToleranceMin);
            doubleBlock2.GetProperties().SetDouble("Value", Data.CheckPart.PartCheckPointConfig.DefaultRetreatDistance);
            string mainProbeStylus = Data.CheckPart.MainProbeStylus;
            // The stored stylus is applied only if it is one of the enum members set in
            // initialize_cb; otherwise the enum keeps its default entry.
            if (!string.IsNullOrEmpty(mainProbeStylus) && Data.CheckPinNames.Contains(mainProbeStylus))
            {
                enumeration.GetProperties().SetEnumAsString("Value", mainProbeStylus);
            }
            toggle.GetProperties().SetLogical("Value", Data.IsSavePmiPoint);
            // When the global upload setting is on, the toggle is forced on and disabled so the
            // user cannot turn it off.
            if (GalnoZo.Config.ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }

            // Read back from the toggle in every case, so Data.UpLoad matches what the dialog
            // shows, whether forced or left as the user set it.
            Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
            //创建表头
            tree_control.InsertColumn(1, ElectrodeCheckPointRes.Number, 110);
            tree_control.InsertColumn(2, ElectrodeCheckPointRes.Check_pin, 110);
            tree_control.InsertColumn(3, ElectrodeCheckPointRes.Retreat, 50);
            tree_control.InsertColumn(4, ElectrodeCheckPointRes.Point_type, 80);
            tree_control.InsertColumn(5, ElectrodeCheckPointRes.Upper_tolerance, 60);
            tree_control.InsertColumn(6, ElectrodeCheckPointRes.Lower_Tolerance, 60);
            tree_control.InsertColumn(7, ElectrodeCheckPointRes.Axial, 80);
            tree_control.InsertColumn(8, ElectrodeCheckPointRes.Position, 140);
            tree_control.InsertColumn(9, ElectrodeCheckPointRes.Vector, 120);
            // Nodes are added after the columns exist, because AddCheckPointNode writes into
            // columns 2 to 9.
            BindTreeData();
            // Sorting on column 1 orders points by their ID text within each folder.
            tree_control.SetColumnSortOption(1, Tree.ColumnSortOption.Ascending);
        }

        /// <summary>
        /// 界面节点加载检测点数据
        /// </summary>
        private void BindTreeData()
        {
            // The folder maps are rebuilt from scratch; callers clear the tree and
            // dicViewCheckPoint beforehand, as DelAllViewCheckPoint does.
            dicWorkpiece_DatumSideFaceNode.Clear();
            dicWorkpiece_DatumPlaneNode.Clear();
            // Each workpiece becomes a body node with two folder children, datum plane and datum
            // side, and each folder holds that workpiece's points of that kind.
            foreach (KeyValuePair<int, WorkpieceData> item in Data.CheckPart.WorkpieceDatas)
            {
                WorkpieceData workpiece = item.Value;
                //Body节点
                Node workpart = tree_control.CreateNode(workpiece.Name);
                tree_control.InsertNode(workpart, null, null, Tree.NodeInsertOption.Last);
                workpart.SelectedIcon = "Select_Body";
                workpart.DisplayIcon = "Select_Body";
                workpart.Expand(Node.ExpandOption.Expand);

                //基准面
                datumPlaneNode = tree_control.CreateNode(ToolsRes.Datum_plane);
                tree_control.InsertNode(datumPlaneNode, workpart, null, Tree.NodeInsertOption.Last);
                datumPlaneNode.SelectedIcon = "folder";
                datumPlaneNode.DisplayIcon = "folder";
                // Registering the folder lets the select handler and filter_cb find its workpiece
                // and know that picks under it are datum plane points.
                dicWorkpiece_DatumPlaneNode.Add(datumPlaneNode, workpiece);
                foreach (Entity.ViewCheckPoint data in workpiece.DatumPlanePoints)
                {
                    AddCheckPointNode(data, datumPlaneNode);
                }

                //基准侧
                datumSideFaceNode = tree_control.CreateNode(ToolsRes.Datum_side);
                tree_control.InsertNode(datumSideFaceNode, workpart, null, Tree.NodeInsertOption.Last);
                datumSideFaceNode.SelectedIcon = "folder";
                datumSideFaceNode.DisplayIcon = "folder";
                dicWorkpiece_DatumSideFaceNode.Add(datumSideFaceNode, workpiece);
                foreach (Entity.ViewCheckPoint data in workpiece.DatumSideFacePoints)
                {
                    AddCheckPointNode(data, datumSideFaceNode);
                }
            }
        }

        /// <summary>
        /// 添加检测点节点
        /// </summary>
        /// <param name="data"></param>
        /// <param name="node"></param>
        private void AddCheckPointNode(Entity.ViewCheckPoint data, Node node)
        {
            try
            {
                if (data == null)
                {
                    // A null point, for example from a manual pick that produced no data, is
                    // reported to the user and gets no node.
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ElectrodeCheckPointRes.No_suitable_probe_was_found_for_this_measurement_point);
                    return;
                }
                //检测点信息节点
                Node viewPointnode = tree_control.CreateNode(data.PointIDName);
                tree_control.InsertNode(viewPointnode, node, null, Tree.NodeInsertOption.Last);
                viewPointnode.Expand(Node.ExpandOption.Expand);//展开节点
                //设置每个字段值
                viewPointnode.SetColumnDisplayText(2, data.CheckHeadName + data.CheckPinName);
                viewPointnode.SetColumnDisplayText(3, data.RetreatDistance.ToString());
                viewPointnode.SetColumnDisplayText(4, data.PointType);
                // Tolerances show three decimals, so 0.05 appears as "0.050".
                viewPointnode.SetColumnDisplayText(5, data.ToleranceMax.ToString("f3"));
                viewPointnode.SetColumnDisplayText(6, data.ToleranceMin.ToString("f3"));
                viewPointnode.SetColumnDisplayText(7, data.DirectionName);
                viewPointnode.SetColumnDisplayText(8, data.PositionName);
                viewPointnode.SetColumnDisplayText(9, data.VectorName);

                //图标
                if (data.CheckPin == null)
                {
                    if (!viewPointnode.ParentNode.IsExpanded)
                        viewPointnode.ParentNode.Expand(Node.ExpandOption.Expand);
                    viewPointnode.SelectedIcon = "error";
                    viewPointnode.DisplayIcon = "error";
                }
                else
                {
                    viewPointnode.SelectedIcon = "sphere";
                    viewPointnode.DisplayIcon = "sphere";
                }
                // Dictionary.Add throws on a repeated key, but each node here is newly created, so
                // the key is always new.
                dicViewCheckPoint.Add(viewPointnode, data);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// 点选择点后
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // The point block reports a finished manual pick; FirstOrDefault yields null when
                // nothing is selected, and FinishSelPointUpdateCB then does nothing.
                if (block == point0)
                {
                    TaggedObject pointObject = point0.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();
                    FinishSelPointUpdateCB((Point)pointObject);
                }
                else if (block == vector0) { }
                else if (block == doubleBlock)
                {
                    // Tolerance and retreat edits are stored in Data straight away; points already
                    // in the tree keep the values they were shown with.
                    Data.ToleranceMax = doubleBlock.GetProperties().GetDouble("Value");
                }
                else if (block == doubleBlock1)
                {
                    Data.ToleranceMin = doubleBlock1.GetProperties().GetDouble("Value");
                }
                else if (block == doubleBlock2)
                {
                    Data.CheckPart.PartCheckPointConfig.DefaultRetreatDistance = doubleBlock2.GetProperties().GetDouble("Value");
                }
                else if (block == enumeration)
                {
                    string newValue = enumeration.GetProperties().GetEnumAsString("Value");
                    // Only a real change of stylus rebuilds the points, since it throws away every
                    // point and regenerates them all.
                    if (Data.CheckPart.MainProbeStylus != newValue)
                    {
                        Data.CheckPart.MainProbeStylus = newValue;
                        Data.ChangePin();
                        //重新生成
                        DelAllViewCheckPoint();
                        Data.CheckPart.CreateCheckPointData(true);
                        BindTreeData();
                    }
                }
                else if (block == toggle)
                {
                    Data.IsSavePmiPoint = toggle.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUpload)
                {
                    Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
                }
                else if (block == buttonDelShapeAll) { }
                else if (block == buttonDelSelList)
                {
                    DelViewCheckPoint();
                }
                else if (block == buttonDelSelPoint)
                {
                    DelViewCheckPointPoint();
                }
                else if (block == buttonElePointSort) { }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Always returns 0, also after an error has been shown.
            return 0;
        }

        /// <summary>
        /// 完成检测点位置定位点手动添加
        /// </summary>
        /// <param name="point"></param>
        private void FinishSelPointUpdateCB(Point point)
        {
            // A pick needs both a point and a selected datum folder; which map holds the folder
            // decides whether a plane or a side point is created.
            if (point != null && nodeCurWorkPart != null)
            {
                Entity.ViewCheckPoint data = null;
                if (dicWorkpiece_DatumPlaneNode.ContainsKey(nodeCurWorkPart))
                {
                    data = Data.ManualAddDatumPlanePoint(point);
                }
                else if (dicWorkpiece_DatumSideFaceNode.ContainsKey(nodeCurWorkPart))
                {
                    data = Data.ManualAddDatumSidePoint(point);
                }
                // The new node is appended under the datum folder that was selected; a null result
                // only leads to the message in AddCheckPointNode.
                AddCheckPointNode(data, nodeCurWorkPart);
                Data.ShowCheckPin(data);
            }
        }

        /// <summary>
        /// 删除界面和数据中所有的检测点
        /// </summary>
        private void DelAllViewCheckPoint()
        {
            // The tree goes first, so no node keeps pointing at a point that is about to be
            // deleted.
            ClearTreeNodes();

            // Iterates over a snapshot, so the loop is unaffected if DelPoint changes
            // AllCheckPoints.
            List<Entity.ViewCheckPoint> all = new List<Entity.ViewCheckPoint>(Data.CheckPart.AllCheckPoints);
            foreach (Entity.ViewCheckPoint item in all)
            {
                Data.DelPoint(item);
            }
            all.Clear();
        }

        /// <summary>
        /// 删除界面中所有的节点
        /// </summary>
        private void ClearTreeNodes()
        {
            nodeCurWorkPart = null;
            curSelViewData = null;
            // Each pass deletes the current first top level node with its children, and the loop
            // runs until RootNode returns null, leaving the tree empty.
            while (tree_control.RootNode != null)//还有根节点
            {
                Node rootNode = tree_control.RootNode;
                tree_control.DeleteNode(rootNode);
            }
            dicViewCheckPoint.Clear();
        }

        /// <summary>
        /// 删除选择的测量点
        /// </summary>
        private void DelViewCheckPoint()
        {
            Node[] selNodes = tree_control.GetSelectedNodes();
            // With nothing selected there is nothing to delete.
            if (selNodes == null || selNodes.Length < 1)
            {
                return;
            }
            DelViewCheckPoint(selNodes.ToList());
        }

        /// <summary>
        /// 通过选择点删除检测点
        /// </summary>
        private void DelViewCheckPointPoint()
        {
            // The user picks points in the graphics window; the SelectFilt filter lets only
            // existing check point tags be chosen.
            Tag[] selPoint = SelectObjct(ToolsRes.Select_Point, ToolsRes.Select_Point);
            if (selPoint == null || selPoint.Length < 1)
            {
                return;
            }

            List<Node> delNodes = new List<Node>();
            foreach (Tag item in selPoint)
            {
                // The matches are collected first and deleted later, because removing entries from
                // dicViewCheckPoint while enumerating it would throw; several nodes sharing one
                // tag are all collected.
                foreach (var itemV in dicViewCheckPoint)
                {
                    if (itemV.Value.PointTag == item)
                    {
                        delNodes.Add(itemV.Key);
                    }
                }
            }
            DelViewCheckPoint(delNodes);
        }

        /// <summary>
        /// 删除节点列表里的选择节点(包含子节点)
        /// </summary>
        /// <param name="delNodes"></param>
        private void DelViewCheckPoint(List<Node> delNodes)
        {
            // The root node is deselected before any nodes are removed.
            if (tree_control.RootNode != null)//选择根节点
            {
                tree_control.SelectNode(tree_control.RootNode, false, true);
            }

            List<Node> parentDels = new List<Node>();
            List< Entity.ViewCheckPoint> viewData = new List<Entity.ViewCheckPoint>();
            foreach (Node node in delNodes)
            {
                // Only point nodes are deleted; selected body or folder nodes are skipped, so
                // deleting never removes a whole workpiece or folder.
                if (dicViewCheckPoint.ContainsKey(node))
                {
                    parentDels.Add(node);
                    viewData.Add(dicViewCheckPoint[node]);
                }
            }
            // Each node leaves the tree and the map together, then its ViewCheckPoint is removed
            // from Data, keeping all three in step.
            foreach (Node item in parentDels)
            {
                tree_control.DeleteNode(item);
                dicViewCheckPoint.Remove(item);
            }
            foreach (Entity.ViewCheckPoint item in viewData)
            {
                Data.DelPoint(item);
            }
            // The deleted nodes may have been the current selection, so the point, vector and
            // probe display are reset.
            ClearUI();
        }

        /// <summary>
        /// 清空界面
        /// </summary>
        private void ClearUI()
        {
            // A zero point and zero vector clear the read-only vector display.
            vector0.GetProperties().SetPoint("Point", new Point3d(0, 0, 0));
            vector0.GetProperties().SetVector("Vector", new Vector3d(0, 0, 0));
            point0.SetSelectedObjects(new TaggedObject[0]);
            nodeCurWorkPart = null;
            curSelViewData = null;
            Data.HideCheckPin();
            // Enabled again by OnSelectcallback as soon as a node is selected.
            buttonDelSelList.Enable = false;
        }

        #region 设置筛选条件
        /// <summary>
        /// 选择对象
        /// </summary>
        /// <param name="message"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        private Tag[] SelectObjct(string message, string title)
        {
            // Builds a point-only selection that runs every candidate through SelectFilt.
            var da = new SelectObjtctTools.SelectNxObjectClass(new UFUi.SelFilterFnT(SelectFilt), SelectObjtctTools.SelectTypeEnum.Point);
            Tag[] selObjects = da.SelectNxObjects(message, title, true);

            return selObjects;
        }

        private int SelectFilt(Tag object_tag, int[] type, IntPtr classification, IntPtr resultCode)
        {
            // Accepts only points that Data already knows as check points, so the delete-by-point
            // pick can only hit existing points.
            if (!Data.PointTagExist(object_tag))
            {
                return UFConstants.UF_UI_SEL_REJECT;
            }
            return UFConstants.UF_UI_SEL_ACCEPT;
        }
        #endregion


        /// <summary>
        /// 树状选择节点后
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="node"></param>
        /// <param name="columnID"></param>
        /// <param name="Selected"></param>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            try
            {
                // Any selection enables the delete-selected button; what follows decides which
                // datum folder and workpiece become current.
                if (Selected)
                {
                    buttonDelSelList.Enable = true;
                    // A top level body node has no parent, so selecting it clears both the current
                    // folder and the current workpiece.
                    if (node.ParentNode != null)
                    {
                        // A point node resolves to its parent folder, and a folder node resolves
                        // to itself, in both the datum plane and the datum side map.
                        if (dicWorkpiece_DatumPlaneNode.ContainsKey(node.ParentNode))
                        {
                            nodeCurWorkPart = node.ParentNode;
                            Data.CheckPart.CurWorkpieceData = dicWorkpiece_DatumPlaneNode[node.ParentNode];
                        }
                        else if (dicWorkpiece_DatumPlaneNode.ContainsKey(node))
                        {
                            nodeCurWorkPart = node;
                            Data.CheckPart.CurWorkpieceData = dicWorkpiece_DatumPlaneNode[node];
                        }
                        else if (dicWorkpiece_DatumSideFaceNode.ContainsKey(node.ParentNode))
                        {
                            nodeCurWorkPart = node.ParentNode;
                            Data.CheckPart.CurWorkpieceData = dicWorkpiece_DatumSideFaceNode[node.ParentNode];
                        }
                        else if (dicWorkpiece_DatumSideFaceNode.ContainsKey(node))
                        {
                            nodeCurWorkPart = node;
                            Data.CheckPart.CurWorkpieceData = dicWorkpiece_DatumSideFaceNode[node];
                        }
                        else
                        {
                            // The current workpiece is left unchanged here; only the folder is
                            // cleared, which blocks manual picks in filter_cb.
                            nodeCurWorkPart = null;
                        }
                    }
                    else
                    {
                        nodeCurWorkPart = null;
                        Data.CheckPart.CurWorkpieceData = null;
                    }

                    // Selecting a point node shows its position and direction in the point and
                    // vector blocks and its probe in the graphics window.
                    if (dicViewCheckPoint.ContainsKey(node))
                    {
                        Entity.ViewCheckPoint data = dicViewCheckPoint[node];
                        curSelViewData = data;
                        // AbsPoint is read as x, y and z in its first three elements, and I, J, K
                        // give the vector.
                        Point3d point3 = new Point3d(data.AbsPoint[0], data.AbsPoint[1], data.AbsPoint[2]);
                        // A new point object is created in the work part on each such selection so
                        // the point block has something to display and select.
                        Point point = Session.GetSession().Parts.Work.Points.CreatePoint(point3);

                        vector0.GetProperties().SetPoint("Point", point3);
                        vector0.GetProperties().SetVector("Vector", new Vector3d(data.I, data.J, data.K));

                        point0.SetSelectedObjects(new TaggedObject[] { point });
                        point0.Enable = true;
                        point0.Focus();

                        //根据测量值显示测头
                        Data.ShowCheckPin(data);
                    }

                }
                else
                {
                    // Deselecting resets the point, vector and probe display and disables the
                    // delete-selected button.
                    ClearUI();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == point0)
            {
                // With no datum folder selected, the point block accepts nothing.
                if (nodeCurWorkPart == null)
                {
                    return UFConstants.UF_UI_SEL_REJECT;
                }

                // Faces are allowed only if they belong to the datum set matching the selected
                // folder type, plane or side.
                if (selectedObject is Face)
                {
                    if (dicWorkpiece_DatumPlaneNode.ContainsKey(nodeCurWorkPart))
                    {
                        if (!Data.DatumPlaneExist(selectedObject.Tag))
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                    }
                    else if (dicWorkpiece_DatumSideFaceNode.ContainsKey(nodeCurWorkPart))
                    {
                        if (!Data.DatumSideExist(selectedObject.Tag))
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                    }
                }
                else if (selectedObject is Point)
                {
                    // A point that is already a check point is rejected so the same point cannot
                    // be added twice.
                    if (Data.PointTagExist(selectedObject.Tag))
                    {
                        return UFConstants.UF_UI_SEL_REJECT;
                    }
                }
            }
            // Anything not rejected above, including every other block, is left to the base
            // filter.
            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// The dialog layout comes from embedded resource bytes, and its labels come from
        /// PartCheckPointRes.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartSymmetryCheckPointDialog;

        protected override ResourceManager DlxLableResource => PartCheckPointRes.ResourceManager;

        #region NXOpen BlockStyler UI

        public PartSymmetryCheckPointDialog()
        {
            // The maps are created here, before any callback, because the select and update
            // callbacks use them with no null checks.
            dicViewCheckPoint = new Dictionary<Node, Entity.ViewCheckPoint>();
            dicWorkpiece_DatumPlaneNode = new Dictionary<Node, WorkpieceData>();
            dicWorkpiece_DatumSideFaceNode = new Dictionary<Node, WorkpieceData>();
            theUFSession = UFSession.GetUFSession();
        }
        /** Callback Name: initialize_cb **/
        public override void initialize_cb()
        {
            try
            {

                // Block IDs are the names in the layout file and may differ from the field names;
                // a wrong type in a cast throws and is shown by the catch below.
                point0 = (NXOpen.BlockStyler.SpecifyPoint)theDialog.TopBlock.FindBlock("point0");
                vector0 = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
                tabControl = (NXOpen.BlockStyler.TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
                doubleBlock = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMax");
                doubleBlock1 = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMin");
                doubleBlock2 = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDefaultRetreatDistance");
                enumeration = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCheckHeadPin");
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                toggle = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSavePMI");
                toggleUpload = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
                scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonDelShapeAll = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelShapeAll");
                buttonDelSelList = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelSelList");
                buttonDelSelPoint = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelSelPoint");
                buttonElePointSort = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonElePointSort");

                // Tree selections are routed to OnSelectcallback, which drives the current folder,
                // the point display and the delete button.
                tree_control.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectcallback));
                // The enum members come from Data.CheckPinNames, which must be filled before the
                // dialog starts; InitDataUI selects a value only from this list.
                enumeration.GetProperties().SetEnumMembers("Value", Data.CheckPinNames.ToArray());

                // The vector block only displays the selected point's direction and is never
                // edited.
                vector0.Enable = false;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion
    }
}
