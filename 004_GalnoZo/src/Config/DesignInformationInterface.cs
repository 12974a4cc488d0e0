/*
 * Holds a named set of configuration values for reading design data: the names of the part
 * attributes to look up (mould number, part number, part name, material, customer, order type,
 * designer) and the preset choices offered for them. Each preset list is kept as one string with
 * semicolon-separated entries, and each default holds two entries. Every setting carries a
 * ConfigType group ("General" for attribute names, "part information" for the value lists) and a
 * Multilingual label. Copies are made through Clone, and ToString gives the Name.
 */
using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// Unlike the two template classes, ID here starts at 1 rather than 0. Both ID and Name are
    /// flagged ShowOnColumn(false), while the attribute-name and value-list settings carry no
    /// ShowOnColumn attribute at all.
    /// </summary>
    [Multilingual("Design Information Interface", "设计信息接口", "Design Information Interface", "設計情報インターフェース")]
    [Serializable]
    public class DesignInformationInterface : iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { set; get; } = 1;

        /// <summary>
        /// Stays null until Name is set or first read. Name's getter stores "Interface" here on
        /// first read, so from then on the field holds that value. Assigning null through Name only
        /// resets it until the next read.
        /// </summary>
        private string _name;

        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name { get { if (_name == null) { _name = "Interface"; }; return _name; } set { _name = value; } }

        /// <summary>
        /// 模具编号属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("MouldID Attribute Name", "模具编号属性名称", "MouldID Attribute Name", "モールド番号プロパティ名")]
        public string MouldIDAttributeName { set; get; } = "MOLD_NUMBER";

        /// <summary>
        /// 零件序号属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Part No Attribute Name", "零件序号属性名称", "Part No Attribute Name", "部品番号プロパティ名")]
        public string PartNoAttributeName { set; get; } = "PART_NO";

        /// <summary>
        /// 零件名称属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Part Name Attribute Name", "零件名称属性名称", "Part Name Attribute Name", "部品名プロパティ名")]
        public string PartNameAttributeName { set; get; } = "DESCRIPTION";

        /// <summary>
        /// 零件材质属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Part Material Attribute Name", "零件材质属性名称", "Part Material Attribute Name", "パーツマテリアルプロパティ名")]
        public string PartMaterialAttributeName { set; get; } = "PART_MATERIAL";

        /// <summary>
        /// 客户属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Customer Attribute Name", "客户属性名称", "Customer Attribute Name", "顧客属性の名前")]
        public string CustomerAttributeName { set; get; } = "CUSTOMER_NAME";

        /// <summary>
        /// 订单类型属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Order type Attribute Name", "订单类型属性名称", "Order type Attribute Name", "订单类型属性名称")]

        public string OrderTypeAttributeName { set; get; } = "Order Type";

        /// <summary>
        /// 设计者属性名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Designer Attribute Name", "设计者属性名称", "Designer Attribute Name", "订单类型属性名称")]

        public string DesignerAttributeName { set; get; } = "DESIGNER";





        /// <summary>
        /// 零件名称基础信息
        /// </summary>
        [ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [Multilingual("Part Name Base Information", "零件名称基础信息", "Part Name Base Information", "部品名基本情報")]
        public string PartNameBaseInformation { set; get; } = "Cavity;Core";


        /// <summary>
        /// 零件材质基础信息
        /// </summary>
        [ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [Multilingual("Parts Material Base Information", "零件材质基础信息", "Parts Material Base Information", "部品マテリアル基本情報")]
        public string PartsMaterialBaseInformation { set; get; } = "718;8407";

        /// <summary>
        /// 订单类型基础信息
        /// </summary>
        [ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [Multilingual("Order Type Base Information", "订单类型基础信息", "Order Type Base Information", "注文タイプの基本情報")]
        public string OrderTypeBaseInformation { set; get; } = "New Order;Design changes";

        /// <summary>
        /// 客户基础信息
        /// </summary>
        [ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [Multilingual("Customer Base Information", "客户基础信息", "Customer Base Information", "顧客の基本情報")]
        public string CustomerBaseInformation { set; get; } = "Contoso;Fabrikam";

        /// <summary>
        /// 设计者基础信息
        /// </summary>
        [ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [Multilingual("Designer Base Information", "设计者基础信息", "Designer Base Information", "デザイナーの基本情報")]
        public string DesignerBaseInformation { set; get; } = "设计员甲;设计员乙";

        /// <summary>
        /// 钳工基础信息
        /// </summary>
        [ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [Multilingual("Fitter Base Information", "钳工基础信息", "Fitter Base Information", "フィッターの基本情報")]
        public string FitterBaseInformation { set; get; } = "钳工甲;钳工乙";







        #region 基本方法

        /// <summary>
        /// Returns object, which matches the single Clone method of iClone, so callers holding an
        /// iClone get an untyped copy and must cast it back to DesignInformationInterface.
        /// </summary>
        public object Clone()
        {
            // The explicit type argument rules out this parameterless instance method, so the call
            // binds to the generic Clone<T> extension from DormeTia rather than recursing into
            // itself.
            return this.Clone<DesignInformationInterface>();
        }

        /// <summary>
        /// Returns Name, so wherever an instance is turned into text it shows its name. Because the
        /// Name getter replaces null with "Interface", this never returns null.
        /// </summary>
        public override string ToString()
        {
            // Goes through the Name property rather than _name, so an unset name is filled in as a
            // side effect of ToString.
            return Name;
        }

        #endregion
    }
}
