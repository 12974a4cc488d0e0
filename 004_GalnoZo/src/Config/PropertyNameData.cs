/*
 * Maps an electrode property name to the text displayed for it, and Text joins the two into one
 * line. ViewLable lists this type, with the list name "ElectrodePropertyNames", in its
 * SingleFromList attributes for Name and DisplayText. Cloning is done by PubClass.Clone.
 */
using System;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极属性名称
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
                // The first read of a null name stores "PropertyName", so Name, and therefore
                // Text, never sees null here.
                if (_name == null)
                    _name = "PropertyName"; ;
                return _name;
            }
            set => _name = value;
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;
        /// <summary>
        /// 显示的文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Display Text", "显示的文本", "Display Text", "テキストを表示")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }
        /// <summary>
        /// 显示的文本
        /// </summary>
        public string Text
        {
            get
            {
                // Pads Name with spaces to at least 30 characters, then adds one space and
                // DisplayText. For example, "Mat" becomes "Mat", 27 spaces, a space and the
                // display text. Longer names are not cut. A null DisplayText adds nothing after
                // the space.
                return Name.PadRight(30,' ') +" " + DisplayText;
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
