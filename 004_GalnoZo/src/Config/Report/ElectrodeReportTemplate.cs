using System;
using System.Collections.Generic;
using DormeTia;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 电极清单报表模板: paper, margins, header and footer heights, the labels and the table columns
    /// of the printed electrode bill.
    /// </summary>
    [Serializable]
    [Multilingual("Electrode report template", "电极清单模板", "Electrode report template", "電極リストテンプレート")]
    public class ElectrodeReportTemplate : iClone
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
        [Multilingual("Paper size", "纸张大小", "Paper size", "用紙サイズ")]
        public PageSizeEnum PaperSize { get; set; } = PageSizeEnum.A4;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Paper orientation", "纸张方向", "Paper orientation", "用紙の向き")]
        public PaperOrientationEnum PaperOrientation { get; set; } = PaperOrientationEnum.Portrait;

        /// <summary>
        /// All four margins start at 40, so the usable width is the paper width minus 80, and the
        /// usable height is the paper height minus 80.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Left margin", "左边距", "Left margin", "左余白")]
        public int LeftMargin { get; set; } = 40;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Right margin", "右边距", "Right margin", "右余白")]
        public int RightMargin { get; set; } = 40;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Top margin", "上边距", "Top margin", "上余白")]
        public int TopMargin { get; set; } = 40;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Bottom margin", "下边距", "Bottom margin", "下余白")]
        public int BottomMargin { get; set; } = 40;

        /// <summary>
        /// 页眉高度 (the table starts below it)
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Header height", "页眉高度", "Header height", "ヘッダーの高さ")]
        public int Header { get; set; }

        /// <summary>
        /// 页脚高度
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Footer height", "页脚高度", "Footer height", "フッターの高さ")]
        public int Footer { get; set; }

        /// <summary>
        /// Header and Footer default to zero, so a new template reserves no height above or below
        /// the table; each row defaults to 25.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Table row height", "表格行高", "Table row height", "行の高さ")]
        public int ProgramTableRowHeight { get; set; } = 25;

        /// <summary>
        /// 常用备注, separated by ';'
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Common remarks", "常用备注", "Common remarks", "よく使う備考")]
        public string CommonRemarks { get; set; } = string.Empty;

        /// <summary>
        /// CommonRemarks, ReportLabels and TableColumns start empty rather than null, so callers
        /// can split or add to them without a null check.
        /// </summary>
        [ConfigType("Labels", "标签", "Labels", "ラベル")]
        [Multilingual("Report labels", "报表标签", "Report labels", "レポートラベル")]
        public List<ReportLabel> ReportLabels { get; set; } = new List<ReportLabel>();

        [ConfigType("Table", "表格", "Table", "テーブル")]
        [Multilingual("Table columns", "表格列", "Table columns", "テーブル列")]
        public List<TableColumn> TableColumns { get; set; } = new List<TableColumn>();

        /// <summary>
        /// 新模板的名称为 "Template"
        /// </summary>
        public ElectrodeReportTemplate()
        {
            // Property initializers run before this body, so the template already has A4 portrait,
            // 40 margins and empty lists here; ID stays zero.
            Name = "Template";
        }

        /// <summary>
        /// Clone returns object, so callers cast it back to ElectrodeReportTemplate; the copying is
        /// done by PubClass.Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
