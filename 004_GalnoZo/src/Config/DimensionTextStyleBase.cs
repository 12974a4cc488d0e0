/*
 * Holds one named dimension text style. It inherits font, spacing, line width and text colour
 * settings from TextStyleBase and adds an ID, a name, a style type and a line colour ID. The
 * attributes give each property its settings category and labels in several languages. Clone hands
 * the copy to PubClass.Clone.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 尺寸文本样式
    /// </summary>
    [Serializable]
    [Multilingual("Dimension text style", "标注文本样式", "Dimension text style", "注釈テキストスタイル")]
    public class DimensionTextStyleBase : TextStyleBase, iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // The default is stored the first time Name is read while null, so the getter
                // never returns null and assigning null brings "DimensionStyle" back on the next
                // read.
                if (_name == null)
                    _name = "DimensionStyle"; ;
                return _name;
            }
            set => _name = value;
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 样式
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Dimension text style", "样式类型", "Dimension text style", "フォントサイズ")]
        [ShowOnColumn(false)]
        public DimensionTextStyleEnum DimensionTextStyle { get; set; }
        /// <summary>
        /// 标注线颜色
        /// </summary>
        [ConfigType("Style", "样式", "Style", "スタイル")]
        [Multilingual("Line color", "标注线颜色", "Line color", "注釈線の色")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int LineColorId { get;  set; } = 0;
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // LineArrowStyleClass hides this method with new, so a call through a
            // DimensionTextStyleBase reference runs this one.
            return PubClass.Clone(this);
        }
    }

}
