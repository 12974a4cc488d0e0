using DormeTia;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 方案类型
    /// </summary>
    public enum ScenarioTypeEnum
    {
        /// <summary>
        /// 石墨电极
        /// </summary>
        [MultilingualAttribute("Graphite Electrode", "石墨电极", "黒鉛電極")]
        GraphiteElectrode = 0,
        /// <summary>
        /// 铜电极
        /// </summary>
        [MultilingualAttribute("Copper Electrode", "铜电极", "銅電極")]
        CopperElectrode = 1,
        /// <summary>
        /// 模具零件
        /// </summary>
        [MultilingualAttribute("Mold Part", "模具零件", "金型部品")]
        MoldPart = 2,
    }
}
