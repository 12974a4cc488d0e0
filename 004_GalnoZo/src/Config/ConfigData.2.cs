/*
 * Keeps the application settings and the login settings as lazily created static objects backed by
 * Config.xml and LoginConfig.xml in the base directory, and builds the factory defaults used when
 * no settings file can be read. Reading Config first tries LoadConfig. On null it creates an empty
 * SystemConfig and runs InitializeConfig, whose Init methods fill each template list and also
 * write default template names into the shared static field. Label and column builders create
 * fixed entries, take display names gathered by reflection, then renumber IDs from 1. Other
 * helpers list installed fonts, printers, font files and post processor names.
 */
using GalnoZo.Config.Measurement;
using GalnoZo.Config.ProgramBill;
using GalnoZo.Config.Report;
using GalnoZo.Properties;
using DormeTia;
using DormeTia.Server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Drawing.Printing;
using System.Windows.Forms;
using static GalnoZo.PubClass;
using System.Drawing.Text;
using Microsoft.Win32;
using GalnoZo.Config.ElectrodeDrawings;
using System.IO;
using static GalnoZo.Config.ElectrodeDrawings.FixtureTemplate;

namespace GalnoZo.Config
{
    /// <summary>
    /// Every member shown is static, so the class works as one process-wide holder. The two private
    /// fields cache the loaded objects. The Init methods take no config parameter and read and
    /// write the config field directly, so they only work after that field has been set.
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// The path is fixed once, when the type is first used, by appending the file name directly
        /// to AppDomain.CurrentDomain.BaseDirectory with no separator added. SaveLoginConfig and
        /// LoadLoginConfig both use it, so the file always sits beside the running executable.
        /// </summary>
        private static string LoginConfigFile = AppDomain.CurrentDomain.BaseDirectory + "LoginConfig.xml";
        /// <summary>
        /// Path of the main settings file, built the same way. SaveConfig, LoadConfig and
        /// CheckConfigFile all go through it, so changing it moves all three together.
        /// </summary>
        private static string ConfigFile = AppDomain.CurrentDomain.BaseDirectory + "Config.xml";
        /// <summary>
        /// Cache behind the Config property. It stays null until the getter runs or a value is
        /// assigned. SaveConfig and every Init method use this field directly, not the property.
        /// </summary>
        private static SystemConfig config;
        /// <summary>
        /// Cache behind LoginConfig. SaveLoginConfig writes this field as it stands, without going
        /// through the getter.
        /// </summary>
        private static LoginSystemConfig loginConfig;

        /// <summary>
        /// Lazy accessor for the main settings. Assigning null through the setter does not leave
        /// the program without settings, because the next read loads the file again or rebuilds the
        /// defaults.
        /// </summary>
        public static SystemConfig Config
        {
            get
            {
                // Runs on the first read, or after null was assigned. LoadConfig returns null
                // whenever deserialization reports a non-zero Result, for example when the file is
                // absent or cannot be parsed into a SystemConfig.
                if (config == null)
                {
                    config = LoadConfig();
                }
                // This second check is needed because the load just above can itself produce null.
                if (config == null)
                {
                    // The field must be assigned before InitializeConfig runs, since the Init
                    // methods it calls write default names into config. Swapping these two
                    // statements would make the first such write throw a NullReferenceException.
                    config = new SystemConfig();
                    // The generated defaults exist only in memory until SaveConfig is called.
                    // Nothing here writes them to disk, so the file stays absent and
                    // CheckConfigFile keeps returning false until then.
                    InitializeConfig();
                }
                // Returns either the loaded object or the freshly defaulted one, so callers get a
                // non-null object from this getter.
                return config;
            }
            // Replaces the cache without saving it. SaveConfig has to be called to persist the new
            // object.
            set { config = value; }
        }

        /// <summary>
        /// Appends one default set of templates to each list of config. It adds to whatever the
        /// lists already hold, so running it on a populated config doubles the entries.
        /// Precondition: config is non-null. Most callees also set a config.Default...Name from the
        /// entry they just built, so each default name refers to an item that really is in the
        /// matching list.
        /// </summary>
        public static void InitializeConfig()
        {
            // Builds the base electrode configuration. It also carries the tolerance, gap, face
            // colour and fixture templates, and it sets DefaultElectrodeBaseConfigName.
            config.ElectrodeBaseTemplateConfigs.AddRange(InitElectrodeBaseConfig());

            config.ElectrodeDrawingConfigs.AddRange(InitElectrodeDrawingConfigs());

            config.ElectrodeCheckPointTemplates.AddRange(InitElectrodeCheckPointTemplateConfig());

            // The measurement template fills its own line and arrow style list before reading that
            // list's first name, so its default style name is resolved inside the builder.
            config.MeasurementResultTepmlates.AddRange(InitMeasurementResultTepmlateConfigs());

            config.PartCheckPointTemplates.AddRange(InitPartCheckPointTemplateConfig());

            // Machine templates are the one list here whose builder writes no default name to
            // config. Only the list itself is filled.
            config.MachineTemplates.AddRange(InitMachineTemplate());

            config.ElectrodeProgramTemplates.AddRange(InitElectrodeProgramTemplate());

            config.ProgramBillTemplateConfigs.AddRange(InitProgramBillTemplateConfig());

            config.DesignInformationInterfaces.AddRange(InitDesignInformationInterface());

            // The report template brings its own header labels and table columns, both localized
            // and renumbered before they are returned.
            config.ElectrodeReportTemplates.AddRange(InitElectrodeReportTemplate());

            config.AutomationServerConfigs.AddRange(InitAutomationServerConfig());

        }

        /// <summary>
        /// 登录窗口配置文件
        /// </summary>
        public static LoginSystemConfig LoginConfig
        {
            // Same lazy pattern as Config, except that an unreadable file simply yields an empty
            // LoginSystemConfig with no default data added.
            get
            {
                if (loginConfig == null)
                    loginConfig = LoadLoginConfig();
                if (loginConfig == null)
                    loginConfig = new LoginSystemConfig();
                return loginConfig;
            }
            set { loginConfig = value; }
        }

