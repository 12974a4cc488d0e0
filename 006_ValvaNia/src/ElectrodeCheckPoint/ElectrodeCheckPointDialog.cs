/*
 * Runs an NX Block Styler dialog for viewing and editing an electrode's check points. The points
 * are grouped in a tree and written back into the shared ElectrodeCheckPointData object as the
 * user works. initialize_cb binds the blocks, and dialogShown_cb copies Data's settings into them
 * and builds the tree through Createlocate. Edits, button presses and the point selector all
 * arrive in update_cb, which writes to Data. Some edits rebuild the whole tree: Clean or
 * FreshCheckList, then Data regeneration or sorting, then Createlocate. Clicking a tree node sets
 * ndCurSelected, the group that a newly picked point joins, and filter_cb uses it to decide what
 * may be picked. _dicTreeData links each point row to its ViewCheckPoint, and all deletion runs
 * through DeletePointEffect and DeleteHandle.
 */
using PelvaLio;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// Data must be assigned before the dialog is shown, because initialize_cb reads
    /// Data.CheckPinNames and dialogShown_cb reads Data's tolerances, configuration and point
    /// lists.
    /// </summary>
    public class ElectrodeCheckPointDialog : DialogBase
    {
        /// <summary>
        /// Backing field for Data. It is shared with the data layer, which makes the actual point
        /// changes (ManualAdd..., DelPoint, CreateCheckPointData), while this dialog only mirrors
        /// them in the tree.
        /// </summary>
        private ElectrodeCheckPointData _data;

        /// <summary>
        /// 点位数据
        /// </summary>
        public ElectrodeCheckPointData Data
        {
            get => _data;
            set => _data = value;
        }


        /// <summary>
        /// The block fields stay null until initialize_cb looks each one up by its ID in the dialog
        /// layout, so no other callback can run correctly before that.
        /// </summary>
        private SpecifyPoint _spPointSelect;
        private SpecifyVector _svVectorSelect;
        private TabControl _tcMain;
        private Group _gGroup0;
        private DoubleBlock _dbMax;
        private DoubleBlock _dbMin;
        private DoubleBlock _dbDefaultRetreatDistance;
        private Enumeration _ePointType;
        private Enumeration _eProbeStylus;
        private Group _gGroup1;
        private Toggle _tSavePMI;
        private Toggle _tCenterEleWithoutFixture;
        private Toggle _tDatumPlanGap;
        private Toggle _tIsEDMMiddleZ;
        private Toggle _tUpLoad;
        private Group _gGroup2;
        private Button _btnSfacePoint;
        private Button _btnPocketPoint;
        private Button _btnHighPoint;
        private ScrolledWindow _scWindows;
        private Tree _tPointsTree;
        private Button _btnDelPointAll;
        private Button _btnDelPointList;
        private Button _btnDelPointSel;
        private Button _btnSort;

        /// <summary>
        /// Holds only point rows; group folder nodes are never added. ContainsKey is therefore how
        /// the selection and delete code tells a point row from a folder. Entries are removed one
        /// by one in DeletePointEffect and all together in FreshCheckList.
        /// </summary>
        private Dictionary<Node, ViewCheckPoint> _dicTreeData = new Dictionary<Node, ViewCheckPoint>();
        /// <summary>
        /// Set when a point row is selected and reset to null by FreshCheckList and DeleteHandle.
        /// </summary>
        private ViewCheckPoint _curViewCheckPoint;
        /// <summary>
        /// The group that a newly picked point is added to. Null means no target group: AddNewPoint
        /// returns at once, and filter_cb rejects every pick on the point selector.
        /// </summary>
        private Node ndCurSelected;
        /// <summary>
        /// _ndQEDZ and _ndReverseFace are created only when their configuration flags are on when
        /// Createlocate runs. _lstNdlocate holds the datum plane, datum side and EDM Z groups,
        /// whose selection resets the part to its start coordinate instead of moving the WCS.
        /// </summary>
        private Node _ndQEDZ;
        private Node _ndProductFace;
        private List<Node> _lstNdlocate = new List<Node>();
        private Node _ndZpoint;
        private Node _ndDatumPlane;
        private Node _ndDatumSide;
        private Node _ndReverseFace;

        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// The dialog layout comes from an embedded resource, and block labels are localised
        /// through ElectrodeCheckPointRes.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeCheckPointDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeCheckPointRes.ResourceManager;

        /// <summary>
        /// Each cast expects the block type defined in the layout under that ID. Any exception is
        /// shown in an error box, and the lookups and setup after it are skipped.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                _spPointSelect = (SpecifyPoint)theDialog.TopBlock.FindBlock("point0");
                _svVectorSelect = (SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
                _tcMain = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                _gGroup0 = (Group)theDialog.TopBlock.FindBlock("tabPage");
                _dbMax = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMax");
                _dbMin = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMin");
                _dbDefaultRetreatDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDefaultRetreatDistance");
                _ePointType = (Enumeration)theDialog.TopBlock.FindBlock("enumCheckType");
                _eProbeStylus = (Enumeration)theDialog.TopBlock.FindBlock("enumCheckHeadPin");
                _gGroup1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
                _tSavePMI = (Toggle)theDialog.TopBlock.FindBlock("toggleSavePMI");
                _tCenterEleWithoutFixture = (Toggle)theDialog.TopBlock.FindBlock("toggleEleNoFixture");
                _tDatumPlanGap = (Toggle)theDialog.TopBlock.FindBlock("toggleDatumPlanGap");
                _tIsEDMMiddleZ = (Toggle)theDialog.TopBlock.FindBlock("toggleIsEDMMiddleZ");
                _tUpLoad = (Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
                _gGroup2 = (Group)theDialog.TopBlock.FindBlock("tabPage2");
                _btnSfacePoint = (Button)theDialog.TopBlock.FindBlock("buttonSelPointR");
                _btnPocketPoint = (Button)theDialog.TopBlock.FindBlock("buttonSelPointS");
                _btnHighPoint = (Button)theDialog.TopBlock.FindBlock("buttonSelPointF");
                _scWindows = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                _tPointsTree = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                _btnDelPointAll = (Button)theDialog.TopBlock.FindBlock("buttonDelShapeAll");
                _btnDelPointList = (Button)theDialog.TopBlock.FindBlock("buttonDelSelList");
                _btnDelPointSel = (Button)theDialog.TopBlock.FindBlock("buttonDelSelPoint");
                _btnSort = (Button)theDialog.TopBlock.FindBlock("buttonElePointSort");

                // Tree selection drives the dialog's main state (ndCurSelected and the displayed
                // point and vector), so the handler is registered before the dialog is shown.
                _tPointsTree.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectcallback));


                // The probe names set here are the only values dialogShown_cb can later select by
                // string, which is why it checks CheckPinNames.Contains first.
                _eProbeStylus.GetProperties().SetEnumMembers("Value", Data.CheckPinNames.ToArray());
                _ePointType.GetProperties().SetEnum("Value", 0);

                // The vector block only displays the selected point's position and direction, so
                // it is not editable.
                _svVectorSelect.Enable = false;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Does nothing: every change is applied to Data directly in update_cb.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }
        /// <summary>
        /// Runs without its own exception handler. It loads Data into the blocks, then adds the
        /// nine tree columns before Createlocate fills rows, since CreateCheckPoint writes text
        /// into columns 2 to 9.
        /// </summary>
        public override void dialogShown_cb()
        {
            //系统设置

            //1、 选项卡
            _tcMain.GetProperties().SetInteger("ActivePage", 0);

            //2、 上下公差值
            _dbMax.GetProperties().SetDouble("Value", Data.ToleranceMax);
            _dbMin.GetProperties().SetDouble("Value", Data.ToleranceMin);
            // The default retreat distance is read from CheckPointConfig rather than from Data
            // itself, and update_cb writes it back there.
            _dbDefaultRetreatDistance.GetProperties().SetDouble("Value", Data.CheckPointConfig.DefaultRetreatDistance);

            //3、 规格类型
            string keyword = Data.CheckPart.MainProbeStylus;
            // If the stored main stylus is empty or not among the members set in initialize_cb,
            // the enumeration is left on its current member.
            if (!string.IsNullOrEmpty(keyword) && Data.CheckPinNames.Contains(keyword))
            {
                _eProbeStylus.GetProperties().SetEnumAsString("Value", keyword);
            }
            // The enum's integer value is used as the member index. update_cb casts the index back
            // to CheckPointCraftTypeEnum the same way, so the enum and the member order must
            // match.
            _ePointType.GetProperties().SetEnum("Value", (int)Data.CheckCraftType);

            //4、 其它
            _tSavePMI.GetProperties().SetLogical("Value", Data.IsSavePmiPoint);
            // Each toggle is loaded from CheckPointConfig or Data, and update_cb writes its new
            // state back to the same property.
            _tCenterEleWithoutFixture.GetProperties().SetLogical("Value", Data.CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement);

            _tIsEDMMiddleZ.GetProperties().SetLogical("Value", Data.CheckPointConfig.IsEDMAutomaticMiddleZPoint);

            _tDatumPlanGap.GetProperties().SetLogical("Value", Data.CheckPointConfig.IsZAxisDatumPlaneSparkGapDeduction);

            //是否上传服务器
            if (ConfigData.Config.UploadElectrodeData)
            {
                _tUpLoad.GetProperties().SetLogical("Value", true);
                _tUpLoad.GetProperties().SetLogical("Enable", false);
            }
            // Read back from the toggle so Data.UpLoad matches whatever the toggle now shows: the
            // forced true, or the layout's own value.
            Data.UpLoad = _tUpLoad.GetProperties().GetLogical("Value");

            #region 树形列表

            //1、标题
            _tPointsTree.InsertColumn(1, ElectrodeCheckPointRes.Number, 110);
            _tPointsTree.InsertColumn(2, ElectrodeCheckPointRes.Check_pin, 110);
            _tPointsTree.InsertColumn(3, ElectrodeCheckPointRes.Retreat, 50);
            _tPointsTree.InsertColumn(4, ElectrodeCheckPointRes.Point_type, 80);
            _tPointsTree.InsertColumn(5, ElectrodeCheckPointRes.Upper_tolerance, 60);
            _tPointsTree.InsertColumn(6, ElectrodeCheckPointRes.Lower_Tolerance, 60);
            _tPointsTree.InsertColumn(7, ElectrodeCheckPointRes.Axial, 80);
            _tPointsTree.InsertColumn(8, ElectrodeCheckPointRes.Position, 140);
            _tPointsTree.InsertColumn(9, ElectrodeCheckPointRes.Vector, 120);


            // The tree is empty on first show, so no FreshCheckList is needed before building it.
            Createlocate();


            _tPointsTree.SetColumnSortOption(1, Tree.ColumnSortOption.Ascending);

            // The shape surface group starts as the target, so a point picked before any tree
            // click becomes a shape-face point.
            ndCurSelected = _ndProductFace;

            #endregion
        }


        /// <summary>
        /// Builds the top-level folders in a fixed order: datum plane, datum side, shape surface,
        /// then the EDM Z group and the reverse face group if enabled. Each folder is filled from
        /// the matching Data.CheckPart list. Only _lstNdlocate is cleared here, not the tree or
        /// _dicTreeData, so every caller after the first show must run FreshCheckList (directly or
        /// through Clean) first, or the groups would appear twice.
        /// </summary>
        private void Createlocate()
        {
            _lstNdlocate.Clear();

            #region 基准面
            // The datum plane and datum side folders are not expanded, but CreateCheckPoint
            // expands a folder when one of its points has no probe.
            _ndDatumPlane = _tPointsTree.CreateNode(ToolsRes.Datum_plane);
            _tPointsTree.InsertNode(_ndDatumPlane, null, null, Tree.NodeInsertOption.Last);
            _ndDatumPlane.SelectedIcon = "folder";
            _ndDatumPlane.DisplayIcon = "folder";
            _lstNdlocate.Add(_ndDatumPlane);

            foreach (ViewCheckPoint key in Data.CheckPart.DatumPlanePoints)
            {
                CreateCheckPoint(key, _ndDatumPlane);
            }
            #endregion


            _ndDatumSide = _tPointsTree.CreateNode(ToolsRes.Datum_side);
            _tPointsTree.InsertNode(_ndDatumSide, null, null, Tree.NodeInsertOption.Last);
            _ndDatumSide.SelectedIcon = "folder";
            _ndDatumSide.DisplayIcon = "folder";
            _lstNdlocate.Add(_ndDatumSide);

            foreach (ViewCheckPoint key in Data.CheckPart.DatumSideFacePoints)
            {
                CreateCheckPoint(key, _ndDatumSide);
            }
            #region 面

            // The shape surface folder is not added to _lstNdlocate; OnSelectcallback handles it
            // separately and moves the WCS origin instead.
            _ndProductFace = _tPointsTree.CreateNode(ToolsRes.Shape_surface);
            _tPointsTree.InsertNode(_ndProductFace, null, null, Tree.NodeInsertOption.Last);
            _ndProductFace.Expand(Node.ExpandOption.Expand);
            _ndProductFace.SelectedIcon = "folder";
            _ndProductFace.DisplayIcon = "folder";

            foreach (ViewCheckPoint key in Data.CheckPart.ElectrodeShapePoints)
            {
                CreateCheckPoint(key, _ndProductFace);
            }


            #endregion


            #region EDMZ

            // The flag is read only while building. Changing _tIsEDMMiddleZ in update_cb changes
            // the configuration but does not rebuild, so the group appears or disappears only at
            // the next rebuild.
            if (Data.CheckPointConfig.IsEDMAutomaticMiddleZPoint)
            {
                _ndQEDZ = _tPointsTree.CreateNode(ToolsRes.EDM_Z_datum);
                _tPointsTree.InsertNode(_ndQEDZ, null, null, Tree.NodeInsertOption.Last);
                _ndQEDZ.Expand(Node.ExpandOption.Expand);
                _ndQEDZ.SelectedIcon = "folder";
                _ndQEDZ.DisplayIcon = "folder";
                _lstNdlocate.Add(_ndQEDZ);

                foreach (ViewCheckPoint key in Data.CheckPart.EDMDatumPlaneZCheckPoints)
                {
                    CreateCheckPoint(key, _ndQEDZ);
                }
            }
            #endregion

            #region 反面
            if (Data.CheckPointConfig.IsElectrodeReverseSidePointTaking)
            {
                // Like the shape surface folder, the reverse face folder is kept out of
                // _lstNdlocate.
                _ndReverseFace = _tPointsTree.CreateNode(ToolsRes.Inverted_face);
                _tPointsTree.InsertNode(_ndReverseFace, null, null, Tree.NodeInsertOption.Last);
                _ndReverseFace.Expand(Node.ExpandOption.Expand);
                _ndReverseFace.SelectedIcon = "folder";
                _ndReverseFace.DisplayIcon = "folder";
                foreach (ViewCheckPoint key in Data.CheckPart.ElectrodeReverseSideCheckPoints)
                {
                    CreateCheckPoint(key, _ndReverseFace);
                }
            }
            #endregion
        }

        /// <summary>
        /// Adds one point row under group node nd and records it in _dicTreeData. A null point
        /// comes from a ManualAdd... call that produced nothing, or from AddNewPoint when no group
        /// matched. It is reported as "no suitable probe" and nothing is added.
        /// </summary>
        private void CreateCheckPoint(ViewCheckPoint checkPoint, Node nd)
        {
            try
            {
                if (checkPoint == null)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ElectrodeCheckPointRes.No_suitable_probe_was_found_for_this_measurement_point);
                    return;
                }
                Node node = _tPointsTree.CreateNode(checkPoint.PointIDName);
                _tPointsTree.InsertNode(node, nd, null, Tree.NodeInsertOption.Last);
                node.Expand(Node.ExpandOption.Expand);
                // Column 2 joins the head and pin names with no separator: head "A" and pin "B"
                // show as "AB".
                node.SetColumnDisplayText(2, checkPoint.CheckHeadName + checkPoint.CheckPinName);
                node.SetColumnDisplayText(3, checkPoint.RetreatDistance.ToString());
                node.SetColumnDisplayText(4, checkPoint.PointType);
                // Tolerances are shown with three decimals: 0.02 becomes "0.020" and -0.01 becomes
                // "-0.010". The retreat distance above uses the default number format.
                node.SetColumnDisplayText(5, checkPoint.ToleranceMax.ToString("f3"));
                node.SetColumnDisplayText(6, checkPoint.ToleranceMin.ToString("f3"));
                node.SetColumnDisplayText(7, checkPoint.DirectionName);
                node.SetColumnDisplayText(8, checkPoint.PositionName);
                node.SetColumnDisplayText(9, checkPoint.VectorName);
                // A point without a probe gets the error icon, and its folder is expanded so the
                // problem is visible. Points with a probe get the sphere icon.
                if (checkPoint.CheckPin == null)
                {
                    if (!node.ParentNode.IsExpanded)
                    {
                        node.ParentNode.Expand(Node.ExpandOption.Expand);
                    }
                    node.SelectedIcon = "error";
                    node.DisplayIcon = "error";
                }
                else
                {
                    node.SelectedIcon = "sphere";
                    node.DisplayIcon = "sphere";
                }

                // The node was just created, so the key is new. Any exception in this method is
                // shown in an error box instead of reaching the caller.
                _dicTreeData.Add(node, checkPoint);

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// Finds out which block changed and applies its value to Data. Any exception is shown in
        /// an error box, and 0 is always returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                #region 选择坐标点
                if (block == _spPointSelect)
                {
                    // FirstOrDefault gives null when nothing is selected; the cast keeps null, and
                    // AddNewPoint ignores it.
                    TaggedObject selobj = _spPointSelect.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault();

                    AddNewPoint((Point)selobj);
                }
                #endregion 选择坐标点

                #region 上下公差
                else if (block == _dbMax)
                {
                    // The new limit is stored first, because UpdateTolerance reads
                    // Data.ToleranceMax and ToleranceMin to refresh the rows.
                    Data.ToleranceMax = _dbMax.GetProperties().GetDouble("Value");

                    UpdateTolerance();
                }
                else if (block == _dbMin)
                {
                    Data.ToleranceMin = _dbMin.GetProperties().GetDouble("Value");

                    UpdateTolerance();
                }
                else if (block == _dbDefaultRetreatDistance)
                {
                    // Only the configuration is changed; the retreat values already shown in
                    // column 3 are not refreshed.
                    Data.CheckPointConfig.DefaultRetreatDistance = _dbDefaultRetreatDistance.GetProperties().GetDouble("Value");
                }
                #endregion

                #region 编程点类
                else if (block == _ePointType)
                {
                    // Data.UpdateCraftType applies the new type inside Data. The tree rows are not
                    // rebuilt here.
                    Data.CheckCraftType = (CheckPointCraftTypeEnum)_ePointType.GetProperties().GetEnum("Value");


                    Data.UpdateCraftType();
                }
                else if (block == _eProbeStylus)
                {
                    var pinName = _eProbeStylus.GetProperties().GetEnumAsString("Value");

                    // A full rebuild runs only when the stylus actually changes. The order
                    // matters: store the name, let ChangePin react, let Clean empty the tree and
                    // delete every existing point from Data, regenerate the points with
                    // CreateCheckPointData(true), and redraw with Createlocate.
                    if (Data.CheckPart.MainProbeStylus != pinName)
                    {
                        Data.CheckPart.MainProbeStylus = pinName;

                        Data.ChangePin();

                        Clean();

                        Data.CheckPart.CreateCheckPointData(true);


                        Createlocate();

                    }
                }
                #endregion

                #region 其它设置

                else if (block == _tSavePMI)
                {
                    Data.IsSavePmiPoint = _tSavePMI.GetProperties().GetLogical("Value");
                }
                else if (block == _tCenterEleWithoutFixture)
                {
                    // Changing the fixture option regenerates all points with the same Clean,
                    // CreateCheckPointData, Createlocate sequence used for a stylus change.
                    Data.CheckPointConfig.IsDefaultElectrodeWithoutFixtureMeasurement = _tCenterEleWithoutFixture.GetProperties().GetLogical("Value");

                    Clean();

                    Data.CheckPart.CreateCheckPointData(true);

                    Createlocate();
                }
                else if (block == _tDatumPlanGap)
                {
                    Data.CheckPointConfig.IsZAxisDatumPlaneSparkGapDeduction = _tDatumPlanGap.GetProperties().GetLogical("Value");
                }
                else if (block == _tIsEDMMiddleZ)
                {
                    Data.CheckPointConfig.IsEDMAutomaticMiddleZPoint = _tIsEDMMiddleZ.GetProperties().GetLogical("Value");
                }
                else if (block == _tUpLoad)
                {
                    Data.UpLoad = _tUpLoad.GetProperties().GetLogical("Value");
                }
                #endregion

                #region 选择指定测量点
                else if (block == _btnSfacePoint)
                {
                    // The letters "R", "S" and "F" become the PointType of the picked points and
                    // appear in column 4.
                    SelectPointByType("R");
                }
                else if (block == _btnPocketPoint)
                {
                    SelectPointByType("S");
                }
                else if (block == _btnHighPoint)
                {
                    SelectPointByType("F");
                }
                #endregion

                #region 位置排序
                else if (block == _btnSort)
                {
                    // Sorting keeps the points in Data and only reorders them. The selection is
                    // cleared through the root node, FreshCheckList removes every row,
                    // ElectrodeShapePointsSort reorders the shape list, and Createlocate redraws
                    // everything.
                    _tPointsTree.SelectNode(_tPointsTree.RootNode,false,true);

                    FreshCheckList();

                    Data.CheckPart.ElectrodeShapePointsSort();

                    Createlocate();
                }
                #endregion

                #region 删除
                else if (block == _btnDelPointList)
                {
                    // The three delete buttons collect nodes in different ways, but all of them go
                    // through DeletePointEffect.
                    DeletePointFromList();
                }
                else if (block == _btnDelPointAll)
                {
                    DeleteAll();
                }
                else if (block == _btnDelPointSel)
                {
                    DeletePointFromTag();
                }
                #endregion 删除
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Every path, including the error path, returns 0.
            return 0;
        }

        /// <summary>
        /// 添加新的检测点
        /// </summary>
        /// <param name="pointSelected"></param>
        private void AddNewPoint(Point pointSelected)
        {
            // Nothing is added until a point is picked and a target group is set. DeleteHandle and
            // FreshCheckList clear the group, so after a delete the user must click a tree node
            // again before adding.
            if (pointSelected == null || ndCurSelected == null)
            {
                return;
            }

            ViewCheckPoint vcp = null;

            //面检测点
            if (ndCurSelected == _ndProductFace)
            {
                vcp = Data.ManualAddShapeFacePoint(pointSelected);
            }
            //基准面点
            else if (ndCurSelected == _ndDatumPlane)
            {
                vcp = Data.ManualAddDatumPlanePoint(pointSelected);
            }
            //基准侧点
            else if (ndCurSelected == _ndDatumSide)
            {
                vcp = Data.ManualAddDatumSidePoint(pointSelected);
            }
            //电脉冲Z轴点
            else if (ndCurSelected == _ndQEDZ)
            {
                vcp = Data.ManualAddDatumPlaneEDMZPoint(pointSelected);
            }
            //反面倒扣点
            else if (ndCurSelected == _ndReverseFace)
            {
                vcp = Data.ManualAddShapeReverseSideFacePoint(pointSelected);
            }

            //添加到树
            CreateCheckPoint(vcp, ndCurSelected);
            Data.ShowCheckPin(vcp);
        }

        /// <summary>
        /// 更正公差
        /// </summary>
        private void UpdateTolerance()
        {
            Data.UpdateTolerance();
            foreach (KeyValuePair<Node, ViewCheckPoint> v in _dicTreeData)
            {
                if (v.Key.ParentNode == _ndProductFace)
                {
                    v.Key.SetColumnDisplayText(5, Data.ToleranceMax.ToString("f3"));
                    v.Key.SetColumnDisplayText(6, Data.ToleranceMin.ToString("f3"));
                }
            }
        }

        /// <summary> 根据类型选择有效面点、基准面、极性点、矫正点
        /// 
        /// </summary>
        /// <param name="checkPointType"></param>
        private void SelectPointByType(string checkPointType)
        {
            string prompt = ToolsRes.Select_Point + ":" + checkPointType;
            string title = ToolsRes.Select_Point;
            Tag[] tags = SelectPointsOnDlg(prompt, title);
            if (tags == null || tags.Length < 1)
            {
                return;
            }

            //面检测点
            List<ViewCheckPoint> list = new List<ViewCheckPoint>();
            // Only these two lists are searched, which matches the tree refresh below that touches
            // only the shape and reverse face groups.
            list.AddRange(Data.CheckPart.ElectrodeShapePoints);
            list.AddRange(Data.CheckPart.ElectrodeReverseSideCheckPoints);

            foreach (Tag item in tags)
            {
                foreach (ViewCheckPoint pt in list)
                {
                    if (pt.PointTag == item)
                    {
                        pt.PointType = checkPointType;
                    }
                }
            }

            //更新树形控件
            foreach (KeyValuePair<Node, ViewCheckPoint> v in _dicTreeData)
            {
                if (v.Key.ParentNode == _ndProductFace
                    ||
                    v.Key.ParentNode == _ndReverseFace)
                {
                    v.Key.SetColumnDisplayText(4, v.Value.PointType);
                }
            }
        }

        /// <summary>
        /// Used before regenerating points. It empties the tree, restores face colours through
        /// Data, and deletes every check point from Data. It leaves ndCurSelected null through
        /// FreshCheckList.
        /// </summary>
        private void Clean()
        {
            FreshCheckList();

            Data.FaceColorToOriginal();

            //删除老列表
            List<ViewCheckPoint> list = new List<ViewCheckPoint>(Data.CheckPart.AllCheckPoints);

            foreach (ViewCheckPoint item in list)
            {
                Data.DelPoint(item);
            }
            list.Clear();
        }

        /// <summary>
        /// 刷新点列表
        /// </summary>
        private void FreshCheckList()
        {
            ndCurSelected = null;
            _curViewCheckPoint = null;
            while (_tPointsTree.RootNode != null)
            {
                Node root = _tPointsTree.RootNode;
                _tPointsTree.DeleteNode(root);
            }
            _dicTreeData.Clear();
        }

        /// <summary>
        /// 删除所有节点
        /// </summary>
        private void DeleteAll()
        {

            _tPointsTree.SelectNode(_tPointsTree.RootNode, false, true);

            List<Node> lstNd = new List<Node>();
            // The children are gathered into a list first, because deleting nodes while walking
            // NextNode would break the walk.
            for (Node nd = _ndProductFace.FirstChildNode; nd != null; nd = nd.NextNode)
            {
                lstNd.Add(nd);
            }

            DeletePointEffect(lstNd);
        }

        /// <summary>
        /// 从节点组删除
        /// </summary>
        private void DeletePointFromList()
        {
            // The selection may include folder nodes; DeletePointEffect drops them because they
            // are not in _dicTreeData.
            Node[] nds = _tPointsTree.GetSelectedNodes();
            if (nds == null || nds.Length < 1)
            {
                return;
            }

            DeletePointEffect(nds.ToList());
        }

        /// <summary>
        /// 删除指定点类型
        /// </summary>
        private void DeletePointFromTag()
        {
            //选择点
            Tag[] tags = SelectPointsOnDlg(ToolsRes.Select_Point, ToolsRes.Select_Point);
            if (tags == null || tags.Length < 1)
            {
                return;
            }

            List<Node> lstNd = new List<Node>();
            foreach (Tag item in tags)
            {
                foreach (KeyValuePair<Node, ViewCheckPoint> v in _dicTreeData)
                {
                    if (v.Value.PointTag == item)
                    {
                        lstNd.Add(v.Key);
                    }
                }
            }

            DeletePointEffect(lstNd);
        }

        /// <summary>
        /// 删除影响
        /// </summary>
        /// <param name="lst"></param>
        private void DeletePointEffect(List<Node> lst)
        {
            if (_tPointsTree.RootNode != null)
            {
                _tPointsTree.SelectNode(_tPointsTree.RootNode, false, true);
            }

            List<Node> lstNd = new List<Node>();
            List<ViewCheckPoint> lstViewCheck = new List<ViewCheckPoint>();
            foreach (var nd in lst)
            {
                if (_dicTreeData.ContainsKey(nd))
                {
                    lstNd.Add(nd);
                    lstViewCheck.Add(_dicTreeData[nd]);
                }
            }

            foreach (var item in lstNd)
            {
                _tPointsTree.DeleteNode(item);
                _dicTreeData.Remove(item);
            }

            foreach (var item in lstViewCheck)
            {
                Data.DelPoint(item);
            }

            DeleteHandle();
        }

        /// <summary>
        /// 删除后的处理
        /// </summary>
        private void DeleteHandle()
        {
            _svVectorSelect.GetProperties().SetPoint("Point", new Point3d(0, 0, 0));
            _svVectorSelect.GetProperties().SetVector("Vector", new Vector3d(0, 0, 0));
            _spPointSelect.SetSelectedObjects(new TaggedObject[] { });
            ndCurSelected = null;
            _curViewCheckPoint = null;

            Data.HideCheckPin();
            _btnDelPointList.Enable = false;
        }

        /// <summary>
        /// 选择器
        /// </summary>
        /// <param name="prompt"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        private Tag[] SelectPointsOnDlg(string prompt, string title)
        {
            SelectNxObjectClass selectClass =
                new SelectNxObjectClass(new UFUi.SelFilterFnT(SelEventHandler),
                        SelectTypeEnum.Point);

            return selectClass.SelectNxObjects(prompt, title, true);
        }
        /// <summary>
        /// Selection filter: an object is accepted only if Data has a check point with its tag.
        /// Returning 0 rejects it.
        /// </summary>
        private int SelEventHandler(Tag theObject, int[] info_array, IntPtr vps, IntPtr input_data)
        {
            if (!Data.PointTagExist(theObject))
            {
                return 0;
            }
            return UFConstants.UF_UI_SEL_ACCEPT;
        }

        /// <summary>
        /// On selection, enables the delete-selected button and sets the target group from the node
        /// or its parent. The shape and reverse face groups move the WCS origin to the datum base
        /// point, and groups in _lstNdlocate restore the start coordinate; any other node clears
        /// the target. If the node is a point row, its position and direction are shown and its
        /// probe is displayed. On deselection, DeleteHandle resets everything.
        /// </summary>
        public void OnSelectcallback(NXOpen.BlockStyler.Tree tree, NXOpen.BlockStyler.Node node, int columnID, bool Selected)
        {
            try
            {
                #region 选中
                if (Selected)
                {
                    _btnDelPointList.Enable = true;

                    // Top-level folders have no parent, so a folder click and a click on a row
                    // inside it lead to the same group through the two branches.
                    if (node.ParentNode != null)
                    {
                        if (node.ParentNode == _ndProductFace
                            ||
                            node.ParentNode == _ndReverseFace)
                        {
                            ndCurSelected = node.ParentNode;

                            Part workPart = Session.GetSession().Parts.Work;
                            workPart.WCS.Origin = Data.CheckPart.DatumBasePoint;
                        }
                        else if (_lstNdlocate.Contains(node.ParentNode))
                        {
                            Data.CheckPart.SetStartOriginalCoordinate();
                            ndCurSelected = node.ParentNode;
                        }
                        else
                        {
                            ndCurSelected = null;
                        }
                    }
                    else
                    {
                        if (node == _ndProductFace
                            ||
                            node == _ndReverseFace)
                        {
                            ndCurSelected = node;

                            Part workPart = Session.GetSession().Parts.Work;
                            workPart.WCS.Origin = Data.CheckPart.DatumBasePoint;
                        }
                        else if (_lstNdlocate.Contains(node))
                        {
                            Data.CheckPart.SetStartOriginalCoordinate();
                            ndCurSelected = node;
                        }
                        else
                        {
                            ndCurSelected = null;
                        }
                    }

                    if (_dicTreeData.ContainsKey(node))
                    {
                        ViewCheckPoint vcp = _dicTreeData[node];
                        _curViewCheckPoint = vcp;
                        // AbsPoint is read as x, y, z from its first three elements.
                        Point3d ppt = new Point3d(vcp.AbsPoint[0], vcp.AbsPoint[1], vcp.AbsPoint[2]);
                        // Each time a point row is selected, a new point object is created in the
                        // work part, so the point selector has a real object to show as selected.
                        Point pt = Session.GetSession().Parts.Work.Points.CreatePoint(ppt);//供特征使用

                        _svVectorSelect.GetProperties().SetPoint("Point", ppt);
                        _svVectorSelect.GetProperties().SetVector("Vector", new Vector3d(vcp.I, vcp.J, vcp.K));
                        _spPointSelect.SetSelectedObjects(new TaggedObject[] { pt });
                        _spPointSelect.Enable = true;
                        _spPointSelect.Focus();

                        Data.ShowCheckPin(vcp);
                    }
                }
                else
                {
                    DeleteHandle();
                }
                #endregion
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Applies only to the point selector. With no target group everything is rejected. Faces
        /// are accepted only if Data knows them for the group: datum plane and EDM Z faces through
        /// DatumPlaneExist, datum side faces through DatumSideExist, and any other group through
        /// ShapeFaceExist. Points that already hold a check point are rejected so they are not
        /// added twice, and everything else goes to the base filter.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == _spPointSelect)
            {
                if (ndCurSelected == null)
                {
                    return 0;
                }

                if (selectedObject is Face)
                {
                    if (ndCurSelected == _ndDatumPlane
                        ||
                        ndCurSelected == _ndQEDZ)
                    {
                        if (!Data.DatumPlaneExist(selectedObject.Tag))
                        {
                            return 0;
                        }
                    }
                    else if (ndCurSelected == _ndDatumSide)
                    {
                        if (!Data.DatumSideExist(selectedObject.Tag))
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        if (!Data.ShapeFaceExist((Face)selectedObject))
                        {
                            return 0;
                        }
                    }
                }
                else if (selectedObject is Point)
                {
                    if (Data.PointTagExist(selectedObject.Tag))
                    {
                        return 0;
                    }
                }
            }

            return base.filter_cb(block, selectedObject);
        }
    }
}
