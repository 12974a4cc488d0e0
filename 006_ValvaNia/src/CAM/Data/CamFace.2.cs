/*
 * Captures one NX face's geometry when it is constructed. Initrial asks NX for the face type,
 * point, direction, bounding box, radius values and normal direction, then maps the point from
 * absolute to WCS coordinates. DirToWcsDirection expresses the direction in the work part's WCS
 * axes. The WCS values reflect the WCS at call time, so they need Initrial or DirToWcsDirection to
 * run again if the WCS moves.
 */
using GalnoZo.Drawing;
using GalnoZo.Utils;
using ValvaNia.Base;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Diagnostics;
using View = NXOpen.View;

namespace ValvaNia.CAM.Data
{
    public class CamFace
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Tag nxTag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FaceTypeEnum faceTypeValue;

        protected UFSession ufs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] point;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] direction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] box;

        private double radius;

        private double radData;

        private int normDir;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] wcsPoint;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] absPoint;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double[] wcsDirection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Face nxFace;


        public Tag NxTag
        {
            get
            {
                return nxTag;
            }
            set
            {
                nxTag = value;
            }
        }

        public FaceTypeEnum FaceType
        {
            get
            {
                return faceTypeValue;
            }
            set
            {
                faceTypeValue = value;
            }
        }

        public double[] Point
        {
            get
            {
                return point;
            }
            set
            {
                point = value;
            }
        }

        public double[] dir
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }

        public double[] Box
        {
            get
            {
                return box;
            }
            set
            {
                box = value;
            }
        }

        public double Radius
        {
            get
            {
                return radius;
            }
            set
            {
                radius = value;
            }
        }

        public double Rad_Data
        {
            get
            {
                return radData;
            }
            set
            {
                radData = value;
            }
        }

        public int Norm_Dir
        {
            get
            {
                return normDir;
            }
            set
            {
                normDir = value;
            }
        }

        public double[] WcsPoint
        {
            get
            {
                return wcsPoint;
            }
            set
            {
                wcsPoint = value;
            }
        }

        public double[] AbsPoint
        {
            get
            {
                return absPoint;
            }
            set
            {
                absPoint = value;
            }
        }

        public double[] WcsDirection
        {
            get
            {
                return wcsDirection;
            }
            set
            {
                wcsDirection = value;
            }
        }

        public Face Face
        {
            get
            {
                return nxFace;
            }
            set
            {
                nxFace = value;
            }
        }

        public CamFace(Face face)
        {
            // AskFaceData, MapPoint and VecMultiply write into caller-owned arrays, so point,
            // direction, box and wcsPoint must exist at these sizes before Initrial runs; box
            // takes six doubles.
            point = new double[3];

            direction = new double[3];

            box = new double[6];

            wcsPoint = new double[3];

            absPoint = new double[3];

            wcsDirection = new double[3];

            Face = face;
            NxTag = Face.Tag;
            // ufs must be set before Initrial, which uses it for every NX call.
            ufs = UFSession.GetUFSession();
            Initrial();
        }

        public void Initrial()
        {
            int faceType = 0;
            // Fills Point, dir and Box in place and writes radius, radData and normDir straight
            // into their backing fields; the raw integer type is then cast to FaceTypeEnum.
            ufs.Modl.AskFaceData(NxTag, out faceType, Point, dir, Box, out radius, out radData, out normDir);
            FaceType = (FaceTypeEnum)faceType;

            // AbsPoint gets a new array holding the absolute point, which replaces the array from
            // the constructor and stays separate from Point.
            AbsPoint = new double[] { Point[0], Point[1], Point[2] };
            // Maps from root (absolute) coordinates into WCS coordinates, writing into WcsPoint in
            // place.
            ufs.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, AbsPoint, UFConstants.UF_CSYS_ROOT_WCS_COORDS, WcsPoint);

            DirToWcsDirection();
        }

        public void DirToWcsDirection()
        {
            // Reads the work part's WCS orientation, so a work part must be open; the rows are the
            // WCS X, Y and Z axes.
            Matrix3x3 matrix = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            double[] pt = new double[3];
            // Multiplying by the row-major matrix gives the dot product of dir with each WCS axis.
            // For example, with the WCS X axis along absolute Y, dir (0,1,0) gives pt[0] = 1.
            ufs.Mtx3.VecMultiply(dir, new double[] { matrix.Xx, matrix.Xy, matrix.Xz, matrix.Yx, matrix.Yy, matrix.Yz, matrix.Zx, matrix.Zy, matrix.Zz }, pt);

            // Rounding to seven decimals clears floating-point noise, so a component such as
            // 0.99999999998 becomes 1 and 3e-12 becomes 0.
            WcsDirection[0] = Math.Round(pt[0], 7);
            WcsDirection[1] = Math.Round(pt[1], 7);
            WcsDirection[2] = Math.Round(pt[2], 7);
        }
    }
}
