using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// CAM 边对象，包装 NX Edge 并提供几何信息。
    /// </summary>
    public class CamEdge
    {
        private static readonly UFSession _ufs = UFSession.GetUFSession();
        private const double _pointTolerance = 0.001;

        /// <summary>
        /// UF 会话
        /// </summary>
        protected UFSession ufs;

        /// <summary>
        /// NX 标签
        /// </summary>
        public Tag NxTag { get; set; }

        /// <summary>
        /// NX Edge 对象
        /// </summary>
        public Edge Edge { get; set; }

        /// <summary>
        /// 边的第一个端点坐标
        /// </summary>
        public double[] Point1 { get; set; } = new double[3];

        /// <summary>
        /// 边的第二个端点坐标
        /// </summary>
        public double[] Point2 { get; set; } = new double[3];

        /// <summary>
        /// 顶点数量
        /// </summary>
        public int Vertex_count;

        /// <summary>
        /// 标记此边是否已被搜索/分组过
        /// </summary>
        public bool IsGrouped { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="edge">NX Edge 对象</param>
        public CamEdge(Edge edge)
        {
            Edge = edge;
            NxTag = edge.Tag;
            ufs = UFSession.GetUFSession();
            Initrial();
        }

        /// <summary>
        /// 初始化边几何信息
        /// </summary>
        public void Initrial()
        {
            // This fills Point1 and Point2 in place; after Reverse the arrays are swapped, so
            // calling it again restores the order NX returns.
            ufs.Modl.AskEdgeVerts(NxTag, Point1, Point2, out Vertex_count);
        }

        /// <summary>
        /// 检查当前边的终点是否连接到另一条边的起点
        /// </summary>
        /// <param name="other">要检查的边</param>
        /// <returns>如果连接返回 true</returns>
        public bool ConnectTo(CamEdge other)
        {
            // Direction matters here: this edge's Point2 is compared with the other edge's Point1.
            return IsPointEqual(Point2, other.Point1);
        }

        /// <summary>
        /// 检查当前边的终点是否连接到另一条边的终点
        /// </summary>
        /// <param name="other">要检查的边</param>
        /// <returns>如果连接返回 true</returns>
        public bool ConnectToReverse(CamEdge other)
        {
            return IsPointEqual(Point2, other.Point2);
        }

        /// <summary>
        /// 反转边的方向（交换起点和终点）
        /// </summary>
        public void Reverse()
        {
            // 交换两个点
            var temp = this.Point1;
            // Only the array references are swapped; Edge, NxTag and Vertex_count are unchanged.
            this.Point1 = this.Point2;
            this.Point2 = temp;           
        }

        /// <summary>
        /// 判断两个坐标点是否相等（带容差）
        /// </summary>
        /// <param name="p1">坐标点1</param>
        /// <param name="p2">坐标点2</param>
        /// <returns>如果两点相等返回 true</returns>
        public static bool IsPointEqual(double[] p1, double[] p2)
        {
            // The check is per axis with strict less-than: points 0.0009 apart in X match, points
            // 0.001 apart do not.
            return Math.Abs(p1[0] - p2[0]) < _pointTolerance &&
                   Math.Abs(p1[1] - p2[1]) < _pointTolerance &&
                   Math.Abs(p1[2] - p2[2]) < _pointTolerance;
        }
    }
}
