using System.Collections.Generic;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 程序单 ncCode 计算
    /// </summary>
    public abstract class NcCodeCalc
    {
        /// <summary>
        /// Z轴开始
        /// </summary>
        protected bool IsZAxisStart = true;
        /// <summary>
        /// 存在多个Z点时的暂存点
        /// </summary>
        protected bool IsZTempAxis = false;

        /// <summary>
        /// 是否为 fanucg90 模式
        /// </summary>
        public bool IsFanucG90 { get; set; } = true;

        /// <summary>
         /// 增量模式
         /// </summary>
        public bool IsFanucG91 { get; set; } = true;

        /// <summary>
        /// 换刀时不带 M6
        /// </summary>
        protected bool IsNoneM6 = false;


        /// <summary>
        /// 文件名
        /// </summary>
        protected string FileName { get; set; }

        /// <summary>
        /// 当前机床是否在 G0 开始
        /// </summary>
        protected bool G0Start { get; set; }

        /// <summary>
        /// 文件中 Z的最大值
        /// </summary>
        public double Max_z { get; set; }

        /// <summary>
        /// 文件中Z的最小值
        /// </summary>
        public double Min_z { get; set; }

        /// <summary>
        /// Z 暂存值
        /// </summary>
        protected double Temp_z { get; set; }

        /// <summary>
        /// 深度偏移值
        /// Z-0.0 对应一个值
        /// </summary>
        protected double Z_Offset { get; set; }
        /// <summary>
        /// 是否是单个刀的，若是则不需要更换刀
        /// </summary>
        protected bool SingleTool { get; set; }



        /// <summary>
        /// tool id
        /// </summary>
        protected int ToolId { get; set; }

        /// <summary>
        /// 当前
        /// </summary>
        protected NcProgramDepthData CurDepth { get; set; }

        /// <summary>
        /// 每把刀对应的信息
        /// </summary>
        public List<NcProgramDepthData> ToolDepths { get; set; } = new List<NcProgramDepthData>();


        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="singleTool"></param>
        /// <param name="toolid"></param>
        public NcCodeCalc(string fileName, bool singleTool, int toolid, double z_Offset)
        {
            // Subclasses read these settings in Calc. ToolDepths stays empty until Calc runs.
            FileName = fileName;
            SingleTool = singleTool;
            ToolId = toolid;
            Z_Offset = z_Offset;
            // Both extents start at -z_Offset, which is where Z0 lands once the offset is added.
            // The Fanuc style replaces this seed on its first Z value; the HSM style keeps it as a
            // bound.
            Max_z = -z_Offset;
            Min_z = -z_Offset;

        }
        /// <summary>
        /// 计算
        /// </summary>
        public abstract void Calc();
    }

    /// <summary>
    /// fanuc 
    /// </summary>
    public class FanucRegexs
    {
        /// <summary>
        /// G00
        /// </summary>
        public const string G00 = "G00\\s|G0\\s|G00(?!\\d)|G0(?!\\d)";
        /// <summary>
        /// G01
        /// </summary>
        public const string G01 = "G01\\s|G1\\s|G01|G1";
        /// <summary>
        /// Z轴
        /// </summary>
        public const string Z = "Z(?<pro>((-?|\\+?|-.?|\\+.?|.?)\\d+)(\\.\\d+)?)";
        /// <summary>
        /// 开始
        /// </summary>
        public const string Start = "\\(|%|;";
        /// <summary>
        /// ToolCode;
        /// </summary>
        public const string TCode = "(?<pro>T\\d+)";

        /// <summary>
        /// M06
        /// </summary>
        public const string M6 = "M06|M6|m06|m6";
        /// <summary>
        /// 结果
        /// </summary>
        public const string Result = "${pro}";
        /// <summary>
        /// Q201
        /// </summary>
        public const string Q201 = "Q201=(?<pro>((-?|\\+?|-.?|\\+.?|.?)\\d+)(\\.\\d+)?)";

        /// <summary>
        /// Q203
        /// </summary>
        public const string Q203 = "Q203=(?<pro>((-?|\\+?|-.?|\\+.?|.?)\\d+)(\\.\\d+)?)";


    }
    /// <summary>
    /// hsm
    /// </summary>
    public class HSMRegexs
    {
        /// <summary>
        /// BEGIN PGM
        /// </summary>
        public const string BEGIN = "BEGIN PGM";

        /// <summary>
        /// 开始
        /// </summary>
        public const string Start = "\\(|%|;";
        /// <summary>
        /// TCH PROBE
        /// </summary>
        public const string EndCall = "TCH\\s+PROBE";
        /// <summary>
        /// OTHER 
        /// </summary>
        public const string OtherReg = "BLK FORM|CYCL DEF";

        /// <summary>
        /// 结果
        /// </summary>
        public const string Result = "${pro}";

        /// <summary>
        /// Z轴
        /// </summary>
        public const string Z = "L[^Z]{1,}Z(?<pro>((-?|\\+?|-.?|\\+.?|.?)\\d+)(\\.\\d+)?)";

        /// <summary>
        /// 调用刀具
        /// </summary>
        public const string TOOL_CALL = "TOOL\\s+CALL\\s+(?<pro>\\d+)";
        /// <summary>
        /// CYCL
        /// </summary>
        public const string CYCL = "CYCL";

    }


}
