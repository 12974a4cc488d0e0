using System.ComponentModel;

namespace GalnoZo.Server
{
    /// <summary>
    /// 服务端系统参数: each property is filled from the server's settings row whose ItemType
    /// equals the property's Description.
    /// </summary>
    public class ServerSystemConfig
    {
        /// <summary>
        /// 上传程序单时电极须有检测数据
        /// </summary>
        [Description("ElectrodePostIsCheckData")]
        public bool ElectrodePostIsCheckData { get; set; }

        /// <summary>
        /// 图纸文件路径
        /// </summary>
        [Description("DwgFilePath")]
        public string DwgFilePath { get; set; } = string.Empty;

        /// <summary>
        /// 零件检测文件夹
        /// </summary>
        [Description("PartQCFolder")]
        public string PartQCFolder { get; set; } = string.Empty;

        /// <summary>
        /// 默认回退距离
        /// </summary>
        [Description("DefaultRetreatDistance")]
        public double DefaultRetreatDistance { get; set; } = 0.5;

        /// <summary>
        /// EDM 自动取中间Z点
        /// </summary>
        [Description("IsEDMAutomaticMiddleZPoint")]
        public bool IsEDMAutomaticMiddleZPoint { get; set; } = true;

        /// <summary>
        /// 无夹具检测CMM方向 (WithoutFixtureCheckCmmDirectionEnum 的值)
        /// </summary>
        [Description("WithoutFixtureCheckCmmDirection")]
        public int WithoutFixtureCheckCmmDirection { get; set; }

        /// <summary>
        /// 电极翻转90度
        /// </summary>
        [Description("IsElectrodeTurnLiftNinety")]
        public bool IsElectrodeTurnLiftNinety { get; set; }

        /// <summary>
        /// 电极铣侧面CNC方向 (ElectordeMillingSideCncDirectionEnum 的值)
        /// </summary>
        [Description("ElectordeMillingSideCncDirection")]
        public int ElectordeMillingSideCncDirection { get; set; } = 1;

        /// <summary>
        /// 导出电极顺时针旋转 (ExportElectordeRotatesClockwiseEnum 的值)
        /// </summary>
        [Description("ExportElectordeRotatesClockwise")]
        public int ExportElectordeRotatesClockwise { get; set; }
    }
}
