using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极选择类型
    /// </summary>
    [MultilingualAttribute("Electrode select type", "电极选择类型", "Electrode select type", "電極選択タイプ")]
    public enum ElectrodeSelectTypeEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        [MultilingualAttributeAttribute("Default", "默认", "Default", "デフォルト")]
        Default = 0,

        /// <summary>
        /// 面体
        /// </summary>
        [MultilingualAttributeAttribute("Face", "面", "Face", "顔")]
        Face = 1,

        /// <summary>
        /// 实体
        /// </summary>
        [MultilingualAttributeAttribute("Solid body", "实体", "Solid body", "実体")]
        SolidBody = 2
    }
}
