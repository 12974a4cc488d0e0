/*
 * Describes one column of a printed report table and orders columns by number. Each column shows a
 * bill row's property by Name, or several properties combined through Expression, and is drawn
 * with the font and alignment it inherits. During printing the column collects the values it shows
 * in Values, from which its TotalType total is worked out. Sorting with TableColumnComparable puts
 * the columns in ID order.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DormeTia;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 报表表格列: the bill row's property Name (or an Expression over several), its width, format
    /// and the total printed under it.
    /// </summary>
    [Serializable]
    [Multilingual("Table column", "表格列", "Table column", "テーブル列")]
    public class TableColumn : FontStyleBase, iClone
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "名前")]
        [ShowOnColumn(true)]
        public string Name { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Display text", "显示的文本", "Display text", "表示テキスト")]
        [ShowOnColumn(true)]
        public string DisplayText { get; set; }

        /// <summary>
        /// A column that is new, or loaded from XML without a Width element, keeps 100.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Width", "宽度", "Width", "幅")]
        [ShowOnColumn(true)]
        public int Width { get; set; } = 100;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Format string", "格式", "Format string", "書式")]
        public string FormatString { get; set; }

        /// <summary>
        /// 表达式: property names in braces, e.g. "{Rough_Count}+{Fine_Count}"
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Expression", "表达式", "Expression", "式")]
        public string Expression { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Total type", "合计方式", "Total type", "集計方法")]
        public TotalTypeEnum TotalType { get; set; }





        /// <summary>
        /// 打印时收集的值 (for the total); not saved.
        /// </summary>
        [XmlIgnore]
        public List<object> Values { get; } = new List<object>();

        /// <summary>
        /// The XML round trip leaves out the XmlIgnore Values, so a copy starts with an empty list
        /// but keeps every saved setting.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// 按编号排列表格列
    /// </summary>
    public class TableColumnComparable : IComparer<TableColumn>
    {
        /// <summary>
        /// Ascending by ID, so IDs 3, 1, 2 sort to 1, 2, 3. Equal IDs return 0, and because
        /// List.Sort is not stable they may end up in either order.
        /// </summary>
        public int Compare(TableColumn x, TableColumn y)
        {
            return x.ID.CompareTo(y.ID);
        }
    }
}
