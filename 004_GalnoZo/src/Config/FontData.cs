/*
 * Names one font entry for the configuration: an ID, a name and a FontTypeEnum value. Cloning is
 * done by PubClass.Clone. TextStyleBase refers to this type, by its Name property and the list
 * name "Fonts", in its FontName attribute.
 */
using System;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 字体数据包
    /// </summary>
    [Serializable]
    [Multilingual("Font Data", "字体数据包", "Font Data", "フォントパケット")]
    public class FontData: iClone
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
                // A null name is replaced by "Font" and stored, so reads never return null.
                if (_name == null)
                    _name = "Font"; ;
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
            return PubClass.Clone(this);
        }
        /// <summary>
        /// 字体类型
        /// </summary>
        public FontTypeEnum FontType { get; set; }
    }
}
