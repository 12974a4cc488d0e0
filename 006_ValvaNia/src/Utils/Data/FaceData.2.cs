/*
 * Wraps an NX face, reading its type, point, direction, box and radii through AskFaceData. It
 * keeps the point and direction both in absolute coordinates and in the work part's WCS. The Tag
 * constructor runs Initrial, which fills the raw values and then calls DirToWcsDirection, while
 * the parameterless constructor only allocates the arrays. The area is not read at construction
 * but fetched on first access to FaceArea.
 */
using Canon.Core.Utility;
using ValvaNia.Utils.Utility;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using System;
using TreeNode = ValvaNia.ADO.PsImsDal.TreeNode;

namespace ValvaNia.Utils.Data
{
    /// <summary>
    /// NX的面的数据类。
    /// </summary>
    public class FaceData
    {
        /// <summary>
        /// These are fields because out arguments cannot be properties, so AskFaceData writes
        /// straight into them. In that order they back Radius, Rad_Data and Norm_Dir.
        /// </summary>
        private double scolledRadius;
        private double gray;
        private int insideFaceLoopNum;
        private double faceArea;

        public FaceTypeEnum FaceType { get; set; }

        public double[] Point { get; set; }
        public double[] dir { get; set; }
        public double[] Box { get; set; }
        public double Radius { get { return scolledRadius; } set { scolledRadius = value; } }
        public double Rad_Data { get { return gray; } set { gray = value; } }
        public int Norm_Dir { get { return insideFaceLoopNum; } set { insideFaceLoopNum = value; } }
        public Tag NxTag { get; set; }
        public object UserTag { get; set; }
        public int UserTag2 { get; set; }
        public double[] WcsPoint { get; set; }
        public double[] AbsPoint { get; set; }
        public double[] Direction { get; set; }
        public double[] WcsDirection { get; set; }
        /// <summary>
        /// Zero means not yet computed, so a face whose area really is 0 calls CalcTools again on
        /// each read.
        /// </summary>
        public double FaceArea { get { if (this.faceArea == 0) this.faceArea = CalcTools.GetFaceArea(this.NxTag); return this.faceArea; } }
        protected UFSession ufs;
        public FaceData()
        {
            Point = new double[3];
            dir = new double[3];
            Box = new double[6];
            WcsPoint = new double[3];
            AbsPoint = new double[3];
            Direction = new double[3];
            WcsDirection = new double[3];
            ufs = UFSession.GetUFSession();
        }
        public FaceData(Tag FaceTag)
        {
            Point = new double[3];
            dir = new double[3];
            Box = new double[6];
            WcsPoint = new double[3];
            AbsPoint = new double[3];
            Direction = new double[3];
            WcsDirection = new double[3];
            ufs = UFSession.GetUFSession();
            this.NxTag = FaceTag;
            Initrial();
        }

        public void Initrial()
        {
            int TYPE=0;

            // Point, dir and Box must already be allocated arrays, since NX fills them in place.
            ufs.Modl.AskFaceData(this.NxTag, out TYPE, this.Point, this.dir, this.Box, out this.scolledRadius, out this.gray, out this.insideFaceLoopNum);
            this.FaceType =  (FaceTypeEnum)TYPE;

            // A copy of Point, so later changes to one array do not reach the other.
            this.AbsPoint = new double[3] { this.Point[0], this.Point[1], this.Point[2] };

            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, this.AbsPoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, this.WcsPoint);
            this.Direction[0] = this.dir[0];
            this.Direction[1] = this.dir[1];
            this.Direction[2] = this.dir[2];

            DirToWcsDirection();
        }

        public void DirToWcsDirection()
        {
            NXOpen.Matrix3x3 wcs_mtx = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            double[] temp_dir = new double[3];
            // The matrix rows are the WCS X, Y and Z axes, so each product component is the
            // direction projected onto one WCS axis. With a WCS rotated 90 degrees about Z,
            // absolute (1, 0, 0) becomes (0, -1, 0).
            ufs.Mtx3.VecMultiply(this.Direction, new double[] { wcs_mtx.Xx, wcs_mtx.Xy, wcs_mtx.Xz,
                                                                    wcs_mtx.Yx, wcs_mtx.Yy, wcs_mtx.Yz,
                                                                    wcs_mtx.Zx, wcs_mtx.Zy, wcs_mtx.Zz}, temp_dir);
            // Rounding to seven places turns tiny values such as 1e-12 into 0, so equal directions
            // compare equal in FaceDataLocationComparer.
            this.WcsDirection[0] = Math.Round(temp_dir[0],7);
            this.WcsDirection[1] = Math.Round(temp_dir[1],7);
            this.WcsDirection[2] = Math.Round(temp_dir[2],7);

        }




        public override string ToString()
        {
            return $"dir:{this.dir[0]}" +
                $"dir:{this.dir[1]}" +
                $"dir:{this.dir[2]}";
        }
    }
}
