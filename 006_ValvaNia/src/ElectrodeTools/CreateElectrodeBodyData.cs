/*
 * Collects the settings for building an electrode body around a selection in NX, then derives the
 * geometry of that body. CalcSelectedBox runs first: it reads tagObjArray, sorts the owning bodies
 * into tag lists and merges each selected object's box into MaxBox. CalcData then combines MaxBox
 * with OffsetValue and the six Dim_ margins to get the block size Bsize, its corner P3 and six
 * handle points, each passed through CalcTools.GetAbsPoint. If MaxBox is null, CalcData only
 * resets Bsize to a default BlockSize and P3 to the origin, and the handle points keep their old
 * values. The cylinder fields are stored here but not computed in this file.
 */
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeBodyData
    {
        public enum SelectFiltersEnum
        {
            /// <summary>
            /// 全选
            /// </summary>
            All,
            /// <summary>
            /// 面
            /// </summary>
            Face,
            /// <summary>
            /// 边
            /// </summary>
            Edge,
            /// <summary>
            /// 体
            /// </summary>
            Body
        }

        public SelectFiltersEnum SelectFilters { get; set; } = SelectFiltersEnum.All;

        /// <summary>
        /// Raw selection read by CalcSelectedBox. A null or empty array clears MaxBox and all six
        /// Dim_ margins.
        /// </summary>
        public TaggedObject[] tagObjArray = new TaggedObject[0]; // 体

        public double OffsetValue { get; set; } = 0;

        public bool BoolSubtract { get; set; } = false;

        public int Layer { get; set; } = 0;

        /// <summary>
        /// The members have explicit values, so casting a member to int gives 2 or 3, not 0 or 1.
        /// </summary>
        public enum LayerOptionType
        {
            /// <summary>
            /// 工作图层
            /// </summary>
            WorkLayer = 2,

            /// <summary>
            /// 指定图层
            /// </summary>
            AssignLayer = 3,
        }

        public LayerOptionType LayerOption { get; set; } = LayerOptionType.WorkLayer;

        public int Color { get; set; } = 0;

        public int BodyTransparent { get; set; } = 0;

        /// <summary>
        /// Per-side margins added on top of OffsetValue in CalcData. X1, Y1 and Z1 extend the block
        /// past the box maximum on their axis, and X2, Y2 and Z2 extend it past the minimum.
        /// </summary>
        public double Dim_X1 { get; set; }

        public double Dim_X2 { get; set; }

        public double Dim_Y1 { get; set; }

        public double Dim_Y2 { get; set; }

        public double Dim_Z1 { get; set; } = 0;

        public double Dim_Z2 { get; set; }

        /// <summary>
        /// 施工方向1
        /// </summary>
        public Point3d X1HandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 施工方向2
        /// </summary>
        public Point3d X2HandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 施工方向3
        /// </summary>
        public Point3d Y1HandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 施工方向4
        /// </summary>
        public Point3d Y2HandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 施工方向5
        /// </summary>
        public Point3d Z1HandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 施工方向6
        /// </summary>
        public Point3d Z2HandleOrigin { get; set; } = new Point3d();

        public Matrix3x3 M3 { get; set; }

        public Point3d P3 { get; set; } = new Point3d();

        public BlockSize Bsize { get; set; } = new BlockSize();

        public CylinderSize Cysize { get; set; } = new CylinderSize(0, 0);

        /// <summary>
        /// Merged box of every selected object, read through its Wcs* values. It is null after an
        /// empty selection, and CalcData then skips all block and handle calculations.
        /// </summary>
        public DetailedBox MaxBox { get; set; }

        /// <summary>
        /// 综合加上偏移后的box 体的tag
        /// </summary>
        public Tag BoxBodyTag { get; set; } = NXOpen.Tag.Null;

        /// <summary>
        /// 综合加上偏移后的柱 体的tag
        /// </summary>
        public Tag CylinderBodyTag { get; set; } = NXOpen.Tag.Null;

        /// <summary>
        /// 综合加上偏移后的柱 直径
        /// </summary>
        public double CylinderDiameter { get; set; } = 0;

        /// <summary>
        /// 综合加上偏移后的柱 高度
        /// </summary>
        public double CylinderHeight { get; set; } = 0;

        /// <summary>
        /// 综合加上偏移后的柱 基准点
        /// </summary>
        public Point3d CylinderP3 { get; set; } = new Point3d();

        /// <summary>
        /// 综合加上偏移后的柱 方向
        /// </summary>
        public Matrix3x3 CylinderM3 { get; set; } = new Matrix3x3();

        public bool IsCylinderDirectionManual { get; set; } = false;

        /// <summary>
        /// 半径 操作点
        /// </summary>
        public Point3d RadiusHandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 高度 顶部操作点
        /// </summary>
        public Point3d HeightTopHandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 高度 底部操作点
        /// </summary>
        public Point3d HeightBottomHandleOrigin { get; set; } = new Point3d();

        /// <summary>
        /// 顶部偏移量
        /// </summary>
        public double DimTop { get; set; } = 0;

        /// <summary>
        /// 底部偏移量
        /// </summary>
        public double DimBottom { get; set; } = 0;

        /// <summary>
        /// 半径偏移量
        /// </summary>
        public double DimRadius { get; set; } = 0;

        /// <summary>
        /// 选中对象
        /// </summary>
        public List<Tag> SelectBodyTags = new List<Tag>();

        /// <summary>
        /// Holds bodies that have an owning component, while SelectBodyTags holds those that do
        /// not. AddSelectBody adds each body tag at most once.
        /// </summary>
        public List<Tag> SelectComponentBodyTags = new List<Tag>();

        public List<Tag> SelectFaceTags = new List<Tag>();

        public List<Tag> SelectComponentFaceTags = new List<Tag>();

        public void CalcSelectedBox()
        {
            if (tagObjArray != null && tagObjArray.Length > 0)
            {
                // The four lists are cleared before they are refilled, so calling this method
                // again does not add to the previous selection.
                SelectBodyTags.Clear();
                SelectFaceTags.Clear();
                SelectComponentBodyTags.Clear();
                SelectComponentFaceTags.Clear();
                List<DetailedBox> dbs = new List<DetailedBox>();
                foreach (var tagObj in tagObjArray)
                {
                    // The box is taken from the selected object itself, not from its body. A
                    // selected face or edge therefore adds only its own extent to MaxBox.
                    DetailedBox b = new DetailedBox(tagObj.Tag, NXOpen.Tag.Null);
                    dbs.Add(b);
                    // A face or edge is traced to its owning body only so that body can be
                    // recorded in the tag lists. Objects of other types still add a box but record
                    // no body.
                    if (tagObj is Face)
                    {
                        var face = (Face)tagObj;
                        NXOpen.Body faceBody = face.GetBody();
                        AddSelectBody(faceBody);
                    }
                    else if (tagObj is Edge)
                    {
                        var edge = (Edge)tagObj;
                        NXOpen.Body edgeBody = edge.GetBody();
                        AddSelectBody(edgeBody);
                    }
                    else if (tagObj is NXOpen.Body)
                    {
                        NXOpen.Body body = (NXOpen.Body)tagObj;
                        AddSelectBody(body);
                    }
                }
                // One box that covers every object in dbs.
                MaxBox = CalcTools.MergerDetailedBox(dbs.ToArray());
            }
            else
            {
                // With nothing selected, the margins are zeroed as well, so a stale margin does
                // not carry over to the next selection.
                MaxBox = null;
                Dim_X1 = 0;
                Dim_Y1 = 0;
                Dim_Z1 = 0;
                Dim_X2 = 0;
                Dim_Y2 = 0;
                Dim_Z2 = 0;
            }
        }

        private void AddSelectBody(NXOpen.Body body)
        {
            // A body with a non-null OwningComponent goes to the component list. Contains is a
            // linear scan, so duplicates from several faces of one body are dropped.
            if (body.OwningComponent != null)
            {
                if (!SelectComponentBodyTags.Contains(body.Tag))
                {
                    SelectComponentBodyTags.Add(body.Tag);
                }
            }
            else
            {
                if (!SelectBodyTags.Contains(body.Tag))
                {
                    SelectBodyTags.Add(body.Tag);
                }
            }
        }

        public void CalcData()
        {
            Bsize = new BlockSize();
            P3 = new Point3d(0, 0, 0);
            if (MaxBox != null)
            {
                DetailedBox b = MaxBox;
                // Each dimension is the box size plus OffsetValue on both sides plus both margins.
                // Example: WcsLength 100, OffsetValue 2, Dim_X1 5, Dim_X2 3 gives Length 100 + 4 +
                // 5 + 3 = 112.
                Bsize = new BlockSize(b.WcsLength + OffsetValue * 2 + Dim_X1 + Dim_X2,
                    b.WcsWidth + OffsetValue * 2 + Dim_Y1 + Dim_Y2,
                    b.WcsHeight + OffsetValue * 2 + Dim_Z1 + Dim_Z2);
                // pp is the low corner of the block, with the offset and the low-side margins
                // taken off the box minimum. Example: WcsMinX 10 gives 10 - 2 - 3 = 5.
                double[] pp = new double[] { b.WcsMinX - OffsetValue - Dim_X2, b.WcsMinY - OffsetValue - Dim_Y2, b.WcsMinZ - OffsetValue - Dim_Z2 };
                double[] absPoint = CalcTools.GetAbsPoint(pp);
                P3 = new Point3d(absPoint[0], absPoint[1], absPoint[2]);

                // The X2 handle sits at pp[0] + Dim_X2, which is MinX - OffsetValue (5 + 3 = 8),
                // centred in Y and Z. It marks the offset box face, not the extended block face,
                // so it stays put when Dim_X2 changes.
                double[] x2HandlePoint = new double[]
                {
                    pp[0]+Dim_X2,
                    pp[1]+Bsize.Width/2,
                    pp[2]+Bsize.Height/2,
                };
                absPoint = CalcTools.GetAbsPoint(x2HandlePoint);
                X2HandleOrigin = new Point3d(absPoint[0], absPoint[1], absPoint[2]);

                // The X1 handle sits at pp[0] + Length - Dim_X1 = 5 + 112 - 5 = 112, which is the
                // box maximum 110 plus the offset 2. This is the high offset face, again
                // independent of the margin.
                double[] x1HandlePoint = new double[]
                {
                    pp[0]+Bsize.Length-Dim_X1,
                    pp[1]+Bsize.Width/2,
                    pp[2]+Bsize.Height/2,
                };
                absPoint = CalcTools.GetAbsPoint(x1HandlePoint);
                X1HandleOrigin = new Point3d(absPoint[0], absPoint[1], absPoint[2]);

                // Y handles follow the same pattern on the Y axis, centred in X and Z. Y2 is on
                // the low offset face and Y1 on the high one.
                double[] y2HandlePoint = new double[]
                {
                    pp[0]+Bsize.Length/2,
                    pp[1]+Dim_Y2,
                    pp[2]+Bsize.Height/2,
                };
                absPoint = CalcTools.GetAbsPoint(y2HandlePoint);
                Y2HandleOrigin = new Point3d(absPoint[0], absPoint[1], absPoint[2]);

                double[] y1HandlePoint = new double[]
                {
                    pp[0]+Bsize.Length/2,
                    pp[1]+Bsize.Width-Dim_Y1,
                    pp[2]+Bsize.Height/2,
                };
                absPoint = CalcTools.GetAbsPoint(y1HandlePoint);
                Y1HandleOrigin = new Point3d(absPoint[0], absPoint[1], absPoint[2]);

                // The Z2 handle is on the low offset face (MinZ - OffsetValue), centred in X and
                // Y.
                double[] z2HandlePoint = new double[]
                {
                    pp[0]+Bsize.Length/2,
                    pp[1]+Bsize.Width/2,
                    pp[2]+Dim_Z2,
                };
                absPoint = CalcTools.GetAbsPoint(z2HandlePoint);
                Z2HandleOrigin = new Point3d(absPoint[0], absPoint[1], absPoint[2]);

                // The Z1 handle is on the high offset face, since subtracting Dim_Z1 cancels the
                // margin that was added into Height.
                double[] z1HandlePoint = new double[]
                {
                    pp[0]+Bsize.Length/2,
                    pp[1]+Bsize.Width/2,
                    pp[2]+Bsize.Height-Dim_Z1,
                };
                absPoint = CalcTools.GetAbsPoint(z1HandlePoint);
                Z1HandleOrigin = new Point3d(absPoint[0], absPoint[1], absPoint[2]);
            }
        }
    }
}
