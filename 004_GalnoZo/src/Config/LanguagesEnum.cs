using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 语言
    /// </summary>
    [MultilingualAttribute("Languages", "语言", "Languages", "言語")]
    public enum LanguagesEnum
    {
        /// <summary>
        /// 默认语言
        /// </summary>
        [MultilingualAttribute("Default", "默认", "Default", "デフォルト")]
        Default = 0,

        /// <summary>
        /// 中文
        /// </summary>
        [MultilingualAttribute("Chinese", "简体中文", "Chinese", "中国語")]
        SimplifiedChinese = 1,

        /// <summary>
        /// 英文
        /// </summary>
        [MultilingualAttribute("English", "英文", "English", "英語")]
        English = 2,

        /// <summary>
        /// 日文
        /// </summary>
        [MultilingualAttribute("Japanese", "日语", "Japanese", "日本語")]
        Japanese = 3
    }
}
