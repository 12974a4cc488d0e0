/*
 * How values are totalled: not at all, by count, by sum or by average. The enum carries a
 * ConfigTypeAttribute caption rather than a MultilingualAttribute.
 */
using DormeTia;
using System;

namespace GalnoZo.Config.Report
{
    [ConfigTypeAttribute("Total Type", "合计方式", "Total Type", "合計方式")]
    public enum TotalTypeEnum
    {
        [MultilingualAttribute("None", "无", "None", "無")]
        None,

        [MultilingualAttribute("Count", "计数", "Count", "カウント")]
        Count,

        [MultilingualAttribute("Sum", "合计", "Sum", "合計")]
        Sum,

        [MultilingualAttribute("Average", "平均", "Average", "平均（へいきん）")]
        Average,
    }
}
