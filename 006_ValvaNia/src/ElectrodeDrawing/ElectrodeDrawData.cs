/*
 * Mutable container for the sizes, rectangles and settings used to lay out an electrode drawing
 * sheet. The constructor sets nothing, so every property keeps its default value until it is
 * assigned. ElectrodeAreaLayout reads ElectrodeSize, ElectrodeArea, ProjectionAngle and
 * ElectrodeTopAndFontViewInterval from it.
 */
using System.Drawing;
using GalnoZo.Config;
using ValvaNia.Entity;

namespace ValvaNia.ElectrodeDrawing
{
    public class ElectrodeDrawData
    {
        /// <summary>
        /// 坐标标注区域大小
        /// </summary>
        public SizeF CoordinaterDimensionSize { get; set; }

        public SizeF PageSize { get; set; }

        /// <summary>
        /// 电极的尺寸（不含余量）
        /// </summary>
        public Size3D ElectrodeSize { get; set; }

        /// <summary>
        /// 基准再定义图的尺寸
        /// </summary>
        public Size3D ElectrodeDatumZoomSize { get; set; }

        /// <summary>
        /// 电极立体图的尺寸
        /// </summary>
        public Size3D ElectrodeIsometricSize { get; set; }

        /// <summary>
        /// 电极和电极轮廓尺寸（含余量）
        /// </summary>
        public Size3D ElectrodeAndPartSize { get; set; }

        /// <summary>
        /// 电极和电极轮廓立体图的尺寸
        /// </summary>
        public Size3D ElectrodeAndPartIsometricSize { get; set; }

        /// <summary>
        /// In ElectrodeAreaLayout, First places the top view at the ElectrodeArea.Y end and the
        /// front view at the opposite end; any other value reverses this.
        /// </summary>
        public SheetProjectionAngle ProjectionAngle { get; set; }

        public RectangleF PartArea { get; set; }

        /// <summary>
        /// Frame into which ElectrodeAreaLayout fits the scaled top and front views.
        /// </summary>
        public RectangleF ElectrodeArea { get; set; }

        public RectangleF PartIsometricView { get; set; }

        public RectangleF ElectrodeIsometricView { get; set; }

        public RectangleF DatumZoomView { get; set; }

        public RectangleF PartSideView { get; set; }

        /// <summary>
        /// 图纸中心位置
        /// </summary>
        public PointF Center { get; set; }

        /// <summary>
        /// Gap between the top and front views, in the same units as ElectrodeArea. It is
        /// subtracted from ElectrodeArea's height before scaling, so zero leaves no gap.
        /// </summary>
        public int ElectrodeTopAndFontViewInterval { get; set; }

        public double ReferenceAngleTagsWidth { get; set; }

        /// <summary>
        /// 是否使用内外对称电极图标识（该标识影响电极示意图的-y方向标注显示）
        /// </summary>
        public bool UseTwins { get; set; }

        public ElectrodeDrawData()
        {
        }
    }
}
