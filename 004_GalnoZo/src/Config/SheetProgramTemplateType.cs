using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Chooses the sheet template for electrode programs or for steel workpiece programs.
    /// </summary>
    public enum SheetProgramTemplateType
    {

        //日文 電極
        //中文 电极
        //英文 Program
        [MultilingualAttribute("Program", "电极", "Program", "電極")]
        Program,

        //日文 部品
        //中文 零件
        //英文 Steelworkpiece
        [MultilingualAttribute("Steelworkpiece", "零件", "Steelworkpiece", "部品")]
        Steelworkpiece
    }
}
