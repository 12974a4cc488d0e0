/*
 * Fits a combined electrode-and-part footprint into the sheet's part area, then builds and spaces
 * coordinate dimensions for the part's top and front views. Construction runs the layout at once:
 * one uniform scale comes from the tighter of the area's height and width budgets, and the top and
 * front rectangles are placed by projection angle and by a footprint-shape test.
 * InitPartTopViewCoordinate fills four shared lists with horizontal and vertical coordinate
 * dimensions, and its closing pass sorts each side, drops duplicates and staggers labels so they
 * keep a fixed gap. InitPartFrontViewCoordinate uses local lists instead: it stacks Z labels in a
 * left column for the part and a right column for electrodes, then places the part angle label.
 * The remaining getters return stored rectangles or derive fit-to-box scales for the isometric,
 * datum zoom and side views from ElectrodeDrawData.
 */
using GalnoZo.Config;
using ValvaNia.Entity;
using ValvaNia.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
    public class ElectordePartAreaLayout
    {
        /// <summary>
        /// Set by checkCanReversePart. It is true when the unscaled footprint's Length is at least
        /// Width plus Height, and it selects the left-aligned, proportionally banded placement in
        /// LayoutSheetPartArea.
        /// </summary>
        bool IsPartAreaReverse = false;
        /// <summary>
        /// The footprint multiplied by PartViewScale, giving the sheet-space sizes of the views. It
        /// is filled in LayoutSheetPartArea after the scale is known.
        /// </summary>
        ValvaNia.Entity.Size3D ElectrodeAndPartSize2D = null;
        /// <summary>
        /// 视图比例
        /// </summary>
        float PartViewScale = 1.0f;
        /// <summary>
        /// 电极设置
        /// </summary>
        public GalnoZo.Config.ElectrodeDrawingConfig DrawingConfig { get; set; }

        /// <summary>
        /// Sheet rectangles for the top and front views, each sized to the scaled footprint: Length
        /// by Width for the top view and Length by Height for the front view. Both are set in
        /// LayoutSheetPartArea and returned by the view getters.
        /// </summary>
        RectangleF Top_PB, Front_PB;
        /// <summary>
        /// Top_PB grown by ReferenceAngleTagsWidth on every side. For example, a 90x30 box with a
        /// tag width of 4 becomes 98x38. Here it is only drawn by DrawTest.
        /// </summary>
        RectangleF Top_Base;
        /// <summary>
        /// 电极尺寸
        /// </summary>
        ElectrodeDrawData ElectrodeDrawingData;

        /// <summary>
        /// Filled by InitPartTopViewCoordinate with the horizontal origin, horizontal electrode
        /// coordinates whose X is below 0, and the part's left edge.
        /// </summary>
        List<DimensionObject> TopXPositiveCoordinates;
        /// <summary>
        /// Holds the same horizontal origin object as the list above, horizontal electrode
        /// coordinates whose X is 0 or more, and the part's right edge.
        /// </summary>
        List<DimensionObject> FrontXPositiveCoordinates;
        /// <summary>
        /// Holds the vertical origin, vertical electrode coordinates whose Y is 0 or more, and the
        /// part's top edge.
        /// </summary>
        List<DimensionObject> TopYNegativeCoordinates;
        /// <summary>
        /// Holds the same vertical origin object as the list above, vertical electrode coordinates
        /// whose Y is below 0, and the part's bottom edge. None of the four lists is ever cleared,
        /// so a repeated InitPartTopViewCoordinate call also re-sorts and re-spaces the entries
        /// left by earlier calls.
        /// </summary>
        List<DimensionObject> FrontZNegativeCoordinates;

        /// <summary>
        /// Runs the layout immediately, so the view rectangles and the scale are ready as soon as
        /// the object exists. The dimension lists stay empty until InitPartTopViewCoordinate is
        /// called with view data.
        /// </summary>
        public ElectordePartAreaLayout(ElectrodeDrawData data, ElectrodeDrawingConfig drawingConfig)
        {
            ElectrodeDrawingData = data;
            this.DrawingConfig = drawingConfig;
            TopXPositiveCoordinates = new List<DimensionObject>();
            FrontXPositiveCoordinates = new List<DimensionObject>();
            TopYNegativeCoordinates = new List<DimensionObject>();
            FrontZNegativeCoordinates = new List<DimensionObject>();
            LayoutSheetPartArea();
        }
        /// <summary>
        /// 规划图框零件区域   
        /// 视图布局在零件区域内
        /// </summary>
        private void LayoutSheetPartArea()
        {
            // Must come first because it sets both IsPartAreaReverse and PartViewScale, and every
            // size and position below depends on them.
            checkCanReversePart();

            // Worked example: a footprint of 120x40x25 at scale 1.5 becomes 180x60x37.5.
            ElectrodeAndPartSize2D = new ValvaNia.Entity.Size3D((float)ElectrodeDrawingData.ElectrodeAndPartSize.Length * PartViewScale,
                ElectrodeDrawingData.ElectrodeAndPartSize.Width * PartViewScale,
                ElectrodeDrawingData.ElectrodeAndPartSize.Height * PartViewScale);

            // Splits the part area height between the top and front views in proportion to the
            // scaled Width and Height. With a height of 150, Width 60 and Height 37.5, the top
            // band is 150*60/97.5 ≈ 92.3 and the front band is ≈ 57.7. These bands are used only
            // when IsPartAreaReverse is true.
            float TopView_PW_Height = (float)(ElectrodeDrawingData.PartArea.Height * (ElectrodeAndPartSize2D.Width / (ElectrodeAndPartSize2D.Width + ElectrodeAndPartSize2D.Height)));
            float FrontView_PL_Width = (float)(ElectrodeDrawingData.PartArea.Height * (ElectrodeAndPartSize2D.Height / (ElectrodeAndPartSize2D.Width + ElectrodeAndPartSize2D.Height)));


            // First angle puts the top view on the PartArea.Y side and the front view on the
            // opposite edge. Any other projection angle swaps the two sides.
            if (ElectrodeDrawingData.ProjectionAngle == SheetProjectionAngle.First)
            {

                // Reverse placement: both views start one margin (coordinate dimension width plus
                // tag width) in from PartArea.X, and each is centred in its own band. With the
                // numbers above, the top view's Y is PartArea.Y + 92.3/2 - 60/2 ≈ PartArea.Y +
                // 16.2.
                if (IsPartAreaReverse)
                {
                    Top_PB = new RectangleF(
                    ElectrodeDrawingData.PartArea.X
                    + ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                     ElectrodeDrawingData.PartArea.Y + TopView_PW_Height / 2 - ElectrodeAndPartSize2D.Width / 2,
                     ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Width);

                    Front_PB = new RectangleF(
                    ElectrodeDrawingData.PartArea.X
                    + ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                     ElectrodeDrawingData.PartArea.Y + ElectrodeDrawingData.PartArea.Height - FrontView_PL_Width / 2 - ElectrodeAndPartSize2D.Height / 2,
                     ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Height);
                }
                else
                {
                    // Normal placement: both views are centred horizontally in the part area, and
                    // the top view sits one margin in from PartArea.Y.
                    Top_PB = new RectangleF(
                    ElectrodeDrawingData.PartArea.X
                    + ElectrodeDrawingData.PartArea.Width / 2 - ElectrodeAndPartSize2D.Length / 2,
                    ElectrodeDrawingData.PartArea.Y
                    + ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                    ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Width);

                    // The front view sits flush on the far edge, so its far side equals PartArea.Y
                    // + PartArea.Height.
                    Front_PB = new RectangleF(
                  ElectrodeDrawingData.PartArea.X
                  + ElectrodeDrawingData.PartArea.Width / 2 - ElectrodeAndPartSize2D.Length / 2,
                  ElectrodeDrawingData.PartArea.Y + ElectrodeDrawingData.PartArea.Height
                    - ElectrodeAndPartSize2D.Height,
                  ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Height);
                }
            }
            else
            {
                if (IsPartAreaReverse)
                {
                    // Mirror of the first-angle reverse case: the top view's band now lies at the
                    // far edge and the front view's band at PartArea.Y.
                    Top_PB = new RectangleF(
                    ElectrodeDrawingData.PartArea.X
                    + ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                     ElectrodeDrawingData.PartArea.Y + ElectrodeDrawingData.PartArea.Height - TopView_PW_Height / 2 - ElectrodeAndPartSize2D.Width / 2,
                     ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Width);

                    Front_PB = new RectangleF(
                    ElectrodeDrawingData.PartArea.X
                    + ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                     ElectrodeDrawingData.PartArea.Y + FrontView_PL_Width / 2 - ElectrodeAndPartSize2D.Height / 2,
                     ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Height);
                }
                else
                {
                    // The top view sits one margin in from the far edge, so its Y is PartArea.Y +
                    // Height - Width - margin.
                    Top_PB = new RectangleF(
                    ElectrodeDrawingData.PartArea.X
                    + ElectrodeDrawingData.PartArea.Width / 2 - ElectrodeAndPartSize2D.Length / 2,
                    ElectrodeDrawingData.PartArea.Y + ElectrodeDrawingData.PartArea.Height - ElectrodeAndPartSize2D.Width
                    - ElectrodeDrawingData.CoordinaterDimensionSize.Width - (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                    ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Width);

                    // The front view sits flush on PartArea.Y with no margin.
                    Front_PB = new RectangleF(
                  ElectrodeDrawingData.PartArea.X
                  + ElectrodeDrawingData.PartArea.Width / 2 - ElectrodeAndPartSize2D.Length / 2,
                  ElectrodeDrawingData.PartArea.Y,
                  ElectrodeAndPartSize2D.Length, ElectrodeAndPartSize2D.Height);
                }
            }



            // Built from the final Top_PB, so it must follow the branch above. It does not change
            // either returned view rectangle.
            Top_Base = new RectangleF(
                                    Top_PB.X - (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                                    Top_PB.Y - (float)ElectrodeDrawingData.ReferenceAngleTagsWidth,
                                    Top_PB.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth * 2,
                                    Top_PB.Height + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth * 2
                                    );


        }

        /// <summary>
        /// Decides the orientation and the view scale from the unscaled footprint. The layout is
        /// reverse when Length is at least Width + Height: for example, 120 against 40+25=65 gives
        /// reverse, while 50 against 65 does not.
        /// </summary>
        private void checkCanReversePart()
        {
            Entity.Size3D size = ElectrodeDrawingData.ElectrodeAndPartSize;
            float TopviewWidthHeightAdd = size.Width + size.Height;
            float FrontviewLength = size.Length;
            if (TopviewWidthHeightAdd > FrontviewLength)
            {
                IsPartAreaReverse = false;
            }
            else
            {
                IsPartAreaReverse = true;
            }

            // Height budget: the part area height minus one margin on each side, divided by
            // Width+Height because the top and front views stack along this direction. With a
            // height of 150 and a margin of 6+4=10, this is 130/65 = 2.
            float PartViewScaleTemp1 = (ElectrodeDrawingData.PartArea.Height - (ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth) * 2) / TopviewWidthHeightAdd;

            //零件长度测量
            float TopviewLFWH_CoorTagMargin = (ElectrodeDrawingData.PartArea.Width - (ElectrodeDrawingData.CoordinaterDimensionSize.Width + (float)ElectrodeDrawingData.ReferenceAngleTagsWidth) * 2) / FrontviewLength;

            // Taking the smaller budget keeps the views inside the area in both directions. With a
            // width of 200, the width budget is 180/120 = 1.5, so the scale becomes 1.5. A zero
            // Width+Height or Length is a float division, so it yields an infinite or NaN ratio
            // instead of an exception.
            PartViewScale = Math.Min(PartViewScaleTemp1, TopviewLFWH_CoorTagMargin);
        }

        /// <summary>
        /// 获取当前电极缩放比例
        /// </summary>
        public double GetPartViewScale()
        {
            // Returns the float fixed during construction, widened to double. Nothing in the class
            // changes it afterwards.
            return PartViewScale;
        }

        /// <summary>
        /// 零件及电极顶视图
        /// </summary>
        public RectangleF GetElectrodeAndPartPartTopView()
        {
            // Valid from construction onward. Its size is the scaled Length by the scaled Width.
            return Top_PB;
        }

        /// <summary>
        ///零件及电极前视图
        /// </summary>
        public RectangleF GetElectrodeAndPartFrontView()
        {
            return Front_PB;
        }

        /// <summary>
        /// Adds dimensions both to viewD.DimensionObjects and to the four class lists, then runs
        /// the spacing pass. The origin pair is marked IsOrigin, which the spacing pass checks to
        /// decide whether each side's two lists are spaced independently or as one chain.
        /// </summary>
        public void InitPartTopViewCoordinate(ViewData viewD)
        {
            SheetData sdata = viewD.ParentSheetData;
            DimensionObject dimObj = null;
            double dimObjX = 0, dimObjY = 0;
            dimObj = new DimensionObject();
            dimObj.IsCoordinate = true;
            dimObj.IsOrigin = true;
            dimObj.DimensionType = DimensionTypeEnum.Horizontal;
            dimObj.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            // CalcDimensionLocation also sets DimensionPosition to Top or Bottom by comparing the
            // point's Y with the box centre, and that position decides which side pass handles the
            // label.
            dimObj.DimensionLocation = CalcDimensionLocation(viewD, dimObj, DrawingConfig.ReferenceAngleTagsWidth);
            dimObj.DimText = DrawingConfig.PartViewZeroAdditionalText;
            viewD.DimensionObjects.Add(dimObj);
            // The same horizontal origin object goes into both X lists, so either list's pass for
            // that side can find it.
            TopXPositiveCoordinates.Add(dimObj);
            FrontXPositiveCoordinates.Add(dimObj);

            dimObj = new DimensionObject();
            dimObj.IsCoordinate = true;
            dimObj.IsOrigin = true;
            dimObj.DimensionType = DimensionTypeEnum.Vertical;
            dimObj.Object1 = viewD.ParentSheetData.PartCenterDimPoint;
            dimObj.DimensionLocation = CalcDimensionLocation(viewD, dimObj, DrawingConfig.ReferenceAngleTagsWidth);
            dimObj.DimText = DrawingConfig.PartViewZeroAdditionalText;
            viewD.DimensionObjects.Add(dimObj);
            // The vertical origin is shared the same way by the two Y lists.
            TopYNegativeCoordinates.Add(dimObj);
            FrontZNegativeCoordinates.Add(dimObj);


            //在顶视图下级添加坐标视图

            InitPartTopViewElectrodeCoordinate(viewD);

            // External dimensions to the part's edges are optional. Each is added only when its
            // edge differs from the centre point at 2 decimals, so a centre lying on an edge does
            // not get a second label for the same coordinate.
            bool IsShowExternalCoordinate = DrawingConfig.IsPartViewShowsExternalDimensions;

            //零件最左边到中心点
            if (IsShowExternalCoordinate)
            {
                if (Math.Round(sdata.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sdata.PartLeftTopPoint.WcsPoint[0], 2))
                {
                    dimObj = new DimensionObject();
                    dimObj.IsCoordinate = true;
                    dimObj.DimensionType = DimensionTypeEnum.Horizontal;
                    dimObj.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                    dimObj.DimensionPosition = DimensionPositionEnum.Top;
                    // X maps the point into the view as the view centre plus the point's offset
                    // from the box centre times the view scale. For example, a box from X -50 to
                    // 50, point X -50, scale 2 and view centre 100 gives 0. Y is the same row that
                    // CalcDimensionLocation uses for Top, which is why DimensionPosition is set
                    // directly here.
                    dimObjX = viewD.ViewCenterPoint[0] + (dimObj.Object1.X - ((sdata.PartsViewBox.WcsMaxX - sdata.PartsViewBox.WcsMinX) / 2 + sdata.PartsViewBox.WcsMinX)) * viewD.Scale;
                    dimObjY = viewD.ViewCenterPoint[1] + sdata.PartsViewBox.WcsWidth / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                    dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                    viewD.DimensionObjects.Add(dimObj);
                    // The left edge joins the list that holds negative-X electrode coordinates,
                    // and the right edge below joins the other X list.
                    TopXPositiveCoordinates.Add(dimObj);
                }
                //零件最右边到中心
                if (Math.Round(sdata.PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(sdata.PartRightTopPoint.WcsPoint[0], 2))
                {
                    dimObj = new DimensionObject();
                    dimObj.IsCoordinate = true;
                    dimObj.DimensionType = DimensionTypeEnum.Horizontal;
                    dimObj.Object1 = viewD.ParentSheetData.PartRightTopPoint;
                    dimObj.DimensionPosition = DimensionPositionEnum.Top;
                    dimObjX = viewD.ViewCenterPoint[0] + (dimObj.Object1.X - ((sdata.PartsViewBox.WcsMaxX - sdata.PartsViewBox.WcsMinX) / 2 + sdata.PartsViewBox.WcsMinX)) * viewD.Scale;
                    dimObjY = viewD.ViewCenterPoint[1] + sdata.PartsViewBox.WcsWidth / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                    dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                    viewD.DimensionObjects.Add(dimObj);
                    FrontXPositiveCoordinates.Add(dimObj);
                }

                //零件顶端到中心
                if (Math.Round(sdata.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sdata.PartLeftTopPoint.WcsPoint[1], 2))
                {
                    dimObj = new DimensionObject();
                    dimObj.IsCoordinate = true;
                    dimObj.DimensionType = DimensionTypeEnum.Vertical;
                    dimObj.Object1 = viewD.ParentSheetData.PartLeftTopPoint;
                    dimObj.DimensionPosition = DimensionPositionEnum.Left;
                    // The top and bottom edges both go in the Left column used by
                    // CalcDimensionLocation, with Y mapped the same way X is mapped above.
                    dimObjX = viewD.ViewCenterPoint[0] - sdata.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                    dimObjY = viewD.ViewCenterPoint[1] + (dimObj.Object1.Y - ((sdata.PartsViewBox.WcsMaxY - sdata.PartsViewBox.WcsMinY) / 2 + sdata.PartsViewBox.WcsMinY)) * viewD.Scale;
                    dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                    viewD.DimensionObjects.Add(dimObj);
                    TopYNegativeCoordinates.Add(dimObj);
                }
                //零件底到中心
                if (Math.Round(sdata.PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(sdata.PartLeftBottomPoint.WcsPoint[1], 2))
                {
                    dimObj = new DimensionObject();
                    dimObj.IsCoordinate = true;
                    dimObj.DimensionType = DimensionTypeEnum.Vertical;
                    dimObj.Object1 = viewD.ParentSheetData.PartLeftBottomPoint;
                    dimObj.DimensionPosition = DimensionPositionEnum.Left;
                    dimObjX = viewD.ViewCenterPoint[0] - sdata.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                    dimObjY = viewD.ViewCenterPoint[1] + (dimObj.Object1.Y - ((sdata.PartsViewBox.WcsMaxY - sdata.PartsViewBox.WcsMinY) / 2 + sdata.PartsViewBox.WcsMinY)) * viewD.Scale;
                    dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                    viewD.DimensionObjects.Add(dimObj);
                    FrontZNegativeCoordinates.Add(dimObj);
                }

            }


            // Must run after every dimension has been added, because sorting, duplicate removal
            // and spacing each look at whole lists.
            PartReShowCoordinatesTopView(viewD);

        }


        /// <summary>
        /// Builds the front view's vertical Z dimensions on local lists and does not touch the four
        /// class lists. Z values map to sheet Y, and labels are stacked in a left column for the
        /// part and a right column for the electrodes.
        /// </summary>
        public void InitPartFrontViewCoordinate(ViewData viewD)
        {
            // The origin goes into both lists. After sorting, xValue1 is spaced upward and xValue2
            // downward.
            List<DimensionObject> xValue1 = new List<DimensionObject>();
            List<DimensionObject> xValue2 = new List<DimensionObject>();
            SheetData sdata = viewD.ParentSheetData;
            DimensionObject dimObj = null;
            double dimObjX = 0, dimObjY = 0;

            //零件基点
            dimObj = new DimensionObject();
            dimObj.IsCoordinate = true;
            dimObj.DimensionType = DimensionTypeEnum.Vertical;
            dimObj.Object1 = sdata.PartCenterDimPoint;
            dimObj.DimText = DrawingConfig.PartViewZeroAdditionalText;


            dimObjX = viewD.ViewCenterPoint[0] - sdata.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
            // Y maps Z around the box's middle: half the box's Z span minus the point's depth
            // below WcsMaxZ, times the scale. With Z from -30 to 10, point Z 0 and scale 2, this
            // is (20 - 10) * 2 = 20 above the view centre's Y.
            dimObjY = viewD.ViewCenterPoint[1] + ((sdata.PartsViewBox.WcsMaxZ - sdata.PartsViewBox.WcsMinZ) / 2 - (sdata.PartsViewBox.WcsMaxZ - dimObj.Object1.WcsPoint[2])) * viewD.Scale;
            dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
            viewD.DimensionObjects.Add(dimObj);
            xValue1.Add(dimObj);
            xValue2.Add(dimObj);


            bool IsShowExternalCoordinate = DrawingConfig.IsPartViewShowsExternalDimensions;
            //零件z上限点到中心点
            if (IsShowExternalCoordinate)
            {
                // The max-Z and min-Z points are added only when they differ from the centre at 2
                // decimals. Each goes to xValue1 when Object1.Z is 0 or more and to xValue2
                // otherwise.
                if (Math.Round(sdata.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sdata.PartCenterMaxZPoint.WcsPoint[2], 2))
                {
                    dimObj = new DimensionObject();
                    dimObj.IsCoordinate = true;
                    dimObj.DimensionType = DimensionTypeEnum.Vertical;
                    dimObj.Object1 = sdata.PartCenterMaxZPoint;

                    dimObjX = viewD.ViewCenterPoint[0] - sdata.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                    dimObjY = viewD.ViewCenterPoint[1] + ((sdata.PartsViewBox.WcsMaxZ - sdata.PartsViewBox.WcsMinZ) / 2 - (sdata.PartsViewBox.WcsMaxZ - dimObj.Object1.WcsPoint[2])) * viewD.Scale;
                    dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                    viewD.DimensionObjects.Add(dimObj);
                    if (dimObj.Object1.Z >= 0)
                    {

                        xValue1.Add(dimObj);
                    }
                    else
                    {
                        xValue2.Add(dimObj);
                    }
                }

                if (Math.Round(sdata.PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(sdata.PartCenterMinZPoint.WcsPoint[2], 2))
                {
                    dimObj = new DimensionObject();
                    dimObj.IsCoordinate = true;
                    dimObj.DimensionType = DimensionTypeEnum.Vertical;
                    dimObj.Object1 = sdata.PartCenterMinZPoint;

                    dimObjX = viewD.ViewCenterPoint[0] - sdata.PartsViewBox.WcsLength / 2 * viewD.Scale - DrawingConfig.ReferenceAngleTagsWidth;
                    dimObjY = viewD.ViewCenterPoint[1] + ((sdata.PartsViewBox.WcsMaxZ - sdata.PartsViewBox.WcsMinZ) / 2 - (sdata.PartsViewBox.WcsMaxZ - dimObj.Object1.WcsPoint[2])) * viewD.Scale;
                    dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                    viewD.DimensionObjects.Add(dimObj);

                    if (dimObj.Object1.Z >= 0)
                    {

                        xValue1.Add(dimObj);
                    }
                    else
                    {
                        xValue2.Add(dimObj);
                    }
                }

            }

            // xValue1 is sorted in the comparer's ascending direction and spaced with isSort
            // false, which raises Y. xValue2 is sorted in the descending direction and spaced with
            // isSort true, which lowers Y.
            CoordinateZComparer cmp1 = new CoordinateZComparer(SortingDirectionEnum.ASC);
            xValue1.Sort(cmp1);
            ChangeDimensionLocation4Y1(xValue1, false);

            cmp1 = new CoordinateZComparer(SortingDirectionEnum.DESC);
            xValue2.Sort(cmp1);
            ChangeDimensionLocation4Y1(xValue2, true);



            // Electrode labels sit in a separate right-hand column, so they are spaced on their
            // own list.
            InitPartFrontViewElectrodeCoordinate(viewD);

            // Runs last and returns at once unless the view is a PartFrontView whose workpiece has
            // angle face data.
            PartReShowCoordinatesFrontView(viewD);
        }



        /// <summary>
        /// Spaces a sorted list along sheet Y. The first entry stays put and anchors a cursor, and
        /// each later entry is moved to be at least CoordinaterDimensionSize.Height from the
        /// cursor: downward when isSort is true, upward when false. An entry already far enough
        /// keeps its place and becomes the new cursor. Example, spacing upward with Height 5: Y
        /// values 0, 3, 12 become 0, 5, 12.
        /// </summary>
        private void ChangeDimensionLocation4Y1(List<DimensionObject> dos, bool isSort)
        {
            double startChangeDimensionY = 0;
            for (int i = 0; i < dos.Count; i++)
            {
                if (i == 0)
                {
                    startChangeDimensionY = dos[i].DimensionLocation.Y;
                }
                else
                {
                    if (isSort)
                    {
                        double temptDimensionY = startChangeDimensionY - DrawingConfig.CoordinaterDimensionSize.Height;
                        if (dos[i].DimensionLocation.Y > temptDimensionY)
                        {
                            startChangeDimensionY = temptDimensionY;
                            dos[i].DimensionLocation = new NXOpen.Point3d(dos[i].DimensionLocation.X, startChangeDimensionY, 0);
                        }
                        else
                        {
                            startChangeDimensionY = dos[i].DimensionLocation.Y;
                        }
                    }
                    else
                    {

                        double temptDimensionY = startChangeDimensionY + DrawingConfig.CoordinaterDimensionSize.Height;
                        if (dos[i].DimensionLocation.Y < temptDimensionY)
                        {
                            startChangeDimensionY = temptDimensionY;
                            dos[i].DimensionLocation = new NXOpen.Point3d(dos[i].DimensionLocation.X, startChangeDimensionY, 0);
                        }
                        else
                        {
                            startChangeDimensionY = dos[i].DimensionLocation.Y;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Labels each distinct electrode end Z once. Coordinates are keyed by EndCenter Z rounded
        /// to 3 decimals, and only the first electrode for each key is kept; for example, 5.0004
        /// and 5.0001 share the key 5.000.
        /// </summary>
        private void InitPartFrontViewElectrodeCoordinate(ViewData viewD)
        {
            List<DimensionObject> xValue1 = new List<DimensionObject>();
            SheetData sdata = viewD.ParentSheetData;
            Dictionary<double, ElectrodeCoordinate> dic = new Dictionary<double, ElectrodeCoordinate>();

            foreach (ElectrodeCoordinate ec in sdata.ElectrodeCoordinates)
            {

                double v = Math.Round(ec.EndCenter.WcsPoint[2], 3);
                if (!dic.ContainsKey(v))
                {
                    dic.Add(v, ec);
                }
            }

            DimensionObject dimObj;
            double dimObjX = 0, dimObjY = 0;
            // Each kept electrode gives two right-column labels: its end centre with
            // ManualBothPlacedSeparately tolerance, and its centre-bottom point with no tolerance.
            foreach (var kv in dic)
            {
                dimObj = new DimensionObject();
                dimObj.IsCoordinate = true;
                dimObj.DimensionType = DimensionTypeEnum.Vertical;
                dimObj.Object1 = kv.Value.EndCenter;
                dimObj.ToleranceType = NXOpen.Annotations.ToleranceType.ManualBothPlacedSeparately;
                // X is one tag width beyond the box's right edge, mirroring the left column used
                // for the part's Z labels.
                dimObjX = viewD.ViewCenterPoint[0] + sdata.PartsViewBox.WcsLength / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                dimObjY = viewD.ViewCenterPoint[1] + ((sdata.PartsViewBox.WcsMaxZ - sdata.PartsViewBox.WcsMinZ) / 2 -
                    (sdata.PartsViewBox.WcsMaxZ - dimObj.Object1.WcsPoint[2])) * viewD.Scale;
                dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                viewD.DimensionObjects.Add(dimObj);
                xValue1.Add(dimObj);
                dimObj = new DimensionObject();
                dimObj.IsCoordinate = true;
                dimObj.DimensionType = DimensionTypeEnum.Vertical;
                dimObj.Object1 = kv.Value.ElectrodeCenterBottomPoint;
                dimObj.ToleranceType = NXOpen.Annotations.ToleranceType.None;
                dimObjX = viewD.ViewCenterPoint[0] + sdata.PartsViewBox.WcsLength / 2 * viewD.Scale + DrawingConfig.ReferenceAngleTagsWidth;
                dimObjY = viewD.ViewCenterPoint[1] + ((sdata.PartsViewBox.WcsMaxZ - sdata.PartsViewBox.WcsMinZ) / 2 -
                    (sdata.PartsViewBox.WcsMaxZ - dimObj.Object1.WcsPoint[2])) * viewD.Scale;
                dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
                viewD.DimensionObjects.Add(dimObj);
                xValue1.Add(dimObj);
            }

            // Sorting sets a Z order that does not depend on dictionary enumeration. The labels
            // are then pushed downward with the fixed gap.
            CoordinateZComparer cmp1 = new CoordinateZComparer(SortingDirectionEnum.DESC);
            xValue1.Sort(cmp1);


            ChangeDimensionLocation4Y1(xValue1, true);

        }



        /// <summary>
        /// Per-side clean-up for the top view: for each list and each of its two sides, it selects,
        /// sorts, drops duplicates and spaces. Two lists that share a side are chained. The first
        /// is spaced moving down its axis and returns its anchor. The second is spaced moving up,
        /// starting from that anchor when the side has no origin, or from its own first entry
        /// otherwise.
        /// </summary>
        private void PartReShowCoordinatesTopView(ViewData viewD)
        {
            var temDimensionList = TopXPositiveCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Top).ToList();
            DimensionObject firstTemDimensionObject = temDimensionList.FirstOrDefault(f => f.IsOrigin);
            // For the top and bottom sides, the origin is checked before duplicate removal. For
            // the left and right sides it is checked after, so an origin removed there counts as
            // absent.
            bool isTopOriginMissing = firstTemDimensionObject == null;
            CoordinateComparer tmpCmp32 = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.DESC, SortingDirectionEnum.DESC);
            temDimensionList.Sort(tmpCmp32);
            ReExportCleanDimensionValue(temDimensionList, true, viewD);
            // Returns the first entry's X, or 0 when this side has no entries, and that value
            // becomes the start for the chained list.
            double topStartX = ChangeDimensionLocation4X(temDimensionList, true, false, viewD, 0);


            // The bottom side uses the same first comparer direction but the opposite second one,
            // and is chained the same way through bottomStartX.
            temDimensionList = TopXPositiveCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Bottom).ToList();
            firstTemDimensionObject = temDimensionList.FirstOrDefault(f => f.IsOrigin);
            bool isBottomOriginMissing = firstTemDimensionObject == null;
            tmpCmp32 = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.DESC, SortingDirectionEnum.ASC);
            temDimensionList.Sort(tmpCmp32);
            ReExportCleanDimensionValue(temDimensionList, true, viewD);
            double bottomStartX = ChangeDimensionLocation4X(temDimensionList, true, false, viewD, 0);



            temDimensionList = FrontXPositiveCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Top).ToList();
            tmpCmp32 = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.ASC, SortingDirectionEnum.DESC);
            temDimensionList.Sort(tmpCmp32);
            ReExportCleanDimensionValue(temDimensionList, true, viewD);
            // When the origin is present, each list anchors on its own first entry. When it is
            // absent, this list's first entry is also kept at least one gap beyond topStartX.
            ChangeDimensionLocation4X(temDimensionList, false, isTopOriginMissing, viewD, topStartX);



            temDimensionList = FrontXPositiveCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Bottom).ToList();

            tmpCmp32 = new CoordinateComparer(SortingTypeEnum.X, SortingDirectionEnum.ASC, SortingDirectionEnum.ASC);
            temDimensionList.Sort(tmpCmp32);
            ReExportCleanDimensionValue(temDimensionList, true, viewD);
            ChangeDimensionLocation4X(temDimensionList, false, isBottomOriginMissing, viewD, bottomStartX);


            // Along Y, FrontZNegativeCoordinates is spaced first, moving down, and
            // TopYNegativeCoordinates continues from its anchor, moving up.
            temDimensionList = FrontZNegativeCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Left).ToList();
            CoordinateComparer tmpCmp31 = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.ASC, SortingDirectionEnum.DESC);
            temDimensionList.Sort(tmpCmp31);
            ReExportCleanDimensionValue(temDimensionList, false, viewD);
            firstTemDimensionObject = temDimensionList.FirstOrDefault(f => f.IsOrigin);
            bool isLeftOriginMissing = firstTemDimensionObject == null;
            double leftStartY = ChangeDimensionLocation4Y(temDimensionList, true, false, viewD, 0);

            temDimensionList = FrontZNegativeCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Right).ToList();
            tmpCmp31 = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.DESC, SortingDirectionEnum.DESC);
            temDimensionList.Sort(tmpCmp31);
            ReExportCleanDimensionValue(temDimensionList, false, viewD);
            firstTemDimensionObject = temDimensionList.FirstOrDefault(f => f.IsOrigin);
            bool isRightOriginMissing = firstTemDimensionObject == null;
            double rightStartY = ChangeDimensionLocation4Y(temDimensionList, true, false, viewD, 0);

            temDimensionList = TopYNegativeCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Left).ToList();
            tmpCmp31 = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.ASC, SortingDirectionEnum.ASC);
            temDimensionList.Sort(tmpCmp31);
            ReExportCleanDimensionValue(temDimensionList, false, viewD);
            ChangeDimensionLocation4Y(temDimensionList, false, isLeftOriginMissing, viewD, leftStartY);


            temDimensionList = TopYNegativeCoordinates.Where(v => v.DimensionPosition == DimensionPositionEnum.Right).ToList();
            tmpCmp31 = new CoordinateComparer(SortingTypeEnum.Y, SortingDirectionEnum.DESC, SortingDirectionEnum.ASC);
            temDimensionList.Sort(tmpCmp31);
            ReExportCleanDimensionValue(temDimensionList, false, viewD);
            ChangeDimensionLocation4Y(temDimensionList, false, isRightOriginMissing, viewD, rightStartY);

        }


        /// <summary>
        /// 整理，左右尺寸对像重叠的坐标
        /// </summary>
        /// <param name="temDimensionList"></param>
        /// <param name="isLeftToBottom"></param>
        /// <param name="viewD"></param>
        private void ReExportCleanDimensionValue(List<DimensionObject> temDimensionList, bool isLeftToBottom, ViewData viewD)
        {
            // Drops duplicate coordinates from a sorted list. Each entry whose X (isLeftToBottom
            // true) or Y (false), rounded to 3 decimals, equals the next entry's value is removed
            // from the list and from viewD.DimensionObjects, so in a run of equal values only the
            // last entry survives. Example: X values 10.0004, 10.0001, 12 drop the first. Only
            // neighbours are compared, so the caller must sort first. The class lists still hold
            // removed objects.
            List<DimensionObject> ParentListTem = new List<DimensionObject>();
            DimensionObject parentObject = null;
            for (int i = 0; i < temDimensionList.Count; i++)
            {
                if (parentObject == null)
                {
                    parentObject = temDimensionList[i];
                }
                else
                {
                    DimensionObject itemTem = parentObject;
                    if (isLeftToBottom)
                    {
                        // Compares the geometry point Object1 rather than the placed location, so
                        // two labels for the same coordinate collapse even when they were placed
                        // apart.
                        if (Math.Round(itemTem.Object1.X, 3) == Math.Round(temDimensionList[i].Object1.X, 3))
                        {

                            ParentListTem.Add(itemTem);
                        }
                    }
                    else
                    {
                        if (Math.Round(itemTem.Object1.Y, 3) == Math.Round(temDimensionList[i].Object1.Y, 3))
                        {

                            ParentListTem.Add(itemTem);
                        }
                    }
                    parentObject = temDimensionList[i];
                }

            }
            // Removal waits until the scan ends, so indices stay valid while the loop is
            // iterating.
            foreach (DimensionObject v in ParentListTem)
            {
                viewD.DimensionObjects.Remove(v);
                temDimensionList.Remove(v);
            }
        }

        /// <summary>
        /// Along-Y spacing that can continue a chain. When isDeleteOrigin is false, the first entry
        /// anchors and its Y is returned. When it is true, every entry, including the first, is
        /// spaced from the passed startChangeDimensionY and 0 is returned. Example, spacing
        /// downward with Height 5 from a start of 20 with isDeleteOrigin true: Y values 18, 10
        /// become 15, 10.
        /// </summary>
        private double ChangeDimensionLocation4Y(List<DimensionObject> all, bool isSort, bool isDeleteOrigin, ViewData viewD, double startChangeDimensionY)
        {

            double startCalcCount = 0;
            for (int i = 0; i < all.Count; i++)
            {
                if (i == 0 && isDeleteOrigin == false)
                {
                    startChangeDimensionY = all[i].DimensionLocation.Y;
                    startCalcCount = startChangeDimensionY;
                }
                else
                {
                    if (isSort)
                    {
                        double temptDimensionY = startChangeDimensionY - DrawingConfig.CoordinaterDimensionSize.Height;
                        if (all[i].DimensionLocation.Y > temptDimensionY)
                        {
                            startChangeDimensionY = temptDimensionY;
                            all[i].DimensionLocation = new NXOpen.Point3d(all[i].DimensionLocation.X, startChangeDimensionY, 0);
                        }
                        else
                        {
                            startChangeDimensionY = all[i].DimensionLocation.Y;
                        }
                    }
                    else
                    {

                        double temptDimensionY = startChangeDimensionY + DrawingConfig.CoordinaterDimensionSize.Height;
                        if (all[i].DimensionLocation.Y < temptDimensionY)
                        {
                            startChangeDimensionY = temptDimensionY;
                            all[i].DimensionLocation = new NXOpen.Point3d(all[i].DimensionLocation.X, startChangeDimensionY, 0);
                        }
                        else
                        {
                            startChangeDimensionY = all[i].DimensionLocation.Y;
                        }
                    }
                }
            }
            return startCalcCount;
        }



        /// <summary>
        /// The X counterpart of ChangeDimensionLocation4Y, with the same anchoring and return
        /// rules. The gap along X is also CoordinaterDimensionSize.Height, and the
        /// startChangeDimensionY parameter carries an X value.
        /// </summary>
        private double ChangeDimensionLocation4X(List<DimensionObject> all, bool isSort, bool isDeleteOrigin, ViewData viewD, double startChangeDimensionY)
        {

            double startCalcCount = 0;
            for (int i = 0; i < all.Count; i++)
            {
                if (i == 0 && isDeleteOrigin == false)
                {
                    startChangeDimensionY = all[i].DimensionLocation.X;
                    startCalcCount = startChangeDimensionY;
                }
                else
                {
                    if (isSort)
                    {
                        double temptDimensionY = startChangeDimensionY - DrawingConfig.CoordinaterDimensionSize.Height;
                        if (all[i].DimensionLocation.X > temptDimensionY)
                        {
                            startChangeDimensionY = temptDimensionY;
                            all[i].DimensionLocation = new NXOpen.Point3d(startChangeDimensionY, all[i].DimensionLocation.Y, 0);
                        }
                        else
                        {
                            startChangeDimensionY = all[i].DimensionLocation.X;
                        }
                    }
                    else
                    {

                        double temptDimensionY = startChangeDimensionY + DrawingConfig.CoordinaterDimensionSize.Height;
                        if (all[i].DimensionLocation.X < temptDimensionY)
                        {
                            startChangeDimensionY = temptDimensionY;
                            all[i].DimensionLocation = new NXOpen.Point3d(startChangeDimensionY, all[i].DimensionLocation.Y, 0);
                        }
                        else
                        {
                            startChangeDimensionY = all[i].DimensionLocation.X;
                        }
                    }
                }
            }
            return startCalcCount;
        }

        /// <summary>
        /// Places a label outside the box, with marginDimDataWidth as the gap from the edge. A
        /// horizontal dimension tracks the point's X and goes to the top row when the point's Y is
        /// above the box centre, otherwise to the bottom row. A vertical dimension tracks Y and
        /// goes right or left in the same way, and a point exactly at the centre lands Bottom or
        /// Left. Example: box Y from 0 to 40, point Y 30, scale 2, view centre Y 100 and margin 4
        /// give Top at 100 + 40 + 4 = 144.
        /// </summary>
        private NXOpen.Point3d CalcDimensionLocation(ViewData viewD, DimensionObject dimObj, double marginDimDataWidth)
        {
            // 零件区右上|左上|
            // 零件区右下|左下|
            SheetData sdata = viewD.ParentSheetData;
            double dimObjX = 0, dimObjY = 0;
            if (dimObj.DimensionType == DimensionTypeEnum.Horizontal)
            {
                dimObjX = viewD.ViewCenterPoint[0] + (dimObj.Object1.X - ((sdata.PartsViewBox.WcsMaxX - sdata.PartsViewBox.WcsMinX) / 2 + sdata.PartsViewBox.WcsMinX)) * viewD.Scale;
                if (((sdata.PartsViewBox.WcsMaxY - sdata.PartsViewBox.WcsMinY) / 2 + sdata.PartsViewBox.WcsMinY) < dimObj.Object1.Y)
                {
                    dimObjY = viewD.ViewCenterPoint[1] + sdata.PartsViewBox.WcsWidth / 2 * viewD.Scale + marginDimDataWidth;
                    dimObj.DimensionPosition = DimensionPositionEnum.Top;
                }
                else
                {
                    dimObjY = viewD.ViewCenterPoint[1] - sdata.PartsViewBox.WcsWidth / 2 * viewD.Scale - marginDimDataWidth;
                    dimObj.DimensionPosition = DimensionPositionEnum.Bottom;
                }
            }
            else
            {
                dimObjY = viewD.ViewCenterPoint[1] + (dimObj.Object1.Y - ((sdata.PartsViewBox.WcsMaxY - sdata.PartsViewBox.WcsMinY) / 2 + sdata.PartsViewBox.WcsMinY)) * viewD.Scale;
                if (((sdata.PartsViewBox.WcsMaxX - sdata.PartsViewBox.WcsMinX) / 2 + sdata.PartsViewBox.WcsMinX) < dimObj.Object1.X)
                {
                    dimObjX = viewD.ViewCenterPoint[0] + sdata.PartsViewBox.WcsLength / 2 * viewD.Scale + marginDimDataWidth;
                    dimObj.DimensionPosition = DimensionPositionEnum.Right;
                }
                else
                {
                    dimObjX = viewD.ViewCenterPoint[0] - sdata.PartsViewBox.WcsLength / 2 * viewD.Scale - marginDimDataWidth;
                    dimObj.DimensionPosition = DimensionPositionEnum.Left;
                }
            }
            return new NXOpen.Point3d(dimObjX, dimObjY, 0);
        }

        /// <summary>
        /// Routes a dimension to one of the four class lists by its type and the sign of its
        /// point's coordinate. A value of exactly 0 goes to FrontXPositiveCoordinates for
        /// horizontal dimensions or TopYNegativeCoordinates for vertical ones.
        /// </summary>
        private void AddToJList(DimensionObject obj)
        {
            if (obj.DimensionType == DimensionTypeEnum.Horizontal)
            {
                if (obj.Object1.X >= 0)
                {
                    FrontXPositiveCoordinates.Add(obj);
                }
                else
                {
                    TopXPositiveCoordinates.Add(obj);
                }
            }
            else
            {
                if (obj.Object1.Y >= 0)
                {
                    TopYNegativeCoordinates.Add(obj);
                }
                else
                {
                    FrontZNegativeCoordinates.Add(obj);
                }
            }

        }

        /// <summary>
        /// Adds a horizontal and a vertical dimension at every electrode's end centre without
        /// de-duplicating. Coincident coordinates are left to ReExportCleanDimensionValue in the
        /// later spacing pass.
        /// </summary>
        private void InitPartTopViewElectrodeCoordinate(ViewData viewD)
        {
            SheetData sdata = viewD.ParentSheetData;
            DimensionObject dimObj;
            foreach (ElectrodeCoordinate ec in sdata.ElectrodeCoordinates)
            {
                //创建尺寸对像
                dimObj = new DimensionObject();
                dimObj.IsCoordinate = true;
                dimObj.DimensionType = DimensionTypeEnum.Horizontal;
                dimObj.Object1 = ec.EndCenter;
                dimObj.ToleranceType = NXOpen.Annotations.ToleranceType.ManualBothPlacedSeparately;
                dimObj.DimensionLocation = CalcDimensionLocation(viewD, dimObj, DrawingConfig.ReferenceAngleTagsWidth);
                viewD.DimensionObjects.Add(dimObj);
                AddToJList(dimObj);

                dimObj = new DimensionObject();
                dimObj.IsCoordinate = true;
                dimObj.DimensionType = DimensionTypeEnum.Vertical;
                dimObj.Object1 = ec.EndCenter;
                dimObj.ToleranceType = NXOpen.Annotations.ToleranceType.ManualBothPlacedSeparately;
                dimObj.DimensionLocation = CalcDimensionLocation(viewD, dimObj, DrawingConfig.ReferenceAngleTagsWidth);
                viewD.DimensionObjects.Add(dimObj);
                AddToJList(dimObj);


            }
        }




        /// <summary>
        /// Fit scale for the isometric view: the smaller of view width/Length and view
        /// height/Width, so the size fits in both directions. For example, an 80x60 view with a
        /// 40x20 size gives min(2, 3) = 2.
        /// </summary>
        public double GetPartIsometricViewScale()
        {
            Entity.Size3D eletrodeSize = ElectrodeDrawingData.ElectrodeAndPartIsometricSize;
            float scaleX = eletrodeSize.Length;
            float scaleY = eletrodeSize.Width;
            // With positive view sizes, a zero size component gives an infinite ratio, so the
            // other axis decides the result.
            float scaleLengthX = ElectrodeDrawingData.PartIsometricView.Width / scaleX;
            float scaleLengthY = ElectrodeDrawingData.PartIsometricView.Height / scaleY;
            return Math.Min(scaleLengthY, scaleLengthX);
        }

        public RectangleF GetPartIsometricView()
        {
            return ElectrodeDrawingData.PartIsometricView;
        }

        /// <summary>
        /// Applies the same fit rule to the datum zoom size and rectangle.
        /// </summary>
        public double GetDatumZoomViewScale()
        {
            Entity.Size3D eletrodeSize = ElectrodeDrawingData.ElectrodeDatumZoomSize;
            float scaleX = eletrodeSize.Length;
            float scaleY = eletrodeSize.Width;
            float scaleLengthX = ElectrodeDrawingData.DatumZoomView.Width / scaleX;
            float scaleLengthY = ElectrodeDrawingData.DatumZoomView.Height / scaleY;
            return Math.Min(scaleLengthY, scaleLengthX);
        }

        public RectangleF GetDatumZoomView()
        {
            return ElectrodeDrawingData.DatumZoomView;
        }


        /// <summary>
        /// Applies the same fit rule to the electrode-only isometric size and rectangle.
        /// </summary>
        public double GetElectrodeIsometricViewScale()
        {
            Entity.Size3D eletrodeSize = ElectrodeDrawingData.ElectrodeIsometricSize;
            float scaleX = eletrodeSize.Length;
            float scaleY = eletrodeSize.Width;
            float scaleLengthX = ElectrodeDrawingData.ElectrodeIsometricView.Width / scaleX;
            float scaleLengthY = ElectrodeDrawingData.ElectrodeIsometricView.Height / scaleY;
            return Math.Min(scaleLengthY, scaleLengthX);
        }

        public RectangleF GetElectrodeIsometricView()
        {
            return ElectrodeDrawingData.ElectrodeIsometricView;
        }


        /// <summary>
        /// The side view fits Height vertically. Horizontally it fits Length when IsBack is true
        /// and Width otherwise.
        /// </summary>
        public double GetPartSideViewScale(bool IsBack)
        {
            Entity.Size3D eletrodeSize = ElectrodeDrawingData.ElectrodeAndPartSize;
            float scaleX = eletrodeSize.Length;
            float scaleY = eletrodeSize.Height;

            if (!IsBack)
                scaleX = eletrodeSize.Width;

            float scaleLengthX = ElectrodeDrawingData.PartSideView.Width / scaleX;
            float scaleLengthY = ElectrodeDrawingData.PartSideView.Height / scaleY;
            return Math.Min(scaleLengthY, scaleLengthX);
        }

        public RectangleF GetPartSideView()
        {
            return ElectrodeDrawingData.PartSideView;
        }

        /// <summary>
        /// Passes the part area, both view rectangles and Top_Base to DwgUtils.DrawRectangle, one
        /// call each.
        /// </summary>
        public void DrawTest()
        {
            DwgUtils.DrawRectangle(ElectrodeDrawingData.PartArea);
            DwgUtils.DrawRectangle(Top_PB);
            DwgUtils.DrawRectangle(Front_PB);
            DwgUtils.DrawRectangle(Top_Base);
        }

        /// <summary>
        /// 添加零件角度标识
        /// </summary>
        /// <param name="viewD"></param>
        private void PartReShowCoordinatesFrontView(ViewData viewD)
        {
            // Only the part front view gets the angle label, and only when the workpiece has angle
            // face data. Otherwise nothing is stored.
            if (viewD.ElectrodeViewType != ViewTypeEnum.PartFrontView)
            {
                return;
            }
            if (viewD.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData == null)
            {
                return;
            }

            var targetData = viewD.ParentSheetData.ParentDrawingData.Workpiece.AngleDimensionsFaceData;
            var boxData = viewD.ParentSheetData.PartsViewBox;
            // Rounding to 7 decimals makes components within 5e-8 of zero count as zero in the
            // sign tests below.
            var x = Math.Round(targetData.WcsDirection[0], 7);
            var z = Math.Round(targetData.WcsDirection[2], 7);


            double dimObjX = 0, dimObjY = 0;

            // The label's Y is a fixed 10 less than the view centre's Y, and its X is a fixed 4
            // outside the box's left or right edge.
            dimObjY = viewD.ViewCenterPoint[1] - 10;
            // Side choice: when z < 0 the label goes left if x < 0; when z >= 0 it goes left if x
            // > 0. Every other case goes right, so x = 0 always goes right.
            if (z < 0)
            {
                if (x < 0)
                {
                    dimObjX = viewD.ViewCenterPoint[0] - boxData.WcsLength / 2 * viewD.Scale - 4;
                }
                else
                {
                    dimObjX = viewD.ViewCenterPoint[0] + boxData.WcsLength / 2 * viewD.Scale + 4;
                }
            }
            else
            {
                if (x > 0)
                {
                    dimObjX = viewD.ViewCenterPoint[0] - boxData.WcsLength / 2 * viewD.Scale - 4;
                }
                else
                {
                    dimObjX = viewD.ViewCenterPoint[0] + boxData.WcsLength / 2 * viewD.Scale + 4;
                }
            }
            // The location is stored on the sheet data and also carried by a vertical
            // AngleDimensionObject on the view.
            viewD.ParentSheetData.PartAngleDimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
            DimensionObject dimObj = new DimensionObject();
            dimObj.DimensionLocation = new NXOpen.Point3d(dimObjX, dimObjY, 0);
            dimObj.DimensionType = DimensionTypeEnum.Vertical;
            viewD.AngleDimensionObject = dimObj;
        }
    }
}
