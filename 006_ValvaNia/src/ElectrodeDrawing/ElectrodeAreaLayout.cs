/*
 * Fits a scaled top view and front view of an electrode into the frame rectangle carried by
 * ElectrodeDrawData. The constructor copies the size, frame, projection angle and view gap, then
 * runs Layout. Layout calls ComputeScale first, which sets scale and isColumnView, then sizes both
 * rectangles and positions them according to the projection angle. The getters only return what
 * Layout computed, and DrawTest outlines the frame and both view rectangles through DwgUtils.
 */
using System.Drawing;
using GalnoZo.Config;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using Point = NXOpen.Point;

namespace ValvaNia.ElectrodeDrawing
{
    public class ElectrodeAreaLayout
    {
        /// <summary>
        /// 电极尺寸
        /// </summary>
        private Size3D electrodeSize;

        /// <summary>
        /// 电极缩放比例
        /// </summary>
        private float scale;

        /// <summary>
        /// 采用上下视图
        /// 长度大于等于宽+高， 为true； 否则，为false。
        /// </summary>
        private bool isColumnView;

        /// <summary>
        /// 指定的电极示意图 绘制区域
        /// </summary>
        private RectangleF frameRectangle;

        /// <summary>
        /// 缩放后的电极尺寸
        /// </summary>
        private Size3D zoomElectrodeSize;

        private SheetProjectionAngle projectionAngle;

        //绘制区域
        private RectangleF topRectangle;
        private RectangleF frontRectangle;

        /// <summary>
        /// Gap between the two views; it is subtracted from the frame height before the two views
        /// share the remaining height.
        /// </summary>
        private float interval;

        /// <summary>
        /// 电极示意图布局
        /// </summary>
        /// <param name="data">电极示意图数据</param>
        public ElectrodeAreaLayout(ElectrodeDrawData data)
        {
            //默认空开12mm，实际可能是6mm、8mm、10mm等
            interval = 12;
            electrodeSize = data.ElectrodeSize;
            frameRectangle = data.ElectrodeArea;
            projectionAngle = data.ProjectionAngle;
            interval = data.ElectrodeTopAndFontViewInterval;

            // Runs last because ComputeScale reads electrodeSize, frameRectangle and interval,
            // which are set above.
            Layout();
        }

