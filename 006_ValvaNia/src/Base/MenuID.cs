namespace ValvaNia.Base
{
    /// <summary>
    /// 页面右键菜单ID
    /// </summary>
    public enum MenuID
    {
        /// <summary>
        /// 列表显示设置
        /// </summary>
        ColumnSetting = 0,
        /// <summary>
        /// 重命名
        /// </summary>
        Rename = 1,
        /// <summary>
        /// 手动选择
        /// </summary>
        SelectTool = 2,
        /// <summary>
        /// 正常弹出
        /// </summary>
        Generate = 3
    }
}
