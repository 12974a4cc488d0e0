/*
 * Defines two cloneable configuration records. OtherAttributeDataConfig links one NX attribute,
 * given by name and data type, to a Lanrelor attribute name and display name chosen from
 * ElectrodePropertyNames. OtherAttributeTemplate is a named list of such entries. In both classes
 * a null Name is replaced by a fixed default on first read, and Clone delegates to PubClass.Clone.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.Config.OtherAttribute
{
    public class OtherAttributeDataConfig : iClone
    {
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Name", "名称", "お名前"), ShowOnColumn(true)]
        public string Name
        {
            get
            {
                // A null name becomes "AttributeName" and is stored on first read.
                if (_name == null)
                {
                    _name = "AttributeName";
                }
                return _name;
            }
            set { _name = value; }
        }

        [ConfigType("General", "常规", "通常")]
        [Multilingual("NX Attribute Data Type", "NX属性数据类型", "NX属性データ型"), ShowOnColumn(false)]
        public NXAttributeDataTypeEmum NXAttributeDataType { get { return (NXAttributeDataTypeEmum)_NXAttributeDataType; }
            set { _NXAttributeDataType = (int)value; }
        }
        /// <summary>
        /// The setter above writes here; new entries start with the enum member whose value is 3.
        /// </summary>
        public int _NXAttributeDataType = 3;

        /// <summary>
        /// Both Lanrelor fields pick from the ElectrodePropertyNames list.
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Lanrelor Attribute Name", "阿牛属性名称", "Lanrelor 属性名"), SingleFromList("Text", "Name", typeof(PropertyNameData), "ElectrodePropertyNames"), ShowOnColumn(false)]
        public string LanrelorAttributeName { get; set; }
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Lanrelor Display Name", "阿牛显示名称", "Lanrelor ディスプレイ名"), SingleFromList("DisplayText", "DisplayText", typeof(PropertyNameData), "ElectrodePropertyNames"), ShowOnColumn(false)]
        public string LanrelorDisplayName { get; set; }

        public object Clone()
        {
            // The copy is made by PubClass.Clone, typed to this class.
            return PubClass.Clone<OtherAttributeDataConfig>(this);
        }
    }

   

    public class OtherAttributeTemplate : iClone
    {
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Name", "名称", "お名前"), ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name becomes "TemplateName" and is stored on first read.
                if (_name == null)
                {
                    _name = "TemplateName";
                }
                return _name;
            }
            set { _name = value; }
        }

        [Multilingual("Attribute Config", "属性配置", "属性設定")]
        [Callback(typeof(SystemConfig.LoadOtherAttributeDatas))]
        public List<OtherAttributeDataConfig> OtherAttributeDatas { get; set; }
        /// <summary>
        /// The list starts empty rather than null, so entries can be added right after
        /// construction.
        /// </summary>
        public OtherAttributeTemplate()
        {
            OtherAttributeDatas = new List<OtherAttributeDataConfig>();
        }
        public object Clone()
        {
            // The copy is made by PubClass.Clone, typed to this class.
            return PubClass.Clone<OtherAttributeTemplate>(this);
        }
    }
}
