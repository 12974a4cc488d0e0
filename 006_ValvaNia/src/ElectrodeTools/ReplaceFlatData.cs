/*
 * Holds the selected faces and settings for a face replacement and works out where the operation
 * starts and which way it points. CalcFace gathers the faces' combined bounding box, the owning
 * body and the main WCS axis of the first face's direction, then calls CalcDirection.
 * CalcDirection uses EnumReplaceType to pick either the flat-face calculation or the clearance
 * calculation, and both fill Vec3d and Point from that box and the WCS axes. CalcFace must run
 * first, because CalcDirection does nothing until faceData is set.
 */
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeTools
{
    public class ReplaceFlatData
    {
        /// <summary>
        /// Selects which calculation CalcDirection runs, either ReplaceFlat or Avoid.
        /// </summary>
        public enum ReplaceType
        {
            ReplaceFlat,     //平整面
            AvoidingBottomHole  //避空面
        }
        /// <summary>
        /// Only the three WCS axes can be chosen, and CalcFace sets this from the first face's
        /// direction.
        /// </summary>
        public enum Direction
        {
            XC,
            YC,
            ZC,
        }

        public ReplaceType EnumReplaceType { get; set; }    //替换类型

        public TaggedObject[] Faces { get; set; }           //选择的面数组
        public Face objFace { get; set; }                   //选择的第一张面
        public DetailedBox FaceBox { get; set; }            //面的包围盒
        public Tag bodytag { get; set; }                    //实体的ID
        public Direction EnumDirection { get; set; }        //方向
        public Vector3d Vec3d { get; set; }                 //方向向量
        /// <summary>
        /// Point and Vec3d are both written by the same branch, so they always describe one
        /// consistent start and direction.
        /// </summary>
        public double[] Point { get; set; }                 //起始点
        public double[] TopPoint { get; set; }              //顶部点（避空面）
        /// <summary>
        /// Read by Avoid only, so it must be set before CalcDirection for the clearance type.
        /// </summary>
        public double Depth { get; set; }                   //深度（避空面）
        /// <summary>
        /// Its null value is the marker CalcDirection checks to skip work when no faces are
        /// selected.
        /// </summary>
        private FaceData faceData { get; set; }             //面数据


        public  ReplaceFlatData()
        {
        }

        #region 数据计算
        /// <summary>
        /// 计算选取面相关数据
        /// </summary>
        public  void CalcFace()
        {
            // With no faces, bodytag and faceData are reset, but FaceBox, Vec3d and Point keep
            // their old values.
            if (Faces == null || Faces.Length == 0)
            {
                bodytag = 0;
                faceData = null;
                return;
            }
            // Only the first selected face supplies the body tag and the direction, while the
            // bounding box covers every selected face.
            Face objFace = Faces[0] as Face;
            bodytag = objFace.GetBody().Tag;
            List<NXOpen.Tag> faceTags = new List<Tag>();
            foreach (var obj in Faces)
            {
                faceTags.Add(obj.Tag);
            }
            FaceBox = CalcTools.GetMergerDetailedBox(faceTags);
            faceData = new FaceData(objFace.Tag);
            // Z is tested first, then X, then Y, and an axis wins when the absolute value of its
            // component is above 0.7. For (0.1, 0.2, -0.97) the result is ZC. When no component
            // passes, as in (0.6, 0.6, 0.53), EnumDirection keeps its previous value.
            if (faceData.WcsDirection[2] > 0.7 || faceData.WcsDirection[2] < -0.7)
            {
                EnumDirection = Direction.ZC;
            }
            else if (faceData.WcsDirection[0] > 0.7 || faceData.WcsDirection[0] < -0.7)
            {
                EnumDirection = Direction.XC;
            }
            else if (faceData.WcsDirection[1] > 0.7 || faceData.WcsDirection[1] < -0.7)
            {
                EnumDirection = Direction.YC;
            }
            // The direction is recalculated right away, so Vec3d and Point follow the new
            // selection.
            CalcDirection();
        }


        /// <summary>
        /// 根据位置计算方向
        /// </summary>
        public  void CalcDirection()
        {
            // Returns without changes until CalcFace has set faceData for a non-empty selection,
            // which also covers a call from a direction or type change before any face is picked.
            if (faceData == null) { return; }
            if (EnumReplaceType == ReplaceType.ReplaceFlat)
            {
                ReplaceFlat();
            }
            else if (EnumReplaceType == ReplaceType.AvoidingBottomHole)
            {
                Avoid();
            }
        }

        /// <summary>
        /// 计算平整面的方向和长度
        /// </summary>
        private  void ReplaceFlat()
        {
            // The axes are taken from the work part's current WCS, so Vec3d is expressed in
            // absolute coordinates while Point uses the WCS coordinates of the box.
            Matrix3x3 orientation = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

            switch (EnumDirection)
            {
                case Direction.XC:
                    // A component of zero or more points Vec3d along the negative axis and places
                    // Point at the box's maximum on that axis. A negative component does the
                    // opposite. Both keep the other two coordinates at the box centre.
                    if (faceData.WcsDirection[0] >= 0)
                    {
                        Vec3d = new Vector3d(-orientation.Xx, -orientation.Xy, -orientation.Xz);
                        Point = new double[] { FaceBox.WcsMaxX, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    else
                    {
                        Vec3d = new Vector3d(orientation.Xx, orientation.Xy, orientation.Xz);
                        Point = new double[] { FaceBox.WcsMinX, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    break;
                case Direction.YC:
                    if (faceData.WcsDirection[1] >= 0)
                    {
                        Vec3d = new Vector3d(-orientation.Yx, -orientation.Yy, -orientation.Yz);
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMaxY, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    else
                    {
                        Vec3d = new Vector3d(orientation.Yx, orientation.Yy, orientation.Yz);
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    break;
                case Direction.ZC:
                    if (faceData.WcsDirection[2] >= 0)
                    {
                        Vec3d = new Vector3d(-orientation.Zx, -orientation.Zy, -orientation.Zz);
                        // With a box of MinZ 0 and MaxZ 5 and a component of +0.98, Point sits at
                        // the centre in X and Y with Z 5, and Vec3d is the negative Z axis of the
                        // WCS.
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMaxZ };
                    }
                    else
                    {
                        Vec3d = new Vector3d(orientation.Zx, orientation.Zy, orientation.Zz);
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ };
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 计算避空面的方向和长度
        /// </summary>
        private  void Avoid()
        {
            // The same axis frame is used as in ReplaceFlat, but the sign test is reversed and two
            // points are produced: Point is moved Depth past one side of the box, and TopPoint is
            // moved 10 past the other side.
            Matrix3x3 orientation = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

            switch (EnumDirection)
            {
                case Direction.XC:
                    // Here only a strictly negative component selects the negative axis, so a
                    // component of exactly zero takes the positive branch.
                    if (faceData.WcsDirection[0] < 0)
                    {
                        Vec3d = new Vector3d(-orientation.Xx, -orientation.Xy, -orientation.Xz);
                        // With MinX 0, MaxX 8, Depth 3 and a negative component, Point X is 8 + 3
                        // = 11 and TopPoint X is 0 - 10 = -10, with Y and Z at the box centre.
                        Point = new double[] { FaceBox.WcsMaxX + Depth, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                        TopPoint = new double[] { FaceBox.WcsMinX - 10, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    else
                    {
                        Vec3d = new Vector3d(orientation.Xx, orientation.Xy, orientation.Xz);
                        Point = new double[] { FaceBox.WcsMinX - Depth, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                        TopPoint = new double[] { FaceBox.WcsMaxX + 10, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    break;
                case Direction.YC:
                    if (faceData.WcsDirection[1] < 0)
                    {
                        Vec3d = new Vector3d(-orientation.Yx, -orientation.Yy, -orientation.Yz);
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMaxY + Depth, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                        TopPoint = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY - 10, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    else
                    {
                        Vec3d = new Vector3d(orientation.Yx, orientation.Yy, orientation.Yz);
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY - Depth, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                        TopPoint = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMaxY + 10, FaceBox.WcsMinZ + FaceBox.WcsHeight / 2 };
                    }
                    break;
                case Direction.ZC:
                    if (faceData.WcsDirection[2] < 0)
                    {
                        Vec3d = new Vector3d(-orientation.Zx, -orientation.Zy, -orientation.Zz);
                        // With MinZ 0, MaxZ 5, Depth 3 and a component of -0.95, Point Z is 8,
                        // TopPoint Z is -10, and Vec3d is the negative Z axis of the WCS.
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMaxZ + Depth };
                        TopPoint = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ - 10 };
                    }
                    else
                    {
                        Vec3d = new Vector3d(orientation.Zx, orientation.Zy, orientation.Zz);
                        // On the positive branch the offsets swap sides: Point is Depth below MinZ
                        // and TopPoint is 10 above MaxZ, and Vec3d follows the positive Z axis.
                        Point = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMinZ - Depth };
                        TopPoint = new double[] { FaceBox.WcsMinX + FaceBox.WcsLength / 2, FaceBox.WcsMinY + FaceBox.WcsWidth / 2, FaceBox.WcsMaxZ + 10 };
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }

}
