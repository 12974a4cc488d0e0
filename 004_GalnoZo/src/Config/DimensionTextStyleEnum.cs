using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 标注文本样式
    /// </summary>
    public enum DimensionTextStyleEnum
    {
        /// <summary>
        /// 标注样式
        /// </summary>
        [MultilingualAttribute("Dimension style", "标注尺寸样式", "Dimension style", "寸法スタイル")]
        DimensionStyle = 0,

        /// <summary>
        /// 文本样式
        /// </summary>
        [MultilingualAttribute("Regular text style", "常规文本样式", "Regular text style", "一般的なテキストスタイル")]
        TextStyle = 1
    }
}
