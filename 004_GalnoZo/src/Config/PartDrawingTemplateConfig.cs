/*
 * Holds one part drawing template setting as a serializable object: its identity and template
 * file, the sheet size, and the layout margins and view spacing. Attributes tag each property with
 * a category and labels in four languages. The defaults describe an A4 portrait sheet, 210 wide by
 * 297 high. Clone hands the instance to PubClass.Clone typed as this class and returns the result
 * as object for the iClone contract.
 */
using System;
using DormeTia;
using NXOpen;
using NXOpen.UF;

namespace GalnoZo.Config
{
    /// <summary>
    /// 零件制图模板配置模型
    /// </summary>
    [Serializable]
    [Multilingual("Part Drawing Template", "零件制图模板", "Part Drawing Template", "部品図面テンプレート")]
    public class PartDrawingTemplateConfig : iClone
    {
        /// <summary>
        /// ID has no initializer, so a new instance starts at 0. Like Name, it carries
        /// ShowOnColumn(false).
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        public object Clone() => PubClass.Clone<PartDrawingTemplateConfig>(this);
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "名前")]
        [ShowOnColumn(false)]
        public string Name { get; set; } = "A4";
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Template Path", "模板路径", "Template Path", "テンプレートパス")]
        [FilePath]
        public string TemplatePath { get; set; } = "\\application\\A4_glb_part.prt";
        /// <summary>
        /// Width and height both carry IntegerDoubleRange with 1 and 2000 as its first two
        /// arguments. The margin and spacing properties below carry no such attribute.
        /// </summary>
        [ConfigType("Sheet", "图纸", "Sheet", "図面")]
        [Multilingual("Sheet Width", "图纸宽度", "Sheet Width", "図面幅")]
        [IntegerDoubleRange(1, 2000, 2, false, 1)]
        public double SheetWidth { get; set; } = 210;
        [ConfigType("Sheet", "图纸", "Sheet", "図面")]
        [Multilingual("Sheet Height", "图纸高度", "Sheet Height", "図面高さ")]
        [IntegerDoubleRange(1, 2000, 2, false, 1)]
        public double SheetHeight { get; set; } = 297;
        [ConfigType("Layout", "布局", "Layout", "レイアウト")]
        [Multilingual("Top Margin", "上边距", "Top Margin", "上余白")]
        public double MarginTop { get; set; } = 25;
        [ConfigType("Layout", "布局", "Layout", "レイアウト")]
        [Multilingual("Bottom Margin", "下边距", "Bottom Margin", "下余白")]
        public double MarginBottom { get; set; } = 60;
        [ConfigType("Layout", "布局", "Layout", "レイアウト")]
        [Multilingual("Left Margin", "左边距", "Left Margin", "左余白")]
        public double MarginLeft { get; set; } = 30;
        [ConfigType("Layout", "布局", "Layout", "レイアウト")]
        [Multilingual("Right Margin", "右边距", "Right Margin", "右余白")]
        public double MarginRight { get; set; } = 50;
        [ConfigType("Layout", "布局", "Layout", "レイアウト")]
        [Multilingual("View Spacing", "视图间距", "View Spacing", "ビュー間隔")]
        public double ViewSpacing { get; set; } = 18;
    }
}
