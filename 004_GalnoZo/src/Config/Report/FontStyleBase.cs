using System;
using DormeTia;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 报表文字样式: the font and alignment shared by report labels and table columns. Items of
    /// this kind may share a name (a field and its QR code both name the same property).
    /// </summary>
    [Serializable]
    public class FontStyleBase
    {
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Font name", "字体", "Font name", "フォント")]
        public string FontName { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Font size", "字号", "Font size", "フォントサイズ")]
        public float FontSize { get; set; } = 9f;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Bold", "粗体", "Bold", "太字")]
        public bool Bold { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Alignment", "对齐", "Alignment", "配置")]
        public StringAlignment Alignment { get; set; }
    }
}
