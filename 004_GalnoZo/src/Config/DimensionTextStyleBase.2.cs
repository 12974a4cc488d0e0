/*
 * Serializable dimension text style that adds an ID, a name, a style kind and a line color to the
 * font settings it inherits from TextStyleBase. Its attributes supply multilingual captions,
 * config groups and column visibility, and its color ID is limited to 0–216. Clone hands off to
 * PubClass.Clone.
 */
using DormeTia;
using System;
using System.Drawing.Design;

namespace GalnoZo.Config
{
    /// <summary>
    /// 标注文本样式
    /// </summary>
    [Serializable]
    [Multilingual("Dimension text style", "标注文本样式", "Dimension text style", "注釈テキストスタイル")]
    public class DimensionTextStyleBase : TextStyleBase, iClone
    {
        /// <summary>
        /// 标注文本样式
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// 标注文本样式
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name is replaced with "DimensionStyle" and stored on first read, so the
                // getter never returns null; an empty string is kept as is.
                if (_name == null)
                { _name = "DimensionStyle"; }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        string _name;

        /// <summary>
        /// 标注文本样式
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Dimension text style", "样式类型", "Dimension text style", "フォントサイズ")]
        [ShowOnColumn(false)]
        public DimensionTextStyleEnum DimensionTextStyle { get; set; }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // LineArrowStyleClass hides this with its own new Clone.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 标注线颜色
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Line color", "标注线颜色", "Line color", "注釈線の色")]
        [IntegerDoubleRange(0, 216)]
        [MtNXColorID]
        public int LineColorId { get; set; } = 0;
    }
}
