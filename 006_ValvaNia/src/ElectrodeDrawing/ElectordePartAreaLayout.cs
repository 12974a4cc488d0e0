/*
 * Lays out the part area of an electrode drawing and places coordinate dimensions on its part
 * views. The constructor reads the sizes and areas in ElectrodeDrawData, picks one scale and
 * stacks a top-view rectangle and a front-view rectangle inside PartArea; the public getters then
 * hand out these rectangles and scales. InitPartTopViewCoordinate builds the X/Y coordinate
 * dimensions of the top view, sorts them into four side lists held as fields, drops duplicates and
 * pushes neighbours apart. InitPartFrontViewCoordinate does the same for Z values on the front
 * view, using local lists, and adds an angle label. Every dimension location is a sheet point
 * worked out from the view centre, the view scale and the WCS box of the parts.
 */
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds the layout results (scale, view rectangles, dimension boundary) computed once in the
    /// constructor, plus the four top-view dimension lists that are filled and then spaced within
    /// one InitPartTopViewCoordinate call. Entries added to those lists persist for the life of the
    /// instance.
    /// </summary>
    public class ElectordePartAreaLayout
    {
        /// <summary>
        /// 是否水平摆放
        /// </summary>
        private bool isHorizontal = false;

        /// <summary>
        /// Electrode-and-part size multiplied by PartScale, i.e. the sheet size of the views;
        /// Length is the horizontal extent, Width the top-view depth, Height the front-view height.
        /// </summary>
        private Size3D ElectrodeAndPartViewSize;

        /// <summary>
        /// Single scale shared by the top and front views, set by CalcScale as the smaller of the
        /// height-fit and width-fit ratios.
        /// </summary>
        private float PartScale;

        /// <summary>
        /// Sheet rectangle reserved for the top view; its X/Y position depends on the projection
        /// angle and on isHorizontal.
        /// </summary>
        private RectangleF ElectrodeAndPartTopView = new RectangleF();

        /// <summary>
        /// Sheet rectangle reserved for the front view, always as wide as the top view (both use
        /// the scaled Length).
        /// </summary>
        private RectangleF ElectrodeAndPartFrontView = new RectangleF();

        public GalnoZo.Config.ElectrodeDrawingConfig DrawingConfig { get; set; }

        /// <summary>
        /// 俯视图和下主视图之间的间距
        /// </summary>
        private float Interval = 0;

        /// <summary>
        /// Top-view rectangle grown by ReferenceAngleTagsWidth on all four sides; only drawn by
        /// DrawTest.
        /// </summary>
        private RectangleF DimensionBoundary = new RectangleF();

        private SheetData SheetData;

        private ElectrodeDrawData Data;

        /// <summary>
        /// Top-view horizontal (X-measuring) dimensions on the left side; the origin dimension is
        /// placed in both HLeft and HRight so each side stacks from it.
        /// </summary>
        private List<DimensionObject> HLeft = new List<DimensionObject>();

        /// <summary>
        /// Top-view horizontal dimensions on the right side (Object1.X &gt;= 0 per SetArea), also
        /// holding the origin dimension.
        /// </summary>
        private List<DimensionObject> HRight = new List<DimensionObject>();

        /// <summary>
        /// Top-view vertical (Y-measuring) dimensions for the upper half (Object1.Y &gt;= 0), plus
        /// the origin dimension.
        /// </summary>
        private List<DimensionObject> VTop = new List<DimensionObject>();

        /// <summary>
        /// Top-view vertical dimensions for the lower half (Object1.Y &lt; 0), plus the origin
        /// dimension.
        /// </summary>
        private List<DimensionObject> VBottom = new List<DimensionObject>();

        public ElectordePartAreaLayout(ElectrodeDrawData data, GalnoZo.Config.ElectrodeDrawingConfig drawingConfig)
        {
            Data = data;
            DrawingConfig = drawingConfig;
            // Interval has to be set before InitView, because both CalcScale and InitView subtract
            // it from PartArea.Height.
            Interval = data.PartTopAndFontViewInterval;
            InitView();
        }

        private void InitView()
        {
            // The scale must exist before the scaled size below is computed, and CalcScale also
            // sets isHorizontal, which picks the branch below.
            CalcScale();
            ElectrodeAndPartViewSize = new Size3D(Data.ElectrodeAndPartSize.Length * PartScale, Data.ElectrodeAndPartSize.Width * PartScale, Data.ElectrodeAndPartSize.Height * PartScale);
            // Splits the usable height (PartArea.Height minus Interval) between the two views in
            // proportion to scaled Width and Height. Example: height 150, Interval 10, scaled
            // Width 68.57 and Height 51.43 give 140 × 68.57/120 = 80 for the top view and 60 for
            // the front view.
            float topViewHeight = (float)((Data.PartArea.Height - Interval) * (ElectrodeAndPartViewSize.Width / (ElectrodeAndPartViewSize.Width + ElectrodeAndPartViewSize.Height)));
            float frontViewHeight = (float)((Data.PartArea.Height - Interval) * (ElectrodeAndPartViewSize.Height / (ElectrodeAndPartViewSize.Width + ElectrodeAndPartViewSize.Height)));
            // First-angle projection puts the top view at the PartArea.Y side and the front view
            // at the far side (Y + Height); the else branch swaps them.
            if (Data.ProjectionAngle == GalnoZo.Config.SheetProjectionAngle.First)
            {
                if (isHorizontal)
                {
                    // Horizontal case: both views are left-aligned after a margin of
                    // CoordinaterDimensionSize.Width plus the tag width, and each is centred
                    // within its share of the height (topViewHeight here).
                    ElectrodeAndPartTopView = new RectangleF(Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth, Data.PartArea.Y + topViewHeight / 2 - ElectrodeAndPartViewSize.Width / 2, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Width);
                    ElectrodeAndPartFrontView = new RectangleF(Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth, Data.PartArea.Y + Data.PartArea.Height - frontViewHeight / 2 - ElectrodeAndPartViewSize.Height / 2, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Height);

                }
                else
                {
                    // Non-horizontal case: both views are centred across PartArea.Width; the top
                    // view starts one margin in from PartArea.Y and the front view sits flush
                    // against the far edge.
                    ElectrodeAndPartTopView = new RectangleF(Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2, Data.PartArea.Y + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Width);
                    ElectrodeAndPartFrontView = new RectangleF(Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2, Data.PartArea.Y + Data.PartArea.Height - ElectrodeAndPartViewSize.Height, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Height);

                }
            }
            else
            {
                if (isHorizontal)
                {
                    // Mirror of the first-angle horizontal layout: the top view is centred in the
                    // band at the far edge and the front view in the band at PartArea.Y.
                    ElectrodeAndPartTopView = new RectangleF(Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth, Data.PartArea.Y + Data.PartArea.Height - topViewHeight / 2 - ElectrodeAndPartViewSize.Width / 2, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Width);
                    ElectrodeAndPartFrontView = new RectangleF(Data.PartArea.X + Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth, Data.PartArea.Y + frontViewHeight / 2 - ElectrodeAndPartViewSize.Height / 2, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Height);
                }
                else
                {
                    // The top view ends one margin short of the far edge, and the front view
                    // starts exactly at PartArea.Y with no margin.
                    ElectrodeAndPartTopView = new RectangleF(Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2, Data.PartArea.Y + Data.PartArea.Height - ElectrodeAndPartViewSize.Width - Data.CoordinaterDimensionSize.Width - (float)Data.ReferenceAngleTagsWidth, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Width);
                    ElectrodeAndPartFrontView = new RectangleF(Data.PartArea.X + Data.PartArea.Width / 2 - ElectrodeAndPartViewSize.Length / 2, Data.PartArea.Y, ElectrodeAndPartViewSize.Length, ElectrodeAndPartViewSize.Height);
                }
            }

            DimensionBoundary = new RectangleF(ElectrodeAndPartTopView.X - (float)Data.ReferenceAngleTagsWidth, ElectrodeAndPartTopView.Y - (float)Data.ReferenceAngleTagsWidth, ElectrodeAndPartTopView.Width + (float)Data.ReferenceAngleTagsWidth * 2, ElectrodeAndPartTopView.Height + (float)Data.ReferenceAngleTagsWidth * 2);

        }

        private void CalcScale()
        {
            var size = Data.ElectrodeAndPartSize;

            // The two views are stacked, so the needed height is top-view depth (Width) plus
            // front-view height (Height), while the needed width is just Length.
            var sizeHeight = size.Width + size.Height;
            var sizeWidth = size.Length;
            //水平放置后的高度大于宽度的话 采用水平放置
            if (sizeHeight > sizeWidth)
            {
                // When the stacked height is larger than the length, isHorizontal is false and
                // InitView centres the views across the area; otherwise it left-aligns them after
                // the dimension margin.
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }
            // Reserves a margin of CoordinaterDimensionSize.Width plus the tag width on both sides
            // (hence × 2), and reserves Interval as well, before dividing by the stacked model
            // height.
            var heightScale = (Data.PartArea.Height - Interval - (Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth) * 2) / sizeHeight;
            var widthScale = (Data.PartArea.Width - (Data.CoordinaterDimensionSize.Width + (float)Data.ReferenceAngleTagsWidth) * 2) / sizeWidth;
            // Taking the smaller ratio makes both views fit. Example: area 200 × 150, Interval 10,
            // margin 10 per side, size L=100 W=40 H=30: heightScale = (150−10−20)/70 ≈ 1.714,
            // widthScale = (200−20)/100 = 1.8, so PartScale ≈ 1.714.
            PartScale = (float)Math.Min(heightScale, widthScale);
        }

        public double GetPartViewScale()
        {
            // PartScale is a float and is widened to double here.
            return PartScale;
        }

        public RectangleF GetElectrodeAndPartPartTopView()
        {
            return ElectrodeAndPartTopView;
        }

        public RectangleF GetElectrodeAndPartFrontView()
        {
            return ElectrodeAndPartFrontView;
        }

        /// <summary>
        /// 初始化俯视图坐标标注
        /// </summary>

        public void InitPartTopViewCoordinate(ViewData viewD)
        {
            // Builds the top-view coordinate dimensions in a set order: origin pair, electrode
            // centres, optional outer part corners, then one spacing pass over the four side
            // lists. The origin entries have to go in first so that
            // RestCoordinateDimensionPosition can find them in each list.
            var sheetData = viewD.ParentSheetData;
            DimensionObject dimension;
            var x = 0d;
            var y = 0d;
            //原点标注线
            dimension = new DimensionObject();
            dimension.IsCoordinate = true;
            dimension.IsOrigin = true;
            dimension.DimensionType = DimensionTypeEnum.Horizontal;
            dimension.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
            dimension.DimText = DrawingConfig.PartViewZeroAdditionalText;
            viewD.DimensionObjects.Add(dimension);
            // Added to both horizontal lists, so stacking on the left and on the right both start
            // from the origin's position.
            HLeft.Add(dimension);
            HRight.Add(dimension);

            dimension = new DimensionObject();
            dimension.IsCoordinate = true;
            dimension.IsOrigin = true;
            dimension.DimensionType = DimensionTypeEnum.Vertical;
            dimension.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            // GetCoordinateDimensionPosition also sets DimensionPosition (Left or Right here), and
            // RestCoordinateDimensionPosition filters the lists on that value.
            dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
            dimension.DimText = DrawingConfig.PartViewZeroAdditionalText;
            viewD.DimensionObjects.Add(dimension);
            VTop.Add(dimension);
            VBottom.Add(dimension);

            //电极相关坐标线
            InitPartTopViewDimension(viewD);


            // Outer part dimensions appear only when the config enables them, and only where the
            // corner differs from the centre after rounding to 2 decimals; a corner at the origin
            // would just repeat the zero dimension.
            bool externalPartDimensions = DrawingConfig.IsPartViewShowsExternalDimensions;
            //左上
            if (externalPartDimensions && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetData.PartLeftTopPoint.WcsPoint[0], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Horizontal;
                dimension.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                // Position is fixed to Top instead of being derived, so the corner X dimensions
                // always land above the view.
                dimension.DimensionPosition = DimensionPositionEnum.Top;

                // Maps the corner's WCS X to sheet X: offset from the box's X midpoint, times view
                // scale, added to the view centre. Example: centre 100, box X from −20 to 40 (mid
                // 10), corner X 40, scale 2 gives 100 + 30 × 2 = 160.
                x = viewD.ViewCenterPoint[0] + (dimension.Object1.X - ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX)) * viewD.Scale;
                // Y is the view's top edge (half the box width × scale above the centre) plus the
                // tag width, the same line GetCoordinateDimensionPosition uses for Top.
                y = viewD.ViewCenterPoint[1] + sheetData.PartsViewBox.WcsWidth / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                dimension.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                HLeft.Add(dimension);
            }
            //右上
            if (externalPartDimensions && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sheetData.PartRightTopPoint.WcsPoint[0], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Horizontal;
                dimension.Object1 = viewD.ParentSheetData.PartRightTopPoint;
                dimension.DimensionPosition = DimensionPositionEnum.Top;

                x = viewD.ViewCenterPoint[0] + (dimension.Object1.X - ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX)) * viewD.Scale;
                y = viewD.ViewCenterPoint[1] + sheetData.PartsViewBox.WcsWidth / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                dimension.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                // The right-top corner goes only into HRight, so it is stacked with the right-side
                // dimensions.
                HRight.Add(dimension);
            }
            //左上
            if (externalPartDimensions && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetData.PartLeftTopPoint.WcsPoint[1], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                // Both corner Y dimensions are forced to the Left side and placed one tag width
                // outside the view's left edge.
                dimension.DimensionPosition = DimensionPositionEnum.Left;

                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + (dimension.Object1.Y - ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY)) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                // The left-top corner Y joins VTop and the left-bottom one joins VBottom, whatever
                // the sign of their Y values.
                VTop.Add(dimension);
            }

            //左下
            if (externalPartDimensions && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sheetData.PartLeftBottomPoint.WcsPoint[1], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = viewD.ParentSheetData.PartLeftBottomPoint;
                dimension.DimensionPosition = DimensionPositionEnum.Left;

                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + (dimension.Object1.Y - ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY)) * viewD.Scale;
                dimension.DimensionLocation = new Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                VBottom.Add(dimension);
            }
            //重新设置位置
            RestCoordinateDimensionPosition(viewD);
        }

        public void InitPartFrontViewCoordinate(ViewData viewD)
        {
            // These local lists hide the fields of the same name, so front-view stacking works
            // only on the dimensions collected here and never touches the top-view lists.
            var VTop = new List<DimensionObject>();
            var VBottom = new List<DimensionObject>();
            var sheetData = viewD.ParentSheetData;
            DimensionObject dimension;
            var x = 0d;
            var y = 0d;
            //原点标注线
            dimension = new DimensionObject();
            dimension.IsCoordinate = true;
            dimension.DimensionType = DimensionTypeEnum.Vertical;
            dimension.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimension.DimText = DrawingConfig.PartViewZeroAdditionalText;
            x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
            // Front view maps WCS Z to sheet Y: the expression reduces to centre.Y + (z − midZ) ×
            // scale. Example: Z from 0 to 40, z = 30, scale 1 gives 20 − 10 = +10 above the view
            // centre.
            y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
            dimension.DimensionLocation = new NXOpen.Point3d(x, y, 0);
            viewD.DimensionObjects.Add(dimension);
            // The zero dimension is not flagged IsOrigin here; it goes into both lists so each
            // stack starts from it.
            VTop.Add(dimension);
            VBottom.Add(dimension);

            bool externalPartDimensions = DrawingConfig.IsPartViewShowsExternalDimensions;
            //Z轴最大尺寸
            if (externalPartDimensions && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetData.PartCenterMaxZPoint.WcsPoint[2], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = viewD.ParentSheetData.PartCenterMaxZPoint;

                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new NXOpen.Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                // Sign of the point's Z decides the stack: zero or above grows upward from the
                // origin, negative grows downward.
                if (dimension.Object1.Z >= 0)
                {
                    VTop.Add(dimension);
                }
                else
                {
                    VBottom.Add(dimension);
                }
            }
            //Z轴最小尺寸
            if (externalPartDimensions && Math.Round(sheetData.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sheetData.PartCenterMinZPoint.WcsPoint[2], 2))
            {
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = viewD.ParentSheetData.PartCenterMinZPoint;
                x = viewD.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new NXOpen.Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                if (dimension.Object1.Z >= 0)
                {
                    VTop.Add(dimension);
                }
                else
                {
                    VBottom.Add(dimension);
                }
            }
            //原点及Z轴坐标标注线 处理重叠
            CoordinateZComparer comparer = new CoordinateZComparer(SortingDirectionEnum.ASC);
            // The upward stack is sorted ascending and the downward one descending, so that
            // UpdateDimensionLocationY only ever pushes a later item further away from the
            // previous one.
            VTop.Sort(comparer);
            UpdateDimensionLocationY(VTop, false);

            comparer = new CoordinateZComparer(SortingDirectionEnum.DESC);
            VBottom.Sort(comparer);
            UpdateDimensionLocationY(VBottom, true);

            //电极Z轴坐标尺寸
            initElectrodeZAxisCoordinate(viewD);

            InitPartFrontViewAngleDimensions(viewD);
        }

        /// <summary>
        /// 更新标注线位置
        /// </summary>
        /// <param name="isMinus"></param>
        private void UpdateDimensionLocationY(List<DimensionObject> items, bool isMinus)
        {
            // Walks the sorted list keeping lastY as the previous item's final Y. Each later item
            // must sit at least CoordinaterDimensionSize.Height beyond it (below when isMinus,
            // above otherwise); otherwise it is moved to exactly that distance. Example: Height 5,
            // ascending Y 10, 12, 20 becomes 10, 15, 20.
            var lastY = 0d;
            for (int i = 0; i < items.Count; i++)
            {
                if (i == 0)
                {
                    // The first item is never moved and serves as the anchor.
                    lastY = items[i].DimensionLocation.Y;
                }
                else
                {
                    if (isMinus)
                    {
                        var min = lastY - DrawingConfig.CoordinaterDimensionSize.Height;
                        if (items[i].DimensionLocation.Y > min)
                        {
                            lastY = min;
                            // Only Y changes; X is kept and Z is set to 0.
                            items[i].DimensionLocation = new NXOpen.Point3d(items[i].DimensionLocation.X, lastY, 0);
                        }
                        else
                        {
                            lastY = items[i].DimensionLocation.Y;
                        }
                    }
                    else
                    {
                        var max = lastY + DrawingConfig.CoordinaterDimensionSize.Height;
                        if (items[i].DimensionLocation.Y < max)
                        {
                            lastY = max;
                            items[i].DimensionLocation = new NXOpen.Point3d(items[i].DimensionLocation.X, lastY, 0);
                        }
                        else
                        {
                            lastY = items[i].DimensionLocation.Y;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 电极Z轴坐标尺寸
        /// </summary>
        private void initElectrodeZAxisCoordinate(ViewData viewD)
        {
            // Collects the electrode Z dimensions for the front view and spaces them as one
            // downward stack on the right side of the view.
            var items = new List<DimensionObject>();
            var sheetData = viewD.ParentSheetData;
            var x = 0d;
            var y = 0d;
            double z;
            Dictionary<double, ElectrodeCoordinate> electrodes = new Dictionary<double, ElectrodeCoordinate>();
            DimensionObject dimension;
            //去除电极相同的Z轴坐标
            foreach (var coordinate in sheetData.ElectrodeCoordinates)
            {
                // Electrodes are grouped by end-centre Z rounded to 3 decimals; the first
                // coordinate seen for each Z is kept and later ones with the same Z are skipped,
                // so equal heights are dimensioned once.
                z = Math.Round(coordinate.EndCenter.WcsPoint[2], 3);
                if (!electrodes.ContainsKey(z))
                {
                    electrodes.Add(z, coordinate);
                }
            }

            x = 0;
            y = 0;
            foreach (var item in electrodes)
            {
                //电极中点坐标线
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;

                dimension.Object1 = item.Value.EndCenter;
                // The end-centre dimension carries SymmetryY tolerance, while the bottom-point
                // dimension below carries none.
                dimension.ToleranceType = ToleranceType.SymmetryY;
                // X is one tag width past the view's right edge, so these dimensions sit opposite
                // the part Z dimensions on the left.
                x = viewD.ViewCenterPoint[0] + sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new NXOpen.Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                items.Add(dimension);

                //电极底面坐标线
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = item.Value.ElectrodeCenterBottomPoint;
                dimension.ToleranceType = ToleranceType.None;
                x = viewD.ViewCenterPoint[0] + sheetData.PartsViewBox.WcsLength / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                y = viewD.ViewCenterPoint[1] + ((sheetData.PartsViewBox.WcsMaxZ - sheetData.PartsViewBox.WcsMinZ) / 2 - (sheetData.PartsViewBox.WcsMaxZ - dimension.Object1.WcsPoint[2])) * viewD.Scale;
                dimension.DimensionLocation = new NXOpen.Point3d(x, y, 0);
                viewD.DimensionObjects.Add(dimension);
                items.Add(dimension);
            }
            //电极Z轴坐标处理重叠
            CoordinateZComparer comparer = new CoordinateZComparer(SortingDirectionEnum.DESC);
            // All electrode dimensions are sorted descending and pushed downward, so neighbours
            // end up at least CoordinaterDimensionSize.Height apart.
            items.Sort(comparer);
            UpdateDimensionLocationY(items, true);
        }

        /// <summary>
        /// 优化标注线
        /// </summary>
        /// <param name="viewD"></param>
        private void RestCoordinateDimensionPosition(ViewData viewD)
        {
            //水平
            var dimensionHTopMinusAvoidance = false;
            // Each "Avoidance" flag is true when the list it is read from has no origin dimension;
            // the matching list on the other side then starts its stacking from the first location
            // of this side instead of anchoring on its own first item.
            var dimensionHBottomMinusAvoidance = false;

            double lastdimensionHTopMinusX = 0;
            double lastdimensionHBottomMinusX = 0;

            // Each of the eight passes follows the same pattern: filter a side list by
            // DimensionPosition, sort, merge equal coordinates, then space. DeleteSameCoordinates
            // only merges neighbours, so the sort must come before it.
            var items = HLeft.Where(f => f.DimensionPosition == DimensionPositionEnum.Top).ToList();
            //设置是否避让
            var originDimension = items.Where(f => f.IsOrigin).FirstOrDefault();
            dimensionHTopMinusAvoidance = originDimension == null;
            //水平顶部左侧
            CoordinateComparer comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.DESC, SortingDirectionEnum.DESC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, true, viewD);
            // The returned value is the first item's X after sorting (0 if the list is empty),
            // which is used as the starting point for the right-side pass when avoidance applies.
            lastdimensionHTopMinusX = UpdateLocationX(items, true, false, viewD);

            //水平底部左侧
            items = HLeft.Where(f => f.DimensionPosition == DimensionPositionEnum.Bottom).ToList();
            //设置是否避让
            originDimension = items.Where(f => f.IsOrigin).FirstOrDefault();
            dimensionHBottomMinusAvoidance = originDimension == null;
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.DESC, SortingDirectionEnum.ASC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, true, viewD);
            lastdimensionHBottomMinusX = UpdateLocationX(items, true, false, viewD);

            //水平顶部右侧
            items = HRight.Where(f => f.DimensionPosition == DimensionPositionEnum.Top).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.ASC, SortingDirectionEnum.DESC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, true, viewD);
            // The right-side pass steps positively (isMinus false), away from the left side's
            // first location.
            UpdateLocationX(items, false, dimensionHTopMinusAvoidance, viewD, lastdimensionHTopMinusX);

            //水平底部右侧
            items = HRight.Where(f => f.DimensionPosition == DimensionPositionEnum.Bottom).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.ASC, SortingDirectionEnum.ASC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, true, viewD);
            UpdateLocationX(items, false, dimensionHBottomMinusAvoidance, viewD, lastdimensionHBottomMinusX);

            //垂直
            var dimensionVLeftMinusAvoidance = false;
            var dimensionVRightMinusAvoidance = false;

            double lastdimensionVLeftMinusY = 0;
            double lastdimensionVRightMinusY = 0;

            //垂直 左底部
            items = VBottom.Where(f => f.DimensionPosition == DimensionPositionEnum.Left).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.ASC, SortingDirectionEnum.DESC);
            items.Sort(comparer);
            // In the vertical passes the avoidance flag is read after duplicates are merged; the
            // merge keeps origin items, so the result is the same.
            DeleteSameCoordinates(items, false, viewD);
            originDimension = items.Where(f => f.IsOrigin).FirstOrDefault();
            dimensionVLeftMinusAvoidance = originDimension == null;
            // Bottom stacks step downward (isMinus true) and return their first Y for the matching
            // top stack.
            lastdimensionVLeftMinusY = UpdateLocationY(items, true, false, viewD);

            //垂直 右底部
            items = VBottom.Where(f => f.DimensionPosition == DimensionPositionEnum.Right).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.DESC, SortingDirectionEnum.DESC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, false, viewD);
            originDimension = items.Where(f => f.IsOrigin).FirstOrDefault();
            dimensionVRightMinusAvoidance = originDimension == null;
            lastdimensionVRightMinusY = UpdateLocationY(items, true, false, viewD);

            //垂直 左顶部
            items = VTop.Where(f => f.DimensionPosition == DimensionPositionEnum.Left).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.ASC, SortingDirectionEnum.ASC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, false, viewD);
            // When VBottom held no Left origin, the left-top stack starts one spacing above the
            // bottom stack's first Y instead of keeping its own first position.
            UpdateLocationY(items, false, dimensionVLeftMinusAvoidance, viewD, lastdimensionVLeftMinusY);

            //垂直 右顶部
            items = VTop.Where(f => f.DimensionPosition == DimensionPositionEnum.Right).ToList();
            comparer = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.DESC, SortingDirectionEnum.ASC);
            items.Sort(comparer);
            DeleteSameCoordinates(items, false, viewD);
            UpdateLocationY(items, false, dimensionVRightMinusAvoidance, viewD, lastdimensionVRightMinusY);
        }

        /// <summary>
        /// 删除相同坐标的标注线，并且优先保留原点坐标
        /// </summary>
        private void DeleteSameCoordinates(List<DimensionObject> items, bool isX, ViewData viewD)
        {
            // 保存需要删除视图的列表
            List<DimensionObject> itemToRemove = new List<DimensionObject>();
            // 创建一个新的列表来保存修改后的项
            List<DimensionObject> newItems = new List<DimensionObject>();

            // Scans runs of items whose rounded coordinate is equal; a run only forms from
            // adjacent items, so the list must already be sorted on that coordinate.
            int i = 0;
            while (i < items.Count)
            {
                double currentValue = GetRoundedCoordinate(items[i], isX);
                int j = i + 1;

                // 找到与当前相同坐标的范围
                while (j < items.Count && GetRoundedCoordinate(items[j], isX) == currentValue)
                {
                    j++; // 找到与当前相同值的范围结束位置
                }

                // 在此范围内进行筛选，保留 IsOrigin 为 true 的项，其余优先保留 ToleranceType 是 SymmetryY 的项，否则保留第一条
                DimensionObject first = null;
                DimensionObject preferred = null;

                // Within a run, an IsOrigin item is kept (the last one if there are several).
                // Among the others, the first is taken, then replaced by every later SymmetryY
                // item, so the last SymmetryY item wins, or the first item if none has SymmetryY.
                // A run can therefore keep two items.
                for (int k = i; k < j; k++)
                {
                    if (items[k].IsOrigin)
                    {
                        first = items[k]; // 优先保留的项
                    }
                    else
                    {
                        if (preferred == null || items[k].ToleranceType == ToleranceType.SymmetryY)
                        {
                            preferred = items[k]; // 优先保留的项
                        }
                    }
                }

                // 保留原点项以及首选项
                if (first != null)
                {
                    newItems.Add(first);
                }
                if (preferred != null)
                {
                    newItems.Add(preferred);
                }


                // 删除该范围内其他与优先保留项不同的视图
                for (int k = i; k < j; k++)
                {
                    // Reference comparison: anything that is neither of the two kept items is
                    // dropped.
                    if (items[k] != first && items[k] != preferred) // 仅删除不是首选项的项
                    {
                        // 将要删除的项添加到删除列表
                        itemToRemove.Add(items[k]);
                    }
                }

                i = j;  // 跳到下一个不同值
            }

            // 删除在 itemsToRemove 中的视图
            foreach (var item in itemToRemove)
            {
                // Dropped dimensions are removed from the view's collection as well, so they are
                // never drawn; the lists of the caller only hold the filtered copies.
                viewD.DimensionObjects.Remove(item);
            }

            // 将修改后的项替换回原列表
            items.Clear();
            items.AddRange(newItems);
        }

        private double GetRoundedCoordinate(DimensionObject item, bool isX)
        {
            // Rounding to 3 decimals lets values that differ only by floating-point noise count as
            // equal; this compares WCS values of the measured point, not sheet locations.
            return Math.Round(isX ? item.Object1.X : item.Object1.Y, 3);
        }

        /// <summary>
        /// 更新标注线位置
        /// </summary>
        /// <param name="isMinus"></param>
        private double UpdateLocationY(List<DimensionObject> items, bool isMinus, bool FirstAvoidance, ViewData viewD, double lastFirstY = 0)
        {
            // Same stepping as UpdateDimensionLocationY, except that with FirstAvoidance the first
            // item is also pushed relative to lastFirstY. Example: lastFirstY 40, Height 5,
            // upward, first Y 42 moves to 45.
            var lastY = 0d;
            var FirstDimension = 0d;
            if (FirstAvoidance)
            {
                lastY = lastFirstY;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (i == 0 && !FirstAvoidance)
                {
                    lastY = items[i].DimensionLocation.Y;
                    // Only recorded when the first item is its own anchor; with FirstAvoidance, or
                    // an empty list, the method returns 0.
                    FirstDimension = lastY;
                }
                else
                {
                    if (isMinus)
                    {
                        var min = lastY - DrawingConfig.CoordinaterDimensionSize.Height;
                        if (items[i].DimensionLocation.Y > min)
                        {
                            lastY = min;
                            items[i].DimensionLocation = new NXOpen.Point3d(items[i].DimensionLocation.X, lastY, 0);
                        }
                        else
                        {
                            lastY = items[i].DimensionLocation.Y;
                        }
                    }
                    else
                    {
                        var max = lastY + DrawingConfig.CoordinaterDimensionSize.Height;
                        if (items[i].DimensionLocation.Y < max)
                        {
                            lastY = max;
                            items[i].DimensionLocation = new NXOpen.Point3d(items[i].DimensionLocation.X, lastY, 0);
                        }
                        else
                        {
                            lastY = items[i].DimensionLocation.Y;
                        }
                    }
                }
            }
            return FirstDimension;
        }

        /// <summary>
        /// 更新标注线位置
        /// </summary>
        /// <param name="isMinus"></param>
        private double UpdateLocationX(List<DimensionObject> items, bool isMinus, bool FirstAvoidance, ViewData viewD, double lastFirstX = 0)
        {
            // X counterpart of UpdateLocationY; the spacing still comes from
            // CoordinaterDimensionSize.Height, and only X is changed while Y is kept.
            var lastX = 0d;
            var FirstDimension = 0d;
            if (FirstAvoidance)
            {
                lastX = lastFirstX;
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (i == 0 && !FirstAvoidance)
                {
                    lastX = items[i].DimensionLocation.X;
                    FirstDimension = lastX;
                }
                else
                {
                    if (isMinus)
                    {
                        var min = lastX - DrawingConfig.CoordinaterDimensionSize.Height;
                        if (items[i].DimensionLocation.X > min)
                        {
                            lastX = min;
                            items[i].DimensionLocation = new NXOpen.Point3d(lastX, items[i].DimensionLocation.Y, 0);
                        }
                        else
                        {
                            lastX = items[i].DimensionLocation.X;
                        }
                    }
                    else
                    {
                        var max = lastX + DrawingConfig.CoordinaterDimensionSize.Height;
                        if (items[i].DimensionLocation.X < max)
                        {
                            lastX = max;
                            items[i].DimensionLocation = new NXOpen.Point3d(lastX, items[i].DimensionLocation.Y, 0);
                        }
                        else
                        {
                            lastX = items[i].DimensionLocation.X;
                        }
                    }
                }
            }
            return FirstDimension;
        }

        /// <summary>
        /// 获取坐标对应的尺寸标注线的位置以及相关属性
        /// 暂时支持4个方向，考虑3个方向，无法避让的情况
        /// </summary>
        private Point3d GetCoordinateDimensionPosition(ViewData viewData, DimensionObject Dimension, double dimTextSpace)
        {
            var sheetData = viewData.ParentSheetData;
            var x = 0.0000;
            var y = 0.0000;
            if (Dimension.DimensionType == DimensionTypeEnum.Horizontal)
            {
                // A horizontal dimension measures X: the sheet X follows the point's X offset from
                // the box midpoint times view scale, and the side (Top or Bottom) depends on
                // whether the point's Y lies above the box's Y midpoint.
                x = viewData.ViewCenterPoint[0] + (Dimension.Object1.X - ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX)) * viewData.Scale;
                if ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY < Dimension.Object1.Y)
                {
                    // Top line: the view centre plus half the box width × scale, plus
                    // dimTextSpace. A point exactly on the midpoint goes to the Bottom branch.
                    y = viewData.ViewCenterPoint[1] + sheetData.PartsViewBox.WcsWidth / 2 * viewData.Scale + dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Top;
                }
                else
                {
                    y = viewData.ViewCenterPoint[1] - sheetData.PartsViewBox.WcsWidth / 2 * viewData.Scale - dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Bottom;
                }
            }
            else
            {
                // A vertical dimension measures Y and goes Right when the point's X is past the
                // box's X midpoint, otherwise Left; a point on the midpoint goes Left.
                y = viewData.ViewCenterPoint[1] + (Dimension.Object1.Y - ((sheetData.PartsViewBox.WcsMaxY - sheetData.PartsViewBox.WcsMinY) / 2 + sheetData.PartsViewBox.WcsMinY)) * viewData.Scale;
                if ((sheetData.PartsViewBox.WcsMaxX - sheetData.PartsViewBox.WcsMinX) / 2 + sheetData.PartsViewBox.WcsMinX < Dimension.Object1.X)
                {
                    x = viewData.ViewCenterPoint[0] + sheetData.PartsViewBox.WcsLength / 2 * viewData.Scale + dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Right;
                }
                else
                {
                    x = viewData.ViewCenterPoint[0] - sheetData.PartsViewBox.WcsLength / 2 * viewData.Scale - dimTextSpace;
                    Dimension.DimensionPosition = DimensionPositionEnum.Left;
                }
            }
            return new Point3d(x, y, 0);
        }

        private void SetArea(DimensionObject Dimension)
        {
            // Buckets by the sign of the measured WCS coordinate, so the origin line (0) splits
            // the lists; exactly 0 counts as right or top. This differs from the Top/Bottom or
            // Left/Right choice in GetCoordinateDimensionPosition, which uses the box midpoint.
            if (Dimension.DimensionType == DimensionTypeEnum.Horizontal)
            {
                if (Dimension.Object1.X >= 0)
                {
                    HRight.Add(Dimension);
                }
                else
                {
                    HLeft.Add(Dimension);
                }
            }
            else
            {
                if (Dimension.Object1.Y >= 0)
                {
                    VTop.Add(Dimension);
                }
                else
                {
                    VBottom.Add(Dimension);
                }
            }
        }

        /// <summary>
        /// 初始化PartTop视图标注线
        /// </summary>
        private void InitPartTopViewDimension(ViewData viewD)
        {
            // For each electrode, two dimensions are placed on its end centre, one for X and one
            // for Y, both with SymmetryY tolerance, then bucketed with SetArea. Duplicates between
            // electrodes are left for DeleteSameCoordinates.
            var sheetData = viewD.ParentSheetData;
            DimensionObject dimension;
            var x = 0d;
            var y = 0d;
            //电极中点坐标线
            foreach (var coordinate in sheetData.ElectrodeCoordinates)
            {
                //水平
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Horizontal;
                dimension.Object1 = coordinate.EndCenter;
                dimension.ToleranceType = ToleranceType.SymmetryY;
                dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
                viewD.DimensionObjects.Add(dimension);
                SetArea(dimension);

                //垂直
                dimension = new DimensionObject();
                dimension.IsCoordinate = true;
                dimension.DimensionType = DimensionTypeEnum.Vertical;
                dimension.Object1 = coordinate.EndCenter;
                dimension.ToleranceType = ToleranceType.SymmetryY;
                dimension.DimensionLocation = GetCoordinateDimensionPosition(viewD, dimension, DrawingConfig.ReferenceAngleTagsWidth);
                viewD.DimensionObjects.Add(dimension);
                SetArea(dimension);
            }
        }

        public double GetPartIsometricViewScale()
        {
            // Fits the isometric extents (Length across, Width down) into PartIsometricView.
            // Example: view 60 × 40, size 120 × 50 gives min(0.5, 0.8) = 0.5.
            var size = Data.ElectrodeAndPartIsometricSize;
            var sizeWidth = size.Length;
            var sizeHeight = size.Width;

            var widthScale = Data.PartIsometricView.Width / sizeWidth;
            var heightScale = Data.PartIsometricView.Height / sizeHeight;
            return Math.Min(heightScale, widthScale);
        }

        public RectangleF GetPartIsometricView()
        {
            return Data.PartIsometricView;
        }
        public double GetDatumZoomViewScale()
        {
            // Same fit rule for the datum zoom view, using ElectrodeDatumZoomSize against
            // DatumZoomView.
            var size = Data.ElectrodeDatumZoomSize;
            var sizeWidth = size.Length;
            var sizeHeight = size.Width;

            var widthScale = Data.DatumZoomView.Width / sizeWidth;
            var heightScale = Data.DatumZoomView.Height / sizeHeight;
            return Math.Min(heightScale, widthScale);
        }

        public RectangleF GetDatumZoomView()
        {
            return Data.DatumZoomView;
        }

        public double GetElectrodeIsometricViewScale()
        {
            // Same fit rule for the electrode isometric view.
            var size = Data.ElectrodeIsometricSize;
            var sizeWidth = size.Length;
            var sizeHeight = size.Width;

            var widthScale = Data.ElectrodeIsometricView.Width / sizeWidth;
            var heightScale = Data.ElectrodeIsometricView.Height / sizeHeight;
            return Math.Min(heightScale, widthScale);
        }

        public RectangleF GetElectrodeIsometricView()
        {
            return Data.ElectrodeIsometricView;
        }

        public double GetPartSideViewScale(bool IsBack)
        {
            // Height is always the model Height; the horizontal extent is Length for the back view
            // and Width otherwise. The smaller ratio is returned so the side view fits both ways.
            var size = Data.ElectrodeAndPartSize;
            var sizeWidth = size.Length;
            var sizeHeight = size.Height;

            if (!IsBack)
            {
                sizeWidth = size.Width;
            }

            var widthScale = Data.PartSideView.Width / sizeWidth;
            var heightScale = Data.PartSideView.Height / sizeHeight;
            return Math.Min(heightScale, widthScale);
        }

        public RectangleF GetPartSideView()
        {
            return Data.PartSideView;
        }

        public void DrawTest()
        {
            // Passes the part area, both view rectangles and the dimension boundary to
            // DwgUtils.DrawRectangle, which shows the computed layout on the sheet.
            DwgUtils.DrawRectangle(Data.PartArea);
            DwgUtils.DrawRectangle(ElectrodeAndPartTopView);
            DwgUtils.DrawRectangle(ElectrodeAndPartFrontView);
            DwgUtils.DrawRectangle(DimensionBoundary);
        }

        /// <summary>
        /// 下主视图角度标注字体
        /// </summary>
        /// <param name="viewD"></param>
        private void InitPartFrontViewAngleDimensions(ViewData viewD)
        {
            // Runs only for the part front view and only when the workpiece has angle-dimension
            // face data; otherwise nothing is set.
            if (viewD.ElectrodeViewType != ViewTypeEnum.PartFrontView || viewD.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData == null) return;

            var fd = viewD.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData;
            var box = viewD.ParentSheetData.PartsViewBox;

            double x;
            double y;
            // Direction components are rounded to 7 decimals, so tiny noise does not flip the sign
            // tests below.
            var dirX = Math.Round(fd.WcsDirection[0], 7);
            var dirY = Math.Round(fd.WcsDirection[1], 7);
            var dirZ = Math.Round(fd.WcsDirection[2], 7);

            // The label sits 10 sheet units below the view centre and 4 units outside the left or
            // right edge of the scaled box.
            y = viewD.ViewCenterPoint[1] - 10;
            // With Z pointing down, negative X puts the label on the left; with Z zero or up the
            // rule reverses, and positive X puts it on the left. An X of exactly 0 always goes
            // right.
            if (dirZ < 0)
            {
                if (dirX < 0)
                {
                    x = viewD.ViewCenterPoint[0] - box.WcsLength / 2 * viewD.Scale - 4;
                }
                else
                {
                    x = viewD.ViewCenterPoint[0] +box.WcsLength / 2 * viewD.Scale + 4;
                }
            }
            else
            {
                if (dirX > 0)
                {
                    x = viewD.ViewCenterPoint[0] - box.WcsLength / 2 * viewD.Scale - 4;
                }
                else
                {
                    x = viewD.ViewCenterPoint[0] + box.WcsLength / 2 * viewD.Scale + 4;
                }

            }

            // The location is stored on the sheet data and also on the view's
            // AngleDimensionObject, a vertical-type dimension.
            viewD.ParentSheetData.PartAngleDimensionLocation = new Point3d(x, y, 0);
            DimensionObject dimensionObject = new DimensionObject()
            {
                DimensionLocation = new Point3d(x, y, 0),
                DimensionType = DimensionTypeEnum.Vertical
            };
            viewD.AngleDimensionObject=dimensionObject;
        }
    }
}
