namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 排序类型
    /// </summary>
    public enum SortingTypeEnum
    {
        /// <summary>
        /// X排序
        /// </summary>
        X,
        /// <summary>
        /// Y排序
        /// </summary>
        Y
    }
}
