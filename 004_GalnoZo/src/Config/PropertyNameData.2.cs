/*
 * Serializable pair of an electrode property name and its display text, with Text combining both
 * for list display. ViewLable picks both its Name and its DisplayText from the
 * ElectrodePropertyNames list of this type.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// Electrict 属性名称
    /// </summary>
    [Serializable]
    [Multilingual("Electrode Property Name", "电极属性名称", "Electrode Property Name", "フォントパケット")]
    public class PropertyNameData : iClone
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
                // A null name becomes "PropertyName" on first read and is stored.
                if (_name == null)
                { _name = "PropertyName"; }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        string _name;

        /// <summary>
        /// 显示的文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Display Text", "显示的文本", "Display Text", "テキストを表示")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get
            {
                // Name is padded to 30 characters, then a space and DisplayText: "Mat" gives "Mat"
                // plus 27 spaces, a space, then the text; longer names are not cut.
                return string.Format("{0} {1}", Name.PadRight(30, ' '), DisplayText);
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The copy is whatever PubClass.Clone returns for this instance.
            return PubClass.Clone(this);
        }
    }
}
