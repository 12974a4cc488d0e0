using DormeTia;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 变化类型
    /// </summary>
    public enum ChangeCategoryEnum
    {
        /// <summary>
        /// 旋转
        /// </summary>
        [Multilingual("Rotation", "旋转", "回転")]
        Rotation,
        /// <summary>
        /// 平移
        /// </summary>
        [Multilingual("Translation", "平移", "平行移動")]
        Translation
    }
}
