/*
 * Names three font kinds, with Empty set apart at value 10.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 字体类型
    /// </summary>
    public enum FontTypeEnum
    {

        Nx = 0,

        Standard = 1,
        Empty = 10,       
    }
}
