using ValvaNia.Entity;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.PostProcess
{
  /// <summary>
  /// Settings for one drawing view. The lists start empty, so callers can add to them without null
  /// checks.
  /// </summary>
  public class ViewData
  {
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
    public double Scale { get; set; } = 0.5;
    /// <summary>
    /// 视图中心点
    /// </summary>
    public double[] ViewCenterPoint { get; set; }
    /// <summary>
    /// 需要删除的图形对象
    /// </summary>
    public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
    /// <summary>
    /// 打开图层
    /// </summary>
    public List<int> OpenLayers { get; set; } = new List<int>();
    /// <summary>
    /// 标注对象
    /// </summary>
    public List<DimensionObject> DimensionObjects { get; set; } = new List<DimensionObject>();
    /// <summary>
    /// 指引线文本
    /// </summary>
    public List<LeaderNoteObject> LeaderNoteObjects { get; set; } = new List<LeaderNoteObject>();
    /// <summary>
    /// 最小外包数据
    /// </summary>
    public DetailedBox Detailed { get; set; }
    /// <summary>
    /// 建标点
    /// </summary>
    public CoordinateObject CoordinatePoint { get; set; }
  }
}
