using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极管理类型
    /// </summary>
    public enum ElectrodeManagementTypeEnum
    {
        /// <summary>
        /// 图层
        /// </summary>
        [MultilingualAttribute("Layer", "图层", "Layer", "レイヤー")]
        Layer = 0,

        /// <summary>
        /// 装配
        /// </summary>
        [MultilingualAttribute("Assemble", "装配", "Assemble", "組み立て")]
        Assemble = 1
    }
}
