/*
 * Describes how one drawing view is set up: its orientation, type and scale, what to hide or show
 * in it, and the dimensions, leader notes and markers to place on it.
 */
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 表示视图的视图基本数据。
    /// </summary>
    public class ViewData
    {
        public ViewData()
        {
            // New views start at half scale with empty lists, while ViewMatrix, ViewCenterPoint,
            // Detailed and CoordinatePoint stay null until set.
            this.Scale = 0.5;
            this.EraseObjects = new List<DisplayableObject>();
            this.OpenLayers = new List<int>();
            this.DimensionObjects = new List<DimensionObject>();
            this.LeaderNoteObjects = new List<LeaderNoteObject>();
        }

        public Matrix3x3 ViewMatrix { get; set; }

        public ViewTypeEnum ViewType { get; set; }

        public string ViewName { get; set; }

        /// <summary>
        /// 相对于绘图视图的缩放比例。绘图视图大小/模板视图大小 = 正视图大小。
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 正视图下，视图的中心点坐标
        /// </summary>
        public double[] ViewCenterPoint { get; set; }

        public List<DisplayableObject> EraseObjects { get; set; }

        public List<int> OpenLayers { get; set; }

        public DetailedBox Detailed { get; set; }

        public CoordinateObject CoordinatePoint { get; set; }

        public List<DimensionObject> DimensionObjects { get; set; }

        public List<LeaderNoteObject> LeaderNoteObjects { get; set; }


    }
}
