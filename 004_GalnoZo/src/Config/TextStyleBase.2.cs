/*
 * Serializable text style settings: font name and size, spacing, aspect and line factors, line
 * width and a color ID from 0 to 216. DimensionTextStyleBase, LineArrowStyleClass and ViewLable
 * inherit them. The constructor sets the defaults every derived style starts from. FontName is
 * picked by Name from the "Fonts" list of FontData entries.
 */
using DormeTia;
using QRCoder;
using System;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Text style", "文本样式", "Text style", "テキストスタイル")]
    public class TextStyleBase
    {
        /// <summary>
        /// 字体名称
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Font Name", "字体名称", "Font Name", "フォント名")]
        [SingleFromList("Name", "Name", typeof(FontData), "Fonts")]
        public string FontName { get; set; }

        /// <summary>
        /// 字体大小
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Font Size", "字体大小", "Font Size", "フォントサイズ")]
        [ShowOnColumn(true)]
        public double FontSize { get; set; }

        /// <summary>
        /// 文本间距因子
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text char space factor", "文本间距因子", "General text char space factor", "テキスト間隔係数")]
        public double GeneralTextCharSpaceFactor { get; set; }

        /// <summary>
        /// 文本宽高比
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text aspect ratio", "宽高比", "Text aspect ratio", "テキストのアスペクト比")]

        public double GeneralTextAspectRatio { get; set; }

        /// <summary>
        /// 文本行间距因子
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text line space factor", "行间距因子", "Text line space factor", "テキスト行のスペースファクター")]
        public double GeneralTextLineSpaceFactor { get; set; }

        /// <summary>
        /// 指定线宽
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Specifies the line width.", "指定线宽", "Specifies the line width.", "線幅の指定")]
        [RadioFromEnum]
        public AnnotationsLineWidth LineWidth { get; set; }

        /// <summary>
        /// 文本颜色
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text color", "文字颜色", "Text color", "テキストの色")]
        [IntegerDoubleRange(0, 216)]
        [MtNXColorID]
        public int TextColorId { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public TextStyleBase()
        {
            // This default must match a Name in the Fonts list to show as selected.
            FontName = "chinesef_fs";
            // The default font size is 3.2.
            FontSize = 3.2d;
            GeneralTextCharSpaceFactor = 1;
            GeneralTextAspectRatio = 0.5;
            GeneralTextLineSpaceFactor = 0.75;
            // LineWidth is edited as a radio group and defaults to Thin.
            LineWidth = AnnotationsLineWidth.Thin;
            // The default color ID 0 sits at the bottom of the allowed 0–216 range.
            TextColorId = 0;
        }
    }
}
