/*
 * Holds one property name with its display text as a serializable, cloneable config item, with
 * attributes that supply labels in several languages and column-visibility flags. Name falls back
 * to a default when unset, and Text joins both strings into one aligned line.
 */
using GalnoZo.Config;
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 程序单属性字段数据对象
    /// </summary>
    [Serializable]
    [Multilingual("Electrode Property Name", "电极属性名称", "Electrode Property Name", "フォントパケット")]
    public class ProgramBillPropertyNameData : iClone
    {
        /// <summary>
        /// ID
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;
        /// <summary>
        /// 属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // Null is replaced and stored on first read, so Name never returns null even after
                // being set to null; an empty string passes through unchanged.
                if(_name == null)
                {
                    _name = "PropertyName";
                }
                return _name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// 显示的文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Display Text", "显示的文本", "Display Text", "テキストを表示")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 以文本形式展示出来
        /// </summary>
        public string Text
        {
            get
            {
                // Name is padded to 30 characters so display texts line up: Name "Mat" with
                // DisplayText "Material" gives "Mat", 27 spaces, one separating space, then
                // "Material". A Name longer than 30 is not cut, and a null DisplayText leaves the
                // line ending after the space.
                return string.Format("{0} {1}", this.Name.PadRight(30, ' '), this.DisplayText);
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copying is handed to PubClass.Clone for this type, and the result is returned as
            // object to satisfy iClone.
            return PubClass.Clone<ProgramBillPropertyNameData>(this);
        }
    }
}
