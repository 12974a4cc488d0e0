/*
 * Defines the two rack shapes, Square as 0 and Rotundity as 1, each with four display texts.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 料架类型
    /// </summary>
    [Multilingual("Cabinet Type", "料架类型", "Cabinet Type", "ラックタイプ")]
    public enum CabinetTypeEnum
    {
        [Multilingual("Square", "方形", "Square", "正方形")]

        Square = 0,
        [Multilingual("Rotundity", "圆形", "Rotundity", "円形")]
        Rotundity = 1,
    }
}
