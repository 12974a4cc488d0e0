namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// Excel标签配置实体类
    /// </summary>
    public class ExcelLabelConfig
    {
        /// <summary>
        /// 列字母（如："W","A","X"）
        /// </summary>
        public string ColumnLetter { get; set; }

        /// <summary>
        /// 列索引（从0开始，如W=22）
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// 行号（从1开始，4或5）
        /// </summary>
        public uint Row { get; set; }

        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// 合并单元格数量
        /// </summary>
        public int ColSpan { get; set; } = 1;

        /// <summary>
        /// 完整单元格引用（如："L4","W15"）
        /// </summary>
        public string CellReference => $"{ColumnLetter}{Row}";
    }
}
