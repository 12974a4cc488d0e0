/*
 * Holds the program's system-wide settings as one serializable object. It has template lists, each
 * filled through a Callback attribute that points at a nested loader class whose static
 * LoadDataStaticMethod returns the list from ConfigData. Beside each list sits a string naming
 * which entry is the default, and each Default... getter resolves that name against its list at
 * read time. The getter returns the first entry whose Name matches, or else the list's first
 * entry, and nothing is cached, so changing either the name or the list changes the result. The
 * constructor creates every list empty, so on a fresh instance every default getter returns null
 * until the lists are filled. The remaining properties are plain values: regex patterns, folder
 * names, layer numbers, suffixes and semicolon-separated lists, whose attributes carry the
 * multilingual labels and the category each setting is shown under.
 */
namespace GalnoZo.Config
{
    using GalnoZo.CamMachining;
    using DormeTia;
    using DormeTia.Electrode;
    using DormeTia.Resource;
    using DormeTia.EntityControl;
    using DormeTia.File;
    using DormeTia.Tool;
    using DormeTia.Utility;
    using System;
    using GalnoZo.Config.Report;
    using System.Collections.Generic;
    using System.Linq;
    using GalnoZo.Design;
    using GalnoZo.Manufactureing;

    /// <summary>
    /// 系统配置
    /// </summary>
    [Serializable()]
    [Multilingual("Pritarix System Config", "模士登系统配置", "Pritarix System Config", "Pritarixシステム設定Comment")]
    public class SystemConfig
    {
        /// <summary>
        /// Clone 对象
        /// </summary>
        public object Clone()
        {
            // Clone returns object, so callers cast the result back to SystemConfig; the copying
            // itself is done entirely by PubClass.Clone on this instance.
            return PubClass.Clone(this);
        }

        #region 基本设置

