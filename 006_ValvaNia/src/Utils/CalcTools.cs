/*
 * Gathers static geometry helpers for NX work parts. They cover identity and view matrices, point
 * and direction mapping between the absolute frame and the work part's WCS, merging and trimming
 * of WCS-aligned DetailedBox bounds, angle and distance measures, and orientation matrices for
 * electrode bodies found through face or edge attributes. Most methods read the work part and its
 * WCS at call time, so the same input can give different results after the WCS moves. The box
 * helpers feed one another: GetMergerDetailedBox builds one box per face for MergerDetailedBox,
 * and SplitDetailedBoxs folds a box through AdjustBoxByFace face by face. The electrode methods
 * set the WCS to a built matrix, read it back and restore the saved origin and orientation in a
 * finally block.
 */
using GalnoZo;
using static GalnoZo.NxQuickAttribute;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using static NXOpen.View;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Utils
    /// 计算工具类
    /// </summary>
    public static class CalcTools
    {
        #region 坐标系、矩阵类工具方法
        /// <summary>
        /// 获取绝对矩阵
        /// </summary>
        /// <returns></returns>
        public static Matrix3x3 GetAbsMatrix()
        {
            // Every field of the struct is assigned, so it is definitely assigned without a
            // constructor call; the rows X, Y and Z are the unit axes, giving the identity that
            // GetViewCannedM3 falls back to.
            Matrix3x3 m3;
            m3.Xx = 1;
            m3.Xy = 0;
            m3.Xz = 0;
            m3.Yx = 0;
            m3.Yy = 1;
            m3.Yz = 0;
            m3.Zx = 0;
            m3.Zy = 0;
            m3.Zz = 1;
            return m3;
        }

        /// <summary>
        /// Matrix3x3 as the 9-value array the UF calls take (row by row: Xx..Zz)
        /// </summary>
        public static double[] GetMatrix(Matrix3x3 m3)
        {
            // IsValidRotationMatrix in this class reads rows at the same offsets (0..2 for X, 3..5
            // for Y, 6..8 for Z), so an array from here can be checked there directly.
            return new double[] { m3.Xx, m3.Xy, m3.Xz, m3.Yx, m3.Yy, m3.Yz, m3.Zx, m3.Zy, m3.Zz };
        }
        #endregion

        #region 几何体最小外接盒(长方体)类工具方法
        /// <summary>
        /// 合并包围盒子
        /// </summary>
        /// <param name="Shapes"></param>
        /// <returns></returns>
        public static DetailedBox MergerDetailedBox(DetailedBox[] Shapes)
        {
            // With an empty array the loop never runs, so the Min/Max fields are never set by it
            // and the corners and sizes below are built from whatever the new box holds.
            DetailedBox _detailedBox = new DetailedBox();
            // FirstZ marks whether the first box has been copied in; despite its name it guards
            // all three axes, not only Z.
            bool FirstZ = false;
            foreach (DetailedBox _DetailedBox in Shapes)
            {

                if (!FirstZ)
                {
                    FirstZ = true;
                    // The first box seeds the extremes, rounded to 5 decimals; WcsPoint2 is read
                    // as the max corner and WcsPoint1 as the min corner, index 0, 1, 2 for X, Y,
                    // Z.
                    _detailedBox.WcsMaxX = Math.Round(_DetailedBox.WcsPoint2[0], 5);
                    _detailedBox.WcsMinX = Math.Round(_DetailedBox.WcsPoint1[0], 5);
                    _detailedBox.WcsMaxY = Math.Round(_DetailedBox.WcsPoint2[1], 5);
                    _detailedBox.WcsMinY = Math.Round(_DetailedBox.WcsPoint1[1], 5);
                    _detailedBox.WcsMaxZ = Math.Round(_DetailedBox.WcsPoint2[2], 5);
                    _detailedBox.WcsMinZ = Math.Round(_DetailedBox.WcsPoint1[2], 5);
                }
                else
                {
                    // Later boxes only widen the extremes and are not rounded. Example: a first
                    // box with X from 0 to 10 and a second with X from 5 to 20 give MinX 0 and
                    // MaxX 20.
                    _detailedBox.WcsMaxX = Math.Max(_DetailedBox.WcsPoint2[0], _detailedBox.WcsMaxX);
                    _detailedBox.WcsMinX = Math.Min(_DetailedBox.WcsPoint1[0], _detailedBox.WcsMinX);
                    _detailedBox.WcsMaxY = Math.Max(_DetailedBox.WcsPoint2[1], _detailedBox.WcsMaxY);
                    _detailedBox.WcsMinY = Math.Min(_DetailedBox.WcsPoint1[1], _detailedBox.WcsMinY);
                    _detailedBox.WcsMaxZ = Math.Max(_DetailedBox.WcsPoint2[2], _detailedBox.WcsMaxZ);
                    _detailedBox.WcsMinZ = Math.Min(_DetailedBox.WcsPoint1[2], _detailedBox.WcsMinZ);
                }
            }
            // Corners and sizes are rebuilt from the merged extremes so WcsPoint1, WcsPoint2 and
            // the three sizes agree with each other.
            _detailedBox.WcsPoint1 = new double[3] { _detailedBox.WcsMinX, _detailedBox.WcsMinY, _detailedBox.WcsMinZ };
            _detailedBox.WcsPoint2 = new double[3] { _detailedBox.WcsMaxX, _detailedBox.WcsMaxY, _detailedBox.WcsMaxZ };
            _detailedBox.WcsLength = _detailedBox.WcsMaxX - _detailedBox.WcsMinX;
            _detailedBox.WcsWidth = _detailedBox.WcsMaxY - _detailedBox.WcsMinY;
            _detailedBox.WcsHeight = _detailedBox.WcsMaxZ - _detailedBox.WcsMinZ;
            // MinCorner is the merged min corner mapped from the WCS into absolute coordinates
            // through GetAbsPoint, so it depends on the WCS at the moment of the call.
            _detailedBox.MinCorner = GetAbsPoint(_detailedBox.WcsPoint1);
            return _detailedBox;
        }

        /// <summary>
        /// 合并Wcs坐标系下的包围盒子
        /// -此方法用于电极，根据电极的四个面计算电极主体的包围盒子
        /// 原理：
        /// 1. 比较之前保存的X轴方向的包围盒子值，如果其中盒子有一边有为0的边，用此盒子的X轴的最值作为该轴向的最值。
        /// 2. 比较之前保存的Y轴方向的包围盒子值，如果其中盒子有一边有为0的边，用此盒子的Y轴的最值作为该轴向的最值。
        /// 3. 比较之前保存的Z轴方向的包围盒子值，取最大值
        /// </summary>
        /// <param name="Shapes"></param>
        /// <returns></returns>
        public static DetailedBox MinMergerBaseDetailedBox(DetailedBox[] Shapes)
        {
            // A single box is returned as the same instance, with none of its fields recomputed.
            if (Shapes.Length == 1)
                return Shapes[0];

            // Each axis has its own first-flag because a box only contributes on the axes where it
            // is flat, so axes are seeded by different boxes.
            DetailedBox _detailedBox = new DetailedBox();
            bool FirstZMax = false;
            bool FirstZMin = false;
            bool FirstX = false;
            bool FirstY = false;
            foreach (DetailedBox _DetailedBox in Shapes)
            {
                // A box counts for X only when its X size rounds to 0 at 2 decimals, that is a
                // face lying flat across X. Example: WcsLength 0.004 rounds to 0 and counts; 0.006
                // rounds to 0.01 and is ignored for X.
                if (Math.Round(_DetailedBox.WcsLength, 2) == 0)
                {
                    if (!FirstX)
                    {
                        FirstX = true;
                        // The first box that is flat in X seeds MaxX and MinX from its own Max/Min
                        // fields, rounded to 5 decimals; later flat boxes widen them from
                        // WcsPoint2 and WcsPoint1.
                        _detailedBox.WcsMaxX = Math.Round(_DetailedBox.WcsMaxX, 5);
                        _detailedBox.WcsMinX = Math.Round(_DetailedBox.WcsMinX, 5);
                    }
                    else
                    {
                        _detailedBox.WcsMaxX = Math.Max(_DetailedBox.WcsPoint2[0], _detailedBox.WcsMaxX);
                        _detailedBox.WcsMinX = Math.Min(_DetailedBox.WcsPoint1[0], _detailedBox.WcsMinX);
                    }
                }

                // Same test on Y: only boxes whose Y size rounds to 0 at 2 decimals touch the Y
                // extremes.
                if (Math.Round(_DetailedBox.WcsWidth, 2) == 0)
                {
                    if (!FirstY)
                    {
                        FirstY = true;
                        _detailedBox.WcsMaxY = Math.Round(_DetailedBox.WcsMaxY, 5);
                        _detailedBox.WcsMinY = Math.Round(_DetailedBox.WcsMinY, 5);
                    }
                    else
                    {
                        _detailedBox.WcsMaxY = Math.Max(_DetailedBox.WcsMaxY, _detailedBox.WcsMaxY);
                        _detailedBox.WcsMinY = Math.Min(_DetailedBox.WcsMinY, _detailedBox.WcsMinY);
                    }
                }

                // Boxes flat in Z set the Z extremes; max and min have separate first-flags.
                if (Math.Round(_DetailedBox.WcsHeight, 2) == 0)
                {
                    if (!FirstZMax)
                    {
                        FirstZMax = true;
                        _detailedBox.WcsMaxZ = Math.Round(_DetailedBox.WcsMaxZ, 5);
                    }
                    else
                        _detailedBox.WcsMaxZ = Math.Max(_DetailedBox.WcsMaxZ, _detailedBox.WcsMaxZ);

                    if (!FirstZMin)
                    {
                        FirstZMin = true;
                        _detailedBox.WcsMinZ = Math.Round(_DetailedBox.WcsMinZ, 5);
                    }
                    else
                        _detailedBox.WcsMinZ = Math.Min(_DetailedBox.WcsMinZ, _detailedBox.WcsMinZ);
                }
            }
            // An axis that no flat box touched keeps the value the new box started with, and its
            // size below is computed from that.
            _detailedBox.WcsPoint1 = new double[3] { _detailedBox.WcsMinX, _detailedBox.WcsMinY, _detailedBox.WcsMinZ };
            _detailedBox.WcsPoint2 = new double[3] { _detailedBox.WcsMaxX, _detailedBox.WcsMaxY, _detailedBox.WcsMaxZ };
            _detailedBox.WcsLength = _detailedBox.WcsMaxX - _detailedBox.WcsMinX;
            _detailedBox.WcsWidth = _detailedBox.WcsMaxY - _detailedBox.WcsMinY;
            _detailedBox.WcsHeight = _detailedBox.WcsMaxZ - _detailedBox.WcsMinZ;
            return _detailedBox;
        }

        /// <summary>
        /// 根据外部面调整包围盒值
        /// </summary>
        /// <param name="box"></param>
        /// <param name="ftags"></param>
        /// <returns></returns>
        public static DetailedBox SplitDetailedBoxs(DetailedBox box, Tag[] ftags)
        {
            // Faces are applied in list order, each starting from the box left by the previous
            // one; an empty ftags returns the input box unchanged.
            DetailedBox _detailedBox = box;
            foreach (Tag face1 in ftags)
            {
                _detailedBox = AdjustBoxByFace(_detailedBox, face1);
            }
            return _detailedBox;
        }

        /// <summary>
        /// 根据外部面调整包围盒值
        /// </summary>
        /// <param name="box"></param>
        /// <param name="faceTag"></param>
        /// <returns></returns>
        private static DetailedBox AdjustBoxByFace(DetailedBox box, Tag faceTag)
        {
            // Builds a new box in which each axis keeps the input extremes unless the face's WCS
            // direction lies exactly along that axis.
            DetailedBox _detailedBox = new DetailedBox();
            FaceData _FaceData = new FaceData(faceTag);

            // Box of the face alone; on the axis the face points along, its extreme replaces one
            // side of the input box.
            DetailedBox _1DetailedBox = new DetailedBox(faceTag, Tag.Null);
            // A direction component of +1 after rounding to 7 decimals moves the max side to the
            // face's max; -1 moves the min side to the face's min. Example: input X from 0 to 50
            // and a face with direction (1,0,0) whose box has MaxX 30 give X from 0 to 30.
            if (Math.Round(_FaceData.WcsDirection[0], 7) == 1)
            {
                _detailedBox.WcsMaxX = _1DetailedBox.WcsMaxX;
                _detailedBox.WcsMinX = box.WcsMinX;
            }
            else if (Math.Round(_FaceData.WcsDirection[0], 7) == -1)
            {
                _detailedBox.WcsMaxX = box.WcsMaxX;
                _detailedBox.WcsMinX = _1DetailedBox.WcsMinX;
            }
            else
            {
                // Any other component, including a slanted face, leaves that axis as the input had
                // it.
                _detailedBox.WcsMaxX = box.WcsMaxX;
                _detailedBox.WcsMinX = box.WcsMinX;
            }

            if (Math.Round(_FaceData.WcsDirection[1], 7) == 1)
            {
                _detailedBox.WcsMaxY = _1DetailedBox.WcsMaxY;
                _detailedBox.WcsMinY = box.WcsMinY;
            }
            else if (Math.Round(_FaceData.WcsDirection[1], 7) == -1)
            {
                _detailedBox.WcsMaxY = box.WcsMaxY;
                _detailedBox.WcsMinY = _1DetailedBox.WcsMinY;
            }
            else
            {
                _detailedBox.WcsMaxY = box.WcsMaxY;
                _detailedBox.WcsMinY = box.WcsMinY;
            }

            if (Math.Round(_FaceData.WcsDirection[2], 7) == 1)
            {
                _detailedBox.WcsMaxZ = _1DetailedBox.WcsMaxZ;
                _detailedBox.WcsMinZ = box.WcsMinZ;
            }
            else if (Math.Round(_FaceData.WcsDirection[2], 7) == -1)
            {
                _detailedBox.WcsMaxZ = box.WcsMaxZ;
                _detailedBox.WcsMinZ = _1DetailedBox.WcsMinZ;
            }
            else
            {
                _detailedBox.WcsMaxZ = box.WcsMaxZ;
                _detailedBox.WcsMinZ = box.WcsMinZ;
            }

            // Corners and sizes are recomputed from the new extremes; MinCorner is not set here,
            // unlike MergerDetailedBox.
            _detailedBox.WcsPoint1 = new double[3] { _detailedBox.WcsMinX, _detailedBox.WcsMinY, _detailedBox.WcsMinZ };
            _detailedBox.WcsPoint2 = new double[3] { _detailedBox.WcsMaxX, _detailedBox.WcsMaxY, _detailedBox.WcsMaxZ };
            _detailedBox.WcsLength = _detailedBox.WcsMaxX - _detailedBox.WcsMinX;
            _detailedBox.WcsWidth = _detailedBox.WcsMaxY - _detailedBox.WcsMinY;
            _detailedBox.WcsHeight = _detailedBox.WcsMaxZ - _detailedBox.WcsMinZ;
            return _detailedBox;
        }
        /// <summary>
        /// 获取面集合的Wcs坐标系下的包围合并盒子
        /// </summary>
        /// <returns></returns>
        public static DetailedBox GetMergerDetailedBox(List<Tag> faces)
        {
            // One box per face, in list order, then merged by MergerDetailedBox; an empty list
            // gives an empty array to merge.
            List<DetailedBox> _DetailedBox = new List<DetailedBox>();
            foreach (Tag _faces in faces)
            {
                _DetailedBox.Add(new DetailedBox(_faces, Tag.Null));
            }
            return MergerDetailedBox(_DetailedBox.ToArray());
        }
        #endregion

        #region 点与点工具方法
        /// <summary>
        /// 坐标转换 Wcs坐标系―>绝对坐标系坐标
        /// </summary>
        /// <param name="wcsPoint">Wcs坐标系坐标</param>
        /// <returns>绝对坐标系坐标系坐标</returns>
        public static Point3d GetAbsPoint3d(double[] wcsPoint)
        {
            // Wraps GetAbsPoint so callers get a Point3d instead of a 3-element array.
            double[] wcsP = GetAbsPoint(wcsPoint);
            return new Point3d(wcsP[0], wcsP[1], wcsP[2]);
        }

        /// <summary>
        /// 坐标转换 Wcs坐标系―>绝对坐标系坐标
        /// </summary>
        /// <param name="wcsPoint">Wcs坐标系坐标</param>
        /// <returns>绝对坐标系坐标系坐标</returns>
        public static double[] GetAbsPoint(double[] wcsPoint)
        {
            double[] Point = new double[3];
            UFSession session = UFSession.GetUFSession();
            // Maps from the WCS to the root/absolute coordinates through the UF session, allocating
            // a new 3-element result each time.
            session.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_WCS_COORDS, wcsPoint, UFConstants.UF_CSYS_ROOT_COORDS, Point);
            return Point;
        }

        /// <summary>
        /// 坐标转换 绝对坐标系―>Wcs坐标系坐标
        /// </summary>
        /// <param name="wcsPoint">绝对坐标系坐标</param>
        /// <returns>Wcs坐标系坐标</returns>
        public static double[] GetWCSPoint(Point3d point3d)
        {
            // Packs the point as X, Y, Z and maps it with the overload below, the reverse
            // direction of GetAbsPoint.
            return GetWCSPoint(new double[] { point3d.X, point3d.Y, point3d.Z });
        }

        /// <summary>
        /// 坐标转换 绝对坐标系―>Wcs坐标系坐标
        /// </summary>
        /// <param name="wcsPoint">绝对坐标系坐标</param>
        /// <returns>Wcs坐标系坐标</returns>
        public static double[] GetWCSPoint(double[] Point)
        {
            // Source and target frames are swapped relative to GetAbsPoint, so mapping a point one
            // way and then back returns it up to floating-point error.
            double[] wcsPoint = new double[3];
            UFSession session = UFSession.GetUFSession();
            session.Csys.MapPoint(UFConstants.UF_CSYS_ROOT_COORDS, Point, UFConstants.UF_CSYS_ROOT_WCS_COORDS, wcsPoint);
            return wcsPoint;
        }

        #endregion

        #region 矩阵类工具方法
        /// <summary>
        /// 绝对矩阵坐标转换成wcs坐标系矩阵坐标
        /// </summary>
        /// <param name="wcsm3">wcs坐标系矩阵坐标</param>
        /// <returns>绝对坐标系矩阵坐标</returns>
        public static Matrix3x3 WcsM3ToAbsM3(Matrix3x3 wcsm3)
        {
            // Each row is mapped separately as a direction with no translation, so only the
            // orientation changes and the WCS origin plays no part.
            double[] xsv3 = WcsDirToAbsDir(new double[3] { wcsm3.Xx, wcsm3.Xy, wcsm3.Xz });
            double[] ysv3 = WcsDirToAbsDir(new double[3] { wcsm3.Yx, wcsm3.Yy, wcsm3.Yz });
            double[] zsv3 = WcsDirToAbsDir(new double[3] { wcsm3.Zx, wcsm3.Zy, wcsm3.Zz });
            Matrix3x3 absm3 = new Matrix3x3()
            {
                Xx = xsv3[0],
                Xy = xsv3[1],
                Xz = xsv3[2],
                Yx = ysv3[0],
                Yy = ysv3[1],
                Yz = ysv3[2],
                Zx = zsv3[0],
                Zy = zsv3[1],
                Zz = zsv3[2],
            };
            return absm3;
        }

        /// <summary>
        /// 绝对wcs坐标系矩阵坐标
        /// </summary>
        /// <param name="AbsDirection">绝对方向</param>
        /// <returns>wcs坐标系矩阵坐标</returns>
        public static double[] WcsDirToAbsDir(double[] WcsDirection)
        {
            Matrix3x3 wcsMatrix3x3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // The WCS rows are its axes in absolute terms. Example: a WCS whose X axis is absolute
            // Y has rows (0,1,0), (-1,0,0), (0,0,1); the WCS direction (1,0,0) times the transpose
            // gives (0,1,0).
            double[] wcsSv3 = new double[3];
            UFSession session = UFSession.GetUFSession();
            // Multiplies by the transpose of the work part's WCS orientation, read fresh on every
            // call, so this undoes AbsDirToWcsDir.
            session.Mtx3.VecMultiply(WcsDirection, new double[] { wcsMatrix3x3.Xx,wcsMatrix3x3.Yx,wcsMatrix3x3.Zx,
                wcsMatrix3x3.Xy,wcsMatrix3x3.Yy,wcsMatrix3x3.Zy,wcsMatrix3x3.Xz,wcsMatrix3x3.Yz,wcsMatrix3x3.Zz },
                wcsSv3);
            return wcsSv3;
        }

        /// <summary>
        /// wcs坐标系矩阵坐标转换成绝对矩阵坐标
        /// </summary>
        /// <param name="absm3">wcs坐标系矩阵坐标</param>
        /// <returns>绝对矩阵坐标</returns>
        public static Matrix3x3 AbsM3ToWcsM3(Matrix3x3 absm3)
        {
            // Mirror of WcsM3ToAbsM3: each absolute row is re-expressed along the current WCS
            // axes.
            double[] xsv3 = AbsDirToWcsDir(new double[3] { absm3.Xx, absm3.Xy, absm3.Xz });
            double[] ysv3 = AbsDirToWcsDir(new double[3] { absm3.Yx, absm3.Yy, absm3.Yz });
            double[] zsv3 = AbsDirToWcsDir(new double[3] { absm3.Zx, absm3.Zy, absm3.Zz });
            Matrix3x3 wcsm3 = new Matrix3x3()
            {
                Xx = xsv3[0],
                Xy = xsv3[1],
                Xz = xsv3[2],
                Yx = ysv3[0],
                Yy = ysv3[1],
                Yz = ysv3[2],
                Zx = zsv3[0],
                Zy = zsv3[1],
                Zz = zsv3[2],
            };
            return wcsm3;
        }

        /// <summary>
        /// 绝对坐标系矩阵坐标
        /// </summary>
        /// <param name="AbsDirection">绝对方向</param>
        /// <returns>wcs坐标系矩阵坐标</returns>
        public static double[] AbsDirToWcsDir(double[] AbsDirection)
        {
            // The WCS orientation is read on every call, so results change if the WCS moves
            // between calls.
            Matrix3x3 workMatrix3x3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            return AbsDirToWcsDir(AbsDirection, workMatrix3x3);
        }

        /// <summary>
        /// 绝对坐标系矩阵坐标
        /// </summary>
        /// <param name="AbsDirection">绝对方向</param>
        /// <param name="m3">任意坐标系的矩阵坐标，一般指wcs</param>
        /// <returns>wcs坐标系矩阵坐标</returns>
        public static double[] AbsDirToWcsDir(double[] AbsDirection, Matrix3x3 m3)
        {
            // Multiplying by a matrix whose rows are the frame axes takes the dot product with
            // each axis, giving the direction's components in that frame. Example: with an X row
            // of (0,1,0), the absolute direction (0,1,0) gets a first component of 1.
            double[] wcsSv3 = new double[3];
            UFSession session = UFSession.GetUFSession();
            session.Mtx3.VecMultiply(AbsDirection, new double[] { m3.Xx, m3.Xy, m3.Xz,
                m3.Yx,m3.Yy,m3.Yz,m3.Zx,m3.Zy,m3.Zz },
                wcsSv3);
            return wcsSv3;
        }

        /// <summary>
        /// Puts the work part's WCS back on the absolute coordinate system: origin (0,0,0) and
        /// the identity orientation.
        /// </summary>
        public static void WcsToAbs()
        {
            // Same values as GetAbsMatrix, the identity.
            Matrix3x3 absM3 = new Matrix3x3 { Xx = 1, Xy = 0, Xz = 0, Yx = 0, Yy = 1, Yz = 0, Zx = 0, Zy = 0, Zz = 1 };
            // Changes the work part's WCS for every later call in this class that reads it.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(new Point3d(0, 0, 0), absM3);
        }

        /// <summary>
        /// 获取绝对的坐标系
        /// </summary>
        /// <returns></returns>
        public static CartesianCoordinateSystem GetAbsCoordinateSystem()
        {
            // Creates a new Xform and coordinate system in the work part on each call, with origin
            // (0,0,0) and the absolute X and Y axes.
            Point3d origin = new Point3d(0, 0, 0);
            Vector3d xv3 = new Vector3d(1, 0, 0);
            Vector3d yv3 = new Vector3d(0, 1, 0);
            Xform absXform1 = (Session.GetSession().Parts.Work as BasePart).Xforms.CreateXform(origin, xv3, yv3,
                                SmartObject.UpdateOption.WithinModeling, 1.0);
            return (Session.GetSession().Parts.Work as BasePart).CoordinateSystems.CreateCoordinateSystem(absXform1, SmartObject.UpdateOption.WithinModeling);
        }
        #endregion

        #region 向量类工具方法
        /// <summary>
        /// 计算两个向量之间的夹角
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns>0-360</returns>
        public static double GetAngle(double[] vector1, double[] vector2)
        {
            // The reference vector (0,0,-1) sets the sense of rotation for the UF angle call, so
            // the result spans 0 to 360 rather than 0 to 180.
            double[] vector3 = new double[3] { 0, 0, -1 };
            return GetAngle(vector1, vector2, vector3);
        }

        /// <summary>
        /// 计算两个向量之间的夹角
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns>0-360</returns>
        public static double GetAngle(double[] vector1, double[] vector2, double[] vector3)
        {
            UFSession s_ufsession = UFSession.GetUFSession();
            // The UF call returns the angle in radians; it is converted to degrees on the next
            // line.
            s_ufsession.Vec3.AngleBetween(vector1, vector2, vector3, out double angle);
            double angles = angle * 180.0 / Math.PI;
            // A value that rounds to 360 at 3 decimals folds to 0, so vectors that almost coincide
            // read as 0 and not 360; a value above 360 is shifted down once.
            if (Math.Round(angles, 3) == 360)
            {
                angles = 0;
            }
            else if (angles > 360)
            {
                angles = angles - 360;
            }
            return angles;
        }

        /// <summary>
        /// 计算两个面之间的夹角
        /// </summary>
        /// <param name="facetag"></param>
        /// <param name="vec_from"></param>
        /// <returns>0-360</returns>
        public static double GetAngle(Tag facetag, double[] vec_from)
        {
            // The face's WcsDirection is the second vector, with each component rounded to 9
            // decimals before the angle is taken.
            FaceData _FaceData = new FaceData(facetag);
            double f_angle = GetAngle(vec_from, new double[]{
            Math.Round( _FaceData.WcsDirection[0],9),
            Math.Round(_FaceData.WcsDirection[1],9),
            Math.Round(_FaceData.WcsDirection[2],9)});

            // The angle is rounded to 2 decimals before folding. Example: 359.996 rounds to 360.00
            // and becomes 0.
            double angles = Math.Round(f_angle, 2);
            if (angles == 360)
            {
                angles = 0;
            }
            else if (angles > 360)
            {
                angles = angles - 360;
            }
            return angles;
        }

        /// <summary>
        /// 计算两个面之间的夹角
        /// </summary>
        /// <param name="facetag"></param>
        /// <param name="vec_from"></param>
        /// <returns>0-360</returns>
        public static double GetAngle(Tag facetag, double[] vec_from, double[] vector3)
        {
            // Same steps as the two-argument overload, but the caller's vector3 sets the sense of
            // rotation in place of (0,0,-1).
            FaceData _FaceData = new FaceData(facetag);
            double f_angle = GetAngle(vec_from, new double[]{
            Math.Round( _FaceData.WcsDirection[0],9),
            Math.Round(_FaceData.WcsDirection[1],9),
            Math.Round(_FaceData.WcsDirection[2],9)}, vector3);

            double angles = Math.Round(f_angle, 2);
            if (angles == 360)
            {
                angles = 0;
            }
            else if (angles > 360)
            {
                angles = angles - 360;
            }
            return angles;
        }

        /// <summary>
        /// 使用反正弦函数(Math.Asin)求反正弦值，然后将结果从弧度转换为角度，得到最终的夹角值。
        /// </summary>
        /// <param name="sinValue"></param>
        /// <returns></returns>
        public static double ToAngle(double sinValue)
        {
            // Defined for sinValue in -1..1, giving -90..90 degrees; outside that range Math.Asin
            // returns NaN. Example: 0.5 gives about 30.
            return Math.Asin(sinValue) * 180d / Math.PI;
        }

        /// <summary>
        /// 使用正弦函数(Math.Sin)求正弦值时，需要将角度值转换为弧度，以便传递给Math.Sin函数。
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns></returns>
        public static double ToSin(double angle)
        {
            // Degrees are converted to radians first. Example: 30 gives about 0.5, the inverse of
            // ToAngle within -90..90.
            return Math.Sin(angle * Math.PI / 180d);
        }
        #endregion

        #region 线段类工具方法
        /// <summary>
        /// 计算两个对象的距离
        /// </summary>
        /// <param name="objTag1"></param>
        /// <param name="objTag2"></param>
        /// <returns></returns>
        public static double GetDist(Tag objTag1, Tag objTag2)
        {
            // The point and vector arrays are allocated because the UF call fills them; only the
            // distance is returned. The 0 before each point array passes no guess point.
            UFSession s_ufsession = UFSession.GetUFSession();
            double[] point1 = new double[3];
            double[] point2 = new double[3];
            double[] vector1 = new double[3];
            double[] vector2 = new double[3];
            double dist = 0;					//Minimum distance
            s_ufsession.Modl.AskMinimumDist(objTag1, objTag2, 0, point1, 0, point2,
                                            out dist, vector1, vector2);						//计算距离

            return dist;
        }

        /// <summary>
        /// 获取3D空间中两个对象的距离
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="y1"></param>
        /// <param name="z1"></param>
        /// <param name="x2"></param>
        /// <param name="y2"></param>
        /// <param name="z2"></param>
        /// <returns></returns>
        public static double Calculate3DDistance(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            double dx = x2 - x1;
            double dy = y2 - y1;
            double dz = z2 - z1;
            // Euclidean distance. Example: (0,0,0) to (3,4,12) gives sqrt(9+16+144) = 13.
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// 获取3D空间中两个对象的距离
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public static double Calculate3DDistance(Point3d p1, Point3d p2)
        {
            return Calculate3DDistance(p1.X, p1.Y, p1.Z, p2.X, p2.Y, p2.Z);
        }
        #endregion

        #region 组件类工具方法
        /// <summary>
        /// 转变坐标系，并移动物体，参数
        /// </summary>
        /// <param name="FormC">开始坐标系</param>
        /// <param name="ToC">转为坐标系</param>
        /// <param name="objects1">进行转换的对象</param>
        public static void TransMove(CoordinateSystem FormC, CoordinateSystem ToC, NXObject[] objects1)
        {
            // Returns without creating a feature when both frames have the same orientation and
            // origins that match to 5 decimals.
            if (IsSameCoordinateSystem(FormC, ToC))
                return;
            // A MoveObject builder with CsysToCsys motion moves every object in objects1 by the
            // transform that takes FormC onto ToC.
            MoveObjectBuilder PD_MATRIX_MOVE = (Session.GetSession().Parts.Work as BasePart).BaseFeatures.CreateMoveObjectBuilder(null);
            PD_MATRIX_MOVE.ObjectToMoveObject.Add(objects1);
            PD_MATRIX_MOVE.TransformMotion.Option = ModlMotion.Options.CsysToCsys;
            PD_MATRIX_MOVE.TransformMotion.FromCsys = FormC;
            PD_MATRIX_MOVE.TransformMotion.ToCsys = ToC;
            // Commit creates the move; the builder is destroyed afterwards.
            PD_MATRIX_MOVE.Commit();
            PD_MATRIX_MOVE.Destroy();
        }

        /// <summary>
        /// 判断矩阵是否一致
        /// </summary>
        /// <param name="a">矩阵a</param>
        /// <param name="b">矩阵b</param>
        /// <returns>一致返回true</returns>
        private static bool IsSameCoordinateSystem(CoordinateSystem a, CoordinateSystem b)
        {
            // Orientation entries are compared exactly, with no tolerance, while origins are
            // rounded to 5 decimals first; a difference of 1e-12 in one orientation entry counts
            // as a different frame.
            if (a.Orientation.Element.Xx == b.Orientation.Element.Xx &&
                a.Orientation.Element.Xy == b.Orientation.Element.Xy &&
                a.Orientation.Element.Xz == b.Orientation.Element.Xz &&
                a.Orientation.Element.Yx == b.Orientation.Element.Yx &&
                a.Orientation.Element.Yy == b.Orientation.Element.Yy &&
                a.Orientation.Element.Yz == b.Orientation.Element.Yz &&
                a.Orientation.Element.Zx == b.Orientation.Element.Zx &&
                a.Orientation.Element.Zy == b.Orientation.Element.Zy &&
                a.Orientation.Element.Zz == b.Orientation.Element.Zz &&
                //起点的坐标，会有小数点后5位的差异。
                Math.Round(a.Origin.X, 5) == Math.Round(b.Origin.X, 5) &&
                Math.Round(a.Origin.Y, 5) == Math.Round(b.Origin.Y, 5) &&
                Math.Round(a.Origin.Z, 5) == Math.Round(b.Origin.Z, 5))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取当前工作坐标系的旋转矩阵
        /// </summary>
        /// <returns></returns>
        public static Matrix3x3 GetWcsTopTfrIsoMatrix()
        {
            // Uses the work part's WCS coordinate system as the target frame.
            return GetWcsTopTfrIsoMatrix((Session.GetSession().Parts.Work as BasePart).WCS.CoordinateSystem);
        }

        /// <summary>
        /// 获取当前工作坐标系的旋转矩阵
        /// </summary>
        /// <param name="ToCsys">工作零件目标坐标系</param>
        /// <returns></returns>
        public static Matrix3x3 GetWcsTopTfrIsoMatrix(CoordinateSystem ToCsys)
        {
            Point3d origin = new Point3d(0, 0, 0);
            NXObject[] objects1 = new NXObject[1];
            // A new coordinate system at the origin with the top iso orientation is created in the
            // work part and becomes the object that is moved.
            CoordinateSystem cs1 = (Session.GetSession().Parts.Work as BasePart).CoordinateSystems.CreateCoordinateSystem(origin, GetAbsTopTfrIsoMatrix(), true);
            objects1[0] = cs1;
            // Moving it from the absolute frame onto ToCsys re-expresses the iso orientation
            // relative to ToCsys, and its orientation after the move is returned. If ToCsys
            // matches the absolute frame, TransMove skips the move and the plain iso matrix comes
            // back.
            TransMove(CalcTools.GetAbsCoordinateSystem(), ToCsys, objects1);
            return cs1.Orientation.Element;
        }

        /// <summary>
        /// 获取当前工作坐标系的旋转矩阵
        /// </summary>
        /// <param name="ToM3">工作零件目标坐标系矩阵</param>
        /// <returns></returns>
        public static Matrix3x3 GetWcsTopTfrIsoMatrix(Matrix3x3 ToM3)
        {
            Point3d origin = new Point3d(0, 0, 0);
            // Same steps, with the target frame built from ToM3 at the origin, so only ToM3's
            // orientation matters.
            var cs1 = (Session.GetSession().Parts.Work as BasePart).CoordinateSystems.CreateCoordinateSystem(origin, GetAbsTopTfrIsoMatrix(), true);
            var cs2 = (Session.GetSession().Parts.Work as BasePart).CoordinateSystems.CreateCoordinateSystem(origin, ToM3, true);
            TransMove(GetAbsCoordinateSystem(), cs2,
                new NXObject[] { cs1 });
            return cs1.Orientation.Element;
        }

        /// <summary>
        /// 获取绝对底部等轴正侧图矩阵
        /// </summary>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetAbsBottomTfrIsoMatrix()
        {
            // A fixed orientation, not derived from the WCS or the work part.
            return new Matrix3x3()
            {
                Xx = 0.707106781186548,
                Xy = 0.707106781186547,
                Xz = 0,
                Yx = 0.355737231893831,
                Yy = -0.355737231893831,
                Yz = -0.864234947042197,
                Zx = -0.611106391591933,
                Zy = 0.611106391591935,
                Zz = -0.503088417985319
            };
        }

        /// <summary>
        /// 获取绝对顶部等轴正侧图矩阵
        /// </summary>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetAbsTopTfrIsoMatrix()
        {
            // A fixed orientation that the GetWcsTopTfrIsoMatrix overloads move onto a target
            // frame.
            Matrix3x3 m3;
            m3.Xx = 0.707106781186548;
            m3.Xy = 0.707106781186548;
            m3.Xz = 0;
            m3.Yx = -0.408248290463863;
            m3.Yy = 0.408248290463863;
            m3.Yz = 0.816496580927726;
            m3.Zx = 0.577350269189626;
            m3.Zy = -0.577350269189626;
            m3.Zz = 0.577350269189626;
            return m3;
        }

        /// <summary>
        /// 顶部视图,转主视图矩阵
        /// </summary>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToFrontM3(Matrix3x3 m3)
        {
            // Keeps X, takes the input Z row as the new Y, and rebuilds Z as X × Y, so the result
            // stays right-handed when the input rows are orthonormal. Example: the identity gives
            // Y (0,0,1) and Z (0,-1,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = m3.Xx;
            f3.Xy = m3.Xy;
            f3.Xz = m3.Xz;
            f3.Yx = m3.Zx;
            f3.Yy = m3.Zy;
            f3.Yz = m3.Zz;
            // The cross product X × Y written out by component, the same as in each view method
            // below.
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 顶部视图,转左视图矩阵
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToLeftM3(Matrix3x3 m3)
        {
            // The new X is the input Z row and Y is kept; Z = X × Y. Example: the identity gives X
            // (0,0,1) and Z (-1,0,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = m3.Zx;
            f3.Xy = m3.Zy;
            f3.Xz = m3.Zz;
            f3.Yx = m3.Yx;
            f3.Yy = m3.Yy;
            f3.Yz = m3.Yz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 顶部视图,转右视图矩阵
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToRightM3(Matrix3x3 m3)
        {
            // The new X is the input Z row negated and Y is kept. Example: the identity gives X
            // (0,0,-1) and Z (1,0,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = -m3.Zx;
            f3.Xy = -m3.Zy;
            f3.Xz = -m3.Zz;
            f3.Yx = m3.Yx;
            f3.Yy = m3.Yy;
            f3.Yz = m3.Yz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 顶部视图,转后视图矩阵
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToBackM3(Matrix3x3 m3)
        {
            // X is kept and the new Y is the input Z row negated. Example: the identity gives Y
            // (0,0,-1) and Z (0,1,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = m3.Xx;
            f3.Xy = m3.Xy;
            f3.Xz = m3.Xz;
            f3.Yx = -m3.Zx;
            f3.Yy = -m3.Zy;
            f3.Yz = -m3.Zz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 顶部视图,转标准左视图矩阵
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToLeftStaandM3(Matrix3x3 m3)
        {
            // The new X is the input Y row negated and the new Y is the input Z row. Example: the
            // identity gives X (0,-1,0), Y (0,0,1) and Z (-1,0,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = -m3.Yx;
            f3.Xy = -m3.Yy;
            f3.Xz = -m3.Yz;
            f3.Yx = m3.Zx;
            f3.Yy = m3.Zy;
            f3.Yz = m3.Zz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 顶部视图,转标准右视图矩阵
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToRightStandM3(Matrix3x3 m3)
        {
            // The new X is the input Y row and the new Y is the input Z row. Example: the identity
            // gives X (0,1,0), Y (0,0,1) and Z (1,0,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = m3.Yx;
            f3.Xy = m3.Yy;
            f3.Xz = m3.Yz;
            f3.Yx = m3.Zx;
            f3.Yy = m3.Zy;
            f3.Yz = m3.Zz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 顶部视图,转标准后视图矩阵
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetTopToBackStandM3(Matrix3x3 m3)
        {
            // The new X is the input X row negated and the new Y is the input Z row. Example: the
            // identity gives X (-1,0,0), Y (0,0,1) and Z (0,1,0).
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = -m3.Xx;
            f3.Xy = -m3.Xy;
            f3.Xz = -m3.Xz;
            f3.Yx = m3.Zx;
            f3.Yy = m3.Zy;
            f3.Yz = m3.Zz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// Negates X, keeps Y and rebuilds Z as X × Y, so for an orthonormal right-handed input Z
        /// is negated too, a half turn about Y. Example: the identity gives X (-1,0,0) and Z
        /// (0,0,-1).
        /// </summary>
        public static Matrix3x3 GetYAxisRotate180(Matrix3x3 m3)
        {
            Matrix3x3 f3;
            f3 = new Matrix3x3();
            f3.Xx = -m3.Xx;
            f3.Xy = -m3.Xy;
            f3.Xz = -m3.Xz;
            f3.Yx = m3.Yx;
            f3.Yy = m3.Yy;
            f3.Yz = m3.Yz;
            f3.Zx = f3.Xy * f3.Yz - f3.Xz * f3.Yy;
            f3.Zy = f3.Xz * f3.Yx - f3.Xx * f3.Yz;
            f3.Zz = f3.Xx * f3.Yy - f3.Xy * f3.Yx;
            return f3;
        }

        /// <summary>
        /// 根据视图类型获取矩阵
        /// </summary>
        /// <param name="ViewCanned"></param>
        /// <returns></returns>
        public static Matrix3x3 GetViewCannedM3(Canned ViewCanned)
        {
            // Starts from the current WCS orientation, which Top returns unchanged.
            Matrix3x3 m3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            switch (ViewCanned)
            {
                case Canned.Top:
                    break;
                // Front uses GetTopToFrontM3, while Right, Left and Back use the Stand variants,
                // not GetTopToRightM3, GetTopToLeftM3 or GetTopToBackM3.
                case Canned.Front:
                    m3 = CalcTools.GetTopToFrontM3(m3);
                    break;
                case Canned.Right:
                    m3 = CalcTools.GetTopToRightStandM3(m3);
                    break;
                case Canned.Left:
                    m3 = CalcTools.GetTopToLeftStaandM3(m3);
                    break;
                case Canned.Back:
                    m3 = CalcTools.GetTopToBackStandM3(m3);
                    break;
                // Isometric ignores the WCS matrix read above and moves the iso matrix onto the
                // WCS, which creates coordinate system objects in the work part.
                case Canned.Isometric:
                    m3 = CalcTools.GetWcsTopTfrIsoMatrix();
                    break;
                // Any other Canned value gives the identity whatever the WCS is.
                default:
                    m3 = CalcTools.GetAbsMatrix();
                    break;
            }
            return m3;
        }

        /// <summary>
        /// 获取零电极头部指向矩阵3x3
        /// </summary>
        /// <param name="m3"></param>
        /// <returns></returns>
        public static bool GetEleComponentM3x3(Component EleComponent, out Matrix3x3 m3)
        {
            // The component's position is read but dropped; only its orientation, turned half a
            // turn about its own Y axis, is returned, and the return value is true whenever no
            // exception is thrown.
            Point3d p3 = new Point3d();
            Matrix3x3 m33 = new Matrix3x3();
            EleComponent.GetPosition(out p3, out m33);
            m3 = CalcTools.GetYAxisRotate180(m33);
            return true;
        }

        /// <summary>
        /// 获取装夹角度反求 Ele 坐标系矩阵坐标
        /// </summary>
        /// <param name="EleBodyTag">检查Electrode</param>
        /// <returns>是否成功</returns>
        public static bool GetElectrodeBackM3x3(Tag EleBodyTag, out Matrix3x3 m3)
        {
            // The WCS origin and orientation are saved here so the finally block below can restore
            // them after the built matrix goes through the WCS.
            Part part = Session.GetSession().Parts.Work;
            Point3d workPointo = part.WCS.CoordinateSystem.Origin;
            Matrix3x3 workM3 = part.WCS.CoordinateSystem.Orientation.Element;
            UFSession _UFSession = UFSession.GetUFSession();
            // The tag must resolve to a Body; otherwise the as-cast gives null and GetFaces
            // throws.
            NXOpen.Body _Body = _UFSession.GetObjectManager().GetTaggedObject(EleBodyTag) as NXOpen.Body;
            Face[] faces = _Body.GetFaces();
            FaceData datumTopFace = null;
            FaceData datumFrontFace = null;
            FaceData datumBackFace = null;
            FaceData datumLeftFace = null;
            FaceData datumRightFace = null;
            FaceData zDirFace = null;     //ZDirPlan
            FaceData minusZDirFace = null;     //MinusZDirPlan
            m3 = new Matrix3x3();
            foreach (Face face in faces)
            {
                // Non-planar faces are skipped before any attribute lookup.
                if (face.SolidFaceType != Face.FaceType.Planar)
                    continue;
                var tag = face.Tag;
                // A face fills the first slot, in this order, that is still empty and whose
                // attribute it carries: ZDirPlan, MinusZDirPlan, DatumPlan, front, back, left,
                // right. Each slot keeps the first face found for it.
                if (zDirFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.ZDirPlan.ToString()))
                {
                    zDirFace = new FaceData(tag);
                }
                else if (minusZDirFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.MinusZDirPlan.ToString()))
                {
                    minusZDirFace = new FaceData(tag);
                }
                else if (datumTopFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.DatumPlan.ToString()))//顶部
                {
                    datumTopFace = new FaceData(tag);
                }
                else if (datumFrontFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.DatumFront.ToString()))//前部
                {
                    datumFrontFace = new FaceData(tag);
                }
                else if (datumBackFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.DatumBack.ToString()))//后部
                {
                    datumBackFace = new FaceData(tag);
                }
                else if (datumLeftFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.DatumLeft.ToString()))//左部
                {
                    datumLeftFace = new FaceData(tag);
                }
                else if (datumRightFace == null && PropertyTool.CheckPropertyExist(tag, DatumFaceEnum.DatumRight.ToString()))//右部
                {
                    datumRightFace = new FaceData(tag);
                }
                else
                {
                    //NOP
                }
            }

            // With neither a front nor a back tag but a ZDirPlan face present, orientation comes
            // straight from that face's own matrix and the tagged-axis build is skipped.
            if (datumFrontFace == null && datumBackFace == null && zDirFace != null)
            {
                // GetFaceM3 builds the matrix from the face's own Xform, so the WCS is never
                // touched on this path.
                m3 = GetFaceM3(zDirFace.NxTag);
                return true;
            }
            else
            {
                #region 制作矩阵
                // Y comes from the front face reversed, or else from the back face as it is; with
                // neither, false is returned and m3 is still all zeros.
                if (datumFrontFace != null)
                {
                    m3.Yx = -datumFrontFace.dir[0];
                    m3.Yy = -datumFrontFace.dir[1];
                    m3.Yz = -datumFrontFace.dir[2];
                }
                else if (datumBackFace != null)
                {
                    m3.Yx = datumBackFace.dir[0];
                    m3.Yy = datumBackFace.dir[1];
                    m3.Yz = datumBackFace.dir[2];
                }
                else
                    return false;

                // Z precedence is ZDirPlan as is, then MinusZDirPlan reversed, then the DatumPlan face
                // reversed. X = Y × Z keeps the frame right-handed.
                if (zDirFace != null || minusZDirFace != null || datumTopFace != null)
                {
                    // A ZDirPlan face sets Z as it is; the two fallbacks set it reversed.
                    if (zDirFace != null)
                    {
                        m3.Zx = zDirFace.dir[0];
                        m3.Zy = zDirFace.dir[1];
                        m3.Zz = zDirFace.dir[2];
                    }
                    else if (minusZDirFace != null)
                    {
                        m3.Zx = -minusZDirFace.dir[0];
                        m3.Zy = -minusZDirFace.dir[1];
                        m3.Zz = -minusZDirFace.dir[2];
                    }
                    else if (datumTopFace != null)
                    {
                        m3.Zx = -datumTopFace.dir[0];
                        m3.Zy = -datumTopFace.dir[1];
                        m3.Zz = -datumTopFace.dir[2];
                    }
                    // Example: a front face direction (0,-1,0) gives Y (0,1,0) and a ZDirPlan
                    // direction (0,0,1) gives Z; X = Y × Z = (1,0,0).
                    m3.Xx = m3.Yy * m3.Zz - m3.Yz * m3.Zy;
                    m3.Xy = m3.Yz * m3.Zx - m3.Yx * m3.Zz;
                    m3.Xz = m3.Yx * m3.Zy - m3.Yy * m3.Zx;
                }
                else
                {
                    // With no Z face, X comes from the left face reversed or the right face as it
                    // is, and Z = X × Y; with neither, false is returned with only Y set.
                    if (datumLeftFace != null)
                    {
                        m3.Xx = -datumLeftFace.dir[0];
                        m3.Xy = -datumLeftFace.dir[1];
                        m3.Xz = -datumLeftFace.dir[2];
                    }
                    else if (datumRightFace != null)
                    {
                        m3.Xx = datumRightFace.dir[0];
                        m3.Xy = datumRightFace.dir[1];
                        m3.Xz = datumRightFace.dir[2];
                    }
                    else
                        return false;
                    m3.Zx = m3.Xy * m3.Yz - m3.Xz * m3.Yy;
                    m3.Zy = m3.Xz * m3.Yx - m3.Xx * m3.Yz;
                    m3.Zz = m3.Xx * m3.Yy - m3.Xy * m3.Yx;
                }
                #endregion

                try
                {
                    // The returned matrix is the orientation read back from the WCS after setting
                    // it; if NX rejects m3 the call throws and false is returned.
                    part.WCS.SetOriginAndMatrix(workPointo, m3);
                    m3 = part.WCS.CoordinateSystem.Orientation.Element;
                }
                catch (Exception ex)
                {
                    return false;
                }
                finally
                {
                    // Runs on both the success and the failure path, so the caller's WCS ends with
                    // its saved origin and orientation.
                    part.WCS.SetOriginAndMatrix(workPointo, workM3);
                }
                return true;
            }
        }

        /// <summary>
        /// 获取电极快速装夹矩阵3x3
        /// </summary>
        /// <param name="m3"></param>
        /// <returns></returns>
        public static bool GetQuickEleM3x3(Body EleBody, out Matrix3x3 m3, QuickBaseFaceTypeEnum BASE_CHAMFER)
        {
            // Saves the WCS origin and orientation, the same pattern as GetElectrodeBackM3x3.
            m3 = new Matrix3x3();
            Part part = Session.GetSession().Parts.Work;
            Point3d workPointo = part.WCS.CoordinateSystem.Origin;
            Matrix3x3 workM3 = part.WCS.CoordinateSystem.Orientation.Element;
            UFSession _UFSession = UFSession.GetUFSession();
            Face[] faces = EleBody.GetFaces();
            FaceData BASE_SIDE_5 = null;
            FaceData BASE_CURVE_5 = null;
            FaceData BASE_CHAMFER3 = null;
            FaceData BASE_CHAMFER5 = null;
            foreach (Face face in faces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar)
                    continue;
                var _tag = face.Tag;
                var _FaceData = new FaceData(_tag);
                // Only planar faces whose FaceData type is BoundedPlane are kept.
                if (_FaceData.FaceType != FaceTypeEnum.BoundedPlane)//仅收集平面
                {
                    continue;
                }
                // The face's BASE_FACE attribute value names its role, and the face fills the
                // first empty slot whose role matches.
                var tag = (string)PropertyTool.GetAttribute(_tag, QuickBaseFaceTypeEnum.BASE_FACE.ToString());
                if (BASE_SIDE_5 == null && tag == QuickBaseFaceTypeEnum.BASE_SIDE_5.ToString())
                {
                    BASE_SIDE_5 = _FaceData;
                }
                else if (BASE_CURVE_5 == null && tag == QuickBaseFaceTypeEnum.BASE_CURVE_5.ToString())
                {
                    BASE_CURVE_5 = _FaceData;
                }
                else if (BASE_CHAMFER3 == null && tag == QuickBaseFaceTypeEnum.BASE_CHAMFER3.ToString())
                {
                    BASE_CHAMFER3 = _FaceData;
                }
                else if (BASE_CHAMFER5 == null && tag == QuickBaseFaceTypeEnum.BASE_CHAMFER5.ToString())
                {
                    BASE_CHAMFER5 = _FaceData;
                }
                else
                {
                    //NOP
                }
            }

            // With a BASE_CHAMFER3 face but neither CHAMFER5 nor CURVE_5, the orientation is that
            // face's own matrix from GetFaceM3 and the WCS is not used.
            if (BASE_CHAMFER5 == null && BASE_CURVE_5 == null && BASE_CHAMFER3 != null)
            {
                m3 = GetFaceM3(BASE_CHAMFER3.NxTag);
                return true;
            }
            else
            {
                // Every other path needs a BASE_CHAMFER5 face; without it false is returned and m3
                // stays all zeros.
                if (BASE_CHAMFER5 == null)
                    return false;
                #region 制作矩阵


                // Y is the BASE_CHAMFER5 direction as it is.
                m3.Yx = BASE_CHAMFER5.dir[0];
                m3.Yy = BASE_CHAMFER5.dir[1];
                m3.Yz = BASE_CHAMFER5.dir[2];

                // Z is the BASE_CHAMFER3 direction as it is, or else the BASE_SIDE_5 direction
                // reversed; with neither, false is returned.
                if (BASE_CHAMFER3 != null)
                {
                    m3.Zx = BASE_CHAMFER3.dir[0];
                    m3.Zy = BASE_CHAMFER3.dir[1];
                    m3.Zz = BASE_CHAMFER3.dir[2];
                    BASE_SIDE_5 = BASE_CHAMFER3;
                }
                else if (BASE_SIDE_5 != null)
                {
                    m3.Zx = -BASE_SIDE_5.dir[0];
                    m3.Zy = -BASE_SIDE_5.dir[1];
                    m3.Zz = -BASE_SIDE_5.dir[2];
                }
                else
                {
                    return false;
                }
               
                // X = Y × Z completes a right-handed frame. Example: Y (0,1,0) and Z (0,0,1) give
                // X (1,0,0).
                m3.Xx = m3.Yy * m3.Zz - m3.Yz * m3.Zy;
                m3.Xy = m3.Yz * m3.Zx - m3.Yx * m3.Zz;
                m3.Xz = m3.Yx * m3.Zy - m3.Yy * m3.Zx;

                try
                {
                    part.WCS.SetOriginAndMatrix(workPointo, m3);
                    // The built frame is turned 45 degrees about its own Z axis through the WCS,
                    // and the rotated orientation read back is the result; Z is unchanged and X
                    // and Y each lie 45 degrees from where they were built.
                    part.WCS.Rotate(WCS.Axis.ZAxis, 45);
                    m3 = part.WCS.CoordinateSystem.Orientation.Element;
                }
                catch (Exception ex)
                {
                    return false;
                }
                finally
                {
                    // Restores the saved WCS whether the rotation succeeded or threw.
                    part.WCS.SetOriginAndMatrix(workPointo, workM3);
                }
                
                #endregion


                return true;
            }
        }

        /// <summary>
        /// 获取电极快速装夹矩阵3x3
        /// </summary>
        /// <param name="m3"></param>
        /// <returns></returns>
        public static bool GetXCEleM3x3(Body EleBody, out Matrix3x3 m3)
        {
            m3 = new Matrix3x3();
            Part part = Session.GetSession().Parts.Work;
            Point3d workPointo = part.WCS.CoordinateSystem.Origin;
            Matrix3x3 workM3 = part.WCS.CoordinateSystem.Orientation.Element;
            UFSession _UFSession = UFSession.GetUFSession();
            Edge L_XEdge = null;
            Edge L_YEdge = null;
            Face[] faces = EleBody.GetFaces();
            // Only linear edges of planar faces are checked; the first edge carrying an X property
            // and the first carrying a Y property are kept. The break ends only the edge loop of
            // the current face.
            foreach (Face face in faces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar)
                    continue;
                var edges = face.GetEdges();
                foreach (Edge edge in edges)
                {
                    if (edge.SolidEdgeType != Edge.EdgeType.Linear)
                    {
                        continue;
                    }
                    if (PropertyTool.CheckPropertyExist(edge, "X") && L_XEdge == null)
                    {
                        L_XEdge = edge;
                    }
                    if (PropertyTool.CheckPropertyExist(edge, "Y") && L_YEdge == null)
                    {
                        L_YEdge = edge;
                    }
                    if (L_XEdge != null && L_YEdge != null)
                    {
                        break;
                    }
                }
            }

            // With neither edge there is nothing to orient by, so m3 stays all zeros and false is
            // returned.
            if (L_XEdge == null && L_YEdge == null)
            {
                return false;
            }

            FaceData FaceData1 = null, FaceData2 = null, FaceData3 = null;
            if (L_XEdge != null && L_YEdge != null)
            {
                // When both edges are found, the face they share gives Z; once it is removed from
                // the X edge's faces, the first face left there gives Y, reversed.
                var facesX = L_YEdge.GetFaces().ToList();
                var facesY = L_XEdge.GetFaces().ToList();
                foreach (var facex in facesX)
                {
                    if (facesY.Contains(facex))
                    {
                        FaceData3 = new FaceData(facex.Tag);
                        facesY.Remove(facex);
                    }
                    else
                    {
                        FaceData1 = new FaceData(facex.Tag);
                    }
                }
                // This needs the X edge to have a face besides the shared one; facesY is indexed
                // without a count check.
                FaceData2 = new FaceData(facesY[0].Tag);
                m3.Yx = -FaceData2.dir[0];
                m3.Yy = -FaceData2.dir[1];
                m3.Yz = -FaceData2.dir[2];

                m3.Zx = FaceData3.dir[0];
                m3.Zy = FaceData3.dir[1];
                m3.Zz = FaceData3.dir[2];

                // X = Y × Z. Example: a face direction (0,-1,0) gives Y (0,1,0), a shared face
                // direction (0,0,1) gives Z, and X is (1,0,0).
                m3.Xx = m3.Yy * m3.Zz - m3.Yz * m3.Zy;
                m3.Xy = m3.Yz * m3.Zx - m3.Yx * m3.Zz;
                m3.Xz = m3.Yx * m3.Zy - m3.Yy * m3.Zx;
            }
            else if (L_XEdge != null)
            {
                var facesX = L_XEdge.GetFaces().ToList();
                // Faces are keyed by area; when two adjacent faces have equal area, the second one
                // sets Z. The smaller face sets the reversed axis and the larger one sets Z.
                Dictionary<double, FaceData> faceDatas = new Dictionary<double, FaceData>();
                List<double> FaceAreas = new List<double>();
                foreach (var facex in facesX)
                {
                    var _FaceData = new FaceData(facex.Tag);
                    if (faceDatas.ContainsKey(_FaceData.FaceArea))
                        FaceData3 = _FaceData;
                    else
                        faceDatas.Add(_FaceData.FaceArea, _FaceData);
                    FaceAreas.Add(_FaceData.FaceArea);
                }

                // Example: adjacent faces of area 40 and 200 give Y from the 40 face reversed and
                // Z from the 200 face. With equal areas, Min and Max pick the same stored face for
                // Y, while Z is the later face found during the loop.
                FaceData2 = faceDatas[FaceAreas.Min()];
                FaceData3 = FaceData3 ?? faceDatas[FaceAreas.Max()];

                m3.Yx = -FaceData2.dir[0];
                m3.Yy = -FaceData2.dir[1];
                m3.Yz = -FaceData2.dir[2];

                m3.Zx = FaceData3.dir[0];
                m3.Zy = FaceData3.dir[1];
                m3.Zz = FaceData3.dir[2];

                m3.Xx = m3.Yy * m3.Zz - m3.Yz * m3.Zy;
                m3.Xy = m3.Yz * m3.Zx - m3.Yx * m3.Zz;
                m3.Xz = m3.Yx * m3.Zy - m3.Yy * m3.Zx;
            }
            else if (L_YEdge != null)
            {
                // Mirror of the X-edge branch for a Y edge: the smaller face, reversed, gives X,
                // the larger or the repeated-area face gives Z, and Y is built from them.
                var facesX = L_YEdge.GetFaces().ToList();
                Dictionary<double, FaceData> faceDatas = new Dictionary<double, FaceData>();
                List<double> FaceAreas = new List<double>();
                foreach (var facex in facesX)
                {
                    var _FaceData = new FaceData(facex.Tag);
                    if (faceDatas.ContainsKey(_FaceData.FaceArea))
                        FaceData3 = _FaceData;
                    else
                        faceDatas.Add(_FaceData.FaceArea, _FaceData);
                    FaceAreas.Add(_FaceData.FaceArea);
                }
                FaceData1 = faceDatas[FaceAreas.Min()];
                FaceData3 = FaceData3 ?? faceDatas[FaceAreas.Max()];
                m3.Xx = -FaceData1.dir[0];
                m3.Xy = -FaceData1.dir[1];
                m3.Xz = -FaceData1.dir[2];
                m3.Zx = FaceData3.dir[0];
                m3.Zy = FaceData3.dir[1];
                m3.Zz = FaceData3.dir[2];

                // Y = Z × X keeps the frame right-handed. Example: X (1,0,0) and Z (0,0,1) give Y
                // (0,1,0).
                m3.Yx = m3.Zy * m3.Xz - m3.Zz * m3.Xy;
                m3.Yy = m3.Zz * m3.Xx - m3.Zx * m3.Xz;
                m3.Yz = m3.Zx * m3.Xy - m3.Zy * m3.Xx;
            }
            // Reached through each branch once at least one tagged edge was found; the WCS is
            // never changed in this method.
            return true;
        }

        /// <summary>
        /// 将输入矩阵转正方 输出矩阵坐标3x3
        /// </summary>
        /// <param name="m3">输入的矩阵</param>
        /// <returns>矩阵</returns>
        public static Matrix3x3 GetModelingWorkViewM3(Matrix3x3 m3)
        {
            // The input Z axis is never changed; only X and Y are swapped or reversed about it,
            // based on where Y points relative to the modeling work view's Y axis.
            Part part = Session.GetSession().Parts.Work;
            Matrix3x3 ModelingM3 = part.ModelingViews.WorkView.Matrix;
            Matrix3x3 _newM3 = m3;

            // Angle from the input Y to the view's Y, 0..360, with the default (0,0,-1) reference.
            double angle = CalcTools.GetAngle(new double[] { m3.Yx, m3.Yy, m3.Yz },
                                              new double[] { ModelingM3.Yx, ModelingM3.Yy, ModelingM3.Yz });
            // Within 45 degrees either way the input is returned unchanged. Example: an angle of
            // 30 or 330.
            if (angle <= 45 || 360 - angle <= 45)
            {
                return _newM3;
            }
            else if (angle <= 90 || angle > 90 && angle <= 135 || angle >= 225 && angle <= 270 || angle > 270 && angle - 270 <= 45)
            {
                _newM3.Yx = _newM3.Xx;
                _newM3.Yy = _newM3.Xy;
                _newM3.Yz = _newM3.Xz;

                _newM3.Xx = _newM3.Yy * _newM3.Zz - _newM3.Yz * _newM3.Zy;
                _newM3.Xy = _newM3.Yz * _newM3.Zx - _newM3.Yx * _newM3.Zz;
                _newM3.Xz = _newM3.Yx * _newM3.Zy - _newM3.Yy * _newM3.Zx;
            }
            else
            {
                // The remaining range, above 135 and below 225, reverses Y and so X, a half turn
                // about Z.
                _newM3.Yx = -_newM3.Yx;
                _newM3.Yy = -_newM3.Yy;
                _newM3.Yz = -_newM3.Yz;

                _newM3.Xx = _newM3.Yy * _newM3.Zz - _newM3.Yz * _newM3.Zy;
                _newM3.Xy = _newM3.Yz * _newM3.Zx - _newM3.Yx * _newM3.Zz;
                _newM3.Xz = _newM3.Yx * _newM3.Zy - _newM3.Yy * _newM3.Zx;
            }
            // The angle is measured again; if Y is still more than 45 degrees off, it is reversed
            // once more. Example: a swapped Y that lands 180 degrees from the view's Y is brought
            // to 0.
            double angles = CalcTools.GetAngle(new double[] { _newM3.Yx, _newM3.Yy, _newM3.Yz },
                                               new double[] { ModelingM3.Yx, ModelingM3.Yy, ModelingM3.Yz });
            if (angles <= 45 || 360 - angles <= 45)
            {
                return _newM3;
            }
            else
            {
                _newM3.Yx = -_newM3.Yx;
                _newM3.Yy = -_newM3.Yy;
                _newM3.Yz = -_newM3.Yz;

                _newM3.Xx = _newM3.Yy * _newM3.Zz - _newM3.Yz * _newM3.Zy;
                _newM3.Xy = _newM3.Yz * _newM3.Zx - _newM3.Yx * _newM3.Zz;
                _newM3.Xz = _newM3.Yx * _newM3.Zy - _newM3.Yy * _newM3.Zx;
            }
            return _newM3;
        }

        /// <summary>
        /// 获取面矩阵
        /// (Z轴优先)
        /// </summary>
        /// <param name="facetag"></param>
        /// <returns></returns>
        public static Matrix3x3 GetFaceM3(Tag facetag)
        {
            // Builds an Xform on the face in the work part and returns its orientation;
            // RemoveParameters makes that Xform no longer follow the face.
            var face = NXObjectManager.Get(facetag) as Face;
            var xform = (Session.GetSession().Parts.Work as BasePart).Xforms.CreateXform(face, SmartObject.UpdateOption.AfterModeling);
            xform.RemoveParameters();
            return xform.Orientation;
        }

        /// <summary>
        /// 获取基准面矩阵
        /// (Z轴优先)
        /// </summary>
        /// <param name="datumPlane"></param>
        /// <param name="datumFace"></param>
        /// <returns></returns>
        public static Matrix3x3 GetDatumFaceM3(Tag datumPlane, Tag datumFace)
        {
            // X is the datum face's Direction and Z is the datum plane's Direction (not
            // WcsDirection), and Y = Z × X; the result is orthonormal only when the two directions
            // are unit length and perpendicular.
            var _DatumPlane = new FaceData(datumPlane);
            var _DatumFace = new FaceData(datumFace);
            Matrix3x3 m3;
            m3 = new Matrix3x3();
            m3.Xx = _DatumFace.Direction[0];
            m3.Xy = _DatumFace.Direction[1];
            m3.Xz = _DatumFace.Direction[2];

            m3.Zx = _DatumPlane.Direction[0];
            m3.Zy = _DatumPlane.Direction[1];
            m3.Zz = _DatumPlane.Direction[2];

            m3.Yx = m3.Zy * m3.Xz - m3.Zz * m3.Xy;
            m3.Yy = m3.Zz * m3.Xx - m3.Zx * m3.Xz;
            m3.Yz = m3.Zx * m3.Xy - m3.Zy * m3.Xx;
            return m3;
        }

        /// <summary>
        /// 面面积
        /// </summary>
        /// <param name="facetag"></param>
        /// <returns></returns>
        public static double GetFaceArea(Tag facetag)
        {
            // A null tag returns 0 without touching the session; any exception while measuring
            // also returns 0, so 0 does not tell an empty face from a failure.
            if (facetag == Tag.Null)
                return 0;
            double Area;    //查询的面积
            try
            {
                var work = Session.GetSession().Parts.Work;
                NXOpen.Face[] faceAry1 = new NXOpen.Face[1];
                faceAry1[0] = Session.GetSession().GetObjectManager().GetTaggedObject(facetag) as Face;
                // The area is measured in square millimetres with millimetre lengths, with 0.99
                // passed as the accuracy; the units are looked up by name in the work part.
                Unit unit1 = (work as BasePart).UnitCollection.FindObject("SquareMilliMeter");
                Unit unit2 = (work as BasePart).UnitCollection.FindObject("MilliMeter");
                MeasureFaces measureFaces1 = (work as BasePart).MeasureManager.NewFaceProperties(unit1,
                                                                                               unit2,
                                                                                               0.99,
                                                                                               faceAry1);
                Area = measureFaces1.Area;
                // The measurement object is disposed once its area has been read.
                measureFaces1.Dispose();
            }
            catch (Exception ex)
            {
                return 0;
            }
            return Area;
        }

        /// <summary>
        /// 获取面Wcs法线方向
        /// </summary>
        /// <param name="fTag"></param>
        /// <returns></returns>
        public static double[] GetFaceWcsVector(Tag fTag)
        {
            // The face normal from GetFaceVector projected onto the current WCS axes; a failed
            // lookup gives (0,0,0) here too.
            return AbsDirToWcsDir(GetFaceVector(fTag));
        }

        /// <summary>
        /// 获取面法线方向
        /// </summary>
        /// <param name="fTag"></param>
        /// <returns></returns>
        public static double[] GetFaceVector(Tag fTag)
        {
            Face face1 = NXObjectManager.Get(fTag) as Face;
            return GetFaceVector(face1);
        }

        /// <summary>
        /// Creates a point on the face at parameters 0.5 and 0.5 and a forward direction on the
        /// face at that point, copies its vector, then queues the four helper objects for deletion.
        /// Any exception is logged and (0,0,0) is returned, so a zero vector signals failure to
        /// callers.
        /// </summary>
        public static double[] GetFaceVector(NXOpen.Face face1)
        {
            try
            {
                var session = Session.GetSession();
                var work = session.Parts.Work;
                Scalar scalar1 = work.Scalars.CreateScalar(0.5, Scalar.DimensionalityType.None, SmartObject.UpdateOption.AfterModeling);
                Scalar scalar2 = work.Scalars.CreateScalar(0.5, Scalar.DimensionalityType.None, SmartObject.UpdateOption.AfterModeling);
                NXOpen.Point point1 = work.Points.CreatePoint(face1, scalar1, scalar2, SmartObject.UpdateOption.AfterModeling);
                Direction direction1 = Session.GetSession().Parts.Work.Directions.CreateDirection(face1, point1, Sense.Forward, SmartObject.UpdateOption.AfterModeling);
                double[] retun_v3 = new double[3] { direction1.Vector.X, direction1.Vector.Y, direction1.Vector.Z };
                var updateManager = session.UpdateManager;
                // The helper objects are only added to the update manager's delete list here, not
                // deleted on the spot.
                updateManager.AddObjectsToDeleteList(new NXOpen.NXObject[] { scalar1, scalar2, point1, direction1 });
                return retun_v3;
            }
            catch (Exception ex)
            {
                PubTools.WriteNXLog("GetFaceVector" + ex.Message);
            }
            return new double[3] { 0, 0, 0 };
        }
        #endregion

        #region 判断和处理类工具方法
        /// <summary>
        /// 验证矩阵是否为3x3的正交旋转矩阵
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public static bool IsValidRotationMatrix(double[] matrix)
        {
            // 检查中matrix是否为3x3矩阵
            if (matrix.Length != 9)
            {
                return false;
            }

            // Rows are read in the GetMatrix layout: X axis, then Y, then Z.
            double[] row1 = { matrix[0], matrix[1], matrix[2] };
            double[] row2 = { matrix[3], matrix[4], matrix[5] };
            double[] row3 = { matrix[6], matrix[7], matrix[8] };

            // 检查向量长度是否为1
            if (!IsVectorUnitLength(row1) || !IsVectorUnitLength(row2) || !IsVectorUnitLength(row3))
            {
                return false;
            }

            // 检查向量是否两两正交
            if (Math.Abs(DotProduct(row1, row2)) > 1e-9 || Math.Abs(DotProduct(row1, row3)) > 1e-9 || Math.Abs(DotProduct(row2, row3)) > 1e-9)
            {
                return false;
            }

            // 检查行列式是否为1
            double determinant = matrix[0] * (matrix[4] * matrix[8] - matrix[5] * matrix[7]) - matrix[1] * (matrix[3] * matrix[8] - matrix[5] * matrix[6]) + matrix[2] * (matrix[3] * matrix[7] - matrix[4] * matrix[6]);
            // A determinant of 1 rules out reflections: rows that are unit and orthogonal but
            // left-handed give -1. Example: the identity with Z negated passes the checks above
            // and fails here.
            if (Math.Abs(determinant - 1.0) > 1e-9)
            {
                return false;
            }

            return true;
        }

        private static bool IsVectorUnitLength(double[] vector)
        {
            // The 1e-9 tolerance is tight. Example: a row (0.7071, 0.7071, 0) has length about
            // 0.99998 and fails.
            double magnitude = Math.Sqrt(vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2]);
            return Math.Abs(magnitude - 1.0) < 1e-9;
        }

        private static double DotProduct(double[] v1, double[] v2)
        {
            return v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2];
        }

        /// <summary>
        /// 向上取整倍数
        /// </summary>
        /// <param name="Original"></param>
        /// <param name="Incremental"></param>
        /// <returns></returns>
        public static double GetIncrementalMin(double Original, double Incremental)
        {
            // A zero or negative step returns the input unchanged, which also avoids dividing by
            // zero.
            if (Incremental <= 0)
            {
                return Original;
            }

            // An exact multiple is returned as it is. Example: 20 with step 5 gives remainder 0
            // and returns 20.
            double remainder = Original % Incremental;
            if (remainder == 0)
            {
                return Original; // 已经符合要求，无需修改
            }

            // Rounds up to the next multiple. Example: 23 with step 5 has remainder 3 and
            // floor(4.6) = 4, so the result is 25; for -23, floor(-4.6) = -5 gives -20, still
            // toward the larger value.
            double multiplier = Math.Floor(Original / Incremental);
            return (multiplier + 1) * Incremental;
        }

        /// <summary>
        /// 圆类型的线检查是否为环
        /// </summary>
        /// <param name="edgetag"></param>
        /// <returns></returns>
        public static bool CheckCircularEdgeIsRing(Tag edgetag)
        {
            UFSession s_ufsession = UFSession.GetUFSession();
            // TOL holds 2π, the span of a full circle in radians.
            double TOL = 2 * Math.PI;
            UFCurve.Arc arc_data = new UFCurve.Arc();
            arc_data.arc_center = new double[2];
            arc_data.matrix_tag = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Tag;
            // The edge must be an arc or circle for the arc data to be read.
            s_ufsession.Curve.AskArcData(edgetag, out arc_data);
            // A full ring is detected when the span from start to end angle equals 2π, compared
            // at 7 decimals. The arc data is read in the WCS matrix set just above.
            if (Math.Round(arc_data.end_angle - arc_data.start_angle, 7) == Math.Round(TOL, 7))
            {
                // Example: start 0 and end 6.2831853 match 2π at 7 decimals and count as a ring; a
                // half arc spanning π does not.
                return true;
            }
            return false;
        }
        #endregion
    }
}
