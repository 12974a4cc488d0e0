using ValvaNia.Utils;
using NXOpen.UF;
using System;

namespace ValvaNia.Utils.Data
{
    /// <summary>
    /// 首选实体的详细包络盒，用于方便的收集信息
    /// </summary>
    public class DetailedBox
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DetailedBox()
        {
        }

        /// <summary>
        /// 获取包络盒的最小角点
        /// </summary>
        public double[] MinCorner { get; set; }
        /// <summary>
        /// 获取包络盒值的方向
        /// </summary>
        public double[,] Directions { get; set; }
        /// <summary>
        /// 获取包络盒各个方向的数据
        /// </summary>
        public double[] Distances { get; set; }
        /// <summary>
        /// 获取数据包络盒第一个点
        /// </summary>
        public double[] WcsPoint1 { get; set; }
        /// <summary>
        /// 获取数据包络盒第二个点
        /// </summary>
        public double[] WcsPoint2 { get; set; }
        /// <summary>
        /// 用来存储相应的数据
        /// </summary>
        public object UserData { get; set; }
        /// <summary>
        /// 获取数据包络盒所在的坐标系
        /// </summary>
        public NXOpen.Tag Csys { get; set; }
        /// <summary>
        /// 获取数据包络盒的TAG,用来标记实体
        /// </summary>
        public NXOpen.Tag Tag { get; set; }
        /// <summary>
        /// 获取包络盒X方向最小值
        /// </summary>
        public double WcsMinX { get; set; }
        /// <summary>
        /// 获取包络盒X方向最大值
        /// </summary>
        public double WcsMaxX { get; set; }
        /// <summary>
        /// 获取包络盒Y方向最小值
        /// </summary>
        public double WcsMinY { get; set; }
        /// <summary>
        /// 获取包络盒Y方向最大值
        /// </summary>
        public double WcsMaxY { get; set; }
        /// <summary>
        /// 获取包络盒Z方向最小值
        /// </summary>
        public double WcsMinZ { get; set; }
        /// <summary>
        /// 获取包络盒Z方向最大值
        /// </summary>
        public double WcsMaxZ { get; set; }
        /// <summary>
        /// 获取包络盒在WCS坐标系下X方向的宽度
        /// </summary>
        public double WcsLength { get; set; }
        /// <summary>
        /// 获取包络盒在WCS坐标系下Y方向的宽度
        /// </summary>
        public double WcsWidth { get; set; }
        /// <summary>
        /// 获取包络盒在WCS坐标系下Z方向的宽度
        /// </summary>
        public double WcsHeight { get; set; }

        /// <summary>
        /// 获取包络盒X方向最小值
        /// </summary>
        public double MinX { get { return Math.Round(this.WcsMinX, 3); } }
        /// <summary>
        /// 获取包络盒X方向最大值
        /// </summary>
        public double MaxX { get { return Math.Round(this.WcsMaxX, 3); } }
        /// <summary>
        /// 获取包络盒Y方向最小值
        /// </summary>
        public double MinY { get { return Math.Round(this.WcsMinY, 3); } }
        /// <summary>
        /// 获取包络盒Y方向最大值
        /// </summary>
        public double MaxY { get { return Math.Round(this.WcsMaxY, 3); } }
        /// <summary>
        /// 获取包络盒Z方向最小值
        /// </summary>
        public double MinZ { get { return Math.Round(this.WcsMinZ, 3); } }
        /// <summary>
        /// 获取包络盒Z方向最大值
        /// </summary>
        public double MaxZ { get { return Math.Round(this.WcsMaxZ, 3); } }

        /// <summary>
        /// 获取包络盒下表面的中心点
        /// </summary>
        public NXOpen.Point3d BottomCenterPoint { get { return new NXOpen.Point3d(Math.Round((this.WcsMinX + this.WcsMaxX) / 2, 3),
            Math.Round((this.WcsMinY + this.WcsMaxY) / 2, 3), Math.Round(this.WcsMinZ, 3)); } }
        /// <summary>
        /// 获取包络盒上表面的中心点
        /// </summary>
        public NXOpen.Point3d TopCenterPoint { get { return new NXOpen.Point3d(Math.Round((this.WcsMinX + this.WcsMaxX) / 2, 3),
            Math.Round((this.WcsMinY + this.WcsMaxY) / 2, 3), Math.Round(this.WcsMaxZ, 3)); } }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tag">要包围的实体</param>
        public DetailedBox(NXOpen.Tag tag, NXOpen.Tag csys = NXOpen.Tag.Null)
        {
            this.Tag = tag;
            // A Null csys measures the box in the work part WCS. The box is computed immediately
            // by InitData.
            if (csys == NXOpen.Tag.Null)
            {
                this.Csys = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Tag;
            }
            else
            {
                this.Csys = csys;
            }
            this.InitData();
        }

        /// <summary>
        /// 初始化数
        /// </summary>
        public void InitData()
        {
            // Any exception from the NX calls is swallowed. The arrays stay zero-filled from the
            // lines below, and the Wcs* properties keep their previous values, which are zero on a
            // new object. A failed box therefore reads as zero-sized at the origin.
            try
            {
                // The arrays are reallocated on every call, so InitData can be rerun after Tag or
                // Csys change.
                this.MinCorner = new double[3];
                this.Directions = new double[3, 3];
                this.Distances = new double[3];
                this.WcsPoint1 = new double[3];
                this.WcsPoint2 = new double[3];
                NXOpen.UF.UFSession ufsession = UFSession.GetUFSession();
                //获取实体的包络盒信息
                ufsession.Modl.AskBoundingBoxExact(this.Tag, this.Csys, this.MinCorner, this.Directions, this.Distances);
                //转换坐标为WCS坐标系下的点
                double[] point1 = new double[3];
                // AskBoundingBoxExact returns MinCorner in absolute coordinates. It is mapped into
                // the current WCS, whichever Csys the box was measured in.
                ufsession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, this.MinCorner, NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, point1);
                this.WcsPoint1 = point1;
                // Distances lie along the Directions axes of Csys. The opposite corner is built in
                // absolute coordinates and mapped into the WCS like MinCorner. Example with Csys
                // equal to the WCS: corner (10,20,0) and distances (50,30,15) give
                // WcsPoint2 (60,50,15).
                double[] corner2 = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    corner2[i] = this.MinCorner[i] + this.Directions[0, i] * this.Distances[0] + this.Directions[1, i] * this.Distances[1] + this.Directions[2, i] * this.Distances[2];
                }
                double[] point2 = new double[3];
                ufsession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, corner2, NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, point2);
                this.WcsPoint2 = point2;
                this.WcsMinX = Math.Min(this.WcsPoint1[0], this.WcsPoint2[0]);
                this.WcsMinY = Math.Min(this.WcsPoint1[1], this.WcsPoint2[1]);
                this.WcsMinZ = Math.Min(this.WcsPoint1[2], this.WcsPoint2[2]);
                this.WcsMaxX = Math.Max(this.WcsPoint1[0], this.WcsPoint2[0]);
                this.WcsMaxY = Math.Max(this.WcsPoint1[1], this.WcsPoint2[1]);
                this.WcsMaxZ = Math.Max(this.WcsPoint1[2], this.WcsPoint2[2]);
                // Length, Width and Height are the extents along index 0, 1 and 2. In the example
                // above they are 50, 30 and 15.
                this.WcsLength = this.Distances[0];
                this.WcsWidth = this.Distances[1];
                this.WcsHeight = this.Distances[2];
            }
            catch (Exception)
            {
            }
        }
    }
}
