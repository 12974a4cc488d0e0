using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 构图写入循迹的破折号状态
    /// </summary>
    public enum DashedShowTypeEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        [MultilingualAttribute("None", "默认", "None", "デフォルト")]
        none = 1,

        /// <summary>
        /// 显示
        /// </summary>
        [MultilingualAttribute("Dashed", "显示破折号", "Dashed", "見せる")]
        Dashed = 2,

        /// <summary>
        /// 不显示
        /// </summary>
        [MultilingualAttribute("Invisible", "隐藏", "Invisible", "見えない")]
        Invisible = 4
    }
}
