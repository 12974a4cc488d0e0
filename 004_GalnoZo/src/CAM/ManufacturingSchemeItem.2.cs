using DormeTia;
using System;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 工艺应用
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Manufacturing Scheme Item", "加工方案项", "加工方案項")]
    public class ManufacturingSchemeItem : OperationApplication
    {
        /// <summary>
        /// 面加工工序/曲面加工工序/孔加工工序
        /// </summary>
        [MultilingualAttribute(" Operation Step", "操作步骤", "操作手順")]
        [ShowOnColumn(true, 1, 150)]
        public string OperationStep { get; set; }

        /// <summary>
        /// 工序应用步骤索引
        /// </summary>
        [MultilingualAttribute("Step Index", "步骤索引", "手順索引")]
        [ShowOnColumn(true, 2, 150)]
        public int StepIndex { get; set; }

        /// <summary>
        /// 默认刀具
        /// </summary>
        [MultilingualAttribute("Default Tool", "默认刀具", "デフォルトの工具")]
        [ShowOnColumn(true, 5, 150)]
        public string DefaultTool { get; set; }

    }
}
