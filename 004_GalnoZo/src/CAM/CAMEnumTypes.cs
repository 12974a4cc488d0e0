/*
 * Declares the CAM choices: machining method, program data type, tool type, scenario and stepover
 * type. A Multilingual attribute gives English, Chinese and Japanese text for each member and for
 * StepoverTypeEnum itself. Only ProgramDataTypeEnum sets explicit values, so the other enums
 * number from 0 in declaration order.
 */
using DormeTia;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工方式类型
    /// </summary>
    public enum MachiningMethodType
    {

        /// <summary>
        /// Values here are implicit, so inserting a member shifts the value of every member after
        /// it; Rough stays 0.
        /// </summary>
        [Multilingual("Rough", "粗加工", "粗加工")]

        [EnumMember]
        Rough,

        [Multilingual("Semi Finish Contour", "半精加工轮廓", "半仕上げ輪郭")]
        [EnumMember]
        SemiFinishContour,

        [Multilingual("Semi Finish Planar", "半精加工平面", "半仕上げ平面")]
        [EnumMember]
        SemiFinishPlanar,

        [Multilingual("Finish Contour", "精加工轮廓", "仕上げ輪郭")]
        [EnumMember]
        FinishContour,

        [Multilingual("Finish Planar", "精加工平面", "仕上げ平面")]
        [EnumMember]
        FinishPlanar
    }

    /// <summary>
    /// 程序数据类型
    /// </summary>
    public enum ProgramDataTypeEnum
    {

        /// <summary>
        /// The explicit values 0–3 keep these numbers fixed if the members are reordered.
        /// </summary>
        [Multilingual("Specify Part", "工件", "ワークピース")]
        Specify_Part = 0,


        [Multilingual("Machine Tool", "机床", "工作機械")]
        Machine_Tool = 1,


        [Multilingual("Program Group", "程序组", "プログラムグループ")]
        Program_Group = 2,


        [Multilingual("Program", "程序", "プログラム")]
        Program = 3,

    }

    /// <summary>
    /// 刀具类型
    /// </summary>
    [DataContract]
    public enum ToolTypeEnum
    {
        /// <summary>
        /// With DataContract on the enum and EnumMember on each member, data-contract serialization
        /// writes member names such as BALL_MILL instead of numbers.
        /// </summary>
        [Multilingual("MILL", "立铣刀", "エンドミル")]
        [EnumMember]
        MILL,

        [Multilingual("CHAMFER_MILL", "倒斜铣刀", "傾斜エンドミル")]
        [EnumMember]
        CHAMFER_MILL,

        [Multilingual("BALL_MILL", "球头铣刀", "ボールノーズミリングカッター")]
        [EnumMember]
        BALL_MILL,

        [Multilingual("SPHERICAL_MILL", "球面铣刀", "球面フライス")]
        [EnumMember]
        SPHERICAL_MILL,

        [Multilingual("T_CUTTER", "T型铣刀", "T型エンドミル")]
        [EnumMember]
        T_CUTTER,

        [Multilingual("STD_DRILL", "标准钻刀", "標準ドリル")]
        [EnumMember]
        STD_DRILL,

        [Multilingual("SPOT_DRILL", "定心钻刀", "スポットドリル")]
        [EnumMember]
        SPOT_DRILL,

        [Multilingual("REAMER", "铰刀", "リーマ")]
        [EnumMember]
        REAMER
    }

    /// <summary>
    /// 类型枚举
    /// </summary>
    public enum ScenarioTypeEnum
    {
        /// <summary>
        /// 石墨电极
        /// </summary>
        [Multilingual("Graphite Electrode", "石墨电极", "黒鉛電極")]
        GraphiteElectrode,

        /// <summary>
        /// 铜电极
        /// </summary>
        [Multilingual("Copper Electrode", "铜电极", "銅電極")]
        CopperElectrode,

        /// <summary>
        /// 模具
        /// </summary>
        [Multilingual("Mold Part", "模具零件", "金型部品")]
        MoldPart
    }

    /// <summary>
    /// 步距类型
    /// </summary>
    [Multilingual("Stepover Type", "步距类型", "ステップタイプ")]
    public enum StepoverTypeEnum
    {
        /// <summary>
        /// 恒定
        /// </summary>
        [Multilingual("Constant", "恒定", "恒常的")]
        Constant,

        /// <summary>
        /// %刀具直径
        /// </summary>
        [Multilingual("% Tool Flat", "% 刀具直径", "% 刃物の直径")]
        ToolFlat
    }
}
