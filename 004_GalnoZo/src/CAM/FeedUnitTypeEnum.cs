using DormeTia;
using System;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 进给单位类型
    /// </summary>
    [MultilingualAttribute("Feed Unit Type", "进给单位类型", "送り単位タイプ")]
    public enum FeedUnitTypeEnum
    {
        /// <summary>
        /// 空程
        /// </summary>
        [MultilingualAttribute("Rapid", "快速", "早送り")]
        Rapid = 0,

        /// <summary>
        /// 无
        /// </summary>
        [MultilingualAttribute("None", "无", "無")]
        None = 1,

        /// <summary>
        /// 毫米/分钟
        /// </summary>
        [MultilingualAttribute("Mmpm", "mmpm", "mmpm")]
        Mmpm = 2,

        /// <summary>
        /// 毫米/主轴旋转
        /// </summary>
        [MultilingualAttribute("Mmpr", "mmpr", "mmpr")]
        Mmpr = 3,

        /// <summary>
        /// 切削计划百分比
        /// </summary>
        [MultilingualAttribute("PercentCut", "%切削", "%切削")]
        PercentCut = 4
    }
}
