/*
 * Lays out the workpiece part views on an EDM detail sheet and builds their annotations. The
 * constructor computes one scale that fits the stacked top and front views into the configured
 * top-view area, then derives both view rectangles from it; the getters return that scale and
 * those rectangles. InitPartTopViewCoordinate and InitPartFrontViewCoordinate are called later
 * with a ViewData. They append ordinate dimensions, leader notes and an angle dimension to it,
 * with text placed in sheet units around the view center. Leader label positions are spread out
 * through two dictionaries that live as long as the instance, so labels from every call on the
 * same instance avoid each other.
 */
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 放电明细表创建区域布局对象
    /// </summary>
    public class EDMPartAreaLayout
    {
        public ElectrodeDrawingConfig DrawingConfig { get; set; }

        /// <summary>
        /// Source of the part bounding boxes, electrode center points and per-direction label lists
        /// used by every layout step.
        /// </summary>
        private EDMListSheetData asmSheetData { get; set; }

        /// <summary>
        /// Style of the electrode leader notes, taken from the config's default in the constructor;
        /// when it is null no leader notes are built.
        /// </summary>
        public LineArrowStyleClass LineArrowStyleConfig { get; set; }

        private bool isHorizontal;//工件是否横向摆放在图形中

        /// <summary>
        /// Sheet units per model unit for the part views, computed once by CalcScale and applied to
        /// length, width and height alike.
        /// </summary>
        private float PartScale;

        /// <summary>
        /// Top and front view rectangles on the sheet. They share X and Length, so the two views
        /// line up, and GetX/GetY use the top view size to decide when labels need a second row or
        /// column.
        /// </summary>
        private RectangleF PartTopView;
        private RectangleF PartFrontView;

        /// <summary>
        /// Occupied label positions: YXD maps each label row's y offset to the x offsets already
        /// used in it, and XYD maps each label column's x offset to the y offsets used. Keys are
        /// exact doubles, so only identical offsets share a list.
        /// </summary>
        private Dictionary<double, List<double>> YXD;
        private Dictionary<double, List<double>> XYD;

        /// <summary>
        /// 图形布局构造函数
        /// </summary>
        /// <param name="asmSheet"></param>
        /// <param name="drawingConfig"></param>
        public EDMPartAreaLayout(EDMListSheetData asmSheet, ElectrodeDrawingConfig drawingConfig)
        {
            asmSheetData = asmSheet;
            DrawingConfig = drawingConfig;
            LineArrowStyleConfig = drawingConfig.DefaultLineArrowStyleClass;
            // The dictionaries must exist before any leader note is placed; InitData does not
            // touch them.
            XYD = new Dictionary<double, List<double>>();
            YXD = new Dictionary<double, List<double>>();
            // The layout is fixed at construction; changing DrawingConfig afterwards does not move
            // the rectangles or change the scale.
            InitData();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The scale must be known first, because every size below is multiplied by it.
            CalcScale();

            DetailedBox partBox = asmSheetData.PartsViewBox;

            //在图幅上的视图绘制区域
            RectangleF partTopViewarea = DrawingConfig.AssPartTopViewArea;

            //cr: 装配体上下模两个零件的合并体积
            Size3D cr = new Size3D((float)partBox.WcsLength * PartScale, (float)partBox.WcsWidth * PartScale, (float)partBox.WcsHeight * PartScale);

            // dx is the top view's share of the area height, in proportion to its scaled width
            // against the stacked width, height and view interval; frontAreaHeight is the front
            // view's share without the interval. Example: area height 130, scaled width 86.7,
            // height 43.3 and interval 10 give dx = 130 × 86.7/140 ≈ 80.5 and frontAreaHeight =
            // 130 × 43.3/130 = 43.3.
            float dx = (float)(partTopViewarea.Height * (cr.Width / (cr.Width + cr.Height + DrawingConfig.AssTopAndFontViewInterval)));
            float frontAreaHeight = (float)(partTopViewarea.Height * (cr.Height / (cr.Width + cr.Height)));

            SizeF sz = DrawingConfig.CoordinaterDimensionSize;

            // First angle centers the top view in a band of height dx at the top of the area and
            // the front view in a band of frontAreaHeight at its bottom; third angle swaps the
            // bands. Both views start at the same X, shifted right by the coordinate dimension
            // width and the reference tag width to leave room for left-hand labels.
            if (DrawingConfig.ProjectionAngle == SheetProjectionAngle.First)
            {
                PartTopView = new RectangleF(partTopViewarea.X + sz.Width + (float)DrawingConfig.ReferenceAngleTagsWidth, partTopViewarea.Y + sz.Width + dx / 2f - cr.Width / 2f, cr.Length,
                    cr.Width);
                PartFrontView = new RectangleF(partTopViewarea.X + sz.Width + (float)DrawingConfig.ReferenceAngleTagsWidth, partTopViewarea.Y + sz.Width + partTopViewarea.Height - frontAreaHeight / 2f - cr.Height / 2f, cr.Length,
                    cr.Height);
            }
            else
            {
                PartTopView = new RectangleF(partTopViewarea.X + sz.Width + (float)DrawingConfig.ReferenceAngleTagsWidth, partTopViewarea.Y + sz.Height + partTopViewarea.Height - dx / 2f - cr.Width / 2f, cr.Length,
                    cr.Width);
                PartFrontView = new RectangleF(partTopViewarea.X + sz.Width + (float)DrawingConfig.ReferenceAngleTagsWidth, partTopViewarea.Y + frontAreaHeight / 2f - cr.Height / 2f, cr.Length,
                    cr.Height);
            }
        }

        /// <summary>
        /// 计算缩放比例大小
        /// </summary>
        private void CalcScale()
        {
            // Picks the largest scale at which the stacked top and front views fit the area height
            // and the part length fits the area width. On each axis it first reserves the
            // coordinate dimension width plus two reference tag widths.
            DetailedBox partBox = asmSheetData.PartsViewBox;

            double stackedHeight = partBox.WcsWidth + partBox.WcsHeight;
            double xDimension = partBox.WcsLength;

            // isHorizontal is true when the part is at least as long as its width and height
            // together.
            if (stackedHeight > xDimension)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }

            //dr: 对于已知的工件高宽
            var dr = (DrawingConfig.AssPartTopViewArea.Height - (DrawingConfig.CoordinaterDimensionSize.Width + DrawingConfig.ReferenceAngleTagsWidth * 2)) / stackedHeight;
            //lengthScale: 对于已知的工件长度
            var lengthScale = (DrawingConfig.AssPartTopViewArea.Width - (DrawingConfig.CoordinaterDimensionSize.Width + DrawingConfig.ReferenceAngleTagsWidth * 2)) / xDimension;
            // Example: an area 200 × 150 with dimension width 10 and tag width 5 reserves 20. A
            // part 400 × 200 × 100 then gives dr = 130/300 ≈ 0.433 and lengthScale = 180/400 =
            // 0.45, so 0.433 is used.
            var fitScale = Math.Min(dr, lengthScale);
            PartScale = (float)(fitScale);
        }

        public double GetPartViewScale()
        {
            return PartScale;
        }

        public RectangleF GetPartPartTopView()
        {

            return PartTopView;
        }

        public RectangleF GetPartFrontView()
        {

            return PartFrontView;
        }


        /// <summary>
        /// 计算等轴视图缩放比例大小
        /// </summary>
        /// <returns></returns>
        public double CalcIsoViewScale()
        {
            // Fits the isometric view box into the configured isometric area, matching WcsWidth to
            // the area height and WcsLength to its width and taking the smaller ratio. Example:
            // box 400 × 200 in an area 100 wide and 80 high gives min(80/200, 100/400) = 0.25.
            DetailedBox partBox = asmSheetData.PartIsometricViewBox;
            double dimension1 = partBox.WcsWidth;
            double xDimension = partBox.WcsLength;

            var heightScale = DrawingConfig.AssPartIsometricView.Height / dimension1;
            var widthScale = DrawingConfig.AssPartIsometricView.Width / xDimension;
            return Math.Min(heightScale, widthScale);
        }

        public double[] CalcIsoViewRectangle()
        {
            // Returns the center of the isometric area as {x, y}, not a rectangle.
            RectangleF rect = DrawingConfig.AssPartIsometricView;
            return new double[] { rect.X + rect.Width / 2f, rect.Y + rect.Height / 2f };

        }

        /// <summary>
        /// 初始化工件顶视图坐标系
        /// </summary>
        /// <param name="viewD"></param>
        public void InitPartTopViewCoordinate(ViewData viewD)
        {
            // Appends to viewD two origin ordinate dimensions at the part center, then the
            // optional extreme-point dimensions, then one leader note per electrode center. Text
            // is placed in sheet units, twice the reference tag width outside the scaled part
            // outline.
            SheetData sheetdata = viewD.ParentSheetData;
            DetailedBox partBox = asmSheetData.PartsViewBox;

            double coordinateDimensionTextPos = DrawingConfig.ReferenceAngleTagsWidth * 2.0;
            DimensionObject dimensionObject;
            double textX = 0.0, textY = 0.0;
            string DimText = DrawingConfig.PartViewZeroAdditionalText;

            #region 坐标系

            // The horizontal and vertical origin dimensions both sit on the part center point and
            // carry the configured zero text. GetCoordinateDimensionPosition picks their side and
            // also sets DimensionPosition.
            dimensionObject = new DimensionObject();
            dimensionObject.IsCoordinate = true;
            dimensionObject.IsOrigin = true;
            dimensionObject.DimensionType = DimensionTypeEnum.Horizontal;
            dimensionObject.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimensionObject.DimensionLocation = this.GetCoordinateDimensionPosition(viewD, dimensionObject, coordinateDimensionTextPos);
            dimensionObject.DimText = DimText;
            viewD.DimensionObjects.Add(dimensionObject);


            dimensionObject = new DimensionObject();
            dimensionObject.IsCoordinate = true;
            dimensionObject.IsOrigin = true;
            dimensionObject.DimensionType = DimensionTypeEnum.Vertical;
            dimensionObject.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimensionObject.DimensionLocation = this.GetCoordinateDimensionPosition(viewD, dimensionObject, coordinateDimensionTextPos);
            dimensionObject.DimText = DimText;
            viewD.DimensionObjects.Add(dimensionObject);



            //是否显示外形尺寸
            bool isPartViewShow = DrawingConfig.IsPartViewShowsExternalDimensions;
            // Each extreme point is dimensioned only when external dimensions are enabled and its
            // coordinate differs from the center's once both are rounded to 2 decimals, so a part
            // whose origin lies on an edge gets no second label with the same value. X dimensions
            // for the left-top and right-top points always go above the view, and Y dimensions for
            // the left-top and left-bottom points always to its left.
            if (isPartViewShow && Math.Round(sheetdata.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetdata.PartLeftTopPoint.WcsPoint[0], 2))
            {
                dimensionObject = new DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = DimensionTypeEnum.Horizontal;

                dimensionObject.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                dimensionObject.DimensionPosition = DimensionPositionEnum.Top;

                // Maps the point's X into the view: its offset from the box midpoint, times the
                // view scale, added to the view center. Example: box X 0..100, point X 80, scale
                // 0.5 and center X 150 give 150 + 30 × 0.5 = 165.
                textX = viewD.ViewCenterPoint[0] + (dimensionObject.Object1.X - ((partBox.WcsMaxX - (partBox.WcsMinX)) / 2.0 + (partBox.WcsMinX))) * viewD.Scale;

                // The text sits above the scaled top edge by coordinateDimensionTextPos.
                textY = viewD.ViewCenterPoint[1] + partBox.WcsWidth / 2.0 * viewD.Scale + coordinateDimensionTextPos;

                dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
                viewD.DimensionObjects.Add(dimensionObject);
            }

            if (isPartViewShow && Math.Round(sheetdata.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetdata.PartRightTopPoint.WcsPoint[0], 2))
            {
                dimensionObject = new DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = DimensionTypeEnum.Horizontal;

                dimensionObject.Object1 = viewD.ParentSheetData.PartRightTopPoint;
                dimensionObject.DimensionPosition = DimensionPositionEnum.Top;

                textX = viewD.ViewCenterPoint[0] + (dimensionObject.Object1.X - ((partBox.WcsMaxX - (partBox.WcsMinX)) / 2.0 + (partBox.WcsMinX))) * viewD.Scale;
                textY = viewD.ViewCenterPoint[1] + partBox.WcsWidth / 2.0 * viewD.Scale + coordinateDimensionTextPos;

                dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
                viewD.DimensionObjects.Add(dimensionObject);
            }

            if (isPartViewShow && Math.Round(sheetdata.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetdata.PartLeftTopPoint.WcsPoint[1], 2))
            {
                dimensionObject = new DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = DimensionTypeEnum.Vertical;

                dimensionObject.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                dimensionObject.DimensionPosition = DimensionPositionEnum.Left;

                // The text sits left of the scaled left edge by the same gap, and Y is mapped the
                // same way X is above.
                textX = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - coordinateDimensionTextPos;
                textY = viewD.ViewCenterPoint[1] + (dimensionObject.Object1.Y - ((partBox.WcsMaxY - (partBox.WcsMinY)) / 2.0 + (partBox.WcsMinY))) * viewD.Scale;

                dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
                viewD.DimensionObjects.Add(dimensionObject);
            }

            if (isPartViewShow && Math.Round(sheetdata.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetdata.PartLeftBottomPoint.WcsPoint[1], 2))
            {
                dimensionObject = new DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = DimensionTypeEnum.Vertical;

                dimensionObject.Object1 = viewD.ParentSheetData.PartLeftBottomPoint;
                dimensionObject.DimensionPosition = DimensionPositionEnum.Left;

                textX = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - coordinateDimensionTextPos;
                textY = viewD.ViewCenterPoint[1] + (dimensionObject.Object1.Y - ((partBox.WcsMaxY - (partBox.WcsMinY)) / 2.0 + (partBox.WcsMinY))) * viewD.Scale;

                dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
                viewD.DimensionObjects.Add(dimensionObject);
            }
            //顶视图中所有编号的标注线指示
            if (LineArrowStyleConfig != null)
            {
                // The style check guards this loop because CalcPointNotes reads the style's color,
                // bubble size and font size. Each call also records a label position in YXD or
                // XYD.
                foreach (var centerPoint in asmSheetData.EDMElectrodeCenterPoints)
                {
                    viewD.LeaderNoteObjects.Add(CalcPointNotes(viewD, centerPoint));
                }
            }
            #endregion

        }

        /// <summary>
        /// 获取坐标标注位置对象
        /// </summary>
        /// <param name="viewData"></param>
        /// <param name="Dimension"></param>
        /// <param name="dimTextSpace"></param>
        /// <returns></returns>
        private Point3d GetCoordinateDimensionPosition(ViewData viewData, DimensionObject Dimension, double dimTextSpace)
        {

            // Maps Object1 into view coordinates around ViewCenterPoint and places the text
            // outside the scaled outline on the side nearer the point. As a side effect it writes
            // that side into Dimension.DimensionPosition.
            DetailedBox partBox = asmSheetData.PartsViewBox;

            double textX = 0.0, textY = 0.0;
            if (Dimension.DimensionType == DimensionTypeEnum.Horizontal)
            {
                textX = viewData.ViewCenterPoint[0] + (Dimension.Object1.X - ((partBox.WcsMaxX - partBox.WcsMinX) / 2.0 + (partBox.WcsMinX))) * viewData.Scale;
                // Points strictly above the box mid Y go to the top, and a point exactly on the
                // mid line goes to the bottom. Example: box Y 0..60, WcsWidth 60, point Y 50,
                // scale 0.5, gap 10 and center Y 100 give a top position at 100 + 15 + 10 = 125.
                if (((partBox.WcsMaxY - partBox.WcsMinY) / 2.0 + (partBox.WcsMinY)) < Dimension.Object1.Y)
                {
                    textY = viewData.ViewCenterPoint[1] + partBox.WcsWidth / 2.0 * viewData.Scale + dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Top;
                }
                else
                {
                    textY = viewData.ViewCenterPoint[1] - partBox.WcsWidth / 2.0 * viewData.Scale - dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Bottom;
                }
            }
            else
            {
                textY = viewData.ViewCenterPoint[1] + (Dimension.Object1.Y - ((partBox.WcsMaxY - partBox.WcsMinY) / 2.0 + partBox.WcsMinY)) * viewData.Scale;
                // The same rule holds for vertical dimensions: a point strictly right of mid X
                // goes to the right edge, otherwise to the left.
                if (((partBox.WcsMaxX - partBox.WcsMinX) / 2.0 + partBox.WcsMinX) < Dimension.Object1.X)
                {
                    textX = viewData.ViewCenterPoint[0] + partBox.WcsLength / 2.0 * viewData.Scale + dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Right;
                }
                else
                {
                    textX = viewData.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewData.Scale - dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Left;
                }
            }
            return new Point3d(textX, textY, 0.0);
        }

        /// <summary>
        /// 初始化工件主视图坐标系
        /// </summary>
        /// <param name="viewD"></param>
        public void InitPartFrontViewCoordinate(ViewData viewD)
        {
            // Adds Z ordinate dimensions to the front view. There is always one at the part
            // center's Z with the zero text, plus the max and min Z points when enabled and
            // different at 2 decimals. All are placed one reference tag width left of the scaled
            // left edge.
            DetailedBox partBox = asmSheetData.PartsViewBox;
            SheetData sheetdata = viewD.ParentSheetData;

            DimensionObject dimensionObject;
            double textX = 0.0, textY = 0.0;

            dimensionObject = new DimensionObject();
            dimensionObject.IsCoordinate = true;
            dimensionObject.DimensionType = DimensionTypeEnum.Vertical;
            dimensionObject.Object1 = sheetdata.PartCenterDimPoint;
            dimensionObject.DimText = DrawingConfig.PartViewZeroAdditionalText;

            textX = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
            // (height/2 − (maxZ − z)) equals z minus the box mid Z, so this maps Z into the view
            // the way X and Y are mapped elsewhere. Example: with Z from −20 to 0 and z = −20, (10
            // − 20) × scale puts the text level with the bottom edge.
            textY = viewD.ViewCenterPoint[1] + ((partBox.WcsMaxZ - (partBox.WcsMinZ)) / 2.0 - (partBox.WcsMaxZ - dimensionObject.Object1.WcsPoint[2])) * viewD.Scale;
            dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
            viewD.DimensionObjects.Add(dimensionObject);

            //是否显示外形尺寸
            bool isPartViewShow = DrawingConfig.IsPartViewShowsExternalDimensions;
            if (isPartViewShow && Math.Round(sheetdata.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetdata.PartCenterMaxZPoint.WcsPoint[2], 2))
            {
                dimensionObject = new DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = sheetdata.PartCenterMaxZPoint;
                textX = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                textY = viewD.ViewCenterPoint[1] + ((partBox.WcsMaxZ - (partBox.WcsMinZ)) / 2.0 - (partBox.WcsMaxZ - dimensionObject.Object1.WcsPoint[2])) * viewD.Scale;
                dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
                viewD.DimensionObjects.Add(dimensionObject);
            }

            if (isPartViewShow && Math.Round(sheetdata.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetdata.PartCenterMinZPoint.WcsPoint[2], 2))
            {
                dimensionObject = new DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = sheetdata.PartCenterMinZPoint;
                textX = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                textY = viewD.ViewCenterPoint[1] + ((partBox.WcsMaxZ - (partBox.WcsMinZ)) / 2.0 - (partBox.WcsMaxZ - dimensionObject.Object1.WcsPoint[2])) * viewD.Scale;
                dimensionObject.DimensionLocation = new Point3d(textX, textY, 0);
                viewD.DimensionObjects.Add(dimensionObject);
            }

            #region 角度标注
            // Acts only on front views that have a selected face; see
            // InitPartFrontViewAngleDimensions.
            InitPartFrontViewAngleDimensions(viewD);
            #endregion


        }

        /// <summary>
        /// 主视图角度标注
        /// </summary>
        /// <param name="viewD"></param>
        private void InitPartFrontViewAngleDimensions(ViewData viewD)
        {
            // Nothing is added unless this is the part front view and the workpiece has a face
            // chosen for angle dimensioning.
            if (viewD.ElectrodeViewType != ValvaNia.Entity.ViewTypeEnum.PartFrontView || viewD.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData == null)
                return;

            //选中的角度标出的面
            FaceData angleFaceData = viewD.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData;

            DetailedBox partBox = asmSheetData.PartsViewBox;

            // Rounding to 7 decimals turns tiny numeric noise in the face direction into zero
            // before the sign tests.
            double dirX = Math.Round(angleFaceData.WcsDirection[0], 7);
            double dirY = Math.Round(angleFaceData.WcsDirection[1], 7);
            double dirZ = Math.Round(angleFaceData.WcsDirection[2], 7);

            double nx;
            // The text is placed 10 units below the view center and 4 units outside the scaled
            // left or right edge.
            double ny = viewD.ViewCenterPoint[1] - 10;

            // The side follows the face normal. Pointing down (Z < 0), the text goes left when X <
            // 0 and right otherwise; pointing up or level, it goes left when X > 0 and right
            // otherwise. Example: direction (0.5, 0, −0.87) places it right of the view.
            if (dirZ < 0)
            {
                if (dirX < 0)
                {
                    nx = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - 4;
                }
                else
                {
                    nx = viewD.ViewCenterPoint[0] + partBox.WcsLength / 2.0 * viewD.Scale + 4;
                }
            }
            else
            {
                if (dirX > 0)
                {
                    nx = viewD.ViewCenterPoint[0] - partBox.WcsLength / 2.0 * viewD.Scale - 4;
                }
                else
                {
                    nx = viewD.ViewCenterPoint[0] + partBox.WcsLength / 2.0 * viewD.Scale + 4;
                }
            }

            //放电明细表中，用颜色专用标注配置
            viewD.ParentSheetData.PartAngleDimensionLocation = new Point3d(nx, ny, 0);

            // The angle dimension carries only its location and a vertical type, and it is stored
            // on the view rather than added to DimensionObjects.
            DimensionObject angleDimension = new DimensionObject();
            angleDimension.DimensionLocation = new Point3d(nx, ny, 0);

            angleDimension.DimensionType = DimensionTypeEnum.Vertical;
            viewD.AngleDimensionObject = angleDimension;

        }

        /// <summary>
        /// 计算点指导线对象
        /// </summary>
        /// <param name="viewD"></param>
        /// <param name="cr"></param>
        /// <returns></returns>
        private LeaderNoteObject CalcPointNotes(ViewData viewD,
            EDMListSheetData.EDMElectrodeCenterPoint cr)
        {
            // Builds one leader note for an electrode, labeled with its sort ID, with an arrow at
            // its center point or at every center point. The text point around the top view is
            // chosen by the electrode's EDMListDirection.
            DetailedBox partBox = asmSheetData.PartsViewBox;
            // Arrows use AbsPoint, whereas the dimension methods work in WCS coordinates.
            Point3d pos = new Point3d(cr.CenPoint.AbsPoint[0], cr.CenPoint.AbsPoint[1], cr.CenPoint.AbsPoint[2]);

            LeaderNoteObject leadObj = new LeaderNoteObject();
            leadObj.LineArrowStyle = LineArrowStyleConfig;
            leadObj.Id = cr.ElectrodeSortID;
            leadObj.LabelText = cr.ElectrodeSortID;

            // With several centers and the multi-position option on, one label gets an arrow per
            // center, keyed by point; otherwise only CenPoint gets the arrow. The 'as' casts leave
            // the display object null when the tag's object is not displayable.
            if (cr.CenPoints.Count > 1 && DrawingConfig.IsShowMultiPositionLeads)
            {
                //多放电孔支持
                leadObj.ArrowsPoints = new Dictionary<Point3d, DisplayableObject>();
                foreach (var cenPoint in cr.CenPoints)
                {
                    pos = new Point3d(cenPoint.AbsPoint[0], cenPoint.AbsPoint[1], cenPoint.AbsPoint[2]);
                    DisplayableObject dis = NXObjectManager.Get(cenPoint.PointTag) as DisplayableObject;
                    leadObj.ArrowsPoints.Add(pos, dis);
                }
            }
            else
            {
                leadObj.ClassObject = NXObjectManager.Get(cr.CenPoint.PointTag) as DisplayableObject;
                leadObj.ArrowsPoint = pos;
            }

            //指引线颜色
            leadObj.ColorId = LineArrowStyleConfig.LineColorId;
            var numRange = LineArrowStyleConfig.BubbleSize;

            // Example: BubbleSize 8 and FontSize 3.5 give offCenter 6 and offCenterText 6. With
            // WcsLength 400, WcsWidth 200 and scale 0.5, globalOffsetCenter = 106 and
            // globalOffsetCenterText = 56.
            var offCenter = numRange / 2d + 2;//文字框的偏心量

            var offCenterText = LineArrowStyleConfig.FontSize + 2.5;  //文字的偏心量

            //评估中心X，文字中心X
            var globalOffsetCenter = partBox.WcsLength / 2 * viewD.Scale + offCenter;
            //评估中心Y，文字中心Y
            var globalOffsetCenterText = partBox.WcsWidth / 2 * viewD.Scale + offCenterText;

            double px, py;

            //尽量靠内清理标注
            switch (cr.EDMListDirection)
            {
                // Front and back labels start just below or above the outline near the center line
                // and are spread along X by GetX. Left and right labels start just outside the
                // side edges and are spread along Y by GetY. The 0.01 to 0.04 additions make each
                // direction's starting offset a distinct dictionary key, so each direction keeps
                // its own list of used positions. The Offset passed in steps an overflow row or
                // column toward the part.
                case EDMListDirectionEnum.FrontLeft:
                    px = -offCenter;
                    py = -globalOffsetCenterText - 0.01;
                    // The number of labels in this direction decides whether GetX may alternate
                    // into a second row.
                    px = GetX(px, ref py, offCenterText, asmSheetData.Y_EDMFrontLefts.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.FrontRight:
                    px = offCenter;
                    py = -globalOffsetCenterText - 0.02;
                    px = GetX(px, ref py, offCenterText, asmSheetData.Y_EDMFrontRights.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Right;
                    break;
                case EDMListDirectionEnum.BackLeft:
                    px = -offCenter;
                    py = globalOffsetCenterText + 0.03;
                    px = GetX(px, ref py, -offCenterText, asmSheetData.Y_EDMBackLefts.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.BackRight:
                    px = offCenter;
                    py = globalOffsetCenterText + 0.04;
                    px = GetX(px, ref py, -offCenterText, asmSheetData.Y_EDMBackRights.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Right;
                    break;
                case EDMListDirectionEnum.LeftFront:
                    px = -globalOffsetCenter - 0.01;
                    py = -offCenterText;
                    py = GetY(ref px, py, numRange, asmSheetData.X_EDMLeftFronts.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.LeftBack:
                    px = -globalOffsetCenter - 0.02;
                    py = offCenterText;
                    py = GetY(ref px, py, numRange, asmSheetData.X_EDMLeftBacks.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.RightFront:
                    px = globalOffsetCenter + 0.03;
                    py = -offCenterText;
                    py = GetY(ref px, py, -numRange, asmSheetData.X_EDMRightFronts.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Right;
                    break;
                case EDMListDirectionEnum.RightBack:
                    px = globalOffsetCenter + 0.04;
                    py = offCenterText;
                    py = GetY(ref px, py, -numRange, asmSheetData.X_EDMRightBacks.Count);
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Right;
                    break;
                // Unknown directions put the text at the view center.
                default:
                    px = 0;
                    py = 0;
                    leadObj.LocationType = LeaderNoteObject.LeaderSide.Right;
                    break;
            }

            // px and py are offsets; adding the view center turns them into sheet coordinates.
            leadObj.TextPoint = new Point3d(viewD.ViewCenterPoint[0] + px, viewD.ViewCenterPoint[1] + py, 0);
            return leadObj;
        }

        /// <summary>
        /// Returns a free X offset for a label in row y. It pushes the start value away from each
        /// position already recorded in that row by one bubble size, moves to the next row (y plus
        /// Offset, written back through ref) when enough labels exist, and records the result.
        /// </summary>
        private double GetX(double x, ref double y, double Offset, int labelCount)
        {
            var xt = x;
            var range = LineArrowStyleConfig.BubbleSize;
            // MaxPoint is how many bubbles fit across half the top view, less one. Example: width
            // 100 and bubble 8 give 6 − 1 = 5, so with more than 5 labels in a direction rows are
            // alternated.
            var MaxPoint = (int)(PartTopView.Width / 2 / range) - 1;
            var offsetY = 0;

            if (labelCount > MaxPoint)
                offsetY = 2;
            if (!YXD.ContainsKey(y))
                YXD.Add(y, new List<double>());
            var coordata = YXD[y];
            // This is a single pass in insertion order. A position within one bubble size of a
            // recorded one is moved away from it: right if it lies to the right or coincides on
            // the positive side, left otherwise. Example: recorded −6, new x −6, bubble 8 gives
            // difference 0 with x negative, so it becomes −14.
            foreach (var d in coordata)
            {
                if (Math.Abs(xt - d) < range)
                {
                    if ((xt - d) > 0 || ((xt - d) == 0 && x > 0))
                        xt += range;
                    else if ((xt - d) <= 0)
                        xt -= range;
                }
            }
            // When alternation is on and this row already holds an even, non-zero count, the label
            // moves to the next row. The recursive call passes count 0, so it places the label
            // there without moving further. Its result is then also recorded in the first row, so
            // that row's count keeps rising.
            if (offsetY > 0 && coordata.Count > 0 && coordata.Count % offsetY == 0)
            {
                y += Offset;
                xt = GetX(x, ref y, Offset, 0);
            }
            if (!coordata.Contains(xt))
                coordata.Add(xt);
            return xt;
        }

        /// <summary>
        /// Mirror of GetX for left and right labels. Spacing is the font size plus 3, capacity
        /// comes from half the top view height, and overflow moves x by Offset into the next
        /// column, recorded in XYD.
        /// </summary>
        private double GetY(ref double x, double y, double Offset, int labelCount)
        {
            var yt = y;
            var range = LineArrowStyleConfig.FontSize + 3;
            var MaxPoint = (int)(PartTopView.Height / 2 / range) - 1;
            var offsetX = 0;

            if (labelCount > MaxPoint)
                offsetX = 2;

            if (!XYD.ContainsKey(x))
                XYD.Add(x, new List<double>());

            var coordata = XYD[x];

            foreach (var d in coordata)
            {
                if (Math.Abs(yt - d) < range)
                {
                    if ((yt - d) > 0 || ((yt - d) == 0 && y > 0))
                        yt += range;
                    else if ((yt - d) <= 0)
                        yt -= range;
                }
            }
            if (offsetX > 0 && coordata.Count > 0 && coordata.Count % offsetX == 0)
            {
                x += Offset;
                yt = GetY(ref x, y, Offset, 0);
            }
            if (!coordata.Contains(yt))
                coordata.Add(yt);
            return yt;
        }
    }
}
