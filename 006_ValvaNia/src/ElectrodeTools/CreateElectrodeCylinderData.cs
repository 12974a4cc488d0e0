/*
 * Holds the state behind the electrode cylinder tool and derives the cylinder's geometry from it.
 * The dialog writes its inputs and the current selection into this object. CalcSelectedBox turns
 * the selection into one merged box and sorts the owning bodies into local and component lists.
 * CyCalcData then sizes a cylinder around that box along the chosen axis, setting its base point,
 * size and the three drag-handle points. CyCalcData reads MaxBox, so CalcSelectedBox must run
 * first for a new selection. The static vector helpers are also used by the dialog to build its
 * orientation matrix.
 */
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 创建圆柱体数据定义
    /// </summary>
    public class CreateElectrodeCylinderData
    {
        public CreateElectrodeCylinderData()
        {
        }
        /// <summary>
        /// The dialog's radio box value is cast straight to and from this enum, so the member order
        /// must match the radio box entries.
        /// </summary>
        public enum SelectFiltersEnum
        {
            All,
            Face,
            Edge,
            Body,
        }
        public SelectFiltersEnum SelectFilters
        {
            get; set;
        }
        public double OffsetValue
        {
            get; set;
        }

        public bool BoolSubtract
        {
            get; set;
        }
        /// <summary>
        /// Cylinder axis kept in WCS terms; it defaults to WCS Z.
        /// </summary>
        public double[] ZvectorWcs { get; set; } = new double[] { 0, 0, 1 };

        /// <summary>
        /// Exposes ZvectorWcs in absolute terms, converting through CalcTools on every get and set,
        /// so the stored value always stays in WCS terms.
        /// </summary>
        public Vector3d Zvector3d
        {
            get
            {
                double[] absDir = CalcTools.WcsDirToAbsDir(ZvectorWcs);
                return new Vector3d(absDir[0], absDir[1], absDir[2]);
            }
            set
            {
                ZvectorWcs = CalcTools.AbsDirToWcsDir(new[] { value.X, value.Y, value.Z });
            }
        }
        /// <summary>
        /// Set to true once the user specifies a vector. While it is false, CyCalcData takes the
        /// orientation from the work part's WCS on every call.
        /// </summary>
        public bool IsCylinderDirectionManual { get; set; } = false;
        public int Layer
        {
            get; set;
        }

        /// <summary>
        /// These integers are written directly into the layer block's LayerOption property and read
        /// back by casting, so they must match the values that block uses.
        /// </summary>
        public enum LayerOptionType
        {
            WorkLayer = 2,
            AssignLayer = 3
        }

        public LayerOptionType LayerOption { get; set; } = LayerOptionType.WorkLayer;

        public int Color
        {
            get; set;
        }
        public int BodyTransparent
        {
            get; set;
        }

        /// <summary>
        /// Objects from the selection block. It starts empty, so CalcSelectedBox treats it as no
        /// selection until the block reports objects.
        /// </summary>
        public TaggedObject[] tagObjArray = new TaggedObject[0];

        public double DimTop
        {
            get; set;
        }
        public double DimBottom
        {
            get; set;
        }
        public double DimRadius
        {
            get; set;
        }
        public Point3d RadiusHandleOrigin
        {
            get; set;
        }
        public Point3d HeightTopHandleOrigin
        {
            get; set;
        }
        public Point3d HeightBottomHandleOrigin
        {
            get; set;
        }
        public Matrix3x3 M3
        {
            get; set;
        }
        public CylinderSize Cysize
        {
            get; set;
        }

        public DetailedBox MaxBox
        {
            get; set;
        }

        public Tag CylinderBodyTag
        {
            get; set;
        }

        /// <summary>
        /// Bodies that own the selected objects, split by whether they belong to a component. Apply
        /// subtracts the cylinder from both lists, passing a different retain flag for each.
        /// </summary>
        public List<Tag> SelectBodyTags = new List<Tag>();
        public List<Tag> SelectComponentBodyTags = new List<Tag>();
        public List<Tag> SelectFaceTags = new List<Tag>();
        public List<Tag> SelectComponentFaceTags = new List<Tag>();
        /// <summary>
        /// Rebuilds the body lists and MaxBox from tagObjArray. Every object adds its own box to
        /// the merge. Faces and edges add their owning body, and bodies add themselves. Other
        /// objects, such as the points or lines the All filter allows, widen the box without adding
        /// a body. With no selection, MaxBox is cleared and the three dimension drags are reset to
        /// zero.
        /// </summary>
        public void CalcSelectedBox()
        {
            if (tagObjArray != null && tagObjArray.Length > 0)
            {
                // Clearing first keeps bodies from an earlier selection from lingering in the
                // lists.
                SelectBodyTags.Clear();
                SelectFaceTags.Clear();
                SelectComponentBodyTags.Clear();
                SelectComponentFaceTags.Clear();
                List<DetailedBox> boxes = new List<DetailedBox>();
                foreach (TaggedObject t in tagObjArray)
                {
                    DetailedBox db = new DetailedBox(t.Tag, Tag.Null);
                    boxes.Add(db);
                    if (t is Face f)
                    {
                        Body bod = f.GetBody();
                        LoadSelectBody(bod);
                    }
                    else if (t is Edge edge)
                    {
                        Body bod = edge.GetBody();
                        LoadSelectBody(bod);
                    }
                    else if (t is Body bod)
                    {
                        LoadSelectBody(bod);
                    }
                }
                // One box spans all selected objects; CyCalcData reads its WCS extents.
                MaxBox = CalcTools.MergerDetailedBox(boxes.ToArray());
            }
            else
            {
                MaxBox = null;
                DimBottom = 0;
                DimTop = 0;
                DimRadius = 0;
            }
        }

        /// <summary>
        /// Adds each tag only once, so a body reached through several faces or edges is listed a
        /// single time.
        /// </summary>
        private void LoadSelectBody(Body bod)
        {
            if (bod.OwningComponent != null)
            {
                if (!SelectComponentBodyTags.Contains(bod.Tag))
                {
                    SelectComponentBodyTags.Add(bod.Tag);
                }
            }
            else
            {
                if (!SelectBodyTags.Contains(bod.Tag))
                {
                    SelectBodyTags.Add(bod.Tag);
                }
            }
        }

        private Matrix3x3 _CylinderM3 = new Matrix3x3();// 圆柱方位矩阵
        public Matrix3x3 CylinderM3 { get { return _CylinderM3; } set { _CylinderM3 = value; } }
        /// <summary>
        /// Centre of the cylinder's bottom face in absolute coordinates; the drawing passes it to
        /// the preview as its position.
        /// </summary>
        public Point3d CylinderP3
        {
            get; set;
        }
        public double CylinderDiameter
        {
            get; set;
        }
        public double CylinderHeight
        {
            get; set;
        }
        /// <summary>
        /// Sizes the cylinder around MaxBox. Every result is zeroed first, so with no box the
        /// preview gets zero size at the origin. Example, with the WCS equal to absolute, axis Z,
        /// box (0,0,0)–(10,20,30), offset 1 and no drags. The 10 by 20 footprint gives a diameter
        /// of sqrt(500)+2 ≈ 24.36. The axial extent of 30 gives a height of 32. The bottom centre
        /// is (5,10,-1), the top centre (5,10,31) and the radius handle (17.18,10,15).
        /// </summary>
        public void CyCalcData()
        {
            Cysize = new CylinderSize(0, 0);
            CylinderP3 = new Point3d(0, 0, 0);
            RadiusHandleOrigin = new Point3d(0, 0, 0);
            HeightBottomHandleOrigin = new Point3d(0, 0, 0);
            HeightTopHandleOrigin = new Point3d(0, 0, 0);

            if (MaxBox == null)
                return;

            // Without a manual vector, the WCS orientation is reread on each call, so moving the
            // WCS between updates also turns the cylinder axis.
            if (!IsCylinderDirectionManual)
            {
                M3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                CylinderM3 = M3;
            }
            // WCS extents; the eight corners below are the WCS box corners, each converted to
            // absolute.
            double[] mi = { MaxBox.WcsMinX, MaxBox.WcsMinY, MaxBox.WcsMinZ };
            double[] ma = { MaxBox.WcsMaxX, MaxBox.WcsMaxY, MaxBox.WcsMaxZ };

            // 转换为绝对坐标系
            double[] absMin = CalcTools.GetAbsPoint(mi);
            double[] absMax = CalcTools.GetAbsPoint(ma);

            // 获取局部坐标系的坐标轴方向
            Vector3d zAxis = new Vector3d(CylinderM3.Zx, CylinderM3.Zy, CylinderM3.Zz); // 圆柱的轴线方向
            // The axis is the third row (Zx, Zy, Zz), as the WCS orientation and
            // CreateMatrixFromZVector store it.
            zAxis = Normalize(zAxis);

            // 计算包围盒的中心点
            double centerX = (absMin[0] + absMax[0]) / 2;
            double centerY = (absMin[1] + absMax[1]) / 2;
            double centerZ = (absMin[2] + absMax[2]) / 2;
            // Midpoint of the two converted corners. The footprint is measured from this point,
            // and its axial position sets the middle of the height range.
            Point3d boxCenter = new Point3d(centerX, centerY, centerZ);
            
            // 获取包围盒的8个顶点
            List<Point3d> boxPoints = new List<Point3d>
            {
                WcsCornerToAbs(mi[0], mi[1], mi[2]),
                WcsCornerToAbs(ma[0], mi[1], mi[2]),
                WcsCornerToAbs(mi[0], ma[1], mi[2]),
                WcsCornerToAbs(ma[0], ma[1], mi[2]),
                WcsCornerToAbs(mi[0], mi[1], ma[2]),
                WcsCornerToAbs(ma[0], mi[1], ma[2]),
                WcsCornerToAbs(mi[0], ma[1], ma[2]),
                WcsCornerToAbs(ma[0], ma[1], ma[2])
            };
            
            // 投影包围盒点到已确定的轴线方向上
            // 计算垂直于zAxis的两个方向作为XY平面的方向
            Vector3d xAxis = new Vector3d(1, 0, 0);
            // Absolute X is the reference for the footprint's first direction, replaced by Y when
            // it nearly lies along the axis. The footprint rectangle, and with it the diameter,
            // depends on this choice.
            if (Math.Abs(Dot(xAxis, zAxis)) > 0.999) // 如果xAxis接近平行于zAxis
                xAxis = new Vector3d(0, 1, 0);
            
            // 确保xAxis垂直于zAxis
            xAxis = Subtract(xAxis, Scale(zAxis, Dot(xAxis, zAxis)));
            xAxis = Normalize(xAxis);
            
            // 计算yAxis作为与zAxis和xAxis垂直的方向
            Vector3d yAxis = Cross(zAxis, xAxis);
            yAxis = Normalize(yAxis);
            
            // 计算投影到XY平面的范围
            double minX = double.MaxValue, maxX = double.MinValue;
            double minY = double.MaxValue, maxY = double.MinValue;
            
            // Each of the eight corners is measured from the box centre in the plane across the
            // axis, which gives the footprint rectangle.
            foreach (Point3d p in boxPoints)
            {
                Vector3d vec = new Vector3d(p.X - boxCenter.X, p.Y - boxCenter.Y, p.Z - boxCenter.Z);
                double projX = Dot(vec, xAxis);
                double projY = Dot(vec, yAxis);
                
                minX = Math.Min(minX, projX);
                maxX = Math.Max(maxX, projX);
                minY = Math.Min(minY, projY);
                maxY = Math.Max(maxY, projY);
            }
            
            // 计算XY平面上的尺寸
            double xSize = maxX - minX;
            // The diameter below uses this rectangle's diagonal. The rectangle is centred on the
            // box centre, so a circle of that diameter reaches all four of its corners.
            double ySize = maxY - minY;
            
            // 假设圆柱直径至少覆盖XY平面的最大尺寸
            double maxXYSize = Math.Sqrt(xSize * xSize + ySize * ySize);

            // 计算圆柱高度范围
            double minZProj = double.MaxValue;
            double maxZProj = double.MinValue;
            // The axial extent uses the corners' absolute positions along the axis. Only the
            // difference is kept here; centerProj below supplies the position.
            foreach (Point3d p in boxPoints)
            {
                double zProj = p.X * zAxis.X + p.Y * zAxis.Y + p.Z * zAxis.Z;
                minZProj = Math.Min(minZProj, zProj);
                maxZProj = Math.Max(maxZProj, zProj);
            }
            double zSize = maxZProj - minZProj;

            // The offset and the radius drag each widen the diameter on both sides. The offset
            // also extends both ends, while the top and bottom drags each add to the height
            // separately.
            Cysize.Diameter = maxXYSize + 2 * OffsetValue + 2 * DimRadius;
            Cysize.Height = zSize + 2 * OffsetValue;
            Cysize.Height += DimTop + DimBottom;

            // 计算圆柱中心点：从包围盒中心点投影到轴线
            double centerProj = boxCenter.X * zAxis.X + boxCenter.Y * zAxis.Y + boxCenter.Z * zAxis.Z;
            // The axial range starts symmetric about the box centre, and then each end moves by
            // its own drag.
            double zMin = centerProj - ((zSize + 2 * OffsetValue) / 2);
            double zMax = centerProj + ((zSize + 2 * OffsetValue) / 2);

            // 创建底面和顶面
            zMin -= DimBottom;
            zMax += DimTop;

            // 圆柱中心点为包围盒中心点投影到轴线
            Vector3d centerPoint = new Vector3d(boxCenter.X, boxCenter.Y, boxCenter.Z);
            Vector3d axisPoint = Scale(zAxis, centerProj);
            // Removing the centre's axial component leaves the point at axial position zero on the
            // axis line through the box centre. Adding the axis scaled by zMin or zMax then gives
            // the bottom and top centres.
            Vector3d adjustedPoint = Subtract(centerPoint, axisPoint);

            // 设置底面
            Vector3d offsetBottom = Scale(zAxis, zMin);
            CylinderP3 = new Point3d(adjustedPoint.X + offsetBottom.X, adjustedPoint.Y + offsetBottom.Y, adjustedPoint.Z + offsetBottom.Z);

            // 设置顶面
            Vector3d offsetTop = Scale(zAxis, zMax);
            Point3d topCenter = new Point3d(adjustedPoint.X + offsetTop.X, adjustedPoint.Y + offsetTop.Y, adjustedPoint.Z + offsetTop.Z);

            // 使用X方向向量确定直径方向

            Vector3d xDirection = new Vector3d(CylinderM3.Xx, CylinderM3.Xy, CylinderM3.Xz);
            xDirection = Normalize(xDirection);
            Vector3d scaledDirection = Scale(xDirection, Cysize.Diameter / 2);
            // The radius handle sits at the box centre pushed out one radius along the matrix's
            // first row, so it follows the diameter.
            RadiusHandleOrigin = new Point3d(boxCenter.X + scaledDirection.X,
                boxCenter.Y + scaledDirection.Y,
                boxCenter.Z + scaledDirection.Z);
            // The height handles sit on the bottom and top centres, which lie on the axis.
            HeightBottomHandleOrigin = CylinderP3;
            HeightTopHandleOrigin = topCenter;
        }

        /// <summary>
        /// Converts one WCS corner through CalcTools.GetAbsPoint into an absolute Point3d.
        /// </summary>
        private static Point3d WcsCornerToAbs(double x, double y, double z)
        {
            double[] p = CalcTools.GetAbsPoint(new double[] { x, y, z });
            return new Point3d(p[0], p[1], p[2]);
        }

        // 辅助方法
        public static double Dot(Vector3d v1, Vector3d v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
        }

        public static Vector3d Scale(Vector3d v, double scalar)
        {
            return new Vector3d(v.X * scalar, v.Y * scalar, v.Z * scalar);
        }

        public static Vector3d Subtract(Vector3d v1, Vector3d v2)
        {
            return new Vector3d(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        /// <summary>
        /// Cross(a, b) equals minus Cross(b, a), so the argument order sets the sign of the result.
        /// </summary>
        public static Vector3d Cross(Vector3d v1, Vector3d v2)
        {
            return new Vector3d(
                v1.Y * v2.Z - v1.Z * v2.Y,
                v1.Z * v2.X - v1.X * v2.Z,
                v1.X * v2.Y - v1.Y * v2.X);
        }

        // 向量归一化方法
        public static Vector3d Normalize(Vector3d v)
        {
            double length = Math.Sqrt(Dot(v, v));
            // Vectors shorter than 1e-6 throw instead of being scaled. A zero axis or the cross
            // product of parallel vectors therefore surfaces as an ArgumentException.
            if (length < 1e-6)
                throw new ArgumentException("向量长度不能为零");
            return Scale(v, 1.0 / length);
        }
    }
}
