using System;
using DormeTia;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 合计方式
    /// </summary>
    [ConfigTypeAttribute("Total Type", "合计方式", "Total Type", "合計方式")]
    public enum TotalTypeEnum
    {
        /// <summary>
        /// 无
        /// </summary>
        [MultilingualAttribute("None", "无", "None", "無")]
        None = 0,
        /// <summary>
        /// 计数
        /// </summary>
        [MultilingualAttribute("Count", "计数", "Count", "カウント")]
        Count = 1,
        /// <summary>
        /// 合计
        /// </summary>
        [MultilingualAttribute("Sum", "合计", "Sum", "合計")]
        Sum = 2,
        /// <summary>
        /// 平均
        /// </summary>
        [MultilingualAttribute("Average", "平均", "Average", "平均（へいきん）")]
        Average = 3
    }
}
