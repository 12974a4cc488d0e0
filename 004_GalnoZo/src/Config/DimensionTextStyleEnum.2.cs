/*
 * Selects whether dimension text uses the dimension style or a regular text style; DimensionStyle
 * is 0 and TextStyle is 1.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 尺寸标注文本样式选择
    /// </summary>
    public enum DimensionTextStyleEnum
    {
        [Multilingual("Dimension style", "标注尺寸样式", "Dimension style", "寸法スタイル")]
        DimensionStyle,

        [Multilingual("Regular text style", "常规文本样式", "Regular text style", "一般的なテキストスタイル")]
        TextStyle
    }
}
