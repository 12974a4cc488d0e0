/*
 * Holds where one label goes in a spreadsheet and whether it is shown.
 */
using System.Xml.Serialization;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 表格标签配置类
    /// 统一管理标签对应的单元格位置，及是否显示
    /// </summary>
    public class ExcelLabelConfig
    {
        public string ColumnLetter { get; set; }
        public int ColumnIndex { get; set; }
        public uint Row { get; set; }
        /// <summary>
        /// Built from ColumnLetter and Row, e.g. "B" and 3 give "B3".
        /// </summary>
        public string CellReference { get => string.Format("{0}{1}",this.ColumnLetter, this.Row); }
        public bool IsVisible { get; set; } = true;
        public int ColSpan { get; set; } = 1;
    }
}
