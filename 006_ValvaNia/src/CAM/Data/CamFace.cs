using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// CAM 曲面对象，包装 NX Face 并提供面类型、法向、包围盒等几何查询属性。
    /// </summary>
    public class CamFace
    {
        private static readonly UFSession _ufs = UFSession.GetUFSession();

        /// <summary>
        /// UF 会话
        /// </summary>
        protected UFSession ufs;

        /// <summary>
        /// NX 标签
        /// </summary>
        public Tag NxTag { get; set; }

        /// <summary>
        /// 曲面类型
        /// </summary>
        public FaceTypeEnum FaceType { get; set; }

        /// <summary>
        /// 曲面半径（半径面时有效）
        /// </summary>
        private double _Radius;

        /// <summary>
        /// 曲面半径（半径面时有效）
        /// </summary>
        public double Radius { get => _Radius; set => _Radius = value; }

        /// <summary>
        /// 曲面半径（半径面时有效）
        /// </summary>
        private double _Rad_Data;

        /// <summary>
        /// 曲面半径（半径面时有效）
        /// </summary>
        public double Rad_Data { get => _Rad_Data; set => _Rad_Data = value; }

        /// <summary>
        /// 法向方向
        /// </summary>
        private int _Norm_Dir;

        /// <summary>
        /// 法向方向
        /// </summary>
        public int Norm_Dir { get => _Norm_Dir; set => _Norm_Dir = value; }

        /// <summary>
        /// 面的坐标点数组
        /// </summary>
        public double[] Point { get; set; } = new double[3];

        /// <summary>
        /// 法向量方向数组
        /// </summary>
        public double[] dir { get; set; } = new double[3];

        /// <summary>
        /// 包围盒 [xmin, ymin, zmin, xmax, ymax, zmax]
        /// </summary>
        public double[] Box { get; set; } = new double[6];

        private double _FaceArea = 0;

        /// <summary>
        /// 曲面面积
        /// </summary>
        public double FaceArea
        {
            get
            {
                // Zero marks the area as not computed, so a face whose area is 0 is recomputed on
                // every read.
                if (_FaceArea == 0)
                    _FaceArea = CalcTools.GetFaceArea(this.NxTag);

                return _FaceArea;
            }
        }

        /// <summary>
        /// 工作坐标系下的坐标点
        /// </summary>
        public double[] WcsPoint { get; set; } = new double[3];

        /// <summary>
        /// 绝对坐标系下的坐标点
        /// </summary>
        public double[] AbsPoint { get; set; } = new double[3];

        /// <summary>
        /// 工作坐标系下的方向向量
        /// </summary>
        public double[] WcsDirection { get; set; } = new double[3];

        /// <summary>
        /// NX Face 对象
        /// </summary>
        public Face Face { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="face">NX Face 对象</param>
        public CamFace(Face face)
        {
            Face = face;
            NxTag = face.Tag;
            ufs = UFSession.GetUFSession();
            Initrial();
        }

        /// <summary>
        /// 初始化曲面属性
        /// </summary>
        public void Initrial()
        {
            int type = 0;
            ufs.Modl.AskFaceData(NxTag, out type, Point, dir, Box, out _Radius, out _Rad_Data, out _Norm_Dir);
            FaceType = (FaceTypeEnum)type;
            // Point is copied so AbsPoint stays independent of the Point array.
            this.AbsPoint = new double[3] { Point[0], Point[1], Point[2] };
            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, AbsPoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, WcsPoint);
            DirToWcsDirection();
        }

        /// <summary>
        /// 将法向量转换到工作坐标系
        /// </summary>
        public void DirToWcsDirection()
        {
            // The WCS is read at call time; if the WCS moves later, call this again to refresh
            // WcsDirection.
            Matrix3x3 mtx0 = ((CoordinateSystem)Session.GetSession().Parts.Work.WCS.CoordinateSystem).Orientation.Element;
            double[] newvecs = new double[3];
            // The matrix rows are the WCS X, Y and Z axes, so each result component is the normal
            // projected onto one WCS axis.
            ufs.Mtx3.VecMultiply(dir, new double[9]
                {
                        mtx0.Xx,
                        mtx0.Xy,
                        mtx0.Xz,
                        mtx0.Yx,
                        mtx0.Yy,
                        mtx0.Yz,
                        mtx0.Zx,
                        mtx0.Zy,
                        mtx0.Zz,
                },
                newvecs);
            // Values are rounded to 7 decimals so near-axis normals give exact 0 or 1 components
            // for the checks below.
            WcsDirection[0] = Math.Round(newvecs[0], 7);
            WcsDirection[1] = Math.Round(newvecs[1], 7);
            WcsDirection[2] = Math.Round(newvecs[2], 7);
        }

        /// <summary>
        /// 获取曲面中心Z坐标
        /// </summary>
        public double GetCenterZ()
        {
            // Box comes from AskFaceData and is not mapped to the WCS; for zmin 10 and zmax 30
            // this returns 20.
            return (Box[2] + Box[5]) / 2;
        }

        /// <summary>
        /// 是否为顶面（法向量 Z = 1 的平面）
        /// </summary>
        /// <param name="tolerance">容差</param>
        public bool IsTopFace(double tolerance = 1e-6)
        {
            // Only bounded planes qualify, and the WCS normal Z must be within 1e-6 of 1.
            return FaceType == FaceTypeEnum.BoundedPlane &&
                   Math.Abs(WcsDirection[2] - 1.0) <= tolerance;
        }

        /// <summary>
        /// 是否为底面（法向量 Z 小于 -0.5）
        /// </summary>
        public bool IsBottomFace()
        {
            // Any face type counts here; -0.5 means the normal points more than 30 degrees below
            // horizontal.
            return WcsDirection[2] < -0.5;
        }

        /// <summary>
        /// 是否为竖直面（法向量 Z = 0）
        /// </summary>
        /// <param name="tolerance">容差</param>
        public bool IsVertical(double tolerance = 1e-3)
        {
            // Any face type counts here; the WCS normal Z must be within 1e-3 of zero.
            return Math.Abs(WcsDirection[2]) <= tolerance;
        }
    }
}
