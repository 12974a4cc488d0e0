using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极基准台默认显示页签
    /// </summary>
    public enum ElectrodeBaseDefaultTabPageEnum
    {
        /// <summary>
        /// 备注
        /// </summary>
        [MultilingualAttribute("Remark", "备注", "Remark", "備考")]
        Remark = 0,

        /// <summary>
        /// 放电参数
        /// </summary>
        [MultilingualAttribute("EDM parameters", "放电参数", "EDM parameters", "放電パラメータ")]
        EDMParameter = 1,

        /// <summary>
        /// 夹具
        /// </summary>
        [MultilingualAttribute("Fixture simulation", "夹具模拟", "Fixture simulation", "治具シミュレーション")]
        FixtureSimulation = 2,

        /// <summary>
        /// 方向
        /// </summary>
        [MultilingualAttribute("Direction", "方向", "Direction", "方向")]
        Direction = 3,

        /// <summary>
        /// 其它
        /// </summary>
        [MultilingualAttribute("Other", "其它", "Other", "その他")]
        Other = 4,

        /// <summary>
        /// 设置
        /// </summary>
        [MultilingualAttribute("Setting", "设置", "Setting", "設定")]
        Setting = 5
    }
}
