/*
 * Holds the settings and selection for building a cylinder around picked geometry, and computes
 * the cylinder's size and placement. CalcSelectedBox runs first. It reads tagObjArray and records
 * each owning body's tag in one of two lists, depending on whether the body belongs to a
 * component. It then merges per-object boxes into MaxBox. CyCalcData reads MaxBox, the axis matrix
 * CylinderM3, OffsetValue and the DimTop, DimBottom and DimRadius allowances, and writes Cysize,
 * the base point CylinderP3 and three handle origins, using the static vector helpers below.
 */
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools {
    public class CreateElectrodeCylinderData {
        /// <summary>
        /// Starts every tag list empty so CalcSelectedBox can clear and refill them without null
        /// checks, and sets the axis input to the WCS Z direction (0,0,1).
        /// </summary>
        public CreateElectrodeCylinderData() {

            tagObjArray = new TaggedObject[] { };
            LayerOption = LayerOptionType.WorkLayer;
            SelectBodyTags = new List<Tag>();
            SelectComponentBodyTags = new List<Tag>();
            SelectFaceTags = new List<Tag>();
            SelectComponentFaceTags = new List<Tag>();
            CylinderM3 = new Matrix3x3();
            IsCylinderDirectionManual = false;
            ZvectorWcs = new double[]{ 0, 0, 1 };


        }
        /// <summary>
        /// Objects picked for the cylinder; CalcSelectedBox treats null or an empty array as no
        /// selection.
        /// </summary>
        public TaggedObject[] tagObjArray;
        public SelectFiltersEnum SelectFilters { get; set; }
        public double OffsetValue { get; set; }
        public bool BoolSubtract { get; set; }
        public int Layer { get; set; }
        public LayerOptionType LayerOption { get; set; } = LayerOptionType.WorkLayer;
        public int Color { get; set; }
        public int BodyTransparent { get; set; }


        /// <summary>
        /// Allowances beyond OffsetValue: DimTop and DimBottom push the top and bottom faces
        /// outward along the axis, and DimRadius is added twice to the diameter; CalcSelectedBox
        /// resets all three to zero when nothing is selected.
        /// </summary>
        public double DimTop { get; set; }
        public double DimBottom { get; set; }
        public double DimRadius { get; set; }
        /// <summary>
        /// Written by CyCalcData: the radius handle sits half a diameter from the box center along
        /// CylinderM3's X row, and the height handles sit on the axis at the bottom and top faces.
        /// </summary>
        public Point3d RadiusHandleOrigin { get; set; }
        public Point3d HeightTopHandleOrigin { get; set; }
        public Point3d HeightBottomHandleOrigin { get; set; }
        public Matrix3x3 M3 { get; set; }
        public CylinderSize Cysize { get; set; }
        /// <summary>
        /// Merged box of all selected objects; null makes CyCalcData stop right after zeroing its
        /// outputs.
        /// </summary>
        public DetailedBox MaxBox { get; set; }

        /// <summary>
        /// Body tags are kept once each and split by whether the body has an owning component.
        /// </summary>
        public List<Tag> SelectBodyTags;
        public List<Tag> SelectComponentBodyTags;
        public List<Tag> SelectFaceTags;
        public List<Tag> SelectComponentFaceTags;
        public Tag CylinderBodyTag { get; set; }
        public Point3d CylinderP3 { get; set; }
        /// <summary>
        /// The Z row is the cylinder axis and the X row sets the radius handle direction; in manual
        /// mode CyCalcData keeps this matrix as given, so its Z row must be nonzero or Normalize
        /// throws.
        /// </summary>
        public Matrix3x3 CylinderM3 { get; set; }
        public bool IsCylinderDirectionManual { get; set; } = false;
        public double CylinderDiameter { get; set; }
        public double CylinderHeight { get; set; }
        public Vector3d Zvector3d { // 界面输入的是相对于WCS的坐标系中方向向量，需要换算
            get {
                // The stored WCS direction is converted on every read, so moving the WCS changes
                // the result while ZvectorWcs stays the same; the setter stores the reverse
                // conversion.
                var d = CalcTools.WcsDirToAbsDir( ZvectorWcs );
                return new Vector3d( d[0], d[1], d[2] );
            }
            set {
                ZvectorWcs = CalcTools.AbsDirToWcsDir( new double[] { value.X, value.Y, value.Z } );
            }
        }
        public double[] ZvectorWcs { get; set; }

        public enum LayerOptionType {
            WorkLayer = 2,
            AssignLayer = 3,
        }
        public enum SelectFiltersEnum {
            All = 0,
            Face = 1,
            Edge = 2,
            Body = 3
        }
        public void CalcSelectedBox() {
            // Lists are rebuilt from scratch so tags from an earlier selection do not linger.
            if (tagObjArray != null && tagObjArray.Length > 0) {
                SelectBodyTags.Clear();
                SelectFaceTags.Clear();
                SelectComponentBodyTags.Clear();
                SelectComponentFaceTags.Clear();

                var MergerBox = new List<DetailedBox>();
                foreach (TaggedObject workObj in tagObjArray) {
                    // Each object adds its own box, so a picked face contributes only that face's
                    // extent, not its whole body's.
                    DetailedBox box = new DetailedBox( workObj.Tag, Tag.Null);
                    MergerBox.Add( box );
                    // Faces and edges map to their parent body for the tag lists; other object
                    // types still add a box but no tag.
                    if (workObj is Face selFace) {
                        Body parentBody = selFace.GetBody();
                        AddBoxArry( parentBody );

                    } else if (workObj is Edge selEdge) {
                        Body parentBody = selEdge.GetBody();
                        AddBoxArry( parentBody );
                    } else if (workObj is Body wBody) {
                        AddBoxArry( wBody );
                    }

                }
                MaxBox = CalcTools.MergerDetailedBox( MergerBox.ToArray() );

            } else {
                // With no selection the allowances are cleared too, so a following CyCalcData
                // returns a zero-size cylinder.
                MaxBox = null;
                DimBottom = 0d;
                DimTop = 0d;
                DimRadius = 0d;
            }




        }

        /// <summary>
        /// The Contains checks keep a body once even when several of its faces or edges are picked.
        /// </summary>
        private void AddBoxArry( Body parentBody ) {
            if (parentBody.OwningComponent != null) {
                if (!SelectComponentBodyTags.Contains( parentBody.Tag ) == true) {
                    SelectComponentBodyTags.Add( parentBody.Tag );
                }
            } else {
                if (SelectBodyTags.Contains( parentBody.Tag ) == false) {
                    SelectBodyTags.Add( parentBody.Tag );
                }
            }
        }
        /// <summary>
        /// 核心计算逻辑：根据选择的物体、偏置值等计算圆柱体的尺寸（直径、高度）和位置。
        /// </summary>
        public void CyCalcData() {
            // Outputs are reset first so the early return leaves zero size and origin handles
            // instead of values from an earlier run.
            Cysize = new CylinderSize(0, 0 );
            CylinderP3 = new Point3d( 0, 0, 0 );
            RadiusHandleOrigin = new Point3d( 0, 0, 0 );
            HeightBottomHandleOrigin = new Point3d( 0, 0, 0 );
            HeightTopHandleOrigin = new Point3d( 0, 0, 0 );
            if (MaxBox == null) {
                return;
            }

            if (IsCylinderDirectionManual == false) {//如果圆柱体方向手动 那么取消方向自动获取


                // In automatic mode the axis follows the work part's current WCS orientation on
                // each call.
                this.M3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                CylinderM3 = M3;

            }

            double[] minPoint = new double[] { MaxBox.WcsMinX, MaxBox.WcsMinY, MaxBox.WcsMinZ };
            double[] maxPoint = new double[] { MaxBox.WcsMaxX, MaxBox.WcsMaxY, MaxBox.WcsMaxZ };

            double[] absMinPoint = CalcTools.GetAbsPoint( minPoint );
            double[] absMaxPoint = CalcTools.GetAbsPoint( maxPoint );

            // 从矩阵获取轴线方向（取 Z 轴向量）
            var zAxis_carCord = new Vector3d(CylinderM3.Zx, CylinderM3.Zy, CylinderM3.Zz);
            zAxis_carCord = Normalize(zAxis_carCord);

            // 计算包围盒中心
            double centerX = (absMinPoint[0] + absMaxPoint[0]) / 2;
            double centerY = (absMinPoint[1] + absMaxPoint[1]) / 2;
            double centerZ = (absMinPoint[2] + absMaxPoint[2]) / 2;
            Point3d center = new Point3d(centerX, centerY, centerZ);
            // 定义包围盒的 8 个顶点
            List<Point3d> points = new List<Point3d>
            {
            WcsCornerToAbs(minPoint[0], minPoint[1], minPoint[2]),
            WcsCornerToAbs(maxPoint[0], minPoint[1], minPoint[2]),
            WcsCornerToAbs(minPoint[0], maxPoint[1], minPoint[2]),
            WcsCornerToAbs(maxPoint[0], maxPoint[1], minPoint[2]),
            WcsCornerToAbs(minPoint[0], minPoint[1], maxPoint[2]),
            WcsCornerToAbs(maxPoint[0], minPoint[1], maxPoint[2]),
            WcsCornerToAbs(minPoint[0], maxPoint[1], maxPoint[2]),
            WcsCornerToAbs(maxPoint[0], maxPoint[1], maxPoint[2])
        };

            // 构建垂直平面上的正交基
            var u = new Vector3d(1, 0, 0);
            // The 0.999 threshold switches the seed to Y when X is nearly parallel to the axis.
            // Projecting a parallel vector would leave almost zero length, and Normalize would
            // throw.
            if (Math.Abs(Dot(u, zAxis_carCord)) > 0.999) // 避免 u 与 Z 轴过于接近
            {
                u = new Vector3d(0, 1, 0);
            }
            // 投影到垂直平面：u = u - (u·Z)Z
            u = Subtract(u, Scale(zAxis_carCord, Dot(u, zAxis_carCord)));
            u = Normalize(u);
            var v = Cross(zAxis_carCord, u);
            v = Normalize(v);

            // 计算 u、v 方向的最大最小投影
            double uMin = double.MaxValue; // X 面最小距离（向 -u）
            double uMax = double.MinValue; // X 面最大距离（向 +u）
            double vMin = double.MaxValue; // Y 面最小距离（向 -v）
            double vMax = double.MinValue; // Y 面最大距离（向 +v）

            // Corners are taken relative to the center, so the u and v projections measure the
            // box's spread across the axis.
            foreach (var p in points) {
                var pt = new Vector3d(p.X - center.X, p.Y - center.Y, p.Z - center.Z);
                double uProj = Dot(pt, u);
                double vProj = Dot(pt, v);

                uMin = Math.Min(uMin, uProj);
                uMax = Math.Max(uMax, uProj);
                vMin = Math.Min(vMin, vProj);
                vMax = Math.Max(vMax, vProj);
            }

            // 计算 X 和 Y 方向的跨距
            double xExtent = uMax - uMin; // X 面间距
            double yExtent = vMax - vMin; // Y 面间距

            // 计算垂直平面上的矩形投影尺寸
            double radius = Math.Sqrt(xExtent * xExtent + yExtent * yExtent);

            Cysize.Diameter = radius + (2 * OffsetValue) + (2 * DimRadius);


            // 计算沿 -Z 和 +Z 的最小最大投影
            double zMin = double.MaxValue;
            double zMax = double.MinValue;
            foreach (var p in points) {
                // These are uncentered projections; only zMax − zMin is used from them, and the
                // axial position comes from centerZProj below.
                double zProj = p.X * zAxis_carCord.X + p.Y * zAxis_carCord.Y + p.Z * zAxis_carCord.Z;
                zMin = Math.Min(zMin, zProj);
                zMax = Math.Max(zMax, zProj);
            }

            // 总高度
            double totalHeight = zMax - zMin;
            // 圆柱体总高度
            double cylinderTotalHeight = totalHeight + (2 * OffsetValue);
            // Example: corners spanning 20 along the axis, with OffsetValue 1, DimTop 3 and
            // DimBottom 2, give 22 before the allowances and a Height of 27.
            Cysize.Height = cylinderTotalHeight + DimTop + DimBottom; // 增加顶部和底部容差

            // 计算中心的 Z 投影
            double centerZProj = center.X * zAxis_carCord.X + center.Y * zAxis_carCord.Y + center.Z * zAxis_carCord.Z;

            // 底面 Z 值
            double cylinderZMin = centerZProj - (cylinderTotalHeight / 2);
            // 顶面 Z 值
            double cylinderZMax = centerZProj + (cylinderTotalHeight / 2);


            //底部调整
            double newCylinderZMin = cylinderZMin - DimBottom;
            double newCylinderZMax = cylinderZMax + DimTop;




            // 圆柱体中心计算
            // 源点：(centerX, centerY, centerZ)
            Vector3d source = new Vector3d(centerX, centerY, centerZ);
            Vector3d sourceProjVec = Scale(zAxis_carCord, centerZProj);
            // Removing the center's axial component leaves the foot of the axis line through the
            // center. Adding the axis scaled by an axial coordinate then gives the point at that
            // height on the line, used for the bottom face here and the top face below.
            Vector3d originToSource = Subtract(source, sourceProjVec);// 从坐标系原点到源点的向量（垂直于 zAxis）
                                                                      //底面位置
            Vector3d bottomDirVec = Scale(zAxis_carCord, newCylinderZMin);
            // CylinderP3 is the bottom-face center on the axis, which already includes DimBottom.
            CylinderP3 = new Point3d(originToSource.X + bottomDirVec.X, originToSource.Y + bottomDirVec.Y, originToSource.Z + bottomDirVec.Z);


            Vector3d topDirVec = Scale(zAxis_carCord, newCylinderZMax);
            Point3d cylinderZMaxPoint = new Point3d(originToSource.X + topDirVec.X, originToSource.Y + topDirVec.Y, originToSource.Z + topDirVec.Z);


            // 计算半径手柄的起点（基于 M3 的 X 轴方向，中心 + 半径）
            var xAxis = new Vector3d(CylinderM3.Xx, CylinderM3.Xy, CylinderM3.Xz);
            xAxis = Normalize(xAxis);  // 确保 X 轴是单位向量
            Vector3d sourceXVec = Scale(xAxis, Cysize.Diameter / 2);
            // The radius handle starts from the box center itself, not from a point on a face.
            RadiusHandleOrigin = new Point3d(centerX + sourceXVec.X, centerY + sourceXVec.Y, centerZ + sourceXVec.Z);

            // 存储高度手柄的起点
            HeightBottomHandleOrigin = CylinderP3;
            HeightTopHandleOrigin = cylinderZMaxPoint;
        }
        /// <summary>
        /// Used for all eight corners so they share the absolute frame of the center.
        /// </summary>
        private static Point3d WcsCornerToAbs( double x, double y, double z ) {
            // WCS 角点换算到绝对坐标
            double[] p = CalcTools.GetAbsPoint( new double[] { x, y, z } );
            return new Point3d( p[0], p[1], p[2] );
        }
        public static double Dot( Vector3d v1, Vector3d v2 ) {
            // 计算两个向量的点积
            return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
        }
        public static Vector3d Scale( Vector3d v, double scalar ) {
            // 将向量按标量缩放
            return new Vector3d( v.X * scalar, v.Y * scalar, v.Z * scalar );
        }
        public static Vector3d Subtract( Vector3d v1, Vector3d v2 ) {
            // 计算两个向量的差
            return new Vector3d( v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z );
        }
        public static Vector3d Cross( Vector3d v1, Vector3d v2 ) {
            // 计算两个向量的叉积
            return new Vector3d(
                v1.Y * v2.Z - v1.Z * v2.Y,
                v1.Z * v2.X - v1.X * v2.Z,
                v1.X * v2.Y - v1.Y * v2.X
            );
        }
        public static Vector3d Normalize( Vector3d v ) {
            // 将向量单位化
            double length = Math.Sqrt( Dot( v, v ) );
            // Zero or near-zero vectors are rejected instead of being divided by almost nothing;
            // CyCalcData relies on this for the axis, u, v and the X row.
            if (length < 1e-6) throw new ArgumentException( "向量长度不能为零" );
            return Scale( v, 1.0 / length );
        }
    }
}
