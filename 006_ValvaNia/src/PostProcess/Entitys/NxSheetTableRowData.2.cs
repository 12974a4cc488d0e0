using DormeTia.Server;
using NXOpen.BlockStyler;

namespace ValvaNia.PostProcess.Entitys
{
    /// <summary>
    /// NX程单的一行行数据
    /// </summary>
    public class NxSheetTableRowData : ProgramRow
    {
        /// <summary>
        /// 刀柄是否存在
        /// </summary>
        public bool IsHolderExist { get; set; }
        /// <summary>
        /// 刀柄长度
        /// </summary>
        public double MachToolLength { get; set; }
        /// <summary>
        /// Marks whether this row is selected.
        /// </summary>
        public bool Selected { get; set; }
    }
}
