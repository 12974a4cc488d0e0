/*
 * Describes default properties for a part, keyed by a component name regex and carrying part name,
 * material, category, supplier, heat treatment and remark. All of these are strings that start
 * empty. ToString picks a display text from them, and Name exposes that text with a fixed
 * fallback, so the label follows the data instead of being stored. Clone defers to PubClass.Clone
 * typed as this class.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using DormeTia;
namespace GalnoZo.Config
{
    /// <summary>
    /// 零件属性默认配置模型
    /// </summary>
    [Serializable]
    [Multilingual("Part Property Default", "零件属性默认配置", "Part Property Default", "部品属性の既定値")]
    public class PartPropertyDefaultConfig : iClone
    {
        /// <summary>
        /// XmlIgnore keeps this derived value out of XML serialization. The setter discards
        /// anything assigned, so Name always reflects ToString.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                string s = ToString();
                return string.IsNullOrWhiteSpace(s) ? "PartPropertyDefault" : s;
            }
            set { }
        }
        public object Clone() => PubClass.Clone<PartPropertyDefaultConfig>(this);
        /// <summary>
        /// Returns the first non-blank value of PartName, then Material, then ComponentNameRegex.
        /// For example, a blank PartName with Material "Steel" gives "Steel". If all three are
        /// empty, the empty regex is returned and Name falls back to "PartPropertyDefault".
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(PartName)) return PartName;
            if (!string.IsNullOrWhiteSpace(Material)) return Material;
            return ComponentNameRegex;
        }
        #region 通常分类
        /// <summary>
        /// Unlike the drawing template ID, which starts at 0, this one starts at 1.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; } = 1;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Component name regex", "组件名称正则", "Component name regex", "コンポーネント名の正規表現")]
        [ShowOnColumn(true)]
        public string ComponentNameRegex { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Part name", "零件名称", "Part name", "部品名")]
        [ShowOnColumn(true)]
        public string PartName { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Material", "材质", "Material", "材質")]
        [ShowOnColumn(true)]
        public string Material { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Material category", "物料类别", "Material category", "材料カテゴリ")]
        [ShowOnColumn(true)]
        public string MaterialCategory { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Supplier", "供应商", "Supplier", "仕入先")]
        [ShowOnColumn(true)]
        public string Supplier { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Heat treatment", "热处理", "Heat treatment", "熱処理")]
        [ShowOnColumn(true)]
        public string HeatTreatment { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Remark", "备注", "Remark", "備考")]
        [ShowOnColumn(true)]
        public string Remark { get; set; } = string.Empty;
        #endregion
        
    }
}
