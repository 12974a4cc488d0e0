/*
 * Extends the dimension text style with settings for arrow leader annotations: bubble size, dot
 * arrowhead diameter and a text colour ID. Their defaults are 21, 0.8 and 188. Its TextColorId
 * hides the one inherited from TextStyleBase, which defaults to 0.
 */
using System;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 箭头引出线样式
    /// </summary>
    [Serializable]
    [Multilingual("Symbol Annotation Settings", "符号标注设置", "Symbol Annotation Settings", "記号注釈設定")]
    public class LineArrowStyleClass : DimensionTextStyleBase, iClone
    {
        /// <summary>
        /// 泡泡大小
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Bubble size", "气泡大小", "Bubble size", "気泡の大きさ")]
        public double BubbleSize { get; set; } = 21;
        /// <summary>
        /// 文本颜色
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Text Color", "文字颜色", "Text Color", "テキストの色")]
        public int TextColorId { get; set; } = 188;
        /// <summary>
        /// 点箭头直径
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Dot Arrowhead Diameter", "点箭头直径", "Dot Arrowhead Diameter", "点矢印の直径")]
        public double DotArrowheadDiameter { get; set; } = 0.8;
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public new object Clone()
        {
            // Declared new and listing iClone again, this method runs for calls through iClone or
            // a LineArrowStyleClass reference. A call through a DimensionTextStyleBase reference
            // still runs the base Clone.
            return PubClass.Clone(this);
        }


    }
}
