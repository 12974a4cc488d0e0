using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Landscape is 0, so an unset field of this type reads Landscape.
    /// </summary>
    [MultilingualAttribute("Paper Orientation", "纸张方向", "Paper Orientation", "用紙の向き")]
    public enum PaperOrientationEnum
    {
        //日文 横方向
        //中文 横向
        //英文 Landscape
        [MultilingualAttribute("Landscape", "横向", "Landscape", "横方向")]
        Landscape,

        //日文 縦方向
        //中文 纵向
        //英文 Portrait
        [MultilingualAttribute("Portrait", "纵向", "Portrait", "縦方向")]
        Portrait
    }
}
