/*
 * Lays out the part views of an EDM electrode list sheet and builds the annotations that go on
 * them. At construction it derives one scale from the part box, so that width plus height fits the
 * top-view area's height and length fits its width. It then splits that area between the top and
 * front views, swapping their vertical order by projection angle. The Init...Coordinate methods
 * then fill a ViewData with coordinate dimensions measured from the part centre point, an angle
 * dimension location for the front view, and one leader note per electrode centre point. Leader
 * text positions are spread out through two dictionaries of used positions held on the instance,
 * so each placement depends on every earlier placement made by the same instance.
 */
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ValvaNia.ElectrodeDrawing
{
    public class EDMPartAreaLayout
    {
        /// <summary>
        /// True when the box length is at least its width plus height, false otherwise; only
        /// CalcPartViewScale writes it.
        /// </summary>
        private bool isPartWidthAndLengthChange;

        public ElectrodeDrawingConfig DrawingConfig { get; set; }

        /// <summary>
        /// Sheet data that supplies the part boxes, the electrode centre points and the
        /// per-direction electrode lists whose counts control leader wrapping.
        /// </summary>
        private EDMListSheetData asmSheet { get; set; }

        /// <summary>
        /// When null, InitPartTopViewCoordinate adds no leader notes; DrawingLeaderNote,
        /// CalcPositionX and CalcPositionY all read it.
        /// </summary>
        public LineArrowStyleClass LineArrowStyleConfig { get; set; }

        /// <summary>
        /// Drawing units per model unit for the top and front views, fixed once in the constructor.
        /// </summary>
        private float partViewScale;

        /// <summary>
        /// Besides placing the top view, its width and height set how many bubbles fit in a leader
        /// row or column before CalcPositionX and CalcPositionY start wrapping.
        /// </summary>
        private RectangleF viewPartPartTopView;

        private RectangleF viewPartFrontView;

        /// <summary>
        /// The two dictionaries are created here and only ever added to below, so every leader
        /// placed through this instance sees the positions taken by the earlier ones.
        /// </summary>
        public EDMPartAreaLayout(EDMListSheetData asmSheet, ElectrodeDrawingConfig drawingConfig)
        {
            this.asmSheet = asmSheet;
            DrawingConfig = drawingConfig;
            // Starts from the config default, but the public setter can replace or clear it before
            // leaders are built.
            LineArrowStyleConfig = drawingConfig.DefaultLineArrowStyleClass;
            symmetrySet = new Dictionary<double, List<double>>();
            verticalSet = new Dictionary<double, List<double>>();
            InitPartViewAreaLayout();
        }

        private void InitPartViewAreaLayout()
        {
            // The scale has to be computed first because every size below is multiplied by it.
            CalcPartViewScale();
            DetailedBox assSheetPartViewBox = asmSheet.PartsViewBox;
            RectangleF topArea = DrawingConfig.AssPartTopViewArea;

            // Size3D is built as (length, width, height): length becomes the on-sheet width of
            // both views, width the top view's height and height the front view's height.
            Size3D partTopViewSize = new Size3D(
                (float)assSheetPartViewBox.WcsLength * partViewScale,
                (float)assSheetPartViewBox.WcsWidth * partViewScale,
                (float)assSheetPartViewBox.WcsHeight * partViewScale);

            // Splits the area height in proportion to the scaled part width and height. Example:
            // scaled width 60, height 40, interval 10 and area height 150 give a top band of
            // 150*60/110 ≈ 81.8; the front band leaves out the interval, so it is 150*40/100 = 60.
            float topViewHeight = (float)(topArea.Height * (partTopViewSize.Width / (partTopViewSize.Width + partTopViewSize.Height + DrawingConfig.AssTopAndFontViewInterval)));
            float frontViewHeight = (float)(topArea.Height * (partTopViewSize.Height / (partTopViewSize.Width + partTopViewSize.Height)));
            SizeF coordinateSize = DrawingConfig.CoordinaterDimensionSize;

            // First-angle projection centres the top view in the band that starts at the area's Y
            // and the front view in the band that ends at its far edge; both are shifted by the
            // coordinate dimension width and one reference tag width.
            if (DrawingConfig.ProjectionAngle == SheetProjectionAngle.First)
            {
                viewPartPartTopView = new RectangleF(
                    topArea.X + coordinateSize.Width + (float)DrawingConfig.ReferenceAngleTagsWidth,
                    topArea.Y + coordinateSize.Width + topViewHeight / 2f - partTopViewSize.Width / 2f,
                    partTopViewSize.Length,
                    partTopViewSize.Width);

                viewPartFrontView = new RectangleF(
                    topArea.X + coordinateSize.Width + (float)DrawingConfig.ReferenceAngleTagsWidth,
                    topArea.Y + coordinateSize.Width + topArea.Height - frontViewHeight / 2f - partTopViewSize.Height / 2f,
                    partTopViewSize.Length,
                    partTopViewSize.Height);
            }
            else
            {
                //第三角法和在前两者上上下颠倒
                viewPartPartTopView = new RectangleF(
                    topArea.X + coordinateSize.Width + (float)DrawingConfig.ReferenceAngleTagsWidth,
                    topArea.Y + coordinateSize.Height + topArea.Height - topViewHeight / 2f - partTopViewSize.Width / 2f,
                    partTopViewSize.Length,
                    partTopViewSize.Width);

                // In this branch the front view gets no coordinate-size offset in Y, while the top
                // view is offset by the coordinate height rather than its width.
                viewPartFrontView = new RectangleF(
                    topArea.X + coordinateSize.Width + (float)DrawingConfig.ReferenceAngleTagsWidth,
                    topArea.Y + frontViewHeight / 2f - partTopViewSize.Height / 2f,
                    partTopViewSize.Length,
                    partTopViewSize.Height);
            }
        }

        /// <summary>
        /// Computes partViewScale and the length flag from the part box and the configured top-view
        /// area.
        /// </summary>
        private void CalcPartViewScale()
        {
            DetailedBox assBox = asmSheet.PartsViewBox;
            //****** 根据长宽高判断放在主视区是以长为准还是宽高为准 ******
            double assPartWidthAndHeight = assBox.WcsWidth + assBox.WcsHeight;
            // The top and front views stack vertically, so width plus height has to fit the area
            // height while the length alone has to fit the area width.
            double assPartLength = assBox.WcsLength;

            if (assPartWidthAndHeight > assPartLength)
            {
                isPartWidthAndLengthChange = false;
            }
            else
            {
                isPartWidthAndLengthChange = true;
            }

            // Each ratio divides the space left after the coordinate dimension width and two tag
            // widths by the extent that must fit there. Example: area 200 by 150, coordinate width
            // 10, tag width 5 (margin 20), box 100 long, 30 wide, 20 high: height ratio
            // (150-20)/50 = 2.6, width ratio (200-20)/100 = 1.8, so the scale is 1.8.
            double topViewHeightScale = (DrawingConfig.AssPartTopViewArea.Height - (DrawingConfig.CoordinaterDimensionSize.Width + DrawingConfig.ReferenceAngleTagsWidth * 2)) / assPartWidthAndHeight;
            double topViewWidthScale = (DrawingConfig.AssPartTopViewArea.Width - (DrawingConfig.CoordinaterDimensionSize.Width + DrawingConfig.ReferenceAngleTagsWidth * 2)) / assPartLength;
            partViewScale = (float)Math.Min(topViewHeightScale, topViewWidthScale); // 取最小比例值，以使对象放入主视区
        }

        //获取零件视图比例
        public double GetPartViewScale()
        {
            // Returns the float scale widened to double.
            return partViewScale;
        }

        /// <summary>
        /// Both view rectangles are computed once in the constructor, so later changes to
        /// DrawingConfig do not move them.
        /// </summary>
        public RectangleF GetPartPartTopView()
        {
            return viewPartPartTopView;
        }

        public RectangleF GetPartFrontView()
        {
            return viewPartFrontView;
        }

        /// <summary>
        /// Fits the isometric box into the isometric area using only its WCS length and width; the
        /// box height plays no part. Example: area 80 by 60, box 200 long and 100 wide: 60/100 =
        /// 0.6 and 80/200 = 0.4, so 0.4 is returned.
        /// </summary>
        public double CalcIsoViewScale()
        {
            DetailedBox assBox = asmSheet.PartIsometricViewBox;//等高轴测试图Box

            double widthScale = assBox.WcsWidth;
            double lengthScale = assBox.WcsLength;

            double stpHeightScale = DrawingConfig.AssPartIsometricView.Height / widthScale;
            double stpWidthScale = DrawingConfig.AssPartIsometricView.Width / lengthScale;
            return Math.Min(stpHeightScale, stpWidthScale);
        }


        //原点为中心点
        public double[] CalcIsoViewRectangle()
        {
            // Returns only the area centre as {x, y}; an area at (10, 20) sized 80 by 60 gives
            // {50, 50}.
            RectangleF rect = DrawingConfig.AssPartIsometricView;
            return new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2 };
        }

        #region//****** 俯视图、正视图、轴测图坐标系 ******
        /// <summary>
        /// Adds the zero dimensions, the optional outer-edge dimensions and the electrode leader
        /// notes to a top view; the view's scale and centre must already be set.
        /// </summary>
        public void InitPartTopViewCoordinate(ViewData viewD)
        {
            SheetData sheetData = viewD.ParentSheetData;
            DetailedBox stpbox = asmSheet.PartsViewBox;

            double assT = DrawingConfig.ReferenceAngleTagsWidth * 2;//坐标系尺寸值距原点的距离

            DimensionObject tempDimObj;
            //零件坐标系Z轴方向无坐标值
            double locX = 0;
            double locY = 0;

            //长度位置坐标系
            string zeroText = this.DrawingConfig.PartViewZeroAdditionalText;
            // Two origin dimensions, one horizontal and one vertical, both on the part centre
            // point and both showing the configured zero text.
            tempDimObj = new DimensionObject();
            tempDimObj.IsCoordinate = true;
            tempDimObj.IsOrigin = true;
            tempDimObj.DimensionType = DimensionTypeEnum.Horizontal;
            tempDimObj.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            // CalcOriginDimensionLocation also sets DimensionPosition on the object, so it must
            // run after DimensionType and Object1 are assigned.
            tempDimObj.DimensionLocation = CalcOriginDimensionLocation(viewD, tempDimObj, assT);
            tempDimObj.DimText = zeroText;
            viewD.DimensionObjects.Add(tempDimObj);

            tempDimObj = new DimensionObject();
            tempDimObj.IsCoordinate = true;
            tempDimObj.IsOrigin = true;
            tempDimObj.DimensionType = DimensionTypeEnum.Vertical;
            tempDimObj.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            tempDimObj.DimensionLocation = CalcOriginDimensionLocation(viewD, tempDimObj, assT);
            tempDimObj.DimText = zeroText;
            viewD.DimensionObjects.Add(tempDimObj);

            bool showExternalDimension = DrawingConfig.IsPartViewShowsExternalDimensions;
            if (showExternalDimension)
            {
                // Each outer-edge dimension is added only when its coordinate differs from the
                // centre's after rounding to two decimals, so a centre lying on an edge does not
                // get a second dimension on top of the zero one.
                if (Math.Round(sheetData.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetData.PartLeftTopPoint.WcsPoint[0], 2))
                {
                    tempDimObj = new DimensionObject();
                    tempDimObj.IsCoordinate = true;
                    tempDimObj.DimensionType = DimensionTypeEnum.Horizontal;
                    tempDimObj.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                    tempDimObj.DimensionPosition = DimensionPositionEnum.Top;
                    // Model X maps to view X as view centre plus (point X minus box centre X)
                    // times scale; Y sits half the scaled box width plus assT above the view
                    // centre. Example: box X 0 to 100, point X 0, scale 0.5, view centre X 200
                    // gives 200 + (0 - 50) * 0.5 = 175.
                    locX = viewD.ViewCenterPoint[0] + (tempDimObj.Object1.X - ((stpbox.WcsMaxX - stpbox.WcsMinX) / 2 + stpbox.WcsMinX)) * viewD.Scale;
                    locY = viewD.ViewCenterPoint[1] + stpbox.WcsWidth / 2 * viewD.Scale + assT;
                    tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
                    viewD.DimensionObjects.Add(tempDimObj);
                }

                if (Math.Round(sheetData.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetData.PartRightTopPoint.WcsPoint[0], 2))
                {
                    tempDimObj = new DimensionObject();
                    tempDimObj.IsCoordinate = true;
                    tempDimObj.DimensionType = DimensionTypeEnum.Horizontal;
                    tempDimObj.Object1 = viewD.ParentSheetData.PartRightTopPoint;
                    tempDimObj.DimensionPosition = DimensionPositionEnum.Top;
                    locX = viewD.ViewCenterPoint[0] + (tempDimObj.Object1.X - ((stpbox.WcsMaxX - stpbox.WcsMinX) / 2 + stpbox.WcsMinX)) * viewD.Scale;
                    locY = viewD.ViewCenterPoint[1] + stpbox.WcsWidth / 2 * viewD.Scale + assT;
                    tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
                    viewD.DimensionObjects.Add(tempDimObj);
                }

                if (Math.Round(sheetData.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetData.PartLeftTopPoint.WcsPoint[1], 2))
                {
                    tempDimObj = new DimensionObject();
                    tempDimObj.IsCoordinate = true;
                    tempDimObj.DimensionType = DimensionTypeEnum.Vertical;
                    tempDimObj.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                    tempDimObj.DimensionPosition = DimensionPositionEnum.Left;
                    // Vertical outer dimensions sit to the left, half the scaled box length plus
                    // assT from the view centre, at the point's mapped Y.
                    locX = viewD.ViewCenterPoint[0] - stpbox.WcsLength / 2 * viewD.Scale - assT;
                    locY = viewD.ViewCenterPoint[1] + (tempDimObj.Object1.Y - ((stpbox.WcsMaxY - stpbox.WcsMinY) / 2 + stpbox.WcsMinY)) * viewD.Scale;
                    tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
                    viewD.DimensionObjects.Add(tempDimObj);
                }

                // The second vertical dimension uses the bottom-left point's Y, the first the
                // top-left point's Y.
                if (Math.Round(sheetData.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetData.PartLeftBottomPoint.WcsPoint[1], 2))
                {
                    tempDimObj = new DimensionObject();
                    tempDimObj.IsCoordinate = true;
                    tempDimObj.DimensionType = DimensionTypeEnum.Vertical;
                    tempDimObj.Object1 = viewD.ParentSheetData.PartLeftBottomPoint;
                    tempDimObj.DimensionPosition = DimensionPositionEnum.Left;
                    locX = viewD.ViewCenterPoint[0] - stpbox.WcsLength / 2 * viewD.Scale - assT;
                    locY = viewD.ViewCenterPoint[1] + (tempDimObj.Object1.Y - ((stpbox.WcsMaxY - stpbox.WcsMinY) / 2 + stpbox.WcsMinY)) * viewD.Scale;
                    tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
                    viewD.DimensionObjects.Add(tempDimObj);
                }
            }

            // Stops before the leader loop because DrawingLeaderNote dereferences the style
            // without checking.
            if (LineArrowStyleConfig is null)
            {
                return;
            }

            // One leader per electrode centre entry; the order of this list decides which leaders
            // claim text positions first.
            foreach (EDMListSheetData.EDMElectrodeCenterPoint info in asmSheet.EDMElectrodeCenterPoints)
            {
                viewD.LeaderNoteObjects.Add(DrawingLeaderNote(viewD, info));
            }
        }

        /// <summary>
        /// Places an origin dimension outside the scaled part box on the side its point lies
        /// toward, offset by the given distance, and records that side.
        /// </summary>
        private Point3d CalcOriginDimensionLocation(ViewData viewData, DimensionObject dimensionObject, double offset)
        {
            DetailedBox stpbox = asmSheet.PartsViewBox;//实体尺寸包围框
            double locX = 0; //返回需要的坐标
            double locY = 0;
            if (dimensionObject.DimensionType == DimensionTypeEnum.Horizontal)
            {
                locX = viewData.ViewCenterPoint[0] + (dimensionObject.Object1.X - ((stpbox.WcsMaxX - stpbox.WcsMinX) / 2 + stpbox.WcsMinX)) * viewData.Scale;
                // The test is strict, so a point exactly at the box centre Y goes to the bottom
                // and, in the vertical branch, one exactly at centre X goes to the left.
                if ((stpbox.WcsMaxY - stpbox.WcsMinY) / 2 + stpbox.WcsMinY < dimensionObject.Object1.Y)
                {
                    locY = viewData.ViewCenterPoint[1] + stpbox.WcsWidth / 2 * viewData.Scale + offset;
                    dimensionObject.DimensionPosition = DimensionPositionEnum.Top;
                }
                else
                {
                    locY = viewData.ViewCenterPoint[1] - stpbox.WcsWidth / 2 * viewData.Scale - offset;
                    dimensionObject.DimensionPosition = DimensionPositionEnum.Bottom;
                }
            }
            else
            {
                // Same mapping as the horizontal case but for Y: view centre Y plus (point Y minus
                // box centre Y) times scale.
                locY = viewData.ViewCenterPoint[1] + (dimensionObject.Object1.Y - ((stpbox.WcsMaxY - stpbox.WcsMinY) / 2 + stpbox.WcsMinY)) * viewData.Scale;
                if ((stpbox.WcsMaxX - stpbox.WcsMinX) / 2 + stpbox.WcsMinX < dimensionObject.Object1.X)
                {
                    locX = viewData.ViewCenterPoint[0] + stpbox.WcsLength / 2 * viewData.Scale + offset;
                    dimensionObject.DimensionPosition = DimensionPositionEnum.Right;
                }
                else
                {
                    locX = viewData.ViewCenterPoint[0] - stpbox.WcsLength / 2 * viewData.Scale - offset;
                    dimensionObject.DimensionPosition = DimensionPositionEnum.Left;
                }
            }

            return new Point3d(locX, locY, 0);
        }

        /// <summary>
        /// Adds Z coordinate dimensions on the left of the front view plus the angle dimension
        /// location; unlike the top view, no DimensionPosition is set here.
        /// </summary>
        public void InitPartFrontViewCoordinate(ViewData viewD)
        {
            DetailedBox stpbox = asmSheet.PartsViewBox;
            SheetData sheetData = viewD.ParentSheetData;

            DimensionObject tempDimObj;
            double locX = 0;
            double locY = 0;

            tempDimObj = new DimensionObject();
            tempDimObj.IsCoordinate = true;
            tempDimObj.DimensionType = DimensionTypeEnum.Vertical;
            tempDimObj.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            tempDimObj.DimText = this.DrawingConfig.PartViewZeroAdditionalText;
            // The left offset is one reference tag width here, where the top view uses two.
            locX = viewD.ViewCenterPoint[0] - stpbox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
            // This reduces to view centre Y plus (Z minus box centre Z) times scale. Example: Z
            // from 0 to 40, point Z 40, scale 2 gives (20 - 0) * 2 = +40, the top edge.
            locY = viewD.ViewCenterPoint[1] + ((stpbox.WcsMaxZ - stpbox.WcsMinZ) / 2 - (stpbox.WcsMaxZ - tempDimObj.Object1.WcsPoint[2])) * viewD.Scale;
            tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
            viewD.DimensionObjects.Add(tempDimObj);

            bool showExternalDimension = DrawingConfig.IsPartViewShowsExternalDimensions;
            if (showExternalDimension)
            {
                // The max-Z and min-Z dimensions are skipped when they round to the centre's Z, as
                // in the top view.
                if (Math.Round(sheetData.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetData.PartCenterMaxZPoint.WcsPoint[2], 2))
                {
                    tempDimObj = new DimensionObject();
                    tempDimObj.IsCoordinate = true;
                    tempDimObj.DimensionType = DimensionTypeEnum.Vertical;
                    tempDimObj.Object1 = viewD.ParentSheetData.PartCenterMaxZPoint;
                    locX = viewD.ViewCenterPoint[0] - stpbox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                    locY = viewD.ViewCenterPoint[1] + ((stpbox.WcsMaxZ - stpbox.WcsMinZ) / 2 - (stpbox.WcsMaxZ - tempDimObj.Object1.WcsPoint[2])) * viewD.Scale;
                    tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
                    viewD.DimensionObjects.Add(tempDimObj);
                }

                if (Math.Round(sheetData.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetData.PartCenterMinZPoint.WcsPoint[2], 2))
                {
                    tempDimObj = new DimensionObject();
                    tempDimObj.IsCoordinate = true;
                    tempDimObj.DimensionType = DimensionTypeEnum.Vertical;
                    tempDimObj.Object1 = viewD.ParentSheetData.PartCenterMinZPoint;
                    locX = viewD.ViewCenterPoint[0] - stpbox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                    locY = viewD.ViewCenterPoint[1] + ((stpbox.WcsMaxZ - stpbox.WcsMinZ) / 2 - (stpbox.WcsMaxZ - tempDimObj.Object1.WcsPoint[2])) * viewD.Scale;
                    tempDimObj.DimensionLocation = new Point3d(locX, locY, 0);
                    viewD.DimensionObjects.Add(tempDimObj);
                }
            }

            //角度标注的坐标
            SpecifyAngleDimensionCoordinate(viewD);
        }

        /// <summary>
        /// Chooses a point beside the front view for the workpiece's angle dimension and stores it
        /// on both the sheet and the view.
        /// </summary>
        private void SpecifyAngleDimensionCoordinate(ViewData viewData)
        {
            // Any other view type returns here, so calling this for a top view changes nothing.
            if (viewData.ElectrodeViewType != ViewTypeEnum.PartFrontView)
            {
                return;
            }

            var angleDimensionsFaceData = viewData.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData;
            if (angleDimensionsFaceData is null)
            {
                return;
            }

            FaceData faceData = angleDimensionsFaceData;
            DetailedBox box = asmSheet.PartsViewBox;

            // Rounding to seven decimals makes tiny floating residues read as zero in the sign
            // tests below.
            double faceX = Math.Round(faceData.WcsDirection[0], 7);
            double faceY = Math.Round(faceData.WcsDirection[1], 7);
            double faceZ = Math.Round(faceData.WcsDirection[2], 7);

            double locX;
            // The label always sits 10 units below the view centre; only its side depends on the
            // face direction.
            double locY = viewData.ViewCenterPoint[1] - 10;
            // The side depends on the X and Z signs. Example: direction (0.7, 0, 0.7) has Z not
            // below zero and X above zero, so it goes left; (0, 0, -1) has Z below zero and X not
            // below zero, so it goes right.
            if (faceZ < 0)
            {
                if (faceX < 0)
                {
                    locX = viewData.ViewCenterPoint[0] - box.WcsLength / 2 * viewData.Scale - 4;
                }
                else
                {
                    locX = viewData.ViewCenterPoint[0] + box.WcsLength / 2 * viewData.Scale + 4;
                }
            }
            else
            {
                if (faceX > 0)
                {
                    locX = viewData.ViewCenterPoint[0] - box.WcsLength / 2 * viewData.Scale - 4;
                }
                else
                {
                    locX = viewData.ViewCenterPoint[0] + box.WcsLength / 2 * viewData.Scale + 4;
                }
            }

            // The same point is kept on the sheet and in a vertical DimensionObject on the view.
            viewData.ParentSheetData.PartAngleDimensionLocation = new Point3d(locX, locY, 0);

            DimensionObject dimensionObject = new DimensionObject();
            dimensionObject.DimensionLocation = new Point3d(locX, locY, 0);
            dimensionObject.DimensionType = DimensionTypeEnum.Vertical;
            viewData.AngleDimensionObject = dimensionObject;
        }
        #endregion

        /// <summary>
        /// Builds one leader note for an electrode, pointing at its centre point or points, with
        /// text placed outside the scaled part box on the side named by its list direction.
        /// </summary>
        private LeaderNoteObject DrawingLeaderNote(ViewData viewData, EDMListSheetData.EDMElectrodeCenterPoint info)
        {
            DetailedBox box = this.asmSheet.PartsViewBox;
            // Arrow points use the absolute coordinates of the centre point, not the WCS ones.
            Point3d pointA = new Point3d(info.CenPoint.AbsPoint[0], info.CenPoint.AbsPoint[1], info.CenPoint.AbsPoint[2]);

            var leaderNoteObject = new LeaderNoteObject();
            leaderNoteObject.LineArrowStyle = this.LineArrowStyleConfig;
            leaderNoteObject.Id = info.ElectrodeSortID;
            leaderNoteObject.LabelText = info.ElectrodeSortID;

            // With several positions and multi-position leads enabled, every position gets an
            // arrow; otherwise only the main centre point does.
            if (info.CenPoints.Count > 1 && DrawingConfig.IsShowMultiPositionLeads)
            {
                leaderNoteObject.ArrowsPoints = new Dictionary<Point3d, DisplayableObject>();
                foreach (var point in info.CenPoints)
                {
                    pointA = new Point3d(point.AbsPoint[0], point.AbsPoint[1], point.AbsPoint[2]);
                    // The cast gives null when the tag resolves to an object that is not
                    // displayable.
                    DisplayableObject classObject = NXObjectManager.Get(point.PointTag) as DisplayableObject;
                    // Dictionary.Add throws if two positions produce equal Point3d keys.
                    leaderNoteObject.ArrowsPoints.Add(pointA, classObject);
                }
            }
            else
            {
                leaderNoteObject.ClassObject = NXObjectManager.Get(info.CenPoint.PointTag) as DisplayableObject;
                leaderNoteObject.ArrowsPoint = pointA;
            }

            leaderNoteObject.ColorId = this.LineArrowStyleConfig.LineColorId;
            var textSpace = LineArrowStyleConfig.BubbleSize;
            // Half a bubble plus 2 clears the bubble from the box edge; font size plus 2.5 serves
            // as the height of one text row.
            var bubbleSpace = LineArrowStyleConfig.BubbleSize / 2 + 2;
            var lineHeight = LineArrowStyleConfig.FontSize + 2.5;

            // Distances from the view centre to just outside the scaled box, horizontally and
            // vertically.
            var scaleLength = box.WcsLength / 2 * viewData.Scale + bubbleSpace;
            var scaleWidth = box.WcsWidth / 2 * viewData.Scale + lineHeight;

            //****** 放置冒泡到引线文本 ******
            double locX, locY;
            var listDirType = info.EDMListDirection;
            switch (listDirType)
            {
                // Front entries start below the view centre (negative Y) and rear entries above
                // it. The small 0.01 to 0.04 offsets make each direction's starting key distinct,
                // so front-left and front-right keep separate lists in symmetrySet.
                case EDMListDirectionEnum.FrontLeft:
                    locX = -bubbleSpace + 0;
                    locY = -scaleWidth - 0.01 + 0;
                    // CalcPositionX may move locY to a new row through the ref parameter when the
                    // row wraps.
                    locX = CalcPositionX(locX, ref locY, lineHeight, asmSheet.Y_EDMFrontLefts.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.FrontRight:
                    locX = bubbleSpace + 0;
                    locY = -scaleWidth - 0.02 + 0;
                    locX = CalcPositionX(locX, ref locY, lineHeight, asmSheet.Y_EDMFrontRights.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case EDMListDirectionEnum.RearLeft:
                    locX = -bubbleSpace + 0;
                    locY = scaleWidth + 0.03;
                    // A negative step makes a wrapped rear row move back toward the view centre,
                    // as the positive step does for front rows.
                    locX = CalcPositionX(locX, ref locY, -lineHeight, asmSheet.Y_EDMBackLefts.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.RearRight:
                    locX = bubbleSpace + 0;
                    locY = scaleWidth + 0.04;
                    locX = CalcPositionX(locX, ref locY, -lineHeight, asmSheet.Y_EDMBackRights.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                // Side entries start left or right of the box at one row height below (front) or
                // above (rear) the centre and are spread vertically by CalcPositionY.
                case EDMListDirectionEnum.LeftFront:
                    locX = -scaleLength - 0.01;
                    locY = -lineHeight - 0;
                    locY = CalcPositionY(ref locX, locY, textSpace, asmSheet.X_EDMLeftFronts.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.LeftRear:
                    locX = -scaleLength - 0.02;
                    locY = lineHeight + 0;
                    locY = CalcPositionY(ref locX, locY, textSpace, asmSheet.X_EDMLeftBacks.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case EDMListDirectionEnum.RightFront:
                    locX = scaleLength + 0.03;
                    locY = -lineHeight - 0;
                    // A negative step makes a wrapped right-side column move back toward the view
                    // centre.
                    locY = CalcPositionY(ref locX, locY, -textSpace, asmSheet.X_EDMRightFronts.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case EDMListDirectionEnum.RightRear:
                    locX = scaleLength + 0.04;
                    locY = lineHeight + 0;
                    locY = CalcPositionY(ref locX, locY, -textSpace, asmSheet.X_EDMRightBacks.Count);
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                default:
                    // Any other direction puts the text on the view centre with no spreading.
                    locX = 0;
                    locY = 0;
                    leaderNoteObject.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
            }

            // Offsets are relative to the view centre, so the text point is in sheet coordinates.
            leaderNoteObject.TextPoint = new Point3d(viewData.ViewCenterPoint[0] + locX, viewData.ViewCenterPoint[1] + locY, 0);


            return leaderNoteObject;
        }

        /// <summary>
        /// Maps a row's Y value to the X positions already used in that row.
        /// </summary>
        private Dictionary<double, List<double>> symmetrySet; //放置文本去重

        /// <summary>
        /// Returns an X for a bubble in the row at locY that keeps it at least one bubble size from
        /// earlier ones, wrapping to a new row when the direction has more electrodes than fit.
        /// </summary>
        private double CalcPositionX(double locX, ref double locY, double space, int electrodeCount)
        {
            var tempLocX = locX;
            double textSpace = LineArrowStyleConfig.BubbleSize;
            // Bubbles that fit in half the top view, minus one. Example: view width 100 and bubble
            // 10 give 100/2/10 - 1 = 4, so a count of 6 turns wrapping on.
            int limit = (int)(viewPartPartTopView.Width / 2 / textSpace) - 1;
            int s = 0;
            if (electrodeCount > limit)
            {
                s = 2;
            }

            //****** 检测是否有值了 ******
            if (!symmetrySet.ContainsKey(locY))
            {
                symmetrySet.Add(locY, new List<double>());
            }

            // Keys are exact doubles, so only calls with the same computed starting Y share a row.
            var xList = symmetrySet[locY];
            //如果x值相同的话计算的数据取值>每个文本的长度数值
            foreach (double xItem in xList)
            {
                // One pass over the row pushes the candidate away from each close neighbour.
                // Example: bubble 4, row [2, 6], start 2 with locX above zero: equal to 2 so it
                // moves to 6, then equal to 6 so it moves to 10; a start of -2 would move left
                // instead.
                if (Math.Abs(tempLocX - xItem) < textSpace)
                {
                    if ((tempLocX - xItem) > 0 || (tempLocX - xItem == 0 && locX > 0))
                    {
                        tempLocX = tempLocX + textSpace;
                    }
                    else if ((tempLocX - xItem) <= 0)
                    {
                        tempLocX = tempLocX - textSpace;
                    }
                }
            }

            //****** Y 轴位置 ******
            if (s != 0 && xList.Count > 0 && xList.Count % s == 0)
            {
                // Wrapping happens when the row already holds a nonzero even count: Y moves by
                // space and the caller's locY changes too.
                locY = locY + space;
                // The recursive call passes count 0, so it does not wrap again as long as the
                // limit is at least 0, that is, while the top view is at least two bubbles wide.
                tempLocX = CalcPositionX(locX, ref locY, space, 0);
            }

            // After a wrap the returned X is recorded in the original row as well, so that row's
            // count grows and decides whether the next call wraps.
            if (!xList.Contains(tempLocX))
            {
                xList.Add(tempLocX);
            }

            return tempLocX;
        }

        /// <summary>
        /// Maps a column's X value to the Y positions already used in that column.
        /// </summary>
        private Dictionary<double, List<double>> verticalSet; //放置文本去重

        /// <summary>
        /// Mirror of CalcPositionX for side columns: spreads Y by font size plus 3, limits by the
        /// top view height, and moves locX through ref when a column wraps.
        /// </summary>
        private double CalcPositionY(ref double locX, double locY, double space, int electrodeCount)
        {
            var tempLocY = locY;
            double textSpace = LineArrowStyleConfig.FontSize + 3;
            // Example: view height 60 and font size 7 give (int)(60/2/10) - 1 = 2 rows before
            // wrapping is turned on.
            int limit = (int)(viewPartPartTopView.Height / 2 / textSpace) - 1;
            int s = 0;
            if (electrodeCount > limit)
            {
                s = 2;
            }

            if (!verticalSet.ContainsKey(locX))
            {
                verticalSet.Add(locX, new List<double>());
            }

            var yList = verticalSet[locX];
            foreach (var yItem in yList)
            {
                // Same single-pass push as CalcPositionX; an exact tie moves up when the starting
                // Y is above zero and down otherwise.
                if (Math.Abs(tempLocY - yItem) < textSpace)
                {
                    if ((tempLocY - yItem) > 0 || (tempLocY - yItem == 0 && locY > 0))
                    {
                        tempLocY = tempLocY + textSpace;
                    }
                    else if (((tempLocY - yItem) <= 0))
                    {
                        tempLocY = tempLocY - textSpace;
                    }
                }
            }

            //****** X 轴位置 ******
            if (s != 0 && yList.Count > 0 && yList.Count % s == 0)
            {
                // The column shifts by space, positive for left columns and negative for right
                // ones, and the recursion places the entry in the new column.
                locX = locX + space;
                tempLocY = CalcPositionY(ref locX, locY, space, 0);
            }

            // The chosen Y is also kept in the original column's list, matching the row behaviour.
            if (!yList.Contains(tempLocY))
            {
                yList.Add(tempLocY);
            }

            return tempLocY;
        }
    }
}
