/*
 * Holds the geometry of one NX face, read through the UF API, in both absolute and WCS terms. The
 * Tag constructor calls Initrial, which fills the type, point, direction, box and radius values
 * from the face. Initrial then maps the point into WCS and calls DirToWcsDirection to turn the
 * direction into WCS components. The parameterless constructor leaves every array at zeros until
 * NxTag is set and Initrial is called.
 */
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.Utils.Data
{

    public class FaceData
    {
        protected UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// 面类型
        /// </summary>
        public FaceTypeEnum FaceType { get; set; }
        /// <summary>
        /// _Radius, _Rad_Data and _Norm_Dir are backing fields so that Initrial can pass them
        /// straight to AskFaceData as out arguments.
        /// </summary>
        private double _Radius =  0;
        public double Radius {
            
            get { return _Radius; }
            set
            {
                _Radius = value;
            }
        }
        private double _Rad_Data = 0;
        public double Rad_Data
        {

            get { return _Rad_Data; }
            set
            {
                _Rad_Data = value;
            }
        }

        private int _Norm_Dir = 0;
        public int Norm_Dir
        {
            get { return _Norm_Dir; }
            set
            {
                _Norm_Dir = value;
            }
        }
        /// <summary>
        /// 面上一点坐标
        /// </summary>
        public double[] Point { set; get; } = new double[3];
        public double[] dir { set; get; } = new double[3];
        public double[] Box { set; get; } = new double[6];
        /// <summary>
        /// 面的Tag
        /// </summary>
        public Tag NxTag { set; get; }
        public object UserTag { get; set; }
        public int UserTag2 { get; set; }

        private double _FaceArea = 0;
        /// <summary>
        /// 面的面积
        /// </summary>
        public double FaceArea 
        {
            get
            { 
                // A zero result is not cached, so a face whose area comes back 0 is measured again
                // on every read; NxTag must be set first.
                if (_FaceArea == 0 )
                    _FaceArea = CalcTools.GetFaceArea(NxTag);
                return _FaceArea;
            }
        }

        /// <summary>
        /// WCS坐标系下面上的一点
        /// </summary>
        public double[] WcsPoint { set; get; } = new double[3];

        /// <summary>
        /// 绝对坐标点
        /// </summary>
        public double[] AbsPoint { set; get; } = new double[3];
        /// <summary>
        /// 面的法向
        /// </summary>
        public double[] Direction { set; get; } = new double[3];
        /// <summary>
        /// WCS坐标系法向
        /// </summary>
        public double[] WcsDirection { set; get; } = new double[3];

        public FaceData()
        { 
        }

        public FaceData(Tag FaceTag)
        {
            NxTag= FaceTag;
            Initrial();
        }

        public void Initrial()
        {
            int TypeCode = 0;
            // Point, dir and Box are filled in place, so they must already be arrays of lengths 3,
            // 3 and 6, as their initializers give.
            ufs.Modl.AskFaceData(NxTag, out TypeCode, Point, dir, Box, out _Radius, out _Rad_Data, out _Norm_Dir);
            FaceType = (FaceTypeEnum)TypeCode;
            // AbsPoint gets its own copy, so later changes to Point do not reach it.
            AbsPoint = new double[] { Point[0], Point[1], Point[2] };
            //计算WCS坐标点
            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, AbsPoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, WcsPoint);
            //计算绝对法向
            Direction[0] = dir[0];
            Direction[1] = dir[1];
            Direction[2] = dir[2];
            DirToWcsDirection();
        }

        /// <summary>
        /// 计算WCS坐标系面法向
        /// </summary>
        public void DirToWcsDirection()
        {
            //计算WCS坐标系面法向
            NXOpen.Matrix3x3 inverseMatrix = (NXOpen.Session.GetSession().Parts.Work).WCS.CoordinateSystem.Orientation.Element;
            double[] invMt = new double[] {inverseMatrix.Xx, inverseMatrix.Xy,inverseMatrix.Xz,
                inverseMatrix.Yx,inverseMatrix.Yy, inverseMatrix.Yz,
                inverseMatrix.Zx,inverseMatrix.Zy, inverseMatrix.Zz};
            double[] WcsDir = new double[3];
            // The nine values are the WCS X, Y and Z axes laid out row by row, so each output
            // component pairs the direction with one WCS axis. The work part's current WCS is read
            // again on every call.
            ufs.Mtx3.VecMultiply(Direction, invMt, WcsDir);
            // Rounding to seven places lets FaceTool match a unit Z component exactly against 1.
            WcsDirection[0] = Math.Round(WcsDir[0], 7);
            WcsDirection[1] = Math.Round(WcsDir[1], 7);
            WcsDirection[2] = Math.Round(WcsDir[2], 7);
        }

        public override string ToString()
        {
            return string.Format("dir:{0}dir:{1}dir:{2}", dir[0], dir[1], dir[2]);
        }
    }
}
