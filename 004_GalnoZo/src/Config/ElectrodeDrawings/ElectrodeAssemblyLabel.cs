/*
 * Holds the settings for one label placed on an electrode assembly drawing: an ID, the NX property
 * name it reads, its display text, an X/Y position, a label type and the alignment point on the
 * annotation. Label type starts as Property and alignment as MidLeft. Name and DisplayText choose
 * from the "AssElectrodeAssemblyDataNames" list of PropertyNameData, not the list used by the
 * column label. Every property except AlignmentPosition carries ShowOnColumn(false). Unlike the
 * column label it has no Enabled flag or width, and it adds position and alignment settings.
 * Copies come from PubClass.Clone.
 */
using DormeTia;
using Newtonsoft.Json;
using System;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 电极总装图标签
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Electrode Assembly Drawing Label", "电极总装图标签", "Electrode Assembly Drawing Label", "電極組立図ラベル")]
    public class ElectrodeAssemblyLabel: TextStyleBase, iClone
    {
        #region 字段属性

        /// <summary>
        /// Backing store for Name; it is null until first read or write, and the getter turns null
        /// into "Label".
        /// </summary>
        private string _name;

        /// <summary>
        /// ID defaults to 0, and nothing in this class constrains its value.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]

        [ShowOnColumn(false)]
        public int ID
        {
            get; set;
        }

        /// <summary>
        /// NX属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromList("Text", "Name", typeof(PropertyNameData), "AssElectrodeAssemblyDataNames")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // Lazy default: reading Name while the field is null stores and returns "Label".
                // Setting Name to null therefore makes the next read give "Label" again, while an
                // empty string is returned unchanged.
                if (_name == null)
                {
                    _name = "Label";
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns>副本</returns>
        public Object Clone()
        {

            // The copy is produced by PubClass.Clone, and its Object result must be cast back to
            // ElectrodeAssemblyLabel by the caller.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 显示文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "显示文本", "View Position", "ビューの位置")]
        [SingleFromList("DisplayText", "DisplayText", typeof(PropertyNameData), "AssElectrodeAssemblyDataNames")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 标签位置X
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position X", "标签位置X", "Label Position X", "ラベルの位置 X")]
        [ShowOnColumn(false)]
        public double LabelPositionX
        {
            // X coordinate of the label's placement, stored as given. It is 0 unless configured
            // and has no range check here.
            get; set;
        }

        /// <summary>
        /// 标签位置Y
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Position Y", "标签位置Y", "Label Position Y", "ラベルの位置 Y")]
        [ShowOnColumn(false)]
        public double LabelPositionY
        {
            // Y coordinate, paired with LabelPositionX. It is likewise 0 by default and not
            // validated.
            get; set;
        }

        /// <summary>
        /// 标签类别
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Label Type", "标签类别", "Label Type", "タグカテゴリ")]
        [RadioFromEnum]
        [ShowOnColumn(false)]
        public ViewLableTypeEnum ViewLableType { get; set; } = ViewLableTypeEnum.Property;

        /// <summary>
        /// 对齐位置
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Alignment position on the annotation", "注释上的对齐位置", "Alignment position on the annotation", "コメント上の位置合わせ")]
        [RadioFromEnum]
        public AlignmentPositionNX AlignmentPosition { get; set; } = AlignmentPositionNX.MidLeft;

        #endregion
    }
}
