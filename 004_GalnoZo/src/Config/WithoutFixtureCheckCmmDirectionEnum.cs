using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// Numbering starts at 1 to match the Chinese caption: 1 left bottom, 2 right bottom, 3 left
    /// top, 4 right top. Zero names no member.
    /// </summary>
    [MultilingualAttribute("Measurement base direction of electrodes without fixtures", "电极无夹具测量基准方向(1=左下角,2=右下角,3=左上角,4=右上角)", "Measurement base direction of electrodes without fixtures", "電極の無治具測定基準方向")]
    public enum WithoutFixtureCheckCmmDirectionEnum
    {
        //日文 左ボトム
        //中文 左下
        //英文 Left Bottom
        [MultilingualAttribute("Left Bottom", "左下", "Left Bottom", "左ボトム")]
        LeftBottom = 1,

        //日文 ライトボトム        
        //中文 右下        
        //英文 Right Bottom        
        [MultilingualAttribute("Right Bottom", "右下", "Right Bottom", "ライトボトム")]
        RightBottom,

        //日文 左トップ
        //中文 左上
        //英文 Left Top
        [MultilingualAttribute("Left Top", "左上", "Left Top", "左トップ")]
        LeftTop,

        //日文 右トップ
        //中文 右上
        //英文 Right Top
        [MultilingualAttribute("Right Top", "右上", "Right Top", "右トップ")]
        RightTop
    }
}
