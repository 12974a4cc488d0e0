namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 尺寸标注类型
    /// </summary>
    public enum DimensionTypeEnum
    {
        /// <summary>
        /// 水平
        /// </summary>
        Horizontal,
        /// <summary>
        /// 垂直
        /// </summary>
        Vertical
    }
}
