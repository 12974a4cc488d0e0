using DormeTia;
using System.Runtime.Serialization;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工方法
    /// </summary>
    public enum MachiningMethodType
    {
        /// <summary>
        /// 粗加工
        /// </summary>
        [MultilingualAttribute("Rough", "粗加工", "粗加工")]
        [EnumMember]
        Rough = 0,

        /// <summary>
        /// 半精加工轮廓
        /// </summary>
        [MultilingualAttribute("Semi Finish Contour", "半精加工轮廓", "半仕上げ輪郭")]
        [EnumMember]
        SemiFinishContour = 1,
        /// <summary>
        /// 半精加工平面
        /// </summary>
        [MultilingualAttribute("Semi Finish Planar", "半精加工平面", "半仕上げ平面")]
        [EnumMember]
        SemiFinishPlanar = 2,
        /// <summary>
        /// 精加工轮廓
        /// </summary>
        [MultilingualAttribute("Finish Contour", "精加工轮廓", "仕上げ輪郭")]
        [EnumMember]
        FinishContour = 3,
        /// <summary>
        /// 精加工平面
        /// </summary>
        [MultilingualAttribute("Finish Planar", "精加工平面", "仕上げ平面")]
        [EnumMember]
        FinishPlanar = 4
    }
}