        /// <summary>
        /// 布局
        /// </summary>
        private void Layout()
        {
            // Must run first, since scale and isColumnView are both read below.
            ComputeScale();

            // Scaled length is the horizontal extent of both views; scaled width is the top view's
            // height and scaled height is the front view's height.
            zoomElectrodeSize =
                new Size3D(electrodeSize.Length * scale, electrodeSize.Width * scale,
                    electrodeSize.Height * scale);
            //像素
            float frameHeight = frameRectangle.Height - interval;
            //电极缩放像素
            float frameLength2 = zoomElectrodeSize.Length;
            float frameHeight2 = zoomElectrodeSize.Width;
            float frameHeight3 = zoomElectrodeSize.Height;

            //上下图按比例分配空间
            float spare1 = frameHeight * (frameHeight2 / (frameHeight2 + frameHeight3));
            // Example: frame height 100 and interval 12 leave 88; with scaled width 20 and height
            // 30, spare1 = 88 × 0.4 = 35.2 and spare2 = 52.8. In column view, each rectangle is
            // centred within its share.
            float spare2 = frameHeight * (frameHeight3 / (frameHeight2 + frameHeight3));

            //标准视图布局，上下两层，电极两个视图水平方向中心线与图纸中心线重合，顶部预留编号和标注区域。
            if (projectionAngle == SheetProjectionAngle.First)//第一象限
            {
                // Column view: both rectangles are left-aligned at frameRectangle.X. The top view
                // is centred in the share that starts at frameRectangle.Y, and the front view in
                // the share that ends at frameRectangle.Y + Height.
                if (isColumnView)
                {
                    topRectangle = new RectangleF(frameRectangle.X, frameRectangle.Y + spare1 / 2 - frameHeight2 / 2, frameLength2, frameHeight2);
                    frontRectangle = new RectangleF(frameRectangle.X, frameRectangle.Y + frameRectangle.Height - spare2 / 2 - frameHeight3 / 2, frameLength2, frameHeight3);
                }
                else
                {
                    // Otherwise both rectangles are centred horizontally. The top view sits flush
                    // at frameRectangle.Y and the front view flush at the far edge, without using
                    // the shares.
                    topRectangle = new RectangleF(frameRectangle.X + frameRectangle.Width / 2f - frameLength2 / 2, frameRectangle.Y, frameLength2, frameHeight2);
                    frontRectangle = new RectangleF(frameRectangle.X + frameRectangle.Width / 2f - frameLength2 / 2, frameRectangle.Y + frameRectangle.Height - frameHeight3, frameLength2, frameHeight3);
                }
            }
            else
            {
                // For any other projection angle, the ends are swapped: the top view is centred in
                // the share ending at Y + Height, and the front view in the share starting at Y,
                // in both view modes.
                if (isColumnView)
                {
                    topRectangle = new RectangleF(frameRectangle.X, frameRectangle.Y + frameRectangle.Height - spare1 / 2 - frameHeight2 / 2, frameLength2, frameHeight2);
                    frontRectangle = new RectangleF(frameRectangle.X, frameRectangle.Y + spare2 / 2 - frameHeight3 / 2, frameLength2, frameHeight3);
                }
                else
                {
                    topRectangle = new RectangleF(frameRectangle.X + frameRectangle.Width / 2f - frameLength2 / 2, frameRectangle.Y + frameRectangle.Height - (spare1 / 2f) - frameHeight2 / 2, frameLength2, frameHeight2);
                    frontRectangle = new RectangleF(frameRectangle.X + frameRectangle.Width / 2f - frameLength2 / 2, frameRectangle.Y + spare2 / 2f - frameHeight3 / 2, frameLength2, frameHeight3);
                }
            }
        }

        /// <summary>
        /// 取电极顶视图矩形
        /// </summary>
        /// <returns></returns>
        public RectangleF GetElectrodeTopView()
        {
            return topRectangle;
        }

        /// <summary>
        /// 取电极正视图矩形
        /// </summary>
        /// <returns></returns>
        public RectangleF GetElectrodeFrontView()
        {
            return frontRectangle;
        }

        /// <summary>
        /// 电极缩放比例
        /// </summary>
        /// <returns></returns>
        public double GetElectrodeViewScale()
        {
            // The float scale is returned widened to double; multiplying a model dimension by it
            // gives its size in the frame.
            return scale;
        }

        /// <summary>
        /// 画试验的矩形
        /// </summary>
        public void DrawTest()
        {
            //带尺寸的绘图矩形面积，不包括外扩区域。
            DwgUtils.DrawRectangle(frameRectangle);
            //电极投影视图区域
            DwgUtils.DrawRectangle(topRectangle);
            DwgUtils.DrawRectangle(frontRectangle);
        }

        /// <summary>
        /// 计算电极缩放比例
        /// </summary>
        private void ComputeScale()
        {
            Size3D size = electrodeSize;

            //宽+高；
            float fontLength = size.Width + size.Height;
            // Length spans the views horizontally, while width plus height is stacked vertically.
            float fontHeight = size.Length;
            //计算电极基准比例
            if (fontLength > fontHeight)
            {
                isColumnView = false;
            }
            else
            {
                isColumnView = true;
            }

            // Example: a frame 200 wide and 100 high with interval 12, and an electrode with
            // length 50, width 20 and height 30, give hScale = 88 / 50 = 1.76 and fScale = 200 /
            // 50 = 4.
            float hScale = (frameRectangle.Height - interval) / fontLength;
            float fScale = frameRectangle.Width / fontHeight;
            // Taking the smaller scale keeps both stacked views within the usable height and the
            // length within the frame width; in the example, scale = 1.76.
            scale = System.Math.Min(hScale, fScale);
        }
    }
}
