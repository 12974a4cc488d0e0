using System;
using System.Collections.Generic;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极属性转换配置: a named set of mappings from another program's body attribute to the
    /// add-in's own attribute.
    /// </summary>
    [Serializable]
    [Multilingual("Electrode attribute conversion", "电极属性转换", "Electrode attribute conversion", "電極属性変換")]
    public class ElectrodeAttributeConvertConfig : iClone
    {
        /// <summary>
        /// ID has no default, so a set that was never assigned a number keeps zero; only Name is
        /// shown as a column.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "名前")]
        [ShowOnColumn(true)]
        public string Name { get; set; }

        /// <summary>
        /// 属性映射
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Attribute conversions", "属性转换", "Attribute conversions", "属性変換")]
        public List<ElectrodeAttributeConvertItem> AttributeConverts { get; set; } = new List<ElectrodeAttributeConvertItem>();

        /// <summary>
        /// Clone returns object, so callers cast the result back to
        /// ElectrodeAttributeConvertConfig; the copying itself is done by PubClass.Clone.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// 一条属性映射: the value of the body attribute CustomProperties is written to NxAttributeName.
    /// </summary>
    [Serializable]
    [Multilingual("Attribute conversion", "属性转换", "Attribute conversion", "属性変換")]
    public class ElectrodeAttributeConvertItem : iClone
    {
        /// <summary>
        /// Nothing in this class ties an item's ID to its position in AttributeConverts or keeps it
        /// unique there.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "名前")]
        [ShowOnColumn(true)]
        public string Name { get; set; }

        /// <summary>
        /// 源属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Custom attribute", "自定义属性", "Custom attribute", "カスタム属性")]
        [ShowOnColumn(true)]
        public string CustomProperties { get; set; }

        /// <summary>
        /// 目标属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("NX attribute", "NX属性", "NX attribute", "NX属性")]
        [ShowOnColumn(true)]
        public string NxAttributeName { get; set; }

        /// <summary>
        /// Each mapping has its own Clone, so one item can be copied without its owning config.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }
}
