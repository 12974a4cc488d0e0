namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 放置标注的位置
    /// </summary>
    public enum DimensionPositionEnum
    {
        /// <summary>
        /// 上侧
        /// </summary>
        Top,
        /// <summary>
        /// 下侧
        /// </summary>
        Bottom,
        /// <summary>
        /// 左侧
        /// </summary>
        Left,
        /// <summary>
        /// 右侧
        /// </summary>
        Right
    }
}
