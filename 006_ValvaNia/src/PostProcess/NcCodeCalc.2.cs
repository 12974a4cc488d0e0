using System.Collections.Generic;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// Base for the dialect readers. Calc fills ToolDepths, and a reader clears it when the file is
    /// not its dialect.
    /// </summary>
    public abstract class NcCodeCalc
    {
        protected string FileName { get; set; }

        /// <summary>
        /// FANUC G0 所驱动运动数值是否表面
        /// </summary>
        protected bool IsZAxisStart = true;

        /// <summary>
        /// True while a Z from a rapid move is held in Temp_z and has not yet been counted.
        /// </summary>
        protected bool IsZTempAxis = false;

        /// <summary>
        /// G0开始
        /// </summary>
        protected bool G0Start { get; set; }

        /// <summary>
        /// 是否FANUC standard G mode
        /// </summary>
        public bool IsFanucG90 { get; set; } = true;

        /// <summary>
        /// Set false by the incremental reader when the file turns out not to be incremental.
        /// </summary>
        public bool IsFanucG91 { get; set; } = true;

        /// <summary>
        /// 模式内最大Z数据
        /// </summary>
        public double Max_z { get; set; } = 0.0;

        /// <summary>
        /// 模式内最小Z数据
        /// </summary>
        public double Min_z { get; set; } = 0.0;

        /// <summary>
        /// 临时Z Pos 数据
        /// </summary>
        protected double Temp_z { get; set; } = 0;

        /// <summary>
        /// 单刀具
        /// </summary>
        protected bool SingleTool { get; set; } = false;

        /// <summary>
        /// 刀具Id
        /// </summary>
        protected int ToolId { get; set; } = 0; 

        /// <summary>
        /// 是否无人化M6
        /// </summary>
        protected bool IsNoneM6 = false;

        /// <summary>
        ///  刀位数据
        /// </summary>
        public List<NcProgramDepthData> ToolDepths { get; set; } = new List<NcProgramDepthData>();

        /// <summary>
        /// 当前刀位数据
        /// </summary>
        protected NcProgramDepthData CurDepth { get; set; }

        /// <summary>
        /// The settings are only stored here; nothing is read until Calc is called.
        /// </summary>
        public NcCodeCalc(string fileName, bool singleTool, int toolid)
        {
            FileName = fileName;
            SingleTool = singleTool;
            ToolId = toolid;
        }

        public abstract void Calc();
    }
}
