using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 8个视图
    /// </summary>
    public enum DrawingViewEnum
    {
        /// <summary>
        /// 顶视图 
        /// </summary>
        [MultilingualAttribute("Top", "顶视图", "Top", "トップビュー")]
        Top = 0x1,

        /// <summary>
        /// 前俯视图 
        /// </summary>
        [MultilingualAttribute("Front", "前视图", "Front", "フロントビュー")]
        Front = 0x2,

        /// <summary>
        /// 右侧视图
        /// </summary>
        [MultilingualAttribute("Right", "右视图", "Right", "右ビュー")]
        Right = 0x4,

        /// <summary>
        /// 后俯视图
        /// </summary>
        [MultilingualAttribute("Back", "背视图", "Back", "バックビュー")]
        Back = 0x8,

        /// <summary>
        /// 底视图 
        /// </summary>
        [MultilingualAttribute("Bottom", "底视图", "Bottom", "ボトムビュー")]
        Bottom = 0x10,

        /// <summary>
        /// 左侧视图
        /// </summary>
        [MultilingualAttribute("Left", "左视图", "Left", "左ビュー")]
        Left = 0x20,

        /// <summary>
        /// 正轴侧视图
        /// </summary>
        [MultilingualAttribute("Isometric", "正等视图", "Isometric", "アイソメトリック")]
        Isometric = 0x40,

        /// <summary>
        /// 等三轴视图
        /// </summary>
        [MultilingualAttribute("Trimetric", "等三轴视图", "Trimetric", "トリメトリック")]
        Trimetric = 0x80
    }
}