        /// <summary>
        /// Stores only the Name of the chosen entry, and DefaultElectrodeBaseConfig looks up the
        /// object. The last SingleFromList argument is the list property's name as a plain string
        /// literal, so the compiler does not check it against ElectrodeBaseTemplateConfigs, unlike
        /// the nameof arguments given to SingleFromStrings further down.
        /// </summary>
        [Multilingual("Default electrode base template", "默认电极基准台模板", "Default electrode base template", "デフォルト電極リファレンステンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(ElectrodeBaseConfig), "ElectrodeBaseTemplateConfigs")]
        public string DefaultElectrodeBaseConfigName
        {
            get; set;
        }

        /// <summary>
        /// Resolved on every read, never stored. With templates named "A" and "B": the name "B"
        /// returns B. A name matching nothing, such as "C" or "B" after B was removed from the
        /// list, returns A. An empty list returns null, so callers must handle null.
        /// </summary>
        public ElectrodeBaseConfig DefaultElectrodeBaseConfig
        {
            get
            {
                // The comparison is case-sensitive ordinal string equality, and when two templates
                // share a name the earlier one in the list wins. If the list property has been set
                // to null, Where throws ArgumentNullException.
                ElectrodeBaseConfig config = ElectrodeBaseTemplateConfigs.Where(f => f.Name == DefaultElectrodeBaseConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    // Fallback for a name that matches nothing; FirstOrDefault yields null rather
                    // than throwing when the list is empty.
                    return ElectrodeBaseTemplateConfigs.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Same name-plus-lookup pairing as the base template: this string selects one entry of
        /// ElectrodeDrawingConfigs by its Name.
        /// </summary>
        [Multilingual("Default electrode drawing template", "默认电极图纸模板", "Default electrode drawing template", "デフォルトの電極図面テンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(ElectrodeDrawingConfig), "ElectrodeDrawingConfigs")]
        public string DefaultElectrodeDrawingConfigName
        {
            get; set;
        }

        /// <summary>
        /// Same resolution as DefaultElectrodeBaseConfig over ElectrodeDrawingConfigs: an exact
        /// name match first, else the first drawing template, else null.
        /// </summary>
        public ElectrodeDrawingConfig DefaultElectrodeDrawingConfig
        {
            get
            {
                ElectrodeDrawingConfig config = ElectrodeDrawingConfigs.Where(f => f.Name == DefaultElectrodeDrawingConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    return ElectrodeDrawingConfigs.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Selects the default among ElectrodeReportTemplates by Name; the element type is written
        /// with its full Report namespace here, in the list property and in the getter.
        /// </summary>
        [Multilingual("Default Electrode Report Template", "默认电极报表模板", "Default Electrode Report Template", "デフォルト電極レポートテンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(GalnoZo.Config.Report.ElectrodeReportTemplate), "ElectrodeReportTemplates")]
        public string DefaultElectrodeReportTemplateName
        {
            get; set;
        }

        /// <summary>
        /// Resolves DefaultElectrodeReportTemplateName against ElectrodeReportTemplates, falling
        /// back to the first report template, or to null when there are none.
        /// </summary>
        public GalnoZo.Config.Report.ElectrodeReportTemplate DefaultElectrodeReportTemplate
        {
            get
            {
                GalnoZo.Config.Report.ElectrodeReportTemplate config = ElectrodeReportTemplates.Where(f => f.Name == DefaultElectrodeReportTemplateName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    return ElectrodeReportTemplates.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Matched against ElectrodeCheckPointTemplates by Name in
        /// DefaultElectrodeCheckPointTemplateConfig.
        /// </summary>
        [Multilingual("Default electrode check point template", "默认电极检测点模板", "Default electrode check point template", "デフォルト電極検出点テンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(ElectrodeCheckPointTemplate), "ElectrodeCheckPointTemplates")]
        public string DefaultElectrodeCheckPointTemplateConfigName
        {
            get; set;
        }

        /// <summary>
        /// Same first-match-else-first-entry rule; the explicit this. prefix makes no difference to
        /// which list is read.
        /// </summary>
        public ElectrodeCheckPointTemplate DefaultElectrodeCheckPointTemplateConfig
        {
            get
            {
                ElectrodeCheckPointTemplate config = this.ElectrodeCheckPointTemplates.Where(f => f.Name == DefaultElectrodeCheckPointTemplateConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    return this.ElectrodeCheckPointTemplates.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Selects the default measurement result template by Name; the type and list are spelled
        /// MeasurementResultTepmlate and MeasurementResultTepmlates and must be written that way,
        /// including inside the SingleFromList string.
        /// </summary>
        [Multilingual("Default Electrode Measurement Result template", "默认电极测量结果配置模板", "Default Electrode Measurement Result template", "デフォルト電極測定結果設定テンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(MeasurementResultTepmlate), "MeasurementResultTepmlates")]
        public string DefaultElectrodeMeasurementResultConfigName
        {
            get; set;
        }

        /// <summary>
        /// Looks up MeasurementResultTepmlates by exact name, then falls back to the first entry,
        /// then to null for an empty list.
        /// </summary>
        public MeasurementResultTepmlate DefaultElectrodeMeasurementResultConfig
        {
            get
            {
                MeasurementResultTepmlate config = this.MeasurementResultTepmlates.Where(f => f.Name == DefaultElectrodeMeasurementResultConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    return this.MeasurementResultTepmlates.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Chooses the default part check point template by Name from PartCheckPointTemplates.
        /// </summary>
        [Multilingual("Default part check point template", "默认零件检测点模板", "デフォルトの部品検出ポイントテンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(PartCheckPointTemplate), "PartCheckPointTemplates")]
        public string DefaultPartCheckPointTemplateConfigName
        {
            get; set;
        }

        /// <summary>
        /// A template named "P2" is returned only when the stored name is exactly "P2"; "p2"
        /// matches nothing and falls through to the first template in the list.
        /// </summary>
        public PartCheckPointTemplate DefaultPartCheckPointTemplateConfig
        {
            get
            {
                PartCheckPointTemplate config = PartCheckPointTemplates.Where(f => f.Name == DefaultPartCheckPointTemplateConfigName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    return PartCheckPointTemplates.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Default electrode programming template, picked by Name from ElectrodeProgramTemplates.
        /// </summary>
        [Multilingual("Default Electrode Program Template", "默认电极编程模板", "Default Electrode Program Template", "デフォルトの電極プログラミングテンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(ElectrodeProgramTemplate), "ElectrodeProgramTemplates")]
        public string DefaultElectrodeProgramTemplateName
        {
            get; set;
        }

        /// <summary>
        /// Exact-name match in ElectrodeProgramTemplates, else its first entry, else null.
        /// </summary>
        public ElectrodeProgramTemplate DefaultElectrodeProgramTemplate
        {
            get
            {
                ElectrodeProgramTemplate config = ElectrodeProgramTemplates.Where(f => f.Name == DefaultElectrodeProgramTemplateName).FirstOrDefault();
                if (config != null)
                {
                    return config;
                }
                else
                {
                    return ElectrodeProgramTemplates.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Default program bill template, chosen by Name from ProgramBillTemplateConfigs.
        /// </summary>
        [Multilingual("Default Program Bill Template", "默认程序单模板", "Default Program Bill Template", "デフォルトの単一テンプレート")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(ProgramBillTemplateConfig), "ProgramBillTemplateConfigs")]
        public string DefaultProgramBillTemplateName
        {
            get; set;
        }

        /// <summary>
        /// Same lookup over ProgramBillTemplateConfigs; only the local variable name differs from
        /// the other default getters.
        /// </summary>
        public ProgramBillTemplateConfig DefaultProgramBillTemplate
        {
            get
            {
                ProgramBillTemplateConfig programBillTemplateConfig = ProgramBillTemplateConfigs.Where(f => f.Name == DefaultProgramBillTemplateName).FirstOrDefault();
                if (programBillTemplateConfig != null)
                {
                    return programBillTemplateConfig;
                }
                else
                {
                    return ProgramBillTemplateConfigs.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Default design information interface, picked by Name from DesignInformationInterfaces.
        /// </summary>
        [Multilingual("Design Information Interface", "默认设计信息接口", "Design Information Interface", "設計情報インターフェース")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(GalnoZo.Design.DesignInformationInterface), "DesignInformationInterfaces")]
        public string DefaultDesignInterfaceName
        {
            get; set;
        }

        /// <summary>
        /// Uses a foreach loop instead of Where, but the outcome is the same: the first interface
        /// whose Name equals DefaultDesignInterfaceName, else the first interface, else null. A
        /// null list here throws NullReferenceException rather than ArgumentNullException.
        /// </summary>
        public GalnoZo.Design.DesignInformationInterface DefaultDesignInterface
        {
            get
            {
                // Returning inside the loop stops at the first match, so a duplicate name later in
                // the list is never reached.
                foreach (var item in this.DesignInformationInterfaces)
                {
                    if (item.Name == DefaultDesignInterfaceName)
                    {
                        return item;
                    }
                }
                // Reached only when no name matched, including when the list is empty, in which
                // case the result is null.
                return this.DesignInformationInterfaces.FirstOrDefault();
            }
        }

        /// <summary>
        /// Names the default automation server configuration within AutomationServerConfigs.
        /// </summary>
        [Multilingual("Automation Server Config", "自动化服务器配置", "Automation Server Config", "自動化サーバー設定")]
        [ConfigType("Basic Settings", "基本设置", "General", "基本設定")]
        [SingleFromList("Name", "Name", typeof(AutomationServerConfig), "AutomationServerConfigs")]
        public string DefaultAutomationServerConfigName
        {
            get; set;
        }

        /// <summary>
        /// Same loop-based resolution as DefaultDesignInterface: the first config with an exactly
        /// equal Name, else the first config, else null.
        /// </summary>
        public AutomationServerConfig DefaultAutomationServerConfig
        {
            get
            {
                foreach (var item in this.AutomationServerConfigs)
                {
                    if (item.Name == DefaultAutomationServerConfigName)
                    {
                        return item;
                    }
                }
                return this.AutomationServerConfigs.FirstOrDefault();
            }
        }

        /// <summary>
        /// A plain flag shown under the electrode basic information category, not under Basic
        /// Settings like the properties around it.
        /// </summary>
        [Multilingual("Electrode Initialize More Information", "电极初始化更多信息", "Electrode Initialize More Information", "電極の初期化に関する詳細情報")]
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        public bool ElectrodeMoreInformation { get; set; }

        /// <summary>
        /// Each Callback attribute names the nested loader class for its list, and the element type
        /// of each list matches the return type of that loader's LoadDataStaticMethod. These lists
        /// are what the Default... getters search.
        /// </summary>
        [Multilingual("Electrode Base", "电极基准台", "Electrode Base", "電極基準台")]
        [Callback(typeof(LoadElectrodeBaseTemplateConfigs))]
        public List<GalnoZo.Config.ElectrodeBaseConfig> ElectrodeBaseTemplateConfigs { get; set; }

        /// <summary>
        /// Searched by DefaultElectrodeDrawingConfig; its loader is LoadElectrodeDrawingConfigData.
        /// </summary>
        [Multilingual("Electrode drawing", "电极图纸", "Electrode Drawing", "電極の図面")]
        [Callback(typeof(LoadElectrodeDrawingConfigData))]
        public List<ElectrodeDrawingConfig> ElectrodeDrawingConfigs { get; set; }

        /// <summary>
        /// Searched by DefaultElectrodeReportTemplate; filled through LoadElectrodeReportTemplate.
        /// </summary>
        [Multilingual("Electrode Report", "电极报表", "Electrode Report", "電極レポート")]
        [Callback(typeof(LoadElectrodeReportTemplate))]
        public List<GalnoZo.Config.Report.ElectrodeReportTemplate> ElectrodeReportTemplates { get; set; }

        /// <summary>
        /// Searched by DefaultElectrodeCheckPointTemplateConfig.
        /// </summary>
        [Multilingual("Electrode Check Point", "电极检测点", "Electrode Check Point", "電極検出点")]
        [Callback(typeof(LoadElectrodeCheckPointTemplateConfigs))]
        public List<ElectrodeCheckPointTemplate> ElectrodeCheckPointTemplates { get; set; }

        /// <summary>
        /// Searched by DefaultElectrodeMeasurementResultConfig.
        /// </summary>
        [Multilingual("Measurement Report Template", "测量报告模板", "Measurement Report Template", "測定報告書テンプレート")]
        [Callback(typeof(LoadMeasurementResultTepmlateConfigs))]
        public List<MeasurementResultTepmlate> MeasurementResultTepmlates { get; set; }

        /// <summary>
        /// Searched by DefaultPartCheckPointTemplateConfig.
        /// </summary>
        [Multilingual("Part Check Point", "零件检测点", "部品検査ポイント")]
        [Callback(typeof(LoadPartCheckPointTemplateConfigs))]
        public List<PartCheckPointTemplate> PartCheckPointTemplates { get; set; }

        /// <summary>
        /// Unlike the other lists, MachineTemplates has no default-name property or Default...
        /// getter in this class.
        /// </summary>
        [Multilingual("Machines", "机床", "Machines", "工作機械")]
        [Callback(typeof(LoadMachineTemplate))]
        public List<MachineTemplate> MachineTemplates { get; set; }

        /// <summary>
        /// Searched by DefaultElectrodeProgramTemplate.
        /// </summary>
        [Multilingual("Electrode program", "电极编程", "Electrode program", "電極プログラミング")]
        [Callback(typeof(LoadElectrodeProgramTemplate))]
        public List<ElectrodeProgramTemplate> ElectrodeProgramTemplates { get; set; }

        /// <summary>
        /// Searched by DefaultProgramBillTemplate.
        /// </summary>
        [Multilingual("Program Bill", "程序单", "Program Bill", "プログラムシートテンプレート")]
        [Callback(typeof(LoadProgramBillTemplateConfig))]
        public List<ProgramBillTemplateConfig> ProgramBillTemplateConfigs { get; set; }

        /// <summary>
        /// Searched by the foreach loop in DefaultDesignInterface.
        /// </summary>
        [Multilingual("Design Information Interface", "设计信息接口", "Design Information Interface", "設計情報インターフェース")]
        [Callback(typeof(LoadDesignInformationInterface))]
        public List<GalnoZo.Design.DesignInformationInterface> DesignInformationInterfaces { get; set; }

        /// <summary>
        /// Searched by the foreach loop in DefaultAutomationServerConfig.
        /// </summary>
        [Multilingual("Server Configuration", "服务器配置", "Server Configuration", "サーバーの設定")]
        [Callback(typeof(LoadAutomationServerConfigs))]
        public List<AutomationServerConfig> AutomationServerConfigs { get; set; }

        /// <summary>
        /// 加载系统字体(Print)
        /// </summary>
        public class LoadSystemFontNames
        {
            /// <summary>
            /// 加载系统字体(Print)
            /// </summary>
            public static List<string> LoadDataStaticMethod()
            {
                // Passes straight through to ConfigData; this loader returns plain strings rather
                // than template objects.
                return ConfigData.LoadSystemFonts();
            }
        }

        /// <summary>
        /// Same loader shape without XML docs: a static LoadDataStaticMethod that returns
        /// ConfigData's list of strings unchanged.
        /// </summary>
        public class LoadSystemPrinter
        {
            public static List<string> LoadDataStaticMethod()
            {
                return ConfigData.LoadSystemPrinter();
            }
        }

        /// <summary>
        /// 加载电极基准台配置
        /// </summary>
        public class LoadElectrodeBaseTemplateConfigs
        {
            /// <summary>
            /// 加载电极基准台配置
            /// </summary>
            public static List<ElectrodeBaseConfig> LoadDataStaticMethod()
            {
                // Returns whatever ConfigData.InitElectrodeBaseConfig produces; the result type
                // matches ElectrodeBaseTemplateConfigs, whose Callback points here.
                return ConfigData.InitElectrodeBaseConfig();
            }
        }

        /// <summary>
        /// 加载电极图纸模板数据
        /// </summary>
        public class LoadElectrodeDrawingConfigData
        {
            /// <summary>
            /// 加载电极图纸模板数据
            /// </summary>
            public static List<ElectrodeDrawingConfig> LoadDataStaticMethod()
            {
                // Its return type matches ElectrodeDrawingConfigs, whose Callback names this
                // class.
                return ConfigData.InitElectrodeDrawingConfigs();
            }
        }

        /// <summary>
        /// 加载电极报告模板数据
        /// </summary>
        public class LoadElectrodeReportTemplate
        {
            /// <summary>
            /// 加载电极报告模板数据
            /// </summary>
            public static List<GalnoZo.Config.Report.ElectrodeReportTemplate> LoadDataStaticMethod()
            {
                // Its return type matches ElectrodeReportTemplates.
                return ConfigData.InitElectrodeReportTemplate();
            }
        }

        /// <summary>
        /// 加载电极检测点模板。
        /// </summary>
        public class LoadElectrodeCheckPointTemplateConfigs
        {
            /// <summary>
            /// 加载电极检测点模板。
            /// </summary>
            public static List<ElectrodeCheckPointTemplate> LoadDataStaticMethod()
            {
                // Its return type matches ElectrodeCheckPointTemplates.
                return ConfigData.InitElectrodeCheckPointTemplateConfig();
            }
        }

        /// <summary>
        /// 加载零件检测点模板
        /// </summary>
        public class LoadPartCheckPointTemplateConfigs
        {
            /// <summary>
            /// 加载零件检测点模板
            /// </summary>
            public static List<PartCheckPointTemplate> LoadDataStaticMethod()
            {
                // Its return type matches PartCheckPointTemplates.
                return ConfigData.InitPartCheckPointTemplateConfig();
            }
        }

        /// <summary>
        /// 加载测量结果模板
        /// </summary>
        public class LoadMeasurementResultTepmlateConfigs
        {
            /// <summary>
            /// 加载测量结果模板
            /// </summary>
            public static List<MeasurementResultTepmlate> LoadDataStaticMethod()
            {
                // Its return type matches MeasurementResultTepmlates.
                return ConfigData.InitMeasurementResultTepmlateConfigs();
            }
        }

        /// <summary>
        /// 加载机床配置
        /// </summary>
        public class LoadMachineTemplate
        {
            /// <summary>
            /// 加载机床配置
            /// </summary>
            public static List<MachineTemplate> LoadDataStaticMethod()
            {
                // Its return type matches MachineTemplates.
                return ConfigData.InitMachineTemplate();
            }
        }

        /// <summary>
        /// 加载电极编程模板。
        /// </summary>
        public class LoadElectrodeProgramTemplate
        {
            /// <summary>
            /// 加载电极编程模板。
            /// </summary>
            public static List<ElectrodeProgramTemplate> LoadDataStaticMethod()
            {
                // Its return type matches ElectrodeProgramTemplates.
                return ConfigData.InitElectrodeProgramTemplate();
            }
        }

        /// <summary>
        /// 加载程序单模板数据
        /// </summary>
        public class LoadProgramBillTemplateConfig
        {
            /// <summary>
            /// 加载程序单模板数据
            /// </summary>
            public static List<ProgramBillTemplateConfig> LoadDataStaticMethod()
            {
                // Its return type matches ProgramBillTemplateConfigs.
                return ConfigData.InitProgramBillTemplateConfig();
            }
        }

        /// <summary>
        /// 加载设计信息接口
        /// </summary>
        public class LoadDesignInformationInterface
        {
            /// <summary>
            /// 加载设计信息接口
            /// </summary>
            public static List<GalnoZo.Design.DesignInformationInterface> LoadDataStaticMethod()
            {
                // Its return type matches DesignInformationInterfaces.
                return ConfigData.InitDesignInformationInterface();
            }
        }
        /// <summary>
        /// 加载自动化服务器配置
        /// </summary>
        public class LoadAutomationServerConfigs
        {
            /// <summary>
            /// 加载自动化服务器配置
            /// </summary>
            public static List<AutomationServerConfig> LoadDataStaticMethod()
            {
                // Its return type matches AutomationServerConfigs.
                return ConfigData.InitAutomationServerConfig();
            }
        }
        #endregion

        #region DataMailPanel默认创建参数

        /// <summary>
        /// 加载电极公差模板
        /// </summary>
        public class LoadElectrodeToleranceTemplateData
        {
            /// <summary>
            /// 加载电极公差模板
            /// </summary>
            public static List<ElectrodeToleranceTemplate> LoadDataStaticMethod()
            {
                // Same loader shape as the template lists above, returning ConfigData's tolerance
                // templates.
                return ConfigData.InitElectrodeToleranceTemplates();
            }
        }
        /// <summary>
        /// 加载电极间隙的模板
        /// </summary>
        public class LoadElectrodeGapTemplateData
        {
            /// <summary>
            /// 加载电极间隙的模板
            /// </summary>
            public static List<ElectrodeGapTemplate> LoadDataStaticMethod()
            {
                // Same shape, returning ConfigData's gap templates.
                return ConfigData.InitElectrodeGapTemplates();
            }
        }
        /// <summary>
        /// 加载夹盘模板
        /// </summary>
        public class LoadFixtureTemplateData
        {
            /// <summary>
            /// 加载夹盘模板
            /// </summary>
            public static List<FixtureTemplate> LoadDataStaticMethod()
            {
                // Same shape, returning ConfigData's fixture templates.
                return ConfigData.InitFixtureTemplates();
            }
        }
        /// <summary>
        /// 加载面颜色配置
        /// </summary>
        public class LoadFaceColorConfigData
        {
            /// <summary>
            /// 加载面颜色配置
            /// </summary>
            public static List<FaceColorConfig> LoadDataStaticMethod()
            {
                // Same shape, returning ConfigData's face colour configurations.
                return ConfigData.InitFaceColorConfig();
            }
        }
        
        #endregion

        #region 电极信息存储
        /// <summary>
        /// The export path string and the flags after it carry no initializer, so the path starts
        /// null and each flag starts false.
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Electrode Export to other path", "电极导出到其它路径", "Electrode Export to other path", "電極を他のパスにエクスポートする")]
        public string ElectrodeExportOtherPath { get; set; }

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Upload Electrode Data", "上传电极数据", "Upload Electrode Data", "電極データをアップロードする")]
        public bool UploadElectrodeData { get; set; }

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Load the server system configuration", "加载服务端系统配置", "Load the server system configuration", "サーバーシステム設定を読み込む")]
        public bool IsLodingServerSystemConfig { get; set; }

        [Multilingual("Upload Materials And Print", "上传物料并打印", "Upload Materials And Print", "資料をアップロードして印刷する")]
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        public bool UploadMaterialsAndPrint { get; set; }

        /// <summary>
        /// The label speaks of 3D files, while callers use the property name
        /// KeepMTPFilesAfterUploading.
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Keep 3D files after uploading", "上传后保留3D文件", "Keep 3D files after uploading", "アップロード後に3Dファイルを保持する")]
        public bool KeepMTPFilesAfterUploading { get; set; }

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Keep program data files after uploading", "上传后保留程序数据文件", "Keep program data files after uploading", "アップロード後にプログラムデータファイルを保持する")]
        public bool KeepProgramDataFilesAfterUploading { get; set; }

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Export a single CAM Stp file", "导出单个CAM Stp文件", "Export a single CAM Stp file", "単一のCAM Stpファイルをエクスポートする")]
        public bool ExportSingleCAMStp { get; set; }
        
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Export PDF file", "导出PDF文件", "PDFファイルをエクスポートする")]
        public bool ExportPdf { get; set; }

        #endregion

        #region 基础设置-电极基础信息
        /// <summary>
        /// The default equals the first entry of RegularExpressionForMoldNumberInformation. On
        /// "AB12-03" it matches "AB12", since the hyphen is outside the character class and the
        /// match stops there.
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Regular Expression For Mold Number", "模具编号正则表达式", "Regular Expression For Mold Number", "金型番号の正規表現")]
        [SingleFromStrings(nameof(RegularExpressionForMoldNumberInformation), true)]
        public string RegularExpressionForMoldNumber { get; set; } = "^[A-Za-z0-9()]+";

        /// <summary>
        /// Four candidate patterns, each preceded by a semicolon; XmlIgnore leaves it out of XML
        /// serialization, so its value always comes from this initializer. On "AB12.03X" the second
        /// entry matches the whole string, and "^(.{8})" takes the first eight characters of any
        /// input at least eight long.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string RegularExpressionForMoldNumberInformation { get; } =
            ";" + "^[A-Za-z0-9()]+" +
            ";" + "^[A-Za-z0-9()]+\\.[A-Za-z0-9()]+" +
            ";" + "^[A-Za-z0-9()+-]+" +
            ";" + "^(.{8})";

        /// <summary>
        /// The default equals the fifth entry of RegularExpressionForPartNumberInformation. On
        /// "M01-P05-E1" the scan reaches the first hyphen and "-P05-" matches, so the group pro is
        /// "P05". On "M01-P05" no text sits between two hyphens, so the trailing "P05" before the
        /// end is captured instead.
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Regular Expression For Part Number", "零件编号正则表达式", "Regular Expression For Part Number", "部品番号の正規表現")]
        [SingleFromStrings(nameof(RegularExpressionForPartNumberInformation), true)]
        public string RegularExpressionForPartNumber { get; set; } = "(?<pro>[A-Za-z0-9()]+)$|-(?<pro>[A-Za-z0-9()]+)-";

        /// <summary>
        /// Its choices come from RegularExpressionForPartNumberInformation, and the default equals
        /// that list's third entry. On "M01_P05_E1" it matches "M01_P05", because the character
        /// class excludes the underscore and the match ends before the second one.
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Regular expression for electrode number prefixes", "电极编号前缀正则表达式", "電極番号接頭辞正規表現")]
        [SingleFromStrings(nameof(RegularExpressionForPartNumberInformation), true)]
        public string RegularExpressionForElectrodeNumberPrefixes { get; set; } = "^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+";

        /// <summary>
        /// Six candidate patterns, each after a semicolon. "^(.{12})" takes the first twelve
        /// characters, and the last entry wraps the prefix alternatives in the group pro so that
        /// the captured text is the prefix itself.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string RegularExpressionForPartNumberInformation { get; } =
            ";" + "^[A-Za-z0-9()]+_[A-Za-z0-9()]+" +
            ";" + "^[A-Za-z0-9()]+-[A-Za-z0-9()]+" +
            ";" + "^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+" +
            ";" + "^(.{12})" + 
            ";" + "(?<pro>[A-Za-z0-9()]+)$|-(?<pro>[A-Za-z0-9()]+)-" +
            ";" + "(?<pro>^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+)";

        /// <summary>
        /// Kept separate from ElectrodeAssemblySuffix below; both default to "_ASM", but changing
        /// one leaves the other as it was.
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Electrode Component Suffix", "电极组件的后缀", "Electrode Component Suffix", "電極組件の接尾辞")]
        public string ElectrodeComponentSuffix { get; set; } = "_ASM";
        

        /// <summary>
        /// Defaults to the Layer member of ElectrodeManagementTypeEnum.
        /// </summary>
        [ConfigType("Electrode Basic Information", "电极基础信息", "Electrode Basic Information", "電極基本情報")]
        [Multilingual("Electrode Management Type", "电极管理类型", "Electrode Management Type", "電極管理の種類")]
        public ElectrodeManagementTypeEnum ElectrodeManagementType { get; set; } = ElectrodeManagementTypeEnum.Layer;

        #endregion

        #region 基础设置-电极组件管理
        /// <summary>
        /// Off unless set.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Open the main assembly while opening the associated components", "打开总装配同时打开关联的组件", "Open the main assembly while opening the associated components", "アセンブリ全体を開く関連コンポーネントも開く")]
        public bool OpenAssociatedComponents { get; set; } = false;
        
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Suffix of electrode assembly component name", "电极总装配组件名的后缀", "Suffix of electrode assembly component name", "電極アセンブリコンポーネント名の接尾辞")]
        public string ElectrodeAssemblySuffix { get; set; } = "_ASM";

        /// <summary>
        /// The brace placeholders are stored as literal text in this string; the single choice in
        /// ElectrodeComponentNameRuleInformation equals this default.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _ASM or {PartID} _ASM", "电极装配组件命名规则,如：{MouldID}_{PartID}_ASM或{PartID}_ASM", "Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _ASM or {PartID} _ASM", "電極組み立て部品の命名規則、例えば:{MouldID}_{Part ID}_ASMまたは{Part ID}_ASM")]
        [SingleFromStrings(nameof(ElectrodeComponentNameRuleInformation), true)]
        public string ElectrodeComponentNameRule { get; set; } = "{MouldID}_{PartID}_ASM";

        /// <summary>
        /// One choice after the leading semicolon; excluded from XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ElectrodeComponentNameRuleInformation { get; } = ";{MouldID}_{PartID}_ASM";

        /// <summary>
        /// Defaults to 100, one below ProductLayer's 101; nothing in this class keeps the two
        /// values from being set equal.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Electrode Component Layer", "电极组件图层", "Electrode Component Layer", "電極アセンブリレイヤー")]
        public int ElectrodeComponentLayer { get; set; } = 100;

        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Product Layer", "产品图层", "Product Layer", "製品レイヤー")]
        public int ProductLayer { get; set; } = 101;

        /// <summary>
        /// Defaults to "_CAM", while the default ProgramComponentNameRule ends in "_Pro"; the two
        /// are independent strings.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Suffix of programming assembly component name", "编程总装配组件名的后缀", "Suffix of programming assembly component name", "プログラミングアセンブリコンポーネント名のサフィックス")]
        public string ProgramComponentSuffix { get; set; } = "_CAM";

        /// <summary>
        /// Rule for programming assembly component names; the single choice in
        /// ProgramComponentNameRuleInformation equals this default.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _Pro or {PartID} _Pro", "编程装配组件命名规则,如：{MouldID}_{PartID}_Pro{PartID}_Pro", "Naming conventions for electrode assembly components, such as: {MouldID} _ {PartID} _Pro or {PartID} _Pro", "電極組み立て部品の命名規則、例えば:{MouldID}_{Part ID}_Proまたは{Part ID}_Pro")]
        [SingleFromStrings(nameof(ProgramComponentNameRuleInformation), true)]
        public string ProgramComponentNameRule { get; set; } = "{MouldID}_{PartID}_Pro";

        [System.Xml.Serialization.XmlIgnore]
        public string ProgramComponentNameRuleInformation { get; } = ";{MouldID}_{PartID}_Pro";

        /// <summary>
        /// The escaped literal is the string d:\, a drive letter, a colon and a trailing backslash.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Electrode Design Work Directory", "电极设计工作目录", "Electrode Design Work Directory", "電極設計作業カタログ")]
        [FolderPath]
        public string ElectrodeWorkPath { get; set; } = "d:\\";

        /// <summary>
        /// The named group pro receives the folder-name text. For "MD2305-01", \D* consumes "MD"
        /// and pro captures "23". An input with no two adjacent digits right after its leading
        /// non-digits, such as "AB" or "A1B23", does not match.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("The regular expression extracts characters from the die number as category folder names, such as:", "正则表达式从模具编号提取字符作为分类文件夹名称，如：^\\D*(?<pro>(\\d{2}))", "The regular expression extracts characters from the die number as category folder names, such as:", "正規表現モールド番号から、次のような分類フォルダ名として文字を抽出します。")]
        [SingleFromStrings(nameof(WorkPathRegexInformation), true)]
        public string WorkPathRegex { get; set; } = @"^\D*(?<pro>(\d{2}))";

        /// <summary>
        /// A verbatim string, so \D and \d reach the regex engine with single backslashes; its one
        /// choice equals the WorkPathRegex default.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string WorkPathRegexInformation { get; } = @";^\D*(?<pro>(\d{2}))";

        /// <summary>
        /// Defaults to "Electrode", and ProgramFolderName below to "Program"; both are bare folder
        /// names, not paths.
        /// </summary>
        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Electrode Folder Name", "电极文件夹名称", "Electrode Folder Name", "電極フォルダ名")]
        public string ElectrodeFolderName { get; set; } = "Electrode";

        [ConfigType("Electrode component management", "电极组件管理", "Electrode component management", "電極組件の管理")]
        [Multilingual("Program Folder Name", "编程文件夹名称", "Program Folder Name", "プログラムフォルダ名")]
        public string ProgramFolderName { get; set; } = "Program";

        #endregion

        #region 电极信息存储

        /// <summary>
        /// On by default, unlike the flags in the earlier storage block, which have no initializer
        /// and start false.
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Create Electrode Subfolders", "创建电极子文件夹", "Create Electrode Subfolders", "電極のサブフォルダを作成する")]
        public bool CreateElectrodeSubfolders { get; set; } = true;

        /// <summary>
        /// Export subfolder names for parts, other files, check points and NC programs default to
        /// "Part", "Other", "CheckPoint" and "NcProgram".
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Electrode Export Part Folder", "电极导出Part文件夹", "Electrode Export Part Folder", "電極出力Partフォルダ")]
        public string ElectrodeExportPartFolder { get; set; } = "Part";

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Electrode Export Other Folder", "电极导出其它文件夹", "Electrode Export Other Folder", "電極が他のフォルダにエクスポートする")]
        public string ElectrodeExportOtherFolder { get; set; } = "Other";

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Electrode Export Check Point Folder", "电极导出检测点文件夹", "Electrode Export Check Point Folder", "電極エクスポートチェックポイントフォルダ")]
        public string ElectrodeExportCheckPointFolder { get; set; } = "CheckPoint";

        [ConfigType("Electrode information storage", "电极信息存储", "Electrode information storage", "電極情報の保存")]
        [Multilingual("Electrode Export NC Program Folder", "电极导出NC程序文件夹", "Electrode Export NC Program Folder", "電極出力NCプログラムフォルダ")]
        public string ElectrodeExportNcProgramFolder { get; set; } = "NcProgram";

        /// <summary>
        /// Counted in seconds according to its label; IntegerDoubleRange describes whole-number
        /// steps of 1 between its bounds.
        /// </summary>
        [ConfigType("Electrode information storage", "电极信息存储", "電極情報の保存")]
        [Multilingual("Export waiting time (seconds)", "导出等待时间(秒)", "エクスポート待ち時間（秒）")]
        [IntegerDoubleRange(1, 101, maximumLabelRetention: 0, limitTheStepSize: true, stepSize: 1)]
        public int ExportWaitTimeSecond { get; set; } = 0;

        #endregion

        #region 基础设置-其它基础信息

        /// <summary>
        /// Entries are separated by semicolons and may mix drive roots with other targets;
        /// NotAllowNothing marks this setting as one that must not be left empty.
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Fast Path", "快捷路径", "Fast Path", "ショートカットパス")]
        [NotAllowNothing]
        public string FastPath { get; set; } = @"C:\;D:\;www.baidu.com;www.taobao.com;www.jd.com";

        /// <summary>
        /// Four direction names separated by semicolons by default; NotAllowNothing applies here
        /// too.
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Coordinate Names", "坐标方位名称", "Coordinate Names", "ショートカットパス")]
        [NotAllowNothing]
        public string CoordinateNames { get; set; } = "Front;Back;Left;Right";

        /// <summary>
        /// Three probe names separated by semicolons by default.
        /// </summary>
        [ConfigType("Other Basic Information", "其它基础信息", "Other Basic Information", "その他の基本情報")]
        [Multilingual("Probe name", "探测针名称", "Probe name", "探針の名前")]
        [NotAllowNothing]
        public string BasicProbeStylus { get; set; } = "D1-40;D4-20;D05BY30MM";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemConfig"/> class.
        /// </summary>
        public SystemConfig()
        {
            // All eleven list properties are created empty here, so the default getters and any
            // loop over a list work on a fresh instance without null checks. The setters can still
            // replace a list with null later.
            this.DesignInformationInterfaces = new List<DesignInformationInterface>();
            this.ElectrodeDrawingConfigs = new List<ElectrodeDrawingConfig>();
            this.ElectrodeBaseTemplateConfigs = new List<ElectrodeBaseConfig>();
            this.ElectrodeCheckPointTemplates = new List<ElectrodeCheckPointTemplate>();
            this.MeasurementResultTepmlates = new List<MeasurementResultTepmlate>();
            this.PartCheckPointTemplates = new List<PartCheckPointTemplate>();
            this.ProgramBillTemplateConfigs = new List<ProgramBillTemplateConfig>();
            this.MachineTemplates = new List<MachineTemplate>();
            this.ElectrodeProgramTemplates = new List<ElectrodeProgramTemplate>();
            this.ElectrodeReportTemplates = new List<GalnoZo.Config.Report.ElectrodeReportTemplate>();
            this.AutomationServerConfigs = new List<AutomationServerConfig>();
        }
    }
}
