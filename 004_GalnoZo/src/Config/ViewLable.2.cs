/*
 * Serializable view label that adds an ID, a name, display text, an X/Y label position, a label
 * kind and an alignment to the inherited text style. Name and DisplayText are both chosen from the
 * ElectrodePropertyNames list of PropertyNameData. The label kind defaults to Property and the
 * alignment to MidLeft, both edited as radio groups.
 */
using DormeTia;
using System;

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
        /// 名称: NX属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromList("Text", "Name", typeof(PropertyNameData), "ElectrodePropertyNames")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name becomes "View" on first read and is stored, so the getter never
                // returns null.
                if (_name == null)
                { _name = "View"; }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        string _name;
        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is whatever PubClass.Clone returns for this instance.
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
