namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 标注方向
    /// </summary>
    public enum DimensionDirection
    {
        /// <summary>
        /// 上侧
        /// </summary>
        top,
        /// <summary>
        /// 下侧
        /// </summary>
        bottom,
        /// <summary>
        /// 左侧
        /// </summary>
        left,
        /// <summary>
        /// 右侧
        /// </summary>
        right
    }
}
