namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 剪切基准类型
    /// </summary>
    public enum CutDatumType
    {
        /// <summary>
        /// 无剪切基准面
        /// </summary>
        None,
        /// <summary>
        /// 前面剪切基准面
        /// </summary>
        Front,
        /// <summary>
        /// 后面剪切基准面
        /// </summary>
        Back
    }
}
