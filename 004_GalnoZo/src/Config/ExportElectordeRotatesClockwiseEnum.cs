using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// NX导出电极顺时针旋转角度
    /// </summary>
    [MultilingualAttribute("NX exports the electrode rotated clockwise (0=0，1=90，2=180，3=270, Server system configuration)", "NX导出电极顺时针旋转角度（0=0，1=90，2=180，3=270,服务端系统配置)", "NXで電極をエクスポートする時の時計回りの回転角度(0=0、1=90、2=180、3=270、サーバーシステム設定)")]
    public enum ExportElectordeRotatesClockwiseEnum
    {
        /// <summary>
        /// 程序零点X正方向(0度)
        /// </summary>
        [MultilingualAttribute("0", "0", "0")]
        Front = 0,
        /// <summary>
        /// 程序零点Y正方向(顺时针90度)
        /// </summary>
        [MultilingualAttribute("90", "90", "90")]
        Left = 1,
        /// <summary>
        /// 程序零点X负方向(顺时针180)
        /// </summary>
        [MultilingualAttribute("180", "180", "180")]
        Back = 2,
        /// <summary>
        /// 程序零点Y负方向(顺时针270)
        /// </summary>
        [MultilingualAttribute("270", "270", "270")]
        Right = 3
    }
}
