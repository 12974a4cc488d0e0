using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 料架类型
    /// </summary>
    [MultilingualAttribute("Cabinet Type", "料架类型", "Cabinet Type", "ラックタイプ")]
    public enum CabinetTypeEnum
    {
        /// <summary>
        /// 方形
        /// </summary>
        [MultilingualAttribute("Square", "方形", "Square", "正方形")]
        Square = 0,

        /// <summary>
        /// 圆形
        /// </summary>
        [MultilingualAttribute("Rotundity", "圆形", "Rotundity", "円形")]
        Rotundity = 1
    }
}
