/*
 * Lets the user edit the trim boundaries of one existing CAM operation in an NX Block Styler
 * dialog, keeping an in-memory list of boundary rows that is written back to the operation only on
 * apply. The constructor resolves the operation by name. dialogShown_cb loads the rows, either
 * through the UF boundary query or, failing that, straight from the operation builder, into a
 * boundary tree and a member tree. update_cb and the tree select handler then edit the current
 * row, and the _updatingUi flag keeps control refreshes from being written back as edits. apply_cb
 * validates every row and replays deletions, geometry and per-boundary properties through a cached
 * builder context. It then commits, deletes points it created if the commit did not happen,
 * disposes the builder and reloads the rows from the operation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using PelvaLio.Properties;
using GalnoZo.CAM;
using ValvaNia.Base;
using ValvaNia.CAM.Helper;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.UIStyler;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The dialog object theDialog, the UI object theUI and the session theSession used throughout
    /// are inherited from DialogBase, which also consumes the dialog layout and label resources
    /// supplied by the two overrides further down.
    /// </summary>
    public class TrimBoundaryDialog : DialogBase
    {
        #region UI控件

        /// <summary>
        /// Block fields are looked up by block id in initialize_cb and stay null until it runs, so
        /// LoadBaseData and update_cb depend on that callback having completed.
        /// </summary>
        private Group group;
        private Enumeration enumMethod;
        private SpecifyPoint point0;
        private CurveCollector edge_select0;
        private FaceCollector face_select0;
        private Enumeration enumToolSide;
        private Enumeration enumPlane;
        private Group group4;
        private Toggle toggleTolerance;
        private DoubleBlock doubleInTolerance;
        private DoubleBlock doubleOutTolerance;
        private Toggle toggleStock;
        private DoubleBlock doubleStock;
        private Toggle toggleFeedRate;
        private DoubleBlock doubleFeedRate;
        private Enumeration enumFeedRateUnit;
        private Group group2;
        private SpecifyPlane plane0;
        private Group group3;
        private Tree treeBoundary;
        private Button buttonAdd;
        private Button buttonDelete;
        private Group group1;
        private Tree treeMember;

        #endregion

        #region Map

        /// <summary>
        /// Finds the operation to edit by ItemData.OperationName in the work part's CAM setup, then
        /// fills the static lookup tables. Those tables are only filled from this constructor, so
        /// any code that reads them relies on a dialog having been constructed first.
        /// </summary>
        public TrimBoundaryDialog(OperationItemData item)
        {
            ItemData = item;
            Operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(item.OperationName);
            InitCamFeedrateUnitMap();
            InitHasMap();
            InitToolSideTypesMap();
            InitCamMaterialSideMap();
            InitPlaneTypesMap();
        }

        /// <summary>
        /// Keys are the option strings of enumFeedRateUnit. SyncControlsFromBoundary looks it up
        /// from unit to key with GetKey, and update_cb looks it up from key to unit with the
        /// indexer.
        /// </summary>
        public static BidirectionalDictionary<string, CamFeedrateUnit> CamFeedrateUnitMap =
            new BidirectionalDictionary<string, CamFeedrateUnit>();

        private static void InitCamFeedrateUnitMap()
        {
            CamFeedrateUnitMap.Add("mmpr", CamFeedrateUnit.Cpl);
            CamFeedrateUnitMap.Add("mmpm", CamFeedrateUnit.Cpm);
        }

        /// <summary>
        /// BoundaryDisplay keeps its custom tolerance, stock and feed flags as ints. This map turns
        /// a toggle's bool into 1 or 0 on write, and comparing with HasMap[true] turns it back on
        /// read.
        /// </summary>
        public static BidirectionalDictionary<bool, int> HasMap = new BidirectionalDictionary<bool, int>();

        private static void InitHasMap()
        {
            HasMap.Add(true, 1);
            HasMap.Add(false, 0);
        }

        public static BidirectionalDictionary<string, BoundarySet.ToolSideTypes> ToolSideTypesMap =
            new BidirectionalDictionary<string, BoundarySet.ToolSideTypes>();

        private static void InitToolSideTypesMap()
        {
            ToolSideTypesMap.Add("Inside", BoundarySet.ToolSideTypes.Inside);
            ToolSideTypesMap.Add("Outside", BoundarySet.ToolSideTypes.Outside);
        }

        public static BidirectionalDictionary<string, CamMaterialSide> CamMaterialSideMap =
            new BidirectionalDictionary<string, CamMaterialSide>();

        private static void InitCamMaterialSideMap()
        {
            CamMaterialSideMap.Add("Inside", CamMaterialSide.Inside);
            CamMaterialSideMap.Add("Outside", CamMaterialSide.Outside);
        }

        public static BidirectionalDictionary<string, BoundarySet.PlaneTypes> PlaneTypesMap =
            new BidirectionalDictionary<string, BoundarySet.PlaneTypes>();

        private static void InitPlaneTypesMap()
        {
            PlaneTypesMap.Add("Specify", BoundarySet.PlaneTypes.UserDefined);
            PlaneTypesMap.Add("Automatic", BoundarySet.PlaneTypes.Automatic);
        }

        #endregion

        /// <summary>
        /// The CAM operation whose trim boundaries are edited; every builder is created against it,
        /// and its Tag is used for the UF type and boundary queries.
        /// </summary>
        private Operation Operation { get; set; }
        private OperationItemData ItemData { get; set; }

        #region BuilderContext

        /// <summary>
        /// Operation subtypes as returned by AskTypeAndSubtype. GetBuilderContext uses them to
        /// choose which builder to create, and SupportsLegacyUfBoundaryQuery uses them to decide
        /// whether the UF boundary query is attempted.
        /// </summary>
        private const int MillPlanarSubtype = 110;
        private const int MillContourSubtype = 210;
        private const int MillVolumeSubtype = 260;
        private const int MillAreaSubtype = 261;
        private const int MillZLevelSubtype = 263;

        /// <summary>
        /// Creates the builder context lazily and caches it in _builderCtx, so repeated calls
        /// return the same builder until DisposeBuilderContext clears the cache. It uses WorkPart,
        /// which LoadBaseData assigns, so it must not run before that. A subtype outside the five
        /// constants throws NotSupportedException, which the callers' catch blocks show in a
        /// message box.
        /// </summary>
        private OperationBuilderContext GetBuilderContext()
        {
            if (_builderCtx != null) return _builderCtx;

            // Only the subtype decides the builder; the type output is discarded.
            ufSession.Obj.AskTypeAndSubtype(Operation.Tag, out _, out int opType);

            switch (opType)
            {
                // Each builder-based case passes a lambda that reads that builder's TrimBoundary,
                // and BuildCtx stores it as the context's Boundary.
                case MillContourSubtype:
                {
                    _builderCtx = BuildCtx(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(Operation),
                        b => (b as SurfaceContourBuilder)!.TrimBoundary);
                    break;
                }
                case MillAreaSubtype:
                {
                    _builderCtx = BuildCtx(
                        WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation),
                        b => ((FaceMillingBuilder)b).TrimBoundary);
                    break;
                }
                // The planar builder's TrimBoundary goes into a separate slot of the context, so
                // it takes its own helper instead of BuildCtx.
                case MillPlanarSubtype:
                {
                    _builderCtx = BuildPlanarCtx(opType);
                    break;
                }
                case MillVolumeSubtype:
                {
                    _builderCtx = BuildCtx(WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation),
                        b => ((CavityMillingBuilder)b).TrimBoundary);
                    break;
                }
                case MillZLevelSubtype:
                {
                    _builderCtx = BuildCtx(WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation),
                        b => ((ZLevelMillingBuilder)b).TrimBoundary);
                    break;
                }
                default:
                    throw new NotSupportedException($"Unknown op type: {opType}");
            }

            return _builderCtx;
        }


        /// <summary>
        /// Asks the subtype again so the context records it, and calls getBoundary exactly once, at
        /// creation; the context keeps that boundary object for its lifetime.
        /// </summary>
        private OperationBuilderContext BuildCtx<TBuilder>(TBuilder builder, Func<TBuilder, Boundary> getBoundary)
            where TBuilder : class
        {
            ufSession.Obj.AskTypeAndSubtype(Operation.Tag, out _, out int opType);
            var boundary = getBoundary(builder);
            return new OperationBuilderContext(opType, builder, boundary, null);
        }

        /// <summary>
        /// Planar milling contexts carry a null Boundary and hold the builder's TrimBoundary as
        /// boundaryPlanarMill instead.
        /// </summary>
        private OperationBuilderContext BuildPlanarCtx(int opType)
        {
            var builder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);
            var boundaryManager = builder.TrimBoundary;
            return new OperationBuilderContext(opType, builder,
                boundary: null,
                boundaryPlanarMill: boundaryManager);
        }

        #endregion

        /// <summary>
        /// Keys handed to each TreeManager; they are used as they stand and carry no other meaning
        /// in this code.
        /// </summary>
        private string boundaryKey = "4a1885f1-b59e-4491-a836-020251e88937";
        private string memberKey = "b54cc103-2621-4d04-b01a-3e7bc55bdcb4";

        /// <summary>
        /// Assigned from the session in LoadBaseData. Builder creation, point creation in
        /// CreateBoundaryPoints and the view matrix in ApplyBoundary all read it.
        /// </summary>
        private Part WorkPart;

        /// <summary>
        /// Map the rows of boundaryDisplayList and their member items to tree nodes. CurrentNode
        /// and CurrentDataRow identify the row that update_cb edits, and when CurrentNode is null
        /// most handlers do nothing.
        /// </summary>
        TreeManager<BoundaryDisplay> treeBoundaryManager;
        TreeManager<ItemDisplay> treeMemberManager;

        /// <summary>
        /// Editable copy of the operation's boundaries. apply_cb writes every entry of Items to the
        /// builder and removes every entry of DeletedItems from it.
        /// </summary>
        BoundaryDisplayList boundaryDisplayList = new BoundaryDisplayList();

        /// <summary>
        /// True while code pushes row values into blocks; update_cb returns at once while it is
        /// set, so those programmatic changes are not stored back into the current row.
        /// </summary>
        private bool _updatingUi;
        /// <summary>
        /// Replaced in LoadBaseData by the point block's own label, so the point count can be
        /// appended without losing the original text.
        /// </summary>
        private string _pointLabelBase = "Specify Point";
        /// <summary>
        /// Distance passed to AddPoint when the user picks a point, used to recognize a pick that
        /// repeats an existing point.
        /// </summary>
        private const double PointDuplicateTolerance = 0.001;
        /// <summary>
        /// Distance within which two curve endpoints count as the same point, for both chaining and
        /// topology checks (see PointsCoincide).
        /// </summary>
        private const double CurveClosureTolerance = 0.01;
        private UFSession ufSession = UFSession.GetUFSession();
        /// <summary>
        /// Cached builder context; null means the next GetBuilderContext call creates a fresh
        /// builder.
        /// </summary>
        private OperationBuilderContext _builderCtx;

        /// <summary>
        /// Runs from dialogShown_cb once the blocks are bound. It resets the controls to the
        /// operation defaults from ItemData with the optional fields hidden, creates both tree
        /// managers, and then loads the rows. The managers must exist before ReloadBoundaryData,
        /// which binds and selects through them.
        /// </summary>
        private void LoadBaseData()
        {
            WorkPart = theSession.Parts.Work;
            // Suppresses update_cb while the blocks are initialized, and try/finally guarantees
            // the flag is cleared even if a block call throws.
            _updatingUi = true;
            try
            {
                toggleTolerance.Value = false;
                toggleFeedRate.Value = false;
                toggleStock.Value = false;
                doubleInTolerance.Show = false;
                doubleInTolerance.Value = ItemData.Tolerance;
                doubleOutTolerance.Show = false;
                doubleOutTolerance.Value = ItemData.Tolerance;
                doubleFeedRate.Show = false;
                doubleFeedRate.Value = ItemData.FeedRate;
                enumFeedRateUnit.Show = false;
                doubleStock.Show = false;
                doubleStock.Value = ItemData.PartFloorStock;
                group2.Show = false;
                // Option strings come from the resources; ParseGeometryMethod and GetMethodValue
                // translate between these strings and TrimBoundaryGeometryMethod.
                enumMethod.SetEnumMembers(new[]
                {
                    TrimBoundaryRes.Face,
                    TrimBoundaryRes.Curve,
                    TrimBoundaryRes.Point
                });
                // Captured before UpdatePointLabel first appends a count, so later labels are
                // always built from the plain text.
                _pointLabelBase = point0.LabelString;
                // Auto progression is turned off so the same point block can take one pick after
                // another, each pick adding to the current row.
                point0.AutomaticProgression = false;
                edge_select0.InferredCurveSelection = true;
                ShowGeometrySelector(TrimBoundaryGeometryMethod.Face);
            }
            finally
            {
                _updatingUi = false;
            }

            // Each column gets an id, a localized header, a width of 80 and its column index.
            List<ColumnInfo> columns = new List<ColumnInfo>();
            columns.Add(new ColumnInfo("Method", TrimBoundaryRes.Method, 80, 0));
            columns.Add(new ColumnInfo("Type", TrimBoundaryRes.Type, 80, 1));
            columns.Add(new ColumnInfo("ToolSide", TrimBoundaryRes.Tool_Side, 80, 2));
            treeBoundaryManager =
                new TreeManager<BoundaryDisplay>(treeBoundary, boundaryKey, columns.ToArray());

            List<ColumnInfo> columnItems = new List<ColumnInfo>();
            columnItems.Add(new ColumnInfo("ItemName", TrimBoundaryRes.Item, 80, 0));
            treeMemberManager =
                new TreeManager<ItemDisplay>(treeMember, memberKey, columnItems.ToArray());

            ReloadBoundaryData();
        }

        /// <summary>
        /// Rebuilds the rows from the operation's current state and is used both on load and after
        /// apply. The UF path is tried first, and the builder path runs only if the UF path reports
        /// failure. An empty result gets one blank row, so the dialog always has a row to edit and
        /// index 0 is valid when the first row is selected.
        /// </summary>
        private void ReloadBoundaryData()
        {
            boundaryDisplayList.Clear();

            var ctx = GetBuilderContext();
            BoundarySet[] builderSets = ctx.GetBoundarySets();
            if (!TryLoadLegacyUfBoundaries(ctx.OperationType, builderSets))
            {
                LoadBuilderBoundaries(builderSets);
            }

            if (boundaryDisplayList.Count == 0)
            {
                boundaryDisplayList.AddNewItem();
            }

            // Clears the current node before swapping the data source, so no node from the
            // previous list stays current.
            treeBoundaryManager.CurrentNode = null;
            treeBoundaryManager.DataSource = boundaryDisplayList.Items;
            treeBoundaryManager.RefreshNode(true);
            SelectBoundary(boundaryDisplayList[0]);
        }

        /// <summary>
        /// Makes a row current in both the manager and the tree widget, then pushes its values into
        /// the blocks. It does nothing for a null row, a missing manager, or a row with no node.
        /// </summary>
        private void SelectBoundary(BoundaryDisplay boundaryDisplay)
        {
            if (boundaryDisplay == null || treeBoundaryManager == null) return;
            var node = treeBoundaryManager.GetNode(boundaryDisplay);
            if (node == null) return;

            treeBoundaryManager.CurrentNode = node;
            treeBoundary.SelectNode(node, true, true);
            SyncControlsFromBoundary(boundaryDisplay);
        }

        /// <summary>
        /// Returns the row being edited. If none is current, it appends a new row, rebinds the tree
        /// and selects the new row, so that a geometry pick made with nothing selected still lands
        /// in a row.
        /// </summary>
        private BoundaryDisplay GetOrCreateCurrentBoundary()
        {
            if (treeBoundaryManager?.CurrentNode != null)
            {
                return treeBoundaryManager.CurrentDataRow;
            }

            var boundaryDisplay = boundaryDisplayList.AddNewItem();
            treeBoundaryManager.DataSource = boundaryDisplayList.Items;
            treeBoundaryManager.RefreshNode(true);
            SelectBoundary(boundaryDisplay);
            return boundaryDisplay;
        }

        /// <summary>
        /// Copies one row into the blocks under the _updatingUi guard. Fields the row has not
        /// customized show the operation defaults from ItemData, and the member tree, point label
        /// and preview are refreshed for that row.
        /// </summary>
        private void SyncControlsFromBoundary(BoundaryDisplay boundaryDisplay)
        {
            if (boundaryDisplay == null) return;

            _updatingUi = true;
            try
            {
                // A row with no geometry yet is shown as Face, matching the selector LoadBaseData
                // shows first.
                var method = boundaryDisplay.GeometryMethod == TrimBoundaryGeometryMethod.None
                    ? TrimBoundaryGeometryMethod.Face
                    : boundaryDisplay.GeometryMethod;
                enumMethod.ValueAsString = GetMethodValue(method);
                ShowGeometrySelector(method);
                enumToolSide.ValueAsString = string.IsNullOrWhiteSpace(boundaryDisplay.ToolSide)
                    ? "Inside"
                    : boundaryDisplay.ToolSide;
                // Rows store the builder value Automatic when the user chose Specify, and
                // ApplyBoundaryProperties reads it back the same way. So for that stored value the
                // enum shows Specify and the plane group is visible; for any other value it shows
                // Automatic.
                enumPlane.ValueAsString =
                    boundaryDisplay.PlaneType == (int) BoundarySet.PlaneTypes.Automatic ? "Specify" : "Automatic";
                group2.Show = boundaryDisplay.PlaneType == (int) BoundarySet.PlaneTypes.Automatic;

                // If the row has no custom tolerance, both fields show ItemData.Tolerance, so
                // switching the toggle on starts from the operation value. Stock and feed rate
                // below follow the same pattern.
                toggleTolerance.Value = boundaryDisplay.HasTolerance == HasMap[true];
                doubleInTolerance.Show = toggleTolerance.Value;
                doubleOutTolerance.Show = toggleTolerance.Value;
                doubleInTolerance.Value = boundaryDisplay.HasTolerance == HasMap[true]
                    ? boundaryDisplay.InTolerance
                    : ItemData.Tolerance;
                doubleOutTolerance.Value = boundaryDisplay.HasTolerance == HasMap[true]
                    ? boundaryDisplay.OutTolerance
                    : ItemData.Tolerance;

                toggleStock.Value = boundaryDisplay.HasStock == HasMap[true];
                doubleStock.Show = toggleStock.Value;
                doubleStock.Value = boundaryDisplay.HasStock == HasMap[true]
                    ? boundaryDisplay.Stock
                    : ItemData.PartFloorStock;

                toggleFeedRate.Value = boundaryDisplay.HasFeedRate == HasMap[true];
                doubleFeedRate.Show = toggleFeedRate.Value;
                enumFeedRateUnit.Show = toggleFeedRate.Value;
                doubleFeedRate.Value = boundaryDisplay.HasFeedRate == HasMap[true]
                    ? boundaryDisplay.FeedRate
                    : ItemData.FeedRate;
                // The catch covers a unit that has no entry in the map and falls back to the mmpm
                // option.
                try
                {
                    enumFeedRateUnit.ValueAsString = CamFeedrateUnitMap.GetKey(boundaryDisplay.FeedRateUnit);
                }
                catch (KeyNotFoundException)
                {
                    enumFeedRateUnit.ValueAsString = "mmpm";
                }

                BindMemberTree(boundaryDisplay);
                UpdatePointLabel(boundaryDisplay);
                DrawBoundaryPreview(boundaryDisplay);
            }
            finally
            {
                _updatingUi = false;
            }
        }

        /// <summary>
        /// Shows the selector that matches the method and hides the other two; None matches none of
        /// the three, so all are hidden.
        /// </summary>
        private void ShowGeometrySelector(TrimBoundaryGeometryMethod method)
        {
            point0.Show = method == TrimBoundaryGeometryMethod.Point;
            edge_select0.Show = method == TrimBoundaryGeometryMethod.Curve;
            face_select0.Show = method == TrimBoundaryGeometryMethod.Face;
        }

        /// <summary>
        /// Called after every geometry edit. It redraws the row's tree node, rebinds the member
        /// list, and refreshes the point count label and the preview.
        /// </summary>
        private void SyncBoundaryRowAndMembers(BoundaryDisplay boundaryDisplay)
        {
            treeBoundaryManager?.UpdateNode(boundaryDisplay);
            BindMemberTree(boundaryDisplay);
            UpdatePointLabel(boundaryDisplay);
            DrawBoundaryPreview(boundaryDisplay);
        }

        /// <summary>
        /// A null row binds an empty list, which clears the member tree instead of leaving stale
        /// members.
        /// </summary>
        private void BindMemberTree(BoundaryDisplay boundaryDisplay)
        {
            if (treeMemberManager == null) return;
            treeMemberManager.CurrentNode = null;
            treeMemberManager.DataSource = boundaryDisplay?.Items ?? new List<ItemDisplay>();
            treeMemberManager.RefreshNode(true);
        }

        /// <summary>
        /// For a row with 4 picked points the label becomes the base text followed by " (4)"; with
        /// no points or no row it is just the base text.
        /// </summary>
        private void UpdatePointLabel(BoundaryDisplay boundaryDisplay)
        {
            var count = boundaryDisplay?.PointCoordinates.Count ?? 0;
            point0.LabelString = count > 0 ? $"{_pointLabelBase} ({count})" : _pointLabelBase;
        }

        /// <summary>
        /// Draws a temporary polygon only for point-method rows that have at least one point. With
        /// 4 points, the loop draws lines p0-p1, p1-p2 and p2-p3, the closing line draws p3-p0, and
        /// four star markers are placed. With 2 points only one line and two stars appear. Display
        /// errors are logged, not raised.
        /// </summary>
        private void DrawBoundaryPreview(BoundaryDisplay boundaryDisplay)
        {
            // Any earlier preview is cleared first, so switching rows or methods never leaves old
            // lines on screen.
            ClearBoundaryPreview();
            if (boundaryDisplay?.GeometryMethod != TrimBoundaryGeometryMethod.Point ||
                boundaryDisplay.PointCoordinates.Count == 0)
            {
                return;
            }

            try
            {
                // One set of display properties serves both the lines and the markers.
                var props = new UFObj.DispProps
                {
                    color = 186
                };
                var points = boundaryDisplay.PointCoordinates;
                for (var i = 1; i < points.Count; i++)
                {
                    ufSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, ToArray(points[i - 1]),
                        ToArray(points[i]), ref props);
                }

                // The closing segment is skipped below three points, where it would only retrace
                // the single segment.
                if (points.Count >= 3)
                {
                    ufSession.Disp.DisplayTemporaryLine(Tag.Null, UFDisp.ViewType.Working, ToArray(points[points.Count - 1]),
                        ToArray(points[0]), ref props);
                }

                foreach (var point in points)
                {
                    ufSession.Disp.DisplayTemporaryPoint(Tag.Null, UFDisp.ViewType.Working, ToArray(point), ref props,
                        UFDisp.PolyMarker.Star);
                }
            }
            catch (NXException x)
            {
                Debug.WriteLine("绘制修剪边界预览失败: " + x.Message + x.StackTrace);
            }
        }

        /// <summary>
        /// Refreshing the display removes temporary lines and markers; a failure is only logged,
        /// because callers include finally blocks that must not throw.
        /// </summary>
        private void ClearBoundaryPreview()
        {
            try
            {
                ufSession.Disp.Refresh();
            }
            catch (NXException x)
            {
                Debug.WriteLine("清除修剪边界预览失败: " + x.Message + x.StackTrace);
            }
        }

        private static double[] ToArray(Point3d point)
        {
            return new[] {point.X, point.Y, point.Z};
        }

        /// <summary>
        /// Any string other than the Point or Curve option, including an empty one, is treated as
        /// Face.
        /// </summary>
        private static TrimBoundaryGeometryMethod ParseGeometryMethod(string value)
        {
            if (value == TrimBoundaryRes.Point) return TrimBoundaryGeometryMethod.Point;
            if (value == TrimBoundaryRes.Curve) return TrimBoundaryGeometryMethod.Curve;
            return TrimBoundaryGeometryMethod.Face;
        }

        /// <summary>
        /// Inverse of ParseGeometryMethod. None and any other value map to the Face option.
        /// </summary>
        private static string GetMethodValue(TrimBoundaryGeometryMethod method)
        {
            return method switch
            {
                TrimBoundaryGeometryMethod.Point => TrimBoundaryRes.Point,
                TrimBoundaryGeometryMethod.Curve => TrimBoundaryRes.Curve,
                _ => TrimBoundaryRes.Face
            };
        }

        /// <summary>
        /// The area-milling subtype is left out, so face-milling operations always load through
        /// LoadBuilderBoundaries.
        /// </summary>
        private static bool SupportsLegacyUfBoundaryQuery(int operationType)
        {
            return operationType == MillContourSubtype ||
                   operationType == MillPlanarSubtype ||
                   operationType == MillVolumeSubtype ||
                   operationType == MillZLevelSubtype;
        }

        /// <summary>
        /// Reads boundaries through the UF trim-boundary query and pairs each handle with the
        /// builder set at the same index. It returns false, leaving the row list untouched, when
        /// the subtype is not supported, when the counts disagree, or when NX throws. The caller
        /// then loads from the builder instead.
        /// </summary>
        private bool TryLoadLegacyUfBoundaries(int operationType, BoundarySet[] builderSets)
        {
            if (!SupportsLegacyUfBoundaryQuery(operationType))
            {
                return false;
            }

            try
            {
                ufSession.Cambnd.AskBoundaries(Operation.Tag, CamGeomType.Trim, out int count,
                    out IntPtr[] handles);
                // Null outputs are replaced with empty arrays so that the count comparison below
                // works on any result.
                handles ??= Array.Empty<IntPtr>();
                builderSets ??= Array.Empty<BoundarySet>();
                // Pairing relies on the UF order matching the builder order. For example, 3
                // handles against 2 builder sets cannot be paired, so the builder path is used
                // instead.
                if (count != handles.Length || handles.Length != builderSets.Length)
                {
                    Debug.WriteLine(
                        $"UF 修剪边界数量({handles.Length})与 Builder 边界数量({builderSets.Length})不一致，改用 Builder 读取。");
                    return false;
                }

                // Rows are collected here and added to the list only after the loop finishes. An
                // NXException partway through therefore returns false with the list still empty,
                // and the builder fallback does not produce duplicates.
                var loaded = new List<BoundaryDisplay>();
                for (var i = 0; i < handles.Length; i++)
                {
                    TaggedObject sourceObject = null;
                    try
                    {
                        sourceObject = builderSets[i].SelectObject?.Value;
                    }
                    catch (NXException x)
                    {
                        Debug.WriteLine("读取面边界来源对象失败: " + x.Message + x.StackTrace);
                    }

                    // Rows whose source object is a face are built entirely from the builder set.
                    // Other rows are built from the UF handle and then get the builder set and its
                    // index attached, which apply_cb later uses to find the set again.
                    var boundaryDisplay = sourceObject is Face
                        ? BoundaryDisplay.FromBuilderSet(builderSets[i], i)
                        : new BoundaryDisplay(handles[i]);
                    if (!(sourceObject is Face))
                    {
                        boundaryDisplay.AttachBuilderSet(builderSets[i], i);
                    }

                    loaded.Add(boundaryDisplay);
                }

                foreach (var boundaryDisplay in loaded)
                {
                    boundaryDisplayList.AddActualBoundary(boundaryDisplay);
                }

                return true;
            }
            catch (NXException x)
            {
                Debug.WriteLine("UF 修剪边界读取失败，改用 Builder 读取: " + x.Message + x.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Builds one row per non-null builder set. Null entries are skipped, but the loop index is
        /// still passed, so each row keeps its set's position in the builder.
        /// </summary>
        private void LoadBuilderBoundaries(BoundarySet[] builderSets)
        {
            if (builderSets == null) return;

            for (var i = 0; i < builderSets.Length; i++)
            {
                if (builderSets[i] == null) continue;
                boundaryDisplayList.AddActualBoundary(BoundaryDisplay.FromBuilderSet(builderSets[i], i));
            }
        }

        protected override byte[] DlxResource => Resources.TrimBoundaryDialog;
        protected override ResourceManager DlxLableResource => TrimBoundaryRes.ResourceManager;

        /// <summary>
        /// Validates first, then opens the builder context, removes deleted boundaries, applies
        /// every row and commits. The context is disposed whenever it was reached. Points created
        /// during a failed apply are deleted, and the rows are reloaded from the operation. It
        /// returns 1 on any error and 0 otherwise.
        /// </summary>
        public override int apply_cb()
        {
            var errorCode = 0;
            var operationCommitted = false;
            var operationStarted = false;
            var createdPoints = new List<Point>();
            try
            {
                // Validation runs before the context exists. A validation error therefore leaves
                // operationStarted false, and the rows keep the user's edits without any dispose,
                // cleanup or reload.
                ValidateBoundaryDisplays();
                var ctx = GetBuilderContext();
                operationStarted = true;

                // Removals are replayed before any row is applied.
                foreach (var boundaryDisplay in boundaryDisplayList.DeletedItems)
                {
                    ctx.RemoveBoundarySet(boundaryDisplay);
                }

                foreach (var boundaryDisplay in boundaryDisplayList.Items)
                {
                    ApplyBoundary(ctx, boundaryDisplay, createdPoints);
                }

                // If anything above throws, this line is never reached, operationCommitted stays
                // false, and the cleanup below runs.
                ctx.Commit();
                operationCommitted = true;
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                // The builder is disposed whether or not the commit succeeded, so the reload below
                // and any later apply start from a fresh builder built from the operation's
                // current state.
                if (operationStarted)
                {
                    DisposeBuilderContext();
                }
            }

            // Points created by CreateBoundaryPoints are deleted only when the commit did not
            // happen; after a successful commit they belong to the boundaries.
            if (operationStarted && !operationCommitted)
            {
                DeleteCreatedPoints(createdPoints);
            }

            if (operationStarted)
            {
                try
                {
                    // After a successful commit the rows now mirror the operation. After a failed
                    // one, the reload discards the uncommitted edits shown in the dialog.
                    ReloadBoundaryData();
                }
                catch (Exception exception)
                {
                    errorCode = 1;
                    // Drops any context the failed reload may have cached, so the next call
                    // rebuilds it.
                    DisposeBuilderContext();
                    theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error,
                        $"{(operationCommitted ? "修剪边界已提交，但重新读取界面失败：\r\n" : "修剪边界未提交，恢复界面数据失败：\r\n")}{exception}");
                }
            }

            return errorCode;
        }

        /// <summary>
        /// Throws InvalidOperationException with a 1-based boundary number for the first row that
        /// cannot be applied. Rows with no geometry method are not checked.
        /// </summary>
        private void ValidateBoundaryDisplays()
        {
            for (var index = 0; index < boundaryDisplayList.Items.Count; index++)
            {
                var boundaryDisplay = boundaryDisplayList.Items[index];
                var boundaryLabel = $"第 {index + 1} 个修剪边界";
                // In this file's convention, PlaneType equal to Automatic means the user chose
                // Specify, so that value requires a plane.
                if (boundaryDisplay.PlaneType == (int) BoundarySet.PlaneTypes.Automatic &&
                    boundaryDisplay.Plane == null)
                {
                    throw new InvalidOperationException(boundaryLabel + "选择了指定平面，但尚未选择平面。");
                }

                switch (boundaryDisplay.GeometryMethod)
                {
                    case TrimBoundaryGeometryMethod.Point:
                        // PointCoordinates is counted as it stands; three points is the minimum
                        // for a closed polygon.
                        if (boundaryDisplay.PointCoordinates.Count < 3)
                        {
                            throw new InvalidOperationException(boundaryLabel + "至少需要 3 个不重复的点才能形成封闭区域。");
                        }

                        break;
                    case TrimBoundaryGeometryMethod.Curve:
                        // A row that already has a builder set and unchanged geometry passes with
                        // no curves, because its existing curves stay on the builder.
                        if (boundaryDisplay.CurveObjects.Count == 0 &&
                            (boundaryDisplay.GeometryDirty || boundaryDisplay.BuilderSet == null))
                        {
                            throw new InvalidOperationException(boundaryLabel + "尚未选择曲线或边。");
                        }

                        if (boundaryDisplay.GeometryDirty || boundaryDisplay.BuilderSet == null)
                        {
                            // The chain is built here only to surface topology errors before any
                            // builder change; ApplyBoundary builds it again when it applies the
                            // row.
                            BuildClosedCurveChain(boundaryDisplay.CurveObjects, out _);
                        }

                        break;
                    case TrimBoundaryGeometryMethod.Face:
                        if (boundaryDisplay.Face == null)
                        {
                            throw new InvalidOperationException(boundaryLabel + "尚未选择面。");
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Writes one row to the builder. Rows with no method update only the properties of an
        /// existing set. Face rows are replaced when their geometry changed or is new, otherwise
        /// reused. Point and curve rows get a recreated set when their existing geometry changed.
        /// After any applied geometry the row is marked clean, so an unchanged row is not rebuilt
        /// on the next apply.
        /// </summary>
        private void ApplyBoundary(OperationBuilderContext ctx, BoundaryDisplay boundaryDisplay,
            ICollection<Point> createdPoints)
        {
            if (boundaryDisplay.GeometryMethod == TrimBoundaryGeometryMethod.None)
            {
                if (boundaryDisplay.BuilderSet != null)
                {
                    ApplyBoundaryProperties(ctx.ResolveBoundarySet(boundaryDisplay), boundaryDisplay);
                }

                return;
            }

            if (boundaryDisplay.GeometryMethod == TrimBoundaryGeometryMethod.Face)
            {
                BoundarySet[] boundarySets;
                if (boundaryDisplay.GeometryDirty || boundaryDisplay.BuilderSet == null)
                {
                    // A face may yield several boundary sets, and each of them receives the row's
                    // properties.
                    boundarySets = ctx.ReplaceFaceBoundary(boundaryDisplay);
                }
                else
                {
                    boundarySets = new[] {ctx.ResolveBoundarySet(boundaryDisplay)};
                }

                foreach (var boundarySet in boundarySets)
                {
                    ApplyBoundaryProperties(boundarySet, boundaryDisplay);
                }

                boundaryDisplay.MarkGeometryClean();
                return;
            }


            // A missing builder set means the row is new and has never been applied.
            var createNew = boundaryDisplay.BuilderSet == null;
            var boundarySet2 = boundaryDisplay.GeometryDirty && !createNew
                ? ctx.RecreateBoundarySet(boundaryDisplay)
                : ctx.ResolveBoundarySet(boundaryDisplay);
            switch (boundaryDisplay.GeometryMethod)
            {
                // Geometry is written only when it changed or the set is new; an unchanged
                // existing set keeps its geometry and gets only property updates.
                case TrimBoundaryGeometryMethod.Point
                    when boundaryDisplay.GeometryDirty || createNew:
                    boundarySet2.PointList.SetArray(CreateBoundaryPoints(boundaryDisplay, createdPoints).ToArray());
                    break;
                case TrimBoundaryGeometryMethod.Curve when boundaryDisplay.GeometryDirty || createNew:
                    var closedChain = BuildClosedCurveChain(boundaryDisplay.CurveObjects, out var pickPoint);
                    // The chain's first-curve start point is passed as the pick point, together
                    // with the work view orientation matrix.
                    boundarySet2.AppendCurves(closedChain.ToArray(), pickPoint, WorkPart.ModelingViews.WorkView.Matrix);
                    break;
            }

            ApplyBoundaryProperties(boundarySet2, boundaryDisplay);
            boundaryDisplay.MarkGeometryClean();
        }

        /// <summary>
        /// Returns one Point per coordinate. It reuses an existing Point at the same index when
        /// there is one and creates the rest in WorkPart, recording each new point for rollback.
        /// For example, with 4 coordinates and a PointList of two non-null points, 2 points are
        /// reused and 2 are created and recorded.
        /// </summary>
        private List<Point> CreateBoundaryPoints(BoundaryDisplay boundaryDisplay, ICollection<Point> createdPoints)
        {
            var points = new List<Point>();
            for (var i = 0; i < boundaryDisplay.PointCoordinates.Count; i++)
            {
                if (i < boundaryDisplay.PointList.Count && boundaryDisplay.PointList[i] != null)
                {
                    points.Add(boundaryDisplay.PointList[i]);
                    continue;
                }

                var point = WorkPart.Points.CreatePoint(boundaryDisplay.PointCoordinates[i]);
                points.Add(point);
                if (createdPoints == null)
                {
                    continue;
                }

                createdPoints.Add(point);
            }

            return points;
        }

        /// <summary>
        /// Deletes the given points under an invisible undo mark, then removes the mark, so the
        /// cleanup does not add an undo step. Failures are only logged, so cleanup never masks the
        /// apply error already shown.
        /// </summary>
        private void DeleteCreatedPoints(ICollection<Point> createdPoints)
        {
            if (createdPoints == null || createdPoints.Count == 0) return;
            try
            {
                var markId = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "清理未提交的修剪边界点");
                theSession.UpdateManager.AddObjectsToDeleteList(createdPoints.Cast<TaggedObject>().ToArray());
                theSession.UpdateManager.DoUpdate(markId);
                theSession.DeleteUndoMark(markId, null);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("清理未提交的修剪边界点失败: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Orders the selected curves or edges into one closed chain, starting from the first
        /// object and its start point. Each step takes the first remaining object that touches the
        /// current end at either of its ends, so objects may point either way. For example, A
        /// (0,0)-(10,0), B (10,10)-(10,0) and C (10,10)-(0,0) chain as A, then B reversed to end at
        /// (10,10), then C ending at (0,0), which closes onto the start.
        /// </summary>
        private List<NXObject> BuildClosedCurveChain(IList<NXObject> curveObjects, out Point3d pickPoint)
        {
            if (curveObjects == null || curveObjects.Count == 0)
            {
                throw new InvalidOperationException("没有可用于修剪边界的曲线或边。");
            }

            var endpoints = new List<Point3d[]>();
            foreach (var curveObject in curveObjects)
            {
                if (!TryGetCurveEndpoints(curveObject, out var start, out var end))
                {
                    throw new InvalidOperationException(
                        "对象 " + (curveObject?.JournalIdentifier ?? "<unknown>") + " 无法读取端点，不能作为修剪边界。");
                }

                endpoints.Add(new[] {start, end});
            }

            ValidateCurveTopology(endpoints);
            // Indices 1 to n-1 still to be placed; for a single object the list is empty and only
            // the closure check below runs.
            var remaining = Enumerable.Range(1, curveObjects.Count - 1).ToList();
            var chain = new List<NXObject> {curveObjects[0]};
            pickPoint = endpoints[0][0];
            var currentEnd = endpoints[0][1];

            while (remaining.Count > 0)
            {
                var nextIndex = -1;
                Point3d nextEnd = default;
                for (var i = 0; i < remaining.Count; i++)
                {
                    var endpointIndex = remaining[i];
                    if (PointsCoincide(currentEnd, endpoints[endpointIndex][0]))
                    {
                        nextIndex = i;
                        nextEnd = endpoints[endpointIndex][1];
                        break;
                    }

                    // If the current end touches the object's end instead of its start, the object
                    // is taken reversed, and its start becomes the new current end.
                    if (!PointsCoincide(currentEnd, endpoints[endpointIndex][1])) continue;
                    nextIndex = i;
                    nextEnd = endpoints[endpointIndex][0];
                    break;
                }

                // No remaining object touches the current end, so the selection has a gap
                // somewhere after the placed objects.
                if (nextIndex < 0)
                {
                    throw new InvalidOperationException("所选曲线或边没有组成一条连续的封闭链。");
                }

                var curveIndex = remaining[nextIndex];
                chain.Add(curveObjects[curveIndex]);
                remaining.RemoveAt(nextIndex);
                currentEnd = nextEnd;
            }

            // After all objects are placed, the last end must come back to the first start within
            // CurveClosureTolerance.
            if (!PointsCoincide(currentEnd, pickPoint))
            {
                throw new InvalidOperationException("所选曲线或边的首尾没有闭合。");
            }

            return chain;
        }

        /// <summary>
        /// Merges endpoints within tolerance into vertices and requires every vertex to have degree
        /// exactly 2, which rejects gaps, branches and repeated members. A breadth-first search
        /// from vertex 0 must then reach every vertex. Two separate triangles pass the degree test,
        /// but the search reaches only 3 of 6 vertices, so they are rejected.
        /// </summary>
        private void ValidateCurveTopology(IList<Point3d[]> endpoints)
        {
            var vertices = new List<Point3d>();
            var degrees = new List<int>();
            var adjacency = new List<HashSet<int>>();
            foreach (var endpoint in endpoints)
            {
                var startIndex = GetOrAddVertex(endpoint[0], vertices, degrees, adjacency);
                var endIndex = GetOrAddVertex(endpoint[1], vertices, degrees, adjacency);
                degrees[startIndex]++;
                degrees[endIndex]++;
                adjacency[startIndex].Add(endIndex);
                adjacency[endIndex].Add(startIndex);
            }

            // A single closed curve whose start and end coincide counts twice on one vertex,
            // giving degree 2, so it passes.
            if (degrees.Any(degree => degree != 2))
            {
                throw new InvalidOperationException("所选曲线或边存在断口、分叉或重复成员，不能形成单一封闭区域。");
            }

            var visited = new HashSet<int>();
            var queue = new Queue<int>();
            queue.Enqueue(0);
            visited.Add(0);
            while (queue.Count > 0)
            {
                var vertex = queue.Dequeue();
                foreach (var neighbor in adjacency[vertex])
                {
                    if (visited.Add(neighbor))
                    {
                        queue.Enqueue(neighbor);
                    }
                }
            }

            if (visited.Count != vertices.Count)
            {
                throw new InvalidOperationException("所选曲线或边包含多个互不连接的封闭区域，请分别添加边界。");
            }
        }

        /// <summary>
        /// Returns the first stored vertex within CurveClosureTolerance of the point, or appends a
        /// new vertex with degree 0 and no neighbours. The search is linear, so building all
        /// vertices takes time quadratic in the endpoint count.
        /// </summary>
        private int GetOrAddVertex(Point3d point, IList<Point3d> vertices, IList<int> degrees,
            IList<HashSet<int>> adjacency)
        {
            for (var i = 0; i < vertices.Count; i++)
            {
                if (PointsCoincide(point, vertices[i])) return i;
            }

            vertices.Add(point);
            degrees.Add(0);
            adjacency.Add(new HashSet<int>());
            return vertices.Count - 1;
        }

        /// <summary>
        /// Edges give their two vertices directly. Curves are evaluated at parameters 0 and 1,
        /// which this code treats as start and end. Any other object, or an NX failure while
        /// evaluating, returns false, and BuildClosedCurveChain turns that into an error naming the
        /// object.
        /// </summary>
        private static bool TryGetCurveEndpoints(NXObject curveObject, out Point3d start, out Point3d end)
        {
            start = default;
            end = default;
            if (curveObject is Edge edge)
            {
                edge.GetVertices(out start, out end);
                return true;
            }

            if (!(curveObject is Curve))
            {
                return false;
            }

            try
            {
                start = EvaluateCurvePoint(curveObject.Tag, 0);
                end = EvaluateCurvePoint(curveObject.Tag, 1);
                return true;
            }
            catch (NXException x)
            {
                Debug.WriteLine("读取曲线端点失败: " + x.Message + x.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// AskCurveProps fills position, derivatives and normal at the parameter; only the position
        /// is kept.
        /// </summary>
        private static Point3d EvaluateCurvePoint(Tag curveTag, double parameter)
        {
            var point = new double[3];
            var firstDerivative = new double[3];
            var secondDerivative = new double[3];
            var normal = new double[3];
            UFSession.GetUFSession().Modl.AskCurveProps(curveTag, parameter, point, firstDerivative,
                secondDerivative, normal, out _, out _);
            return new Point3d(point[0], point[1], point[2]);
        }

        /// <summary>
        /// Compares squared distance against the squared tolerance, which avoids a square root.
        /// With a tolerance of 0.01 the limit is 0.0001, so points 0.005 apart on one axis
        /// (0.000025) coincide and points 0.02 apart (0.0004) do not.
        /// </summary>
        private static bool PointsCoincide(Point3d first, Point3d second)
        {
            var dx = first.X - second.X;
            var dy = first.Y - second.Y;
            var dz = first.Z - second.Z;
            return dx * dx + dy * dy + dz * dz <= CurveClosureTolerance * CurveClosureTolerance;
        }

        /// <summary>
        /// Copies a row's boundary type, tool side, plane and optional overrides onto a builder
        /// set. Which overrides apply depends on the set's runtime type: milling sets take stock
        /// and feed, planar-mill sets also take in and out tolerance. When a flag is off, only the
        /// Custom switch is cleared and the stored value is left as it was.
        /// </summary>
        private static void ApplyBoundaryProperties(BoundarySet boundarySet, BoundaryDisplay boundaryDisplay)
        {
            boundarySet.BoundaryType = boundaryDisplay.BoundaryType;
            // Only the string "Outside", in any letter case, selects Outside; blank or any other
            // text becomes Inside.
            boundarySet.ToolSide = string.Equals(boundaryDisplay.ToolSide, "Outside", StringComparison.OrdinalIgnoreCase)
                ? BoundarySet.ToolSideTypes.Outside
                : BoundarySet.ToolSideTypes.Inside;
            // In this file's convention the row value Automatic with a chosen plane means Specify,
            // so the set becomes UserDefined with that plane; every other case is set to
            // Automatic.
            if (boundaryDisplay.PlaneType == (int) BoundarySet.PlaneTypes.Automatic && boundaryDisplay.Plane != null)
            {
                boundarySet.PlaneType = BoundarySet.PlaneTypes.UserDefined;
                boundarySet.Plane = boundaryDisplay.Plane;
            }
            else
            {
                boundarySet.PlaneType = BoundarySet.PlaneTypes.Automatic;
            }

            if (boundarySet is BoundaryMillingSet millingSet)
            {
                millingSet.CustomStock = boundaryDisplay.HasStock == HasMap[true];
                if (millingSet.CustomStock)
                {
                    millingSet.Stock = boundaryDisplay.Stock;
                }

                millingSet.CustomFeedRate = boundaryDisplay.HasFeedRate == HasMap[true];
                if (millingSet.CustomFeedRate)
                {
                    millingSet.FeedValue = boundaryDisplay.FeedRate;
                    // Only Cpl maps to the Cpl feed unit; any other unit is written as Cpm.
                    millingSet.FeedUnit = boundaryDisplay.FeedRateUnit == CamFeedrateUnit.Cpl
                        ? BoundaryMillingMemberSet.FeedUnitTypes.Cpl
                        : BoundaryMillingMemberSet.FeedUnitTypes.Cpm;
                }
            }
            else if (boundarySet is BoundarySetPlanarMill planarSet)
            {
                // Tolerance overrides exist only on planar-mill boundary sets, so this branch is
                // the only place where InTolerance and OutTolerance are written.
                planarSet.CustomTolerance = boundaryDisplay.HasTolerance == HasMap[true];
                if (planarSet.CustomTolerance)
                {
                    planarSet.InTolerance = boundaryDisplay.InTolerance;
                    planarSet.OutTolerance = boundaryDisplay.OutTolerance;
                }

                planarSet.CustomStock = boundaryDisplay.HasStock == HasMap[true];
                if (planarSet.CustomStock)
                {
                    planarSet.Stock = boundaryDisplay.Stock;
                }

                planarSet.CustomFeed = boundaryDisplay.HasFeedRate == HasMap[true];
                if (planarSet.CustomFeed)
                {
                    planarSet.FeedValue = boundaryDisplay.FeedRate;
                    planarSet.FeedUnit = boundaryDisplay.FeedRateUnit == CamFeedrateUnit.Cpl
                        ? BoundarySetPlanarMill.FeedUnitTypes.Cpl
                        : BoundarySetPlanarMill.FeedUnitTypes.Cpm;
                }
            }
        }

        /// <summary>
        /// Clears the cached field before disposing, so even if Dispose throws, the next
        /// GetBuilderContext creates a new builder. Dispose errors are only logged.
        /// </summary>
        private void DisposeBuilderContext()
        {
            var ctx = _builderCtx;
            _builderCtx = null;
            if (ctx == null) return;
            try
            {
                ctx.Dispose();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("Builder 销毁失败: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Blocks while the dialog is open. It always clears the preview and disposes the builder
        /// on the way out, and returns Cancel in every case.
        /// </summary>
        public DialogResponse Show()
        {
            try
            {
                theDialog.Show();
            }
            catch (System.Exception exception)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, exception.ToString());
            }
            finally
            {
                ClearBoundaryPreview();
                DisposeBuilderContext();
            }

            return DialogResponse.Cancel;
        }

        /// <summary>
        /// Loads the data only after the dialog is shown, when initialize_cb has already bound
        /// every block; an error is reported and the dialog stays open.
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                LoadBaseData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        //------------------------------------------------------------------------------
        //Method Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
            try
            {
                // Each cast expects the block with that id in the dialog layout to be of the
                // declared type; a mismatch throws, and the catch below shows it.
                group = (Group) theDialog.TopBlock.FindBlock("group");

                enumMethod = (Enumeration) theDialog.TopBlock.FindBlock("enumMethod");

                point0 = (SpecifyPoint) theDialog.TopBlock.FindBlock("point0");

                edge_select0 = (CurveCollector) theDialog.TopBlock.FindBlock("edge_select0");

                face_select0 = (FaceCollector) theDialog.TopBlock.FindBlock("face_select0");

                enumToolSide = (Enumeration) theDialog.TopBlock.FindBlock("enumToolSide");

                enumPlane = (Enumeration) theDialog.TopBlock.FindBlock("enumPlane");

                group4 = (Group) theDialog.TopBlock.FindBlock("group4");

                toggleTolerance = (Toggle) theDialog.TopBlock.FindBlock("toggleTolerance");

                doubleInTolerance = (DoubleBlock) theDialog.TopBlock.FindBlock("doubleInTolerance");

                doubleOutTolerance = (DoubleBlock) theDialog.TopBlock.FindBlock("doubleOutTolerance");

                toggleStock = (Toggle) theDialog.TopBlock.FindBlock("toggleStock");

                doubleStock = (DoubleBlock) theDialog.TopBlock.FindBlock("doubleStock");

                toggleFeedRate = (Toggle) theDialog.TopBlock.FindBlock("toggleFeedRate");

                doubleFeedRate = (DoubleBlock) theDialog.TopBlock.FindBlock("doubleFeedRate");

                enumFeedRateUnit = (Enumeration) theDialog.TopBlock.FindBlock("enumFeedRateUnit");

                group2 = (Group) theDialog.TopBlock.FindBlock("group2");

                plane0 = (SpecifyPlane) theDialog.TopBlock.FindBlock("plane0");

                group3 = (Group) theDialog.TopBlock.FindBlock("group3");

                treeBoundary = (Tree) theDialog.TopBlock.FindBlock("treeBoundary");

                buttonAdd = (Button) theDialog.TopBlock.FindBlock("buttonAdd");

                buttonDelete = (Button) theDialog.TopBlock.FindBlock("buttonDelete");

                group1 = (Group) theDialog.TopBlock.FindBlock("group1");

                treeMember = (Tree) theDialog.TopBlock.FindBlock("treeMember");

                // Tree selection changes reach OnSelectcallback rather than update_cb.
                treeBoundary.SetOnSelectHandler(OnSelectcallback);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Selecting a node makes its row current and loads it into the blocks. Deselecting the
        /// current node clears the current row and the preview. Deselecting any other node changes
        /// nothing.
        /// </summary>
        private void OnSelectcallback(Tree tree, Node node, int columnID, bool selected)
        {
            if (treeBoundaryManager == null || node == null) return;
            if (!selected)
            {
                if (ReferenceEquals(treeBoundaryManager.CurrentNode, node))
                {
                    treeBoundaryManager.CurrentNode = null;
                    ClearBoundaryPreview();
                }

                return;
            }

            treeBoundaryManager.CurrentNode = node;
            SyncControlsFromBoundary(treeBoundaryManager.CurrentDataRow);
        }

        //------------------------------------------------------------------------------
        //The following method is called when any of the UIBlocks are changed.
        //------------------------------------------------------------------------------
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Ignores changes that SyncControlsFromBoundary or LoadBaseData cause while
                // filling the blocks.
                if (_updatingUi) return 0;

                if (block == enumMethod)
                {
                    // Changing the method goes through GetOrCreateCurrentBoundary, so it creates a
                    // row when none is selected.
                    var method = ParseGeometryMethod(enumMethod.ValueAsString);
                    var boundaryDisplay = GetOrCreateCurrentBoundary();
                    boundaryDisplay.ChangeMethod(method);
                    ShowGeometrySelector(method);
                    SyncBoundaryRowAndMembers(boundaryDisplay);
                }
                else if (block == point0)
                {
                    // Only the most recent picked point is taken, since each pick adds one point
                    // to the row.
                    var point = point0.GetSelectedObjects()?.OfType<Point>().LastOrDefault();
                    if (point != null)
                    {
                        var coordinates = point.Coordinates;
                        var boundaryDisplay = GetOrCreateCurrentBoundary();
                        // A pick within PointDuplicateTolerance of an existing point is passed
                        // with that tolerance, so the row can recognize it as a repeat.
                        boundaryDisplay.AddPoint(coordinates, PointDuplicateTolerance);
                        SyncBoundaryRowAndMembers(boundaryDisplay);
                    }
                }
                else if (block == edge_select0)
                {
                    // Only curves and edges are kept, as the chain builder accepts no other
                    // object; an empty result leaves the row untouched.
                    var objects = edge_select0.GetSelectedObjects()?
                        .Where(item => item is Curve || item is Edge)
                        .Cast<NXObject>()
                        .ToList();
                    if (objects != null && objects.Count > 0)
                    {
                        var boundaryDisplay = GetOrCreateCurrentBoundary();
                        boundaryDisplay.SetCurves(objects);
                        SyncBoundaryRowAndMembers(boundaryDisplay);
                    }
                }
                else if (block == face_select0)
                {
                    // Only the first selected face is used for the row.
                    var face = face_select0.GetSelectedObjects()?.OfType<Face>().FirstOrDefault();
                    if (face != null)
                    {
                        var boundaryDisplay = GetOrCreateCurrentBoundary();
                        boundaryDisplay.SetFace(face);
                        SyncBoundaryRowAndMembers(boundaryDisplay);
                    }
                }
                else if (block == plane0)
                {
                    // A plane picked while no row is current is ignored, and no tree refresh is
                    // needed because no column shows the plane.
                    var plane = plane0.GetSelectedObjects()?.OfType<Plane>().FirstOrDefault();
                    if (plane != null && treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.Plane = plane;
                    }
                }
                else if (block == toggleTolerance)
                {
                    // Turning a toggle on copies the values currently shown into the row. Turning
                    // it off clears only the row's flag, so the stored values come back if it is
                    // turned on again. Stock and feed rate work the same way.
                    doubleInTolerance.Show = toggleTolerance.Value;
                    doubleOutTolerance.Show = toggleTolerance.Value;
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.HasTolerance = HasMap[toggleTolerance.Value];
                        if (toggleTolerance.Value)
                        {
                            treeBoundaryManager.CurrentDataRow.InTolerance = doubleInTolerance.Value;
                            treeBoundaryManager.CurrentDataRow.OutTolerance = doubleOutTolerance.Value;
                        }
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == toggleStock)
                {
                    doubleStock.Show = toggleStock.Value;
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.HasStock = HasMap[toggleStock.Value];
                        if (toggleStock.Value)
                        {
                            treeBoundaryManager.CurrentDataRow.Stock = doubleStock.Value;
                        }
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == enumToolSide)
                {
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.ToolSide = enumToolSide.ValueAsString;
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == enumPlane)
                {
                    // Choosing Specify stores the builder value Automatic in the row, and
                    // Automatic stores UserDefined. SyncControlsFromBoundary,
                    // ValidateBoundaryDisplays and ApplyBoundaryProperties all read the row value
                    // in this reversed sense.
                    if (enumPlane.ValueAsString == "Specify")
                    {
                        group2.Show = true;
                        if (treeBoundaryManager.CurrentNode != null)
                        {
                            treeBoundaryManager.CurrentDataRow.PlaneType = ((int) BoundarySet.PlaneTypes.Automatic);
                            treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                        }
                    }
                    else
                    {
                        group2.Show = false;
                        if (treeBoundaryManager.CurrentNode != null)
                        {
                            treeBoundaryManager.CurrentDataRow.PlaneType = ((int) BoundarySet.PlaneTypes.UserDefined);
                            treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                        }
                    }
                }
                else if (block == buttonDelete)
                {
                    // Removes the current row, adds a blank row if the list becomes empty, then
                    // selects the row now at the removed index, clamped to the list.
                    if (treeBoundaryManager.CurrentNode == null) return 0;
                    var removed = treeBoundaryManager.CurrentDataRow;
                    var removedIndex = boundaryDisplayList.Items.IndexOf(removed);
                    boundaryDisplayList.Remove(removed);
                    if (boundaryDisplayList.Count == 0)
                    {
                        boundaryDisplayList.AddNewItem();
                    }

                    treeBoundaryManager.CurrentNode = null;
                    treeBoundaryManager.RefreshNode(true);
                    // Removing index 2 of three rows leaves two, so min(2, 1) selects the new last
                    // row. An index of -1 for a row not found is raised to 0.
                    SelectBoundary(boundaryDisplayList[Math.Min(Math.Max(removedIndex, 0), boundaryDisplayList.Count - 1)]
                    );
                }
                else if (block == doubleStock)
                {
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.Stock = doubleStock.Value;
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == toggleFeedRate)
                {
                    doubleFeedRate.Show = toggleFeedRate.Value;
                    enumFeedRateUnit.Show = toggleFeedRate.Value;
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.HasFeedRate = HasMap[toggleFeedRate.Value];
                        if (toggleFeedRate.Value)
                        {
                            treeBoundaryManager.CurrentDataRow.FeedRate = doubleFeedRate.Value;
                        }
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == doubleFeedRate)
                {
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.FeedRate = doubleFeedRate.Value;
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == enumFeedRateUnit)
                {
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        // The indexer expects one of the two option strings the map was filled
                        // with.
                        treeBoundaryManager.CurrentDataRow.FeedRateUnit = CamFeedrateUnitMap[enumFeedRateUnit.ValueAsString];
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == doubleInTolerance)
                {
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.InTolerance = doubleInTolerance.Value;
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == doubleOutTolerance)
                {
                    if (treeBoundaryManager.CurrentNode != null)
                    {
                        treeBoundaryManager.CurrentDataRow.OutTolerance = doubleOutTolerance.Value;
                        treeBoundaryManager.UpdateNode(treeBoundaryManager.CurrentDataRow);
                    }
                }
                else if (block == buttonAdd)
                {
                    // A new row is added and selected; as GetOrCreateCurrentBoundary would, it
                    // gets edited by the next geometry pick.
                    var boundaryDisplay = boundaryDisplayList.AddNewItem();
                    treeBoundaryManager.CurrentNode = null;
                    treeBoundaryManager.RefreshNode(true);
                    SelectBoundary(boundaryDisplay);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            // Always returns 0; errors are reported through the message box instead of through the
            // return value.
            return 0;
        }
    }
}
