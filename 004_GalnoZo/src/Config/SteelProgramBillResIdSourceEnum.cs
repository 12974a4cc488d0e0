/*
 * Chooses the source of a steel program bill's ResId: either the program group name or the
 * filtered part number.
 */
using DormeTia;

namespace GalnoZo.Config
{
    public enum SteelProgramBillResIdSourceEnum
    {
        [MultilingualAttribute("Program group name", "程序组名称", "Program group name", "プログラムグループ名")]
        ProgramGroupName,

        [MultilingualAttribute("Filtered part number", "过滤后的零件编号", "Filtered part number", "抽出した部品番号")]
        FilteredPartNumber,
    }
}
