namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 操作选择
    /// </summary>
    public class OperationSelection
    {
        /// <summary>
        /// 是否导出零件
        /// </summary>
        public bool Part { get; set; }
        /// <summary>
        /// 是否导出图纸
        /// </summary>
        public bool PDF { get; set; } = false;
        /// <summary>
        /// 是否覆盖旧的零件文件
        /// </summary>
        public bool OverwriteOldFile { get; set; } = false;
    }
}
