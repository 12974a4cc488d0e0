using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 标注线宽
    /// </summary>
    public enum AnnotationsLineWidth
    {
        /// <summary>
        /// 普通
        /// </summary>
        [MultilingualAttribute("Normal", "正常", "Normal", "正常です")]
        Normal = 1,
        /// <summary>
        /// 粗线
        /// </summary>
        [MultilingualAttribute("Thick", "粗线", "Thick", "太い線")]
        Thick = 2,
        /// <summary>
        /// 细线
        /// </summary>
        [MultilingualAttribute("Thin", "细线", "Thin", "細い線")]
        Thin = 3,
        /// <summary>
        /// 默认
        /// </summary>
        [MultilingualAttribute("Width One", "默认", "Width One", "デフォルト")]
        One = 6
    }
}
