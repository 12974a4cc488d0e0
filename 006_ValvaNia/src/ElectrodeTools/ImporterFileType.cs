namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 模型文件类型
    /// </summary>
    public enum ImporterFileType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,
        /// <summary>
        /// Parasolid
        /// </summary>
        Parasolid,
        /// <summary>
        /// STEP214
        /// </summary>
        STEP214,
        /// <summary>
        /// AbPrt图号库文件路径
        /// </summary>
        AbPrt
    }
}
