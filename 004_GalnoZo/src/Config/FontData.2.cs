/*
 * Serializable font entry with ID, name and font type. Its Name values are what
 * TextStyleBase.FontName picks from the "Fonts" list.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Font Data", "字体数据包", "Font Data", "フォントパケット")]
    public class FontData : iClone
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
                // A null name becomes "Font" on first read and is stored.
                if (_name == null)
                { _name = "Font"; }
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
        /// 字体类型
        /// </summary>
        public FontTypeEnum FontType { get; set; }
    }
}
