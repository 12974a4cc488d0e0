/*
 * Collects the geometry needed to build a side datum plane on a rib body in NX. GetSideData takes
 * a face tag and hands the owning body to RibBaseDataAnalysis, which picks a top planar face, may
 * realign the work WCS from that face's straight edges, boxes the body in that WCS and sizes the
 * plane. GetSideData then classifies the picked face as Front, Back, Left, Right or None from its
 * WCS normal and places a bottom center point on the matching side of the box. Both stages read
 * and set the work part's WCS, so results depend on the WCS at call time. When GetSideData returns
 * data, the WCS is left at the stored origin and orientation.
 */
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ET.RibStrengthenSide
{
    /// <summary>
    /// 加强筋侧面基准面创建数据（新参数模型）
    /// </summary>
    public class RibStrengthenSideData
    {
        /// <summary>
        /// 创建类型枚举
        /// </summary>
        public enum CreateTypeEnum
        {
            /// <summary>
            /// 四面面（矩形）
            /// </summary>
            Rectangle,

            /// <summary>
            /// 圆形
            /// </summary>
            Circular
        }

        /// <summary>
        /// 方向类型枚举
        /// </summary>
        public enum DirectionEnum
        {
            /// <summary>
            /// 无方向
            /// </summary>
            None,
            /// <summary>
            /// 前
            /// </summary>
            Front,
            /// <summary>
            /// 后
            /// </summary>
            Back,
            /// <summary>
            /// 左
            /// </summary>
            Left,
            /// <summary>
            /// 右
            /// </summary>
            Right
        }

        /// <summary>
        /// 选择类型枚举
        /// </summary>
        public enum SelectTypeEnum
        {
            /// <summary>
            /// 整体偏移
            /// </summary>
            AllOffset = 0,
            /// <summary>
            /// 双侧偏移
            /// </summary>
            BilateralOffset = 1,
            /// <summary>
            /// 单侧偏移
            /// </summary>
            UnilateralOffset = 2
        }

        /// <summary>
        /// Backing field for Height; the getter replaces small values with a default.
        /// </summary>
        private double _Height;

        /// <summary>
        /// Backing field for Radius; the getter clamps it to at least 0.1.
        /// </summary>
        private double _Radius;

        /// <summary>
        /// Backing field for RadiusInner; the getter clamps it to at least 0.1.
        /// </summary>
        private double _RadiusInner;

        /// <summary>
        /// 整体偏移值（正数扩大）
        /// </summary>
        public double AllOffsetValue { get; set; } = 0;



        /// <summary>
        /// 最后选择类型
        /// </summary>
        public static SelectTypeEnum LastSelectType { get; set; } = SelectTypeEnum.BilateralOffset;

        /// <summary>
        /// 创建类型
        /// </summary>
        public CreateTypeEnum CreateType { get; set; }

        /// <summary>
        /// 选择类型
        /// </summary>
        public SelectTypeEnum SelectType { get; set; }

        /// <summary>
        /// 原始长度（顶面长度）
        /// </summary>
        public double OriginalLength { get; set; }

        /// <summary>
        /// 原始宽度（顶面宽度）
        /// </summary>
        public double OriginalWidth { get; set; }

        /// <summary>
        /// 原始最左侧X坐标
        /// </summary>
        public double OriginalLeftX { get; set; }

        /// <summary>
        /// 原始最右侧X坐标
        /// </summary>
        public double OriginalRightX { get; set; }

        /// <summary>
        /// 原始最底侧Y坐标
        /// </summary>
        public double OriginalBottomY { get; set; }

        /// <summary>
        /// 原始最顶侧Y坐标
        /// </summary>
        public double OriginalTopY { get; set; }

        /// <summary>
        /// 左侧偏移量
        /// </summary>
        public double LeftOffset { get; set; } = 5;

        /// <summary>
        /// 右侧偏移量
        /// </summary>
        public double RightOffset { get; set; } = 5;

        /// <summary>
        /// 底侧偏移量
        /// </summary>
        public double BottomOffset { get; set; } = 5;

        /// <summary>
        /// 顶侧偏移量
        /// </summary>
        public double TopOffset { get; set; } = 5;

        /// <summary>
        /// 体Tag（确保体只有一条边一个面）
        /// </summary>
        public NXOpen.Tag BodyTag { get; set; }

        /// <summary>
        /// 顶面
        /// </summary>
        public FaceData Topface { get; set; }

        /// <summary>
        /// 加强筋的包围盒
        /// </summary>
        public DetailedBox RibBox { get; set; }

        /// <summary>
        /// wcs原点
        /// </summary>
        public Point3d P3 { get; set; }

        /// <summary>
        /// wcs矩阵
        /// </summary>
        public Matrix3x3 M3 { get; set; }

        /// <summary>
        /// 获取允许的最大负偏移值（不超过包围盒的宽度或高度）
        /// </summary>
        /// <returns></returns>
        public double GetMaxNegativeOffset() {
            // Without a bounding box there is no size to limit by, so -1 is returned, the same
            // value as the None direction.
            if (RibBox == null)return -1;

            // The limit is the box extent across the chosen side. For example, a Front face with
            // WcsWidth 12 allows offsets down to -12.
            switch (WcsFaceDir)
            {
                case DirectionEnum.Front:
                case DirectionEnum.Back:
                    return -RibBox.WcsWidth;

                case DirectionEnum.Left:
                case DirectionEnum.Right:
                    return -RibBox.WcsLength;

                // Covers DirectionEnum.None, which GetSideData sets for faces whose normal is
                // mostly along Z.
                default:
                    return -1;
            }
        }

        /// <summary>
        /// 顶面中心点
        /// </summary>
        public Point3d TopCenPoint { get; set; }


        /// <summary>
        /// 基准面长度
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// 基准面宽度
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 基准面直径
        /// </summary>
        public double Diam { get; set; }

        /// <summary>
        /// 基准面高
        /// </summary>
        public double Height 
        {
            get 
            {
                // A value of 0.1 or less, including the unset 0, counts as missing. The getter
                // writes the default 2 back into the field, so later reads return 2 as well.
                if (_Height <= 0.1)
                {
                    _Height = 2;
                }
                return _Height;
            }
            set 
            {
                _Height = value;
            }
        }

        /// <summary>
        /// 基准面是否为圆角
        /// </summary>
        public bool IsRadius { get; set; } = false;

        /// <summary>
        /// 圆角半径
        /// </summary>
        public double Radius 
        {
            get 
            {
                // Uses <= 0.1, so an explicit 0.1 is rewritten to the same 0.1. The clamped value
                // is stored in the field.
                if (_Radius <= 0.1)
                {
                    _Radius = 0.1;
                }
                return _Radius;
            }
            set
            {
                _Radius = value;
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public DirectionEnum WcsFaceDir { get; set; } = DirectionEnum.Front;

        /// <summary>
        /// 侧面
        /// </summary>
        public FaceData SideFade { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        public double Offset { get; set; } = 0;

        /// <summary>
        /// 角度
        /// </summary>
        public double Angle { get; set; } = 0;

        /// <summary>
        /// 内腔内半径
        /// </summary>
        public double RadiusInner 
        {
            get 
            {
                // Uses a strict < comparison, unlike Height and Radius. The minimum 0.1 is stored
                // back into the field.
                if (_RadiusInner < 0.1)
                {
                    _RadiusInner = 0.1;
                }
                return _RadiusInner;
            }
            set 
            {
                _RadiusInner = value;
            }
        }

        /// <summary>
        /// 内腔是否包括圆角和侧壁
        /// </summary>
        public bool IsExtend { get; set; } = false;

        /// <summary>
        /// 原始偏移量
        /// </summary>
        public double OriginalOffset { get; set; }

        /// <summary>
        /// 侧面低中心点
        /// </summary>
        public Point3d SideBtCenPoint { get; set; }

        /// <summary>
        /// 获取内腔侧面数据
        /// </summary>
        /// <param name="FaceTag"></param>
        /// <returns></returns>
        public static RibStrengthenSideData GetSideData(NXOpen.Tag FaceTag) {
            // A null tag returns null before any WCS change happens.
            if (FaceTag == NXOpen.Tag.Null)return null;

            var sideFace = NXOpen.Utilities.NXObjectManager.Get(FaceTag) as Face;

            // Runs the full body analysis. That step may move the work WCS and records the origin
            // and orientation it used in P3 and M3.
            RibStrengthenSideData data = GetData(sideFace.GetBody().Tag);
            if (data == null)return null;
            Part p = NXOpen.Session.GetSession().Parts.Work;

            // Puts the WCS back to the frame the box was measured in, so FaceData's WCS direction
            // below is read against the same axes as RibBox.
            p.WCS.SetOriginAndMatrix(data.P3, data.M3);

            FaceData faceData = new FaceData(FaceTag);
            data.SideFade = faceData;
            // Each branch tests one normal component against ±0.7, so only a face clearly aligned
            // with an axis is classified. A normal of (0.6, -0.6, 0.5) matches no branch.
            // WcsFaceDir then keeps its Front default and SideBtCenPoint keeps its default value.
            if (faceData.WcsDirection[2] > 0.7 || faceData.WcsDirection[2] < -0.7)
            {
                data.WcsFaceDir = DirectionEnum.None;

                // Z-facing faces have no side to sit on, so the point is set to the origin.
                data.SideBtCenPoint = new Point3d(0, 0, 0);
            }
            else if (faceData.WcsDirection[1] < -0.7)
            {
                // A normal pointing toward -Y means the front face. Its bottom center sits at the
                // box's minimum Y and minimum Z, at the top center's X.
                data.WcsFaceDir = DirectionEnum.Front;
                data.SideBtCenPoint = new Point3d(data.TopCenPoint.X, data.RibBox.WcsMinY, data.RibBox.WcsMinZ);
            }
            else if (faceData.WcsDirection[1] > 0.7)
            {
                data.WcsFaceDir = DirectionEnum.Back;
                data.SideBtCenPoint = new Point3d(data.TopCenPoint.X, data.RibBox.WcsMaxY, data.RibBox.WcsMinZ);
            }
            else if (faceData.WcsDirection[0] < -0.7)
            {
                // Left and Right use the box X limits and keep the top center's Y.
                data.WcsFaceDir = DirectionEnum.Left;
                data.SideBtCenPoint = new Point3d(data.RibBox.WcsMinX, data.TopCenPoint.Y, data.RibBox.WcsMinZ);
            }
            else if (faceData.WcsDirection[0] > 0.7)
            {
                data.WcsFaceDir = DirectionEnum.Right;
                data.SideBtCenPoint = new Point3d(data.RibBox.WcsMaxX, data.TopCenPoint.Y, data.RibBox.WcsMinZ);
            }
            // The side plane gets a fixed size of 6 in every measure, replacing the size
            // GetTopData computed.
            data.Length = 6;
            data.Width = 6;
            data.Diam = 6;
            // If the box height is 0.1 or less, the Height getter later reports 2 instead.
            data.Height = data.RibBox.WcsHeight;

            return data;
        }


        /// <summary>
        /// 获取加强筋数据
        /// </summary>
        /// <param name="bodyTag"></param>
        /// <returns></returns>
        public static RibStrengthenSideData GetData(Tag bodyTag) {
            RibBaseDataAnalysis A = new RibBaseDataAnalysis(bodyTag);
            // Returns null when bodyTag is Tag.Null.
            return A.GetTopData();
        }
    }

    /// <summary>
    /// 加强筋顶面分析类
    /// </summary>
    public class RibBaseDataAnalysis
    {
        /// <summary>
        /// 存储全局唯一Tag
        /// </summary>
        private NXOpen.Tag BodyTag;

        /// <summary>
        /// ufsession
        /// </summary>
        private NXOpen.UF.UFSession theUFSession;

        /// <summary>
        /// 默认实例化
        /// </summary>
        /// <param name="bodyTag"></param>
        public RibBaseDataAnalysis(Tag bodyTag)
        {
            theUFSession = NXOpen.UF.UFSession.GetUFSession();
            BodyTag = bodyTag;
        }

        /// <summary>
        /// 提取数据
        /// </summary>
        /// <returns></returns>
        public RibStrengthenSideData GetTopData() {
            if (BodyTag == Tag.Null)
                return null;
            // Offsets start at their defaults of 5, and the overall offset starts at 0.
            RibStrengthenSideData result = new RibStrengthenSideData();
            // GetMaxFace may return null; CalcEdge then reports false.
            FaceData MaxFace = GetMaxFace();

            // The origin is read before CalcEdge runs. The orientation is read after CalcEdge, so
            // any rotation CalcEdge applies is kept while the origin is not.
            Part p = NXOpen.Session.GetSession().Parts.Work;
            //点
            Point3d p3 = p.WCS.Origin;
            //矩阵
            bool isSide = CalcEdge(MaxFace, Tag.Null);
            result.P3 = p3;
            result.M3 = p.WCS.CoordinateSystem.Orientation.Element;

            // Writes the combined origin and orientation back to the WCS, so DetailedBox measures
            // the body in exactly the frame stored in P3 and M3.
            p.WCS.SetOriginAndMatrix(p3, result.M3);
            result.RibBox = new DetailedBox(BodyTag, Tag.Null);
            result.BodyTag = BodyTag;
            result.Topface = MaxFace;
            // When CalcEdge succeeded, the width always gets the 4 mm margin.
            if (isSide)
            {
                result.Length = result.RibBox.WcsLength;
                result.Width = result.RibBox.WcsWidth + 4;
            }
            else
            {
                // Otherwise the smaller extent gets the margin. Length 10 and width 20 give Length
                // 14 and Width 20. Equal extents fall to the else branch and widen Width.
                if (result.RibBox.WcsWidth > result.RibBox.WcsLength)
                {
                    result.Length = result.RibBox.WcsLength + 4;
                    result.Width = result.RibBox.WcsWidth;
                }
                else
                {
                    result.Length = result.RibBox.WcsLength;
                    result.Width = result.RibBox.WcsWidth + 4;
                }
            }

            // X and Y are built from the box minimum plus half of each WCS extent. Z is the box
            // top (MaxZ).
            result.TopCenPoint = new Point3d(result.RibBox.MinX + result.RibBox.WcsLength / 2, result.RibBox.MinY + result.RibBox.WcsWidth / 2, result.RibBox.MaxZ);
            return result;
        }

        /// <summary>
        /// 根据顶面的直线边计算坐标系
        /// </summary>
        /// <param name="Faced"></param>
        /// <param name="EdgeTag"></param>
        public bool CalcEdge(FaceData Faced, NXOpen.Tag EdgeTag) {

            // Only a face whose normal Z component rounds to exactly 1 at four decimals qualifies.
            // A null face, such as one GetMaxFace failed to find, is rejected the same way.
            if (Faced == null || Math.Round(Faced.Direction[2], 4) != 1)
            {
                return false;
            }

            try
            {

                Tag[] Tags;
                // Any exception in the lookup or the WCS calculation, including from a tag that
                // does not resolve to an Edge, makes the method return false.
                theUFSession.Modl.AskFaceEdges(Faced.NxTag, out Tags);
                List<CalcEdgeData> calcEdges = new List<CalcEdgeData>();
                foreach (NXOpen.Tag item in Tags)
                {
                    Edge edge = NXOpen.Utilities.NXObjectManager.Get(item) as Edge;
                    // Only straight edges are passed on. Curved edges of the top face are ignored.
                    if (edge.SolidEdgeType == Edge.EdgeType.Linear)
                    {
                        calcEdges.Add(new CalcEdgeData(edge));
                    }
                }
                // With no straight edges nothing is calculated, yet the method still returns true.
                if (calcEdges.Count > 0)
                {
                    var calc = new CalcNewWcs(calcEdges, Faced.NxTag);
                    calc.Calc(EdgeTag);
                }
            }
            catch (Exception)
            {
                return false;
            }
            // True means the face passed the checks and no exception was raised. It does not mean
            // a new WCS was set.
            return true;
       
        }

        /// <summary>
        /// 获取最大平面
        /// </summary>
        /// <returns></returns>
        private FaceData GetMaxFace() {
            try
            {
                // Every face of the body is wrapped in FaceData and filtered before sorting.
                theUFSession.Modl.AskBodyFaces(BodyTag, out NXOpen.Tag[] Tags);
                List<FaceData> list = new List<FaceData>();
                foreach (NXOpen.Tag item in Tags)
                {
                    FaceData face = new FaceData(item);
                    // 平面时候 法向判断
                    if (face.FaceType != FaceTypeEnum.BoundedPlane)
                    {
                        continue;
                    }
                    //XC/YC/ZC 不为0；
                    if (face.Point[0] == 0 && face.Point[1] == 0 && face.Point[2] == 0)
                    {
                        continue;
                    }
                    list.Add(face);
                }
                if (list.Count > 0)
                {
                    // The face that sorts first in descending order under FaceDataComparer is
                    // chosen.
                    FaceDataComparer comparer = new FaceDataComparer(GalnoZo.SortTypeEnum.Desc);
                    list.Sort(comparer);
                    return list[0];
                }
            }
            catch
            {
            }
            return null;
        }
    }

    /// <summary>
    /// 边计算数据
    /// </summary>
    public class CalcEdgeData
    {
        /// <summary>
        /// The wrapped edge, which is the only member the constructor sets.
        /// </summary>
        public Edge _edge { get; set; }

        /// <summary>
        /// Length and both vertices keep their default values until something else assigns them.
        /// </summary>
        public double Length { get; set; }

        public Point3d vertex1 { get; set; }

        public Point3d vertex2 { get; set; } 

        public CalcEdgeData(Edge edge) {
            _edge = edge;
        }
    }
}
