/*
 * Grows an XY rectangle to cover each point given to Update. Area is width times height, so points
 * (1,2) and (4,6) give 3 × 4 = 12.
 */
using System;

namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 分组边界（XY平面内的包围范围）
    /// </summary>
    internal class GroupBounds
    {
        /// <summary>
        /// 分组索引
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 边界面积
        /// </summary>
        public double Area => (MaxX - MinX) * (MaxY - MinY);

        /// <summary>
        /// The inverted starting extremes make the first Update set all four bounds to that point.
        /// </summary>
        public double MinX { get; set; } = double.MaxValue;
        public double MaxX { get; set; } = double.MinValue;
        public double MinY { get; set; } = double.MaxValue;
        public double MaxY { get; set; } = double.MinValue;

        /// <summary>
        /// 使用坐标扩展边界
        /// </summary>
        public void Update(double x, double y)
        {
            MinX = Math.Min(MinX, x);
            MaxX = Math.Max(MaxX, x);
            MinY = Math.Min(MinY, y);
            MaxY = Math.Max(MaxY, y);
        }

        /// <summary>
        /// 使用点扩展边界
        /// </summary>
        public void Update(double[] point)
        {
            // Only X and Y are read; any Z entry is ignored.
            Update(point[0], point[1]);
        }
    }
}
