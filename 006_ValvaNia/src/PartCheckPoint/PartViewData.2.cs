using System.Collections.Generic;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using NXOpen;

namespace ValvaNia.PartCheckPoint;

/// <summary>
/// 单个图纸视图数据
/// </summary>
public class PartViewData
{
    /// <summary>
    /// 矩阵，判定视图类型它最快
    /// </summary>
    public Matrix3x3 ViewMatrix { get; set; }

    /// <summary>
    /// 视图类型
    /// </summary>
    public ViewTypeEnum ViewType { get; set; }

    /// <summary>
    /// 视图名
    /// </summary>
    public string ViewName { get; set; }

    /// <summary>
    /// 视图比例
    /// </summary>
    public double Scale { get; set; }

    /// <summary>
    /// 视图中点
    /// </summary>
    public double[] ViewCenterPoint { get; set; }

    /// <summary>
    /// 视图移除对象
    /// </summary>
    public List<DisplayableObject> EraseObjects { get; set; }

    /// <summary>
    /// 视图打开图层
    /// </summary>
    public List<int> OpenLayers { get; set; }

    /// <summary>
    /// 尺寸框
    /// </summary>
    public DetailedBox Detailed { get; set; }

    /// <summary>
    /// 坐标原点对象
    /// </summary>
    public CoordinateObject CoordinatePoint { get; set; }

    /// <summary>
    /// 尺寸引用
    /// </summary>
    public List<DimensionObject> DimensionObjects { get; set; }

    /// <summary>
    /// 引导线标注
    /// </summary>
    public List<LeaderNoteObject> LeaderNoteObjects { get; set; }

    /// <summary>
    /// Scale starts at 0.5 until a layout step overwrites it; the lists start empty rather than
    /// null.
    /// </summary>
    public PartViewData()
    {
        Scale = 0.5;
        EraseObjects = new();
        OpenLayers = new();
        DimensionObjects = new();
        LeaderNoteObjects = new();
    }
}
