/*
 * Holds one side reinforcement. It carries the analysed rib (body, top face, bounding box, WCS
 * origin P3 and orientation M3, top centre) and the user's settings (shape, sizes, offset, draft
 * angle, radii). GetSideData is the entry point: it gets the rib data through GetData and
 * RibBaseDataAnalysis.GetTopData and moves the work WCS to P3/M3. It then sorts the picked face by
 * its WCS normal into Front, Back, Left, Right or None and sets the matching bottom centre point.
 * The Height, Radius and RadiusInner getters store a replacement whenever the held value is too
 * small.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;

namespace ValvaNia.ET.RibStrengthenSide
{
    public class RibStrengthenSideData
    {
        /// <summary>
        /// 选择加强型侧面类型
        /// </summary>
        public enum CreateTypeEnum
        {
            Rectangle,
            Circular,
        }

        public enum DirectionEnum
        {
            None,
            Front,
            Back,
            Left,
            Right
        }

        public enum SelectTypeEnum
        {
            AllOffset,
            BilateralOffset,
            UnilateralOffset
        }
        /// <summary>
        /// 基于方向的全偏移自动赋值
        /// </summary>
        public double AllOffsetValue { get; set; }
        /// <summary>
        /// 创建类型
        /// </summary>
        public CreateTypeEnum CreateType { get; set; }
        /// <summary>
        /// 选择加强型侧面类型
        /// </summary>
        public SelectTypeEnum SelectType { get; set; }
        /// <summary>
        /// 原始长度
        /// </summary>
        public double OriginalLength { get; set; }
        /// <summary>
        /// 原始宽度
        /// </summary>
        public double OriginalWidth { get; set; }
        /// <summary>
        /// 原始Left X位置
        /// </summary>
        public double OriginalLeftX { get; set; }
        /// <summary>
        /// 原始Right X位置
        /// </summary>
        public double OriginalRightX { get; set; }
        /// <summary>
        /// 原始Bottom Y位置
        /// </summary>
        public double OriginalBottomY { get; set; }
        /// <summary>
        /// 原始Top Y位置
        /// </summary>
        public double OriginalTopY { get; set; }
        /// <summary>
        /// 左偏移
        /// </summary>
        public double LeftOffset { get; set; }
        /// <summary>
        /// 右偏置
        /// </summary>
        public double RightOffset { get; set; }
        /// <summary>
        /// 下偏置
        /// </summary>
        public double BottomOffset { get; set; }
        /// <summary>
        /// 上偏置
        /// </summary>
        public double TopOffset { get; set; }

        /// <summary>
        /// 体特征
        /// </summary>
        public Tag BodyTag { get; set; }
        /// <summary>
        /// ---顶面
        /// </summary>
        public FaceData Topface { get; set; }
        /// <summary>
        /// -- 加强地
        /// </summary>
        public DetailedBox RibBox { get; set; }
        /// <summary>
        /// Y值靠近正xozs上的面
        /// </summary>
        public Point3d P3 { get; set; }
        /// <summary>
        /// Orientation paired with P3. GetSideData and CreateBox set the WCS to this pair, and its
        /// Z row is the cylinder axis and the draft direction.
        /// </summary>
        public Matrix3x3 M3 { get; set; }


        /// <summary>
        /// 返回负偏移最大值
        /// </summary>
        /// <returns></returns>
        public double GetMaxNegativeOffset()
        {
            // Front and Back give minus the rib box's WCS width; Left and Right give minus its WCS
            // length. WcsWidth 12 with Front gives −12. With no box or no direction the result is
            // −1.
            if (RibBox == null) return -1;
            switch (WcsFaceDir)
            {
                case DirectionEnum.Front:
                case DirectionEnum.Back:
                    return -RibBox.WcsWidth;
                case DirectionEnum.Left:
                case DirectionEnum.Right:
                    return -RibBox.WcsLength;
                case DirectionEnum.None:
                    return -1;
            }
            return -1;
        }
        /// <summary>
        /// 上面顶中心点
        /// </summary>
        public Point3d TopCenPoint { get; set; }

        /// <summary>
        /// 长
        /// </summary>
        public double Length { get; set; }
        /// <summary>
        /// 宽
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 直径
        /// </summary>
        public double Diam { get; set; }
        double _Height;
        /// <summary>
        /// 高
        /// </summary>
        public double Height
        {
            get
            {
                // Any height of 0.1 or less, including an unset 0, is replaced by 2 and kept.
                if (_Height <= 0.1) _Height = 2;
                return _Height;
            }
            set { _Height = value; }
        }

        /// <summary>
        /// 单圆角
        /// </summary>
        public bool IsRadius { get; set; }
        double _Radius;
        /// <summary>
        /// 圆角
        /// </summary>
        public double Radius
        {
            get
            {
                // Any radius of 0.1 or less is replaced by 0.1 and kept.
                if (_Radius <= 0.1) _Radius = 0.1;
                return _Radius;
            }
            set { _Radius = value; }
        }

        /// <summary>
        /// wcs方向
        /// </summary>
        public DirectionEnum WcsFaceDir { get; set; }

        /// <summary>
        /// The picked side face. CreateBox offsets it by Offset + 1.
        /// </summary>
        public FaceData SideFade { get; set; }
        /// <summary>
        /// 偏置
        /// </summary>
        public double Offset { get; set; }
        /// <summary>
        /// 角度
        /// </summary>
        public double Angle { get; set; }

        double _RadiusInner;
        /// <summary>
        /// 加强筋体上小圆角
        /// </summary>
        public double RadiusInner
        {
            get
            {
                // Only values strictly below 0.1 are raised to 0.1. CreateBlend applies the same
                // floor again.
                if (_RadiusInner < 0.1) _RadiusInner = 0.1;
                return _RadiusInner;
            }
            set { _RadiusInner = value; }
        }

        /// <summary>
        /// 是否需要延伸
        /// </summary>
        public bool IsExtend { get; set; }

        public double OriginalOffset { get; set; }

        /// <summary>
        /// Bottom centre of the picked side in WCS. It anchors the block or cylinder placement and
        /// the edge matching in SideCreateBlend.
        /// </summary>
        public Point3d SideBtCenPoint { get; set; }

        /// <summary>
        /// 覆盖上次赋值
        /// </summary>
        public static SelectTypeEnum LastSelectType { get; set; } = SelectTypeEnum.BilateralOffset;

        /// <summary>
        /// Returns null for a null tag, or when the face's body gives no data.
        /// </summary>
        public static RibStrengthenSideData GetSideData(Tag FaceTag)
        {
            if (FaceTag == Tag.Null) return null;
            NXOpen.Face face1 = NXOpen.Utilities.NXObjectManager.Get(FaceTag) as NXOpen.Face;
            RibStrengthenSideData data = RibStrengthenSideData.GetData(face1.GetBody().Tag);
            if (data == null) return null;
            NXOpen.Part work = NXOpen.Session.GetSession().Parts.Work;
            // The WCS is moved before FaceData is read, so WcsDirection below is the normal in the
            // rib's frame. The WCS is left there for the caller.
            work.WCS.SetOriginAndMatrix(data.P3, data.M3);

            FaceData FaceD = new FaceData(FaceTag);
            data.SideFade = FaceD;
            // A normal with |Z| above 0.7 counts as top or bottom and gets None with a zero point.
            // Y is tested before X, so (0.71, −0.71, 0) becomes Front. A normal like (0.6, 0.6,
            // 0.5) matches no branch and keeps the defaults None and (0,0,0).
            if (FaceD.WcsDirection[2]>0.7 || FaceD.WcsDirection[2] < -0.7)
            {
                data.WcsFaceDir = DirectionEnum.None;
                data.SideBtCenPoint = new Point3d(0, 0, 0);
            }
            else if (FaceD.WcsDirection[1] < -0.7)
            {
                data.WcsFaceDir = DirectionEnum.Front;
                // Each side point sits at the rib box's WCS bottom (WcsMinZ), on the picked side's
                // plane (WcsMinY here), and at the top centre's coordinate along that side.
                data.SideBtCenPoint = new Point3d(data.TopCenPoint.X, data.RibBox.WcsMinY, data.RibBox.WcsMinZ);
            }
            else if (FaceD.WcsDirection[1] > 0.7)
            {
                data.WcsFaceDir = DirectionEnum.Back;
                data.SideBtCenPoint = new Point3d(data.TopCenPoint.X, data.RibBox.WcsMaxY, data.RibBox.WcsMinZ);
            }
            else if (FaceD.WcsDirection[0] < -0.7)
            {
                data.WcsFaceDir = DirectionEnum.Left;
                data.SideBtCenPoint = new Point3d(data.RibBox.WcsMinX, data.TopCenPoint.Y, data.RibBox.WcsMinZ);
            }
            else if (FaceD.WcsDirection[0] > 0.7)
            {
                data.WcsFaceDir = DirectionEnum.Right;
                data.SideBtCenPoint = new Point3d(data.RibBox.WcsMaxX, data.TopCenPoint.Y, data.RibBox.WcsMinZ);
            }
            // New sides start at 6 by 6 with diameter 6 and the rib's full WCS height. The Height
            // getter still turns a height of 0.1 or less into 2.
            data.Length = 6;
            data.Width = 6;
            data.Diam = 6;
            data.Height = data.RibBox.WcsHeight;
            return data;



        }

        /// <summary>
        /// 获取加强型数据
        /// </summary>
        /// <returns></returns>
        public static RibStrengthenSideData GetData(Tag bodyTag)
        {
            // A fresh analysis is made per call; a null body tag gives null.
            RibBaseDataAnalysis analysis = new RibBaseDataAnalysis(bodyTag);
            return analysis.GetTopData();
        }
    }
}
