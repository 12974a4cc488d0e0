/*
 * Symbol annotation style that extends the dimension text style with a bubble size and a dot
 * arrowhead diameter, defaulting to 21 and 0.8.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 标注符号样式
    /// </summary>
    [Serializable]
    [Multilingual("Symbol Annotation Settings", "符号标注设置", "Symbol Annotation Settings", "記号注釈設定")]
    public class LineArrowStyleClass : DimensionTextStyleBase, iClone
    {
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public new object Clone()
        {
            // Hides the base Clone, so a call through a DimensionTextStyleBase reference runs the
            // base method instead.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 气泡大小
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Bubble size", "气泡大小", "Bubble size", "気泡の大きさ")]
        public double BubbleSize { get; set; } = 21d;

        /// <summary>
        /// 点箭头直径
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Dot Arrowhead Diameter", "点箭头直径", "Dot Arrowhead Diameter", "点矢印の直径")]
        public double DotArrowheadDiameter { get; set; } = 0.8d;
    }
}
