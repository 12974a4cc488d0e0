using DormeTia;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 切削参数类型
    /// </summary>
    public enum CuttingParameterTypeEnum
    {
        /// <summary>
        /// 自定义-Null
        /// </summary>
        [MultilingualAttribute("Custom", "自定义", "カスタム")]
        Null = 0,

        /// <summary>
        /// 粗加工-Rough
        /// </summary>
        [MultilingualAttribute("Rough Cut", "粗加工", "粗加工")]
        RoughCut = 1,
        /// <summary>
        /// 轮廓半精加工-Semi Finish Contour
        /// </summary>
        [MultilingualAttribute("Semi Finish Contour", "轮廓半精加工", "輪郭半仕上げ")]
        SemiFinishContour = 2,
        /// <summary>
        /// 平面半精加工-Semi Finish Planar
        /// </summary>
        [MultilingualAttribute("Semi Finish Planar", "平面半精加工", "平面半仕上げ")]
        SemiFinishPlanar = 3,
        /// <summary>
        /// 轮廓精加工-Finish Contour
        /// </summary>
        [MultilingualAttribute("Finish Contour", "轮廓精加工", "輪郭仕上げ")]
        FinishContour = 4,
        /// <summary>
        /// 平面精加工-Finish Planar
        /// </summary>
        [MultilingualAttribute("Finish Planar", "平面精加工", "平面仕上げ")]
        FinishPlanar = 5
    }
}
