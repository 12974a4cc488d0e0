/*
 * Places ordinate dimensions and datum-chamfer leader notes for electrodes on one drawing view,
 * and appends them to the view's DimensionObjects and LeaderNoteObjects lists. The constructor
 * takes the view scale and computes sheet columns and rows just outside the scaled part box.
 * CalcDimXY, CalcDimZ, CalcSide and CreateDatumChamferNote are the entry points. Each first turns
 * the view's existing dimensions into occupied rectangles, then tries every new label at a target
 * sheet position and steps it along its column or row until its rectangle clears all recorded
 * ones. Electrodes are sorted before placement, and only the first electrode with a given rounded
 * offset gets a dimension.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// One instance serves one sheet and view pair. Its rectangle maps and centre fields are shared
    /// between the public entry points, so the order in which those are called changes where later
    /// labels land. CalcStandardRectList and CalcFrontViewLayout each add fixed dictionary keys, so
    /// each of them can run only once per instance.
    /// </summary>
    public class ElectrodeCoordinateDimension
    {
        #region 图纸布局相关数据
        /// <summary>
        /// Supplies the electrode box (PartsViewBox), the parent workpiece's symmetric box, the
        /// electrode coordinate list, the top point and the sheet WCS that is restored after
        /// view-matrix work.
        /// </summary>
        private SheetData _SheetData;
        /// <summary>
        /// 当前视图数据
        /// </summary>
        private ViewData _CurrViewData;

        /// <summary>
        /// Occupied label rectangles for the vertical-dimension columns left and right of the view,
        /// keyed by the column's sheet x. Lookups use the same rounded doubles that were added as
        /// keys, so a column is found only when its x is computed exactly as before. Side chamfer
        /// notes add their own shifted keys here as well.
        /// </summary>
        private Dictionary<double, List<RectangleF>> _ViewYMaxRectList = new Dictionary<double, List<RectangleF>>();
        /// <summary>
        /// Same role as the column map, but for the front-view layout. CalcFrontViewLayout fills it
        /// and CreateDimensionZ reads and extends it.
        /// </summary>
        private Dictionary<double, List<RectangleF>> _FrontViewRectList = new Dictionary<double, List<RectangleF>>();
        /// <summary>
        /// Occupied rectangles for the rows above and below the view, keyed by the row's sheet y.
        /// Horizontal dimensions and the top and bottom chamfer notes use it.
        /// </summary>
        private Dictionary<double, List<RectangleF>> _ViewZMaxRectList = new Dictionary<double, List<RectangleF>>();

        /// <summary>
        /// 标准矩形（图纸上建议矩形）上标注的 x1
        /// </summary>
        private double _BaseSheetXMax;
        /// <summary>
        /// 标准矩形（图纸上建议矩形）上标注的 x2
        /// </summary>
        private double _BaseSheetXMin;
        /// <summary>
        /// 标准矩形（图纸上建议矩形）上标注的 y1
        /// </summary>
        private double _BaseSheetYMax;
        /// <summary>
        /// 标准矩形（图纸上建议矩形）上标注的 y2
        /// </summary>
        private double _BaseSheetYMin;
        /// <summary>
        /// Starting positions for chamfer note text, set 4 units inside the matching _BaseSheet
        /// edge (5 on the right-hand column). This places the notes between the view outline and
        /// the dimension columns and rows.
        /// </summary>
        private double _BeginXMax;
        private double _BeginXMin;
        private double _BeginYMax;
        private double _BeginYMin;

        /// <summary>
        /// 缩放因子
        /// </summary>
        private double _Scale;

        /// <summary>
        /// 工件中心点 X
        /// </summary>
        private double _FrontViewCenterX;
        /// <summary>
        /// Z-named partner of _FrontViewCenterX. CalcStandardRectList fills it from the workpiece's
        /// Y extent and CalcFrontViewLayout from its Z extent, so its meaning depends on which of
        /// the two ran last.
        /// </summary>
        private double _FrontViewCenterZ;
        /// <summary>
        /// Centre of the electrode's own box rather than the workpiece. Chamfer note anchors are
        /// measured from this point.
        /// </summary>
        private double _ArtWorkViewCenterX;
        private double _ArtWorkViewCenterZ;

        /// <summary>
        /// Gap in sheet units between the scaled part outline and the dimension columns and rows.
        /// </summary>
        private double _DimensionDistance;
        /// <summary>
        /// Length of one ordinate label rectangle along its column. Horizontal dimensions swap it
        /// with _DimensionHeight because their rectangles are turned the other way.
        /// </summary>
        private float _DimensionLength;
        private float _DimensionHeight;
        /// <summary>
        /// Default width of a top or bottom chamfer note rectangle. Names longer than 3 characters
        /// get a width computed from their length instead.
        /// </summary>
        private float _NoteWidth;
        #endregion

        /// <summary>
        /// Read by CreateDatumChamferNote to choose outside or on-part notes, and by
        /// CreateDimensionZ to decide on the extra top-point Z dimension.
        /// </summary>
        private ElectrodeDrawingConfig _DrawingConfig;
        public ElectrodeDrawingConfig DrawingConfig { get => _DrawingConfig; set => _DrawingConfig = value; }

        public ElectrodeCoordinateDimension(SheetData sheetData,ViewData viewData, ElectrodeDrawingConfig drawingConfig)
        {
            DrawingConfig = drawingConfig;
            _SheetData = sheetData;
            _CurrViewData = viewData;

            // Label boxes are 6 by 5.5 sheet units. Every overlap test uses these sizes, sometimes
            // made 1 or 1.3 units shorter.
            _DimensionLength = 6;
            _DimensionHeight = 5.5f;

            _DimensionDistance = 6;

            _NoteWidth = 9;
            // Must run after _DimensionDistance is set, because every column and row position is
            // offset by it.
            CalcCenterAndScale();
        }

        /// <summary>
        /// 计算标注区域的位置和缩放因子
        /// </summary>
        private void CalcCenterAndScale()
        {
            var partBox = _SheetData.PartsViewBox;

            // All WCS-to-sheet conversions in this class multiply by this scale and add the view
            // centre point.
            _Scale = _CurrViewData.Scale;
            // The horizontal extent is the part's WcsLength scaled about the view centre. For
            // example, centre x 100, length 40 and scale 0.5 give 90 to 110.
            var viewMinY = _CurrViewData.ViewCenterPoint[0] - (partBox.WcsLength / 2) * _Scale;
            var viewMaxY = _CurrViewData.ViewCenterPoint[0] + (partBox.WcsLength / 2) * _Scale;
            var viewMaxZ = _CurrViewData.ViewCenterPoint[1] + (partBox.WcsWidth / 2) * _Scale;
            var viewMinZ = _CurrViewData.ViewCenterPoint[1] - (partBox.WcsWidth / 2) * _Scale;

            // The left column sits 9 units (distance 6 plus 3) left of the view and is stored in
            // _BaseSheetXMax. The right column sits 9 units right of it and is stored in
            // _BaseSheetXMin. With the numbers above these are 81 and 119. Values are rounded to 2
            // places because they become dictionary keys.
            _BaseSheetXMax = Math.Round(viewMinY - _DimensionDistance - 3, 2);
            _BaseSheetXMin = Math.Round(viewMaxY + _DimensionDistance + 3, 2);
            // The rows sit 6 units beyond the scaled WcsWidth. Centre y 80, width 30 and scale 0.5
            // give a view from 72.5 to 87.5, so the rows are at 93.5 and 66.5.
            _BaseSheetYMax = Math.Round(viewMaxZ + _DimensionDistance, 2);
            _BaseSheetYMin = Math.Round(viewMinZ - _DimensionDistance, 2);

            // For the example, the note start positions come out as 85, 114, 89.5 and 70.5.
            _BeginXMax = _BaseSheetXMax + 4;
            _BeginXMin = _BaseSheetXMin - 5;
            _BeginYMax = _BaseSheetYMax - 4;
            _BeginYMin = _BaseSheetYMin + 4;
        }

        /// <summary>
        /// 计算 X，Y方向标准矩形
        /// </summary>
        public void CalcDimXY()
        {
            // Seeds the column and row maps and sets the workpiece centre used by the quadrant
            // test below, so it has to come first.
            CalcStandardRectList();
            var yDimLowerLeft = new List<ElectrodeCoordinate>();
            var yDimUpperLeft = new List<ElectrodeCoordinate>();
            var yDimLowerRight = new List<ElectrodeCoordinate>();
            var yDimUpperRight = new List<ElectrodeCoordinate>();
            var xDimLowerLeft = new List<ElectrodeCoordinate>();
            var xDimLowerRight = new List<ElectrodeCoordinate>();
            var xDimUpperLeft = new List<ElectrodeCoordinate>();
            var xDimUpperRight = new List<ElectrodeCoordinate>();

            foreach (var item in _SheetData.ElectrodeCoordinates)
            {
                var pos = item.EndCenter.WcsPoint;

                // Offsets are measured from the parent workpiece centre in WCS units: X from
                // pos[0], and the second axis from pos[1] against the Y centre stored in
                // _FrontViewCenterZ.
                item.ViewPointSortX = pos[0] - _FrontViewCenterX;
                item.ViewPointSortY = pos[1] - _FrontViewCenterZ;

                // A zero offset counts as right or upper. Every electrode lands in exactly one
                // quadrant and is added to both that quadrant's Y list and its X list.
                if (item.ViewPointSortX >= 0)
                {
                    if (item.ViewPointSortY >= 0)
                    {
                        yDimUpperRight.Add(item);
                        xDimUpperRight.Add(item);
                    }
                    else
                    {
                        yDimLowerRight.Add(item);
                        xDimLowerRight.Add(item);
                    }
                }
                else
                {
                    if (item.ViewPointSortY >= 0)
                    {
                        yDimUpperLeft.Add(item);
                        xDimUpperLeft.Add(item);
                    }
                    else
                    {
                        yDimLowerLeft.Add(item);
                        xDimLowerLeft.Add(item);
                    }
                }
            }

            // Vertical and horizontal passes use separate maps, so they never collide with each
            // other. Within a pass, the left-hand quadrants share one column key and the
            // right-hand quadrants another, so quadrant order decides which group claims the
            // shared space first.
            CreateDimensionY(yDimLowerLeft);
            CreateDimensionY(yDimUpperLeft);
            CreateDimensionY(yDimLowerRight);
            CreateDimensionY(yDimUpperRight);

            CreateDirectionNone(xDimLowerLeft);
            CreateDirectionNone(xDimLowerRight);
            CreateDirectionNone(xDimUpperLeft);
            CreateDirectionNone(xDimUpperRight);
        }


        /// <summary>
        /// 计算四角标准矩形
        /// </summary>
        private void CalcStandardRectList()
        {
            var electrodeInfo = _SheetData.PartsViewBox;
            var parentWorkpiece = _SheetData.ParentDrawingData.Workpiece.SymmetryPartBox;

            // Workpiece centre in WCS X and Y. The Y value goes into the Z-named field, and
            // CalcFrontViewLayout overwrites both fields with X and Z values.
            _FrontViewCenterX = parentWorkpiece.WcsMinX + parentWorkpiece.WcsLength / 2;
            _FrontViewCenterZ = parentWorkpiece.WcsMinY + parentWorkpiece.WcsWidth / 2;
            _ArtWorkViewCenterX = electrodeInfo.WcsMinX + electrodeInfo.WcsLength / 2;
            _ArtWorkViewCenterZ = electrodeInfo.WcsMinY + electrodeInfo.WcsWidth / 2;

            // Dictionary.Add throws ArgumentException on a key that already exists, so a second
            // call on one instance fails here. CalcDimXY followed by CreateDatumChamferNote is one
            // such sequence.
            _ViewYMaxRectList.Add(_BaseSheetXMax, new List<RectangleF>());
            _ViewYMaxRectList.Add(_BaseSheetXMin, new List<RectangleF>());
            _ViewZMaxRectList.Add(_BaseSheetYMax, new List<RectangleF>());
            _ViewZMaxRectList.Add(_BaseSheetYMin, new List<RectangleF>());
            // Existing dimensions become occupied rectangles on the column or row they fall on, so
            // new labels avoid them. Only Vertical and Horizontal types count, and a dimension
            // lying exactly on the view centre line adds nothing.
            foreach (DimensionObject dimension in _CurrViewData.DimensionObjects)
            {
                if (dimension.DimensionLocation.X < _CurrViewData.ViewCenterPoint[0] && dimension.DimensionType == DimensionTypeEnum.Vertical)
                {
                    var list = _ViewYMaxRectList[_BaseSheetXMax];
                    list.Add(new RectangleF((float)_BaseSheetXMax, (float)dimension.DimensionLocation.Y, _DimensionLength, _DimensionHeight - 1));
                }
                else if (dimension.DimensionLocation.X > _CurrViewData.ViewCenterPoint[0] && dimension.DimensionType == DimensionTypeEnum.Vertical)
                {
                    var list = _ViewYMaxRectList[_BaseSheetXMin];
                    list.Add(new RectangleF((float)_BaseSheetXMin, (float)dimension.DimensionLocation.Y, _DimensionLength, _DimensionHeight));
                }
                if (dimension.DimensionLocation.Y < _CurrViewData.ViewCenterPoint[1] && dimension.DimensionType == DimensionTypeEnum.Horizontal)
                {
                    var list = _ViewZMaxRectList[_BaseSheetYMin];
                    // For the rows the rectangle is turned: width _DimensionHeight - 1 along the
                    // row and height _DimensionLength.
                    list.Add(new RectangleF((float)dimension.DimensionLocation.X, (float)_BaseSheetYMin, _DimensionHeight - 1, _DimensionLength));
                }
                else if (dimension.DimensionLocation.Y > _CurrViewData.ViewCenterPoint[1] && dimension.DimensionType == DimensionTypeEnum.Horizontal)
                {
                    var list = _ViewZMaxRectList[_BaseSheetYMax];
                    list.Add(new RectangleF((float)dimension.DimensionLocation.X, (float)_BaseSheetYMax, _DimensionHeight - 1, _DimensionLength));
                }
            }
        }

        /// <summary>
        /// 同一方向电极分组处理
        /// </summary>
        private void CreateDimensionY(List<ElectrodeCoordinate> eleDim)
        {
            // Sorts by |ViewPointSortY| ascending, so the electrode closest to the horizontal
            // centre line claims its spot first and later ones are pushed around it.
            eleDim.Sort(new EleDimXYDataComparer(false, true, true));
            // Flags only the first electrode for each rounded Y offset. Electrodes sharing that
            // value share its dimension and are skipped below.
            MarkShowDimensionY(eleDim);
            foreach (var item in eleDim)
            {
                if (item.ShowDimensionY)
                {
                    DimensionObject dimension = new DimensionObject();
                    dimension.IsCoordinate = true;
                    dimension.DimensionType = DimensionTypeEnum.Vertical;
                    dimension.Object1 = item.EndCenter;
                    dimension.ToleranceType = ToleranceType.Basic;

                    // Right-hand electrodes go to the right column, _BaseSheetXMin. Left-hand ones
                    // go to the left column, _BaseSheetXMax, and get IsBeforeText.
                    double posX = 0;
                    if (item.ViewPointSortX >= 0)
                        posX = _BaseSheetXMin;
                    else
                    {
                        posX = _BaseSheetXMax;
                        dimension.IsBeforeText = true;
                    }
                    double posZ = 0;
                    double indexZ;
                    // The step direction follows the quadrant: +0.2 for upper electrodes and -0.2
                    // for lower ones.
                    if (item.ViewPointSortY >= 0)
                        indexZ = 0.2;
                    else
                        indexZ = -0.2;

                    var pos = item.EndCenter.WcsPoint;
                    // Maps WCS Y to sheet y about the view centre. For example, Y 20, centre 10,
                    // scale 0.5 and view centre y 80 give 85.
                    posZ = (pos[1] - _FrontViewCenterZ) * _Scale + _CurrViewData.ViewCenterPoint[1];
                    RectangleF currentRect;
                    var hasOverlap = false;
                    var hasShifted = false;

                    // On the first collision the label jumps by indexZ times 20.5, which is 4.1
                    // units toward the centre row. Each later collision moves it 0.2 back outward.
                    // Every intersecting rectangle in one pass applies a step, and a moved label
                    // asks for a dogleg. The loop ends only after a full pass finds no
                    // intersection.
                    do
                    {
                        hasOverlap = false;
                        currentRect = new RectangleF((float)posX, (float)posZ, _DimensionLength, _DimensionHeight);
                        var rectCollection = _ViewYMaxRectList[posX];
                        foreach (var rect in rectCollection)
                        {
                            // RectangleF.IntersectsWith uses strict comparisons, so rectangles
                            // that only share an edge do not count as overlapping.
                            if (rect.IntersectsWith(currentRect))
                            {
                                if (!hasShifted)
                                {
                                    posZ -= indexZ * (_DimensionHeight + 15);
                                    hasShifted = true;
                                }
                                else
                                {
                                    posZ += indexZ;
                                }

                                dimension.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                                hasOverlap = true;
                            }
                        }
                    }
                    while (hasOverlap);

                    // Recording the final rectangle makes later electrodes on the same column,
                    // including those from other quadrants, avoid this label.
                    _ViewYMaxRectList[posX].Add(currentRect);
                    dimension.DimensionLocation = new Point3d(posX, posZ, 0);
                    _CurrViewData.DimensionObjects.Add(dimension);
                }
            }

        }

        private void CreateDirectionNone(List<ElectrodeCoordinate> eleDim)
        {
            // Sorts by |ViewPointSortX| ascending, so the electrode nearest the vertical centre
            // line is placed first.
            eleDim.Sort(new EleDimXYDataComparer(true, true, true));
            MarkShowDimensionX(eleDim);
            foreach (var item in eleDim)
            {
                if (item.ShowDimensionX)
                {
                    DimensionObject dimension = new DimensionObject();
                    dimension.IsCoordinate = true;
                    dimension.DimensionType = DimensionTypeEnum.Horizontal;
                    dimension.Object1 = item.EndCenter;
                    dimension.ToleranceType = ToleranceType.Basic;
                    double posX = 0;
                    double posY = 0;
                    double indexX;
                    // +0.2 for right-hand electrodes and -0.2 for left-hand ones. The first
                    // collision moves the label 4.1 units toward the centre, and each later one
                    // moves it 0.2 outward.
                    if (item.ViewPointSortX >= 0)
                        indexX = 0.2;
                    else
                        indexX = -0.2;
                    // Upper electrodes use the top row. Lower ones use the bottom row and get
                    // IsBeforeText.
                    if (item.ViewPointSortY >= 0)
                        posY = _BaseSheetYMax;
                    else
                    {
                        posY = _BaseSheetYMin;
                        dimension.IsBeforeText = true;
                    }

                    var pos = item.EndCenter.WcsPoint;

                    // WcsMaxX - WcsLength/2 is the workpiece centre X, so this is the view centre
                    // x plus the scaled X offset plus 1. For example, pos 30, centre 10, scale 0.5
                    // and view x 100 give 111.
                    posX = _CurrViewData.ViewCenterPoint[0] - (_SheetData.ParentDrawingData.Workpiece.SymmetryPartBox.WcsMaxX -
                        _SheetData.ParentDrawingData.Workpiece.SymmetryPartBox.WcsLength / 2 - pos[0]) * _Scale + 1;
                    RectangleF currentRect;
                    var hasOverlap = false;
                    var hasShifted = false;

                    do
                    {
                        hasOverlap = false;
                        // Turned rectangle: 5.5 wide along the row and 6 tall.
                        currentRect = new RectangleF((float)posX, (float)posY, _DimensionHeight, _DimensionLength);
                        var rectCollection = _ViewZMaxRectList[posY];
                        foreach (var rect in rectCollection)
                        {
                            if (rect.IntersectsWith(currentRect))
                            {
                                if (!hasShifted)
                                {
                                    posX -= indexX * (_DimensionHeight + 15);
                                    hasShifted = true;
                                }
                                else
                                {
                                    hasShifted = true;
                                    posX += indexX;
                                }

                                dimension.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                                hasOverlap = true;
                            }
                        }
                    }
                    while (hasOverlap);

                    // Records the placed label so later horizontal dimensions in this row avoid
                    // it.
                    _ViewZMaxRectList[posY].Add(currentRect);
                    dimension.DimensionLocation = new Point3d(posX, posY, 0);
                    _CurrViewData.DimensionObjects.Add(dimension);
                }

            }
        }


        /// <summary>
        /// Walks the already sorted list and keeps the X offsets seen so far, rounded to 2
        /// decimals. The first electrode with each value is flagged and the rest are skipped; for
        /// example, 12.004 and 11.996 both round to 12.00, so only the earlier one gets a
        /// dimension. This method only ever sets flags to true.
        /// </summary>
        private void MarkShowDimensionX(List<ElectrodeCoordinate> eleDim)
        {
            List<double> tmpList = new List<double>();
            foreach (var item in eleDim)
            {
                var tt = Math.Round(item.ViewPointSortX, 2);
                if (tmpList.Contains(tt))
                    continue;
                item.ShowDimensionX = true;
                if (tmpList.Count < 1 || !tmpList.Contains(tt))
                    tmpList.Add(tt);
            }
        }

        /// <summary>
        /// Same first-per-rounded-value rule, applied to the Y offset for the vertical dimensions.
        /// </summary>
        private void MarkShowDimensionY(List<ElectrodeCoordinate> eleDim)
        {
            List<double> tmpList = new List<double>();
            foreach (var item in eleDim)
            {
                var tt = Math.Round(item.ViewPointSortY, 2);
                if (tmpList.Contains(tt))
                    continue;
                item.ShowDimensionY = true;
                if (tmpList.Count < 1 || !tmpList.Contains(tt))
                    tmpList.Add(tt);
            }
        }

        /// <summary>
        /// 创建基准角符号和倒角字符串
        /// </summary>
        public void CreateDatumChamferNote()
        {
            // Refills the centre fields from the XY boxes and seeds the maps before notes are
            // placed. The seeded keys come from the current _BaseSheet values, so after
            // CalcFrontViewLayout they are the front-view rows.
            CalcStandardRectList();
            if (DrawingConfig.IsDatumChamferNoteOnViewOutside)
                SetNoteOutside();
            else
                SetNoteOnPart();
            // Resets the work WCS to the sheet's part orientation, undoing the view-matrix WCS
            // that CalcDimZ sets before calling here.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(_SheetData.SheetCoordinates.OriginPoint, _SheetData.SheetCoordinates.PartM3x3);
        }

        /// <summary>
        /// Places chamfer notes outside the view. Each face point is projected along its face
        /// direction to the nearer box edge. A note goes to a side column when the X edge is
        /// nearer, or to the top or bottom row when the other edge is nearer.
        /// </summary>
        private void SetNoteOutside()
        {
            List<ElectrodeCoordinate> sideNotesSw = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> sideNotesNw = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> sideNotesSe = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> sideNotesNe = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> edgeNotesSw = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> edgeNotesSe = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> edgeNotesNw = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> edgeNotesNe = new List<ElectrodeCoordinate>();

            foreach (var item in _SheetData.ElectrodeCoordinates)
            {
                // Electrodes without a datum chamfer face get no note.
                if (item.DatumChamferTag == Tag.Null)
                    continue;

                // Electrodes with a view direction get a direction name. When the current view is
                // a top view, they get nothing more.
                if (item.ViewDirection != 0)
                {
                    item.ChamferDirectionName = GetChamferDirectionName(item.ChamferDirectionEnum);

                    if (_CurrViewData.ElectrodeViewType == ViewTypeEnum.PartTopView)
                        continue;
                }

                // On a front view, only front-view electrodes go on.
                if (_CurrViewData.ElectrodeViewType == ViewTypeEnum.PartFrontView)
                {
                    if (item.ViewDirection != ViewTypeEnum.PartFrontView)
                        continue;
                }

                FaceData faceData = new FaceData(item.DatumChamferTag);
                var directionType = item.FirstChamferDirectionEnum;
                var hasExecessZ = false;
                double faceZ;
                double faceX;
                double offset;
                // Returns the distance along the face direction to the nearer box edge.
                // hasExecessZ becomes true when that edge is the top or bottom one.
                if (item.ViewDirection == ViewTypeEnum.PartTopView)
                    offset = GetMinDistanceInTopView(faceData, _SheetData.PartsViewBox, directionType, ref hasExecessZ);
                else
                    offset = GetMinDistanceInFrontView(faceData, _SheetData.PartsViewBox, directionType, ref hasExecessZ);

                // Offsets under 15 units are raised to 15. This also covers the 0 returned when
                // both edges are equally far away.
                if (offset <= 15)
                {
                    offset = 15;
                }
                // Note anchor is the face point plus direction times offset. For example, point
                // (5,3), direction (-0.707,0.707) and offset 15 give about (-5.6, 13.6).
                faceX = faceData.WcsPoint[0] + faceData.WcsDirection[0] * offset;
                faceZ = faceData.WcsPoint[1] + faceData.WcsDirection[1] * offset;

                // The anchor is expressed relative to the electrode box centre. Both leader-note
                // placers read these offsets.
                item.ViewPointSortX = faceX - _ArtWorkViewCenterX;
                item.ViewPointSortY = faceZ - _ArtWorkViewCenterZ;

                // Faces with direction None end up in no group and get no note.
                if (false == hasExecessZ)
                {
                    switch (directionType)
                    {
                        case ChamferDirectionType.LeftTop:
                            sideNotesNw.Add(item);
                            break;
                        case ChamferDirectionType.LeftBottom:
                            sideNotesSw.Add(item);
                            break;
                        case ChamferDirectionType.RightTop:
                            sideNotesNe.Add(item);
                            break;
                        case ChamferDirectionType.RightBottom:
                            sideNotesSe.Add(item);
                            break;
                        case ChamferDirectionType.None:
                            break;
                    }
                }
                else
                {
                    switch (directionType)
                    {
                        case ChamferDirectionType.LeftTop:
                            edgeNotesNw.Add(item);
                            break;
                        case ChamferDirectionType.LeftBottom:
                            edgeNotesSw.Add(item);
                            break;
                        case ChamferDirectionType.RightTop:
                            edgeNotesNe.Add(item);
                            break;
                        case ChamferDirectionType.RightBottom:
                            edgeNotesSe.Add(item);
                            break;
                        case ChamferDirectionType.None:
                            break;
                    }
                }
            }

            // Side groups sort by raw Y, descending for the two south groups and ascending for the
            // two north ones. Edge groups sort by raw X, descending for the two west groups and
            // ascending for the two east ones. Together with the running text position used in
            // placement, this order decides which note claims the spot nearest its face.
            sideNotesSw.Sort(new EleDimXYDataComparer(false, false, false));
            sideNotesNw.Sort(new EleDimXYDataComparer(false, true, false));
            sideNotesSe.Sort(new EleDimXYDataComparer(false, false, false));
            sideNotesNe.Sort(new EleDimXYDataComparer(false, true, false));

            edgeNotesSw.Sort(new EleDimXYDataComparer(true, false, false));
            edgeNotesSe.Sort(new EleDimXYDataComparer(true, true, false));
            edgeNotesNw.Sort(new EleDimXYDataComparer(true, false, false));
            edgeNotesNe.Sort(new EleDimXYDataComparer(true, true, false));

            // Side groups stack in the left and right note columns through _ViewYMaxRectList. Edge
            // groups spread along the top and bottom rows through _ViewZMaxRectList.
            CreteLeaderNote(sideNotesSw);
            CreteLeaderNote(sideNotesNw);
            CreteLeaderNote(sideNotesSe);
            CreteLeaderNote(sideNotesNe);

            CreteLeaderNoteLeft(edgeNotesSw);
            CreteLeaderNoteLeft(edgeNotesSe);
            CreteLeaderNoteLeft(edgeNotesNw);
            CreteLeaderNoteLeft(edgeNotesNe);
        }

        /// <summary>
        /// Places each chamfer note near its face inside the view, with no overlap check. It uses
        /// fixed offsets along the face direction, converted to sheet space about the view centre.
        /// </summary>
        private void SetNoteOnPart()
        {
            foreach (var item in _SheetData.ElectrodeCoordinates)
            {
                if (item.DatumChamferTag == Tag.Null)
                    continue;
                if (item.ViewDirection != 0)
                {
                    item.ChamferDirectionName = GetChamferDirectionName(item.ChamferDirectionEnum);

                    if (_CurrViewData.ElectrodeViewType == ViewTypeEnum.PartTopView)
                        continue;
                }

                if (_CurrViewData.ElectrodeViewType == ViewTypeEnum.PartFrontView)
                {
                    if (item.ViewDirection != ViewTypeEnum.PartFrontView)
                        continue;
                }

                FaceData faceData = new FaceData(item.DatumChamferTag);

                var directionType = item.FirstChamferDirectionEnum;
                double offsetX, offsetY;
                if (directionType == ChamferDirectionType.LeftTop || directionType == ChamferDirectionType.RightTop)
                {
                    // Top chamfers move 20 along the direction's x and 30 along its y. All others
                    // move 25 and 15.
                    offsetY = 30;
                    offsetX = 20;
                }
                else
                {
                    offsetY = 15;
                    offsetX = 25;
                }

                double faceZ;
                double faceX;
                faceX = faceData.WcsPoint[0] + faceData.WcsDirection[0] * offsetX;
                faceZ = faceData.WcsPoint[1] + faceData.WcsDirection[1] * offsetY;

                // Offsets are taken from the electrode box centre. The second axis uses the box's
                // Y centre on a top view and its Z centre on any other view.
                var deltaX = faceX - (_SheetData.PartsViewBox.WcsMinX + _SheetData.PartsViewBox.WcsLength / 2);
                var deltaZ = faceZ - (_SheetData.PartsViewBox.WcsMinY + _SheetData.PartsViewBox.WcsWidth / 2);

                if (_CurrViewData.ElectrodeViewType != ViewTypeEnum.PartTopView)
                    deltaZ = faceZ - (_SheetData.PartsViewBox.WcsMinZ + _SheetData.PartsViewBox.WcsHeight / 2);


                UFSession theUFSession = UFSession.GetUFSession();
                LeaderNoteObject leaderNote = new LeaderNoteObject();
                // The leader attaches to the chamfer face, whose tag is resolved to an NX object
                // through the UF object manager.
                leaderNote.ClassObject = (DisplayableObject)theUFSession.GetObjectManager().GetTaggedObject(item.DatumChamferTag);
                leaderNote.ArrowsPoint = new Point3d(faceData.Point[0], faceData.Point[1], faceData.Point[2]);
                // Text goes at the view centre plus delta times scale. For example, delta (10,-4)
                // at scale 0.5 about (100,80) gives (105,78).
                leaderNote.TextPoint = new Point3d(_CurrViewData.ViewCenterPoint[0] + deltaX * _Scale, _CurrViewData.ViewCenterPoint[1] + deltaZ * _Scale, 0);
                leaderNote.LabelText = item.DimensionNoteName;
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.LeftTop)
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                else
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                _CurrViewData.LeaderNoteObjects.Add(leaderNote);
            }
        }

        /// <summary>
        /// dx and dy are the distances from the face point to the box edges on the chamfer's side;
        /// LeftTop, for example, measures to WcsMinX and WcsMaxY. The smaller one wins and is
        /// divided by the matching direction component, giving the travel along the face direction
        /// needed to reach that edge. For example, dx 5, dy 7 and direction x -0.707 give about
        /// 7.07. HasExcess is only set here, never cleared.
        /// </summary>
        private double GetMinDistanceInTopView(FaceData face, DetailedBox overboxInfo, ChamferDirectionType ChamferDirectionType, ref bool HasExcess)
        {
            double dx = 0;
            double dy = 0;

            switch (ChamferDirectionType)
            {
                case ChamferDirectionType.LeftTop:
                    dx = face.WcsPoint[0] - overboxInfo.WcsMinX;
                    dy = overboxInfo.WcsMaxY - face.WcsPoint[1];
                    break;
                case ChamferDirectionType.LeftBottom:
                    dx = face.WcsPoint[0] - overboxInfo.WcsMinX;
                    dy = face.WcsPoint[1] - overboxInfo.WcsMinY;
                    break;
                case ChamferDirectionType.RightTop:
                    dx = overboxInfo.WcsMaxX - face.WcsPoint[0];
                    dy = overboxInfo.WcsMaxY - face.WcsPoint[1];
                    break;
                case ChamferDirectionType.RightBottom:
                    dx = overboxInfo.WcsMaxX - face.WcsPoint[0];
                    dy = face.WcsPoint[1] - overboxInfo.WcsMinY;
                    break;
                case ChamferDirectionType.None:
                    break;
                default:
                    break;
            }

            // Equal distances return 0. This includes None, where both stay 0. A zero direction
            // component gives infinity or NaN under IEEE double rules.
            if (dx < dy)
            {
                return Math.Abs(dx / face.WcsDirection[0]);
            }
            else if (dy < dx)
            {
                HasExcess = true;
                return Math.Abs(dy / face.WcsDirection[1]);
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Same selection as the top-view version, but against the box's Z extent.
        /// </summary>
        private double GetMinDistanceInFrontView(FaceData face, DetailedBox overboxInfo, ChamferDirectionType ChamferDirectionType, ref bool HasExcess)
        {
            double dx = 0;
            double dz = 0;

            switch (ChamferDirectionType)
            {
                case ChamferDirectionType.LeftTop:
                    dx = face.WcsPoint[0] - overboxInfo.WcsMinX;
                    dz = overboxInfo.WcsMaxZ - face.WcsPoint[1];
                    break;
                case ChamferDirectionType.LeftBottom:
                    dx = face.WcsPoint[0] - overboxInfo.WcsMinX;
                    dz = face.WcsPoint[1] - overboxInfo.WcsMinZ;
                    break;
                case ChamferDirectionType.RightTop:
                    dx = overboxInfo.WcsMaxX - face.WcsPoint[0];
                    dz = overboxInfo.WcsMaxZ - face.WcsPoint[1];
                    break;
                case ChamferDirectionType.RightBottom:
                    dx = overboxInfo.WcsMaxX - face.WcsPoint[0];
                    dz = face.WcsPoint[1] - overboxInfo.WcsMinZ;
                    break;
                case ChamferDirectionType.None:
                    break;
                default:
                    break;
            }
            // Both distances are made absolute first, so a face point outside the box still gives
            // a positive distance.
            dx = Math.Abs(dx);
            dz = Math.Abs(dz);
            if (dx < dz)
            {
                return Math.Abs(dx / face.WcsDirection[0]);
            }
            else if (dz < dx)
            {
                HasExcess = true;
                return Math.Abs(dz / face.WcsDirection[1]);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Places side notes in a column left or right of the view, stacking them vertically. Each
        /// text rectangle is stepped until it clears the ones already recorded for that column.
        /// </summary>
        private void CreteLeaderNote(List<ElectrodeCoordinate> electrodeDimList)
        {
            // Sentinel meaning that no text position has been taken yet, so the first note always
            // starts from its own anchor.
            double textPosY = 0.00001;
            foreach (var dim in electrodeDimList)
            {
                FaceData faceData = new FaceData(dim.DatumChamferTag);
                var directionType = dim.FirstChamferDirectionEnum;

                UFSession theUFSession = UFSession.GetUFSession();

                LeaderNoteObject leaderNote = new LeaderNoteObject();
                leaderNote.ClassObject = (DisplayableObject)theUFSession.GetObjectManager().GetTaggedObject(dim.DatumChamferTag);
                leaderNote.ArrowsPoint = new Point3d(faceData.Point[0], faceData.Point[1], faceData.Point[2]);

                double posX;
                // Anchor's sheet y: view centre y plus the Y offset times scale.
                var posFrom = _CurrViewData.ViewCenterPoint[1] + dim.ViewPointSortY * _Scale;

                // Left chamfers use the left note column and right chamfers the right one. The
                // column moves 3 units further out when it is not clear of the anchor, whose x is
                // the view centre x plus the unscaled X offset.
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.LeftTop)
                {
                    posX = _BeginXMax;
                    if (posX >= dim.ViewPointSortX + _CurrViewData.ViewCenterPoint[0])
                    {
                        posX -= 3;
                    }
                }
                else
                {
                    posX = _BeginXMin;
                    if (posX <= dim.ViewPointSortX + _CurrViewData.ViewCenterPoint[0])
                    {
                        posX += 3;
                    }
                }

                // With fewer than 5 notes, each starts at its own anchor. With 5 or more, only the
                // first does, and later notes continue from where the previous one ended, stacking
                // the group in sort order.
                if (textPosY == 0.00001 || electrodeDimList.Count < 5)
                    textPosY = posFrom;

                // Face point's sheet y. A bottom chamfer whose text is above the face is reset to
                // 4 above it. A top chamfer whose text is below the face is reset to 2 above it.
                var posTo = _CurrViewData.ViewCenterPoint[1] + (faceData.WcsPoint[1] - _ArtWorkViewCenterZ) * _Scale;
                double indexZ;
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.RightBottom)
                {
                    indexZ = -0.5;
                    if (textPosY > posTo)
                        textPosY = posTo + 4;
                }
                else
                {
                    indexZ = 0.5;
                    if (textPosY < posTo)
                        textPosY = posTo + 2;
                }

                // The 3-unit shifted columns are new keys, so they start empty and do not see
                // rectangles recorded at the unshifted column.
                if (_ViewYMaxRectList.ContainsKey(posX) == false)
                    _ViewYMaxRectList.Add(posX, new List<RectangleF>());

                RectangleF currentRect;
                var hasOverlap = false;

                // Steps the text 0.5 units per intersecting rectangle until a pass is clear:
                // downward for bottom chamfers and upward for top ones. The rectangle is 1.3 units
                // shorter than a dimension label.
                do
                {
                    hasOverlap = false;
                    currentRect = new RectangleF((float)posX, (float)textPosY, _DimensionLength, _DimensionHeight - 1.3f);
                    var rectCollection = _ViewYMaxRectList[posX];
                    foreach (var rect in rectCollection)
                    {
                        if (rect.IntersectsWith(currentRect))
                        {
                            textPosY += indexZ;
                            hasOverlap = true;
                        }
                    }
                }
                while (hasOverlap);

                // Records the note so later notes in the same column are pushed past it.
                _ViewYMaxRectList[posX].Add(currentRect);


                leaderNote.TextPoint = new Point3d(posX, textPosY, 0);
                leaderNote.LabelText = dim.DimensionNoteName;
                // Left chamfers put the leader on the text's right side and right chamfers on its
                // left, so the leader starts from the side facing the part.
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.LeftTop)
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                else
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                _CurrViewData.LeaderNoteObjects.Add(leaderNote);
            }
        }

        /// <summary>
        /// Places edge notes along the row above or below the view, spreading them horizontally.
        /// Each text rectangle is stepped until it clears the rectangles already in that row.
        /// </summary>
        private void CreteLeaderNoteLeft(List<ElectrodeCoordinate> electrodeDimList)
        {
            double textPosX = 0.00001;
            foreach (var dim in electrodeDimList)
            {
                FaceData faceData = new FaceData(dim.DatumChamferTag);
                var directionType = dim.FirstChamferDirectionEnum;
                UFSession theUFSession = UFSession.GetUFSession();

                LeaderNoteObject leaderNote = new LeaderNoteObject();
                leaderNote.ClassObject = (DisplayableObject)theUFSession.GetObjectManager().GetTaggedObject(dim.DatumChamferTag);
                leaderNote.ArrowsPoint = new Point3d(faceData.Point[0], faceData.Point[1], faceData.Point[2]);

                double posFrom;

                // Bottom chamfers use the bottom note row, which drops 2 units when it is not
                // below the anchor's sheet y (view centre y plus the unscaled Y offset). Top
                // chamfers use the top row, which rises 3 units when it is not above that y.
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.RightBottom)
                {
                    posFrom = _BeginYMin;
                    if (posFrom >= dim.ViewPointSortY + _CurrViewData.ViewCenterPoint[1])
                    {
                        posFrom -= 2;
                    }
                }
                else
                {
                    posFrom = _BeginYMax;
                    if (posFrom <= dim.ViewPointSortY + _CurrViewData.ViewCenterPoint[1])
                    {
                        posFrom += 3;
                    }
                }

                // Same sentinel and fewer-than-5 rule as CreteLeaderNote, applied along x.
                if (textPosX == 0.00001 || electrodeDimList.Count < 5)
                    textPosX = _CurrViewData.ViewCenterPoint[0] + dim.ViewPointSortX * _Scale;

                // Face point's sheet x. Left chamfers are kept at or left of it and step -0.5.
                // Right chamfers are kept at or right of it and step +0.5.
                var facePosX = _CurrViewData.ViewCenterPoint[0] + (faceData.WcsPoint[0] - _ArtWorkViewCenterX) * _Scale;
                double indexX;
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.LeftTop)
                {
                    indexX = -0.5;
                    if (textPosX > facePosX)
                        textPosX = facePosX;
                }
                else
                {
                    indexX = 0.5;
                    if (textPosX < facePosX)
                        textPosX = facePosX;
                }

                // Shifted rows are new keys and start empty, just like the shifted columns.
                if (_ViewZMaxRectList.ContainsKey(posFrom) == false)
                    _ViewZMaxRectList.Add(posFrom, new List<RectangleF>());

                // The note box is 9 wide for up to 3 characters and 3.4 per character otherwise.
                // For example, 5 characters give 17, and the start moves 2.5 units outward.
                var rwo = _NoteWidth;

                if (dim.DimensionNoteName.Length > 3)
                {
                    rwo = (float)(dim.DimensionNoteName.Length * 3.4);
                    textPosX = textPosX + indexX * 5;
                }

                RectangleF currentRect;
                var hasOverlap = false;

                do
                {
                    hasOverlap = false;
                    currentRect = new RectangleF((float)textPosX, (float)posFrom, rwo, _DimensionHeight - 1.3f);
                    var rectCollection = _ViewZMaxRectList[posFrom];
                    foreach (var rect in rectCollection)
                    {
                        if (rect.IntersectsWith(currentRect))
                        {
                            textPosX += indexX;
                            hasOverlap = true;
                        }
                    }
                }
                while (hasOverlap);

                // Records the note so later notes on this row are pushed past it.
                _ViewZMaxRectList[posFrom].Add(currentRect);

                leaderNote.TextPoint = new Point3d(textPosX, posFrom, 0);
                leaderNote.LabelText = dim.DimensionNoteName;
                if (directionType == ChamferDirectionType.LeftBottom || directionType == ChamferDirectionType.LeftTop)
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                else
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                _CurrViewData.LeaderNoteObjects.Add(leaderNote);
            }
        }

        /// <summary>
        /// Single corner values map straight to the top or bottom text. Any other value is treated
        /// as a flag combination and tested in the order top, bottom, left, right, with each later
        /// match replacing the earlier one. So LeftTop|RightTop gives top, but all four corners
        /// give right. A value matching none of these returns an empty string.
        /// </summary>
        private string GetChamferDirectionName(ChamferDirectionType directionType)
        {
            string text = string.Empty;
            switch (directionType)
            {
                case ChamferDirectionType.LeftTop:
                case ChamferDirectionType.RightTop:
                    text = ElectrodeDrawingRes.C_Top;
                    break;
                case ChamferDirectionType.LeftBottom:
                case ChamferDirectionType.RightBottom:
                    text = ElectrodeDrawingRes.C_Bottom;
                    break;
                default:
                    {
                        if ((directionType & ChamferDirectionType.LeftTop) != 0 && (directionType & ChamferDirectionType.RightTop) != 0)
                        {
                            text = ElectrodeDrawingRes.C_Top;
                        }
                        if ((directionType & ChamferDirectionType.LeftBottom) != 0 && (directionType & ChamferDirectionType.RightBottom) != 0)
                        {
                            text = ElectrodeDrawingRes.C_Bottom;
                        }
                        if ((directionType & ChamferDirectionType.LeftTop) != 0 && (directionType & ChamferDirectionType.LeftBottom) != 0)
                        {
                            text = ElectrodeDrawingRes.C_Left;
                        }
                        if ((directionType & ChamferDirectionType.RightTop) != 0 && (directionType & ChamferDirectionType.RightBottom) != 0)
                        {
                            text = ElectrodeDrawingRes.C_Right;
                        }

                        break;
                    }
            }
            return text;
        }

        /// <summary>
        /// Builds Z ordinate dimensions for the front view. It lays out the front-view rows and
        /// column map and measures each electrode from the workpiece centre in X and Z. Vertical
        /// dimensions are then created from the right-hand group only. When the first electrode has
        /// a view direction, it also sets the WCS to the view matrix and adds the chamfer notes.
        /// </summary>
        public void CalcDimZ()
        {
            CalcFrontViewLayout();
            List<ElectrodeCoordinate> leftDims = new List<ElectrodeCoordinate>();
            List<ElectrodeCoordinate> rightDims = new List<ElectrodeCoordinate>();
            foreach (var item in _SheetData.ElectrodeCoordinates)
            {
                var pos = item.EndCenter.WcsPoint;
                // The Z offset uses pos[2] against the workpiece Z centre set by
                // CalcFrontViewLayout.
                item.ViewPointSortX = pos[0] - _FrontViewCenterX;
                item.ViewPointSortZ = pos[2] - _FrontViewCenterZ;

                if (item.ViewPointSortX >= 0)
                    rightDims.Add(item);
                else
                    leftDims.Add(item);
            }

            CreateDimensionZ(rightDims);

            // Needs at least one electrode coordinate. CreateDatumChamferNote then refills the
            // centre fields from the XY boxes and restores the sheet WCS when it finishes.
            if (_SheetData.ElectrodeCoordinates[0].ViewDirection != 0)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(_SheetData.SheetCoordinates.OriginPoint, _CurrViewData.ViewMatrix);
                CreateDatumChamferNote();
            }
        }

        /// <summary>
        /// Adds only on-part chamfer notes. The WCS is set to the view matrix around that call and
        /// returned to the sheet orientation afterwards.
        /// </summary>
        public void CalcSide()
        {
            CalcFrontViewLayout();
            if (_SheetData.ElectrodeCoordinates[0].ViewDirection != 0)
            {
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(_SheetData.SheetCoordinates.OriginPoint, _CurrViewData.ViewMatrix);
                SetNoteOnPart();
                Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(_SheetData.SheetCoordinates.OriginPoint, _SheetData.SheetCoordinates.PartM3x3);
            }
        }

        /// <summary>
        /// Recomputes the rows from the part's WcsHeight instead of WcsWidth, keeps the columns
        /// from the constructor, and switches the centre fields to X and Z.
        /// </summary>
        private void CalcFrontViewLayout()
        {
            var partBox = _SheetData.PartsViewBox;
            var parentWorkpiece = _SheetData.ParentDrawingData.Workpiece.SymmetryPartBox;

            // For example, centre y 80, height 20 and scale 0.5 give a view from 75 to 85, so the
            // rows are at 91 and 69 and the note starts at 87 and 73.
            var viewMaxZ = _CurrViewData.ViewCenterPoint[1] + (partBox.WcsHeight / 2) * _Scale;
            var viewMinZ = _CurrViewData.ViewCenterPoint[1] - (partBox.WcsHeight / 2) * _Scale;
            _BaseSheetYMax = Math.Round(viewMaxZ + _DimensionDistance, 2);
            _BaseSheetYMin = Math.Round(viewMinZ - _DimensionDistance, 2);
            _BeginXMax = _BaseSheetXMax + 4;
            _BeginXMin = _BaseSheetXMin - 5;
            _BeginYMax = _BaseSheetYMax - 4;
            _BeginYMin = _BaseSheetYMin + 4;

            _FrontViewCenterX = parentWorkpiece.WcsMinX + parentWorkpiece.WcsLength / 2;
            _FrontViewCenterZ = parentWorkpiece.WcsMinZ + parentWorkpiece.WcsHeight / 2;
            _ArtWorkViewCenterX = partBox.WcsMinX + partBox.WcsLength / 2;
            _ArtWorkViewCenterZ = partBox.WcsMinZ + partBox.WcsHeight / 2;

            //前视图
            _FrontViewRectList.Add(_BaseSheetXMax, new List<RectangleF>());
            // As with the other maps, a second call on one instance fails here on the duplicate
            // key.
            _FrontViewRectList.Add(_BaseSheetXMin, new List<RectangleF>());
            //考虑了尺寸在实体左侧的情况（目前理论不该）
            foreach (DimensionObject dimension in _CurrViewData.DimensionObjects)
            {
                // Every existing dimension counts, whatever its type. It goes on the right when it
                // lies at or right of the view centre x.
                if (dimension.DimensionLocation.X >= _CurrViewData.ViewCenterPoint[0])
                {
                    var list = _FrontViewRectList[_BaseSheetXMin];
                    list.Add(new RectangleF((float)_BaseSheetXMin, (float)dimension.DimensionLocation.Y, _DimensionLength, _DimensionHeight - 1));
                }
                else
                {
                    var list = _FrontViewRectList[_BaseSheetXMax];
                    list.Add(new RectangleF((float)_BaseSheetXMax, (float)dimension.DimensionLocation.Y, _DimensionLength, _DimensionHeight - 1));
                }
            }
        }

        private void CreateDimensionZ(List<ElectrodeCoordinate> eleDim)
        {
            // Sorts by |Z offset| and then |X offset|, both ascending, so the electrode nearest
            // the centre height claims space first.
            eleDim.Sort(new EleDimZDataComparer());
            MarkShowDimensionZ(eleDim);
            foreach (var item in eleDim)
            {
                if (item.ShowDimensionZ)
                {
                    DimensionObject dimension = new DimensionObject();
                    dimension.IsCoordinate = true;
                    dimension.DimensionType = DimensionTypeEnum.Vertical;
                    dimension.Object1 = item.EndCenter;
                    dimension.ToleranceType = ToleranceType.Basic;

                    double posX = 0;
                    if (item.ViewPointSortX >= 0)
                        posX = _BaseSheetXMin;
                    else
                    {
                        posX = _BaseSheetXMax;
                        dimension.IsBeforeText = true;
                    }
                    double posZ = 0;
                    double indexZ;
                    if (item.ViewPointSortZ >= 0)
                        indexZ = 0.2;
                    else
                        indexZ = -0.2;

                    var pos = item.EndCenter.WcsPoint;
                    // Sheet y from WCS Z. For example, Z 15, centre 5, scale 0.5 and view centre y
                    // 80 give 85.
                    posZ = (pos[2] - _FrontViewCenterZ) * _Scale + _CurrViewData.ViewCenterPoint[1];
                    RectangleF currentRect;
                    var hasOverlap = false;
                    var hasShifted = false;

                    // Same stepping as CreateDimensionY, except that the first jump is indexZ
                    // times 25.5, which is 5.1 units.
                    do
                    {
                        hasOverlap = false;
                        currentRect = new RectangleF((float)posX, (float)posZ, _DimensionLength, _DimensionHeight);
                        var rectCollection = _FrontViewRectList[posX];
                        foreach (var rect in rectCollection)
                        {
                            if (rect.IntersectsWith(currentRect))
                            {
                                if (!hasShifted)
                                {
                                    posZ -= indexZ * (_DimensionHeight + 20);
                                    hasShifted = true;
                                }
                                else
                                {
                                    posZ += indexZ;
                                }
                                dimension.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                                hasOverlap = true;
                            }
                        }
                    }
                    while (hasOverlap);

                    _FrontViewRectList[posX].Add(currentRect);

                    dimension.DimensionLocation = new Point3d(posX, posZ, 0);
                    _CurrViewData.DimensionObjects.Add(dimension);

                    // Applies only to top-view electrodes when the config asks for it. The extra
                    // dimension measures ElectrodeCenterTopPoint and is skipped when that point's
                    // absolute Z matches this electrode's to 2 places.
                    if (item.ViewDirection == ViewTypeEnum.PartTopView && DrawingConfig.IsPartFrontViewShowTopZDimension)
                    {
                        //上平面与当前电极高度不同时，增加一条电极中心顶点高度的标注
                        if (Math.Round(_SheetData.ElectrodeCenterTopPoint.AbsPoint[2], 2) == Math.Round(item.EndCenter.AbsPoint[2], 2))
                            continue;

                        dimension = new DimensionObject();
                        dimension.IsCoordinate = true;
                        dimension.DimensionType = DimensionTypeEnum.Vertical;
                        dimension.Object1 = _SheetData.ElectrodeCenterTopPoint;

                        pos = _SheetData.ElectrodeCenterTopPoint.WcsPoint;
                        // The top point's Z is mapped to the sheet, and the step direction
                        // follows the sign of that same offset.
                        posZ = (pos[2] - _FrontViewCenterZ) * _Scale + _CurrViewData.ViewCenterPoint[1];
                        if (pos[2] - _FrontViewCenterZ >= 0)
                            indexZ = 0.2;
                        else
                            indexZ = -0.2;
                        // Resets the jump so the extra dimension gets its own first 5.1-unit move.
                        // Its rectangle is 1 unit shorter than the main label's.
                        hasShifted = false;

                        do
                        {
                            hasOverlap = false;
                            currentRect = new RectangleF((float)posX, (float)posZ, _DimensionLength, _DimensionHeight - 1);
                            var rectCollection = _FrontViewRectList[posX];
                            foreach (var rect in rectCollection)
                            {
                                if (rect.IntersectsWith(currentRect))
                                {
                                    if (!hasShifted)
                                    {
                                        posZ -= indexZ * (_DimensionHeight + 20);
                                        hasShifted = true;
                                    }
                                    else
                                    {
                                        posZ += indexZ;
                                    }
                                    dimension.DoglegCreationOption = OrdinateDoglegCreationOption.Yes;
                                    hasOverlap = true;
                                }
                            }
                        }
                        while (hasOverlap);

                        // Records the top-point label in the same column, so later electrodes
                        // avoid it too.
                        _FrontViewRectList[posX].Add(currentRect);
                        dimension.DimensionLocation = new Point3d(posX, posZ, 0);
                        _CurrViewData.DimensionObjects.Add(dimension);
                    }
                }
            }
        }

        /// <summary>
        /// Same first-per-rounded-value rule, applied to the Z offset.
        /// </summary>
        private void MarkShowDimensionZ(List<ElectrodeCoordinate> eleDim)
        {
            List<double> tmpList = new List<double>();
            foreach (var item in eleDim)
            {
                var tt = Math.Round(item.ViewPointSortZ, 2);
                if (tmpList.Contains(tt))
                    continue;
                item.ShowDimensionZ = true;
                if (tmpList.Count < 1 || !tmpList.Contains(tt))
                    tmpList.Add(tt);
            }
        }

        #region IComparer Class

        /// <summary>
        /// 电极坐标标注排序，IsCompXY 为 true 时按 X 排序，否则按 Y 排序
        /// </summary>
        public class EleDimXYDataComparer : IComparer<ElectrodeCoordinate>
        {
            /// <summary>
            /// true compares ViewPointSortX and false compares ViewPointSortY. The one-argument
            /// constructor leaves IsAsc and IsAbs false, which gives a raw descending order.
            /// </summary>
            private bool IsCompXY;
            private bool IsAsc;
            private bool IsAbs;

            public EleDimXYDataComparer(bool IsCompX)
            {
                IsCompXY = IsCompX;
            }

            public EleDimXYDataComparer(bool IsCompX, bool IsAsc, bool IsAbs)
            {
                IsCompXY = IsCompX;
                this.IsAsc = IsAsc;
                this.IsAbs = IsAbs;
            }

            /// <summary>
            /// Operands equal under == give 0, and null sorts before non-null. IsAbs compares
            /// magnitudes, so -3 and 3 tie. With IsAsc false the result is negated; for example, 2
            /// against 5 gives a positive value, so 5 sorts first.
            /// </summary>
            public int Compare(ElectrodeCoordinate x, ElectrodeCoordinate y)
            {
                if (x == y)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                var result = 0;
                if (IsCompXY)
                {
                    if (IsAbs)
                        result = Math.Abs(x.ViewPointSortX).CompareTo(Math.Abs(y.ViewPointSortX));
                    else
                        result = x.ViewPointSortX.CompareTo(y.ViewPointSortX);
                }
                else
                {
                    if (IsAbs)
                        result = Math.Abs(x.ViewPointSortY).CompareTo(Math.Abs(y.ViewPointSortY));
                    else
                        result = x.ViewPointSortY.CompareTo(y.ViewPointSortY);
                }

                if (IsAsc)
                    return result;

                return 0 - result;
            }
        }

        /// <summary>
        /// Orders by |ViewPointSortZ|, using |ViewPointSortX| to break ties. The parameterless
        /// constructor sorts ascending.
        /// </summary>
        public class EleDimZDataComparer : IComparer<ElectrodeCoordinate>
        {
            private bool IsAsc;

            public EleDimZDataComparer()
            {
                IsAsc = true;
            }

            public EleDimZDataComparer(bool IsAsc)
            {
                this.IsAsc = IsAsc;
            }

            public int Compare(ElectrodeCoordinate x, ElectrodeCoordinate y)
            {
                if (x == y)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                var result = 0;
                result = Math.Abs(x.ViewPointSortZ).CompareTo(Math.Abs(y.ViewPointSortZ));

                // For example, (Z -2, X 7) and (Z 2, X 3) tie on Z, and then X 3 sorts first.
                if (result == 0)
                    result = Math.Abs(x.ViewPointSortX).CompareTo(Math.Abs(y.ViewPointSortX));

                if (IsAsc)
                    return result;

                return 0 - result;
            }
        }
        #endregion
    }
}
