using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 图纸样式
    /// </summary>
    public enum DrawingStyleEnum
    {
        /// <summary>
        /// 默认样式
        /// </summary>
        [MultilingualAttribute("Default NX dimension text style", "默认NX标注样式", "Default NX dimension text style", "デフォルトのNXラベルスタイル")]
        Default = 0,
        /// <summary>
        /// 自定义样式
        /// </summary>
        [MultilingualAttribute("Custom dimension text style", "自定义标注样式", "Custom dimension text style", "カスタムラベルスタイル")]
        Custom = 1
    }
}
