using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using System.Collections.Generic;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// 用于视图计算出来的数据进行缓存传递
    /// </summary>
    public class PartViewData
    {
        /// <summary>
        /// 视图矩阵（三个方向的向量）
        /// </summary>
        public Matrix3x3 ViewMatrix { get; set; }
        /// <summary>
        /// 视图中工件的中心点坐标
        /// </summary>
        public Point3d ModelCenterPoint { get; set; }
        /// <summary>
        /// 视图的类型
        /// </summary>
        public ViewTypeEnum ViewType { get; set; }
        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { get; set; }
        /// <summary>
        /// 视图的缩放比例（与工件对应）
        /// </summary>
        public double Scale { get; set; } = 0.5;
        /// <summary>
        /// 视图的中心点(图纸坐标系中的位置)
        /// </summary>
        public double[] ViewCenterPoint { get; set; }

        /// <summary>
        /// 视图中的模型外轮廓尺寸
        /// </summary>
        public DetailedBox Detailed { get; set; }
        /// <summary>
        /// 这次视图中要隐藏的对象
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
        /// <summary>
        /// 这次视图要开启的层
        /// </summary>
        public List<int> OpenLayers { get; set; } = new List<int>();
        /// <summary>
        /// 这次视图要添加的尺寸
        /// </summary>
        public List<DimensionObject> DimensionObjects { get; set; } = new List<DimensionObject>();
        /// <summary>
        /// 这次视图要添加的指引注释
        /// </summary>
        public List<LeaderNoteObject> LeaderNoteObjects { get; set; } = new List<LeaderNoteObject>();
        /// <summary>
        /// 坐标系
        /// </summary>
        public CoordinateObject CoordinatePoint { get; set; }
    }
}
