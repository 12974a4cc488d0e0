using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Absolute is 0, so an unset field reads Absolute.
    /// </summary>
    public enum ViewPositionTypeEnum
    {
        //日文 絶対に
        //中文 绝对
        //英文 Absolute
        [MultilingualAttribute("Absolute", "绝对", "Absolute", "絶対に")]
        Absolute,

        //日文 相対的に
        //中文 相对
        //英文 Relative
        [MultilingualAttribute("Relative", "相对", "Relative", "相対的に")]
        Relative
    }
}
