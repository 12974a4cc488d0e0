using DormeTia;
using System.Runtime.Serialization;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 刀具类型模型
    /// </summary>
    [DataContract]
    public enum ToolTypeEnum
    {
        /// <summary>
        /// 平底刀
        /// </summary>
        [MultilingualAttribute("MILL", "平底刀", "エンドミル")]
        [EnumMember]
        MILL = 0,
        /// <summary>
        /// 倒斜铣刀
        /// </summary>
        [MultilingualAttribute("CHAMFER_MILL", "倒斜铣刀", "傾斜エンドミル")]
        [EnumMember]
        CHAMFER_MILL = 1,
        /// <summary>
        /// 球刀
        /// </summary>
        [MultilingualAttribute("BALL_MILL", "球刀", "ボールノーズミリングカッター")]
        [EnumMember]
        BALL_MILL = 2,
        /// <summary>
        /// 球面铣刀
        /// </summary>
        [MultilingualAttribute("SPHERICAL_MILL", "球面铣刀", "球面フライス")]
        [EnumMember]
        SPHERICAL_MILL = 3,
        /// <summary>
        /// T型刀
        /// </summary>
        [MultilingualAttribute("T_CUTTER", "T型刀", "T型エンドミル")]
        [EnumMember]
        T_CUTTER = 4,
        /// <summary>
        /// 标准钻刀
        /// </summary>
        [MultilingualAttribute("STD_DRILL", "标准钻刀", "標準ドリル")]
        [EnumMember]
        STD_DRILL = 5,
        /// <summary>
        /// 定心钻刀
        /// </summary>
        [MultilingualAttribute("SPOT_DRILL", "定心钻刀", "スポットドリル")]
        [EnumMember]
        SPOT_DRILL = 6,
        /// <summary>
        /// 铰刀
        /// </summary>
        [MultilingualAttribute("REAMER", "铰刀", "リーマ")]
        [EnumMember]
        REAMER = 7,
        /// <summary>
        /// 圆鼻刀
        /// </summary>
        [MultilingualAttribute("ROUND_NOSE_MILL", "圆鼻刀", "コーナーラジアスエンドミル")]
        [EnumMember]
        ROUND_NOSE_MILL = 8
    }
}
