/*
 * Holds one named, cloneable, serializable set of settings that maps design fields to part
 * attribute names and keeps semicolon-separated pick lists for those fields. Each public property
 * carries DormeTia attributes: a ConfigType group, four Multilingual labels and, on some, a
 * ShowOnColumn flag. The attribute-name properties start with fixed defaults such as MOLD_NUMBER
 * and PART_NO. The base-information properties start with two-entry lists such as Cavity;Core.
 * Name falls back to Interface when unset, and ToString returns that Name, so an unnamed object
 * still has readable text.
 */
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 设计信息接口
    /// </summary>
    [Serializable]
    [DormeTia.Multilingual("Design Information Interface", "设计信息接口", "Design Information Interface", "設計情報インターフェース")]
    public class DesignInformationInterface : iClone
    {
        /// <summary>
        /// Backing store for Name; it stays null until Name is first read or assigned. Because the
        /// class is [Serializable], a null here is saved and restored as null, and the getter then
        /// replaces it again.
        /// </summary>
        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Name", "名称", "Name", "お名前")]
        [DormeTia.ShowOnColumn(false)]
        public string Name
        {
            // The default is applied on read, not at construction, so an object created by any
            // path, deserialization included, still reports a name.
            get
            {
                // Null is the only value treated as unset; an empty string passes through
                // unchanged, so the getter never returns null but can return an empty string.
                if (_name == null)
                {
                    // Example: after Name = null, the next read stores Interface in the field and
                    // returns it, and later reads return that stored value directly.
                    _name = "Interface";
                }
                // The field itself is returned, so once the default has been written it is
                // ordinary object state and serialization saves Interface rather than null.
                return _name;
            }
            // Any value is accepted, including null; a null lasts only until the next read of Name
            // overwrites it with the default.
            set { _name = value; }
        }

        /// <summary>
        /// 复制页面
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The whole copy is delegated to PubClass.Clone and returned as object, so callers
            // must cast the result back to DesignInformationInterface.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 重写ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Goes through the Name getter rather than _name, so an unnamed object converts to
            // Interface instead of null.
            return Name;
        }

        /// <summary>
        /// 编号
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Number", "编号", "Number", "番号")]
        [DormeTia.ShowOnColumn(false)]
        public int ID { get; set; } = 1;

        /// <summary>
        /// 模具编号
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("MouldID Attribute Name", "模具编号属性名称", "MouldID Attribute Name", "モールド番号プロパティ名")]
        public string MouldIDAttributeName { get; set; } = "MOLD_NUMBER";

        /// <summary>
        /// 零件序号
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Part No Attribute Name", "零件序号属性名称", "Part No Attribute Name", "部品番号プロパティ名")]
        public string PartNoAttributeName { get; set; } = "PART_NO";

        /// <summary>
        /// 零件名称
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Part Name Attribute Name", "零件名称属性名称", "Part Name Attribute Name", "部品名プロパティ名")]
        public string PartNameAttributeName { get; set; } = "DESCRIPTION";

        /// <summary>
        /// 零件材质
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Part Material Attribute Name", "零件材质属性名称", "Part Material Attribute Name", "パーツマテリアルプロパティ名")]
        public string PartMaterialAttributeName { get; set; } = "PART_MATERIAL";

        /// <summary>
        /// 客户属性
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Customer Attribute Name", "客户属性名称", "Customer Attribute Name", "顧客属性の名前")]
        public string CustomerAttributeName { get; set; } = "CUSTOMER_NAME";

        /// <summary>
        /// 订单类型
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Order type Attribute Name", "订单类型属性名称", "Order type Attribute Name", "订单类型属性名称")]
        public string OrderTypeAttributeName { get; set; } = "Order Type";

        /// <summary>
        /// 设计者
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.Multilingual("Designer Attribute Name", "设计者属性名称", "Designer Attribute Name", "订单类型属性名称")]
        public string DesignerAttributeName { get; set; } = "DESIGNER";

        /// <summary>
        /// 零件名称基础信息
        /// </summary>
        [DormeTia.ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [DormeTia.Multilingual("Part Name Base Information", "零件名称基础信息", "Part Name Base Information", "部品名基本情報")]
        public string PartNameBaseInformation { get; set; } = "Cavity;Core";

        /// <summary>
        /// 零件材质基础信息
        /// </summary>
        [DormeTia.ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [DormeTia.Multilingual("Parts Material Base Information", "零件材质基础信息", "Parts Material Base Information", "部品マテリアル基本情報")]
        public string PartsMaterialBaseInformation { get; set; } = "718;8407";

        /// <summary>
        /// 订单类型基础信息
        /// </summary>
        [DormeTia.ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [DormeTia.Multilingual("Order Type Base Information", "订单类型基础信息", "Order Type Base Information", "注文タイプの基本情報")]
        public string OrderTypeBaseInformation { get; set; } = "New Order;Design changes";

        /// <summary>
        /// 客户基础信息
        /// </summary>
        [DormeTia.ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [DormeTia.Multilingual("Customer Base Information", "客户基础信息", "Customer Base Information", "顧客の基本情報")]
        public string CustomerBaseInformation { get; set; } = "客户甲;客户乙";

        /// <summary>
        /// 设计者基础信息
        /// </summary>
        [DormeTia.ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [DormeTia.Multilingual("Designer Base Information", "设计者基础信息", "Designer Base Information", "デザイナーの基本情報")]
        public string DesignerBaseInformation { get; set; } = "王五;赵六";

        /// <summary>
        /// 钳工基础信息
        /// </summary>
        [DormeTia.ConfigType("part information", "零件基础信息", "part information", "部品情報")]
        [DormeTia.Multilingual("Fitter Base Information", "钳工基础信息", "Fitter Base Information", "フィッターの基本情報")]
        public string FitterBaseInformation { get; set; } = "张三;李四";
    }
}
