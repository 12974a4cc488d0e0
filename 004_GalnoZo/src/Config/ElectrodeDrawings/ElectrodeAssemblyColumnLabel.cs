/*
 * Holds the settings for one column of an electrode assembly drawing's label list: an ID, an
 * enabled flag that starts as true, the NX property name the column reads, the text shown for it
 * and a column width. Each property is grouped under the "General" configuration category, given
 * captions in four languages, and marked ShowOnColumn(false). Name and DisplayText offer choices
 * from the "AssElectrodeAssemblyListNames" list of PropertyNameData. Copies are made by handing
 * the object to PubClass.Clone.
 */
using DormeTia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace GalnoZo.Config.ElectrodeDrawings
{
    /// <summary>
    /// 电极总装图标签
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Electrode Assembly Drawing Label", "电极总装图标签", "Electrode Assembly Drawing Label", "電極組立図ラベル")]
    public class ElectrodeAssemblyColumnLabel : TextStyleBase, iClone
    {
        #region 字段属性

        /// <summary>
        /// Backing store for Name; it stays null until Name is read or set, and the getter replaces
        /// a null with "Label".
        /// </summary>
        private string _name;

        /// <summary>
        /// ID defaults to 0, and this class does no range or uniqueness check on it.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]

        [ShowOnColumn(false)]
        public int ID
        {
            get; set;
        }

        /// <summary>
        /// 是否启用
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Enabled", "启用", "Number", "有効にする")]
        [ShowOnColumn(false)]

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// NX属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromList("Text", "Name", typeof(PropertyNameData), "AssElectrodeAssemblyListNames")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name, whether never set or set to null, becomes "Label" on the next read
                // and is stored, so Name never returns null. An empty string is kept as is.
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

            // The copy is whatever PubClass.Clone returns for this object, typed as Object, so
            // callers cast it back.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 显示文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "显示文本", "View Position", "ビューの位置")]
        [SingleFromList("DisplayText", "DisplayText", typeof(PropertyNameData), "AssElectrodeAssemblyListNames")]

        [ShowOnColumn(false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 列宽度
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Column Width", "列宽度", "Column Width", "列の幅")]

        [ShowOnColumn(false)]
        public int Width { get; set; }
        #endregion
    }
}