        /// <summary>
        /// 保存登录窗口配置文件
        /// </summary>
        /// <returns></returns>
        public static bool SaveLoginConfig()
        {
            // Serializes the cached field. When the serializer reports a non-zero Result, its
            // ResultInfo text is shown in a message box and false is returned, so callers get both
            // an on-screen message and a flag. If LoginConfig was never read, the field may still
            // be null at this point.
            var result = Serialize(LoginConfigFile, loginConfig);
            if (result.Result != 0)
            {
                MessageBox.Show(result.ResultInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取登录窗口配置文件
        /// </summary>
        /// <returns></returns>
        public static LoginSystemConfig LoadLoginConfig()
        {
            // A zero Result means success, and Tag carries the deserialized object. The as-cast
            // turns a Tag of any other type into null, which the getter treats the same as a
            // failed read.
            var result = Deserialize<LoginSystemConfig>(LoginConfigFile);
            if (result.Result == 0)
                return result.Tag as LoginSystemConfig;
            // No message box is shown on failure, unlike the save path. The getter falls back to
            // an empty object without telling the user.
            return null;
        }

        /// <summary>
        /// 读取系统字体
        /// </summary>
        /// <returns></returns>
        public static List<string> LoadSystemFonts()
        {
            // Collects the family name of each font installed on the machine, in the order
            // InstalledFontCollection.Families returns them. The list is rebuilt on every call,
            // not cached.
            List<string> systemFonts = new List<string>();
            InstalledFontCollection collection = new InstalledFontCollection();
            foreach (var face in collection.Families)
            {
                systemFonts.Add(face.Name);
            }
            return systemFonts;
        }

        /// <summary>
        /// 读取打印机名称
        /// </summary>
        /// <returns></returns>
        public static List<string> LoadSystemPrinter()
        {
            // PrinterSettings.InstalledPrinters yields printer names as strings, so ToString only
            // copies each name. An empty list means no printer is installed.
            List<string> systemPrinter = new List<string>();
            foreach (var printer in PrinterSettings.InstalledPrinters)
            {
                systemPrinter.Add(printer.ToString());
            }
            return systemPrinter;
        }

        /// <summary>
        /// Builds a single automation server entry with only ID set. Its Name, and therefore
        /// DefaultAutomationServerConfigName, is whatever a new AutomationServerConfig carries.
        /// Because it writes to config, this method depends on that field being set.
        /// </summary>
        public static List<AutomationServerConfig> InitAutomationServerConfig()
        {
            List<AutomationServerConfig> automationServerConfigs = new List<AutomationServerConfig>();
            var defaultConfig = new AutomationServerConfig
            {
                ID = 1,
            };
            automationServerConfigs.Add(defaultConfig);
            config.DefaultAutomationServerConfigName = defaultConfig.Name;
            return automationServerConfigs;
        }

        /// <summary>
        /// Builds one report template. The default name is read from the template as constructed.
        /// The template is added to the list before its labels and columns are filled, which is
        /// harmless because the list holds the same object.
        /// </summary>
        public static List<ElectrodeReportTemplate> InitElectrodeReportTemplate()
        {
            List<ElectrodeReportTemplate> electrodeReportTemplates = new List<ElectrodeReportTemplate>();

            var defaultTemplate = new ElectrodeReportTemplate();
            // Header and Footer are stored as given. The lowest label edge below is 145 (y 120
            // plus height 25), which is less than the Header value of 155.
            defaultTemplate.Header = 155;
            defaultTemplate.Footer = 40;
            config.DefaultElectrodeReportTemplateName = defaultTemplate.Name;
            electrodeReportTemplates.Add(defaultTemplate);
            defaultTemplate.ReportLabels.AddRange(InitReportTemplateReportLabels());
            defaultTemplate.TableColumns.AddRange(InitReportTemplateTableColumns());
            return electrodeReportTemplates;
        }

        /// <summary>
        /// Builds the header labels of the default report. There is a title, a QR code and a field
        /// for the order number, Text and Field pairs for creator, create time, mould and customer,
        /// and a page number. Labels are keyed by Name to ElectrodeMaterialBill properties through
        /// nameof, so renaming a property changes the key automatically.
        /// </summary>
        public static List<ReportLabel> InitReportTemplateReportLabels()
        {
            // The model instance is only needed for nameof; none of its values are read.
            var model = new ElectrodeMaterialBill();
            List<ReportLabel> _reportLabels = new List<ReportLabel>();
            // The title has an empty Name, so it binds to no property and keeps its fixed text.
            // Rectangle takes x, y, width and height, so this label spans x 100 to 727 and y 30 to
            // 80.
            _reportLabels.Add(new ReportLabel
            {
                ID = 1,
                LabelType = LabelTypeEnum.Title,
                Name = string.Empty,
                DisplayText = "Bill of Materials",
                Bounds = new System.Drawing.Rectangle(100, 30, 627, 50),
                FontName = string.Empty,
                FontSize = 24,
                Bold = true,
                Alignment = StringAlignment.Center,
                ExcelConfigString = "C,1,1,true,4"
            });
            // This QR code and the field with literal ID 3 share the OrderNumber key, so both pick
            // up the same display text in the localization pass.
            _reportLabels.Add(new ReportLabel
            {
                ID = 2,
                LabelType = LabelTypeEnum.QRCode,
                Name = nameof(model.OrderNumber),
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(90, 30, 100, 100),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Near,
                ExcelConfigString = "C,1,2,false"
            });
            _reportLabels.Add(new ReportLabel
            {
                ID = 3,
                LabelType = LabelTypeEnum.Field,
                Name = nameof(model.OrderNumber),
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(50, 120, 180, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Center,
                ExcelConfigString = "A,1,2,true"
            });
            // Text labels carry a caption and Far alignment. This one ends at x 315 (202 plus
            // 113), right beside its Field at x 317. The localization pass can replace this
            // caption too, because it matches on Name.
            _reportLabels.Add(new ReportLabel
            {
                ID = 4,
                LabelType = LabelTypeEnum.Text,
                Name = nameof(model.Creator),
                DisplayText = "Creator:",
                Bounds = new System.Drawing.Rectangle(202, 92, 113, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Far,
                ExcelConfigString = "A,1,3,true"
            });
            _reportLabels.Add(new ReportLabel
            {
                ID = 5,
                LabelType = LabelTypeEnum.Field,
                Name = nameof(model.Creator),
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(317, 92, 170, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Near,
                ExcelConfigString = "B,1,3,true"
            });
            _reportLabels.Add(new ReportLabel
            {
                ID = 6,
                LabelType = LabelTypeEnum.Text,
                Name = nameof(model.CreateAt),
                DisplayText = "Create At:",
                Bounds = new System.Drawing.Rectangle(202, 120, 113, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Far,
                ExcelConfigString = "A,1,4,true"
            });
            // The standard "g" format string means the general short date and short time pattern
            // for a date/time value. It applies only to this field.
            _reportLabels.Add(new ReportLabel
            {
                ID = 7,
                LabelType = LabelTypeEnum.Field,
                Name = nameof(model.CreateAt),
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(317, 120, 170, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Near,
                FormatString = "g",
                ExcelConfigString = "B,1,4,true"
            });
            // The mould and customer pair use the same 113-wide caption and a 130-wide field,
            // starting at x 489 and x 604, on the two rows y 92 and y 120.
            _reportLabels.Add(new ReportLabel
            {
                ID = 8,
                LabelType = LabelTypeEnum.Text,
                Name = nameof(model.Mould_ID),
                DisplayText = "Mould ID:",
                Bounds = new System.Drawing.Rectangle(489, 92, 113, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Far,
                ExcelConfigString = "C,3,3,true"
            });
            _reportLabels.Add(new ReportLabel
            {
                ID = 9,
                LabelType = LabelTypeEnum.Field,
                Name = nameof(model.Mould_ID),
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(604, 92, 130, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Near,
                ExcelConfigString = "D,3,3,true"
            });
            _reportLabels.Add(new ReportLabel
            {
                ID = 10,
                LabelType = LabelTypeEnum.Text,
                Name = nameof(model.Customer),
                DisplayText = "Customer:",
                Bounds = new System.Drawing.Rectangle(489, 120, 113, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Far,
                ExcelConfigString = "C,3,4,true"
            });
            _reportLabels.Add(new ReportLabel
            {
                ID = 11,
                LabelType = LabelTypeEnum.Field,
                Name = nameof(model.Customer),
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(604, 120, 130, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Near,
                ExcelConfigString = "D,4,4,true"
            });
            // Its literal ID repeats the previous one. The loop below renumbers every label from 1
            // in list order, so this entry ends up with ID 12 and none of the literal IDs survive.
            _reportLabels.Add(new ReportLabel
            {
                ID = 11,
                LabelType = LabelTypeEnum.PageNumber,
                Name = "",
                DisplayText = "",
                Bounds = new System.Drawing.Rectangle(720, 120, 60, 25),
                FontName = string.Empty,
                FontSize = 12,
                Alignment = StringAlignment.Far,
                ExcelConfigString = "F,2,3,false"
            });
            //多语言
            List<PropertyNameData> names = LoadElectrodeBillPropertys();
            // names holds a blank first entry followed by one entry per ElectrodeMaterialBill
            // property. The counter starts at 1 and follows list order, so IDs are reassigned only
            // after display texts are set.
            var index = 1;
            foreach (var el in _reportLabels)
            {
                // FirstOrDefault takes the first match, so if two entries share a Name the earlier
                // one wins. A label whose Name matches nothing keeps its built-in text.
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                // The empty-Name guard matters because names starts with a blank entry whose Name
                // is empty. Without the guard, the title (Name empty) would match that entry and
                // "Bill of Materials" would become an empty string. Text and Field labels with the
                // same Name both receive the same property display text, so the "Creator:" caption
                // and the Creator field end up with identical DisplayText.
                if (name != null && !string.IsNullOrEmpty(el.Name))
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return _reportLabels;
        }

        /// <summary>
        /// Builds the default bill-of-materials table columns, keyed to ElectrodeMaterialBillList
        /// properties. The first column counts rows, the quantity and weight columns use Sum, and
        /// the rest have no TotalType set here.
        /// </summary>
        public static List<TableColumn> InitReportTemplateTableColumns()
        {
            var model = new ElectrodeMaterialBillList();
            List<TableColumn> tableColumns = new List<TableColumn>();
            // Widths are stored as given. Across the ten columns they add up to 1020
            // (200+120+60+60+100+100+100+60+120+100).
            tableColumns.Add(new TableColumn()
            {
                ID = 1,
                DisplayText = "Electorde ID",
                Name = nameof(model.Electorde_ID),
                Width = 200,
                FormatString = string.Empty,
                TotalType = TotalTypeEnum.Count,
                FontSize = 10
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 2,
                DisplayText = "Spec",
                Name = nameof(model.Material_Spec),
                Width = 120,
                FormatString = string.Empty,
                FontSize = 10
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 3,
                DisplayText = "Materials",
                Name = nameof(model.Materials),
                Width = 60,
                FormatString = string.Empty
            });
            // The quantity column has no bound property (empty Name) and carries an Expression
            // over the three count fields instead. Because of the empty-Name guard below, it keeps
            // its fixed heading. Its TotalType is Sum.
            tableColumns.Add(new TableColumn()
            {
                ID = 4,
                DisplayText = "数量",
                Name = "",
                Width = 60,
                FormatString = string.Empty,
                Expression = "{Rough_Count}+{Fine_Count}+{Semi_Finish_Count}",
                TotalType = TotalTypeEnum.Sum
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 5,
                DisplayText = "RoughString",
                Name = nameof(model.RoughString),
                Width = 100,
                FormatString = string.Empty
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 6,
                DisplayText = "Semi_FinishString",
                Name = nameof(model.Semi_FinishString),
                Width = 100,
                FormatString = string.Empty
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 7,
                DisplayText = "FineString",
                Name = nameof(model.FineString),
                Width = 100,
                FormatString = string.Empty
            });
            // Literal IDs jump from 7 to 9 here, but renumbering gives this column 8. F is the
            // standard fixed-point numeric format, whose default number of decimals comes from the
            // current culture's number settings.
            tableColumns.Add(new TableColumn()
            {
                ID = 9,
                DisplayText = "Weight",
                Name = nameof(model.Weight),
                Width = 60,
                FormatString = "F",
                TotalType = TotalTypeEnum.Sum
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 10,
                DisplayText = "Specs",
                Name = nameof(model.Specs),
                Width = 120,
                FormatString = string.Empty,
                FontSize = 10
            });
            tableColumns.Add(new TableColumn()
            {
                ID = 11,
                DisplayText = "Remarks",
                Name = nameof(model.Remarks),
                Width = 100,
                FormatString = string.Empty,
            });

            //多语言
            List<PropertyNameData> names = LoadElectrodeTableColumnPropertys();
            // Runs the same localization and renumbering as for the report labels. Here names
            // comes from LoadElectrodeTableColumnPropertys, which leaves out properties whose
            // display name equals their PropertyInfo string. Columns bound to such properties keep
            // the English heading written above.
            var index = 1;
            foreach (var el in tableColumns)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                // The guard stops the empty-Name quantity column from matching the blank leading
                // entry and losing its heading.
                if (name != null && !string.IsNullOrEmpty(el.Name))
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return tableColumns;
        }

        /// <summary>
        /// 初始化电极基础配置表
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeBaseConfig> InitElectrodeBaseConfig()
        {
            // Creates one base configuration named from EntityRes.Routine and writes that name to
            // config, then attaches its sub-template lists. DefaultFixtureTemplateName must be
            // read after FixtureTemplates is assigned. With the current builder it resolves to
            // ThreeR, the first of the two fixture templates.
            List<ElectrodeBaseConfig> electrodeBaseConfigs = new List<ElectrodeBaseConfig>();
            var defaultConfig = new ElectrodeBaseConfig
            {
                ID = 1,
                Name = EntityRes.Routine
            };
            electrodeBaseConfigs.Add(defaultConfig);
            config.DefaultElectrodeBaseConfigName = defaultConfig.Name;

            // Each sub-list is assigned, not appended, so it replaces whatever list the new object
            // held.
            defaultConfig.ElectrodeToleranceTemplates = InitElectrodeToleranceTemplates();
            defaultConfig.ElectrodeGapTemplates = InitElectrodeGapTemplates();
            defaultConfig.FaceColorConfigs = InitFaceColorConfig();
            defaultConfig.FixtureTemplates = InitFixtureTemplates();
            defaultConfig.DefaultFixtureTemplateName = defaultConfig.FixtureTemplates[0].Name;
            return electrodeBaseConfigs;
        }

        /// <summary>
        /// Builds the drawing configuration named A4_EDM. It bundles the sheet labels, the assembly
        /// drawing labels, the assembly list columns, one line and arrow style and two dimension
        /// text styles. Each builder creates new objects, so every call returns an independent
        /// graph.
        /// </summary>
        public static List<ElectrodeDrawingConfig> InitElectrodeDrawingConfigs()
        {
            List<ElectrodeDrawingConfig> electrodeDrawingConfigs = new List<ElectrodeDrawingConfig>();
            var defaultConfig = new ElectrodeDrawingConfig
            {
                ID = 1,
                Name = "A4_EDM",
            };
            electrodeDrawingConfigs.Add(defaultConfig);
            // LoadViewLabelsData picks fonts from the UI culture at the moment the defaults are
            // built. Defaults created under another language therefore carry different font names.
            defaultConfig.ViewLabels = LoadViewLabelsData();
            defaultConfig.AssemblyDrawingLabels = InitElectrodeAssemblyLabel();
            defaultConfig.ListOfAssemblyDrawings = InitListOfAssemblyDrawings();
            defaultConfig.EDMListLineArrowStyleTemplates = InitEDMListLineArrowStyleTemplates();
            config.DefaultElectrodeDrawingConfigName = defaultConfig.Name;
            defaultConfig.DimensionStyles = InitDimensionTextStyleConfigs();
            return electrodeDrawingConfigs;
        }

        /// <summary>
        /// 初始化电极检查点配置表
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeCheckPointTemplate> InitElectrodeCheckPointTemplateConfig()
        {
            // Only ID is set, so the default name copied into config is whatever Name a new
            // template carries. Indexing [0] after the Add returns the same object as
            // defaultConfig.
            List<ElectrodeCheckPointTemplate> electrodeCheckPointTemplates = new List<ElectrodeCheckPointTemplate>();
            var defaultConfig = new ElectrodeCheckPointTemplate
            {
                ID = 1,
            };
            electrodeCheckPointTemplates.Add(defaultConfig);
            config.DefaultElectrodeCheckPointTemplateConfigName = electrodeCheckPointTemplates[0].Name;
            return electrodeCheckPointTemplates;
        }

        /// <summary>
        /// The line and arrow style list is filled before its first Name is read. Moving the
        /// default-name assignment above the AddRange would index a list that does not yet hold the
        /// styles. With the current builder, the default becomes LineArrowStyle.
        /// </summary>
        public static List<MeasurementResultTepmlate> InitMeasurementResultTepmlateConfigs()
        {
            List<MeasurementResultTepmlate> electrodeMeasurementResults = new List<MeasurementResultTepmlate>();
            var defaultConfig = new MeasurementResultTepmlate
            {
                ID = 1,
            };
            defaultConfig.ViewLabels.AddRange(LoadMeasurementResultViewLabelsData());
            defaultConfig.LineArrowStyleTemplates.AddRange(InitLineArrowStyleTemplates());
            defaultConfig.DefaultLineArrowStyleTemplateName = defaultConfig.LineArrowStyleTemplates[0].Name;
            electrodeMeasurementResults.Add(defaultConfig);
            config.DefaultElectrodeMeasurementResultConfigName = electrodeMeasurementResults[0].Name;
            return electrodeMeasurementResults;
        }

        /// <summary>
        /// 初始化零件检查点配置表
        /// </summary>
        /// <returns></returns>
        public static List<PartCheckPointTemplate> InitPartCheckPointTemplateConfig()
        {
            // Uses the same pattern as the electrode check point template: one entry with only ID
            // set, whose constructed Name becomes the default.
            List<PartCheckPointTemplate> partCheckPointTemplates = new List<PartCheckPointTemplate>();
            var defaultConfig = new PartCheckPointTemplate
            {
                ID = 1,
            };
            partCheckPointTemplates.Add(defaultConfig);
            config.DefaultPartCheckPointTemplateConfigName = partCheckPointTemplates[0].Name;
            return partCheckPointTemplates;
        }

        /// <summary>
        /// 初始化机床配置表
        /// </summary>
        /// <returns></returns>
        public static List<MachineTemplate> InitMachineTemplate()
        {
            // Builds three machine templates, each paired with a post processor name. Each gets
            // its own fresh tool length list, so editing tools on one machine leaves the others
            // unchanged.
            List<MachineTemplate> machines = new List<MachineTemplate>();
            var m = new MachineTemplate
            {
                ID = 1,
                Name = "Fanuc",
                PostName = "MILL_3_AXIS"
            };
            m.MachineToolLengths.AddRange(InitMachineToolLengthConfig());
            machines.Add(m);

            m = new MachineTemplate
            {
                ID = 2,
                Name = "Sodick",
                PostName = "SodickMILL_3_AXIS"
            };
            m.MachineToolLengths.AddRange(InitMachineToolLengthConfig());
            machines.Add(m);
            m = new MachineTemplate
            {
                ID = 3,
                Name = "Makino",
                PostName = "MakinoMILL_3_AXIS"
            };
            m.MachineToolLengths.AddRange(InitMachineToolLengthConfig());
            machines.Add(m);
            
            return machines;
        }

        /// <summary>
        /// The loop runs i from 1 while i &lt; 30, which gives 29 tools. ID and ToolNumber both go
        /// from 1 to 29, names run from ToolName1 to ToolName29, and every entry starts with length
        /// and flute length 100.
        /// </summary>
        public static List<MachineToolLengthConfig> InitMachineToolLengthConfig()
        {
            List<MachineToolLengthConfig> machineToolLengths = new List<MachineToolLengthConfig>();
            for (int i = 1; i < 30; i++)
            {
                machineToolLengths.Add(new MachineToolLengthConfig
                {
                    ID = i,
                    Name = "ToolName" + i.ToString(),
                    ToolNumber = i,
                    ToolLength = 100,
                    ToolFluteLength = 100
                });
            }
            return machineToolLengths;
        }

        /// <summary>
        /// Builds a single electrode program template named Program1 and makes that name the
        /// default.
        /// </summary>
        public static List<ElectrodeProgramTemplate> InitElectrodeProgramTemplate()
        {
            List<ElectrodeProgramTemplate> electrodePrograms = new List<ElectrodeProgramTemplate>();
            var defaultConfig = new ElectrodeProgramTemplate
            {
                ID = 1,
                Name = "Program1",
            };
            electrodePrograms.Add(defaultConfig);
            config.DefaultElectrodeProgramTemplateName = defaultConfig.Name;

            return electrodePrograms;
        }

        /// <summary>
        /// The program bill template combines table columns, first-page and later-page header
        /// labels, and two machining type presets. The default name ProgramBill is written to
        /// config only after the template is complete and added.
        /// </summary>
        public static List<ProgramBillTemplateConfig> InitProgramBillTemplateConfig()
        {
            List<ProgramBillTemplateConfig> billTemplateConfigs = new List<ProgramBillTemplateConfig>();
            var defaultConfig = new ProgramBillTemplateConfig
            {
                ID = 1,
                Name = "ProgramBill",
            };
            defaultConfig.ProgramBillTableColumns.AddRange(InitProgramBillTableColumnConfig());
            defaultConfig.FirstPageTableHeadLabels.AddRange(InitFirstProgramBillTableHeadLabelsData());
            defaultConfig.NextPageTableHeadLabels.AddRange(InitNextProgramBillTableHeadLabelsData());
            defaultConfig.ProgramMachiningTypes.AddRange(InitProgramMachiningTypeConfig());
            billTemplateConfigs.Add(defaultConfig);
            config.DefaultProgramBillTemplateName = defaultConfig.Name;

            return billTemplateConfigs;
        }

        /// <summary>
        /// Builds a single design information interface named from EntityRes.Routine, the same
        /// resource text used for the base electrode configuration, and makes it the default.
        /// </summary>
        public static List<DesignInformationInterface> InitDesignInformationInterface()
        {
            List<DesignInformationInterface> designInformationInterfaces = new List<DesignInformationInterface>();
            var defaultConfig = new DesignInformationInterface
            {
                ID = 1,
                Name = EntityRes.Routine,
            };
            designInformationInterfaces.Add(defaultConfig);
            config.DefaultDesignInterfaceName = defaultConfig.Name;

            return designInformationInterfaces;
        }


        /// <summary>
        /// Builds two styles. DimensionStyle uses the helios font. TextStyle sets no FontName, so
        /// it keeps the type's own default. Reusing the variable for the second object does not
        /// affect the first, which is already in the list.
        /// </summary>
        public static List<DimensionTextStyleBase> InitDimensionTextStyleConfigs()
        {
            List<DimensionTextStyleBase> dimensionTextStyleBases = new List<DimensionTextStyleBase>();
            var defaultConfig = new DimensionTextStyleBase
            {
                ID = 1,
                Name = "DimensionStyle",
                DimensionTextStyle = DimensionTextStyleEnum.DimensionStyle,
                FontName="helios"
            };
            dimensionTextStyleBases.Add(defaultConfig);

            defaultConfig = new DimensionTextStyleBase
            {
                ID = 2,
                Name = "TextStyle",
                DimensionTextStyle = DimensionTextStyleEnum.TextStyle,
            };
            dimensionTextStyleBases.Add(defaultConfig);

            return dimensionTextStyleBases;
        }

        /// <summary>
        /// Builds header labels for the first page of a program bill, placed by LabelPositionX and
        /// LabelPositionY (x from 17 to 194, y from 4.5 to 292). Keys come from
        /// ProgramBillAttribute via nameof. The next-page builder repeats four of these labels at
        /// the same positions.
        /// </summary>
        public static List<ViewLable> InitFirstProgramBillTableHeadLabelsData()
        {
            var model = new ProgramBillAttribute();
            List<ViewLable> _viewLables = new List<ViewLable>();
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Customer),
                LabelPositionX = 26,
                LabelPositionY = 271,
                GeneralTextAspectRatio = 0.7
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Mould_ID),
                LabelPositionX = 26,
                LabelPositionY = 277.5,
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Electorde_ID),
                LabelPositionX = 90,
                LabelPositionY = 277.5,
                FontSize = 2.5,
                GeneralTextCharSpaceFactor = 0.5
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Material_Spec),
                LabelPositionX = 90,
                LabelPositionY = 271,
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Creator),
                LabelPositionX = 140,
                LabelPositionY = 271,
                GeneralTextAspectRatio = 0.7
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Mapper),
                LabelPositionX = 140,
                LabelPositionY = 277.5,
                GeneralTextAspectRatio = 0.7,
                ViewLableType = ViewLableTypeEnum.Mapper
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Date),
                LabelPositionX = 175,
                LabelPositionY = 277.5,
                ViewLableType = ViewLableTypeEnum.Date
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.PartPath),
                LabelPositionX = 17,
                LabelPositionY = 4.5,
                FontSize = 2.5,
                ViewLableType = ViewLableTypeEnum.PartPath,
                GeneralTextAspectRatio = 0.7
            });
            // The material, count and gap rows sit at y 253, 247 and 241, in columns x 170, 182
            // and 194. Both steps are 6 units apart. The Chinese DisplayText is only a starting
            // value: the localization pass replaces it whenever the Name is found among the
            // reflected properties.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Rough_Materials),
                DisplayText = "粗工材质",
                LabelPositionX = 170,
                LabelPositionY = 253,
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Rough_Count),
                DisplayText = "粗工数量",
                LabelPositionX = 182,
                LabelPositionY = 253,
                FontName="helios",
                GeneralTextAspectRatio=0.8
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Rough_Gap),
                DisplayText = "粗工火花间隙",
                LabelPositionX = 194,
                LabelPositionY = 253,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Semi_Finish_Materials),
                DisplayText = "中工材质",
                LabelPositionX = 170,
                LabelPositionY = 247,
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Semi_Finish_Count),
                DisplayText = "中工数量",
                LabelPositionX = 182,
                LabelPositionY = 247,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Semi_Finish_Gap),
                DisplayText = "中工火花位间隙",
                LabelPositionX = 194,
                LabelPositionY = 247,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Fine_Materials),
                DisplayText = "精工材质",
                LabelPositionX = 170,
                LabelPositionY = 241,
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Fine_Count),
                DisplayText = "精工数量",
                LabelPositionX = 182,
                LabelPositionY = 241,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Fine_Gap),
                DisplayText = "精工火花间隙",
                LabelPositionX = 194,
                LabelPositionY = 241,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.PageNumber),
                LabelPositionX = 188,
                LabelPositionY = 292,
                ViewLableType = ViewLableTypeEnum.PageNumber,
                FontName = "helios",
                GeneralTextAspectRatio = 1,
                GeneralTextCharSpaceFactor = 1
            });
            // The workpiece X, Y and Z settings step down by 6 (235.5, 229.5, 223.5), and the
            // total cut time continues the column at 217.5 with x shifted to 182.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.WorkpieceSettingX),
                LabelPositionX = 177,
                LabelPositionY = 235.5,
                ViewLableType = ViewLableTypeEnum.WorkpieceSettingX,
                GeneralTextAspectRatio = 0.8,
                GeneralTextCharSpaceFactor = 1
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.WorkpieceSettingY),
                LabelPositionX = 177,
                LabelPositionY = 229.5,
                ViewLableType = ViewLableTypeEnum.WorkpieceSettingY,
                GeneralTextAspectRatio = 0.8,
                GeneralTextCharSpaceFactor = 1
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.WorkpieceSettingZ),
                LabelPositionX = 177,
                LabelPositionY = 223.5,
                ViewLableType = ViewLableTypeEnum.WorkpieceSettingZ,
                GeneralTextAspectRatio = 0.8,
                GeneralTextCharSpaceFactor = 1
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.TotalCutTime),
                LabelPositionX = 182,
                LabelPositionY = 217.5,
                ViewLableType = ViewLableTypeEnum.TotalCutTime,
                GeneralTextAspectRatio = 0.6,
                GeneralTextCharSpaceFactor = 1
            });

            //多语言
            List<PropertyNameData> names = LoadPropertyNames();
            // Enum members of ViewLableTypeEnum are appended after the property entries, each
            // keyed by its member name. Because lookup takes the first match, a label whose Name
            // is both a property and a member gets the property's text. For example, Date matches
            // the Date property before the Date member.
            var type1 = typeof(ViewLableTypeEnum);
            var values = Enum.GetValues(type1);
            foreach (var value in values)
            {
                // type1.GetField(value.ToString()) finds the public static field behind the enum
                // member, so its attributes can supply the display name.
                var attName = GetItemDispName(type1.GetField(value.ToString()));
                names.Add(new PropertyNameData
                {
                    Name = value.ToString(),
                    DisplayText = attName
                });
            }

            var index = 1;
            foreach (var el in _viewLables)
            {
                // Every label here has a non-empty Name, so the blank first entry of names cannot
                // match and no empty-Name guard is needed.
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                // IDs are renumbered from 1 upward in list order after the display texts are set.
                el.ID = index;
                index++;
            }

            return _viewLables;
        }

        /// <summary>
        /// Builds header labels for the pages after the first: only mould ID, electrode ID, mapper
        /// and date. They use the same positions and styles as on the first page and go through the
        /// same localization pass.
        /// </summary>
        public static List<ViewLable> InitNextProgramBillTableHeadLabelsData()
        {
            var model = new ProgramBillAttribute();
            List<ViewLable> _viewLables = new List<ViewLable>();
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Mould_ID),
                LabelPositionX = 26,
                LabelPositionY = 277.5,
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Electorde_ID),
                LabelPositionX = 90,
                LabelPositionY = 277.5,
                FontSize = 2.5,
                GeneralTextCharSpaceFactor = 0.5
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Mapper),
                LabelPositionX = 140,
                LabelPositionY = 277.5,
                GeneralTextAspectRatio = 0.7,
                ViewLableType = ViewLableTypeEnum.Mapper
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Date),
                LabelPositionX = 175,
                LabelPositionY = 277.5,
                ViewLableType = ViewLableTypeEnum.Date
            });

            // The lookup table is rebuilt here rather than shared with the first-page builder, so
            // the reflection work runs again on each call.
            List<PropertyNameData> names = LoadPropertyNames();
            var type1 = typeof(ViewLableTypeEnum);
            var values = Enum.GetValues(type1);
            foreach (var value in values)
            {
                var attName = GetItemDispName(type1.GetField(value.ToString()));
                names.Add(new PropertyNameData
                {
                    Name = value.ToString(),
                    DisplayText = attName
                });
            }

            var index = 1;
            foreach (var el in _viewLables)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return _viewLables;
        }

        /// <summary>
        /// Builds the column layout for the program bill table, keyed to SheetTableRowData via
        /// nameof. The 14 widths add up to 128. Columns without FontName keep the type default.
        /// None of them sets DisplayText, so headings come only from the localization pass.
        /// </summary>
        public static List<ProgramBillTableColumnConfig> InitProgramBillTableColumnConfig()
        {
            var model = new SheetTableRowData();
            List<ProgramBillTableColumnConfig> programBillTableColumns = new List<ProgramBillTableColumnConfig>();
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.SerialNumber),
                Width = 4,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.75
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.ProgramGroupName),
                Width = 20,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.5
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.ToolName),
                Width = 15,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.5
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.ToolNumber),
                Width = 5,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.7
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.ToolLength),
                Width = 5,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.5
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.HolderName),
                Width = 15,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.5
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.ToolFluteLength),
                Width = 5,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.75
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.MachiningType),
                Width = 5,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.5
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.ZAxisigMinimum),
                Width = 7,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.75
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.Feed),
                Width = 6,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.75
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.Speed),
                Width = 6,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.75
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.PartAndFloorStock),
                Width = 12,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.4
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.CutTime),
                Width = 8,
                FontName = "helios",
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.75
            });
            programBillTableColumns.Add(new ProgramBillTableColumnConfig
            {
                Name = nameof(model.Remarks),
                Width = 15,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.5
            });

            //多语言
            List<PropertyNameData> names = new List<PropertyNameData>();
            // Unlike the other builders, this lookup has no blank leading entry and no enum
            // members: it holds one entry per SheetTableRowData property. A column whose Name
            // matches none of them keeps the DisplayText the type starts with.
            var propertyInfos = typeof(SheetTableRowData).GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                names.Add(new PropertyNameData
                {
                    Name = propertyInfo.Name,
                    DisplayText = GetItemDispName(propertyInfo),
                });
            }
            var index = 1;
            foreach (var el in programBillTableColumns)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return programBillTableColumns;
        }

        /// <summary>
        /// Builds two machining type presets keyed A and B. A pairs EntityRes.Precision with a
        /// stock value of 0.05, and B pairs EntityRes.Rough with 0.1, so the rough type keeps twice
        /// the stock.
        /// </summary>
        public static List<ProgramMachiningTypeConfig> InitProgramMachiningTypeConfig()
        {
            List<ProgramMachiningTypeConfig> programMachiningTypeConfigs = new List<ProgramMachiningTypeConfig>();
            programMachiningTypeConfigs.Add(new ProgramMachiningTypeConfig
            {
                ID = 1,
                Name = "A",
                StockValue = 0.05,
                MachiningType = EntityRes.Precision
            });

            programMachiningTypeConfigs.Add(new ProgramMachiningTypeConfig
            {
                ID = 2,
                Name = "B",
                StockValue = 0.1,
                MachiningType = EntityRes.Rough
            });
            return programMachiningTypeConfigs;
        }

        /// <summary>
        /// Builds the title block labels for the electrode drawing sheet. The font variable goes
        /// only to the remark, shape, creator and part path labels. Several other labels hardcode
        /// helios, and the rest leave FontName unset.
        /// </summary>
        public static List<ViewLable> LoadViewLabelsData()
        {
            // The initial value is always overwritten, because the switch has a default branch.
            // Matching is on the exact culture name: zh-CN gives chinesef_fs, en or en-US give
            // helios, and any other name, such as en-GB or zh-TW, falls through to kanji.
            string font = "chinesef_fs";
            switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    font = "chinesef_fs";
                    break;

                case "en":
                case "en-US":
                    font = "helios";
                    break;
                default:
                    font = "kanji";
                    break;
            }
            var model = new ProgramBillAttribute();
            List<ViewLable> _viewLables = new List<ViewLable>();
            // Mould ID, electrode ID and specs share x 15 and stack at y 14, 19 and 9. The count,
            // material and gap columns at x 83, 98 and 63 reuse those same three rows.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Mould_ID),
                DisplayText = "模具编号",
                LabelPositionX = 15,
                LabelPositionY = 14,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Electorde_ID),
                DisplayText = "电极编号",
                LabelPositionX = 15,
                LabelPositionY = 19,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Specs),
                DisplayText = "规格",
                LabelPositionX = 15,
                LabelPositionY = 9,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Rough_Count),
                DisplayText = "粗工数量",
                LabelPositionX = 83,
                LabelPositionY = 9,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Rough_Materials),
                DisplayText = "粗工材质",
                LabelPositionX = 98,
                LabelPositionY = 9,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Rough_Gap),
                DisplayText = "粗工火花间隙",
                LabelPositionX = 63,
                LabelPositionY = 9,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Semi_Finish_Count),
                DisplayText = "中工数量",
                LabelPositionX = 83,
                LabelPositionY = 14,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Semi_Finish_Materials),
                DisplayText = "中工材质",
                LabelPositionX = 98,
                LabelPositionY = 14,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Semi_Finish_Gap),
                DisplayText = "中工火花位间隙",
                LabelPositionX = 63,
                LabelPositionY = 14,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Fine_Count),
                DisplayText = "精工数量",
                LabelPositionX = 83,
                LabelPositionY = 19,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Fine_Materials),
                DisplayText = "精工材质",
                LabelPositionX = 98,
                LabelPositionY = 19,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Fine_Gap),
                DisplayText = "精工火花间隙",
                LabelPositionX = 63,
                LabelPositionY = 19,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Processing_Remarks),
                DisplayText = "加工备注",
                LabelPositionX = 299,
                LabelPositionY = 19,
                FontName = font,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Remarks),
                DisplayText = "通用备注",
                LabelPositionX = 199,
                LabelPositionY = 19,
                FontName = font,
                FontSize = 3.2
            });

            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.EDM_Remarks),
                DisplayText = "放电备注",
                LabelPositionX = 238,
                LabelPositionY = 19,
                FontName = font,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Process_Description),
                DisplayText = "加工工艺",
                LabelPositionX = 172,
                LabelPositionY = 19,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Surface_Roughness),
                DisplayText = "粗糙度",
                LabelPositionX = 121,
                LabelPositionY = 19,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Shake_Method),
                DisplayText = "摇动方式",
                LabelPositionX = 121,
                LabelPositionY = 14,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Processing_Method),
                DisplayText = "加工方式",
                LabelPositionX = 121,
                LabelPositionY = 9,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Electrode_Shape),
                DisplayText = "电极形状",
                LabelPositionX = 153,
                LabelPositionY = 19,
                FontName = font,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Processing_Area),
                DisplayText = "放电面积",
                LabelPositionX = 121,
                LabelPositionY = 4,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Clamping_Block_Name),
                DisplayText = "夹持块名称",
                LabelPositionX = 200,
                LabelPositionY = 14,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Creator),
                DisplayText = "创建者",
                LabelPositionX = 200,
                LabelPositionY = 9,
                FontName = font,
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Processing_Retreat_Distance),
                DisplayText = "EDM加工后退距离",
                LabelPositionX = 151,
                LabelPositionY = 14,
                FontName = "helios",
                FontSize = 3.2
            });
            // This is a second label keyed Electorde_ID, drawn as the NumberQRCodde type at x 286,
            // y 30 with size 20. Both entries with this Name receive the same localized text.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Electorde_ID),
                DisplayText = "电极编号",
                LabelPositionX = 286,
                LabelPositionY = 30,
                ViewLableType = ViewLableTypeEnum.NumberQRCodde,
                FontSize = 20
            });
            // MultiBodiesElectrode uses a size of 40, far above the 3.2 of the title block rows,
            // and sits apart from them at x 260, y 108.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.MultiBodiesElectrode),
                DisplayText = "多齿电极",
                LabelPositionX = 260,
                LabelPositionY = 108,
                ViewLableType = ViewLableTypeEnum.MultiBodiesElectrode,
                FontSize = 40
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.PartLayer),
                DisplayText = "零件层",
                LabelPositionX = 151,
                LabelPositionY = 4,
                ViewLableType = ViewLableTypeEnum.PartLayer,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.ElectrodeLayer),
                DisplayText = "电极层",
                LabelPositionX = 151,
                LabelPositionY = 9,
                ViewLableType = ViewLableTypeEnum.ElectrodeLayer,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Coordinate),
                DisplayText = "坐标表",
                LabelPositionX = 200,
                LabelPositionY = 209,
                ViewLableType = ViewLableTypeEnum.Coordinate,
                FontName = "helios",
                FontSize = 3.2
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.Date),
                DisplayText = "日期",
                LabelPositionX = 200,
                LabelPositionY = 4,
                ViewLableType = ViewLableTypeEnum.Date,
                FontSize = 3.2
            });
            // An aspect ratio of 0.4 and a character spacing of 0.7 compress the part path text at
            // size 2.5, and it uses the culture-dependent font.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.PartPath),
                DisplayText = "部件路径",
                LabelPositionX = 16,
                LabelPositionY = 4,
                ViewLableType = ViewLableTypeEnum.PartPath,
                FontName = font,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.4,
                GeneralTextCharSpaceFactor = 0.7
            });
            // MoldParts is the only label in this list anchored TopLeft. The others keep the
            // type's default alignment.
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.MoldParts),
                DisplayText = "相关零件",
                LabelPositionX = 133,
                LabelPositionY = 207,
                ViewLableType = ViewLableTypeEnum.MoldParts,
                FontName = "helios",
                FontSize = 2.5,
                AlignmentPosition = AlignmentPositionNX.TopLeft
            });
            _viewLables.Add(new ViewLable
            {
                Name = nameof(model.PageNumber),
                DisplayText = "页码",
                LabelPositionX = 4,
                LabelPositionY = 206,
                ViewLableType = ViewLableTypeEnum.PageNumber,
                FontName = "helios",
                FontSize = 3.2,
                GeneralTextAspectRatio = 1,
                GeneralTextCharSpaceFactor = 1
            });

            //多语言
            List<PropertyNameData> names = LoadPropertyNames();
            var type1 = typeof(ViewLableTypeEnum);
            var values = Enum.GetValues(type1);
            foreach (var value in values)
            {
                var attName = GetItemDispName(type1.GetField(value.ToString()));
                names.Add(new PropertyNameData
                {
                    Name = value.ToString(),
                    DisplayText = attName
                });
            }

            // Uses the same first-match replacement and renumbering as the program bill builders,
            // with ProgramBillAttribute properties taking precedence over enum member names.
            var index = 1;
            foreach (var el in _viewLables)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return _viewLables;
        }

        /// <summary>
        /// Builds the lookup for ProgramBillAttribute: a blank entry with ID 0, then one entry per
        /// public property with IDs 1, 2, 3 in the order reflection returns them. The runtime does
        /// not promise that this is declaration order. A new list is built on every call, so
        /// callers may append to it.
        /// </summary>
        public static List<PropertyNameData> LoadPropertyNames()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(ProgramBillAttribute).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                propertyNames.Add(new PropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = GetItemDispName(item),
                });
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the same blank-first lookup for ElectrodeAssemblyData properties, used by the
        /// assembly drawing label builder.
        /// </summary>
        public static List<PropertyNameData> LoadAssElectrodeAssemblyDataNames()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(ElectrodeAssemblyData).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                propertyNames.Add(new PropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = GetItemDispName(item),
                });
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the labels for the electrode assembly drawing sheet, keyed by
        /// ElectrodeAssemblyData properties. The culture-to-font switch is the same as in
        /// LoadViewLabelsData. It appears in four builders, so a change to the mapping has to be
        /// made in each copy.
        /// </summary>
        public static List<ElectrodeAssemblyLabel> InitElectrodeAssemblyLabel()
        {
            string font = "chinesef_fs";
            switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    font = "chinesef_fs";
                    break;

                case "en":
                case "en-US":
                    font = "helios";
                    break;
                default:
                    font = "kanji";
                    break;
            }
            var model = new ElectrodeAssemblyData();
            List<ElectrodeAssemblyLabel> labels = new List<ElectrodeAssemblyLabel>();
            // The mould columns sit at x 105, the totals at x 155 and the part columns at x 182.
            // Each uses rows y 14, 9 and 4, five units apart.
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Mold_Number),
                DisplayText = "模具编号",
                LabelPositionX = 105,
                LabelPositionY = 14,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Customer_Mold_Number),
                DisplayText = "客户模具编号",
                LabelPositionX = 105,
                LabelPositionY = 9,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Mold_Name),
                DisplayText = "模具名称",
                LabelPositionX = 105,
                LabelPositionY = 4,
                FontName = font,
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Number_Of_Parts),
                DisplayText = "零件数量",
                LabelPositionX = 182,
                LabelPositionY = 14,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Materials),
                DisplayText = "零件材质",
                LabelPositionX = 182,
                LabelPositionY = 9,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.TotalNumberOfAllElectrode),
                DisplayText = "电极总数",
                LabelPositionX = 155,
                LabelPositionY = 14,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.TotalNumberOfElectrodeOnPage),
                DisplayText = "当页电极总数",
                LabelPositionX = 155,
                LabelPositionY = 9,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.TotalNumberOfEDMOnPage),
                DisplayText = "放电位总数",
                LabelPositionX = 155,
                LabelPositionY = 4,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.NumberQRCodde),
                DisplayText = "相关零件",
                LabelPositionX = 15,
                LabelPositionY = 25,
                ViewLableType = ViewLableTypeEnum.NumberQRCodde,
                FontName = "helios",
                FontSize = 15
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.PartLayer),
                DisplayText = "零件层",
                LabelPositionX = 182,
                LabelPositionY = 4,
                ViewLableType = ViewLableTypeEnum.PartLayer,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Date),
                DisplayText = "日期",
                LabelPositionX = 200,
                LabelPositionY = 9,
                ViewLableType = ViewLableTypeEnum.Date,
                FontName = "helios",
                FontSize = 3.2
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.PageNumber),
                DisplayText = "页码",
                LabelPositionX = 5,
                LabelPositionY = 6.5,
                ViewLableType = ViewLableTypeEnum.PageNumber,
                FontName = "helios",
                FontSize = 3.2,
                GeneralTextAspectRatio = 1,
                GeneralTextCharSpaceFactor = 1
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.PartPath),
                DisplayText = "部件路径",
                LabelPositionX = 16,
                LabelPositionY = 207,
                ViewLableType = ViewLableTypeEnum.PartPath,
                FontName = font,
                FontSize = 2.5,
                GeneralTextAspectRatio = 0.4,
                GeneralTextCharSpaceFactor = 0.7
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.MoldParts),
                DisplayText = "相关零件",
                LabelPositionX = 133,
                LabelPositionY = 207,
                ViewLableType = ViewLableTypeEnum.MoldParts,
                FontName = "helios",
                FontSize = 2.5,
                AlignmentPosition = AlignmentPositionNX.TopLeft
            });
            labels.Add(new ElectrodeAssemblyLabel
            {
                Name = nameof(model.Mapper),
                DisplayText = "制图",
                LabelPositionX = 200,
                LabelPositionY = 14,
                ViewLableType = ViewLableTypeEnum.Mapper,
                FontName = font,
                FontSize = 3.2,
                GeneralTextAspectRatio = 1,
                GeneralTextCharSpaceFactor = 1
            });

            //多语言
            List<PropertyNameData> names = LoadAssElectrodeAssemblyDataNames();
            // Names come from LoadAssElectrodeAssemblyDataNames followed by the ViewLableTypeEnum
            // members. Property entries come first and win when a Name matches both.
            var type1 = typeof(ViewLableTypeEnum);
            var values = Enum.GetValues(type1);
            foreach (var value in values)
            {
                var attName = GetItemDispName(type1.GetField(value.ToString()));
                names.Add(new PropertyNameData
                {
                    Name = value.ToString(),
                    DisplayText = attName
                });
            }

            var index = 1;
            foreach (var el in labels)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return labels;
        }

        /// <summary>
        /// Unlike LoadAssElectrodeAssemblyDataNames, this skips properties whose display name
        /// equals item.ToString(). Skipped properties use no ID, so IDs stay consecutive: if the
        /// second of three properties is skipped, the other two get IDs 1 and 2.
        /// </summary>
        public static List<PropertyNameData> LoadAssElectrodeAssemblyListNames()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(ElectrodeAssemblyListData).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                var name = GetItemDispName(item);
                // PropertyInfo.ToString gives the property type and name together, for example
                // "System.String Remark". This test drops properties for which GetItemDispName
                // returned exactly that string.
                if (name == item.ToString())
                {
                    continue;
                }
                propertyNames.Add(new PropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = name,
                });
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the columns of the electrode list on the assembly drawing. The five widths add up
        /// to 100 (35+15+15+25+10). Only the remark column takes the culture-dependent font.
        /// </summary>
        public static List<ElectrodeAssemblyColumnLabel> InitListOfAssemblyDrawings()
        {
            string font = "chinesef_fs";
            switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    font = "chinesef_fs";
                    break;

                case "en":
                case "en-US":
                    font = "helios";
                    break;
                default:
                    font = "kanji";
                    break;
            }
            var model = new ElectrodeAssemblyListData();
            List<ElectrodeAssemblyColumnLabel> labels = new List<ElectrodeAssemblyColumnLabel>();
            labels.Add(new ElectrodeAssemblyColumnLabel
            {
                Name = nameof(model.ElectrodeID),
                DisplayText = "电极编号",
                FontName = "helios",
                FontSize = 3.2,
                Width = 35
            });
            labels.Add(new ElectrodeAssemblyColumnLabel
            {
                Name = nameof(model.NumberOfEDM),
                DisplayText = "放电位",
                FontName = "helios",
                FontSize = 3.2,
                Width = 15
            });
            labels.Add(new ElectrodeAssemblyColumnLabel
            {
                Name = nameof(model.MaterialCount),
                DisplayText = "R/S/F",
                FontName = "helios",
                FontSize = 3.2,
                Width = 15
            });
            labels.Add(new ElectrodeAssemblyColumnLabel
            {
                Name = nameof(model.Remark),
                DisplayText = "备注",
                FontName = font,
                FontSize = 3.2,
                Width = 25
            });
            labels.Add(new ElectrodeAssemblyColumnLabel
            {
                Name = nameof(model.Check),
                DisplayText = "检查",
                FontName = "helios",
                FontSize = 3.2,
                Width = 10
            });

            //多语言
            List<PropertyNameData> names = LoadAssElectrodeAssemblyListNames();
            // Names here contain no enum members. A column whose property was skipped by the
            // lookup keeps the Chinese DisplayText written above.
            var index = 1;
            foreach (var el in labels)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return labels;
        }

        /// <summary>
        /// Builds the style for the EDM list lines: bubble size 10, with line and text colour IDs
        /// set to 211. The measurement result variant further down uses bubble size 18 and leaves
        /// the colours unset.
        /// </summary>
        public static List<LineArrowStyleClass> InitEDMListLineArrowStyleTemplates()
        {
            List<LineArrowStyleClass> lineArrowStyleClasses = new List<LineArrowStyleClass>();
            var defaultConfig = new LineArrowStyleClass
            {
                ID = 1,
                Name = "LineArrowStyle",
                DimensionTextStyle = DimensionTextStyleEnum.TextStyle,
                FontName = "helios",
                BubbleSize = 10,
                LineColorId = 211,
                TextColorId = 211
            };
            lineArrowStyleClasses.Add(defaultConfig);
            return lineArrowStyleClasses;
        }

        /// <summary>
        /// Builds the blank-first lookup of MeasurementResultData properties, with IDs from 1 in
        /// reflection order.
        /// </summary>
        public static List<PropertyNameData> LoadMeasurementResultPropertys()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(MeasurementResultData).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                propertyNames.Add(new PropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = GetItemDispName(item),
                });
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the sheet labels for measurement results, keyed by MeasurementResultData
        /// properties. Only the mapper label takes the culture-dependent font; all others use
        /// helios.
        /// </summary>
        public static List<MeasurementResultLabel> LoadMeasurementResultViewLabelsData()
        {
            string font = "chinesef_fs";
            switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    font = "chinesef_fs";
                    break;

                case "en":
                case "en-US":
                    font = "helios";
                    break;
                default:
                    font = "kanji";
                    break;
            }
            var model = new MeasurementResultData();
            List<MeasurementResultLabel> _viewLables = new List<MeasurementResultLabel>();
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.ElectrodeID),
                DisplayText = "电极编号",
                LabelPositionX = 132,
                LabelPositionY = 203.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.GapType),
                DisplayText = "间隙类型",
                LabelPositionX = 178,
                LabelPositionY = 195.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            // The deviation rows share x 28 and step down by 5 from y 204.5 to 179.5: horizontal,
            // vertical, then the X, Y, Z and C axes.
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.DeviationHorizontal),
                DisplayText = "水平度",
                LabelPositionX = 28,
                LabelPositionY = 204.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.DeviationVertical),
                DisplayText = "垂直度",
                LabelPositionX = 28,
                LabelPositionY =199.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name =nameof(model.XAxisDeviation),
                DisplayText = "X轴偏差",
                LabelPositionX = 28,
                LabelPositionY = 194.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.YAxisDeviation),
                DisplayText = "Y轴偏差",
                LabelPositionX = 28,
                LabelPositionY = 189.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.ZAxisDeviation),
                DisplayText = "Z轴偏差",
                LabelPositionX = 28,
                LabelPositionY = 184.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.CAxisDeviation),
                DisplayText = "C轴偏差",
                LabelPositionX = 28,
                LabelPositionY = 179.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name =nameof(model.TheoreticalSparkGap),
                DisplayText = "理论火花间隙",
                LabelPositionX = 132,
                LabelPositionY = 195.5,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.Date),
                DisplayText = "日期",
                LabelPositionX = 221,
                LabelPositionY = 195.5,
                ViewLableType =ViewLableTypeEnum.Date,
                FontName = "helios",
                FontSize = 3.2,
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.PageNumber),
                DisplayText = "页码",
                LabelPositionX = 5,
                LabelPositionY = 6.5,
                ViewLableType =ViewLableTypeEnum.PageNumber,
                FontName = "helios",
                FontSize = 3.2,
                GeneralTextAspectRatio = 1,
                GeneralTextCharSpaceFactor = 1
            });
            _viewLables.Add(new MeasurementResultLabel
            {
                Name = nameof(model.Mapper),
                DisplayText = "制图",
                LabelPositionX = 221,
                LabelPositionY = 203.5,
                ViewLableType = ViewLableTypeEnum.Mapper,
                FontName = font,
                FontSize = 3.2,
                GeneralTextAspectRatio = 1,
                GeneralTextCharSpaceFactor = 1
            });


            //多语言
            List<PropertyNameData> names = LoadMeasurementResultPropertys();
            var type1 = typeof(ViewLableTypeEnum);
            var values = Enum.GetValues(type1);
            foreach (var value in values)
            {
                var attName = GetItemDispName(type1.GetField(value.ToString()));
                names.Add(new PropertyNameData
                {
                    Name = value.ToString(),
                    DisplayText = attName
                });
            }

            // Uses the same first-match replacement and renumbering as the other label builders,
            // with MeasurementResultData properties taking precedence over enum member names.
            var index = 1;
            foreach (var el in _viewLables)
            {
                var name = names.Where(el1 => el1.Name == el.Name).FirstOrDefault();
                if (name != null)
                {
                    el.DisplayText = name.DisplayText;
                }
                el.ID = index;
                index++;
            }
            return _viewLables;
        }

        /// <summary>
        /// The Name LineArrowStyle becomes DefaultLineArrowStyleTemplateName in
        /// InitMeasurementResultTepmlateConfigs, which reads the first entry of this list.
        /// </summary>
        public static List<LineArrowStyleClass> InitLineArrowStyleTemplates()
        {
            List<LineArrowStyleClass> lineArrowStyleClasses = new List<LineArrowStyleClass>();
            var defaultConfig = new LineArrowStyleClass
            {
                ID = 1,
                Name = "LineArrowStyle",
                DimensionTextStyle = DimensionTextStyleEnum.TextStyle,
                FontName="helios",
                BubbleSize=18,
            };
            lineArrowStyleClasses.Add(defaultConfig);
            return lineArrowStyleClasses;
        }

        /// <summary>
        /// Keeps only the ElectrodeMaterialBill properties that carry MultilingualAttribute, with
        /// IDs consecutive over the kept ones. LoadElectrodeBillPropertys below takes every
        /// property instead, and that unfiltered list is the one InitReportTemplateReportLabels
        /// uses.
        /// </summary>
        public static List<PropertyNameData> LoadElectrodeReportLabelPropertys()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(ElectrodeMaterialBill).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                // GetCustomAttribute returns null when the attribute is absent, so only marked
                // properties reach the list.
                var attr = item.GetCustomAttribute<MultilingualAttribute>() as MultilingualAttribute;
                if (attr != null)
                {
                    propertyNames.Add(new PropertyNameData
                    {
                        ID = propertyIndex++,
                        Name = item.Name,
                        DisplayText = GetItemDispName(item),
                    });
                }
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the unfiltered blank-first lookup of ElectrodeMaterialBill properties. Because
        /// its first entry has an empty Name, callers matching labels with an empty Name need their
        /// own guard.
        /// </summary>
        public static List<PropertyNameData> LoadElectrodeBillPropertys()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(ElectrodeMaterialBill).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                propertyNames.Add(new PropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = GetItemDispName(item),
                });
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the blank-first lookup of ElectrodeMaterialBillList properties. Properties whose
        /// display name equals their PropertyInfo string are skipped, and IDs are counted only over
        /// the kept ones.
        /// </summary>
        public static List<PropertyNameData> LoadElectrodeTableColumnPropertys()
        {
            List<PropertyNameData> propertyNames = new List<PropertyNameData>();
            propertyNames.Add(new PropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(ElectrodeMaterialBillList).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                var name = GetItemDispName(item);
                if (name == item.ToString())
                {
                    continue;
                }
                propertyNames.Add(new PropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = name,
                });
            }
            return propertyNames;
        }

        /// <summary>
        /// Builds the same blank-first list over SheetTableRowData properties, but typed as
        /// ProgramBillPropertyNameData. InitProgramBillTableColumnConfig builds its own unblanked
        /// list instead of calling this one.
        /// </summary>
        public static List<ProgramBillPropertyNameData> LoadProgramBillPropertys()
        {
            List<ProgramBillPropertyNameData> propertyNames = new List<ProgramBillPropertyNameData>();
            propertyNames.Add(new ProgramBillPropertyNameData
            {
                ID = 0,
                Name = string.Empty,
                DisplayText = string.Empty,
            });
            var propertyInfos = typeof(SheetTableRowData).GetProperties();
            var propertyIndex = 1;
            foreach (var item in propertyInfos)
            {
                propertyNames.Add(new ProgramBillPropertyNameData
                {
                    ID = propertyIndex++,
                    Name = item.Name,
                    DisplayText = GetItemDispName(item),
                });
            }
            return propertyNames;
        }

        public static List<FontData> LoadNxFontData()
        {
            List<FontData> _fontDatas = new List<FontData>();
            var filePath = Application.StartupPath;
            var tempInfo = new DirectoryInfo(filePath);
            // DirectoryInfo.Parent is null when the startup folder is a drive root, in which case
            // reading FullName throws.
            var fontPath = Path.Combine(tempInfo.Parent.FullName, @"UGII\ugfonts");
            var fonts = Directory.GetFiles(fontPath);
            int index = 1;
            foreach (var font in fonts)
            {
                FileInfo fileInfo = new FileInfo(font);
                var fontName = fileInfo.Name.Replace(fileInfo.Extension, "");
                FontData fontData = new FontData { ID = index, Name = fontName, FontType = FontTypeEnum.Nx };
                _fontDatas.Add(fontData);
                index++;
            }
            return _fontDatas;
        }

        /// <summary>
        /// Returns post processor names as one comma-joined string whose first item is empty, read
        /// from template_post.dat. The UGII_CAM_POST_DIR environment variable wins when it is set
        /// and non-empty. Otherwise the MACH\resource\postprocessor folder under the parent of the
        /// startup folder is used.
        /// </summary>
        public static string LoadNxPostProcessor()
        {
            var result = new List<string>();
            // The leading empty item means the joined text starts with a comma. Names A and B give
            // ",A,B", and a missing file gives an empty string.
            result.Add("");
            var filePath = Environment.GetEnvironmentVariable("UGII_CAM_POST_DIR");
            if (string.IsNullOrEmpty(filePath))
            {
                filePath = Application.StartupPath;
                var tempInfo = new DirectoryInfo(filePath);

                filePath = Path.Combine(tempInfo.Parent.FullName, @"MACH\resource\postprocessor");
            }
            var file = Path.Combine(filePath, @"template_post.dat");
            if (!File.Exists(file))
                return string.Join(",", result);
            // The file is read as UTF-8, line by line.
            var lines = File.ReadAllLines(file, System.Text.Encoding.UTF8);
            foreach (var line in lines)
            {
                // Blank lines and lines starting with # are ignored. For other lines only the
                // first field is kept. Because of RemoveEmptyEntries, a line ",X,Y" yields X
                // rather than an empty name.
                if (string.IsNullOrEmpty(line) || line.StartsWith("#"))
                    continue;
                var separatingStrings = new string[] { "," };
                var items = line.Split(separatingStrings, System.StringSplitOptions.RemoveEmptyEntries);
                result.Add(items[0]);
            }

            return string.Join(",", result);
        }

        /// <summary>
        /// Builds four tolerance templates, each pairing a positive and a negative value: Precision
        /// 0.005/-0.01, Semi_finish 0.01/-0.02, Ordinary 0.01/-0.04 and Rough 0.02/-0.05. The band
        /// widens from 0.015 to 0.07 down the list.
        /// </summary>
        public static List<ElectrodeToleranceTemplate> InitElectrodeToleranceTemplates()
        {
            List<ElectrodeToleranceTemplate> electrodeToleranceTemplates = new List<ElectrodeToleranceTemplate>();
            electrodeToleranceTemplates.Add(new ElectrodeToleranceTemplate(EntityRes.Precision
                , 0.005, -0.01)
            {
                ID = 1,
            });
            electrodeToleranceTemplates.Add(new ElectrodeToleranceTemplate(EntityRes.Semi_finish
                , 0.01, -0.02)
            {
                ID = 2,
            });

            electrodeToleranceTemplates.Add(new ElectrodeToleranceTemplate(EntityRes.Ordinary
                , 0.01, -0.04)
            {
                ID = 3,
            });

            electrodeToleranceTemplates.Add(new ElectrodeToleranceTemplate(EntityRes.Rough
                , 0.02, -0.05)
            {
                ID = 4,
            });
            return electrodeToleranceTemplates;
        }

        /// <summary>
        /// Builds four gap templates with rough, semi-finish and fine stages, each switched by its
        /// Use flag. Semi-finish is off in all four, but its values are still filled in.
        /// </summary>
        public static List<ElectrodeGapTemplate> InitElectrodeGapTemplates()
        {
            List<ElectrodeGapTemplate> electrodeGapTemplates = new List<ElectrodeGapTemplate>();
            // In the Routine template, rough and fine are on. The fine gap -0.07 is smaller in
            // size than the rough gap -0.15, and the orbit mode string differs from the other
            // three templates.
            var electrodeGapTemplate = new ElectrodeGapTemplate
            {
                ID = 1,
                Name = EntityRes.Routine,
                UseRough = true,
                RoughGap = -0.15,
                RoughCount = 1,
                RoughMaterials = "CU",
                UseFine = true,
                FineGap = -0.07,
                FineCount = 1,
                FineMaterials = "CU",
                UseSemiFinish = false,
                SemiFinishGap = -0.1,
                SemiFinishCount = 1,
                SemiFinishMaterials = "CU",
                DefaultRoughnes = "24",
                DefaultOrbitMode = "2222",
                DefaultProcessingMethod = "G101",
                DefaultShapeCategory = EntityRes.Product,
            };
            electrodeGapTemplates.Add(electrodeGapTemplate);

            // In the rib template, rough is off and fine runs twice (FineCount 2).
            electrodeGapTemplate = new ElectrodeGapTemplate
            {
                ID = 2,
                Name = EntityRes.Rib,
                UseRough = false,
                RoughGap = -0.15,
                RoughCount = 1,
                RoughMaterials = "CU",
                UseFine = true,
                FineGap = -0.07,
                FineCount = 2,
                FineMaterials = "CU",
                UseSemiFinish = false,
                SemiFinishGap = -0.1,
                SemiFinishCount = 1,
                SemiFinishMaterials = "CU",
                DefaultRoughnes = "24",
                DefaultOrbitMode = "1111",
                DefaultProcessingMethod = "G101",
                DefaultShapeCategory = EntityRes.Rib,
            };
            electrodeGapTemplates.Add(electrodeGapTemplate);

            electrodeGapTemplate = new ElectrodeGapTemplate
            {
                ID = 3,
                Name = EntityRes.Clean_corner,
                UseRough = false,
                RoughGap = -0.15,
                RoughCount = 1,
                RoughMaterials = "CU",
                UseFine = true,
                FineGap = -0.1,
                FineCount = 1,
                FineMaterials = "CU",
                UseSemiFinish = false,
                SemiFinishGap = -0.1,
                SemiFinishCount = 1,
                SemiFinishMaterials = "CU",
                DefaultRoughnes = "24",
                DefaultOrbitMode = "1111",
                DefaultProcessingMethod = "G101",
                DefaultShapeCategory = EntityRes.Clean_corner,
            };
            electrodeGapTemplates.Add(electrodeGapTemplate);

            // The blind hole template uses the largest gaps: -0.25 rough and -0.15 fine.
            electrodeGapTemplate = new ElectrodeGapTemplate
            {
                ID = 4,
                Name = EntityRes.blind_hole,
                UseRough = true,
                RoughGap = -0.25,
                RoughCount = 1,
                RoughMaterials = "CU",
                UseFine = true,
                FineGap = -0.15,
                FineCount = 1,
                FineMaterials = "CU",
                UseSemiFinish = false,
                SemiFinishGap = -0.1,
                SemiFinishCount = 1,
                SemiFinishMaterials = "CU",
                DefaultRoughnes = "24",
                DefaultOrbitMode = "1111",
                DefaultProcessingMethod = "G101",
                DefaultShapeCategory = EntityRes.blind_hole,
            };
            electrodeGapTemplates.Add(electrodeGapTemplate);

            return electrodeGapTemplates;
        }

        /// <summary>
        /// Builds eight face categories, each with a Chinese name and a fixed colour ID. The names
        /// are literal text, not resource strings, so they do not follow the UI culture.
        /// </summary>
        public static List<FaceColorConfig> InitFaceColorConfig()
        {
            List<FaceColorConfig> electrodeFaceColors = new List<FaceColorConfig>();
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 1,
                Name = "分型面",
                ColorID = 31
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 2,
                Name = "排气面",
                ColorID = 103
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 3,
                Name = "胶位面",
                ColorID = 36
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 4,
                Name = "碰穿面",
                ColorID = 108
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 5,
                Name = "插穿面",
                ColorID = 181
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 6,
                Name = "设变面",
                ColorID = 186
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 7,
                Name = "加胶面",
                ColorID = 78
            });
            electrodeFaceColors.Add(new FaceColorConfig
            {
                ID = 8,
                Name = "减胶面",
                ColorID = 212
            });

            return electrodeFaceColors;
        }

        /// <summary>
        /// Builds two fixture templates. ThreeR comes first, and InitElectrodeBaseConfig takes
        /// entry [0] as the default, so reordering these changes the default fixture.
        /// </summary>
        public static List<FixtureTemplate> InitFixtureTemplates()
        {
            List<FixtureTemplate> fixtureTemplates = new List<FixtureTemplate>();
            var fixture = new FixtureTemplate
            {
                ID = 1,
                Name = "ThreeR",
                FixtureType = FixtureTypeEnum.ThreeR
            };
            fixture.ElectrodeFixtures = InitThreeR_ElectrodeFixtures();
            fixture.LongPoles = InitThreeR_LongPoles();
            fixture.EDM_Heads = InitThreeR_EDM_Heads();
            fixtureTemplates.Add(fixture);
            // Erowa gets electrode fixtures and EDM heads but no LongPoles assignment, so that
            // property keeps whatever a new FixtureTemplate holds.
            var fixture1 = new FixtureTemplate
            {
                ID = 2,
                Name = "Erowa",
                FixtureType = FixtureTypeEnum.Erowa
            };
            fixture1.ElectrodeFixtures = InitErowaElectrodeFixtures();
            fixture1.EDM_Heads = InitErowaEDM_Heads();
            fixtureTemplates.Add(fixture1);
            return fixtureTemplates;
        }

        /// <summary>
        /// 3Rtype1 is the only entry here without IsFlat set. All five have height 43.5, and all
        /// have width 54 except 3Rtype5 at 120. Paths start with a backslash, and nothing here
        /// checks that the files exist.
        /// </summary>
        private static List<ElectrodeFixtureTypeTemplate> InitThreeR_ElectrodeFixtures()
        {
            List<ElectrodeFixtureTypeTemplate> electrodeFixtures = new List<ElectrodeFixtureTypeTemplate>()
            {
                new ElectrodeFixtureTypeTemplate
                {
                    ID=1,
                    Name="3Rtype1",
                    FixturePrtPath=@"\application\ThreeR_Prt\3Rtype1.prt",
                    Length=54,
                    Width=54,
                    Height=43.5,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=2,
                    Name="3Rtype2",
                    FixturePrtPath=@"\application\ThreeR_Prt\3Rtype2.prt",
                    Length=54,
                    Width=54,
                    Height=43.5,
                    IsFlat=true
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=3,
                    Name="3Rtype3",
                    FixturePrtPath=@"\application\ThreeR_Prt\3Rtype3.prt",
                    Length=120,
                    Width=54,
                    Height=43.5,
                    IsFlat=true
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=4,
                    Name="3Rtype4",
                    FixturePrtPath=@"\application\ThreeR_Prt\3Rtype4.prt",
                    Length=190,
                    Width=54,
                    Height=43.5,
                    IsFlat=true
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=5,
                    Name="3Rtype5",
                    FixturePrtPath=@"\application\ThreeR_Prt\3Rtype5.prt",
                    Length=120,
                    Width=120,
                    Height=43.5,
                    IsFlat=true
                }
            };
            return electrodeFixtures;
        }

        /// <summary>
        /// All three long poles share an 80 by 80 footprint. Their heights, 120, 150 and 350, match
        /// the number in each name.
        /// </summary>
        private static List<LongPoleTypeTemplate> InitThreeR_LongPoles()
        {
            List<LongPoleTypeTemplate> longPoleTypes = new List<LongPoleTypeTemplate>()
            {
                new LongPoleTypeTemplate
                {
                    ID=1,
                    Name="3R-120",
                    FixturePrtPath=@"\application\ThreeR_Prt\3R-120.prt",
                    Length=80,
                    Width=80,
                    Height=120,
                },
                new LongPoleTypeTemplate
                {
                    ID=2,
                    Name="3R-150",
                    FixturePrtPath=@"\application\ThreeR_Prt\3R-150.prt",
                    Length=80,
                    Width=80,
                    Height=150,
                },
                new LongPoleTypeTemplate
                {
                    ID=3,
                    Name="3R-350",
                    FixturePrtPath=@"\application\ThreeR_Prt\3R-350.prt",
                    Length=80,
                    Width=80,
                    Height=350,
                },
            };
            return longPoleTypes;
        }
        /// <summary>
        /// EDM heads set only Length and Width, so Height keeps the type default.
        /// </summary>
        private static List<EDMHeadTypeTemplate> InitThreeR_EDM_Heads()
        {
            List<EDMHeadTypeTemplate> eDMHeadTypes = new List<EDMHeadTypeTemplate>()
            {
                new EDMHeadTypeTemplate
                {
                    ID=1,
                    Name="430-JT",
                    FixturePrtPath=@"\application\ThreeR_Prt\430-JT.prt",
                    Length=250,
                    Width=170,
                },
                new EDMHeadTypeTemplate
                {
                    ID=2,
                    Name="640-JT",
                    FixturePrtPath=@"\application\ThreeR_Prt\640-JT.prt",
                    Length=290,
                    Width=230,
                },
                new EDMHeadTypeTemplate
                {
                    ID=3,
                    Name="1270-JT",
                    FixturePrtPath=@"\application\ThreeR_Prt\1270-JT.prt",
                    Length=475,
                    Width=260,
                },
                new EDMHeadTypeTemplate
                {
                    ID=4,
                    Name="1600-JT",
                    FixturePrtPath=@"\application\ThreeR_Prt\1600-JT.prt",
                    Length=370,
                    Width=260,
                },
                new EDMHeadTypeTemplate
                {
                    ID=5,
                    Name="1800-JT",
                    FixturePrtPath=@"\application\ThreeR_Prt\1800-JT.prt",
                    Length=380,
                    Width=260,
                }
            };
            return eDMHeadTypes;
        }

        /// <summary>
        /// Only 3A-500124 is flat, and it is also the only one with height 34.2 instead of 41.
        /// </summary>
        private static List<ElectrodeFixtureTypeTemplate> InitErowaElectrodeFixtures()
        {
            List<ElectrodeFixtureTypeTemplate> electrodeFixtures = new List<ElectrodeFixtureTypeTemplate>()
            {
                new ElectrodeFixtureTypeTemplate
                {
                    ID=1,
                    Name="3A-500103",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500103.prt",
                    Length=51,
                    Width=51,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=2,
                    Name="3A-500104",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500104.prt",
                    Length=51,
                    Width=51,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=3,
                    Name="3A-500105",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500105.prt",
                    Length=56,
                    Width=56,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=4,
                    Name="3A-500109",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500105.prt",
                    Length=51,
                    Width=51,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=5,
                    Name="3A-500110",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500110.prt",
                    Length=51,
                    Width=55,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=6,
                    Name="3A-500115",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500115.prt",
                    Length=51,
                    Width=55,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=7,
                    Name="3A-500116",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500116.prt",
                    Length=61,
                    Width=61,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=8,
                    Name="3A-500117",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500117.prt",
                    Length=61,
                    Width=65,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=9,
                    Name="3A-500118",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500118.prt",
                    Length=61,
                    Width=71,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=10,
                    Name="3A-500119",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500119.prt",
                    Length=61,
                    Width=75,
                    Height=41,
                },
                new ElectrodeFixtureTypeTemplate
                {
                    ID=11,
                    Name="3A-500124",
                    FixturePrtPath=@"\application\ErowaPrt\3A-500124.prt",
                    Length=81,
                    Width=51,
                    Height=34.2,
                    IsFlat=true
                }
            };
            return electrodeFixtures;
        }
        /// <summary>
        /// Builds the same five heads with the same sizes as the ThreeR list. Only the folder of
        /// the part files differs.
        /// </summary>
        private static List<EDMHeadTypeTemplate> InitErowaEDM_Heads()
        {
            List<EDMHeadTypeTemplate> eDMHeadTypes = new List<EDMHeadTypeTemplate>()
            {
                new EDMHeadTypeTemplate
                {
                    ID=1,
                    Name="430-JT",
                    FixturePrtPath=@"\application\ErowaPrt\430-JT.prt",
                    Length=250,
                    Width=170,
                },
                new EDMHeadTypeTemplate
                {
                    ID=2,
                    Name="640-JT",
                    FixturePrtPath=@"\application\ErowaPrt\640-JT.prt",
                    Length=290,
                    Width=230,
                },
                new EDMHeadTypeTemplate
                {
                    ID=3,
                    Name="1270-JT",
                    FixturePrtPath=@"\application\ErowaPrt\1270-JT.prt",
                    Length=475,
                    Width=260,
                },
                new EDMHeadTypeTemplate
                {
                    ID=4,
                    Name="1600-JT",
                    FixturePrtPath=@"\application\ErowaPrt\1600-JT.prt",
                    Length=370,
                    Width=260,
                },
                new EDMHeadTypeTemplate
                {
                    ID=5,
                    Name="1800-JT",
                    FixturePrtPath=@"\application\ErowaPrt\1800-JT.prt",
                    Length=380,
                    Width=260,
                }
            };
            return eDMHeadTypes;
        }

        /// <summary>
        /// Writes the config field, not the Config property, so if nothing has read Config yet the
        /// field may still be null. On failure the serializer's ResultInfo is shown in a message
        /// box and false is returned.
        /// </summary>
        public static bool SaveConfig()
        {
            var result = Serialize(ConfigFile, config);
            if (result.Result != 0)
            {
                MessageBox.Show(result.ResultInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 从配置文件中读取程序的配置
        /// </summary>
        /// <returns></returns>
        public static SystemConfig LoadConfig()
        {
            // Returns null when the deserializer reports a non-zero Result or its Tag is not a
            // SystemConfig. The Config getter then falls back to defaults, so an unreadable file
            // is replaced in memory by defaults and overwritten at the next SaveConfig.
            var result = Deserialize<SystemConfig>(ConfigFile);
            if (result.Result == 0)
                return result.Tag as SystemConfig;
            return null;
        }

        /// <summary>
        /// Only tests that the file exists. A file that exists but cannot be read still returns
        /// true, while LoadConfig returns null for it.
        /// </summary>
        public static bool CheckConfigFile()
        {
            return File.Exists(ConfigFile);
        }
    }
}
