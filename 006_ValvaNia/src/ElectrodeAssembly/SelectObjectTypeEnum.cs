namespace ValvaNia.ElectrodeAssembly
{
    /// <summary>
    /// 选择的对象类型
    /// </summary>
    public enum SelectObjectTypeEnum
    {
        /// <summary>
        /// 部件
        /// </summary>
        Component,
        /// <summary>
        /// 实体
        /// </summary>
        Body
    }
}
