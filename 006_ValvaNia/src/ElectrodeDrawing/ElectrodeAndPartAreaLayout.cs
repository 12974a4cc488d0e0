/*
 * Holds the inputs and layout of the electrode views on an EDM detail sheet. ElectrodeDrawData is
 * a settable bag of sheet sizes, view areas and projection settings. ElectrodeAreaLayout reads its
 * electrode size, electrode area, projection angle and view interval once in the constructor,
 * computes a scale that fits the stacked top and front views into that area, and derives both view
 * rectangles for the getters to return. The two comparers order DimensionObject items by their
 * Object1 coordinates rounded to 3 decimals, either by X or Y with the other axis as tie-breaker
 * or by Z alone, each in a chosen direction.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia;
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
    /// 放电明细表创建数据对象
    /// </summary>
    public class ElectrodeDrawData
    {
    
        public SizeF CoordinaterDimensionSize { get; set; }

        public SizeF PageSize { get; set; }

        /// <summary>
        /// ElectrodeAreaLayout takes the electrode's Length, Width and Height from here in model
        /// units and applies its own scale.
        /// </summary>
        public Size3D ElectrodeSize { get; set; }

        public Size3D ElectrodeDatumZoomSize { get; set; }

        public Size3D ElectrodeIsometricSize { get; set; }

        public Size3D ElectrodeAndPartSize { get; set; }

        public Size3D ElectrodeAndPartIsometricSize { get; set; }

        public SheetProjectionAngle ProjectionAngle { get; set; }

        public SheetProjectionAngle ElectrodeProjectionAngle { get; set; }

        public RectangleF PartArea { get; set; }


        /// <summary>
        /// 电极区域
        /// </summary>
        public RectangleF ElectrodeArea { get; set; }

        /// <summary>
        /// 等轴测视图区域
        /// </summary>
        public RectangleF PartIsometricView { get; set; }

        /// <summary>
        /// 等轴测视图区域
        /// </summary>
        public RectangleF ElectrodeIsometricView { get; set; }

        /// <summary>
        /// 基准缩放区域
        /// </summary>
        public RectangleF DatumZoomView { get; set; }

        public RectangleF PartSideView { get; set; }

        public PointF Center { get; set; }

        /// <summary>
        /// ElectrodeAreaLayout subtracts the electrode interval from the area height before
        /// splitting that height between the top and front views.
        /// </summary>
        public int ElectrodeTopAndFontViewInterval { get; set; }
        public int PartTopAndFontViewInterval { get; set; }

        public double ReferenceAngleTagsWidth { get; set; }

        public bool UseTwins { get; set; }

        public ElectrodeDrawData() { }
    }

    /// <summary>
    /// 坐标比较器
    /// </summary>
    public class CoordinateComparer : IComparer<DimensionObject>
    {

        /// <summary>
        /// 排序类型
        /// </summary>
        private SortingTypeEnum OrderType;

        /// <summary>
        /// X排序方向
        /// </summary>
        private SortingDirectionEnum XSortingDirection;

        /// <summary>
        /// Y排序方向
        /// </summary>
        private SortingDirectionEnum YSortingDirection;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="orderType"></param>
        /// <param name="xSortingDirection"></param>
        /// <param name="ySortingDirection"></param>
        public CoordinateComparer(SortingTypeEnum orderType, SortingDirectionEnum xSortingDirection, SortingDirectionEnum ySortingDirection)
        {
            this.OrderType = orderType;
            this.XSortingDirection = xSortingDirection;
            this.YSortingDirection = ySortingDirection;
        }

        /// <summary>
        /// Coordinates are rounded to 3 decimals first, so values closer than that compare as
        /// equal. With OrderType X, X decides in XSortingDirection, and on a tie Y decides in
        /// YSortingDirection. Example: (1.0004, 5) and (1.0, 2), with X ascending and Y descending,
        /// tie on X; the Y comparison 5 vs 2 is negated, so the first sorts before the second.
        /// </summary>
        public int Compare(DimensionObject a, DimensionObject b)
        {
            if (this.OrderType == SortingTypeEnum.X)
            {
                //坐标相同时按另一坐标排序，保证排序稳定
                var t = Math.Round(a.Object1.X, 3).CompareTo(Math.Round(b.Object1.X, 3));
                if (t == 0)
                {
                    t = Math.Round(a.Object1.Y, 3).CompareTo(Math.Round(b.Object1.Y, 3));
                    if (this.YSortingDirection == SortingDirectionEnum.DESC)
                        return -t;
                    return t;
                }
                if (this.XSortingDirection == SortingDirectionEnum.DESC)
                    return -t;
                return t;
            }
            else
            {
                // Y ordering mirrors the X case with the axes swapped, and a tie on both axes
                // returns 0.
                var t = Math.Round(a.Object1.Y, 3).CompareTo(Math.Round(b.Object1.Y, 3));
                if (t == 0)
                {
                    t = Math.Round(a.Object1.X, 3).CompareTo(Math.Round(b.Object1.X, 3));
                    if (this.XSortingDirection == SortingDirectionEnum.DESC)
                        return -t;
                    return t;
                }
                if (this.YSortingDirection == SortingDirectionEnum.DESC)
                    return -t;
                return t;
            }
        }
    }

    /// <summary>
    /// 坐标Z值大小比较器
    /// </summary>
    public class CoordinateZComparer : IComparer<DimensionObject>
    {
        /// <summary>
        /// 排序方向
        /// </summary>
        private SortingDirectionEnum SortingDirection;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sortingDirection"></param>
        public CoordinateZComparer(SortingDirectionEnum sortingDirection)
        {
            SortingDirection = sortingDirection;
        }

        public int Compare(DimensionObject x, DimensionObject y)
        {
            // Compares Z only, rounded to 3 decimals; equal Z values compare as 0 in either
            // direction.
            var t = Math.Round(x.Object1.Z, 3).CompareTo(Math.Round(y.Object1.Z, 3));
            if (this.SortingDirection == SortingDirectionEnum.DESC)
                return -t;
            return t;
        }
    }

    /// <summary>
    /// Places one electrode's top and front views inside the electrode area, with all results fixed
    /// in the constructor.
    /// </summary>
    public class ElectrodeAreaLayout
    {
        /// <summary>
        /// 电极尺寸
        /// </summary>
        private Size3D ElectrodeSize;

        /// <summary>
        /// 电极视图缩放等级
        /// </summary>
        private float ElectrodeScale;

        /// <summary>
        /// 电极是否横向摆放在图形中
        /// </summary>
        private bool isHorizontal;

        /// <summary>
        /// 单个电极区域
        /// </summary>
        private RectangleF ElectrodeArea;

        /// <summary>
        /// 电极放大后的视图size
        /// </summary>
        private Size3D ElectrodeViewSize;

        /// <summary>
        /// The projection angle decides which view gets the upper band of the area.
        /// </summary>
        private SheetProjectionAngle angleProjection;

        /// <summary>
        /// 顶视图区域
        /// </summary>
        private RectangleF ElectrodeTopView;

        /// <summary>
        /// 正视图区域
        /// </summary>
        private RectangleF ElectrodeFrontView;

        private float Interval = (float)12.0;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public ElectrodeAreaLayout(ElectrodeDrawData data)
        {
            ElectrodeSize = data.ElectrodeSize;
            ElectrodeArea = data.ElectrodeArea;
            angleProjection = data.ElectrodeProjectionAngle;
            // Interval must be assigned before InitView, since CalcScale and the band heights
            // subtract it; it replaces the field's initial 12.
            Interval = data.ElectrodeTopAndFontViewInterval;

            InitView();
        }

        /// <summary>
        /// 初始化各视图区域
        /// </summary>
        private void InitView()
        {
            // The scale comes first, because the view sizes and band heights depend on it.
            CalcScale();

            ElectrodeViewSize = new Size3D(ElectrodeSize.Length * ElectrodeScale,
                ElectrodeSize.Width * ElectrodeScale,
                ElectrodeSize.Height * ElectrodeScale);


            // The area height minus the interval is split between the top and front views in
            // proportion to their scaled width and height. Example: height 112, interval 12,
            // scaled width 30 and height 20 give val1 = 60 and val2 = 40.
            float val1 = (ElectrodeArea.Height - Interval) * (ElectrodeViewSize.Width / (ElectrodeViewSize.Width + ElectrodeViewSize.Height));
            float val2 = (ElectrodeArea.Height - Interval) * (ElectrodeViewSize.Height / (ElectrodeViewSize.Width + ElectrodeViewSize.Height));

            if (this.angleProjection == SheetProjectionAngle.First)
            {
                // Horizontal: both views start at the left edge of the area. The top view is
                // centered in a band of val1 at the top and the front view in val2 at the bottom.
                // Continuing the example, top Y = area Y + 30 − 15 and front Y = area Y + 112 − 20
                // − 10.
                if (this.isHorizontal)//电极横向
                {
                    this.ElectrodeTopView = new RectangleF(ElectrodeArea.X,
                        ElectrodeArea.Y + val1 / 2f - ElectrodeViewSize.Width / 2f,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Width);

                    this.ElectrodeFrontView = new RectangleF(ElectrodeArea.X,
                        ElectrodeArea.Y + ElectrodeArea.Height - val2 / 2f - ElectrodeViewSize.Height / 2f,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Height);
                }
                else//电极纵向
                {
                    // Vertical: both views are centered across the area width, with the top view
                    // flush with the area top and the front view flush with its bottom.
                    this.ElectrodeTopView = new RectangleF(ElectrodeArea.X + ElectrodeArea.Width / 2f - ElectrodeViewSize.Length / 2f,
                        ElectrodeArea.Y,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Width);

                    this.ElectrodeFrontView = new RectangleF(ElectrodeArea.X + ElectrodeArea.Width / 2f - ElectrodeViewSize.Length / 2f,
                        ElectrodeArea.Y + ElectrodeArea.Height - ElectrodeViewSize.Height,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Height);
                }
            }
            else
            {
                // Third angle swaps the bands: the top view is centered in val1 at the bottom of
                // the area and the front view in val2 at the top. The vertical case also centers
                // both views across the width.
                if (this.isHorizontal)//电极横向
                {
                    this.ElectrodeTopView = new RectangleF(ElectrodeArea.X,
                        ElectrodeArea.Y + ElectrodeArea.Height - val1 / 2f - ElectrodeViewSize.Width / 2f,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Width);

                    this.ElectrodeFrontView = new RectangleF(ElectrodeArea.X,
                       ElectrodeArea.Y + val2 / 2f - ElectrodeViewSize.Height / 2f,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Height);
                }
                else
                {
                    this.ElectrodeTopView = new RectangleF(ElectrodeArea.X + ElectrodeArea.Width / 2f - ElectrodeViewSize.Length / 2f,
                      ElectrodeArea.Y + ElectrodeArea.Height - val1 / 2f - ElectrodeViewSize.Width / 2f,
                      ElectrodeViewSize.Length,
                      ElectrodeViewSize.Width);

                    this.ElectrodeFrontView = new RectangleF(ElectrodeArea.X + ElectrodeArea.Width / 2f - ElectrodeViewSize.Length / 2f,
                        ElectrodeArea.Y + val2 / 2f - ElectrodeViewSize.Height / 2f,
                        ElectrodeViewSize.Length,
                        ElectrodeViewSize.Height);
                }
            }
        }

        /// <summary>
        /// 获取电极顶视图区域
        /// </summary>
        /// <returns></returns>
        public RectangleF GetElectrodeTopView()
        {
            return ElectrodeTopView;
        }

        /// <summary>
        /// 电极正视图矩形
        /// </summary>
        /// <returns></returns>
        public RectangleF GetElectrodeFrontView()
        {
            return ElectrodeFrontView;
        }

        /// <summary>
        /// 电极视图缩放系数
        /// </summary>
        /// <returns></returns>
        public double GetElectrodeViewScale()
        {
            return ElectrodeScale;
        }

        /// <summary>
        /// 测试画区域框
        /// </summary>
        public void DrawTest()
        {
            // Outlines the area and both view rectangles on the drawing through DwgUtils, for
            // checking the layout.
            DwgUtils.DrawRectangle(ElectrodeArea);
            DwgUtils.DrawRectangle(ElectrodeTopView);
            DwgUtils.DrawRectangle(ElectrodeFrontView);
        }


        /// <summary>
        /// 计算缩放比例大小
        /// </summary>
        private void CalcScale()
        {
            // The scale is the smaller of (area height minus interval) over (width plus height)
            // and area width over length. Example: an electrode 40 × 20 × 10 in an area 100 wide
            // and 112 high with interval 12 gives 100/30 ≈ 3.33 and 100/40 = 2.5, so 2.5 is used.
            Size3D electrodeSize = ElectrodeSize;

            float val1 = electrodeSize.Width + electrodeSize.Height;
            //不考虑（清角深度）
            float xDimension = electrodeSize.Length;

            // isHorizontal is true when the length is at least width plus height; it selects
            // between the left-aligned and centered placements in InitView.
            if (val1 > xDimension)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }

            //电极宽高尺寸作为比较对像
            float val2 = (ElectrodeArea.Height - Interval) / val1;
            //区域宽作为比较对像
            float val3 = ElectrodeArea.Width / xDimension;
            //缩放比例为电极宽高与区域宽之间的较小缩放比例
            ElectrodeScale = (float)Math.Min(val2, val3);
        }
    }
}
