using System;
using System.Drawing;
using DormeTia;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 报表标签: a title, text, field value, QR code or page number placed at Bounds on the report.
    /// </summary>
    [Serializable]
    [Multilingual("Report label", "报表标签", "Report label", "レポートラベル")]
    public class ReportLabel : FontStyleBase, iClone
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// 字段名称 (the bill's property shown by a Field or QRCode label)
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "名前")]
        [ShowOnColumn(true)]
        public string Name { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label type", "标签类型", "Label type", "ラベルの種類")]
        [ShowOnColumn(true)]
        public LabelTypeEnum LabelType { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Display text", "显示的文本", "Display text", "表示テキスト")]
        [ShowOnColumn(true)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 位置和大小
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Bounds", "位置和大小", "Bounds", "位置とサイズ")]
        public Rectangle Bounds { get; set; }





        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Format string", "格式", "Format string", "書式")]
        public string FormatString { get; set; }

        /// <summary>
        /// Excel 导出位置: "column,row,..." as the Excel export reads it.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Excel position", "Excel位置", "Excel position", "Excel位置")]
        public string ExcelConfigString { get; set; }

        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
