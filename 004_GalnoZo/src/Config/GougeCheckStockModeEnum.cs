using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 过切检查余量设置模式
    /// </summary>
    public enum GougeCheckStockModeEnum
    {
        /// <summary>
        /// 自动设置
        /// </summary>
        [MultilingualAttribute("Auto", "自动", "Auto", "自動")]
        Auto = 0,

        /// <summary>
        /// 用户设置
        /// </summary>
        [MultilingualAttribute("User Defined", "手动设置余量", "User Defined", "手動で余裕量を設定する")]
        UserDefined = 1
    }
}
