using DormeTia;

namespace GalnoZo.CAM
{
    /// <summary>
    /// NX数据种类枚举
    /// </summary>
    public enum ProgramDataTypeEnum
    {
        /// <summary>
        /// 指定工件
        /// </summary>
        [MultilingualAttribute("Specify Part", "工件", "ワークピース")]
        Specify_Part = 0,
        /// <summary>
        /// 机床
        /// </summary>
        [MultilingualAttribute("Machine Tool", "机床", "工作機械")]
        Machine_Tool = 1,
        /// <summary>
        /// 程序组
        /// </summary>
        [MultilingualAttribute("Program Group", "程序组", "プログラムグループ")]
        Program_Group = 2,
        /// <summary>
        /// 程序
        /// </summary>
        [MultilingualAttribute("Program", "程序", "プログラム")]
        Program = 3,
    }
}
