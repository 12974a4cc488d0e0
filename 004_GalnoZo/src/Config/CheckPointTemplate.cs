using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 检测点模板
    /// </summary>
    public enum CheckPointTemplate
    {
        /// <summary>
        /// 电极
        /// </summary>
        [MultilingualAttribute("Program", "电极", "Program", "電極")]
        Program = 0,

        /// <summary>
        /// 零件
        /// </summary>
        [MultilingualAttribute("Steelworkpiece", "零件", "Steelworkpiece", "部品")]
        Steelworkpiece = 1
    }
}
