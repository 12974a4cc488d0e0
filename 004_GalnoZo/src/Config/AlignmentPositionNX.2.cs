/*
 * Lists nine drawing alignment points on a three-by-three grid, read row by row from top left to
 * bottom right.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 汇图对齐位置
    /// </summary>
    public enum AlignmentPositionNX
    {
        /// <summary>
        /// Each attribute takes four texts here (English, Chinese, English again and Japanese),
        /// unlike the three-text CAM enums.
        /// </summary>
        [Multilingual("Top left position", "左上角位置", "Top left position", "左上の位置")]
        TopLeft,

        [Multilingual("Top center position", "顶部中心位置", "Top center position", "トップセンターの位置")]
        TopCenter,

        [Multilingual("Top right position", "右上角位置", "Top right position", "右上の位置")]
        TopRight,

        [Multilingual("Mid left position", "左中位置", "Mid left position", "中央左ポジション")]
        MidLeft,

        /// <summary>
        /// Implicit values follow row order: TopLeft is 0, MidCenter is 4 and BottomRight is 8.
        /// </summary>
        [Multilingual("Mid center position", "中间中心位置", "Mid center position", "中央の位置")]
        MidCenter,

        [Multilingual("Mid right position", "右中位置", "Mid right position", "中央右ポジション")]
        MidRight,

        [Multilingual("Bottom left position", "左下角位置", "Bottom left position", "左下の位置")]
        BottomLeft,

        [Multilingual("Bottom center position", "底部中心位置", "Bottom center position", "下部の中心位置")]
        BottomCenter,

        [Multilingual("Bottom right position", "右下角位置", "Bottom right position", "右下の位置")]
        BottomRight
    }
}
