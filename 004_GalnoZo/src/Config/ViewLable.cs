/*
 * Configures one text label placed on a drawing view. It inherits text styling from TextStyleBase
 * and adds an ID, a name and display text linked to PropertyNameData entries, a label type, an X/Y
 * position, an alignment and a date format. FormatDate turns a DateTime into text. It tries
 * DateFormat, then a format given by the caller, then the current culture's short date pattern.
 * Cloning is done by PubClass.Clone.
 */
using System;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 视图标签
    /// </summary>
    [Serializable]
    [Multilingual("View Lable Config", "视图标签", "View Lable Config", "ビューラベル")]
    public class ViewLable : TextStyleBase, iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// NX属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromList("Text", "Name", typeof(PropertyNameData), "ElectrodePropertyNames")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // The first read of a null name stores "View", so Name never returns null.
                if (_name == null)
                    _name = "View"; ;
                return _name;
            }
            set => _name = value;
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is returned as object, so callers cast it back to ViewLable.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 显示文本
        /// </summary>

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "显示文本", "View Position", "ビューの位置")]
        [SingleFromList("DisplayText", "DisplayText", typeof(PropertyNameData), "ElectrodePropertyNames")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 标签类别
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Type", "标签类别", "Label Type", "タグカテゴリ")]
        [RadioFromEnum()]
        [ShowOnColumn(false)]
        public ViewLableTypeEnum ViewLableType { get; set; } = ViewLableTypeEnum.Property;

        /// <summary>
        /// 标签位置X
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position X", "标签位置X", "Label Position X", "ラベルの位置 X")]
        [ShowOnColumn(false)]
        public double LabelPositionX { get; set; }

        /// <summary>
        /// 标签位置Y
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position Y", "标签位置Y", "Label Position Y", "ラベルの位置 Y")]
        [ShowOnColumn(false)]
        public double LabelPositionY { get; set; }

        /// <summary>
        /// 日期格式化，格式例：yyyy-MM-dd HH:mm:ss 等同 .NET 的 DateTime.ToString(format)
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Date format (e.g. yyyy-MM-dd HH:mm:ss)", "日期格式（如 yyyy-MM-dd HH:mm:ss）", "Date format (e.g. yyyy-MM-dd HH:mm:ss)", "日付形式（例 yyyy-MM-dd HH:mm:ss）")]
        [ShowOnColumn(false)]
        public string DateFormat { get; set; } = string.Empty;

        /// <summary>
        /// 使用配置的日期格式格式化日期（格式为空时使用 defaultFormat）
        /// </summary>
        public string FormatDate(DateTime date, string defaultFormat = null)
        {
            // A DateFormat that is not blank takes priority and is trimmed, so " yyyy-MM-dd " is
            // used as "yyyy-MM-dd". A null, empty or whitespace DateFormat gives way to
            // defaultFormat, which may itself be null.
            string format = string.IsNullOrWhiteSpace(DateFormat) ? defaultFormat : DateFormat.Trim();
            try
            {
                // When neither format is usable, ToShortDateString is used, which follows the
                // current culture.
                return string.IsNullOrWhiteSpace(format) ? date.ToShortDateString() : date.ToString(format);
            }
            catch (System.FormatException)
            {
                // This runs when the chosen format makes DateTime.ToString throw FormatException.
                // The retry is outside the try, so a defaultFormat that ToString rejects raises
                // FormatException to the caller. Callers should pass an accepted format or none.
                return string.IsNullOrWhiteSpace(defaultFormat) ? date.ToShortDateString() : date.ToString(defaultFormat);
            }
        }

        /// <summary>
        /// 注释上的对齐位置
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Alignment position on the annotation", "注释上的对齐位置", "Alignment position on the annotation", "コメント上の位置合わせ")]
        [RadioFromEnum()]
        public AlignmentPositionNX AlignmentPosition { get; set; } = AlignmentPositionNX.MidLeft;


    }
}
