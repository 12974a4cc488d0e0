/*
 * Holds the serializable mould design settings: a root configuration with four lists of
 * sub-configurations, plus scalar part assembly and part drawing settings. Attributes on each
 * property carry labels in four languages, a group name, and where set a numeric range or a column
 * flag. Each list property names a loader class through CallbackAttribute. Each loader's static
 * LoadDataStaticMethod returns a default list, mostly by forwarding to ConfigData. Both cloneable
 * types delegate Clone to PubClass.Clone, and MouldVarConfig's Name is an alias of AttributesName.
 */
using DormeTia;
using System.Collections.Generic;
using System.ComponentModel;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 模具设计配置文件
    /// </summary>
    [Serializable, MultilingualAttribute("Mould Design", "模具设计", "Mould Design", "金型設計")]
    public class MouldDesignConfig : iClone
    {
        /// <summary>
        /// 模具配置参数集合
        /// </summary>
        [MultilingualAttribute("Mould Variables", "模具变量", "Mould Variables", "金型変数"),
         CallbackAttribute(typeof(LoadMouldVarConfigData))]
        public List<MouldVarConfig> MouldVarConfigs { get; set; }
        /// <summary>
        /// List of default part property entries. Its CallbackAttribute points at
        /// LoadPartPropertyDefaultConfigData below, whose static method forwards to
        /// ConfigData.InitPartPropertyDefaultConfigs. The list starts empty in the constructor and
        /// holds only what is later assigned or added.
        /// </summary>
        [MultilingualAttribute("Part Property Defaults", "零件属性默认配置", "Part Property Defaults", "部品属性の既定値"),
         CallbackAttribute(typeof(LoadPartPropertyDefaultConfigData))]
        public List<PartPropertyDefaultConfig> PartPropertyDefaultConfigs { get; set; }
        /// <summary>
        /// List of named part assembly templates. Each template carries its own naming templates
        /// and automatic assembly rules, so this property is the root of three nested list levels.
        /// Its default content comes from LoadPartAssemblyTemplates, which forwards to
        /// ConfigData.InitPartAssemblyTemplates.
        /// </summary>
        [MultilingualAttribute("Part Assembly Templates", "零件装配模板", "Part Assembly Templates", "部品組立テンプレート"),
         CallbackAttribute(typeof(LoadPartAssemblyTemplates))]
        public List<PartAssemblyTemplate> PartAssemblyTemplates { get; set; }

        /// <summary>
        /// 零件制图首选1:1比例
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Prefer 1:1 Scale", "优先使用1:1比例", "Prefer 1:1 Scale", "1:1尺度を優先")]
        public bool PartDrawingPreferScaleOneToOne { get; set; }

        /// <summary>
        /// 零件制图模板集合
        /// </summary>
        [MultilingualAttribute("Part Drawing Templates", "零件制图模板", "Part Drawing Templates", "部品図面テンプレート"),
         CallbackAttribute(typeof(LoadPartDrawingTemplateConfigData))]
        public List<PartDrawingTemplateConfig> PartDrawingTemplates { get; set; }

        /// <summary>
        /// 编号
        /// </summary>
        [MultilingualAttribute("Number", "编号", "Number", "番号"), ShowOnColumn(false)]
        public int ID { get; set; } = 1;
        /// <summary>
        /// 配置名称
        /// </summary>
        public string Name { get; set; } = "MouldDesign";

        /// <summary>
        /// 移动多余实体到指定图层
        /// </summary>
        [ConfigTypeAttribute("Part Assembly", "零件装配", "Part Assembly", "部品組立"),
         MultilingualAttribute("Move Additional Bodies To Layer", "多余实体移动图层", "Move Additional Bodies To Layer", "追加ボディの移動先レイヤー"),
         IntegerDoubleRange(0, 256, 0, false, 1)]
        public int PartAssemblyMoveLayer { get; set; } = 2;

        /// <summary>
        /// 创建组件时将工作坐标移动到零件顶面中心
        /// </summary>
        [ConfigTypeAttribute("Part Assembly", "零件装配", "Part Assembly", "部品組立"),
         MultilingualAttribute("Move WCS To Part Top Center", "创建时移动工作坐标到零件顶面中心", "Move WCS To Part Top Center", "作成時にWCSを部品上面中心へ移動")]
        public bool PartAssemblyMoveWcs { get; set; } = true;

        /// <summary>
        /// 组件创建时默认应用的引用集
        /// </summary>
        [ConfigTypeAttribute("Part Assembly", "零件装配", "Part Assembly", "部品組立"),
         MultilingualAttribute("Reference Set", "引用集", "Reference Set", "参照セット")]
        public string PartAssemblyReferenceSetName { get; set; } = "MODEL";

        /// <summary>
        /// 零件制图默认图框模板
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Default Template", "默认图框", "Default Template", "既定テンプレート")]
        public string DefaultPartDrawingTemplateName { get; set; } = "A4";

        /// <summary>
        /// 零件制图默认投影视角
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Projection Angle", "投影视角", "Projection Angle", "投影法"),
         OptionFromEnum]
        public SheetProjectionAngle PartDrawingProjectionAngle { get; set; } = SheetProjectionAngle.Third;

        /// <summary>
        /// 临时制图文件临时图层
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Drawing Layer", "制图工作层", "Drawing Layer", "図面作業レイヤー"),
         IntegerDoubleRange(1, 256, 0, true, 1)]
        public int PartDrawingLayer { get; set; } = 230;

        /// <summary>
        /// 制图完成后保留制图成品的工作层
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Frame Layer", "图框图层", "Frame Layer", "図枠レイヤー"),
         IntegerDoubleRange(1, 256, 0, true, 1)]
        public int PartDrawingFrameLayer { get; set; } = 230;

        /// <summary>
        /// 辅助型体用的临时工作层
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Temporary Layer", "临时对象图层", "Temporary Layer", "一時オブジェクトレイヤー"),
         IntegerDoubleRange(1, 256, 0, true, 1)]
        public int PartDrawingTempLayer { get; set; } = 231;

        /// <summary>
        /// 制图组件的父组件命名后缀
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Parent Drawing Suffix", "父制图组件后缀", "Parent Drawing Suffix", "親図面接尾辞")]
        public string PartDrawingParentSuffix { get; set; } = "_dwg";

        /// <summary>
        /// 制图零件默认应用的参考集。选择None则使模型为空集
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Part Reference Set", "零件引用集", "Part Reference Set", "部品参照セット")]
        public string PartDrawingReferenceSetName { get; set; } = "None";

        /// <summary>
        /// 零件制图创建尺寸时默认保留的小数位数
        /// </summary>
        [ConfigTypeAttribute("Part Drawing", "零件制图", "Part Drawing", "部品図面"),
         MultilingualAttribute("Dimension Decimal Places", "尺寸小数位", "Dimension Decimal Places", "寸法小数桁"),
         IntegerDoubleRange(0, 6, 0, false, 1)]
        public int PartDrawingDimensionDecimalPlaces { get; set; } = 2;

        /// <summary>
        /// 创建零件制图文件时是否自动添加二维码
        /// </summary>
        [ConfigTypeAttribute("Part Drawing QR Code", "零件制图二维码", "Part Drawing QR Code", "部品図面QRコード"),
         MultilingualAttribute("Add QR Code", "添加二维码", "Add QR Code", "QRコードを追加")]
        public bool PartDrawingAddQrCode { get; set; } = true;

        /// <summary>
        /// 零件制图二维码中心坐标
        /// </summary>
        [ConfigTypeAttribute("Part Drawing QR Code", "零件制图二维码", "Part Drawing QR Code", "部品図面QRコード"),
         MultilingualAttribute("QR Code Center", "二维码中心坐标", "QR Code Center", "QRコード中心")]
        public string PartDrawingQrCodeCenter { get; set; } = "30,30,0";

        /// <summary>
        /// 零件制图二维码尺寸
        /// </summary>
        [ConfigTypeAttribute("Part Drawing QR Code", "零件制图二维码", "Part Drawing QR Code", "部品図面QRコード"),
         MultilingualAttribute("QR Code Size", "二维码尺寸", "QR Code Size", "QRコードサイズ")]
        public double PartDrawingQrCodeSize { get; set; } = 20;

        /// <summary>
        /// 零件制图二维码内容模板
        /// </summary>
        [ConfigTypeAttribute("Part Drawing QR Code", "零件制图二维码", "Part Drawing QR Code", "部品図面QRコード"),
         MultilingualAttribute("QR Code Data", "二维码内容", "QR Code Data", "QRコード内容")]
        public string PartDrawingQrCodeData { get; set; } = "MouldId=<MouldId>,Id=<Id>,Description=<Description>,Catalog=<Catalog>,Materials=<Materials>,Quantity=<Quantity>,Designer=<Designer>,DesignDate=<DesignDate>";

        /// <summary>
        /// 拷贝参数
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The whole copy is delegated to PubClass.Clone with this instance. The result is
            // typed as object, so callers cast it back to MouldDesignConfig. How the nested lists
            // are copied is decided entirely inside that helper.
            return PubClass.Clone(this);
        }
        /// <summary>
        /// Creates all four list properties empty, so a new instance can be enumerated or added to
        /// without null checks. The scalar settings get their values from their property
        /// initializers instead. Because every list has a public setter, later assignment can still
        /// replace any of them, including with null.
        /// </summary>
        public MouldDesignConfig()
        {
            // Each list gets its own new instance, so two configurations built with this
            // constructor never share a list.
            MouldVarConfigs = new List<MouldVarConfig>();
            PartPropertyDefaultConfigs = new List<PartPropertyDefaultConfig>();
            PartDrawingTemplates = new List<PartDrawingTemplateConfig>();
            PartAssemblyTemplates = new List<PartAssemblyTemplate>();
        }
    }
    /// <summary>
    /// Loader named by the CallbackAttribute on MouldVarConfigs. Like every loader class in this
    /// file, it has only a static, parameterless LoadDataStaticMethod, and only the return type and
    /// data source differ between the loaders.
    /// </summary>
    public class LoadMouldVarConfigData
    {
        /// <summary>
        /// Called statically and needs no instance state. Each call returns whatever ConfigData
        /// builds at that moment.
        /// </summary>
        public static List<MouldVarConfig> LoadDataStaticMethod()
        {
            // Passes the ConfigData result straight through, with no copying, filtering or null
            // check here.
            return ConfigData.InitMouldVarConfigs();
        }
    }
    /// <summary>
    /// Loader named by the CallbackAttribute on PartPropertyDefaultConfigs in MouldDesignConfig. It
    /// follows the same single static method shape as the other loaders.
    /// </summary>
    public class LoadPartPropertyDefaultConfigData
    {
        public static List<PartPropertyDefaultConfig> LoadDataStaticMethod()
        {
            // Returns ConfigData's part property defaults unchanged, so an empty or null result
            // from there reaches the caller as is.
            return ConfigData.InitPartPropertyDefaultConfigs();
        }
    }
    /// <summary>
    /// Loader named by the CallbackAttribute on PartDrawingTemplates. It supplies that property's
    /// default drawing template list.
    /// </summary>
    public class LoadPartDrawingTemplateConfigData
    {
        public static List<PartDrawingTemplateConfig> LoadDataStaticMethod()
        {
            // Forwards to ConfigData.InitPartDrawingTemplateConfigs without modification.
            return ConfigData.InitPartDrawingTemplateConfigs();
        }
    }

    /// <summary>
    /// 零件装配模板
    /// </summary>
    [Serializable, MultilingualAttribute("Part Assembly Template", "零件装配模板", "Part Assembly Template", "部品組立テンプレート")]
    public class PartAssemblyTemplate
    {
        /// <summary>
        /// 重命名零件时在组件名称之后添加规格
        /// </summary>
        [MultilingualAttribute("Append Specification When Renaming", "重命名时附加规格", "Append Specification When Renaming", "名前変更時に仕様を追加"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public bool IsRenameAddCatalog { get; set; } = false;
        /// <summary>
        /// 组件名称后附加英文名
        /// </summary>
        [MultilingualAttribute("Append English Name", "组件名附加英文名", "Append English Name", "部品名に英語名を追加"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public bool IsComponentNameAddEnglishName { get; set; } = false;
        /// <summary>
        /// 模板名称
        /// </summary>
        [MultilingualAttribute("Template Name", "模板名称", "Template Name", "テンプレート名"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string Template { get; set; } = "标准";
        /// <summary>
        /// 组件名称附加后缀
        /// </summary>
        [MultilingualAttribute("Component Name Suffix", "组件名称后缀", "Component Name Suffix", "部品名の接尾辞"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string ComponentNameSuffix { get; set; } = string.Empty;
        /// <summary>
        /// 手动命名模板
        /// </summary>
        [MultilingualAttribute("Manual Naming Templates", "手动命名模板", "Manual Naming Templates", "手動命名テンプレート"), CallbackAttribute(typeof(LoadPartAssemblyComponentTemplates))]
        public List<PartAssemblyComponentTemplate> ComponentTemplates { get; set; } = new List<PartAssemblyComponentTemplate>();
        /// <summary>
        /// 自动装配规则
        /// </summary>
        [MultilingualAttribute("Automatic Assembly Rules", "自动装配规则", "Automatic Assembly Rules", "自動組立ルール"), CallbackAttribute(typeof(LoadAutomaticAssemblyRules))]
        public List<AutomaticAssemblyRule> AutomaticAssemblyRules { get; set; } = new List<AutomaticAssemblyRule>();
    }

    /// <summary>
    /// 零件装配组件模板
    /// </summary>
    [Serializable, MultilingualAttribute("Part Assembly Component Template", "零件装配组件模板", "Part Assembly Component Template", "部品組立コンポーネントテンプレート")]
    public class PartAssemblyComponentTemplate
    {
        /// <summary>
        /// 组件分类名称
        /// </summary>
        [MultilingualAttribute("Component Type", "组件类型", "Component Type", "コンポーネント種類"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string ComponentType { get; set; } = string.Empty;
        /// <summary>
        /// 命名规则列表
        /// </summary>
        [MultilingualAttribute("Naming Rules", "命名规则", "Naming Rules", "命名ルール"), CallbackAttribute(typeof(LoadPartAssemblyNamingRules))]
        public List<PartAssemblyNamingRule> NamingRules { get; set; } = new List<PartAssemblyNamingRule>();
    }

    /// <summary>
    /// 零件装配命名规则
    /// </summary>
    [Serializable, MultilingualAttribute("Part Assembly Naming Rule", "零件装配命名规则", "Part Assembly Naming Rule", "部品組立命名ルール")]
    public class PartAssemblyNamingRule
    {
        /// <summary>
        /// 规则文本
        /// </summary>
        [MultilingualAttribute("Rule", "规则", "Rule", "ルール"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string Rule { get; set; } = "<MouldId>";
    }

    /// <summary>
    /// 自动装配规则
    /// </summary>
    [Serializable, MultilingualAttribute("Automatic Assembly Rule", "自动装配规则", "Automatic Assembly Rule", "自動組立ルール")]
    public class AutomaticAssemblyRule
    {
        /// <summary>
        /// 多实体合并为一个组件
        /// </summary>
        [MultilingualAttribute("Combine Multiple Bodies", "多实体合并为一个零件", "Combine Multiple Bodies", "複数ボディを一つの部品に結合"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public bool CombineMultipleBodies { get; set; } = false;
        /// <summary>
        /// 根据颜色分类
        /// </summary>
        [MultilingualAttribute("Group By Color", "按颜色分类", "Group By Color", "色で分類"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public bool GroupByColor { get; set; } = false;
        /// <summary>
        /// 多图层合并为一个组件
        /// </summary>
        [MultilingualAttribute("Combine Multiple Layers", "多图层合并为一个零件", "Combine Multiple Layers", "複数レイヤーを一つの部品に結合"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public bool CombineMultipleLayers { get; set; } = false;
        /// <summary>
        /// 匹配的图层范围
        /// </summary>
        [MultilingualAttribute("Layers", "图层", "Layers", "レイヤー"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string Layers { get; set; } = string.Empty;
        /// <summary>
        /// 命中后指定的装配组
        /// </summary>
        [MultilingualAttribute("Assembly Group", "装配组", "Assembly Group", "組立グループ"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string AssemblyGroup { get; set; } = string.Empty;
        /// <summary>
        /// 命中后指定的零件命名规则
        /// </summary>
        [MultilingualAttribute("Part Naming Rule", "零件命名规则", "Part Naming Rule", "部品命名ルール"), ShowOnColumn(true), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string PartNamingRule { get; set; } = string.Empty;
    }

    /// <summary>
    /// Loader for the root PartAssemblyTemplates list, named by the CallbackAttribute on
    /// MouldDesignConfig. Unlike the component and rule loaders below, it produces whole templates,
    /// each with its own nested lists.
    /// </summary>
    public class LoadPartAssemblyTemplates
    {
        public static List<PartAssemblyTemplate> LoadDataStaticMethod()
        {
            // Returns the template list built by ConfigData.InitPartAssemblyTemplates directly to
            // the caller.
            return ConfigData.InitPartAssemblyTemplates();
        }
    }

    /// <summary>
    /// Loader named by the CallbackAttribute on PartAssemblyTemplate.ComponentTemplates, one
    /// nesting level below the root templates.
    /// </summary>
    public class LoadPartAssemblyComponentTemplates
    {
        public static List<PartAssemblyComponentTemplate> LoadDataStaticMethod()
        {
            // Defaults come from ConfigData.InitPartAssemblyComponentTemplates and are returned
            // without change.
            return ConfigData.InitPartAssemblyComponentTemplates();
        }
    }
    /// <summary>
    /// Loader named by the CallbackAttribute on PartAssemblyComponentTemplate.NamingRules. It is
    /// the one loader here that builds its data locally instead of asking ConfigData.
    /// </summary>
    public class LoadPartAssemblyNamingRules
    {
        public static List<PartAssemblyNamingRule> LoadDataStaticMethod()
        {
            // Each call returns a new list holding exactly one rule. Because
            // PartAssemblyNamingRule's initializer sets Rule to "<MouldId>", the default list
            // contains one rule whose text is "<MouldId>".
            return new List<PartAssemblyNamingRule>
            {
                new PartAssemblyNamingRule()
            };
        }
    }
    /// <summary>
    /// Loader named by the CallbackAttribute on PartAssemblyTemplate.AutomaticAssemblyRules. It
    /// provides that list's default rules.
    /// </summary>
    public class LoadAutomaticAssemblyRules
    {
        public static List<AutomaticAssemblyRule> LoadDataStaticMethod()
        {
            // Forwards to ConfigData.InitAutomaticAssemblyRules and returns its list unchanged.
            return ConfigData.InitAutomaticAssemblyRules();
        }
    }

    /// <summary>
    /// 模具配置参数实体
    /// </summary>
    [Serializable, MultilingualAttribute("Mould Variable", "模具变量", "Mould Variable", "金型変数")]
    public class MouldVarConfig : iClone
    {
        /// <summary>
        /// 编号
        /// </summary>
        [MultilingualAttribute("Number", "编号", "Number", "番号"), ShowOnColumn(false), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public int ID { get; set; } = 1;
        /// <summary>
        /// 备用属性名称
        /// </summary>
        [MultilingualAttribute("Name", "名称", "Name", "お名前"), ShowOnColumn(false), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string Name { get => AttributesName; set => AttributesName = value; }
        /// <summary>
        /// 属性名称
        /// </summary>
        [MultilingualAttribute("Attribute name", "属性名称", "Attribute name", "属性名"), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string AttributesName { get; set; }
        /// <summary>
        /// 属性值
        /// </summary>
        [MultilingualAttribute("Attribute value", "属性值", "Attribute value", "属性値"), ConfigTypeAttribute("General", "常规", "General", "通常")]
        public string AttributesValue { get; set; }
        /// <summary>
        /// 拷贝实体
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Same delegation as MouldDesignConfig.Clone. The caller receives an object and must
            // cast it to MouldVarConfig.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// Gives the entry's display text as its attribute name. Name reads and writes the same
        /// AttributesName property, so setting either one changes this result.
        /// </summary>
        public override string ToString()
        {
            // AttributesName has no initializer, so an entry whose name was never set returns null
            // here, not an empty string.
            return AttributesName;
        }
    }
}
