/*
 * Holds the settings of one label on an electrode assembly drawing: an ID, a property name,
 * display text, an X/Y position, a label type and an alignment on the annotation, plus the text
 * styling inherited from TextStyleBase. Name falls back to "Label" when unset, and Clone hands the
 * whole object to DormeTia.PubClass.Clone so that callers can get a copy through the iClone
 * interface.
 */
using DormeTia;
using System;
using System.Reflection;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 电极总装图标签
    /// </summary>
    [Serializable]
    [Multilingual("Electrode Assembly Drawing Label", "电极总装图标签", "Electrode Assembly Drawing Label", "電極組立図ラベル")]
    public class ElectrodeAssemblyLabel : GalnoZo.Config.TextStyleBase, iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// Backing field for Name; it stays null until a value is set, and the getter treats null
        /// as unset.
        /// </summary>
        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromList("Text", "Name", typeof(PropertyNameData), "AssElectrodeAssemblyDataNames")]
        [ShowOnColumn(false)]
        public string Name {
            get
            {
                // Null is the only unset case, so an empty string is returned as it is. Assigning
                // null later makes the next read return "Label" again.
                if (_name == null)
                {
                    // The default is written into the field, so after the first read the object
                    // holds "Label" even if Name was never set.
                    _name = "Label";
                }
                return _name;
            }
            set { _name = value; }
        }
        /// <summary>
        /// Implements iClone by passing this instance to DormeTia.PubClass.Clone; the result is
        /// typed object, so callers must cast it back to ElectrodeAssemblyLabel.
        /// </summary>
        public object Clone()
        {
            return DormeTia.PubClass.Clone(this);
        }
        /// <summary>
        /// 显示文字
        /// <para>中文：位置, 英文：Position，日文：位置</para>
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "显示文本", "View Position", "ビューの位置")]
        [SingleFromList("DisplayText", "DisplayText", typeof(PropertyNameData), "AssElectrodeAssemblyDataNames")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }
        /// <summary>
        /// 标签位置x
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position X", "标签位置X", "Label Position X", "ラベルの位置 X")]
        [ShowOnColumn(false)] 
        public double LabelPositionX { get; set; }

        /// <summary>
        /// 标签位置y
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position Y", "标签位置Y", "Label Position Y", "ラベルの位置 Y")]
        [ShowOnColumn(false)] 
        public double LabelPositionY { get; set; }
        /// <summary>
        /// 标签类别
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Type", "标签类别", "Label Type", "タグカテゴリ")]
        [RadioFromEnum]
        [ShowOnColumn(false)]
        public ViewLableTypeEnum ViewLableType { get; set; } = ViewLableTypeEnum.Property;

        /// <summary>
        /// 注释上的对齐位置
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Alignment position on the annotation", "注释上的对齐位置", "Alignment position on the annotation", "コメント上の位置合わせ")]
        [RadioFromEnum]
        public AlignmentPositionNX AlignmentPosition { get; set; } = AlignmentPositionNX.MidLeft;
    }
}
