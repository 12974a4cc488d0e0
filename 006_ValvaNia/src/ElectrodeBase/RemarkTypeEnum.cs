namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 备注类型
    /// </summary>
    public enum RemarkTypeEnum
    {
        /// <summary>
        ///  备注NC
        /// </summary>
        NC,
        /// <summary>
        /// 备注加工
        /// </summary>
        EDM,
        /// <summary>
        /// 备注工艺
        /// </summary>
        Craft,
        /// <summary>
        /// 备注零件名称
        /// </summary>
        PartName,
        /// <summary>
        /// 备注
        /// </summary>
        Remark,
        /// <summary>
        /// 偏置坐标中心方式
        /// </summary>
        CenteringMethod,
    }
}
