using GalnoZo.Config;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 检测图视图
    /// </summary>
    public class ViewData
    {
        /// <summary>
        /// 视图矩阵
        /// </summary>
        public Matrix3x3 ViewMatrix { get; set; }
        /// <summary>
        /// 视图类型
        /// </summary>
        public ViewTypeEnum ElectrodeViewType { get; set; }
        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { get; set; }

        /// <summary>
        /// 视图缩放比例
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 视图中心点
        /// </summary>
        public double[] ViewCenterPoint { get; set; }

        /// <summary>
        /// 坐标点
        /// </summary>
        public CoordinateObject CoordinatePoint { get; set; }
        /// <summary>
        /// 创建成功的视图对象
        /// </summary>
        public BaseView CreatedNewView { get; set; }
        
        /// <summary>
        /// 角度标注（如果有的话）
        /// </summary>
        public DimensionObject AngleDimensionObject { get; set; }
        /// <summary>
        /// 隐藏的对象
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();

        /// <summary>
        /// 隐藏的组件
        /// </summary>
        public List<NXObject> HideComponents { get; set; } = new List<NXObject>(); 

        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        public SheetData ParentSheetData { get; set; }

        /// <summary>
        /// 图层集合
        /// </summary>
        public List<int> OpenLayers { get; set; } = new List<int>();

        /// <summary>
        /// 尺寸标注集合
        /// </summary>
        public List<DimensionObject> DimensionObjects { get; set; } = new List<DimensionObject>();

        /// <summary>
        /// 注解标注集合
        /// </summary>
        public List<LeaderNoteObject> LeaderNoteObjects { get; set; } = new List<LeaderNoteObject>();

        /// <summary>
        /// 字体格式
        /// </summary>
        public bool HiddenlineFont { get; set; } = false;
        /// <summary>
        /// Shading渲染样式
        /// </summary>
        public NxShadingRenderingStyleOption NxShadingRenderingStyle { get; set; } = NxShadingRenderingStyleOption.Wireframe;

        /// <summary>
        /// Leaves ParentSheetData, ViewMatrix, ViewCenterPoint and CreatedNewView null; the list
        /// properties are already initialized empty.
        /// </summary>
        public ViewData() { }

        public ViewData(SheetData parent)
        {
            ParentSheetData = parent;
        }
    }

    /// <summary>
    /// Coordinate annotation data for one electrode on a sheet: where the note goes, the faces used
    /// for datum and chamfer dimensions, EDM direction and retract distance, and the X, Y and Z
    /// keys used to order multiple view points. Defaults are a top view, no fixture direction, and
    /// an empty chamfer direction name.
    /// </summary>
    public class ElectrodeCoordinate
    {
        /// <summary>
        ///要注明的点在视图上的位置
        /// </summary>
        public System.Drawing.PointF CoordinateOnViewLocation { get; set; }

        /// <summary>
        /// 开始圆心
        /// </summary>
        public DimensionPoint StartCenter { get; set; }

        /// <summary>
        /// 结束圆心
        /// </summary>
        public DimensionPoint EndCenter { get; set; }

        /// <summary>
        /// 存储已经确定的点tag
        /// </summary>
        public Tag ExistedPointTag { get; set; }

        /// <summary>
        /// 坐标标注name
        /// </summary>
        public string DimensionNoteName { get; set; }

        /// <summary>
        /// 45度倒角标注name
        /// </summary>
        public string ChamferNoteName { get; set; }

        /// <summary>
        /// 电极对象
        /// </summary>
        public NXObject ElectrodeNXObject { get; set; }


        /// <summary>
        /// 电极体的tag
        /// </summary>
        public Tag ElectrodeBodyTag { get; set; }

        /// <summary>
        /// 电极从下方看的UI位置包裹矩形
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeBox { get; set; }

        /// <summary>
        /// 电极底部中心点（x,y,最小z）
        /// </summary>
        public DimensionPoint ElectrodeCenterBottomPoint { get; set; }

        /// <summary>
        /// 倒角标注对应的面tag
        /// </summary>
        public Tag DatumChamferTag { get; set; }
        /// <summary>
        /// 基准面
        /// </summary>
        public List<Tag> DatumChamferTags { get; set; } = new List<Tag>();
        /// <summary>
        /// Z+基准面
        /// </summary>
        public List<Tag> DatumPlaneTags { get; set; } = new List<Tag>();

        /// <summary>
        /// 平面Z-基准面
        /// </summary>
        public Tag ZDirPlanTag { get; set; }

        /// <summary>
        /// 平面Z-基准面（反面）
        /// </summary>
        public Tag MinusZDirPlanTag { get; set; }


        /// <summary>
        /// 侧面基准面
        /// </summary>
        public List<Tag> DatumSideTags { get; set; } = new List<Tag>();

        /// <summary>
        /// 圆柱角度面
        /// </summary>
        public Tag CylinderFaceTag { get; set; }

        /// <summary>
        /// 视图方向
        /// </summary>
        public ViewTypeEnum ViewDirection { get; set; } = ViewTypeEnum.PartTopView;


        /// <summary>
        /// 倒角方向
        /// </summary>
        public DormeTia.ChamferDirectionType ChamferDirectionEnum { get; set; }

        /// <summary>
        /// 首先倒角方向
        /// </summary>
        public DormeTia.ChamferDirectionType FirstChamferDirectionEnum { get; set; }

        /// <summary>
        /// 角度尺寸
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// 倒角朝向
        /// </summary>
        public Matrix3x3 BackMatrix { get; set; }

        /// <summary>
        /// 基准面朝向
        /// </summary>
        public Matrix3x3 DatumFaceMatrix { get; set; }

        /// <summary>
        /// 相对于导体，EDM的放电方向
        /// </summary>
        public string EDMDirection { get; set; }
        /// <summary>
        /// EDM 退出距离
        /// </summary>
        public double EDMRetractDistance { get; set; }

        /// <summary>
        /// 导体电极夹具方向
        /// </summary>
        public GalnoZo.EDMElectrodeFixtureDirectionEnum EDMElectrodeFixtureDirection { get; set; } = GalnoZo.EDMElectrodeFixtureDirectionEnum.TopClamping;
        /// <summary>
        /// X方向多视点排序
        /// </summary>
        public double ViewPointSortX { get; set; }
        /// <summary>
        /// Y方向多视点排序
        /// </summary>
        public double ViewPointSortY { get; set; }
        /// <summary>
        /// Z方向多视点排序
        /// </summary>
        public double ViewPointSortZ { get; set; }
        /// <summary>
        /// 是否显示带有Device信息尺寸
        /// </summary>
        public bool ShowDimensionX { get; set; }
        /// <summary>
        /// 是否显示带有Device信息尺寸
        /// </summary>
        public bool ShowDimensionY { get; set; }
        /// <summary>
        /// 是否显示带有Device信息尺寸
        /// </summary>
        public bool ShowDimensionZ { get; set; }

        /// <summary>
        /// 倒角方向标注
        /// </summary>
        public string ChamferDirectionName { get; set; } = string.Empty;

        /// <summary>
        /// Owning sheet, set only through the constructor argument.
        /// </summary>
        public SheetData ParentSheetData { get; set; }

        /// <summary>
        /// Sets only the parent. The tag lists start empty, and single Tag and matrix members keep
        /// their default values until the face search fills them.
        /// </summary>
        public ElectrodeCoordinate(SheetData parent)
        {
            ParentSheetData = parent;
        }

        /// <summary>
        /// Uses EndCenter's text when it is set; otherwise the default Object text, which is the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            if (EndCenter != null)
            {
                return EndCenter.ToString();
            }
            return base.ToString();
        }

    }
}
