namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 放置方向，默认为升序
    /// </summary>
    public enum SortingDirectionEnum
    {
        /// <summary>
        /// 升序
        /// </summary>
        ASC,
        /// <summary>
        /// 降序
        /// </summary>
        DESC
    }
}
