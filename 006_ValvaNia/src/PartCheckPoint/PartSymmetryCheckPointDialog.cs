/*
 * Runs a Block Styler dialog that lists the measurement points of each workpiece of Data.CheckPart
 * in a tree and lets the user add, delete and retune them. The points are grouped under datum
 * plane and datum side folders, plus a cavity face folder when the part is a cavity part.
 * initialize_cb binds the blocks and tree handlers, and dialogShown_cb fills the controls and
 * builds the tree. From then on, update_cb and the tree's select and label-edit callbacks write
 * each change straight into Data and its points. AllNodes ties each point row to its
 * ViewCheckPoint, and the three folder dictionaries tie folder rows to their WorkpieceData.
 * CurNode and CurSelectedPoint hold the folder and point last picked, and the tolerance and
 * retreat blocks change either the selected points or, with none selected, every point.
 */
using PelvaLio.Properties;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// Dialog class; the layout and labels come from DlxResource and DlxLableResource, and all
    /// point data lives in Data, which must be assigned before the dialog is initialized because
    /// initialize_cb and LoadData read it.
    /// </summary>
    public class PartSymmetryCheckPointDialog : DialogBase
    {
        /// <summary>
        /// Holds the tolerances, pin names, flags and the CheckPart whose workpieces and points the
        /// tree shows; update_cb writes user changes straight back into it.
        /// </summary>
        public PartSymmetryCheckPointData Data { get; set; }

        /// <summary>
        /// Maps every point row in the tree to its check point; folder and workpiece rows are never
        /// keys, which is how the delete and edit code tells point rows from other rows.
        /// </summary>
        Dictionary<Node, ViewCheckPoint> AllNodes = new Dictionary<Node, ViewCheckPoint>();
        /// <summary>
        /// Each datum plane folder row mapped to the workpiece it belongs to; CurNode is looked up
        /// here to decide which kind of point a manual pick creates.
        /// </summary>
        Dictionary<Node, WorkpieceData> DatumPlanNodes = new Dictionary<Node, WorkpieceData>();
        Dictionary<Node, WorkpieceData> DatumFaceNodes = new Dictionary<Node, WorkpieceData>();
        Dictionary<Node, WorkpieceData> CavityFaceNodes = new Dictionary<Node, WorkpieceData>();

        /// <summary>
        /// The point whose values the tolerance and retreat blocks currently show, so a tree label
        /// edit on that same point can refresh those blocks.
        /// </summary>
        ViewCheckPoint CurSelectedPoint;
        /// <summary>
        /// Set while the code itself writes the tolerance or retreat blocks, so that update_cb
        /// returns early instead of pushing the loaded value back onto the points.
        /// </summary>
        bool IsLoadingToleranceValues = false;

        /// <summary>
        /// These three fields end up holding the folders built for the last workpiece in
        /// LoadTreeData; lookups go through the dictionaries instead.
        /// </summary>
        Node DatumPlanNode;
        Node DatumFaceNode;
        Node CavityFaceNode;

        SpecifyPoint point0;
        SpecifyVector vector0;
        TabControl tabControl;
        NXOpen.BlockStyler.Group tabPage;
        DoubleBlock doubleToleranceMax;
        DoubleBlock doubleToleranceMin;
        DoubleBlock doubleDefaultRetreatDistance;
        Enumeration enumCheckHeadPin;
        NXOpen.BlockStyler.Group tabPage1;
        Toggle toggleSavePMI;
        Toggle toggleUpload;
        Toggle toggleExportWorkpiece;
        ScrolledWindow scrolledWindow;
        Tree tree_control0;
        Button buttonDelShapeAll;
        Button buttonDelSelList;
        Button buttonDelSelPoint;
        Button buttonDelSelPointAll;
        Button buttonElePointSort;

        /// <summary>
        /// Returns 0 and does nothing else, because every change has already been written to Data
        /// by update_cb or the tree callbacks.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }
        public override void dialogShown_cb()
        {
            try
            {
                // Filling the controls is deferred until the dialog is shown, after initialize_cb
                // has bound the blocks and populated the pin list.
                LoadData();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        void LoadData()
        {
            tabControl.GetProperties().SetInteger("ActivePage", 0);

            LoadToleranceValues(Data.ToleranceMax, Data.ToleranceMin);
            // The 0.1 minimum matches the lower bound that UpdateRetreatDistanceValue and the
            // retreat column edit enforce.
            doubleDefaultRetreatDistance.GetProperties().SetDouble("MinimumValue", 0.1);
            LoadRetreatDistanceValue(Data.CheckPart.PartCheckPointConfig.DefaultRetreatDistance);

            string mainProbeStylus = Data.CheckPart.MainProbeStylus;
            // The stored stylus is shown only if it is one of the enum members set in
            // initialize_cb; otherwise the enum keeps whatever member it started with.
            if (!string.IsNullOrEmpty(mainProbeStylus) &&
                Data.CheckPinNames.Contains(mainProbeStylus))
            {
                enumCheckHeadPin.GetProperties().SetEnumAsString("Value", mainProbeStylus);
            }

            toggleSavePMI.GetProperties().SetLogical("Value", Data.IsSavePmiPoint);
            toggleExportWorkpiece.GetProperties().SetLogical("Show", false);
            // When the configuration demands upload, the toggle is forced on and locked so the
            // user cannot turn it off.
            if (ConfigData.Config.UploadElectrodeData)
            {
                toggleUpload.GetProperties().SetLogical("Value", true);
                toggleUpload.GetProperties().SetLogical("Enable", false);
            }
            // Read back from the toggle so Data.UpLoad matches what is displayed whether or not
            // the configuration forced it.
            Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");


            // Column IDs 2 to 9 here are the ones AddPointToNote fills and the update and edit
            // code address by number: 3 retreat, 5 upper tolerance, 6 lower tolerance.
            this.tree_control0.InsertColumn(1, ElectrodeCheckPoint.ElectrodeCheckPointRes.Number, 110);
            this.tree_control0.InsertColumn(2, ElectrodeCheckPoint.ElectrodeCheckPointRes.Check_pin, 110);
            this.tree_control0.InsertColumn(3, ElectrodeCheckPoint.ElectrodeCheckPointRes.Retreat, 50);
            this.tree_control0.InsertColumn(4, ElectrodeCheckPoint.ElectrodeCheckPointRes.Point_type, 80);
            this.tree_control0.InsertColumn(5, ElectrodeCheckPoint.ElectrodeCheckPointRes.Upper_tolerance, 60);
            this.tree_control0.InsertColumn(6, ElectrodeCheckPoint.ElectrodeCheckPointRes.Lower_Tolerance, 60);
            this.tree_control0.InsertColumn(7, ElectrodeCheckPoint.ElectrodeCheckPointRes.Axial, 80);
            this.tree_control0.InsertColumn(8, ElectrodeCheckPoint.ElectrodeCheckPointRes.Position, 140);
            this.tree_control0.InsertColumn(9, ElectrodeCheckPoint.ElectrodeCheckPointRes.Vector, 120);
            // Columns must exist before LoadTreeData writes per-column text on the point rows.
            LoadTreeData();
            this.tree_control0.SetColumnSortOption(1, Tree.ColumnSortOption.Numeric);
        }
        /// <summary>
        /// Builds one top-level row per workpiece with its folders and point rows beneath it. Every
        /// insert uses NodeInsertOption.First, so later items land above earlier ones. The last
        /// workpiece ends up at the top, and under each workpiece the cavity folder (if any) sits
        /// above datum side, which sits above datum plane. The folder dictionaries are cleared
        /// here, but AllNodes is not, so the old point rows must be removed first, as DelAllPoint
        /// does before a reload.
        /// </summary>
        void LoadTreeData()
        {
            DatumFaceNodes.Clear();
            DatumPlanNodes.Clear();
            CavityFaceNodes.Clear();

            // Cavity face folders are created only for cavity part checks; for other types
            // CavityFaceNodes stays empty and no cavity points are listed.
            bool isCavity = Data.CheckPart.OrderConfig.PartCheckType == PartCheckTypeEnum.Cavity;
            foreach (var kv in Data.CheckPart.WorkpieceDatas)
            {
                WorkpieceData workpieceData = kv.Value;

                Node workpieceNode = this.tree_control0.CreateNode(workpieceData.Name);
                this.tree_control0.InsertNode(workpieceNode, null, null, Tree.NodeInsertOption.First);
                workpieceNode.SelectedIcon = "Select_Body";
                workpieceNode.DisplayIcon = "Select_Body";
                workpieceNode.Expand(Node.ExpandOption.Expand);


                DatumPlanNode = this.tree_control0.CreateNode(ToolsRes.Datum_plane);
                this.tree_control0.InsertNode(DatumPlanNode, workpieceNode, null, Tree.NodeInsertOption.First);
                DatumPlanNode.SelectedIcon = "folder";
                DatumPlanNode.DisplayIcon = "folder";
                DatumPlanNodes.Add(DatumPlanNode, workpieceData);

                foreach (var point in workpieceData.DatumPlanePoints)
                {
                    AddPointToNote(point, DatumPlanNode);
                }


                DatumFaceNode = this.tree_control0.CreateNode(ToolsRes.Datum_side);
                this.tree_control0.InsertNode(DatumFaceNode, workpieceNode, null, Tree.NodeInsertOption.First);
                DatumFaceNode.SelectedIcon = "folder";
                DatumFaceNode.DisplayIcon = "folder";
                DatumFaceNodes.Add(DatumFaceNode, workpieceData);

                foreach (ViewCheckPoint point in workpieceData.DatumSideFacePoints)
                {
                    AddPointToNote(point, DatumFaceNode);
                }

                if (isCavity)
                {
                    CavityFaceNode = this.tree_control0.CreateNode(PartCheckPointRes.Cavity_Face);
                    this.tree_control0.InsertNode(CavityFaceNode, workpieceNode, null, Tree.NodeInsertOption.First);
                    CavityFaceNode.SelectedIcon = "folder";
                    CavityFaceNode.DisplayIcon = "folder";
                    CavityFaceNodes.Add(CavityFaceNode, workpieceData);

                    foreach (var p in workpieceData.CavityFacePoints)
                    {
                        AddPointToNote(p, CavityFaceNode);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one row for a check point under the given folder and records it in AllNodes. A null
        /// point, which AddPoint passes on when no point was created, only shows a warning. Any
        /// exception from the tree or from AllNodes.Add is shown in a message box instead of being
        /// thrown.
        /// </summary>
        void AddPointToNote(ViewCheckPoint ep, Node tNote)
        {
            try
            {
                if (ep == null)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ElectrodeCheckPoint.ElectrodeCheckPointRes.No_suitable_probe_was_found_for_this_measurement_point);
                    return;
                }

                Node newNode = this.tree_control0.CreateNode(ep.PointIDName);
                this.tree_control0.InsertNode(newNode, tNote, null, Tree.NodeInsertOption.First);
                newNode.Expand(Node.ExpandOption.Expand);

                // Head and pin names are concatenated without a separator into the pin column.
                newNode.SetColumnDisplayText(2, ep.CheckHeadName + ep.CheckPinName);
                newNode.SetColumnDisplayText(3, ep.RetreatDistance.ToString());
                newNode.SetColumnDisplayText(4, ep.PointType);
                // Tolerances use three decimals, so 0.02 shows as "0.020"; the update and edit
                // code write the same format.
                newNode.SetColumnDisplayText(5, ep.ToleranceMax.ToString("f3"));
                newNode.SetColumnDisplayText(6, ep.ToleranceMin.ToString("f3"));
                newNode.SetColumnDisplayText(7, ep.DirectionName);
                newNode.SetColumnDisplayText(8, ep.PositionName);
                newNode.SetColumnDisplayText(9, ep.VectorName);

                // A point without a pin gets the error icon, and its folder is expanded so the
                // problem row is visible.
                if (ep.CheckPin == null)
                {
                    if (!newNode.ParentNode.IsExpanded)
                    {
                        newNode.ParentNode.Expand(Node.ExpandOption.Expand);
                    }
                    newNode.SelectedIcon = "error";
                    newNode.DisplayIcon = "error";
                }
                else
                {
                    newNode.SelectedIcon = "sphere";
                    newNode.DisplayIcon = "sphere";
                }

                AllNodes.Add(newNode, ep);
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches block changes. The early return covers writes made by LoadToleranceValues and
        /// LoadRetreatDistanceValue, and every exception is reported in a message box, with 0
        /// always returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            if (IsLoadingToleranceValues)
            {
                return 0;
            }
            try
            {
                if (block == point0)
                {
                    // Only the first selected object is used, and it is passed on only if it is an
                    // NXOpen Point; anything else becomes null and AddPoint ignores it.
                    Point point = point0.GetProperties().GetTaggedObjectVector("SelectedObjects").FirstOrDefault() as Point;
                    AddPoint(point);
                }
                else if (block == vector0)
                {

                }
                else if (block == doubleToleranceMax)
                {
                    double toleranceMax = doubleToleranceMax.GetProperties().GetDouble("Value");
                    // Column 5 is the upper tolerance; UpdateToleranceValue decides whether the
                    // selected points or all points receive it.
                    UpdateToleranceValue(5, toleranceMax);
                }
                else if (block == doubleToleranceMin)
                {
                    double toleranceMin = doubleToleranceMin.GetProperties().GetDouble("Value");
                    UpdateToleranceValue(6, toleranceMin);
                }
                else if (block == doubleDefaultRetreatDistance)
                {
                    double retreatDistance = doubleDefaultRetreatDistance.GetProperties().GetDouble("Value");
                    UpdateRetreatDistanceValue(retreatDistance);
                }
                else if (block == enumCheckHeadPin)
                {
                    string pinName = enumCheckHeadPin.GetProperties().GetEnumAsString("Value");
                    // Nothing happens when the same pin is reselected. Otherwise all points are
                    // deleted, the check point data is regenerated for the new stylus, and the
                    // tree is rebuilt. DelAllPoint must run before LoadTreeData, because the
                    // reload only appends rows.
                    if (Data.CheckPart.MainProbeStylus != pinName)
                    {
                        Data.CheckPart.MainProbeStylus = pinName;
                        Data.ChangePin();

                        DelAllPoint();
                        Data.CheckPart.CreateCheckPointData(true);
                        LoadTreeData();
                    }
                }
                else if (block == toggleSavePMI)
                {
                    Data.IsSavePmiPoint = toggleSavePMI.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUpload)
                {
                    Data.UpLoad = toggleUpload.GetProperties().GetLogical("Value");
                }
                else if (block == buttonDelShapeAll)
                {
                    DelAllShapePoints();
                }
                else if (block == buttonDelSelList)
                {
                    DelSelectNodes();
                }
                else if (block == buttonDelSelPoint)
                {
                    DelSelectPointTags();
                }
                else if (block == buttonDelSelPointAll)
                {
                    DelAllShapePoints();
                }
                else if (block == buttonElePointSort)
                {
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }


        /// <summary>
        /// Creates a check point from the picked point in the folder that CurNode names, then lists
        /// it and shows its pin. Nothing happens when no folder is current or the pick is not a
        /// Point. A cavity face point also needs a current workpiece with at least one datum plane,
        /// and otherwise only a warning is shown.
        /// </summary>
        void AddPoint(Point point)
        {
            if (point == null || CurNode == null)
                return;

            ViewCheckPoint newPoint = null;
            if (DatumPlanNodes.ContainsKey(CurNode))
            {
                newPoint = Data.ManualAddDatumPlanePoint(point);
            }
            else if (DatumFaceNodes.ContainsKey(CurNode))
            {
                newPoint = Data.ManualAddDatumSidePoint(point);
            }
            else if (CavityFaceNodes.ContainsKey(CurNode))
            {
                if (Data.CheckPart.CurWorkpieceData == null || Data.CheckPart.CurWorkpieceData.DatumPlanes.Count == 0)
                {
                    theUI.NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, "形体面打点需要先选择基准平面。");
                    return;
                }
                newPoint = Data.ManualAddCavityFacePoint(point);
            }

            // If CurNode matched none of the three folder maps, newPoint is still null here and
            // AddPointToNote only shows its warning.
            AddPointToNote(newPoint, CurNode);
            Data.ShowCheckPin(newPoint);
        }

        /// <summary>
        /// Clears the whole tree, then removes every check point from Data. A copy of
        /// AllCheckPoints is iterated, so if DelPoint changes that collection, the loop's
        /// enumeration is not disturbed.
        /// </summary>
        void DelAllPoint()
        {
            DelAllNodes();
            List<ViewCheckPoint> points = new List<ViewCheckPoint>(Data.CheckPart.AllCheckPoints);
            foreach (var p in points)
            {
                Data.DelPoint(p);
            }
            points.Clear();
        }

        void DelAllNodes()
        {
            // Current folder and point are dropped because their rows are about to be deleted.
            CurNode = null;
            CurSelectedPoint = null;
            // Deletes top-level rows one at a time until RootNode returns null, taking each
            // workpiece row and its children away.
            while (this.tree_control0.RootNode != null)
            {
                Node rootNode = this.tree_control0.RootNode;
                this.tree_control0.DeleteNode(rootNode);
            }
            AllNodes.Clear();
        }

        /// <summary>
        /// Gathers every point row under every cavity face folder by walking each folder's children
        /// from FirstChildNode through NextSiblingNode, then deletes them together. With no cavity
        /// folders or no children, nothing is deleted and the current selection is kept.
        /// </summary>
        void DelAllShapePoints()
        {
            var shapeNodes = new List<Node>();
            foreach (var item in CavityFaceNodes)
            {
                Node facePointNode = item.Key;
                for (Node curNode = facePointNode.FirstChildNode; curNode != null; curNode = curNode.NextSiblingNode)
                {
                    shapeNodes.Add(curNode);
                }
            }
            if (shapeNodes.Count > 0)
            {
                DelSelectNodes(shapeNodes);
            }
        }
        /// <summary>
        /// Deletes the point rows among the tree's current selection; folder and workpiece rows in
        /// the selection are skipped by the list overload.
        /// </summary>
        void DelSelectNodes()
        {
            Node[] selectedNodes = this.tree_control0.GetSelectedNodes();
            if (selectedNodes == null || selectedNodes.Length < 1)
            {
                return;
            }
            DelSelectNodes(selectedNodes.ToList());
        }
        /// <summary>
        /// Lets the user pick points in the graphics window and deletes the rows whose check point
        /// has one of those tags. The picker only offers existing check point tags (see
        /// FilterProc). With two picked tags matching one row each, two rows are deleted.
        /// </summary>
        void DelSelectPointTags()
        {
            Tag[] selectPoints = GetSelectPoints(ToolsRes.Select_Point, ToolsRes.Select_Point);
            if (selectPoints == null || selectPoints.Length < 1)
            {
                return;
            }
            var nodes = new List<Node>();
            foreach (var selectPoint in selectPoints)
            {
                foreach (var node in AllNodes)
                {
                    if (node.Value.PointTag == selectPoint)
                    {
                        nodes.Add(node.Key);
                    }
                }
            }
            DelSelectNodes(nodes);
        }

        /// <summary>
        /// Deletes the given rows that are point rows, then their check points, then resets the
        /// current selection state. Matches are collected first so each point is looked up in
        /// AllNodes before its row is removed from it. The root row is deselected before anything
        /// is deleted.
        /// </summary>
        void DelSelectNodes(List<Node> selectNodes)
        {
            if (this.tree_control0.RootNode != null)
                this.tree_control0.SelectNode(this.tree_control0.RootNode, false, true);

            var shapeNodes = new List<Node>();
            var points = new List<ViewCheckPoint>();
            foreach (var selectedNode in selectNodes)
            {
                if (AllNodes.ContainsKey(selectedNode))
                {
                    shapeNodes.Add(selectedNode);
                    points.Add(AllNodes[selectedNode]);
                }
            }
            foreach (var node in shapeNodes)
            {
                this.tree_control0.DeleteNode(node);
                AllNodes.Remove(node);
            }

            foreach (var point in points)
            {
                Data.DelPoint(point);
            }

            CurDataClear();
        }

        /// <summary>
        /// Resets everything tied to a selection. The vector display is zeroed, the picked point is
        /// cleared, the pin preview is hidden and the check point WCS is reset. The delete-selected
        /// button is disabled until OnSelectcallback enables it again.
        /// </summary>
        void CurDataClear()
        {
            vector0.GetProperties().SetPoint("Point", new Point3d());
            vector0.GetProperties().SetVector("Vector", new Vector3d());
            point0.SetSelectedObjects(new TaggedObject[0]);
            CurNode = null;
            CurSelectedPoint = null;
            Data.HideCheckPin();
            buttonDelSelList.Enable = false;
            Data.CheckPart.SetCheckPointWcs(null, false);
        }

        /// <summary>
        /// Opens a point picker restricted by FilterProc and returns the picked tags, or null or an
        /// empty array, which callers treat as nothing to do.
        /// </summary>
        Tag[] GetSelectPoints(string message, string title)
        {
            SelectNxObjectClass selectNxObjectClass = new SelectNxObjectClass(new UFUi.SelFilterFnT(this.FilterProc), SelectTypeEnum.Point);
            return selectNxObjectClass.SelectNxObjects(message, title, true);
        }
        /// <summary>
        /// Accepts a candidate in the delete picker only when Data already holds a check point with
        /// that tag; returning 0 rejects it and 1 accepts it.
        /// </summary>
        int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            if (!Data.PointTagExist(_object))
                return 0;
            return 1;
        }

        /// <summary>
        /// Writes the tolerance blocks without letting update_cb treat the write as a user edit;
        /// the finally block clears the flag even if a write throws, so later real edits are not
        /// ignored.
        /// </summary>
        void LoadToleranceValues(double toleranceMax, double toleranceMin)
        {
            IsLoadingToleranceValues = true;
            try
            {
                doubleToleranceMax.GetProperties().SetDouble("Value", toleranceMax);
                doubleToleranceMin.GetProperties().SetDouble("Value", toleranceMin);
            }
            finally
            {
                IsLoadingToleranceValues = false;
            }
        }

        void LoadRetreatDistanceValue(double retreatDistance)
        {
            IsLoadingToleranceValues = true;
            try
            {
                doubleDefaultRetreatDistance.GetProperties().SetDouble("Value", retreatDistance);
            }
            finally
            {
                IsLoadingToleranceValues = false;
            }
        }

        /// <summary>
        /// Returns the selected rows that are point rows, each with its check point; a null
        /// selection or a selection of only folders gives an empty list.
        /// </summary>
        List<KeyValuePair<Node, ViewCheckPoint>> GetSelectedPointNodes()
        {
            List<KeyValuePair<Node, ViewCheckPoint>> selectedPoints = new List<KeyValuePair<Node, ViewCheckPoint>>();
            Node[] selectedNodes = tree_control0.GetSelectedNodes();
            if (selectedNodes == null)
            {
                return selectedPoints;
            }
            foreach (Node node in selectedNodes)
            {
                if (node != null && AllNodes.TryGetValue(node, out ViewCheckPoint checkPoint) && checkPoint != null)
                {
                    selectedPoints.Add(new KeyValuePair<Node, ViewCheckPoint>(node, checkPoint));
                }
            }
            return selectedPoints;
        }

        /// <summary>
        /// Applies a tolerance edit to the points. With selected points, only those change, and
        /// Data's default tolerance is left alone. With none selected, the value becomes the new
        /// default in Data and CheckPart, and every point and every row gets it. For example,
        /// entering 0.02 in the upper block with nothing selected sets all points to 0.02 and every
        /// column 5 to "0.020".
        /// </summary>
        void UpdateToleranceValue(int columnID, double value)
        {
            List<KeyValuePair<Node, ViewCheckPoint>> selectedPoints = GetSelectedPointNodes();
            if (selectedPoints.Count > 0)
            {
                foreach (var item in selectedPoints)
                {
                    if (columnID == 5)
                    {
                        item.Value.ToleranceMax = value;
                    }
                    else if (columnID == 6)
                    {
                        item.Value.ToleranceMin = value;
                    }

                    item.Key.SetColumnDisplayText(columnID, value.ToString("f3"));
                }
            }
            else
            {
                if (columnID == 5)
                {
                    Data.ToleranceMax = value;
                    Data.CheckPart.UpperTolerance = value;
                    foreach (var point in Data.CheckPart.AllCheckPoints)
                    {
                        point.ToleranceMax = value;
                    }
                }
                else if (columnID == 6)
                {
                    Data.ToleranceMin = value;
                    Data.CheckPart.LowerTolerance = value;
                    foreach (var point in Data.CheckPart.AllCheckPoints)
                    {
                        point.ToleranceMin = value;
                    }
                }

                foreach (var item in AllNodes)
                {
                    item.Key.SetColumnDisplayText(columnID, value.ToString("f3"));
                }
            }
        }

        /// <summary>
        /// Applies a retreat distance to the selected points, or with none selected to the default
        /// and to all points, writing column 3 in three-decimal form. Values below 0.1 are ignored
        /// entirely; for example, 0.05 changes nothing.
        /// </summary>
        void UpdateRetreatDistanceValue(double value)
        {
            if (value < 0.1)
                return;

            List<KeyValuePair<Node, ViewCheckPoint>> selectedPoints = GetSelectedPointNodes();
            if (selectedPoints.Count > 0)
            {
                foreach (var item in selectedPoints)
                {
                    item.Value.RetreatDistance = value;
                    item.Key.SetColumnDisplayText(3, value.ToString("f3"));
                }
            }
            else
            {
                Data.CheckPart.PartCheckPointConfig.DefaultRetreatDistance = value;
                foreach (var point in Data.CheckPart.AllCheckPoints)
                {
                    point.RetreatDistance = value;
                }

                foreach (var item in AllNodes)
                {
                    item.Key.SetColumnDisplayText(3, value.ToString("f3"));
                }
            }
        }

        /// <summary>
        /// Allows in-place editing only on point rows and only in the retreat and the two tolerance
        /// columns; every other row or column aborts the edit.
        /// </summary>
        Tree.BeginLabelEditState OnBeginLabelEditCallback(NXOpen.BlockStyler.Tree tree, Node node, int columnID)
        {
            if (node == null || !AllNodes.ContainsKey(node))
            {
                return Tree.BeginLabelEditState.Abort;
            }
            if (columnID == 3 ||
                columnID == 5 ||
                columnID == 6)
            {
                return Tree.BeginLabelEditState.Allow;
            }
            return Tree.BeginLabelEditState.Abort;
        }

        /// <summary>
        /// Validates an in-place edit and stores it on the row's check point. Text that is not a
        /// number is rejected, as is a retreat below 0.1, so "abc" or "0.05" in column 3 are
        /// refused while "0.5" is stored and shown as "0.500". When the edited point is the one
        /// shown in the blocks, the blocks are reloaded so they match.
        /// </summary>
        Tree.EndLabelEditState OnEndLabelEditCallback(NXOpen.BlockStyler.Tree tree, Node node, int columnID, string editedText)
        {
            if (node == null || !AllNodes.TryGetValue(node, out ViewCheckPoint point) || point == null || !double.TryParse(editedText, out double parsedValue))
            {
                return Tree.EndLabelEditState.RejectText;
            }

            if (columnID == 3)
            {
                if (parsedValue < 0.1)
                {
                    return Tree.EndLabelEditState.RejectText;
                }
                point.RetreatDistance = parsedValue;
            }
            else if (columnID == 5)
            {
                point.ToleranceMax = parsedValue;
            }
            else if (columnID == 6)
            {
                point.ToleranceMin = parsedValue;
            }
            else
            {
                return Tree.EndLabelEditState.RejectText;
            }

            node.SetColumnDisplayText(columnID, parsedValue.ToString("f3"));
            if (point == CurSelectedPoint)
            {
                LoadToleranceValues(point.ToleranceMax, point.ToleranceMin);
                LoadRetreatDistanceValue(point.RetreatDistance);
            }
            return Tree.EndLabelEditState.AcceptText;
        }

        /// <summary>
        /// The folder row that manual point picks are added to and that filter_cb checks against;
        /// null when a workpiece row or an unknown row is selected.
        /// </summary>
        Node CurNode;
        /// <summary>
        /// Tracks what the user selected in the tree. On selection, it works out the current folder
        /// and workpiece from the row or its parent, points the check point WCS at that workpiece,
        /// and loads the row's values into the blocks. On deselection, the blocks show the last
        /// remaining selected point, or everything is cleared when no point is left selected.
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            try
            {
                if (Selected)
                {
                    buttonDelSelList.Enable = true;
                    // Parent checks come first. A point row's parent is its folder, so picking a
                    // point makes its folder current, while a folder row's parent is the workpiece
                    // row and falls through to the node checks.
                    if (node.ParentNode != null)
                    {
                        if (DatumPlanNodes.ContainsKey(node.ParentNode))
                        {
                            CurNode = node.ParentNode;
                            Data.CheckPart.CurWorkpieceData = DatumPlanNodes[node.ParentNode];
                        }
                        else if (DatumPlanNodes.ContainsKey(node))
                        {
                            CurNode = node;
                            Data.CheckPart.CurWorkpieceData = DatumPlanNodes[node];
                        }
                        else if (DatumFaceNodes.ContainsKey(node.ParentNode))
                        {
                            CurNode = node.ParentNode;
                            Data.CheckPart.CurWorkpieceData = DatumFaceNodes[node.ParentNode];

                        }
                        else if (DatumFaceNodes.ContainsKey(node))
                        {
                            CurNode = node;
                            Data.CheckPart.CurWorkpieceData = DatumFaceNodes[node];

                        }
                        else if (CavityFaceNodes.ContainsKey(node.ParentNode))
                        {
                            CurNode = node.ParentNode;
                            Data.CheckPart.CurWorkpieceData = CavityFaceNodes[node.ParentNode];
                        }
                        else if (CavityFaceNodes.ContainsKey(node))
                        {
                            CurNode = node;
                            Data.CheckPart.CurWorkpieceData = CavityFaceNodes[node];
                        }
                        else
                        {
                            CurNode = null;
                        }
                    }
                    else
                    {
                        // Only top-level rows have no parent, so selecting a workpiece row clears
                        // both the folder and the workpiece.
                        CurNode = null;
                        Data.CheckPart.CurWorkpieceData = null;
                    }

                    if (Data.CheckPart.CurWorkpieceData != null)
                    {
                        // The cavity flag is passed so the WCS can be set differently when the
                        // current folder is a cavity face folder.
                        bool isCavityNode = CurNode != null && CavityFaceNodes.ContainsKey(CurNode);
                        Data.CheckPart.SetCheckPointWcs(Data.CheckPart.CurWorkpieceData, isCavityNode);
                    }

                    if (AllNodes.ContainsKey(node))
                    {
                        ViewCheckPoint point = AllNodes[node];
                        CurSelectedPoint = point;
                        LoadToleranceValues(point.ToleranceMax, point.ToleranceMin);
                        LoadRetreatDistanceValue(point.RetreatDistance);

                        // A new Point is created in the work part at the check point's absolute
                        // position so it can be shown as point0's selection, and the vector block
                        // is set to the point's position and I, J, K direction.
                        Point3d p3d = new Point3d(point.AbsPoint[0], point.AbsPoint[1], point.AbsPoint[2]);
                        Point tmpPoint = Session.GetSession().Parts.Work.Points.CreatePoint(p3d);
                        vector0.GetProperties().SetPoint("Point", p3d);
                        vector0.GetProperties().SetVector("Vector", new Vector3d(point.I, point.J, point.K));

                        point0.SetSelectedObjects(new TaggedObject[] { tmpPoint });

                        point0.Enable = true;
                        point0.Focus();

                        Data.ShowCheckPin(point);
                    }
                    else
                    {
                        // A folder row shows the part defaults in the blocks, so edits with no
                        // point selected go to all points.
                        CurSelectedPoint = null;
                        LoadToleranceValues(Data.ToleranceMax, Data.ToleranceMin);
                        LoadRetreatDistanceValue(Data.CheckPart.PartCheckPointConfig.DefaultRetreatDistance);
                    }
                }
                else
                {
                    // The row being deselected is excluded explicitly, and the last remaining
                    // selected point in the list becomes the one shown.
                    List<KeyValuePair<Node, ViewCheckPoint>> selectedPoints = GetSelectedPointNodes().Where(item => item.Key != node).ToList();
                    if (selectedPoints.Count > 0)
                    {
                        ViewCheckPoint selectedPoint = selectedPoints[selectedPoints.Count - 1].Value;
                        CurSelectedPoint = selectedPoint;
                        LoadToleranceValues(selectedPoint.ToleranceMax, selectedPoint.ToleranceMin);
                        LoadRetreatDistanceValue(selectedPoint.RetreatDistance);
                    }
                    else
                    {
                        CurDataClear();
                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /// <summary>
        /// Restricts what point0 accepts to the current folder. Nothing is accepted without a
        /// current folder. On a datum plane or datum side folder, a face must be one of Data's
        /// datum planes or side faces, while faces on a cavity folder are unrestricted. A Point
        /// that is already a check point is refused, and anything that passes goes to the base
        /// filter.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == point0)
            {
                if (CurNode == null)
                {
                    return 0;
                }

                if (selectedObject is Face)
                {
                    if (DatumPlanNodes.ContainsKey(CurNode))
                    {
                        if (!Data.DatumPlaneExist(selectedObject.Tag))
                        {
                            return 0;
                        }
                    }
                    else if (DatumFaceNodes.ContainsKey(CurNode))
                    {
                        if (!Data.DatumSideExist(selectedObject.Tag))
                        {
                            return 0;
                        }
                    }
                    else if (CavityFaceNodes.ContainsKey(CurNode))
                    {
                        // 形体面点不受基准面/侧面限制
                    }
                }
                else if (selectedObject is Point)
                {
                    if(Data.PointTagExist(selectedObject.Tag))
                        return 0;
                }          
            }
            return base.filter_cb(block, selectedObject);
        }
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// The dialog layout is loaded from this embedded resource.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.PartSymmetryCheckPointDialog;
            }
        }

        /// <summary>
        /// Labels for the layout's blocks come from this resource manager.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return PartCheckPointRes.ResourceManager;
            }
        }
        /// <summary>
        /// Binds every block by the name it has in the layout, so a renamed block in the layout
        /// makes its cast or later use fail. It also registers the tree handlers and fills the pin
        /// enum before the dialog is shown, so LoadData can select the stored stylus.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                point0 = (SpecifyPoint)theDialog.TopBlock.FindBlock("point0");
                vector0 = (SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
                tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
                doubleToleranceMax = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMax");
                doubleToleranceMin = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleToleranceMin");
                doubleDefaultRetreatDistance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDefaultRetreatDistance");
                enumCheckHeadPin = (Enumeration)theDialog.TopBlock.FindBlock("enumCheckHeadPin");
                tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
                toggleSavePMI = (Toggle)theDialog.TopBlock.FindBlock("toggleSavePMI");
                toggleUpload = (Toggle)theDialog.TopBlock.FindBlock("toggleUpload");
                toggleExportWorkpiece = (Toggle)theDialog.TopBlock.FindBlock("toggleExportWorkpiece");
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                buttonDelShapeAll = (Button)theDialog.TopBlock.FindBlock("buttonDelShapeAll");
                buttonDelSelList = (Button)theDialog.TopBlock.FindBlock("buttonDelSelList");
                buttonDelSelPoint = (Button)theDialog.TopBlock.FindBlock("buttonDelSelPoint");
                buttonDelSelPointAll = (Button)theDialog.TopBlock.FindBlock("buttonDelSelPointAll");
                buttonElePointSort = (Button)theDialog.TopBlock.FindBlock("buttonElePointSort");

                tree_control0.SetOnSelectHandler(OnSelectcallback);
                tree_control0.SetOnBeginLabelEditHandler(OnBeginLabelEditCallback);
                tree_control0.SetOnEndLabelEditHandler(OnEndLabelEditCallback);

                // The enum members are exactly Data.CheckPinNames, which is why LoadData checks
                // that list before selecting a value.
                enumCheckHeadPin.GetProperties().SetEnumMembers("Value", Data.CheckPinNames.ToArray<string>());
                // The vector block only displays the selected point's direction; OnSelectcallback
                // and CurDataClear set it from code.
                vector0.Enable = false;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
