/*
 * One row of an NX process sheet table: a ProgramRow plus tool data (holder present, machine tool
 * length, corner radius, tooth count, total and overhang length), a selection flag and the
 * operation type name. The class only carries data and has no behaviour.
 */
using DormeTia.Server;
using System.Reflection;

namespace ValvaNia.PostProcess.Entitys
{
    /// <summary>
    /// NX流程单的数据配置
    /// </summary>
    [Obfuscation(Exclude = true)]
    public class NxSheetTableRowData : ProgramRow
    {
        /// <summary>
        /// 是否有刀柄？
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool IsHolderExist { get; set; }

        /// <summary>
        /// 同刀具路径汇总标题栏的机床刀长（根据配置确定是综合刀长还是总长）
        /// </summary>
        [Obfuscation(Exclude = true)]
        public double MachToolLength { get; set; }

        /// <summary>
        /// Selected defaults to false until a caller sets it.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public bool Selected { get; set; }

        [Obfuscation(Exclude = true)]
        public double ToolCornerRadius { get; set; }

        /// <summary>
        /// The tooth count is stored as a whole number, unlike the lengths and radius, which are
        /// doubles.
        /// </summary>
        [Obfuscation(Exclude = true)]
        public int ToolTooth { get; set; }

        [Obfuscation(Exclude = true)]
        public double TotalLength { get; set; }

        /// <summary>
        /// 悬长
        /// </summary>
        [Obfuscation(Exclude = true)]
        public double OverhangLength { get; set; }

        /// <summary>
        /// 机床操作（根据程序单名称中含有的关键字获取）
        /// </summary>
        [Obfuscation(Exclude = true)]
        public string OperationTypeName { get; set; }
    }
}
