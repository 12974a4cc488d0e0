using DormeTia;
using System;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 步距类型
    /// </summary>
    [MultilingualAttribute("Stepover Type", "步距类型", "ステップタイプ")]
    public enum StepoverTypeEnum
    {
        /// <summary>
        /// 恒定
        /// </summary>
        [MultilingualAttribute("Constant", "恒定", "恒常")]
        Constant = 0,

        /// <summary>
        /// 刀具直径%
        /// </summary>
        [MultilingualAttribute("Tool Flat%", "刀具直径%", "刃物の直径%")]
        ToolFlat = 1
    }
}
