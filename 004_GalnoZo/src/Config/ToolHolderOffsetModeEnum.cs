/*
 * Holder offset handling during calculation: restore the original offset, keep the current one, or
 * set it from the shortest effective tool length.
 */
using DormeTia;

namespace GalnoZo.Config
{
    public enum ToolHolderOffsetModeEnum
    {
        [MultilingualAttribute("Auto", "恢复计算前的夹持器偏置", "Auto", "自動")]
        RestoreOriginal,

        [MultilingualAttribute("Auto", "计算和应用期间保持当前夹持器偏置不变", "Auto", "自動")]
        KeepCurrent,

        [MultilingualAttribute("Auto", "刀具足够长时按最短有效刀长调整夹持器偏置", "Auto", "自動")]
        BasedOnMinimumToolLength,
    }
}
