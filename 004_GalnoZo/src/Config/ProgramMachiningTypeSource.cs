using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Decides a program's machining type by stock allowance, or by the group's first operation
    /// name.
    /// </summary>
    public enum ProgramMachiningTypeSource
    {
        //日文 取り代で判定
        //中文 按余量
        //英文 Stock allowance
        [MultilingualAttribute("Stock allowance", "按余量", "Stock allowance", "取り代で判定")]
        StockAllowance,

        //日文 プログラムグループの最初の工程名で判定
        //中文 按程序组第一个工序名称
        //英文 First operation name in program group
        [MultilingualAttribute("First operation name in program group", "按程序组第一个工序名称", "First operation name in program group", "プログラムグループの最初の工程名で判定")]
        FirstOperationName
    }
}
