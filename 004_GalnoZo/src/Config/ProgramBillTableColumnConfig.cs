/*
 * Describes one column of a program bill table: the property it shows, its display text, a format
 * string, its width and whether it is enabled, on top of the text styling inherited from
 * TextStyleBase. Name and DisplayText carry SingleFromList attributes that refer to
 * ProgramBillPropertyNameData members ("Text", "Name" and "DisplayText") and to a list named
 * "ProgramBillPropertys", tying each column to a property item of that type. Name defaults to
 * "View" when unset, and Enabled starts as true.
 */
using GalnoZo.Config;
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 程序单表列
    /// </summary>
    [Serializable]
    [Multilingual("Program Bill Table Column", "程序单表列", "Program Bill Table Column", "ビューラベル")]
    public class ProgramBillTableColumnConfig : TextStyleBase, iClone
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
        [Multilingual("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromList("Text", "Name", typeof(ProgramBillPropertyNameData),"ProgramBillPropertys")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // As in ProgramBillPropertyNameData.Name, a null is replaced and stored on first
                // read, here with "View", so readers never get null.
                if (_name == null)
                {
                    _name = "View";
                }
                return _name;
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Returns object through PubClass.Clone, so callers must cast the result back to
            // ProgramBillTableColumnConfig.
            return PubClass.Clone<ProgramBillTableColumnConfig>(this);
        }

        /// <summary>
        /// 显示的文本
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("View Position", "显示文本", "View Position", "ビューの位置")]
        [SingleFromList("DisplayText", "DisplayText", typeof(ProgramBillPropertyNameData), "ProgramBillPropertys")]
        [ShowOnColumn(false)]
        public string DisplayText { get; set; }

        /// <summary>
        /// 格式化字符串
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Format String", "格式文本", "Format String", "形式テキスト")]
        [ShowOnColumn(false)]
        public string FormatString { get; set; }

        /// <summary>
        /// 列宽度
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Column Width", "列宽度", "Column Width", "列の幅")]
        [ShowOnColumn(false)]
        public int Width { get; set; }

        /// <summary>
        /// 启用
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Enabled", "启用", "Enabled", "有効にする")]
        [ShowOnColumn(true)]
        public bool Enabled { get; set; } = true;
    }
}
