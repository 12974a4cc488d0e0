/*
 * Enumerations for the mode settings named in their summaries. Four of the six are marked for
 * data-contract serialization, and four carry Multilingual labels.
 */
using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// 分中类型
    /// </summary>
    [DataContract]
    public enum MiddleTypeEnum
    {
        /// <summary>
        /// DataContractSerializer writes EnumMember values by name, so renaming Symmetry, Point or
        /// Unilateral changes stored data even though their numbers stay 0, 1 and 2.
        /// </summary>
        [EnumMember]
        [Multilingual("SYM", "分中", "SYM", "対称性")]
        Symmetry = 0,
        [EnumMember]
        [Multilingual("Point", "点", "Point", "点")]
        Point = 1,
        [EnumMember]
        [Multilingual("UNI", "单边", "UNI", "片側")]
        Unilateral = 2

    }

    /// <summary>
    /// 多阶电极间隙类型
    /// </summary>
    public enum MultiBodyGapTypeEnum
    {
        /// <summary>
        /// Limits takes 0 and Assign takes 1 by declaration order.
        /// </summary>
        [EnumMember]
        Limits,
        [EnumMember]
        Assign
    }

    /// <summary>
    /// 多阶类型
    /// </summary>
    public enum MultiBodyTypeEnum
    {
        /// <summary>
        /// The numbers 0 to 3 are the ObjectTypeEnum values of the same-named members minus five.
        /// </summary>
        [Multilingual("General electrode", "一般电极", "General electrode", "一般電極")]
        GeneralElectrode = 0,
        [Multilingual("Special electrode", "异形电极", "Special electrode", "異形電極")]
        AlienElectrode = 1,
        [Multilingual("Multi Bodies", "多齿电极", "Multi Bodies", "多体電極")]
        MultiBodiesElectrode = 2,
        [Multilingual("Rough Fine", "粗精一体电极", "Rough Fine", "太さが一体型電極")]
        RoughAndFineElectrode=3,

    }

    /// <summary>
    /// 多阶生成坐标方式
    /// </summary>
    [DataContract]
    public enum MultiBodyGenerateCoordEnum
    {
        /// <summary>
        /// These members have no explicit numbers, so they run 0, 1, 2 in declaration order.
        /// Reordering them changes their numeric values.
        /// </summary>
        [EnumMember]
        [Multilingual("Auto Move", "自动移位","自動シフト")]
        AutoCoordMove,
        [EnumMember]
        [Multilingual("Manual Move", "手动移位","手動でシフトする")]
        ManualCoordMove,
        [EnumMember]
        [Multilingual("Jump Move", "跳齿坐标移位", "跳び歯座標のシフト")]
        JumpCoordMove


    }
    /// <summary>
    /// 本体方式异形电极分中方式
    /// </summary>
    [DataContract]
    public enum NonStandardMiddleTypeEnum
    {
        [EnumMember]
        [Multilingual("Face", "面", "Face", "顔")]
        Face,
        [EnumMember]
        [Multilingual("Point", "点", "Point", "点")]
        Point
    }

    /// <summary>
    /// 零件校验类型
    /// </summary>
    [DataContract]
    public enum PartCheckTypeEnum
    {
        /// <summary>
        /// PartCenter is 0 and PartCheck is 1, but under the data contract they serialize by name.
        /// </summary>
        [EnumMember]
        PartCenter,
        [EnumMember]
        PartCheck
    }
}
