using System.Collections.Generic;
namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Shared settings for a leader note: text, arrow tips, colour, line style and the drafting
    /// view it is placed in.
    /// </summary>
    public class LeaderNoteBase
    {
        /// <summary>
        /// The values run from -1 to 3, and Null marks that no side has been chosen.
        /// </summary>
        public enum LeaderSide
        {
            Null = -1,
            Left = 0,
            Right = 1,
            Inferred = 2,
            Last = 3
        }
        /// <summary>
        /// 标识用于
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 引线注解显示文字
        /// </summary>
        public string LabelText { get; set; }
        /// <summary>
        /// 字体高度
        /// </summary>
        public double FontSize { get; set; }
        /// <summary>
        /// 字体名称（空时用默认字体）
        /// </summary>
        public string FontName { get; set; }
        /// <summary>
        /// 箭头尖端位置
        /// </summary>
        public NXOpen.Point3d ArrowsPoint { get; set; }
        /// <summary>
        /// 箭头尖端和连接对象
        /// </summary>
        public Dictionary<NXOpen.Point3d, NXOpen.DisplayableObject> ArrowsPoints { get; set; }
        /// <summary>
        /// 引线开始处的指定点
        /// </summary>
        public NXOpen.Point3d TextPoint { get; set; }
        /// <summary>
        /// 引线近端类型
        /// </summary>
        public LeaderSide LocationType { get; set; }

        /// <summary>
        /// 文字对齐方式
        /// </summary>
        public NXOpen.Annotations.DraftingNoteBuilder.TextAlign TextAlignment { get; set; }
        /// <summary>
        /// 引线附加的对象
        /// </summary>
        public NXOpen.DisplayableObject ClassObject { get; set; }

        /// <summary>
        /// 图纸视图
        /// </summary>
        public NXOpen.Drawings.DraftingView View { get; set; }

        /// <summary>
        /// 颜色号块
        /// </summary>
        public int ColorId { get; set; }

        /// <summary>
        /// 隐藏对象
        /// </summary>
        public bool Hide { get; set; }
        /// <summary>
        /// 线型
        /// </summary>
        public GalnoZo.Config.LineArrowStyleClass LineArrowStyle { get; set; }

        /// <summary>
        /// 是不是要画圆角
        /// </summary>
        public bool IsRoundedBox { get; set; }

        /// <summary>
        /// Right-aligned text, colour number 0, visible, with a default line and arrow style and no
        /// rounded box. ArrowsPoints starts null, and since Point3d is the dictionary key, two
        /// arrow tips at the same point cannot both be stored.
        /// </summary>
        public LeaderNoteBase()
        {
            TextAlignment = NXOpen.Annotations.DraftingNoteBuilder.TextAlign.Right;
            ColorId = 0;
            Hide = false;
            LineArrowStyle = new GalnoZo.Config.LineArrowStyleClass();
            IsRoundedBox = false;
        }
    }
}
