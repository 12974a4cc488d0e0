/*
 * Holds the program's system-wide settings as one serializable object: scalar options that
 * attributes group for an editor, lists of named templates, and a stored name for each list that
 * picks its default entry. Each Default… getter resolves its stored name against the matching list
 * on every read. It returns the first exact match, or else the list's first entry, so a stale or
 * empty name still yields a template when the list has one. The nested loader classes named by the
 * Callback attributes fill the lists, each passing on a ConfigData initializer's result. Name
 * libraries such as fonts and property names are read from ConfigData on first access, cached per
 * instance and kept out of XML by XmlIgnore, while the constructor gives every template list an
 * empty instance that the resolving getters rely on.
 */
using DormeTia;
using GalnoZo.Config.OtherAttribute;
using GalnoZo.Config.Report;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    /// <summary>
    /// 系统配置
    /// </summary>
    [Serializable]
    [Multilingual("Pritarix System Config", "模士登系统配置", "Pritarix System Config", "Pritarixシステム設定Comment")]
    public class SystemConfig
    {
        /// <summary>
        /// Backing store for MouldDesignConfigs. Its getter and its setter both replace null with a
        /// new list, so code that goes through the property never sees null here.
        /// </summary>
        private List<MouldDesignConfig> mouldDesignConfigs;
        /// <summary>
        /// Cache for ElectrodePropertyNames. Null means ConfigData.LoadPropertyNames has not yet
        /// been asked for this instance, and only that getter assigns the field.
        /// </summary>
        private List<PropertyNameData> electrodePropertyNames;
        /// <summary>
        /// Cache for AssElectrodeAssemblyDataNames, filled by
        /// ConfigData.LoadAssElectrodeAssemblyDataNames on the first read of the property.
        /// </summary>
        private List<PropertyNameData> _assElectrodeAssemblyDataNames;
        /// <summary>
        /// Cache for AssElectrodeAssemblyListNames. It stays null until that property is read,
        /// because nothing else in this class touches it.
        /// </summary>
        private List<PropertyNameData> _assElectrodeAssemblyListNames;
        /// <summary>
        /// Cache for Fonts. It holds the list from ConfigData.LoadNxFontData once Fonts has been
        /// read on this instance.
        /// </summary>
        private List<FontData> fonts;
        /// <summary>
        /// Cache for ElectrodeReportLabelPropertys, filled lazily by its getter from
        /// ConfigData.LoadElectrodeReportLabelPropertys.
        /// </summary>
        private List<PropertyNameData> electrodeReportLabelPropertys;
        /// <summary>
        /// Cache for ElectrodeTableColumnPropertys, filled lazily by its getter from
        /// ConfigData.LoadElectrodeTableColumnPropertys.
        /// </summary>
        private List<PropertyNameData> electrodeTableColumnPropertys;
        /// <summary>
        /// Cache for MeasurementResultPropertys, filled lazily by its getter from
        /// ConfigData.LoadMeasurementResultPropertys.
        /// </summary>
        private List<PropertyNameData> measurementResultPropertys;
        /// <summary>
        /// Cache for ProgramBillPropertys. Unlike the other caches it holds
        /// ProgramBillPropertyNameData items, and it is filled from
        /// ConfigData.LoadProgramBillPropertys.
        /// </summary>
        private List<ProgramBillPropertyNameData> programBillPropertys;

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Passes the whole instance to PubClass.Clone and returns that result typed as object,
            // so a caller that needs a SystemConfig must cast it.
            return PubClass.Clone(this);
        }

        /// <summary>
        /// 默认电极基准台
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default electrode base template", "默认电极基准台模板", "Default electrode base template", "デフォルト電極リファレンステンプレート")]
        [SingleFromList("Name", "Name", typeof(ElectrodeBaseConfig), "ElectrodeBaseTemplateConfigs")]
        public string DefaultElectrodeBaseConfigName { get; set; }

        /// <summary>
        /// 默认电极基准台
        /// </summary>
        public ElectrodeBaseConfig DefaultElectrodeBaseConfig
        {
            // Resolved again on every read from DefaultElectrodeBaseConfigName and
            // ElectrodeBaseTemplateConfigs. Nothing is cached, so a change to either one shows up
            // on the next read.
            get
            {
                // Exact, case-sensitive comparison of each entry's Name with the stored name, and
                // the earliest entry in list order wins. Example: with entries named "A", "B", "B"
                // and the stored name "B", the entry at index 1 is returned.
                var config = ElectrodeBaseTemplateConfigs.Where(f => f.Name == DefaultElectrodeBaseConfigName).FirstOrDefault();
                // Null here means no entry matched. That includes a null stored name when no entry
                // has a null Name, and any name that differs only in letter case.
                if (config != null)
                {
                    return config;
                }
                // Fallback when nothing matched. With entries "A" and "B" and a stored name of "b"
                // or "X", entry "A" is returned, and an empty list gives null. From the result
                // alone, callers cannot tell whether the stored name matched.
                return ElectrodeBaseTemplateConfigs.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认电极图纸配置数据
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default electrode drawing template", "默认电极图纸模板", "Default electrode drawing template", "デフォルトの電極図面テンプレート")]
        [SingleFromList("Name", "Name", typeof(ElectrodeDrawingConfig), "ElectrodeDrawingConfigs")]
        public string DefaultElectrodeDrawingConfigName { get; set; }

        /// <summary>
        /// 默认电极图纸配置数据
        /// </summary>
        public ElectrodeDrawingConfig DefaultElectrodeDrawingConfig
        {
            // Same resolve-then-fallback rule as DefaultElectrodeBaseConfig, applied to
            // ElectrodeDrawingConfigs and DefaultElectrodeDrawingConfigName.
            get
            {
                // Where throws ArgumentNullException if ElectrodeDrawingConfigs has been set to
                // null, because this list's auto-property setter accepts null. An entry that is
                // itself null throws NullReferenceException on f.Name.
                var config = ElectrodeDrawingConfigs.Where(f => f.Name == DefaultElectrodeDrawingConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // Returns the first drawing config when DefaultElectrodeDrawingConfigName is null,
                // unknown or differs in case, and returns null only when the list is empty.
                return ElectrodeDrawingConfigs.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认电极报表模板
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default Electrode Report Template", "默认电极报表模板", "Default Electrode Report Template", "デフォルト電極レポートテンプレート")]
        [SingleFromList("Name", "Name", typeof(ElectrodeReportTemplate), "ElectrodeReportTemplates")]
        public string DefaultElectrodeReportTemplateName { get; set; }

        /// <summary>
        /// 默认电极报表模板
        /// </summary>
        public ElectrodeReportTemplate DefaultElectrodeReportTemplate
        {
            // Resolves DefaultElectrodeReportTemplateName against ElectrodeReportTemplates, with
            // the same first-match-or-first-entry rule as the other Default… getters.
            get
            {
                // The lambda reads DefaultElectrodeReportTemplateName for each element it tests.
                // FirstOrDefault stops the scan at the first hit, so later templates with the same
                // name are never examined.
                var config = ElectrodeReportTemplates.Where(f => f.Name == DefaultElectrodeReportTemplateName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // Falls back to the first report template, or null when ElectrodeReportTemplates
                // is empty.
                return ElectrodeReportTemplates.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认电极检测点模板
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default electrode check point template", "默认电极检测点模板", "Default electrode check point template", "デフォルト電極検出点テンプレート")]
        [SingleFromList("Name", "Name", typeof(ElectrodeCheckPointTemplate), "ElectrodeCheckPointTemplates")]
        public string DefaultElectrodeCheckPointTemplateConfigName { get; set; }

        /// <summary>
        /// 默认电极检测点模板
        /// </summary>
        public ElectrodeCheckPointTemplate DefaultElectrodeCheckPointTemplateConfig
        {
            // Resolves DefaultElectrodeCheckPointTemplateConfigName against
            // ElectrodeCheckPointTemplates on every read.
            get
            {
                // Matches on Name only. Unlike GetPartCheckPointTemplate, there is no
                // case-insensitive or type-based second attempt for electrode check point
                // templates.
                var config = ElectrodeCheckPointTemplates.Where(f => f.Name == DefaultElectrodeCheckPointTemplateConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // With no exact match, the first electrode check point template is used, or null
                // if the list holds none.
                return ElectrodeCheckPointTemplates.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认电极测量结果配置模板
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default Electrode Measurement Result template", "默认电极测量结果配置模板", "Default Electrode Measurement Result template", "デフォルト電極測定結果設定テンプレート")]
        [SingleFromList("Name", "Name", typeof(MeasurementResultTepmlate), "MeasurementResultTepmlates")]
        public string DefaultElectrodeMeasurementResultConfigName { get; set; }

        /// <summary>
        /// 默认电极测量结果配置模板
        /// </summary>
        public MeasurementResultTepmlate DefaultElectrodeMeasurementResultConfig
        {
            // Resolves DefaultElectrodeMeasurementResultConfigName against
            // MeasurementResultTepmlates on every read.
            get
            {
                // Example: with templates "M1" and "M2" and the stored name "M2", the second
                // template is returned. With the stored name "m2", the comparison fails and the
                // fallback below applies.
                var config = MeasurementResultTepmlates.Where(f => f.Name == DefaultElectrodeMeasurementResultConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // Fallback to the first measurement result template, so a freshly constructed
                // instance whose list is still empty returns null.
                return MeasurementResultTepmlates.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认零件检测点配置模板
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default part check point template", "默认零件检测点模板", "デフォルトの部品検出ポイントテンプレート")]
        [SingleFromList("Name", "Name", typeof(PartCheckPointTemplate), "PartCheckPointTemplates")]
        public string DefaultPartCheckPointTemplateConfigName { get; set; }

        /// <summary>
        /// 默认零件检测点配置模板
        /// </summary>
        public PartCheckPointTemplate DefaultPartCheckPointTemplateConfig
        {
            // Resolves DefaultPartCheckPointTemplateConfigName against PartCheckPointTemplates.
            // GetPartCheckPointTemplate below picks from the same list by enum value instead of by
            // this stored name.
            get
            {
                // Exact, case-sensitive match. For the same text, this lookup and the
                // case-insensitive first pass of GetPartCheckPointTemplate can return different
                // templates.
                var config = PartCheckPointTemplates.Where(f => f.Name == DefaultPartCheckPointTemplateConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // Falls back to the first part check point template, or null when
                // PartCheckPointTemplates is empty.
                return PartCheckPointTemplates.FirstOrDefault();
            }
        }

        /// <summary>
        /// 根据枚举类型获取人机点位配置数据
        /// </summary>
        public PartCheckPointTemplate GetPartCheckPointTemplate(PartCheckTypeEnum checkType)
        {
            // Unlike the Default… getters, a null PartCheckPointTemplates gives null here instead
            // of throwing.
            if (this.PartCheckPointTemplates == null)
            {
                return null;
            }
            // First pass looks for a template whose Name equals the enum member's name, ignoring
            // case and skipping null entries. For a member named X, a template named "x" matches
            // even if its PartCheckType is another value. A value defined by no member turns into
            // its number as text through ToString, such as "7".
            PartCheckPointTemplate partCheckPointTemplate = this.PartCheckPointTemplates.FirstOrDefault(t => t != null && string.Equals(t.Name, checkType.ToString(), StringComparison.OrdinalIgnoreCase));
            // A name match takes priority, so the type-based pass below never runs once one is
            // found.
            if (partCheckPointTemplate != null)
            {
                return partCheckPointTemplate;
            }
            // Second pass, run only when no name matched. It collects every non-null template
            // whose PartCheckType equals checkType.
            List<PartCheckPointTemplate> checkPointTemplates = this.PartCheckPointTemplates.Where(t => t != null && t.PartCheckType == checkType).ToList();
            // Returns a template only when exactly one has that type. Zero matches, or two
            // templates both typed checkType under other names, give null, so an ambiguous list
            // never yields an arbitrary pick.
            return checkPointTemplates.Count == 1 ? checkPointTemplates[0] : null;
        }

        /// <summary>
        /// 电极编程模板
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default Electrode Program Template", "默认电极编程模板", "Default Electrode Program Template", "デフォルトの電極プログラミングテンプレート")]
        [SingleFromList("Name", "Name", typeof(ElectrodeProgramTemplate), "ElectrodeProgramTemplates")]
        public string DefaultElectrodeProgramTemplateName { get; set; }

        /// <summary>
        /// 电极编程默认模板
        /// </summary>
        public ElectrodeProgramTemplate DefaultElectrodeProgramTemplate
        {
            // Resolves DefaultElectrodeProgramTemplateName against ElectrodeProgramTemplates on
            // every read, without caching.
            get
            {
                // Exact match on Name, with the first of any duplicates winning. A null
                // ElectrodeProgramTemplates makes Where throw.
                var config = ElectrodeProgramTemplates.Where(f => f.Name == DefaultElectrodeProgramTemplateName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // No match gives the first program template, and an empty list gives null.
                return ElectrodeProgramTemplates.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认程序单模板
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default Program Bill Template", "默认程序单模板", "Default Program Bill Template", "デフォルトの単一テンプレート")]
        [SingleFromList("Name", "Name", typeof(ProgramBillTemplateConfig), "ProgramBillTemplateConfigs")]
        public string DefaultProgramBillTemplateName { get; set; }

        /// <summary>
        /// 默认程序单模板
        /// </summary>
        public ProgramBillTemplateConfig DefaultProgramBillTemplate
        {
            // Resolves DefaultProgramBillTemplateName against ProgramBillTemplateConfigs.
            // DefaultProgramBillDirection is a separate setting and plays no part in this choice.
            get
            {
                // Case-sensitive exact match on the template Name, with the earliest entry in list
                // order winning.
                var config = ProgramBillTemplateConfigs.Where(f => f.Name == DefaultProgramBillTemplateName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                // Fallback to the first program bill template, or null when
                // ProgramBillTemplateConfigs is empty.
                return ProgramBillTemplateConfigs.FirstOrDefault();
            }
        }

        /// <summary>
        /// 默认程序单方向
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Default Program Bill Direction", "默认程序单方向", "Default Program Bill Direction", "デフォルトのプログラムシート方向")]
        [OptionFromEnum]
        public UnidirectionalProgram DefaultProgramBillDirection { get; set; } = UnidirectionalProgram.Vertical;

        /// <summary>
        /// CAM放电程序单配置
        /// </summary>
        public ConfigData.CamProgramBillConfig CamProgramBillConfig { get; set; } = new ConfigData.CamProgramBillConfig();

        /// <summary>
        /// 设计信息接口
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Design Information Interface", "默认设计信息接口", "Design Information Interface", "設計情報インターフェース")]
        [SingleFromList("Name", "Name", typeof(DesignInformationInterface), "DesignInformationInterfaces")]
        public string DefaultDesignInterfaceName { get; set; }

        /// <summary>
        /// 设计信息接口
        /// </summary>
        public DesignInformationInterface DefaultDesignInterface
        {
            // Resolves DefaultDesignInterfaceName against DesignInformationInterfaces each time it
            // is read.
            get
            {
                // Written as a loop, but the rule is the same as the LINQ getters: the first exact
                // ordinal match, else the first entry, else null. A null list throws from foreach,
                // and a null entry throws on designInterface.Name.
                foreach (var designInterface in DesignInformationInterfaces)
                {
                    // A null DefaultDesignInterfaceName matches an interface whose Name is also
                    // null, because == treats two nulls as equal.
                    if (designInterface.Name == DefaultDesignInterfaceName)
                    {
                        return designInterface;
                    }
                }
                // Reached only when the loop found no match, including the case of an empty list,
                // for which FirstOrDefault gives null.
                return DesignInformationInterfaces.FirstOrDefault();
            }
        }

        /// <summary>
        /// 自动化服务器配置
        /// </summary>
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [Multilingual("Automation Server Config", "自动化服务器配置", "Automation Server Config", "自動化サーバー設定")]
        [SingleFromList("Name", "Name", typeof(AutomationServerConfig), "AutomationServerConfigs")]
        public string DefaultAutomationServerConfigName { get; set; }

        /// <summary>
        /// 自动化服务器配置
        /// </summary>
        public AutomationServerConfig DefaultAutomationServerConfig
        {
            // Same loop-based resolution as DefaultDesignInterface, over AutomationServerConfigs
            // and DefaultAutomationServerConfigName.
            get
            {
                // A null AutomationServerConfigs throws here from foreach, and a null entry throws
                // on serverConfig.Name.
                foreach (var serverConfig in AutomationServerConfigs)
                {
                    if (serverConfig.Name == DefaultAutomationServerConfigName)
                    {
                        // Returns on the first match in list order, so later configs with the same
                        // name are never reached.
                        return serverConfig;

                    }
                }
                // No config named DefaultAutomationServerConfigName was found, so the first one is
                // used, or null when the list is empty.
                return AutomationServerConfigs.FirstOrDefault();
            }
        }

        /// <summary>
        /// 显示初始化更多信息
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Electrode Initialize More Information", "电极初始化更多信息", "Electrode Initialize More Information", "電極の初期化に関する詳細情報")]
        public bool ElectrodeMoreInformation { get; set; }

        /// <summary>
        /// 电极基准台配置
        /// </summary>
        [Multilingual("Electrode Base", "电极基准台", "Electrode Base", "電極基準台")]
        [Callback(typeof(LoadElectrodeBaseTemplateConfigs))]
        public List<ElectrodeBaseConfig> ElectrodeBaseTemplateConfigs { get; set; }

        /// <summary>
        /// 电极图纸配置
        /// </summary>
        [Multilingual("Electrode drawing", "电极图纸", "Electrode Drawing", "電極の図面")]
        [Callback(typeof(LoadElectrodeDrawingConfigData))]
        public List<ElectrodeDrawingConfig> ElectrodeDrawingConfigs { get; set; }

        /// <summary>
        /// 电极报表配置
        /// </summary>
        [Multilingual("Electrode Report", "电极报表", "Electrode Report", "電極レポート")]
        [Callback(typeof(LoadElectrodeReportTemplate))]
        public List<ElectrodeReportTemplate> ElectrodeReportTemplates { get; set; }

        /// <summary>
        /// 电极检测点配置
        /// </summary>
        [Multilingual("Electrode Check Point", "电极检测点", "Electrode Check Point", "電極検出点")]
        [Callback(typeof(LoadElectrodeCheckPointTemplateConfigs))]
        public List<ElectrodeCheckPointTemplate> ElectrodeCheckPointTemplates { get; set; }

        /// <summary>
        /// 测量报告配置
        /// </summary>
        [Multilingual("Measurement Report Template", "测量报告模板", "Measurement Report Template", "測定報告書テンプレート")]
        [Callback(typeof(LoadMeasurementResultTepmlateConfigs))]
        public List<MeasurementResultTepmlate> MeasurementResultTepmlates { get; set; }

        /// <summary>
        /// 零件检测点配置
        /// </summary>
        [Multilingual("Part Check Point", "零件检测点", "部品検査ポイント")]
        [Callback(typeof(LoadPartCheckPointTemplateConfigs))]
        public List<PartCheckPointTemplate> PartCheckPointTemplates { get; set; }

        /// <summary>
        /// 机床配置
        /// </summary>
        [Multilingual("Machines", "机床", "Machines", "工作機械")]
        [Callback(typeof(LoadMachineTemplate))]
        public List<MachineTemplate> MachineTemplates { get; set; }

        /// <summary>
        /// 电极编程数据
        /// </summary>
        [Multilingual("Electrode program", "电极编程", "Electrode program", "電極プログラミング")]
        [Callback(typeof(LoadElectrodeProgramTemplate))]
        public List<ElectrodeProgramTemplate> ElectrodeProgramTemplates { get; set; }

        /// <summary>
        /// 程序单配置
        /// </summary>
        [Multilingual("Program Bill", "程序单", "Program Bill", "プログラムシートテンプレート")]
        [Callback(typeof(LoadProgramBillTemplateConfig))]
        public List<ProgramBillTemplateConfig> ProgramBillTemplateConfigs { get; set; }

        /// <summary>
        /// 设计信息接口
        /// </summary>
        [Multilingual("Design Information Interface", "设计信息接口", "Design Information Interface", "設計情報インターフェース")]
        [Callback(typeof(LoadDesignInformationInterface))]
        public List<DesignInformationInterface> DesignInformationInterfaces { get; set; }

        /// <summary>
        /// 服务器配置
        /// </summary>
        [Multilingual("Server Configuration", "服务器配置", "Server Configuration", "サーバーの設定")]
        [Callback(typeof(LoadAutomationServerConfigs))]
        public List<AutomationServerConfig> AutomationServerConfigs { get; set; }

        /// <summary>
        /// 模具设计
        /// </summary>
        [Multilingual("Mould Design", "模具设计", "Mould Design", "金型設計")]
        [Callback(typeof(LoadMouldDesignConfigs))]
        public List<MouldDesignConfig> MouldDesignConfigs
        {
            // Creates the list on demand, so reading MouldDesignConfigs never returns null even if
            // the field was left unset.
            get
            {
                // The ?? stores the new list in the field before returning it, so items added to
                // the returned list are kept, and a second read returns the same instance.
                return mouldDesignConfigs ?? (mouldDesignConfigs = new List<MouldDesignConfig>());
            }
            set
            {
                // Assigning null, whether from code or from a deserializer, stores a fresh empty
                // list instead. This keeps the getter's result non-null.
                this.mouldDesignConfigs = value ?? new List<MouldDesignConfig>();
            }
        }

        /// <summary>
        /// 模具变量（旧版兼容）
        /// </summary>
        [XmlArray("MouldVarConfigs"), XmlArrayItem("MouldVarConfig")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public MouldVarConfig[] LegacyMouldVarConfigs { get; set; }

        /// <summary>
        /// 零件属性设置配置（旧版兼容）
        /// </summary>
        [XmlArray("PartPropertyDefaultConfigs"), XmlArrayItem("PartPropertyDefaultConfig")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public PartPropertyDefaultConfig[] LegacyPartPropertyDefaultConfigs { get; set; }

        /// <summary>
        /// 只生成Part文件
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Export Part Only", "只生成Part文件", "Export Part Only", "Partのみをエクスポート")]
        public bool ExportPartOnly { get; set; }

        /// <summary>
        /// 电极导出到其它路径
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Electrode Export to other path", "电极导出到其它路径", "電極を他のパスにエクスポートする")]
        public string ElectrodeExportOtherPath { get; set; }

        /// <summary>
        /// 电极出图工件PRT导出目录
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Drawing workpiece PRT export directory", "电极出图工件PRT导出目录", "放電図ワークPRT出力先")]
        public string ElectrodeDrawingWorkpieceExportDirectory { get; set; }

        /// <summary>
        /// 上传后保留3D文件(.mtp)
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Keep 3D files after uploading(.mtp)", "上传后保留3D文件(.mtp)", "アップロード後に3Dファイルを保持する(.mtp)")]
        public bool KeepMTPFilesAfterUploading { get; set; }

        /// <summary>
        /// 上传后保留程序数据文件(.ncd)
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Keep program data files after uploading(.ncd)", "上传后保留程序数据文件(.ncd)", "アップロード後にプログラムデータファイルを保持する(.ncd)")]
        public bool KeepProgramDataFilesAfterUploading { get; set; }

        /// <summary>
        /// 导出单个CAM Stp文件
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Export a single CAM Stp file", "导出单个CAM Stp文件", "単一のCAM Stpファイルをエクスポートする")]
        public bool ExportSingleCAMStp { get; set; }

        /// <summary>
        /// 导出PDF文件
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Export PDF file", "导出PDF文件", "PDFファイルをエクスポートする")]
        public bool ExportPdf { get; set; }

        /// <summary>
        /// 上传3d电极小图
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Upload small 3D electrode images", "上传3d电极小图", "3D電極小画像をアップロード")]
        public UploadelectrodethumbnailEnum Uploadelectrodethumbnail { get; set; }

        /// <summary>
        /// 上传电极文件到服务器
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Upload Electrode Data", "上传电极数据", "Upload Electrode Data", "電極データをアップロードする")]
        public bool UploadElectrodeData { get; set; }

        /// <summary>
        /// 加载服务端系统配置
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Load the server system configuration", "加载服务端系统配置", "Load the server system configuration", "サーバーシステム設定を読み込む")]
        public bool IsLodingServerSystemConfig { get; set; }

        /// <summary>
        /// 上传电极物料单数据
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Upload Materials And Print", "上传物料并打印", "Upload Materials And Print", "資料をアップロードして印刷する")]
        public bool UploadMaterialsAndPrint { get; set; }

        /// <summary>
        /// 选择任务类型
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Task order", "选择任务单", "タスクオーダー")]
        [XmlIgnore]
        public MESTaskTypeEnum MESTaskType
        {
            // The enum is kept as an int in _MESTaskType. The cast performs no range check, so an
            // int that matches no MESTaskTypeEnum member comes back as an undefined enum value
            // rather than an error.
            get { return (MESTaskTypeEnum)this._MESTaskType; }
            // Stores the enum's underlying value in _MESTaskType. That field is what gets
            // persisted, because this property is marked XmlIgnore.
            set { this._MESTaskType = (int)value; }
        }

        /// <summary>
        /// Public field, so XmlSerializer, which writes public fields, saves the task type through
        /// it. The starting value 0 reads back through MESTaskType as whatever MESTaskTypeEnum
        /// member has the underlying value 0.
        /// </summary>
        public int _MESTaskType = 0;

        /// <summary>
        /// 电极属性名称库
        /// </summary>
        [Multilingual("Electrode Property Name", "电极属性名称库", "Electrode Property Name", "プロパティ名ライブラリ")]
        [XmlIgnore]
        public List<PropertyNameData> ElectrodePropertyNames
        {
            // Get-only and XmlIgnore, so the list is never written to or read from the XML. Only
            // ConfigData produces it.
            get
            {
                // Uses a null check rather than a flag, so if ConfigData.LoadPropertyNames returns
                // null, the next read calls it again.
                if (this.electrodePropertyNames == null)
                {
                    // Loaded at most once per instance while the loader returns a non-null list.
                    // Another SystemConfig instance runs its own load.
                    this.electrodePropertyNames = ConfigData.LoadPropertyNames();
                }
                // Returns the cached list itself, so a caller that adds or removes items changes
                // what every later read on this instance sees.
                return this.electrodePropertyNames;
            }
        }

        /// <summary>
        /// EDM总装属性名称库
        /// </summary>
        [Multilingual("EDM Assembly attribute Name", "EDM总装图属性名称库", "EDM Assembly data Name", "EDM組立図属性名")]
        [XmlIgnore]
        public List<PropertyNameData> AssElectrodeAssemblyDataNames
        {
            // Same lazy pattern as ElectrodePropertyNames, backed by
            // _assElectrodeAssemblyDataNames.
            get
            {
                if (this._assElectrodeAssemblyDataNames == null)
                {
                    // The first read pays the cost of
                    // ConfigData.LoadAssElectrodeAssemblyDataNames, and later reads return the
                    // stored list.
                    this._assElectrodeAssemblyDataNames = ConfigData.LoadAssElectrodeAssemblyDataNames();
                }
                return this._assElectrodeAssemblyDataNames;
            }
        }

        /// <summary>
        /// EDM总装列表名称库
        /// </summary>
        [Multilingual("EDM list data Name", "EDM总装列表名称库", "EDM list data Name", "EDM組立リスト名")]
        [XmlIgnore]
        public List<PropertyNameData> AssElectrodeAssemblyListNames
        {
            // Lazily loaded and excluded from XML like the other name libraries, backed by
            // _assElectrodeAssemblyListNames.
            get
            {
                if (this._assElectrodeAssemblyListNames == null)
                {
                    // Filled from ConfigData.LoadAssElectrodeAssemblyListNames only when the cache
                    // is still null.
                    this._assElectrodeAssemblyListNames = ConfigData.LoadAssElectrodeAssemblyListNames();
                }
                return this._assElectrodeAssemblyListNames;
            }
        }

        /// <summary>
        /// 字体库
        /// </summary>
        [Multilingual("Fonts", "字体库", "Fonts", "フォントライブラリ")]
        [XmlIgnore]
        public List<FontData> Fonts
        {
            // The font library is read from ConfigData.LoadNxFontData on first access and then
            // reused for this instance.
            get
            {
                if (this.fonts == null)
                {
                    // A null result from LoadNxFontData leaves the cache empty, so the load is
                    // attempted again on the next read.
                    this.fonts = ConfigData.LoadNxFontData();
                }
                return this.fonts;
            }
        }

        /// <summary>
        /// 电极报表标签属性名称库
        /// </summary>
        [Multilingual("Electrode report label attribute library", "电极报表标签属性库", "電極レポートタグ属性ライブラリ")]
        [XmlIgnore]
        public List<PropertyNameData> ElectrodeReportLabelPropertys
        {
            // Label attribute names for electrode reports, loaded lazily and never serialized.
            get
            {
                if (this.electrodeReportLabelPropertys == null)
                {
                    // Runs ConfigData.LoadElectrodeReportLabelPropertys only while
                    // electrodeReportLabelPropertys is null.
                    this.electrodeReportLabelPropertys = ConfigData.LoadElectrodeReportLabelPropertys();
                }
                return this.electrodeReportLabelPropertys;
            }
        }

        /// <summary>
        /// 电极报表列属性名称库
        /// </summary>
        [Multilingual("Electrode report column attribute library", "电极报表列属性库", "電極レポート列属性ライブラリ")]
        [XmlIgnore]
        public List<PropertyNameData> ElectrodeTableColumnPropertys
        {
            // Column attribute names for electrode report tables, loaded on first read and kept in
            // electrodeTableColumnPropertys.
            get
            {
                if (this.electrodeTableColumnPropertys == null)
                {
                    // Filled once from ConfigData.LoadElectrodeTableColumnPropertys. A non-null
                    // result is never reloaded for this instance.
                    this.electrodeTableColumnPropertys = ConfigData.LoadElectrodeTableColumnPropertys();
                }
                return this.electrodeTableColumnPropertys;
            }
        }

        /// <summary>
        /// 测量结果属性名称库
        /// </summary>
        [Multilingual("Measurement Result Property Name", "测量结果属性名称库", "Measurement Result  Property Name", "計測結果プロパティ名")]
        [XmlIgnore]
        public List<PropertyNameData> MeasurementResultPropertys
        {
            // Measurement result property names, cached per instance and excluded from XML.
            get
            {
                if (this.measurementResultPropertys == null)
                {
                    // Loaded from ConfigData.LoadMeasurementResultPropertys the first time the
                    // cache is found null.
                    this.measurementResultPropertys = ConfigData.LoadMeasurementResultPropertys();
                }
                return this.measurementResultPropertys;
            }
        }

        /// <summary>
        /// 程序单属性名称库
        /// </summary>
        [Multilingual("Program sheet attribute name library", "程序单属性名称库", "プログラム属性名リスト")]
        [XmlIgnore]
        public List<ProgramBillPropertyNameData> ProgramBillPropertys
        {
            // Program bill property names, typed ProgramBillPropertyNameData rather than
            // PropertyNameData, loaded lazily like the other libraries.
            get
            {
                if (this.programBillPropertys == null)
                {
                    // Filled from ConfigData.LoadProgramBillPropertys only while
                    // programBillPropertys is null, and reused afterwards.
                    this.programBillPropertys = ConfigData.LoadProgramBillPropertys();
                }
                return this.programBillPropertys;
            }
        }

        /// <summary>
        /// 默认正则表达式模具编号+项目信息
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Regular Expression For Mold Number", "模具编号正则表达式", "Regular Expression For Mold Number", "金型番号の正規表現")]
        [SingleFromStrings(nameof(RegularExpressionForMoldNumberInformation), true)]
        public string RegularExpressionForMoldNumber { get; set; } = "^[A-Za-z0-9()]+";

        /// <summary>
        /// 模具编号正则表达式+项目信息
        /// </summary>
        [XmlIgnore]
        public string RegularExpressionForMoldNumberInformation { get; } = ";^[A-Za-z0-9()]+;^[A-Za-z0-9()]+\\.[A-Za-z0-9()]+;^[A-Za-z0-9()+-]+;^(.{8})";

        /// <summary>
        /// 默认正则表达式零件编号
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Regular Expression For Part Number", "零件编号正则表达式", "Regular Expression For Part Number", "部品番号の正規表現")]
        [SingleFromStrings(nameof(RegularExpressionForPartNumberInformation), true)]
        public string RegularExpressionForPartNumber { get; set; } = @"(?<pro>[A-Za-z0-9()]+)$|-(?<pro>[A-Za-z0-9()]+)-";

        /// <summary>
        /// 电极前面正则表达式
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Regular expression for electrode number prefixes", "电极编号前缀正则表达式", "電極番号接頭辞正規表現")]
        [SingleFromStrings(nameof(RegularExpressionForPartNumberInformation), true)]
        public string RegularExpressionForElectrodeNumberPrefixes { get; set; } = @"^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+";

        /// <summary>
        /// 零件编号正则表达式+项目信息
        /// </summary>
        [XmlIgnore]
        public string RegularExpressionForPartNumberInformation { get; } = @";^[A-Za-z0-9()]+_[A-Za-z0-9()]+;^[A-Za-z0-9()]+-[A-Za-z0-9()]+;^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+;^(.{12});(?<pro>[A-Za-z0-9()]+)$|-(?<pro>[A-Za-z0-9()]+)-;(?<pro>^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+);(?<=_)E\d+$";

        /// <summary>
        /// 默认电极组件的后缀
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Electrode Component Suffix", "电极组件的后缀", "Electrode Component Suffix", "電極組件の接尾辞")]
        public string ElectrodeComponentSuffix { get; set; } = "_ASM";

        /// <summary>
        /// 电极处理方式
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Electrode Management Type", "电极管理类型", "Electrode Management Type", "電極管理の種類")]
        public ElectrodeManagementTypeEnum ElectrodeManagementType { get; set; } = ElectrodeManagementTypeEnum.Layer;

        /// <summary>
        /// 打开总装配时组件是否同时打开
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Open the main assembly while opening the associated components", "打开总装配同时打开关联的组件", "Open the main assembly while opening the associated components", "アセンブリ全体を開く関連コンポーネントも開く")]
        public bool OpenAssociatedComponents { get; set; } = false;

        /// <summary>
        /// 电极总装组件名的后缀
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Suffix of electrode assembly component name", "电极总装配组件名的后缀", "Suffix of electrode assembly component name", "電極アセンブリコンポーネント名の接尾辞")]
        public string ElectrodeAssemblySuffix { get; set; } = "_ASM";

        /// <summary>
        /// 电极装配组件名称
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _ASM or {PartID} _ASM", "电极装配组件命名规则,如：{MouldID}_{PartID}_ASM或{PartID}_ASM", "Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _ASM or {PartID} _ASM", "電極組み立て部品の命名規則、例えば:{MouldID}_{Part ID}_ASMまたは{Part ID}_ASM")]
        [SingleFromStrings(nameof(ElectrodeComponentNameRuleInformation), true)]
        public string ElectrodeComponentNameRule { get; set; } = "{MouldID}_{PartID}_ASM";

        /// <summary>
        /// 电极装配组件名称规则
        /// </summary>
        [XmlIgnore]
        public string ElectrodeComponentNameRuleInformation { get; } = ";{MouldID}_{PartID}_ASM";

        /// <summary>
        /// 电极组件图层
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Electrode Component Layer", "电极组件图层", "Electrode Component Layer", "電極アセンブリレイヤー")]
        public int ElectrodeComponentLayer { get; set; } = 100;

        /// <summary>
        /// 产品图层
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Product Layer", "产品图层", "Product Layer", "製品レイヤー")]
        public int ProductLayer { get; set; } = 101;

        /// <summary>
        /// 编程组件的后缀
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Suffix of programming assembly component name", "编程总装配组件名的后缀", "Suffix of programming assembly component name", "プログラミングアセンブリコンポーネント名のサフィックス")]
        public string ProgramComponentSuffix { get; set; } = "_CAM";

        /// <summary>
        /// 编程装配组件名称
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _Pro or {PartID} _Pro", "编程装配组件命名规则,如：{MouldID}_{PartID}_Pro{PartID}_Pro", "Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _Pro or {PartID} _Pro", "電極組み立て部品の命名規則、例えば:{MouldID}_{Part ID}_Proまたは{Part ID}_Pro")]
        [SingleFromStrings(nameof(ProgramComponentNameRuleInformation), true)]
        public string ProgramComponentNameRule { get; set; } = "{MouldID}_{PartID}_Pro";

        /// <summary>
        /// 编程装配组件名称规则
        /// </summary>
        [XmlIgnore]
        public string ProgramComponentNameRuleInformation { get; } = ";{MouldID}_{PartID}_Pro";

        /// <summary>
        /// 电极设计工作目录
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Electrode Design Work Directory", "电极设计工作目录", "Electrode Design Work Directory", "電極設計作業カタログ")]
        [FolderPath]
        public string ElectrodeWorkPath { get; set; } = @"d:\";

        /// <summary>
        /// 正则表达式从模具编号提取字符作为分类文件夹名称
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("The regular expression extracts characters from the die number as category folder names, such as:", "正则表达式从模具编号提取字符作为分类文件夹名称，如：^\\D*(?<pro>(\\d{2}))", "The regular expression extracts characters from the die number as category folder names, such as:", "正規表現モールド番号から、次のような分類フォルダ名として文字を抽出します。")]
        [SingleFromStrings(nameof(WorkPathRegexInformation), true)]
        public string WorkPathRegex { get; set; } = @"^\D*(?<pro>(\d{2}))";

        /// <summary>
        /// 正则表达式从模具编号提取字符作为分类文件夹名称+项目信息
        /// </summary>
        [XmlIgnore]
        public string WorkPathRegexInformation { get; } = @";^\D*(?<pro>(\d{2}))";

        /// <summary>
        /// 电极文件夹名称
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Electrode Folder Name", "电极文件夹名称", "Electrode Folder Name", "電極フォルダ名")]
        public string ElectrodeFolderName { get; set; } = "Electrode";

        /// <summary>
        /// 程序文件夹名称
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Program Folder Name", "编程文件夹名称", "Program Folder Name", "プログラムフォルダ名")]
        public string ProgramFolderName { get; set; } = "Program";

        /// <summary>
        /// 创建电极子文件夹
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Create Electrode Subfolders", "创建电极子文件夹", "電極のサブフォルダを作成する")]
        public bool CreateElectrodeSubfolders { get; set; } = true;

        /// <summary>
        /// 电极导出Part文件夹
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Electrode Export Part Folder", "电极导出Part文件夹", "電極出力Partフォルダ")]
        public string ElectrodeExportPartFolder { get; set; } = "Part";

        /// <summary>
        /// 电极导出其它文件夹
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Electrode Export Other Folder", "电极导出其它文件夹", "電極が他のフォルダにエクスポートする")]
        public string ElectrodeExportOtherFolder { get; set; } = "Other";

        /// <summary>
        /// 电极导出CAM文件夹
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Electrode Export CAM Folder", "电极导出CAM文件夹", "電極がCAMのフォルダにエクスポートする")]
        public string ElectrodeExportCAMFolder { get; set; } = "CAM";

        /// <summary>
        /// 电极导出检测点文件夹
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Electrode Export Check Point Folder", "电极导出检测点文件夹", "電極エクスポートチェックポイントフォルダ")]
        public string ElectrodeExportCheckPointFolder { get; set; } = "CheckPoint";

        /// <summary>
        /// 电极导出NC程序文件夹
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Electrode Export NC Program Folder", "电极导出NC程序文件夹", "電極出力NCプログラムフォルダ")]
        public string ElectrodeExportNcProgramFolder { get; set; } = "NcProgram";

        /// <summary>
        /// 上传成功后删除本地导出文件
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Delete local export files after uploading(.coo、.pdf、.cpt、.mat、.xlsx、.stp)", "上传成功后删除本地导出文件(.coo、.pdf、.cpt、.mat、.xlsx、.stp)", "アップロード成功後にローカルのエクスポートファイルを削除する(.coo、.pdf、.cpt、.mat、.xlsx、.stp)")]
        public bool DeleteLocalExportFilesAfterUpload { get; set; } = false;

        /// <summary>
        /// 导出完等待时间(秒)
        /// </summary>
        [ConfigType("Electrode file storage", "电极文件存储", "電極ファイルの保存")]
        [Multilingual("Export waiting time (seconds)", "导出等待时间(秒)", "エクスポート待ち時間（秒）")]
        [IntegerDoubleRange(1, 101, 0, true, 1)]
        public int ExportWaitTimeSecond { get; set; } = 0;

        /// <summary>
        /// 一次上传数据大小
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Single Upload Data Size", "一次上传数据大小", "Single Upload Data Size", "1回のデータアップロードサイズ")]
        public int SingleUploadDataSize { get; set; } = 524288000;

        /// <summary>
        /// 快捷路径
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Fast Path", "快捷路径", "Fast Path", "ショートカットパス")]
        [NotAllowNothing]
        public string FastPath { get; set; } = @"C:\;D:\;www.baidu.com;www.taobao.com;www.jd.com";

        /// <summary>
        /// 坐标方位名称
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Coordinate Names", "坐标方位名称", "Coordinate Names", "ショートカットパス")]
        [NotAllowNothing]
        public string CoordinateNames { get; set; } = @"Front;Back;Left;Right";

        /// <summary>
        /// 探测针名称
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Probe name", "探测针名称", "Probe name", "探針の名前")]
        [NotAllowNothing]
        public string BasicProbeStylus { get; set; } = @"D1-40;D4-20;D05BY30MM";

        /// <summary>
        /// 电极物料需求日期偏移天数
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Electrode material demand date offset days", "电极物料单需求日期偏移天数", "Electrode material demand date offset days", "電極物料単の需要日オフセット日数")]
        [IntegerDoubleRange(0, 365, 0, true, 1)]
        public int ElectrodeMaterialDemandDateDays { get; set; } = 7;

        /// <summary>
        /// 启用功能自动执行链
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Enable Function Chain", "启用功能自动执行链", "Enable Function Chain", "機能自動実行チェーンを有効にする")]
        public bool EnableFunctionChain { get; set; } = false;

        /// <summary>
        /// 电极接触面分析完成后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Contact Surface Analyze", "电极接触面分析完成后自动运行", "Next after Contact Surface Analyze", "電極接触面分析完了後の次機能")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterContactSurfaceAnalyze { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 电极物料完成后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Electrode Material", "电极物料完成后自动运行", "Next after Electrode Material", "電極物料完了後の次機能")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterElectrodeMaterial { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 电极图纸完成后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Electrode Drawing", "电极图纸完成后自动运行", "Next after Electrode Drawing", "電極図面完了後の次機能")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterElectrodeDrawing { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 电极导出完成后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Electrode Export", "电极导出完成后自动运行", "Next after Electrode Export", "電極エクスポート完了後の次機能")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterElectrodeExport { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 批量检测数据完成后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Batch Check Point", "批量检测数据完成后自动运行", "Next after Batch Check Point", "一括データ検査完了後、自動実行")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterBatchCheckPoint { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 电极检测数据完成后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Check Data", "电极检测数据完成后自动运行", "Next after Check Data", "電極検査データ完了後の次機能")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterElectrodeCheckData { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 完成批量测量报告后自动做什么
        /// </summary>
        [ConfigType("Function Chain", "功能自动执行链", "Function Chain", "機能自動実行チェーン")]
        [Multilingual("Next after Batch Measurement", "批量测量报告完成后自动运行", "Next after Batch Measurement", "一括測定レポート完了後に自動実行")]
        [OptionFromEnum]
        public FunctionChainNextEnum NextAfterBatchMeasurement { get; set; } = FunctionChainNextEnum.None;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SystemConfig()
        {
            // XmlSerializer requires a public parameterless constructor and runs it before reading
            // elements, so any list absent from the XML stays empty rather than null. Property
            // initializers, such as the default regexes, suffixes and folder names, have already
            // run by this point.
            DesignInformationInterfaces = new List<DesignInformationInterface>();
            // The Default… getters call Where or foreach on these lists, and both throw on null.
            // These assignments keep the getters usable on a fresh instance, where they return
            // null for the empty lists.
            ElectrodeDrawingConfigs = new List<ElectrodeDrawingConfig>();
            ElectrodeBaseTemplateConfigs = new List<ElectrodeBaseConfig>();
            ElectrodeCheckPointTemplates = new List<ElectrodeCheckPointTemplate>();
            MeasurementResultTepmlates = new List<MeasurementResultTepmlate>();
            PartCheckPointTemplates = new List<PartCheckPointTemplate>();
            ProgramBillTemplateConfigs = new List<ProgramBillTemplateConfig>();
            // MachineTemplates has no Default… getter in this class, but it gets an empty list
            // like the others so code reading it does not meet null.
            MachineTemplates = new List<MachineTemplate>();
            ElectrodeProgramTemplates = new List<ElectrodeProgramTemplate>();
            ElectrodeReportTemplates = new List<ElectrodeReportTemplate>();
            // AutomationServerConfigs is walked by foreach in DefaultAutomationServerConfig, which
            // throws on a null list. The empty list makes that getter return null instead.
            AutomationServerConfigs = new List<AutomationServerConfig>();
            // Goes through the null-guarding setter. The two Legacy arrays and the cached name
            // libraries are left null here.
            MouldDesignConfigs = new List<MouldDesignConfig>();
        }

        /// <summary>
        /// 加载字体名称
        /// </summary>
        public class LoadSystemFontNames
        {
            /// <summary>
            /// 静态加载
            /// </summary>
            public static List<string> LoadDataStaticMethod()
            {
                // Returns the font name strings that ConfigData.LoadSystemFonts builds. Each
                // nested loader exposes a public static LoadDataStaticMethod with no parameters,
                // differing only in return type.
                return ConfigData.LoadSystemFonts();
            }
        }

        /// <summary>
        /// 加载系统打印机
        /// </summary>
        public class LoadSystemPrinter
        {
            /// <summary>
            /// 静态加载
            /// </summary>
            public static List<string> LoadDataStaticMethod()
            {
                // Returns the printer name strings from ConfigData.LoadSystemPrinter, with the
                // same static shape as the other loaders.
                return ConfigData.LoadSystemPrinter();
            }
        }
        /// <summary>
        /// 加载所有可用的电极模板
        /// </summary>
        public class LoadElectrodeBaseTemplateConfigs
        {
            /// <summary>
            /// Named by the Callback attribute on ElectrodeBaseTemplateConfigs. It holds no state,
            /// and each call asks ConfigData again.
            /// </summary>
            public static List<ElectrodeBaseConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeBaseConfig's list directly, without filtering or
                // copying it here.
                return ConfigData.InitElectrodeBaseConfig();
            }
        }

        /// <summary>
        /// 加载电极图纸配置数据
        /// </summary>
        public class LoadElectrodeDrawingConfigData
        {
            /// <summary>
            /// Named by the Callback attribute on ElectrodeDrawingConfigs.
            /// </summary>
            public static List<ElectrodeDrawingConfig> LoadDataStaticMethod()
            {
                // Passes on the result of ConfigData.InitElectrodeDrawingConfigs as is.
                return ConfigData.InitElectrodeDrawingConfigs();
            }
        }

        /// <summary>
        /// 加载电极报表模板
        /// </summary>
        public class LoadElectrodeReportTemplate
        {
            /// <summary>
            /// Named by the Callback attribute on ElectrodeReportTemplates.
            /// </summary>
            public static List<ElectrodeReportTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeReportTemplate's list directly.
                return ConfigData.InitElectrodeReportTemplate();
            }
        }

        /// <summary>
        /// 加载电极检测点模板
        /// </summary>
        public class LoadElectrodeCheckPointTemplateConfigs
        {
            /// <summary>
            /// Named by the Callback attribute on ElectrodeCheckPointTemplates.
            /// </summary>
            public static List<ElectrodeCheckPointTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeCheckPointTemplateConfig's list, which
                // GetPartCheckPointTemplate does not use; that method reads
                // PartCheckPointTemplates.
                return ConfigData.InitElectrodeCheckPointTemplateConfig();
            }
        }

        /// <summary>
        /// 加载零件检测点模板
        /// </summary>
        public class LoadPartCheckPointTemplateConfigs
        {
            /// <summary>
            /// Named by the Callback attribute on PartCheckPointTemplates, the list searched by
            /// both DefaultPartCheckPointTemplateConfig and GetPartCheckPointTemplate.
            /// </summary>
            public static List<PartCheckPointTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitPartCheckPointTemplateConfig's list directly.
                return ConfigData.InitPartCheckPointTemplateConfig();
            }
        }

        /// <summary>
        /// 加载测量结果配置模板
        /// </summary>
        public class LoadMeasurementResultTepmlateConfigs
        {
            /// <summary>
            /// Named by the Callback attribute on MeasurementResultTepmlates.
            /// </summary>
            public static List<MeasurementResultTepmlate> LoadDataStaticMethod()
            {
                // Passes on ConfigData.InitMeasurementResultTepmlateConfigs' result unchanged.
                return ConfigData.InitMeasurementResultTepmlateConfigs();
            }
        }
        /// <summary>
        /// 加载机床配置数据
        /// </summary>
        public class LoadMachineTemplate
        {
            /// <summary>
            /// Named by the Callback attribute on MachineTemplates.
            /// </summary>
            public static List<MachineTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitMachineTemplate's list directly.
                return ConfigData.InitMachineTemplate();
            }
        }

        /// <summary>
        /// 加载电极编程模板配置数据
        /// </summary>
        public class LoadElectrodeProgramTemplate
        {
            /// <summary>
            /// Named by the Callback attribute on ElectrodeProgramTemplates.
            /// </summary>
            public static List<ElectrodeProgramTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeProgramTemplate's list directly.
                return ConfigData.InitElectrodeProgramTemplate();
            }
        }

        /// <summary>
        /// 加载程序单模板配置数据
        /// </summary>
        public class LoadProgramBillTemplateConfig
        {
            /// <summary>
            /// Named by the Callback attribute on ProgramBillTemplateConfigs.
            /// </summary>
            public static List<ProgramBillTemplateConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitProgramBillTemplateConfig's list directly.
                return ConfigData.InitProgramBillTemplateConfig();
            }
        }

        /// <summary>
        /// 加载设计信息接口
        /// </summary>
        public class LoadDesignInformationInterface
        {
            /// <summary>
            /// Named by the Callback attribute on DesignInformationInterfaces.
            /// </summary>
            public static List<DesignInformationInterface> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitDesignInformationInterface's list directly.
                return ConfigData.InitDesignInformationInterface();
            }
        }

        /// <summary>
        /// 加载自动化服务器配置
        /// </summary>
        public class LoadAutomationServerConfigs
        {
            /// <summary>
            /// Named by the Callback attribute on AutomationServerConfigs.
            /// </summary>
            public static List<AutomationServerConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitAutomationServerConfig's list directly.
                return ConfigData.InitAutomationServerConfig();
            }
        }

        /// <summary>
        /// 加载模具设计配置数据
        /// </summary>
        public class LoadMouldDesignConfigs
        {
            /// <summary>
            /// Named by the Callback attribute on MouldDesignConfigs.
            /// </summary>
            public static List<MouldDesignConfig> LoadDataStaticMethod()
            {
                // A null result from ConfigData.InitMouldDesignConfigs would become an empty list
                // if assigned through the MouldDesignConfigs setter.
                return ConfigData.InitMouldDesignConfigs();
            }
        }

        /// <summary>
        /// 电极公差模板
        /// </summary>
        public class LoadElectrodeToleranceTemplateData
        {
            /// <summary>
            /// Loader for electrode tolerance templates, with the same static LoadDataStaticMethod
            /// shape as the loaders above.
            /// </summary>
            public static List<ElectrodeToleranceTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeToleranceTemplates' list directly.
                return ConfigData.InitElectrodeToleranceTemplates();
            }
        }
        /// <summary>
        /// 电极放电间隙模板
        /// </summary>
        public class LoadElectrodeGapTemplateData
        {
            /// <summary>
            /// Loader for electrode gap templates, with the shared static method shape.
            /// </summary>
            public static List<ElectrodeGapTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeGapTemplates' list directly.
                return ConfigData.InitElectrodeGapTemplates();
            }
        }

        /// <summary>
        /// 电极夹具模板
        /// </summary>
        public class LoadFixtureTemplateData
        {
            /// <summary>
            /// Loader for fixture templates, with the shared static method shape.
            /// </summary>
            public static List<FixtureTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitFixtureTemplates' list directly.
                return ConfigData.InitFixtureTemplates();
            }
        }
        /// <summary>
        /// 加载颜色配置
        /// </summary>
        public class LoadFaceColorConfigData
        {
            /// <summary>
            /// Loader for face color configs, with the shared static method shape.
            /// </summary>
            public static List<FaceColorConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitFaceColorConfig's list directly.
                return ConfigData.InitFaceColorConfig();
            }
        }
        /// <summary>
        /// 加载材质密度配置
        /// </summary>
        public class LoadMaterialDensityConfigData
        {
            /// <summary>
            /// Loader for material density configs, with the shared static method shape.
            /// </summary>
            public static List<MaterialDensityConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitMaterialDensityConfig's list directly.
                return ConfigData.InitMaterialDensityConfig();
            }
        }

        /// <summary>
        /// 加载属性转换
        /// </summary>
        public class LoadElectrodeAttributeConvertConfigData
        {
            /// <summary>
            /// Loader for electrode attribute convert configs, with the shared static method shape.
            /// </summary>
            public static List<ElectrodeAttributeConvertConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitElectrodeAttributeConvertConfig's list directly.
                return ConfigData.InitElectrodeAttributeConvertConfig();
            }
        }

        /// <summary>
        /// 加载其他属性数据
        /// </summary>
        public class LoadOtherAttributeDatas
        {
            /// <summary>
            /// Loader for other attribute data configs, with the shared static method shape.
            /// </summary>
            public static List<OtherAttributeDataConfig> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitOtherAttributeDatas' list directly.
                return ConfigData.InitOtherAttributeDatas();
            }
        }


        /// <summary>
        /// 加载其他属性模板
        /// </summary>
        public class LoadOtherAttributeTemplates
        {
            /// <summary>
            /// Loader for other attribute templates, with the shared static method shape.
            /// </summary>
            public static List<OtherAttributeTemplate> LoadDataStaticMethod()
            {
                // Returns ConfigData.InitOtherAttributeTemplates' list directly.
                return ConfigData.InitOtherAttributeTemplates();
            }
        }

    }
}
