namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// 组件类型
    /// </summary>
    public enum MtComponentTypeEnum
    {
        /// <summary>
        /// 电极组件
        /// </summary>
        ElectrodeComponent,
        /// <summary>
        /// 零件组件
        /// </summary>
        PartComponent,
        /// <summary>
        /// 产品
        /// </summary>
        Product,
        /// <summary>
        /// 电极
        /// </summary>
        Electrode,
        /// <summary>
        /// 未加载
        /// </summary>
        NotLoaded
    }
}
