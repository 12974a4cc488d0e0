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
        [MultilingualAttribute("Default", "默认", "Default", "デフォルト")]
        Default = 0,

        /// <summary>
        /// 面体
        /// </summary>
        [MultilingualAttribute("Face", "面", "Face", "顔")]
        Face = 1,

        /// <summary>
        /// 实体
        /// </summary>
        [MultilingualAttribute("Solid body", "实体", "Solid body", "実体")]
        SolidBody = 2
    }
}
