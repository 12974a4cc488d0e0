using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Mes任务单类型
    /// </summary>
    public enum MESTaskTypeEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        [MultilingualAttribute("None", "无", "なし")]
        None = 0,
        /// <summary>
        /// 模具任务单
        /// </summary>
        [MultilingualAttribute("Tooling task", "模具任务单", "ツールイングタスク")]
        ToolingTask = 1,
        /// <summary>
        /// 零件生产任务单
        /// </summary>
        [MultilingualAttribute("Part production task", "零件生产任务单", "部品生産タスク")]
        ProductionTask = 2,
    }
}
