using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// NX标准检查辅助基准对齐位置
    /// </summary>
    public enum AlignmentPositionNX
    {
        /// <summary>
        /// 上左
        /// </summary>
        [MultilingualAttribute("Top left position", "左上角位置", "Top left position", "左上の位置")]
        TopLeft = 0,

        /// <summary>
        /// 上中
        /// </summary>
        [MultilingualAttribute("Top center position", "顶部中心位置", "Top center position", "トップセンターの位置")]
        TopCenter = 1,

        /// <summary>
        /// 上右
        /// </summary>
        [MultilingualAttribute("Top right position", "右上角位置", "Top right position", "右上の位置")]
        TopRight = 2,

        /// <summary>
        /// 中左
        /// </summary>
        [MultilingualAttribute("Mid left position", "左中位置", "Mid left position", "中央左ポジション")]
        MidLeft = 3,

        /// <summary>
        /// 中中
        /// </summary>
        [MultilingualAttribute("Mid center position", "中间中心位置", "Mid center position", "中央の位置")]
        MidCenter = 4,

        /// <summary>
        /// 中右
        /// </summary>
        [MultilingualAttribute("Mid right position", "右中位置", "Mid right position", "中央右ポジション")]
        MidRight = 5,

        /// <summary>
        /// 下左
        /// </summary>
        [MultilingualAttribute("Bottom left position", "左下角位置", "Bottom left position", "左下の位置")]
        BottomLeft = 6,

        /// <summary>
        /// 下中
        /// </summary>
        [MultilingualAttribute("Bottom center position", "底部中心位置", "Bottom center position", "下部の中心位置")]
        BottomCenter = 7,

        /// <summary>
        /// 下右
        /// </summary>
        [MultilingualAttribute("Bottom right position", "右下角位置", "Bottom right position", "右下の位置")]
        BottomRight = 8
    }
}
