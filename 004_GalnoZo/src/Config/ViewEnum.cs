using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Each value is a single distinct bit, so directions can be OR-ed into one mask and tested
    /// with AND. Zero is no member.
    /// </summary>
    [MultilingualAttribute("View orientation", "视图方位", "View orientation", "ビュー方位")]
    public enum ViewEnum
    {
        //值的大小必须对应真实电极的左右上下方向，因为是投影到XY平面时,XY轴的方向由电极决定
        //速记 0b0001 , 0b0010 ,  0b0100   , 0b1000

        //日文 トップ
        //中文 顶部
        //英文 Top
        [MultilingualAttribute("Top", "顶部", "Top", "トップ")]
        Top = 0b0001,

        //日文 ボトム
        //中文 底部
        //英文 Bottom
        [MultilingualAttribute("Bottom", "底部", "Bottom", "ボトム")]
        Bottom = 0b0010,

        //日文 左に
        //中文 左边
        //英文 Left
        [MultilingualAttribute("Left", "左边", "Left", "左に")]
        Left = 0b0100,


        //日文 右へ
        //中文 右边
        //英文 Right
        [MultilingualAttribute("Right", "右边", "Right", "右へ")]
        Right = 0b1000
    }
}
