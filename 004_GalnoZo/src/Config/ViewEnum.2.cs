using DormeTia;
using QRCoder;
using System.Runtime.CompilerServices;

namespace GalnoZo.Config
{
    /// <summary>
    /// 视图方位
    /// </summary>
    [Multilingual("View orientation", "视图方位", "View orientation", "ビュー方位")]
    public enum ViewEnum
    {
        /// <summary>
        /// 顶部
        /// </summary>
        [Multilingual("Top", "顶部", "Top", "トップ")]
        Top = 1,
        /// <summary>
        /// 底部
        /// </summary>
        [Multilingual("Bottom", "底部", "Bottom", "ボトム")]
        Bottom = 2,
        /// <summary>
        /// 左边
        /// </summary>
        [Multilingual("Left", "左边", "Left", "左に")]
        Left = 4,
        /// <summary>
        /// 右边
        /// </summary>
        [Multilingual("Right", "右边", "Right", "右へ")]
        Right = 8,
    }
}
