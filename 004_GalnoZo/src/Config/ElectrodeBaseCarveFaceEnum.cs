using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极基准台刻字面
    /// </summary>
    [MultilingualAttribute("Electrode base Carve surface", "电极基准台刻字面", "Electrode base Carve surface", "電極基準台の刻印面")]
    public enum ElectrodeBaseCarveFaceEnum
    {
        /// <summary>
        /// 背面
        /// </summary>
        [MultilingualAttribute("Back Face", "背面", "Back Face", "裏面")]
        BackFace = 0,
        /// <summary>
        /// 侧面
        /// </summary>
        [MultilingualAttribute("Side Face", "侧面", "Side Face", "側面")]
        SideFace = 1
    }
}
