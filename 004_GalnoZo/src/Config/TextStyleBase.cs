using DormeTia;
using System;

namespace GalnoZo.Config 
{
    /// <summary>
    /// 文本样式类
    /// </summary>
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
        public string FontName { get;set;} = "chinesef_fs";
        /// <summary>
        /// 字体大小
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Font Size", "字体大小", "Font Size", "フォントサイズ")]
        [ShowOnColumn(true)]
        public double FontSize { get;set;} = 3.2;
        /// <summary>
        /// 通用的文本字符间距因子
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text char space factor", "文本间距因子", "General text char space factor", "テキスト間隔係数")]
        public  double GeneralTextCharSpaceFactor { get; set; } = 1.0;
        /// <summary>
        /// 通用的文本的高宽比
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text aspect ratio", "宽高比", "Text aspect ratio", "テキストのアスペクト比")]
        public  double GeneralTextAspectRatio { get; set; } = 0.5;
        /// <summary>
        /// 通用的文本行间距因子
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text line space factor", "行间距因子", "Text line space factor", "テキスト行のスペースファクター")]
        public double GeneralTextLineSpaceFactor { get; set; } = 0.75;
        /// <summary>
        /// 线宽
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Specifies the line width.", "指定线宽", "Specifies the line width.", "線幅の指定")]
        [RadioFromEnum()]
        public AnnotationsLineWidth LineWidth { get; set; } = AnnotationsLineWidth.Thin;
        /// <summary>
        /// 文本颜色
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Text color", "文字颜色", "Text color", "テキストの色")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]

        public int TextColorId { get; set; } = 0;
    }
}
