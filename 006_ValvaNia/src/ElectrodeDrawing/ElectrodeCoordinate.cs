/*
 * Holds the data needed to place and dimension one electrode coordinate on a drawing sheet. It
 * keeps the coordinate's location on the view, its start and end centres, and the NX tags of the
 * electrode body and of its datum, side, chamfer, cylinder and Z faces. It also carries the
 * chamfer direction, the view and datum matrices, the EDM settings, the sort keys and which axis
 * dimensions to show. Each instance is bound to the SheetData given to its only constructor, and
 * its text form is the end centre when one is set.
 */
using GalnoZo;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Drawing;

namespace ValvaNia.ElectrodeDrawing
{
    public class ElectrodeCoordinate
    {
        /// <summary>
        /// 坐标在视图上的位置
        /// </summary>
        public PointF CoordinateOnViewLocation { get; set; }

        /// <summary>
        /// 坐标起始位置
        /// </summary>
        public DimensionPoint StartCenter { get; set; }

        /// <summary>
        /// 坐标最终位置
        /// </summary>
        public DimensionPoint EndCenter { get; set; }

        /// <summary>
        /// 已存在点的NXObjectTag
        /// </summary>
        public Tag ExistedPointTag { get; set; }

        /// <summary>
        /// 尺寸名称
        /// </summary>
        public string DimensionNoteName { get; set; }

        /// <summary>
        /// 倒角名称
        /// </summary>
        public string ChamferNoteName { get; set; }

        /// <summary>
        /// 倒角方向名称
        /// </summary>
        public string ChamferDirectionName { get; set; } = string.Empty;

        /// <summary>
        /// ElectrodeNXObject, ElectrodeBodyTag and ElectrodeBox have no initializer, so the two
        /// reference-typed ones are null and the tag holds its type's default value until a caller
        /// assigns them.
        /// </summary>
        public NXObject ElectrodeNXObject { get; set; }

        public Tag ElectrodeBodyTag { get; set; }

        public DetailedBox ElectrodeBox { get; set; }

        /// <summary>
        /// 电极底面中心点
        /// </summary>
        public DimensionPoint ElectrodeCenterBottomPoint { get; set; }

        /// <summary>
        /// 电极参考面的倒角的Tag,因为电极倒角可能是多个，该属性已废弃，改用DatumChamferTags属性。
        /// </summary>
        public Tag DatumChamferTag { get; set; }

        /// <summary>
        /// 电极参考面的倒角的Tag
        /// </summary>
        public System.Collections.Generic.List<Tag> DatumChamferTags { get; set; } = new System.Collections.Generic.List<Tag>();

        /// <summary>
        /// 参考面的Tag
        /// </summary>
        public System.Collections.Generic.List<Tag> DatumPlaneTags { get; set; } = new System.Collections.Generic.List<Tag>();

        /// <summary>
        /// 侧面Tag集合
        /// </summary>
        public System.Collections.Generic.List<Tag> DatumSideTags { get; set; } = new System.Collections.Generic.List<Tag>();

        /// <summary>
        /// Z 正方向平面
        /// </summary>
        public Tag ZDirPlanTag { get; set; }

        /// <summary>
        /// 负 Z 正方向平面
        /// </summary>
        public Tag MinusZDirPlanTag { get; set; }

        /// <summary>
        /// 电极圆柱面的主面
        /// </summary>
        public Tag CylinderFaceTag { get; set; }

        /// <summary>
        /// Neither chamfer direction property has an initializer, so until assigned both hold the
        /// enum's default value rather than a chosen direction.
        /// </summary>
        public ChamferDirectionType ChamferDirectionEnum { get; set; }

        public ChamferDirectionType FirstChamferDirectionEnum { get; set; }

        /// <summary>
        /// Angle starts at 0 until assigned.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// Defaults to the part top view, unlike the other enum-typed properties here, which start
        /// at their type's default value.
        /// </summary>
        public ViewTypeEnum ViewDirection { get; set; } = ViewTypeEnum.PartTopView;

        public Matrix3x3 BackMatrix { get; set; }

        public Matrix3x3 DatumFaceMatrix { get; set; }

        public string EDMDirection { get; set; }

        public double EDMRetractDistance { get; set; }

        public EDMElectrodeFixtureDirectionEnum EDMElectrodeFixtureDirection { get; set; }

        /// <summary>
        /// 视图Point排序用 X
        /// </summary>
        public double ViewPointSortX { get; set; }

        /// <summary>
        /// 视图Point排序用 Y
        /// </summary>
        public double ViewPointSortY { get; set; }

        /// <summary>
        /// 视图Point排序用 Z
        /// </summary>
        public double ViewPointSortZ { get; set; }

        /// <summary>
        /// X轴尺寸
        /// </summary>
        public bool ShowDimensionX { get; set; }

        /// <summary>
        /// Y轴尺寸
        /// </summary>
        public bool ShowDimensionY { get; set; }

        /// <summary>
        /// Z轴尺寸
        /// </summary>
        public bool ShowDimensionZ { get; set; }

        public SheetData ParentSheetData { get; set; }

        /// <summary>
        /// This is the only constructor, so every instance needs a parent sheet; the argument is
        /// stored without a null check, so a null parent is kept as given.
        /// </summary>
        public ElectrodeCoordinate(SheetData parent)
        {
            ParentSheetData = parent;
        }

        /// <summary>
        /// When EndCenter is set, the end centre's own text is returned; otherwise object's default
        /// is used, which is the full type name.
        /// </summary>
        public override string ToString()
        {
            // Checking EndCenter for null keeps a coordinate whose end centre was never assigned
            // from throwing here.
            if (EndCenter != null)
            {
                return EndCenter.ToString();
            }
            return base.ToString();
        }
    }
}
