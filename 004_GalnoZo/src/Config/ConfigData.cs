/*
 * Holds the process-wide system and login settings in static fields, reads them from Config.xml
 * and LoginConfig.xml in the application base directory, and builds the default templates used
 * when no saved settings can be read. The Config getter loads and repairs the saved settings on
 * first use. If that yields null, it creates an empty SystemConfig and runs InitializeConfig,
 * whose builders fill each template list and write the matching default names back into the shared
 * config field, so that field must be set first. Most label and column builders follow one
 * pattern: create entries in code, look up display texts by Name in a list gathered by reflection
 * (often extended with enum member names), then renumber IDs from 1 in list order. LoadConfig and
 * SaveConfig pass the settings through normalisers that fill gaps, drop null or duplicate entries,
 * clamp ranges and renumber IDs.
 */
using GalnoZo.Config.ElectrodeDrawings;
using GalnoZo.Config.Measurement;
using GalnoZo.Config.OtherAttribute;
using GalnoZo.Config.ProgramBill;
using GalnoZo.Config.Report;
using DormeTia;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using StringAlignment = GalnoZo.Config.Report.StringAlignment;

namespace GalnoZo.Config
{
    /// <summary>
    /// 图纸配置数据基类
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// Path of the login settings file, fixed once from the application base directory;
        /// SaveLoginConfig writes it and LoadLoginConfig reads it.
        /// </summary>
        private static String LoginConfigFile = String.Concat(AppDomain.CurrentDomain.BaseDirectory, "LoginConfig.xml");
        /// <summary>
        /// Path of the main settings file: LoadConfig reads it, SaveConfig writes it, and
        /// CheckConfigFile only tests whether it exists.
        /// </summary>
        private static String ConfigFile = String.Concat(AppDomain.CurrentDomain.BaseDirectory, "Config.xml");
        /// <summary>
        /// Gets 获取配置数据。
        /// </summary>
        private static SystemConfig config = null;
        /// <summary>
        /// 系统配置
        /// </summary>
        public static SystemConfig Config
        {
            // Lazy load. The first read tries the file, and a read that yields null falls back to
            // a freshly built default set. Later reads return the cached object without touching
            // the disk, so changes to Config.xml made outside this class are seen only after
            // ReloadConfig or an assignment.
            get
            {
                // A null field means nothing is cached yet. LoadConfig also returns null when
                // deserialisation reports a non-zero result, which leads into the next branch.
                if (config == null)
                {
                    config = LoadConfig();
                }

                // Reached only when LoadConfig gave null. The defaults are built in memory only;
                // nothing is written to Config.xml until SaveConfig is called.
                if (config == null)
                {
                    config = new SystemConfig();
                    // The new object must be in the field before this call, because
                    // InitializeConfig appends to the lists of config and most of its builders
                    // write default names into it; with a null field they would throw a
                    // NullReferenceException.
                    InitializeConfig();
                }

                return config;
            }
            // Assigning replaces the cached object and upgrades only its part check header labels.
            // The mould design normalisation still runs on the next SaveConfig, but the
            // multi-workstation column repair runs only inside LoadConfig.
            set
            {
                config = value;
                // Runs after the field is set. A null assignment is accepted, because the method
                // returns at once for null, and it makes the next get load from disk again.
                EnsurePartCheckHeaderLabels(config);
            }
        }


        #region 系统配置初始化
        /// <summary>
        /// 系统配置初始化
        /// </summary>
        public static void InitializeConfig()
        {
            //电极基础配置
            config.ElectrodeBaseTemplateConfigs.AddRange(InitElectrodeBaseConfig());
            //电极图纸配置
            config.ElectrodeDrawingConfigs.AddRange(InitElectrodeDrawingConfigs());
            //电极检测点配置
            config.ElectrodeCheckPointTemplates.AddRange(InitElectrodeCheckPointTemplateConfig());
            //检测结果表格配置
            config.MeasurementResultTepmlates.AddRange(InitMeasurementResultTepmlateConfigs());
            //零件检测点表格配置  
            config.PartCheckPointTemplates.AddRange(InitPartCheckPointTemplateConfig());
            //机床
            config.MachineTemplates.AddRange(InitMachineTemplate());
            //电极程序
            config.ElectrodeProgramTemplates.AddRange(InitElectrodeProgramTemplate());
            //程序单
            config.ProgramBillTemplateConfigs.AddRange(InitProgramBillTemplateConfig());
            //设计接口配置
            config.DesignInformationInterfaces.AddRange(InitDesignInformationInterface());
            //电极清单报告配置
            config.ElectrodeReportTemplates.AddRange(InitElectrodeReportTemplate());
            //自动化信配置模板
            config.AutomationServerConfigs.AddRange(InitAutomationServerConfig());
            //模具设计配置
            config.MouldDesignConfigs.AddRange(InitMouldDesignConfigs());
        }
        #endregion



        /// <summary>
        /// 登录系统配置
        /// </summary>
        private static LoginSystemConfig loginConfig = null;
        /// <summary>
        /// 登录系统配置
        /// </summary>
        public static LoginSystemConfig LoginConfig
        {
            // Same lazy pattern as Config, but the fallback is a plain new LoginSystemConfig with
            // no default content and no repair step, and it is not written to disk until
            // SaveLoginConfig runs.
            get
            {
                if (loginConfig == null)
                {
                    loginConfig = LoadLoginConfig();
                }

                // LoadLoginConfig returns null both for a non-zero deserialisation result and when
                // the tag is not a LoginSystemConfig, so both cases end here.
                if (loginConfig == null)
                {
                    loginConfig = new LoginSystemConfig();
                }

                return loginConfig;
            }
            set
            {
                // Replaces the cached login settings without checks. Assigning null makes the next
                // get read LoginConfig.xml again.
                loginConfig = value;
            }
        }

        /// <summary>
        /// 保存登录配置
        /// </summary>
        /// <returns></returns>
        public static Boolean SaveLoginConfig()
        {

            // Serializes through the property, which reads or makes the login settings first.
            RunResult result = PubClass.Serialize(LoginConfigFile, LoginConfig);
            // A non-zero Result means serialisation failed. Its ResultInfo text is shown in a
            // modal message box, and false tells the caller nothing was saved.
            if (result.Result != 0)
            {
                MessageBox.Show(result.ResultInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 加载登录配置
        /// </summary>
        /// <returns></returns>
        public static LoginSystemConfig LoadLoginConfig()
        {
            // Result 0 is the success code checked throughout this class for both reads and
            // writes.
            RunResult result = PubClass.Deserialize<LoginSystemConfig>(LoginConfigFile);
            if (result.Result == 0)
            {
                // The as cast yields null rather than throwing if the deserialised tag has another
                // type, so callers must handle null even on a successful read.
                return result.Tag as LoginSystemConfig;
            }
            else
            {
                // Failure is reported only as null; the error text in result is dropped here,
                // unlike in the save methods, which show it.
                return null;
            }
        }

        /// <summary>
        /// Loads the font data.
        /// </summary>
        /// <returns></returns>
        public static List<String> LoadSystemFonts()
        {
            // Collects the family name of each installed font, in the order the collection
            // enumerates them; the result is empty if no families are reported.
            List<String> fonts = new List<string>();
            var installedFonts = new System.Drawing.Text.InstalledFontCollection();
            foreach (var item in installedFonts.Families)
            {
                fonts.Add(item.Name);
            }
            return fonts;
        }
        /// <summary>
        /// Loads the system printer.获取可以检测到的打印机
        /// </summary>
        /// <returns></returns>
        public static List<String> LoadSystemPrinter()
        {
            List<String> printerData = new List<string>();

            // InstalledPrinters yields printer names as strings, so the returned list is empty on
            // a machine with no printers installed.
            foreach (string item in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                printerData.Add(item);
            }
            return printerData;
        }

        /// <summary>自动化信配置模板
        /// </summary>
        /// <returns></returns>
        public static List<AutomationServerConfig> InitAutomationServerConfig()
        {
            List<AutomationServerConfig> data = new List<AutomationServerConfig>();
            // Only the ID is set, so the Name comes from the type's own initialiser.
            AutomationServerConfig serverData = new AutomationServerConfig() { ID = 1, };

            data.Add(serverData);
            // Copies the entry's Name as the default server name, which keeps the default pointing
            // at this entry. This writes into the shared config field, so config must already be
            // set, as the Config getter ensures.
            config.DefaultAutomationServerConfigName = serverData.Name;
            return data;

        }
        #region 电极清单置
        /// <summary>
        /// 电极清单置
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeReportTemplate> InitElectrodeReportTemplate()
        {
            List<ElectrodeReportTemplate> data = new List<ElectrodeReportTemplate>();

            // Only the header and footer heights are set here; the template's Name comes from its
            // type and is copied as the report default below.
            ElectrodeReportTemplate templateData = new ElectrodeReportTemplate()
            {
                Header = 155,
                Footer = 40,
            };
            // Only Name is read, so running this before the AddRange calls gives the same result
            // as running it after them.
            config.DefaultElectrodeReportTemplateName = templateData.Name;
            data.Add(templateData);
            // Labels and columns come from their own builders, which fill display texts from
            // reflected property names and renumber IDs.
            templateData.ReportLabels.AddRange(InitReportTemplateReportLabels());
            templateData.TableColumns.AddRange(InitReportTemplateTableColumns());
            return data;

        }
        /// <summary>
        /// 配置报告
        /// </summary>
        /// <returns></returns>
        public static List<ReportLabel> InitReportTemplateReportLabels()
        {
            DormeTia.Server.ElectrodeMaterialBill item = new DormeTia.Server.ElectrodeMaterialBill();
            List<ReportLabel> data = new List<ReportLabel>();

            // Title label. Its Name is empty, so the empty-name guard in the lookup below keeps
            // its literal text. Bounds are given as x, y, width and height.
            data.Add(new ReportLabel() { ID = 1, LabelType = LabelTypeEnum.Title, Name = String.Empty, DisplayText = "Bill of Materials", Bounds = new Rectangle(100, 30, 627, 50), FontName = String.Empty, FontSize = 24f, Bold = true, Alignment = StringAlignment.Center, ExcelConfigString = "C,1,1,true,4" });
            // The QR code label and the field label below share the name OrderNumber, so both
            // receive the same looked-up display text if the bill type has that property.
            data.Add(new ReportLabel() { ID = 2, LabelType = LabelTypeEnum.QRCode, Name = "OrderNumber", DisplayText = "", Bounds = new Rectangle(90, 30, 100, 100), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Near, ExcelConfigString = "C,1,2,false", });
            data.Add(new ReportLabel() { ID = 3, LabelType = LabelTypeEnum.Field, Name = "OrderNumber", DisplayText = "", Bounds = new Rectangle(50, 120, 180, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Center, ExcelConfigString = "A,1,2,true" });
            // Text labels pair with a Field label of the same Name, such as Creator here and in
            // the next entry; after the lookup, both carry the same DisplayText when the bill type
            // has a property of that name.
            data.Add(new ReportLabel() { ID = 4, LabelType = LabelTypeEnum.Text, Name = "Creator", DisplayText = "Creator:", Bounds = new Rectangle(202, 92, 113, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Far, ExcelConfigString = "A,1,3,true" });
            data.Add(new ReportLabel() { ID = 5, LabelType = LabelTypeEnum.Field, Name = "Creator", DisplayText = "", Bounds = new Rectangle(317, 92, 170, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Near, ExcelConfigString = "B,1,3,true" });
            data.Add(new ReportLabel() { ID = 6, LabelType = LabelTypeEnum.Text, Name = "CreateAt", DisplayText = "Create At:", Bounds = new Rectangle(202, 120, 113, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Far, ExcelConfigString = "A,1,4,true" });
            // 'g' is the .NET general short date and short time format specifier.
            data.Add(new ReportLabel() { ID = 7, LabelType = LabelTypeEnum.Field, Name = "CreateAt", DisplayText = "", Bounds = new Rectangle(317, 120, 170, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Near, FormatString = "g", ExcelConfigString = "B,1,4,true" });

            data.Add(new ReportLabel() { ID = 8, LabelType = LabelTypeEnum.Text, Name = "Mould_ID", DisplayText = "Mould ID:", Bounds = new Rectangle(489, 92, 113, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Far, ExcelConfigString = "C,3,3,true" });
            data.Add(new ReportLabel() { ID = 9, LabelType = LabelTypeEnum.Field, Name = "Mould_ID", DisplayText = "", Bounds = new Rectangle(604, 92, 130, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Near, ExcelConfigString = "D,3,3,true" });
            data.Add(new ReportLabel() { ID = 10, LabelType = LabelTypeEnum.Text, Name = "Customer", DisplayText = "Customer:", Bounds = new Rectangle(489, 120, 113, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Far, ExcelConfigString = "C,3,4,true" });
            data.Add(new ReportLabel() { ID = 11, LabelType = LabelTypeEnum.Field, Name = "Customer", DisplayText = "", Bounds = new Rectangle(604, 120, 130, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Near, ExcelConfigString = "D,4,4,true" });
            // The renumbering loop below overwrites this ID like all the others; as the twelfth
            // entry, this page number label ends with ID 12.
            data.Add(new ReportLabel() { ID = 11, LabelType = LabelTypeEnum.PageNumber, Name = "", DisplayText = "", Bounds = new Rectangle(720, 120, 60, 25), FontName = String.Empty, FontSize = 12, Alignment = StringAlignment.Far, ExcelConfigString = "F,2,3,false" });


            // Names and display texts of the ElectrodeMaterialBill properties, led by a blank
            // entry with ID 0.
            List<PropertyNameData> electrodeBillPropertys = LoadElectrodeBillPropertys();

            Int32 index = 1;
            foreach (var label in data)
            {
                // Takes the first exact, case-sensitive Name match. FirstOrDefault yields null
                // when the bill type has no such property, which leaves the literal DisplayText.
                PropertyNameData pdata = electrodeBillPropertys.Where(el => el.Name == label.Name).FirstOrDefault();
                // The empty-name guard keeps the title and page number labels from matching the
                // blank ID 0 entry, which would otherwise empty their text; the title keeps Bill
                // of Materials.
                if (pdata != null && !String.IsNullOrEmpty(label.Name))
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 12 in list order, whatever the initialisers set.
                label.ID = index;
                index += 1;
            }


            return data;
        }

        /// <summary>
        /// 配置报告的表格
        /// </summary>
        /// <returns></returns>
        public static List<TableColumn> InitReportTemplateTableColumns()
        {
            DormeTia.Server.ElectrodeMaterialBillList item = new DormeTia.Server.ElectrodeMaterialBillList();
            List<TableColumn> data = new List<TableColumn>();

            // TotalType asks for a count on this column and a sum on the quantity and weight
            // columns below; the other columns set no total.
            data.Add(new TableColumn() { ID = 1, DisplayText = "Electorde ID", Name = "Electorde_ID", Width = 200, FormatString = string.Empty, TotalType = TotalTypeEnum.Count, FontSize = 10 });
            data.Add(new TableColumn() { ID = 2, DisplayText = "Spec", Name = "Material_Spec", Width = 120, FormatString = string.Empty, FontSize = 10 });
            data.Add(new TableColumn() { ID = 3, DisplayText = "Materials", Name = "Materials", Width = 60, FormatString = string.Empty });
            // Computed column. Its Name is empty, so the lookup guard keeps the literal header,
            // and its Expression refers to three count fields by name in braces.
            data.Add(new TableColumn() { ID = 4, DisplayText = "数量", Name = "", Width = 60, FormatString = string.Empty, Expression = "{Rough_Count}+{Fine_Count}+{Semi_Finish_Count}", TotalType = TotalTypeEnum.Sum });
            data.Add(new TableColumn() { ID = 5, DisplayText = "RoughString", Name = "RoughString", Width = 100, FormatString = string.Empty });
            data.Add(new TableColumn() { ID = 6, DisplayText = "Semi_FinishString", Name = "Semi_FinishString", Width = 100, FormatString = string.Empty });
            data.Add(new TableColumn() { ID = 7, DisplayText = "FineString", Name = "FineString", Width = 100, FormatString = string.Empty });

            // The initialiser IDs skip 8, but the loop below renumbers the ten columns to 1
            // through 10, so Weight ends with ID 8. 'F' is the .NET fixed-point format specifier.
            data.Add(new TableColumn() { ID = 9, DisplayText = "Weight", Name = "Weight", Width = 60, FormatString = "F", TotalType = TotalTypeEnum.Sum });
            data.Add(new TableColumn() { ID = 10, DisplayText = "Specs", Name = "Specs", Width = 120, FormatString = string.Empty, FontSize = 10 });
            data.Add(new TableColumn() { ID = 11, DisplayText = "Remarks", Name = "Remarks", Width = 100, FormatString = string.Empty });

            // Holds only properties of ElectrodeMaterialBillList whose display name differs from
            // their ToString form; columns whose name is not in it keep their literal header.
            List<PropertyNameData> tablePropertys = LoadElectrodeTableColumnPropertys();

            Int32 index = 1;
            foreach (var label in data)
            {
                PropertyNameData pdata = tablePropertys.Where(el => el.Name == label.Name).FirstOrDefault();
                // The same empty-name guard as for the labels keeps the computed quantity column's
                // header.
                if (pdata != null && !String.IsNullOrEmpty(label.Name))
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // Renumbers the columns to 1 through 10 in list order.
                label.ID = index;
                index += 1;
            }
            return data;
        }
        #endregion 

        #region 电极基础配置
        /// <summary>
        /// 电极基础配置
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeBaseConfig> InitElectrodeBaseConfig()
        {
            List<ElectrodeBaseConfig> datas = new List<ElectrodeBaseConfig>();
            // One base configuration, named by the Routine resource, which also becomes the
            // default base configuration.
            ElectrodeBaseConfig data = new ElectrodeBaseConfig() { ID = 1, Name = EntityRes.Routine, };
            datas.Add(data);
            config.DefaultElectrodeBaseConfigName = data.Name;
            // Each sub-list comes from its own builder, which returns a new list on each call.
            data.ElectrodeToleranceTemplates = InitElectrodeToleranceTemplates();
            data.ElectrodeGapTemplates = InitElectrodeGapTemplates();
            data.FaceColorConfigs = InitFaceColorConfig();
            data.ElectrodeMaterialConfigs = InitMaterialDensityConfig();
            //电极夹持配置
            data.FixtureTemplates = InitFixtureTemplates();
            // Index 0 is the ThreeR template because InitFixtureTemplates adds it first, so ThreeR
            // becomes the default fixture template name.
            data.DefaultFixtureTemplateName = data.FixtureTemplates[0].Name;

            return datas;
        }
        #endregion

        #region 初始化电极的图纸配置
        /// <summary>
        /// 电极的图纸配置
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeDrawingConfig> InitElectrodeDrawingConfigs()
        {
            List<ElectrodeDrawingConfig> datas = new List<ElectrodeDrawingConfig>();
            //单工位图纸配置
            ElectrodeDrawingConfig singleStation = new ElectrodeDrawingConfig(){ ID = 1, Name = "A4_EDM",WorkstationType = WorkstationEnum.SingleStation};
            // View labels use fonts picked from the current UI culture when this runs.
            singleStation.ViewLabels = LoadViewLabelsData();
            // Fills MultiWorkstationCoordColumnLabels on the single-station config. This has to
            // happen before the multi-station config takes its copy of that list below, or the
            // copy would lack the column labels.
            EnsureMultiWorkstationCoordColumnLabels(singleStation);
            singleStation.AssemblyDrawingLabels = InitElectrodeAssemblyLabel();
            singleStation.ListOfAssemblyDrawings = InitListOfAssemblyDrawings();
            singleStation.EDMListLineArrowStyleTemplates= InitEDMListLineArrowStyleTemplates();
            singleStation.DimensionStyles = InitDimensionTextStyleConfigs();
            datas.Add(singleStation);

            //多工位图纸配置
            ElectrodeDrawingConfig multiStation = new ElectrodeDrawingConfig()
            {
                ID = 2,
                Name = "A4_EDM_Multi",
                WorkstationType = WorkstationEnum.MultiStation,
                PartViewArea = new Rectangle(12, 25, 120, 115),
                ElectrodeViewArea = new Rectangle(145, 85, 60, 55),
            };
            // The multi-station config takes its lists through PubClass.Clone of the
            // single-station lists instead of calling the builders again; besides the lists, only
            // the view areas, ID, name and workstation type set above differ.
            multiStation.ViewLabels = PubClass.Clone<List<ViewLable>>(singleStation.ViewLabels);
            multiStation.MultiWorkstationCoordColumnLabels = PubClass.Clone<List<MultiWorkstationCoordColumnLabel>>(singleStation.MultiWorkstationCoordColumnLabels);
            multiStation.AssemblyDrawingLabels = PubClass.Clone<List<ElectrodeAssemblyLabel>>(singleStation.AssemblyDrawingLabels);
            multiStation.ListOfAssemblyDrawings = PubClass.Clone<List<ElectrodeAssemblyColumnLabel>>(singleStation.ListOfAssemblyDrawings);
            multiStation.EDMListLineArrowStyleTemplates = PubClass.Clone<List<LineArrowStyleClass>>(singleStation.EDMListLineArrowStyleTemplates);
            multiStation.DimensionStyles = PubClass.Clone<List<DimensionTextStyleBase>>(singleStation.DimensionStyles);
            datas.Add(multiStation);

            // The single-station A4_EDM config is the default drawing config.
            config.DefaultElectrodeDrawingConfigName = singleStation.Name;

            return datas;
        }

        /// <summary>
        /// 电极的图纸配置
        /// </summary>
        /// <returns></returns>
        public static List<MultiWorkstationCoordColumnLabel> InitMultiWorkstationCoordColumnLabels()
        {
            // The two-letter ISO code of the UI culture picks a title set: zh gives Chinese, ja
            // gives Japanese, anything else gives English. For example, a zh-TW culture also gets
            // the Chinese set, because its two-letter code is zh.
            String language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
            String[] titles = language == "zh" ? new[] {
                "NO","X坐标","Y坐标","Z坐标","方向","C角","角度","粗","数量","中","数量","精","数量","摇动方式","粗糙度","放电方向","工位"
            } : language == "ja" ? new[] {
                "NO","X座標","Y座標","Z座標","方向","C角","角度","粗","数量","中","数量","精","数量","揺動方式","粗さ","放電方向","ステーション"
            } : new[] {
                "NO","X","Y","Z","Direction","C","Angle","R","Qty","S","Qty","F","Qty","OrbitPattern","Ra","Dir","Station"
            };
            // Pairs each key with the title and default width at the same index. Each title set
            // has 17 entries, so Keys must not be longer, or titles[index] throws; DefaultWidths
            // must be at least as long as well. IDs run from 1 in key order, and
            // EnsureMultiWorkstationCoordColumnLabels uses them as insertion positions.
            return MultiWorkstationCoordColumnLabel.Keys.Select((key, index) => new MultiWorkstationCoordColumnLabel { ID = index + 1, Name = key, DisplayText = titles[index], Width = MultiWorkstationCoordColumnLabel.DefaultWidths[index] }).ToList();
        }

        /// <summary>
        /// Adds each default coordinate column that a drawing config lacks, placing it near its
        /// default position, then renumbers IDs. Existing entries keep their order, text and width.
        /// </summary>
        private static void EnsureMultiWorkstationCoordColumnLabels(ElectrodeDrawingConfig drawingConfig)
        {
            // A null list becomes empty, so every default is inserted.
            if (drawingConfig.MultiWorkstationCoordColumnLabels == null) { drawingConfig.MultiWorkstationCoordColumnLabels = new List<MultiWorkstationCoordColumnLabel>(); }
            foreach (var defaultLabel in InitMultiWorkstationCoordColumnLabels())
            {
                // Presence is decided by exact ordinal Name. Null entries are ignored by this
                // check but stay in the list.
                if (drawingConfig.MultiWorkstationCoordColumnLabels.Any(label => label != null && String.Equals(label.Name, defaultLabel.Name, StringComparison.Ordinal))) { continue; }
                // Inserts at the default position clamped to the current length. Example: the list
                // holds NO and X, and Y with ID 3 is missing, so it goes to index min(2, 2) = 2,
                // after X. With an empty list, each default lands at the end in turn, which
                // rebuilds the default order.
                drawingConfig.MultiWorkstationCoordColumnLabels.Insert(Math.Min(defaultLabel.ID - 1, drawingConfig.MultiWorkstationCoordColumnLabels.Count), defaultLabel);
            }
            // Renumbers by position from 1. A null entry keeps its slot, so later IDs still count
            // it: [A, null, B] gives A = 1 and B = 3.
            for (Int32 index = 0; index < drawingConfig.MultiWorkstationCoordColumnLabels.Count; index++) { var label = drawingConfig.MultiWorkstationCoordColumnLabels[index]; if (label != null) label.ID = index + 1; }
        }

        /// <summary>
        /// 初始化尺寸既合个样式
        /// </summary>
        /// <returns></returns>
        public static List<DimensionTextStyleBase> InitDimensionTextStyleConfigs()
        {
            List<DimensionTextStyleBase> data = new List<DimensionTextStyleBase>();

            // Two styles. Only the dimension style gets the helios font; the text style keeps the
            // FontName its type starts with.
            DimensionTextStyleBase dimensionData = new DimensionTextStyleBase()
            {
                ID = 1,
                Name = "DimensionStyle",
                DimensionTextStyle = DimensionTextStyleEnum.DimensionStyle,
            };
            dimensionData.FontName = "helios";
            DimensionTextStyleBase textData = new DimensionTextStyleBase()
            {
                ID = 2,
                Name = "TextStyle",
                DimensionTextStyle = DimensionTextStyleEnum.TextStyle,
            };
            data.Add(dimensionData);
            data.Add(textData);
            return data;
        }
        #endregion

        #region 检测点配置
        #region 电极检测点配置
        /// <summary>
        /// 电极检测点配置
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeCheckPointTemplate> InitElectrodeCheckPointTemplateConfig()
        {
            List<ElectrodeCheckPointTemplate> checkpointTemplateDatas = new List<ElectrodeCheckPointTemplate>();
            // Only the ID is set; the name copied as the default comes from the type's own
            // initialiser.
            ElectrodeCheckPointTemplate data = new ElectrodeCheckPointTemplate() { ID = 1, };

            checkpointTemplateDatas.Add(data);
            config.DefaultElectrodeCheckPointTemplateConfigName = checkpointTemplateDatas[0].Name;
            return checkpointTemplateDatas;
        }
        #endregion

        #region 电极检测点详细数据
        /// <summary>
        /// 检测结果批次-电极检测详细数据
        /// </summary>
        /// <returns></returns>
        public static List<MeasurementResultTepmlate> InitMeasurementResultTepmlateConfigs()
        {
            List<MeasurementResultTepmlate> measurementResultTemplateDatas = new List<MeasurementResultTepmlate>();
            MeasurementResultTepmlate data = new MeasurementResultTepmlate() { ID = 1, };
            // Labels and line styles are appended, so both lists must already exist on a newly
            // created template.
            data.ViewLabels.AddRange(LoadMeasurementResultViewLabelsData());
            data.LineArrowStyleTemplates.AddRange(InitLineArrowStyleTemplates());
            // The first and only style from InitLineArrowStyleTemplates, named LineArrowStyle,
            // becomes the default.
            data.DefaultLineArrowStyleTemplateName = data.LineArrowStyleTemplates[0].Name;
            measurementResultTemplateDatas.Add(data);
            config.DefaultElectrodeMeasurementResultConfigName = measurementResultTemplateDatas[0].Name;
            return measurementResultTemplateDatas;
        }
        #endregion


        #region 零件检测结果
        #region 零件检测点
        /// <summary>
        /// 零件检测点配置
        /// </summary>
        /// <returns></returns>
        public static List<PartCheckPointTemplate> InitPartCheckPointTemplateConfig()
        {
            List<PartCheckPointTemplate> checkpointTemplateDatas = new List<PartCheckPointTemplate>();
            // Both templates get the same header labels, but each from its own builder call, so
            // they hold separate label objects.
            PartCheckPointTemplate data = new PartCheckPointTemplate() { ID = 1, Name = "PartSymmetry" };
            data.TableHeadLabels.AddRange(InitPartCheckPointTableHeadLabelsData());
            // Version 1 marks the header as already holding CheckType and PartCheckType, so
            // EnsurePartCheckHeaderLabels leaves these templates alone.
            data.TableHeadLabelVersion = 1;
            data.PartCheckType = PartCheckTypeEnum.PartSymmetry;
            checkpointTemplateDatas.Add(data);
            config.DefaultPartCheckPointTemplateConfigName = checkpointTemplateDatas[0].Name;

            PartCheckPointTemplate dataCheck = new PartCheckPointTemplate() { ID = 2, Name = "PartCheck" };
            dataCheck.TableHeadLabels.AddRange(InitPartCheckPointTableHeadLabelsData());
            dataCheck.TableHeadLabelVersion = 1;
            dataCheck.PartCheckType = PartCheckTypeEnum.PartCheck;
            checkpointTemplateDatas.Add(dataCheck);

            // The symmetry template, first in the list, stays the default part check template.
            config.DefaultPartCheckPointTemplateConfigName = checkpointTemplateDatas[0].Name;
            return checkpointTemplateDatas;
        }
        /// <summary>
        /// 零件检测点表头
        /// </summary>
        /// <returns></returns>
        public static List<ViewLable> InitPartCheckPointTableHeadLabelsData()
        {
            List<ViewLable> datas = new List<ViewLable>();
            // The DisplayText literals are replaced below wherever LoadPropertyNames or the enum
            // member names contain the same Name.
            datas.Add(new ViewLable() { Name = "MouldId", DisplayText = "模号", LabelPositionX = 151, LabelPositionY = 5, GeneralTextAspectRatio = 0.7d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "PartId", DisplayText = "零件编号", LabelPositionX = 151, LabelPositionY = 10, FontSize = 2.5d, GeneralTextCharSpaceFactor = 0.5d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "Mapper", DisplayText = "制图员", LabelPositionX = 200.5, LabelPositionY = 10, GeneralTextAspectRatio = 0.7d, ViewLableType = ViewLableTypeEnum.Mapper });
            datas.Add(new ViewLable() { Name = "Date", DisplayText = "日期", LabelPositionX = 200.5, LabelPositionY = 5, ViewLableType = ViewLableTypeEnum.Date });
            datas.Add(new ViewLable() { Name = "PartPath", DisplayText = "图档路径", LabelPositionX = 18, LabelPositionY = 5.5, FontSize = 2.5d, GeneralTextAspectRatio = 0.7d, ViewLableType = ViewLableTypeEnum.PartPath });
            // CheckType and PartCheckType are always found in the lookup, because
            // LoadPropertyNames appends them when the attribute type lacks them.
            datas.Add(new ViewLable() { Name = "CheckType", DisplayText = "数据单名称", LabelPositionX = 151, LabelPositionY = 15, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "PartCheckType", DisplayText = "检测类型", LabelPositionX = 200.5, LabelPositionY = 15, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "WorkpieceSize", DisplayText = "工件尺寸", LabelPositionX = 18, LabelPositionY = 18, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "AbsoluteOrigin", DisplayText = "绝对坐标原点", LabelPositionX = 18, LabelPositionY = 13, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "WorkpieceCenter", DisplayText = "工件分中原点", LabelPositionX = 100, LabelPositionY = 18, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.Property });

            // Starts from LoadPropertyNames and then appends one entry per ViewLableTypeEnum
            // member. Because the enum entries come later in the list, they only supply text for
            // names the property list lacks.
            List<PropertyNameData> tableHeadNameDatas = LoadPropertyNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                // GetField with the member name returns the enum's static field, which is passed
                // to PubClass.GetItemDispName to get its display name.
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tableHeadNameDatas.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                // There is no empty-name guard here; every label in this list has a non-empty
                // Name, so none can match the blank ID 0 entry.
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 10 in list order.
                label.ID = index;
                index += 1;
            }

            return datas;
        }
        /// <summary>
        /// Upgrades the header labels of part check templates below version 1 by appending any
        /// missing CheckType or PartCheckType label. Templates at version 1 or higher are not
        /// touched.
        /// </summary>
        private static void EnsurePartCheckHeaderLabels(SystemConfig systemConfig)
        {
            // With a null config or a null template list there is nothing to upgrade.
            if (systemConfig?.PartCheckPointTemplates == null)
            {
                return;
            }

            foreach (PartCheckPointTemplate template in systemConfig.PartCheckPointTemplates.Where(item => item != null))
            {
                // A version of 1 or higher means the upgrade was already applied or the template
                // was built with the current header set.
                if (template.TableHeadLabelVersion >= 1)
                {
                    continue;
                }

                if (template.TableHeadLabels == null)
                {
                    template.TableHeadLabels = new List<ViewLable>();
                }
                // New IDs continue after the highest existing one. Example: labels with IDs 1 to 8
                // give CheckType ID 9 and PartCheckType ID 10; an empty list starts at 1.
                Int32 nextId = template.TableHeadLabels.Count == 0 ? 1 : template.TableHeadLabels.Max(label => label.ID) + 1;
                // Takes fresh default labels, so their positions and fonts come from the current
                // defaults; only the two named labels out of the ten are used.
                foreach (ViewLable defaultLabel in InitPartCheckPointTableHeadLabelsData().Where(label => label.Name == "CheckType" || label.Name == "PartCheckType"))
                {
                    // An existing label of that name is kept as saved, with its ID and position
                    // unchanged.
                    if (template.TableHeadLabels.Any(label => label.Name == defaultLabel.Name))
                    {
                        continue;
                    }

                    defaultLabel.ID = nextId++;
                    template.TableHeadLabels.Add(defaultLabel);
                }

                // Set even when nothing was added, so each template is upgraded once. The new
                // version is stored on disk only when the config is saved.
                template.TableHeadLabelVersion = 1;
            }
        }
        #endregion
        #endregion
        #endregion

        #region 电极程序与程序单
        #region 机床
        /// <summary>
        /// 机床
        /// </summary>
        /// <returns></returns>
        public static List<MachineTemplate> InitMachineTemplate()
        {
            List<MachineTemplate> machineTemplateDatas = new List<MachineTemplate>();
            // The three machine templates differ only in ID, name and post-processor name.
            MachineTemplate machineTemplateData = new MachineTemplate()
            {
                ID = 1,
                Name = "Fanuc",
                PostName = "MILL_3_AXIS",
            };
            // Each machine gets its own tool length list from a separate call, so editing one
            // machine's tools leaves the others as they were.
            machineTemplateData.MachineToolLengths.AddRange(InitMachineToolLengthConfig());
            machineTemplateDatas.Add(machineTemplateData);


            // The variable is reused for the next template; the previous object is already in the
            // list, so reassigning the variable does not affect it.
            machineTemplateData = new MachineTemplate()
            {
                ID = 2,
                Name = "Sodick",
                PostName = "SodickMILL_3_AXIS",
            };
            machineTemplateData.MachineToolLengths.AddRange(InitMachineToolLengthConfig());
            machineTemplateDatas.Add(machineTemplateData);

            machineTemplateData = new MachineTemplate()
            {
                ID = 3,
                Name = "Makino",
                PostName = "MakinoMILL_3_AXIS",
            };
            machineTemplateData.MachineToolLengths.AddRange(InitMachineToolLengthConfig());
            machineTemplateDatas.Add(machineTemplateData);
            return machineTemplateDatas;

        }
        /// <summary>
        /// 刀具长度
        /// </summary>
        /// <returns></returns>
        public static List<MachineToolLengthConfig> InitMachineToolLengthConfig()
        {
            List<MachineToolLengthConfig> lengthDatas = new List<MachineToolLengthConfig>();
            // Runs i from 1 to 29, giving 29 tools: ToolName1 with tool number 1 up to ToolName29
            // with tool number 29, each with tool length and flute length 100.
            for (Int32 i = 1; i < 30; i++)
            {
                lengthDatas.Add(new MachineToolLengthConfig()
                {
                    ID = i,
                    Name = "ToolName" + i.ToString(),
                    ToolNumber = i,
                    ToolLength = 100,
                    ToolFluteLength = 100,
                });
            }
            return lengthDatas;
        }
        #endregion

        #region 模具设计
        /// <summary>
        /// 模具设计变量的默认配置
        /// </summary>
        /// <returns></returns>
        public static List<MouldVarConfig> InitMouldVarConfigs()
        {
            List<MouldVarConfig> datas = new List<MouldVarConfig>();
            // Four variables, each with Name equal to AttributesName and an empty value.
            // NormalizeMouldVarConfigs falls back to this list when a saved list is empty or has
            // no usable names.
            datas.Add(new MouldVarConfig { ID = 1, Name = "MouldId", AttributesName = "MouldId", AttributesValue = String.Empty });
            datas.Add(new MouldVarConfig { ID = 2, Name = "Client", AttributesName = "Client", AttributesValue = String.Empty });
            datas.Add(new MouldVarConfig { ID = 3, Name = "CustomerId", AttributesName = "CustomerId", AttributesValue = String.Empty });
            datas.Add(new MouldVarConfig { ID = 4, Name = "ComponentsMaterials", AttributesName = "ComponentsMaterials", AttributesValue = String.Empty });
            return datas;
        }

        /// <summary>
        /// 初始化第一版部件属性关键字匹配及默认值。
        /// </summary>
        public static List<PartPropertyDefaultConfig> InitPartPropertyDefaultConfigs()
        {
            List<PartPropertyDefaultConfig> items = new List<PartPropertyDefaultConfig>();
            string[] parts = { "静模仁", "动模仁", "滑块", "斜顶", "顶针" };
            string[] materials = { "718H", "S136", "8407", "8402", "2344", "NAK80", "NAK55", "SKD61", "S50C", "STD" };
            // Part-name entries come first, then material entries. IDs use the running count, so
            // parts get 1 to 5 and materials 6 to 15. Part entries set only PartName, and material
            // entries set only Material.
            foreach (var item in parts) { items.Add(new PartPropertyDefaultConfig { ID = items.Count + 1, PartName = item }); }
            foreach (var item in materials) { items.Add(new PartPropertyDefaultConfig { ID = items.Count + 1, Material = item }); }
            return items;
        }

        /// <summary>
        /// 返回默认的工件图纸模版。
        /// </summary>
        /// <returns>工件图纸模版配置。</returns>
        public static List<PartDrawingTemplateConfig> InitPartDrawingTemplateConfigs()
        {
            // Five sheet sizes. A0 to A3 are given with width greater than height, while A4 has
            // width 210 and height 297, the same size NormalizePartDrawingConfig uses as the
            // fallback for non-positive sizes. Template paths are relative strings that start with
            // a backslash.
            return new List<PartDrawingTemplateConfig> {
                new PartDrawingTemplateConfig { ID = 1, Name = "A0", SheetWidth = 1189, SheetHeight = 841, TemplatePath = @"\application\A0_glb_part.prt" },
                new PartDrawingTemplateConfig { ID = 2, Name = "A1", SheetWidth = 841, SheetHeight = 594, TemplatePath = @"\application\A1_glb_part.prt" },
                new PartDrawingTemplateConfig { ID = 3, Name = "A2", SheetWidth = 594, SheetHeight = 420, TemplatePath = @"\application\A2_glb_part.prt" },
                new PartDrawingTemplateConfig { ID = 4, Name = "A3", SheetWidth = 420, SheetHeight = 297, TemplatePath = @"\application\A3_glb_part.prt" },
                new PartDrawingTemplateConfig { ID = 5, Name = "A4", SheetWidth = 210, SheetHeight = 297, TemplatePath = @"\application\A4_glb_part.prt" }
            };
        }

        /// <summary>
        /// 返回模具设计配置。
        /// </summary>
        /// <returns>模具设计配置列表。</returns>
        public static List<MouldDesignConfig> InitMouldDesignConfigs()
        {
            // A single config that combines the four default builders. Its default drawing
            // template name is not set here; NormalizePartDrawingConfig fills it during save or
            // load.
            return new List<MouldDesignConfig> {
                new MouldDesignConfig { ID = 1, Name = "MouldDesign", MouldVarConfigs = InitMouldVarConfigs(), PartPropertyDefaultConfigs = InitPartPropertyDefaultConfigs(), PartDrawingTemplates = InitPartDrawingTemplateConfigs(), PartAssemblyTemplates = InitPartAssemblyTemplates() }
            };
        }

        /// <summary>
        /// 初始化模具装配模板的默认部件规则。
        /// </summary>
        /// <returns>默认装配模板配置。</returns>
        public static List<PartAssemblyComponentTemplate> InitPartAssemblyComponentTemplates()
        {
            List<PartAssemblyComponentTemplate> templates = new List<PartAssemblyComponentTemplate>();
            // The first template lists group names built from the <MouldId> placeholder. Several
            // of them end with the ComponentType of a later template, such as <MouldId>-Slider and
            // Slider.
            templates.Add(NewPartAssemblyComponentTemplate("装配组", "<MouldId>-Mb", "<MouldId>-Move Half", "<MouldId>-Fix Half", "<MouldId>-Insert", "<MouldId>-Slider", "<MouldId>-Ejector Pin", "<MouldId>-Part", "<MouldId>-Core Insert", "<MouldId>-Cavity Insert"));
            // Rules for one component type, kept in the order given. The params array lets each
            // template take one or more rules.
            templates.Add(NewPartAssemblyComponentTemplate("Move Half", "<MouldId>-200", "<MouldId>-200-01"));
            templates.Add(NewPartAssemblyComponentTemplate("Fix Half", "<MouldId>-100", "<MouldId>-100-01"));
            templates.Add(NewPartAssemblyComponentTemplate("Slider", "<MouldId>-30-01", "<MouldId>-30-01-01"));
            templates.Add(NewPartAssemblyComponentTemplate("Ejector Pin", "<MouldId>-50-01-50"));
            templates.Add(NewPartAssemblyComponentTemplate("Core Insert", "<MouldId>-20-01", "<MouldId>-20-01-01"));
            templates.Add(NewPartAssemblyComponentTemplate("Cavity Insert", "<MouldId>-10-01", "<MouldId>-10-01-01"));
            return templates;
        }

        /// <summary>
        /// Creates a template of the given type with one naming rule per string, in argument order.
        /// NamingRules must already exist on a new template, and an empty rules array gives a
        /// template with no rules.
        /// </summary>
        private static PartAssemblyComponentTemplate NewPartAssemblyComponentTemplate(string componentType, params string[] rules)
        {
            PartAssemblyComponentTemplate template = new PartAssemblyComponentTemplate { ComponentType = componentType };
            foreach (var rule in rules) { template.NamingRules.Add(new PartAssemblyNamingRule { Rule = rule }); }
            return template;
        }

        /// <summary>
        /// 初始化第一版自动装配规则。
        /// </summary>
        public static List<AutomaticAssemblyRule> InitAutomaticAssemblyRules()
        {
            // Each rule maps a layer string to an assembly group and a part naming rule. Each
            // group name appears among the names of the first component template, and each naming
            // rule equals the first rule of the matching component template; for example, layer 10
            // pairs Cavity Insert with <MouldId>-10-01.
            return new List<AutomaticAssemblyRule>
            {
                new AutomaticAssemblyRule { Layers = "10", AssemblyGroup = "<MouldId>-Cavity Insert", PartNamingRule = "<MouldId>-10-01" },
                new AutomaticAssemblyRule { Layers = "20", AssemblyGroup = "<MouldId>-Core Insert", PartNamingRule = "<MouldId>-20-01" },
                new AutomaticAssemblyRule { Layers = "30", AssemblyGroup = "<MouldId>-Slider", PartNamingRule = "<MouldId>-30-01" }
            };
        }

        /// <summary>
        /// 返回默认装配模板列表。
        /// </summary>
        public static List<PartAssemblyTemplate> InitPartAssemblyTemplates()
        {
            // One standard template whose component list and automatic rules are each built fresh
            // on every call.
            return new List<PartAssemblyTemplate> { new PartAssemblyTemplate { Template = "标准", ComponentTemplates = InitPartAssemblyComponentTemplates(), AutomaticAssemblyRules = InitAutomaticAssemblyRules() } };
        }

        /// <summary>
        /// Brings the mould design part of a system config into one consistent shape. It moves
        /// values from the legacy top-level arrays into the first mould design config, fills
        /// defaults, renumbers IDs and normalises each entry. SaveConfig calls it before writing,
        /// and LoadConfig calls it after reading.
        /// </summary>
        private static void NormalizeMouldDesignConfigs(SystemConfig systemConfig)
        {
            if (systemConfig == null) { return; }
            // A null list is treated as empty. ToList after the null filter gives a new list, so
            // the original list object is not modified.
            var configs = systemConfig.MouldDesignConfigs ?? new List<MouldDesignConfig>();
            var normalized = configs.Where(item => item != null).ToList();
            // With no usable entry, one is built, preferring the legacy arrays over defaults.
            // PartAssemblyTemplates is not set here; NormalizePartAssemblyConfig supplies it in
            // the loop below.
            if (normalized.Count == 0)
            {
                normalized.Add(new MouldDesignConfig
                {
                    ID = 1,
                    Name = "MouldDesign",
                    MouldVarConfigs = systemConfig.LegacyMouldVarConfigs == null ? InitMouldVarConfigs() : systemConfig.LegacyMouldVarConfigs.ToList(),
                    PartPropertyDefaultConfigs = systemConfig.LegacyPartPropertyDefaultConfigs == null ? InitPartPropertyDefaultConfigs() : systemConfig.LegacyPartPropertyDefaultConfigs.ToList(),
                    PartDrawingTemplates = InitPartDrawingTemplateConfigs()
                });
            }
            else
            {
                // Legacy values only go into the first config, and only into lists that are null
                // or empty, so existing data in that config is kept.
                var first = normalized[0];
                // An empty legacy array does not count here, so it cannot fill a missing list; the
                // defaults for that case come from NormalizeMouldVarConfigs in the loop.
                if ((first.MouldVarConfigs == null || first.MouldVarConfigs.Count == 0) && systemConfig.LegacyMouldVarConfigs != null && systemConfig.LegacyMouldVarConfigs.Length > 0) { first.MouldVarConfigs = systemConfig.LegacyMouldVarConfigs.ToList(); }
                if ((first.PartPropertyDefaultConfigs == null || first.PartPropertyDefaultConfigs.Count == 0) && systemConfig.LegacyPartPropertyDefaultConfigs != null && systemConfig.LegacyPartPropertyDefaultConfigs.Length > 0) { first.PartPropertyDefaultConfigs = systemConfig.LegacyPartPropertyDefaultConfigs.ToList(); }
            }
            // IDs follow list position, and a blank name gets a numbered name, so a nameless third
            // entry becomes MouldDesign3.
            for (int index = 0; index < normalized.Count; index++)
            {
                var item = normalized[index];
                item.ID = index + 1;
                if (String.IsNullOrWhiteSpace(item.Name)) { item.Name = "MouldDesign" + (index + 1); }
                // Each sub-normaliser handles a null or empty list by installing defaults, so
                // every kept entry leaves with filled variable, property, drawing and assembly
                // lists.
                NormalizeMouldVarConfigs(item);
                NormalizePartPropertyDefaultConfigs(item);
                NormalizePartDrawingConfig(item);
                NormalizePartAssemblyConfig(item);
            }
            // Stores the filtered list, so null entries are gone from the config that is saved or
            // returned.
            systemConfig.MouldDesignConfigs = normalized;
            // After migration the legacy arrays are cleared, so the next pass sees null and takes
            // the default path, and the move from legacy data happens only once.
            systemConfig.LegacyMouldVarConfigs = null;
            systemConfig.LegacyPartPropertyDefaultConfigs = null;
        }

        private static void NormalizePartAssemblyConfig(MouldDesignConfig mouldDesignConfig)
        {
            if (mouldDesignConfig == null) { return; }
            // A layer outside 0 to 256 is reset to 2; the bounds 0 and 256 themselves are kept.
            if (mouldDesignConfig.PartAssemblyMoveLayer < 0 || mouldDesignConfig.PartAssemblyMoveLayer > 256) { mouldDesignConfig.PartAssemblyMoveLayer = 2; }
            if (String.IsNullOrWhiteSpace(mouldDesignConfig.PartAssemblyReferenceSetName)) { mouldDesignConfig.PartAssemblyReferenceSetName = "MODEL"; }
            // A null or empty template list gets the default standard template.
            if (mouldDesignConfig.PartAssemblyTemplates == null || mouldDesignConfig.PartAssemblyTemplates.Count == 0) { mouldDesignConfig.PartAssemblyTemplates = InitPartAssemblyTemplates(); }
            // Null templates stay in the list but are skipped. For the others, null sub-lists
            // become empty lists, including each component template's naming rules.
            foreach (var template in mouldDesignConfig.PartAssemblyTemplates.Where(item => item != null))
            {
                if (template.ComponentTemplates == null) { template.ComponentTemplates = new List<PartAssemblyComponentTemplate>(); }
                if (template.AutomaticAssemblyRules == null) { template.AutomaticAssemblyRules = new List<AutomaticAssemblyRule>(); }
                foreach (var componentTemplate in template.ComponentTemplates.Where(item => item != null))
                {
                    if (componentTemplate.NamingRules == null) { componentTemplate.NamingRules = new List<PartAssemblyNamingRule>(); }
                }
            }
        }

        /// <summary>
        /// Removes null and nameless variables, merges duplicates by their trimmed,
        /// case-insensitive AttributesName, and renumbers IDs from 1.
        /// </summary>
        private static void NormalizeMouldVarConfigs(MouldDesignConfig mouldDesignConfig)
        {
            if (mouldDesignConfig == null) { return; }
            var configs = mouldDesignConfig.MouldVarConfigs;
            // A null or empty list gets the defaults, and the method stops.
            if (configs == null || configs.Count == 0)
            {
                mouldDesignConfig.MouldVarConfigs = InitMouldVarConfigs();
                return;
            }

            var normalized = new List<MouldVarConfig>();
            var byName = new Dictionary<string, MouldVarConfig>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in configs)
            {
                // Entries without an attribute name are dropped entirely.
                if (item == null || String.IsNullOrWhiteSpace(item.AttributesName)) { continue; }
                string key = item.AttributesName.Trim();
                // The first entry with a given name wins, and a later duplicate only supplies its
                // value if the kept one is empty. Example: {MouldId, ""} followed by {" mouldid ",
                // A1} leaves one entry MouldId with value A1 and ID 1.
                if (byName.TryGetValue(key, out var existing))
                {
                    if ((String.IsNullOrEmpty(existing.AttributesValue)) && (!String.IsNullOrEmpty(item.AttributesValue))) { existing.AttributesValue = item.AttributesValue; }
                    continue;
                }
                // Only the kept entry's AttributesName is trimmed; its Name stays as it was.
                item.AttributesName = key;
                item.ID = normalized.Count + 1;
                normalized.Add(item);
                byName.Add(key, item);
            }
            // If every entry was dropped, the defaults replace the empty result.
            mouldDesignConfig.MouldVarConfigs = normalized.Count == 0 ? InitMouldVarConfigs() : normalized;
        }

        private static void NormalizePartPropertyDefaultConfigs(MouldDesignConfig mouldDesignConfig)
        {
            if (mouldDesignConfig == null) { return; }
            var configs = mouldDesignConfig.PartPropertyDefaultConfigs;
            // A null or empty list gets the fifteen default part and material entries.
            if (configs == null || configs.Count == 0)
            {
                mouldDesignConfig.PartPropertyDefaultConfigs = InitPartPropertyDefaultConfigs();
                return;
            }
            var normalized = new List<PartPropertyDefaultConfig>();
            foreach (var item in configs)
            {
                if (item == null) { continue; }
                // Each text field is trimmed, and null becomes an empty string, so later
                // comparisons need no null checks.
                item.ComponentNameRegex = (item.ComponentNameRegex ?? String.Empty).Trim();
                item.PartName = (item.PartName ?? String.Empty).Trim();
                item.Material = (item.Material ?? String.Empty).Trim();
                item.MaterialCategory = (item.MaterialCategory ?? String.Empty).Trim();
                item.Supplier = (item.Supplier ?? String.Empty).Trim();
                item.HeatTreatment = (item.HeatTreatment ?? String.Empty).Trim();
                item.Remark = (item.Remark ?? String.Empty).Trim();
                // IDs follow position among the non-null entries: [a, null, b] gives a = 1 and b =
                // 2.
                item.ID = normalized.Count + 1;
                normalized.Add(item);
            }
            mouldDesignConfig.PartPropertyDefaultConfigs = normalized.Count == 0 ? InitPartPropertyDefaultConfigs() : normalized;
        }

        /// <summary>
        /// 规范化工件图纸模版及出图相关配置。
        /// </summary>
        /// <param name="mouldDesignConfig">当前模具设计配置。</param>
        private static void NormalizePartDrawingConfig(MouldDesignConfig mouldDesignConfig)
        {
            if (mouldDesignConfig == null) { return; }

            var configs = mouldDesignConfig.PartDrawingTemplates;
            if (configs == null || configs.Count == 0)
            {
                mouldDesignConfig.PartDrawingTemplates = InitPartDrawingTemplateConfigs();
            }
            else
            {
                var normalized = new List<PartDrawingTemplateConfig>();
                // Names are compared ignoring case, so A4 and a4 count as one template.
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var item in configs)
                {
                    // Templates without a name are dropped.
                    if (item == null || String.IsNullOrWhiteSpace(item.Name)) { continue; }
                    item.Name = item.Name.Trim();
                    // The name is trimmed before the duplicate test, so " A4" after "A4" is
                    // dropped, and the first occurrence keeps its settings.
                    if (!names.Add(item.Name)) { continue; }
                    item.TemplatePath = (item.TemplatePath ?? String.Empty).Trim();
                    // Width and height fall back to 210 and 297 separately: width 0 with height
                    // 420 gives 210 by 420.
                    item.SheetWidth = item.SheetWidth > 0 ? item.SheetWidth : 210d;
                    item.SheetHeight = item.SheetHeight > 0 ? item.SheetHeight : 297d;
                    // Negative margins become 0; zero and positive margins are kept as saved.
                    item.MarginTop = Math.Max(0d, item.MarginTop);
                    item.MarginBottom = Math.Max(0d, item.MarginBottom);
                    item.MarginLeft = Math.Max(0d, item.MarginLeft);
                    item.MarginRight = Math.Max(0d, item.MarginRight);
                    // A spacing of zero or less becomes 18.
                    item.ViewSpacing = item.ViewSpacing > 0 ? item.ViewSpacing : 18d;
                    item.ID = normalized.Count + 1;
                    normalized.Add(item);
                }
                mouldDesignConfig.PartDrawingTemplates = normalized.Count == 0 ? InitPartDrawingTemplateConfigs() : normalized;
            }

            // The default template name must match a remaining template, ignoring case; otherwise
            // the first template becomes the default. Both branches above leave a non-empty list,
            // so index 0 exists.
            if (String.IsNullOrWhiteSpace(mouldDesignConfig.DefaultPartDrawingTemplateName) ||
                !mouldDesignConfig.PartDrawingTemplates.Any(item => String.Equals(item.Name, mouldDesignConfig.DefaultPartDrawingTemplateName, StringComparison.OrdinalIgnoreCase)))
            {
                mouldDesignConfig.DefaultPartDrawingTemplateName = mouldDesignConfig.PartDrawingTemplates[0].Name;
            }
            // Layers must lie between 1 and 256. Values outside that range reset to 230 for the
            // drawing and frame layers and to 231 for the temporary layer.
            if (mouldDesignConfig.PartDrawingLayer < 1 || mouldDesignConfig.PartDrawingLayer > 256) { mouldDesignConfig.PartDrawingLayer = 230; }
            if (mouldDesignConfig.PartDrawingFrameLayer < 1 || mouldDesignConfig.PartDrawingFrameLayer > 256) { mouldDesignConfig.PartDrawingFrameLayer = 230; }
            if (mouldDesignConfig.PartDrawingTempLayer < 1 || mouldDesignConfig.PartDrawingTempLayer > 256) { mouldDesignConfig.PartDrawingTempLayer = 231; }
            // Decimal places are kept within 0 to 6; any other value becomes 2.
            if (mouldDesignConfig.PartDrawingDimensionDecimalPlaces < 0 || mouldDesignConfig.PartDrawingDimensionDecimalPlaces > 6) { mouldDesignConfig.PartDrawingDimensionDecimalPlaces = 2; }
            if (String.IsNullOrWhiteSpace(mouldDesignConfig.PartDrawingParentSuffix)) { mouldDesignConfig.PartDrawingParentSuffix = "_dwg"; }
            if (String.IsNullOrWhiteSpace(mouldDesignConfig.PartDrawingReferenceSetName)) { mouldDesignConfig.PartDrawingReferenceSetName = "None"; }
            // A blank QR code centre text becomes 30,30,0 and a non-positive size becomes 20; a
            // non-blank centre string is kept without a format check here.
            if (String.IsNullOrWhiteSpace(mouldDesignConfig.PartDrawingQrCodeCenter)) { mouldDesignConfig.PartDrawingQrCodeCenter = "30,30,0"; }
            if (mouldDesignConfig.PartDrawingQrCodeSize <= 0) { mouldDesignConfig.PartDrawingQrCodeSize = 20d; }
        }
        #endregion

        #region 电极程序
        /// <summary>
        /// 电极程序
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeProgramTemplate> InitElectrodeProgramTemplate()
        {
            List<ElectrodeProgramTemplate> electrodeProgramTemplateDatas = new List<ElectrodeProgramTemplate>();
            // One program template named Program1, which also becomes the default.
            ElectrodeProgramTemplate data = new ElectrodeProgramTemplate()
            {
                ID = 1,
                Name = "Program1",
            };

            electrodeProgramTemplateDatas.Add(data);
            config.DefaultElectrodeProgramTemplateName = data.Name;
            return electrodeProgramTemplateDatas;

        }
        #endregion

        #region 程序单

        #region 程序单配置
        /// <summary>
        /// 程序单配置
        /// </summary>
        /// <returns></returns>
        public static List<ProgramBillTemplateConfig> InitProgramBillTemplateConfig()
        {
            List<ProgramBillTemplateConfig> programTemplateDatas = new List<ProgramBillTemplateConfig>();

            //Program
            ProgramBillTemplateConfig data = new ProgramBillTemplateConfig()
            {
                ID = 1,
                Name = "ProgramBill",
                ProgramType = SheetProgramTemplateType.Program,
                ProgramTypeUnidirectional = UnidirectionalProgram.Vertical
            };
            // Four placeholder remark strings, repeated for each of the four bill templates.
            data.ProgramRemarks.AddRange(new String[] { "Remark1", "Remark2", "Remark3", "Remark4" });
            // The vertical program bill takes its columns and first-page labels from the portrait
            // builders; all four templates share the same next-page label builder.
            data.ProgramBillTableColumns.AddRange(InitProgramBillTableColumnConfig());
            data.FirstPageTableHeadLabels.AddRange(InitFirstProgramBillTableHeadLabelsData());
            data.NextPageTableHeadLabels.AddRange(InitNextProgramBillTableHeadLabelsData());
            data.ProgramMachiningTypes.AddRange(InitProgramMachiningTypeConfig());
            programTemplateDatas.Add(data);
            // ProgramBill becomes the default bill template.
            config.DefaultProgramBillTemplateName = data.Name;

            //Steel
            ProgramBillTemplateConfig steel = new ProgramBillTemplateConfig()
            {
                ID = 2,
                Name = "SteelworkpieceBill",
                ProgramType = SheetProgramTemplateType.Steelworkpiece,
                ProgramTypeUnidirectional = UnidirectionalProgram.Vertical
            };
            // The steel template names its own first-page part file; the vertical program template
            // does not set one here.
            steel.FirstPageTemplateName = "\\application\\PartPortrait1st.prt";
            steel.ProgramRemarks.AddRange(new String[] { "Remark1", "Remark2", "Remark3", "Remark4" });
            steel.ProgramBillTableColumns.AddRange(InitSteelBillTableColumnConfig());
            steel.FirstPageTableHeadLabels.AddRange(InitFirstSteelBillTableHeadLabelsData());
            steel.NextPageTableHeadLabels.AddRange(InitNextProgramBillTableHeadLabelsData());
            steel.ProgramMachiningTypes.AddRange(InitProgramMachiningTypeConfig());
            programTemplateDatas.Add(steel);
            config.DefaultProgramBillTemplateName = data.Name;

            //横版的程序单
            ProgramBillTemplateConfig landData = new ProgramBillTemplateConfig()
            {
                ID = 3,
                Name = "ElectrodeLandscape1st",
                ProgramType = SheetProgramTemplateType.Program,
                ProgramTypeUnidirectional = UnidirectionalProgram.Horizontal
            };
            landData.FirstPageTemplateName = "\\application\\ElectrodeLandscape1st.prt";
            landData.ProgramRemarks.AddRange(new String[] { "Remark1", "Remark2", "Remark3", "Remark4" });
            // Both landscape templates use the landscape column and first-page label builders, and
            // each call gives its own list.
            landData.ProgramBillTableColumns.AddRange(LandScapeInitBillTableColumnConfig());
            landData.FirstPageTableHeadLabels.AddRange(LandScapeInitFirstProgramBillTableHeadLabelsData());
            landData.NextPageTableHeadLabels.AddRange(InitNextProgramBillTableHeadLabelsData());
            landData.ProgramMachiningTypes.AddRange(InitProgramMachiningTypeConfig());
            // Areas are given as a point and a size. The first-page table spans 294 by 95 from (2,
            // 0), later pages span 294 by 206 from (2, 2), and the view area is 100 by 80 at (25,
            // 100).
            landData.FirstPageTableArea = new Rectangle(new Point(2, 0), new Size(294, 95));
            landData.NextPageTableArea = new Rectangle(new Point(2, 2), new Size(294, 206));
            landData.ViewArea = new Rectangle(new Point(25, 100), new Size(100, 80));
            landData.IsometricView = new Rectangle(new Point(140, 140), new Size(60, 50));
            // Row height 6 for the landscape tables, with views arranged horizontally.
            landData.ProgramTableRowHeight = 6;
            landData.ViewsHorizontalArrangement = true;
            programTemplateDatas.Add(landData);
            //横版的工件成品程序单
            ProgramBillTemplateConfig partData = new ProgramBillTemplateConfig()
            {
                ID = 4,
                Name = "PartLandscape1st",
                ProgramType = SheetProgramTemplateType.Steelworkpiece,
                ProgramTypeUnidirectional = UnidirectionalProgram.Horizontal
            };
            // The landscape steel template repeats the landscape program layout and differs only
            // in ID, name, program type and first-page part file.
            partData.FirstPageTemplateName = "\\application\\PartLandscape1st.prt";
            partData.ProgramRemarks.AddRange(new String[] { "Remark1", "Remark2", "Remark3", "Remark4" });
            partData.ProgramBillTableColumns.AddRange(LandScapeInitBillTableColumnConfig());
            partData.FirstPageTableHeadLabels.AddRange(LandScapeInitFirstProgramBillTableHeadLabelsData());
            partData.NextPageTableHeadLabels.AddRange(InitNextProgramBillTableHeadLabelsData());
            partData.ProgramMachiningTypes.AddRange(InitProgramMachiningTypeConfig());
            partData.FirstPageTableArea = new Rectangle(new Point(2, 0), new Size(294, 95));
            partData.NextPageTableArea = new Rectangle(new Point(2, 2), new Size(294, 206));
            partData.ViewArea = new Rectangle(new Point(25, 100), new Size(100, 80));
            partData.IsometricView = new Rectangle(new Point(140, 140), new Size(60, 50));
            partData.ProgramTableRowHeight = 6;
            partData.ViewsHorizontalArrangement = true;
            programTemplateDatas.Add(partData);

            return programTemplateDatas;
        }
        #endregion

        #region 配置跳转
        /// <summary>
        /// 设计跳转配置
        /// </summary>
        /// <returns></returns>
        public static List<DesignInformationInterface> InitDesignInformationInterface()
        {
            List<DesignInformationInterface> data = new List<DesignInformationInterface>();

            // One design interface entry named by the Routine resource, also stored as the
            // default.
            DesignInformationInterface interData = new DesignInformationInterface()
            {
                ID = 1,
                Name = EntityRes.Routine,
            };
            data.Add(interData);
            config.DefaultDesignInterfaceName = interData.Name;
            return data;
        }
        #endregion

        #region table表格配置
        /// <summary>
        /// Builds the header labels for the first page of the portrait program bill. Only the
        /// rough, semi-finish and fine entries set a literal DisplayText; the others get their text
        /// from the lookup or keep the text they were created with.
        /// </summary>
        public static List<ViewLable> InitFirstProgramBillTableHeadLabelsData()
        {
            DormeTia.ProgramBillAttribute tableHeadAttribute = new ProgramBillAttribute();
            List<ViewLable> datas = new List<ViewLable>();

            // Two rows at Y 271 and 277.5 hold the customer, mould, electrode, material, creator,
            // mapper, date and bill fields.
            datas.Add(new ViewLable() { Name = "Customer", LabelPositionX = 26, LabelPositionY = 271, GeneralTextAspectRatio = 0.7 });
            datas.Add(new ViewLable() { Name = "Mould_ID", LabelPositionX = 26, LabelPositionY = 277.5 });
            datas.Add(new ViewLable() { Name = "Electorde_ID", LabelPositionX = 90, LabelPositionY = 277.5, FontSize = 2.5, GeneralTextCharSpaceFactor = 0.5 });
            datas.Add(new ViewLable() { Name = "Material_Spec", LabelPositionX = 90, LabelPositionY = 271 });
            datas.Add(new ViewLable() { Name = "Creator", LabelPositionX = 140, LabelPositionY = 271, GeneralTextAspectRatio = 0.7 });
            datas.Add(new ViewLable() { Name = "Mapper", LabelPositionX = 140, LabelPositionY = 277.5, GeneralTextAspectRatio = 0.7, ViewLableType = ViewLableTypeEnum.Mapper });
            datas.Add(new ViewLable() { Name = "Date", LabelPositionX = 175, LabelPositionY = 277.5, ViewLableType = ViewLableTypeEnum.Date });
            datas.Add(new ViewLable() { Name = "PartPath", LabelPositionX = 17, LabelPositionY = 4.5, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.PartPath, GeneralTextAspectRatio = 0.7 });
            datas.Add(new ViewLable() { Name = "BillId", LabelPositionX = 175, LabelPositionY = 271, GeneralTextAspectRatio = 0.7 });
            // The rough, semi-finish and fine rows sit 6 units apart at Y 253, 247 and 241, with
            // material, count and gap columns at X 170, 182 and 194.
            datas.Add(new ViewLable() { Name = "Rough_Materials", DisplayText = "粗工材质", LabelPositionX = 170, LabelPositionY = 253 });
            datas.Add(new ViewLable() { Name = "Rough_Count", DisplayText = "粗工数量", LabelPositionX = 182, LabelPositionY = 253, FontName = "helios", GeneralTextAspectRatio = 0.8 });
            datas.Add(new ViewLable() { Name = "Rough_Gap", DisplayText = "粗工火花间隙", LabelPositionX = 194, LabelPositionY = 253, FontName = "helios", GeneralTextAspectRatio = 0.8 });
            datas.Add(new ViewLable() { Name = "Semi_Finish_Materials", DisplayText = "中工材质", LabelPositionX = 170, LabelPositionY = 247 });
            datas.Add(new ViewLable() { Name = "Semi_Finish_Count", DisplayText = "中工数量", LabelPositionX = 182, LabelPositionY = 247, FontName = "helios", GeneralTextAspectRatio = 0.8 });
            datas.Add(new ViewLable() { Name = "Semi_Finish_Gap", DisplayText = "中工火花位间隙", LabelPositionX = 194, LabelPositionY = 247, FontName = "helios", GeneralTextAspectRatio = 0.8 });
            datas.Add(new ViewLable() { Name = "Fine_Materials", DisplayText = "精工材质", LabelPositionX = 170, LabelPositionY = 241 });
            datas.Add(new ViewLable() { Name = "Fine_Count", DisplayText = "精工数量", LabelPositionX = 182, LabelPositionY = 241, FontName = "helios", GeneralTextAspectRatio = 0.8 });
            datas.Add(new ViewLable() { Name = "Fine_Gap", DisplayText = "精工火花间隙", LabelPositionX = 194, LabelPositionY = 241, FontName = "helios", GeneralTextAspectRatio = 0.8 });
            // Names such as PageNumber and WorkpieceSettingX are also ViewLableTypeEnum member
            // names, so the appended enum entries supply their text when the property list has no
            // such name.
            datas.Add(new ViewLable() { Name = "PageNumber", LabelPositionX = 188, LabelPositionY = 292, ViewLableType = ViewLableTypeEnum.PageNumber, FontName = "helios", GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "WorkpieceSettingX", LabelPositionX = 177, LabelPositionY = 235.5, ViewLableType = ViewLableTypeEnum.WorkpieceSettingX, GeneralTextAspectRatio = 0.8d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "WorkpieceSettingY", LabelPositionX = 177, LabelPositionY = 229.5, ViewLableType = ViewLableTypeEnum.WorkpieceSettingY, GeneralTextAspectRatio = 0.8d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "WorkpieceSettingZ", LabelPositionX = 177, LabelPositionY = 223.5, ViewLableType = ViewLableTypeEnum.WorkpieceSettingZ, GeneralTextAspectRatio = 0.8d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "TotalCutTime", LabelPositionX = 182, LabelPositionY = 217.5, ViewLableType = ViewLableTypeEnum.TotalCutTime, GeneralTextAspectRatio = 0.6, GeneralTextCharSpaceFactor = 1 });


            // The same lookup as the other header builders: property names first, then enum member
            // names.
            List<PropertyNameData> tableHeadNameDatas = LoadPropertyNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tableHeadNameDatas.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 23 in list order.
                label.ID = index;
                index += 1;
            }

            return datas;
        }



        /// <summary>
        /// Builds the first-page header labels for the portrait steel workpiece bill, using the
        /// same lookup and renumbering as the program bill builder.
        /// </summary>
        public static List<ViewLable> InitFirstSteelBillTableHeadLabelsData()
        {
            ProgramBillAttribute tableHeadAttribute = new ProgramBillAttribute();
            List<ViewLable> datas = new List<ViewLable>();
            datas.Add(new ViewLable() { Name = "Materials", LabelPositionX = 55, LabelPositionY = 271, GeneralTextAspectRatio = 0.7d, ViewLableType = ViewLableTypeEnum.Property });
            datas.Add(new ViewLable() { Name = "Object_Name", LabelPositionX = 56, LabelPositionY = 277.5 });
            // The QR code label uses font size 18, far larger than the text labels, and is typed
            // NumberQRCodde.
            datas.Add(new ViewLable() { Name = "QRCode", LabelPositionX = 10, LabelPositionY = 162, ViewLableType = ViewLableTypeEnum.NumberQRCodde,FontSize =18f });
            datas.Add(new ViewLable() { Name = "Mapper", LabelPositionX = 130, LabelPositionY = 276, ViewLableType = ViewLableTypeEnum.Mapper, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "WorkpieceSize", LabelPositionX = 90, LabelPositionY = 271, ViewLableType = ViewLableTypeEnum.WorkpieceSize, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "BillId", LabelPositionX = 170, LabelPositionY = 264, ViewLableType = ViewLableTypeEnum.Property, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "WorkpieceType", LabelPositionX = 140, LabelPositionY = 277.5, ViewLableType = ViewLableTypeEnum.WorkpieceType, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "TotalCutTime", LabelPositionX = 20, LabelPositionY = 271, ViewLableType = ViewLableTypeEnum.TotalCutTime, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "PartLayer", LabelPositionX = 130, LabelPositionY = 270, ViewLableType = ViewLableTypeEnum.PartLayer, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "Date", LabelPositionX = 170, LabelPositionY = 271, ViewLableType = ViewLableTypeEnum.Date });
            datas.Add(new ViewLable() { Name = "PartPath", LabelPositionX = 17, LabelPositionY = 4.5, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.PartPath, GeneralTextAspectRatio = 0.7 });
            // NCPath has a fixed entry with ID 2 in LoadPropertyNames, and PartPath one with ID 1,
            // so both texts come from there.
            datas.Add(new ViewLable() { Name = "NCPath", LabelPositionX = 17, LabelPositionY = 10, FontSize = 2.5d, ViewLableType = ViewLableTypeEnum.NCPath, GeneralTextAspectRatio = 0.7 });
            datas.Add(new ViewLable() { Name = "WorkpieceSettingX", LabelPositionX = 180, LabelPositionY = 265, ViewLableType = ViewLableTypeEnum.WorkpieceSettingX, GeneralTextAspectRatio = 0.8d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "WorkpieceSettingY", LabelPositionX = 180, LabelPositionY = 258.5, ViewLableType = ViewLableTypeEnum.WorkpieceSettingY, GeneralTextAspectRatio = 0.8d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "WorkpieceSettingZ", LabelPositionX = 180, LabelPositionY = 253, ViewLableType = ViewLableTypeEnum.WorkpieceSettingZ, GeneralTextAspectRatio = 0.8d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ViewLable() { Name = "Clamping_Method", LabelPositionX = 177, LabelPositionY = 246, GeneralTextAspectRatio = 0.8d });
            datas.Add(new ViewLable() { Name = "PageNumber", LabelPositionX = 192, LabelPositionY = 292, ViewLableType = ViewLableTypeEnum.PageNumber, GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });
            // ResName, SymmerMethod and NCRemarks carry literal texts that remain only if neither
            // the property list nor the enum names contain these names.
            datas.Add(new ViewLable() { Name = "ResName", DisplayText = "描述名称", LabelPositionX = 32, LabelPositionY = 18, ViewLableType = ViewLableTypeEnum.Property, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "SymmerMethod", DisplayText = "分中方式", LabelPositionX = 30, LabelPositionY = 16, ViewLableType = ViewLableTypeEnum.Property, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ViewLable() { Name = "NCRemarks", DisplayText = "NC备注", LabelPositionX = 17, LabelPositionY = 10, FontSize = 2.5d, GeneralTextAspectRatio = 0.7 });



            List<PropertyNameData> tableHeadNameDatas = LoadPropertyNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tableHeadNameDatas.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                label.ID = index;
                index += 1;
            }

            return datas;
        }

        /// <summary>
        /// Four header labels used for later pages by all four bill templates. Mould_ID,
        /// Electorde_ID, Mapper and Date sit at the same positions as on the portrait first page.
        /// </summary>
        public static List<ViewLable> InitNextProgramBillTableHeadLabelsData()
        {
            ProgramBillAttribute tableHeadAttribute = new ProgramBillAttribute();
            List<ViewLable> datas = new List<ViewLable>();

            datas.Add(new ViewLable() { Name = "Mould_ID", LabelPositionX = 26, LabelPositionY = 277.5 });
            datas.Add(new ViewLable() { Name = "Electorde_ID", LabelPositionX = 90, LabelPositionY = 277.5, FontSize = 2.5, GeneralTextCharSpaceFactor = 0.5 });
            datas.Add(new ViewLable() { Name = "Mapper", LabelPositionX = 140, LabelPositionY = 277.5, GeneralTextAspectRatio = 0.7, ViewLableType = ViewLableTypeEnum.Mapper });
            datas.Add(new ViewLable() { Name = "Date", LabelPositionX = 175, LabelPositionY = 277.5, ViewLableType = ViewLableTypeEnum.Date });

            List<PropertyNameData> tableHeadNameDatas = LoadPropertyNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tableHeadNameDatas.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                label.ID = index;
                index += 1;
            }
            return datas;
        }

        /// <summary>
        /// init ProgramBillTableColumnConfig
        /// </summary>
        /// <returns></returns>
        public static List<ProgramBillTableColumnConfig> InitProgramBillTableColumnConfig()
        {
            DormeTia.Config.SheetTableRowData billAttribute = new DormeTia.Config.SheetTableRowData();

            List<ProgramBillTableColumnConfig> programTableDatas = new List<ProgramBillTableColumnConfig>();

            // Columns in list order; their widths add up to 128 for this portrait table.
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "SerialNumber", Width = 4, FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "ProgramGroupName", Width = 20, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "ToolName", Width = 15, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "ToolNumber", Width = 5, FontSize = 2.5d, GeneralTextAspectRatio = 0.7d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "ToolFluteLength", Width = 5, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "HolderName", Width = 15, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "ToolLength", Width = 5, FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "MachiningType", Width = 5, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "ZAxisigMinimum", Width = 7, FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "Feed", Width = 6, FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "Speed", Width = 6, FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "PartAndFloorStock", Width = 12, FontSize = 2.5d, GeneralTextAspectRatio = 0.4d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "CutTime", Width = 8, FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            programTableDatas.Add(new ProgramBillTableColumnConfig() { Name = "Remarks", Width = 15, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });

            // Headers come from the SheetTableRowData properties by exact name, and a column with
            // no matching property keeps the DisplayText it was created with.
            List<PropertyNameData> tableHeadNameDatas = new List<PropertyNameData>();
            PropertyInfo[] infos = typeof(DormeTia.Config.SheetTableRowData).GetProperties();
            foreach (PropertyInfo prop in infos)
            {
                tableHeadNameDatas.Add(new PropertyNameData { Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
            }
            Int32 index = 1;
            foreach (var label in programTableDatas)
            {
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 14 in list order.
                label.ID = index;
                index += 1;
            }
            return programTableDatas;

        }


        /// <summary>
        /// 零件成品程序单的列属性
        /// </summary>
        /// <returns></returns>
        public static List<ProgramBillTableColumnConfig> InitSteelBillTableColumnConfig()
        {
            DormeTia.Config.SheetTableRowData data = new DormeTia.Config.SheetTableRowData();

            List<ProgramBillTableColumnConfig> datas = new List<ProgramBillTableColumnConfig>();

            // Every column is created with an empty DisplayText, and the loop below only renumbers
            // IDs, so these default headers stay empty. The widths add up to 207.
            datas.Add(new ProgramBillTableColumnConfig() { Name = "ProgramGroupName", DisplayText = String.Empty, Width = 40, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "ToolName", DisplayText = String.Empty, Width = 22, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "ToolNumber", DisplayText = String.Empty, Width = 6, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.7d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "MachiningType", DisplayText = String.Empty, Width = 14, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "ZAxisigMinimum", DisplayText = String.Empty, Width = 11, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "Speed", DisplayText = String.Empty, Width = 10, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "Feed", DisplayText = String.Empty, Width = 10, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "PartAndFloorStock", DisplayText = String.Empty, Width = 22, FontSize = 2.5d, GeneralTextAspectRatio = 0.4d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "ToolLength", DisplayText = String.Empty, Width = 8, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "HolderName", DisplayText = String.Empty, Width = 17, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "MinToolLength", DisplayText = String.Empty, Width = 10, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "ToolCutcomD", DisplayText = String.Empty, Width = 8, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.6d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "CutTime", DisplayText = String.Empty, Width = 10, FontName = "helios", FontSize = 2.5d, GeneralTextAspectRatio = 0.75d });
            datas.Add(new ProgramBillTableColumnConfig() { Name = "Remarks", DisplayText = String.Empty, Width = 19, FontSize = 2.5d, GeneralTextAspectRatio = 0.5d });

            List<PropertyNameData> tableHeadNameDatas = new List<PropertyNameData>();
            PropertyInfo[] infos = typeof(DormeTia.Config.SheetTableRowData).GetProperties();
            foreach (PropertyInfo prop in infos)
            {
                tableHeadNameDatas.Add(new PropertyNameData { Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
            }
            Int32 index = 1;
            foreach (var label in datas)
            {
                // IDs become 1 to 14 in list order.
                label.ID = index;
                index += 1;
            }

            return datas;

        }


        /// <summary>
        /// Builds the first-page header labels for both landscape templates, with literal texts and
        /// positions on the landscape sheet. The lookup below still overwrites a text wherever a
        /// name matches.
        /// </summary>
        public static List<ViewLable> LandScapeInitFirstProgramBillTableHeadLabelsData()
        {
            DormeTia.ProgramBillAttribute tableHeadAttribute = new ProgramBillAttribute();
            List<ViewLable> datas = new List<ViewLable>();

            // Positions are fractional sheet coordinates; the customer, mould, mapper and date
            // labels share a top row near Y 190, with a second row near Y 184.7 below it.
            datas.Add(new ViewLable()
            {
                Name = "Customer",
                DisplayText = "客户",
                LabelPositionX = 22.26829326923047,
                LabelPositionY = 190.16061802108703,
                GeneralTextAspectRatio = 0.7d,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Mould_ID",
                DisplayText = "模具编号",
                LabelPositionX = 90.97737515508656,
                LabelPositionY = 190.16061802108703,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Electorde_ID",
                DisplayText = "电极编号",
                LabelPositionX = 22.610129497518315,
                LabelPositionY = 184.69123836848146,
                FontSize = 2.5,
                GeneralTextCharSpaceFactor = 0.5,
                ViewLableType = ViewLableTypeEnum.Property,
            });
            datas.Add(new ViewLable()
            {
                Name = "Material_Spec",
                DisplayText = "材料规格",
                LabelPositionX = 89.61003024193518,
                LabelPositionY = 184.69123836848146,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Creator",
                DisplayText = "创建者",
                LabelPositionX = 152.67881436104162,
                LabelPositionY = 184.0075659119051,
                GeneralTextAspectRatio = 0.7d,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Mapper",
                DisplayText = "制图员",
                LabelPositionX = 151.6533056761781,
                LabelPositionY = 190.1606180210862,
                GeneralTextAspectRatio = 0.7d,
                ViewLableType = ViewLableTypeEnum.Mapper,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Date",
                DisplayText = "日期",
                LabelPositionX = 265.9975240384614,
                LabelPositionY = 190.33153613523086,
                ViewLableType = ViewLableTypeEnum.Date,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "PartPath",
                DisplayText = "部件路径",
                LabelPositionX = 17,
                LabelPositionY = 4.5,
                ViewLableType = ViewLableTypeEnum.PartPath,
                GeneralTextAspectRatio = 0.7,
                FontSize = 2.5
            });
            datas.Add(new ViewLable()
            {
                Name = "BillId",
                DisplayText = "单据编号",
                LabelPositionX = 315.31808235111635,
                LabelPositionY = 201.2382482940401,
                GeneralTextAspectRatio = 0.7d,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            // The rough, semi-finish and fine rows step down 6 units, at Y 166.24, 160.24 and
            // 154.24, with columns 12 units apart at X 264.8, 276.8 and 288.8.
            datas.Add(new ViewLable()
            {
                Name = "Rough_Materials",
                DisplayText = "粗工材质",
                LabelPositionX = 264.8010972394539,
                LabelPositionY = 166.24276442307306,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Rough_Count",
                DisplayText = "粗工数量",
                LabelPositionX = 276.8010972394539,
                LabelPositionY = 166.24276442307306,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Rough_Gap",
                DisplayText = "粗工火花间隙",
                LabelPositionX = 288.8010972394539,
                LabelPositionY = 166.24276442307306,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Semi_Finish_Materials",
                DisplayText = "中工材质",
                LabelPositionX = 264.8010972394539,
                LabelPositionY = 160.24276442307306,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Semi_Finish_Count",
                DisplayText = "中工数量",
                LabelPositionX = 276.8010972394539,
                LabelPositionY = 160.24276442307306,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Semi_Finish_Gap",
                DisplayText = "中工火花间隙",
                LabelPositionX = 288.8010972394539,
                LabelPositionY = 160.24276442307306,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Fine_Materials",
                DisplayText = "精工材质",
                LabelPositionX = 264.8010972394539,
                LabelPositionY = 154.24276442307306,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Fine_Count",
                DisplayText = "精工数量",
                LabelPositionX = 276.8010972394539,
                LabelPositionY = 154.24276442307306,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Fine_Gap",
                DisplayText = "精工火花间隙",
                LabelPositionX = 288.8010972394539,
                LabelPositionY = 154.24276442307306,
                FontName = "helios",
                GeneralTextAspectRatio = 0.8,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "PageNumber",
                DisplayText = "页码",
                LabelPositionX = 287.08187577543436,
                LabelPositionY = 203.68985499379232,
                ViewLableType = ViewLableTypeEnum.PageNumber,
                FontName = "helios",
                GeneralTextAspectRatio = 1d,
                GeneralTextCharSpaceFactor = 1,
                FontSize = 3.2
            });
            // The three workpiece setting labels and the total cut time continue down that column
            // at roughly 6-unit spacing.
            datas.Add(new ViewLable()
            {
                Name = "WorkpieceSettingX",
                DisplayText = "工件设定X",
                LabelPositionX = 274.0306754032257,
                LabelPositionY = 147.95452620967495,
                ViewLableType = ViewLableTypeEnum.WorkpieceSettingX,
                GeneralTextAspectRatio = 0.8d,
                GeneralTextCharSpaceFactor = 1,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "WorkpieceSettingY",
                DisplayText = "工件设定Y",
                LabelPositionX = 273.5179210607939,
                LabelPositionY = 142.14331032878172,
                ViewLableType = ViewLableTypeEnum.WorkpieceSettingY,
                GeneralTextAspectRatio = 0.8d,
                GeneralTextCharSpaceFactor = 1,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "WorkpieceSettingZ",
                DisplayText = "工件设定Z",
                LabelPositionX = 273.6888391749378,
                LabelPositionY = 136.16117633374444,
                ViewLableType = ViewLableTypeEnum.WorkpieceSettingZ,
                GeneralTextAspectRatio = 0.8d,
                GeneralTextCharSpaceFactor = 1,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "TotalCutTime",
                DisplayText = "总切割时间",
                LabelPositionX = 278.1327101426798,
                LabelPositionY = 130.4437580147458,
                ViewLableType = ViewLableTypeEnum.TotalCutTime,
                GeneralTextAspectRatio = 0.6,
                GeneralTextCharSpaceFactor = 1,
                FontSize = 3.2
            });
            // Materials and Machine have no counterpart in the portrait program first-page
            // builder; they sit in the right-hand column near X 316 with the bill number.
            datas.Add(new ViewLable()
            {
                Name = "Materials",
                DisplayText = "材质",
                LabelPositionX = 315.5398753101769,
                LabelPositionY = 184.9335949131581,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });
            datas.Add(new ViewLable()
            {
                Name = "Machine",
                DisplayText = "机床",
                LabelPositionX = 316.2235477667526,
                LabelPositionY = 192.79582816377842,
                ViewLableType = ViewLableTypeEnum.Property,
                FontSize = 3.2
            });


            // The same lookup as the portrait builders: property names first, then enum member
            // names.
            List<PropertyNameData> tableHeadNameDatas = LoadPropertyNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tableHeadNameDatas.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 26 in list order.
                label.ID = index;
                index += 1;
            }

            return datas;
        }

        /// <summary>
        /// init ProgramMachiningTypeConfig
        /// </summary>
        /// <returns></returns>
        public static List<ProgramMachiningTypeConfig> InitProgramMachiningTypeConfig()
        {
            List<ProgramMachiningTypeConfig> data = new List<ProgramMachiningTypeConfig>();
            // Two machining types named A and B, with stock values kept as strings and mapped to
            // the Precision and Rough resource names.
            data.Add(new ProgramMachiningTypeConfig() { ID = 1, Name = "A", StockValue = "0.05", MachiningType = EntityRes.Precision, });
            data.Add(new ProgramMachiningTypeConfig() { ID = 2, Name = "B", StockValue = "0.1", MachiningType = EntityRes.Rough, });
            return data;
        }

        /// <summary>
        /// init ProgramBillTableColumnConfig
        /// </summary>
        /// <returns></returns>
        public static List<ProgramBillTableColumnConfig> LandScapeInitBillTableColumnConfig()
        {
            DormeTia.Config.SheetTableRowData billAttribute = new DormeTia.Config.SheetTableRowData();

            List<ProgramBillTableColumnConfig> programTableDatas = new List<ProgramBillTableColumnConfig>();

            // The landscape columns set literal English headers, and the loop at the end only
            // renumbers IDs, so these texts stay. The 21 widths add up to 172.
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ProgramGroupName",
                DisplayText = "Program Name",
                Width = 18,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.5d

            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ToolName",
                DisplayText = "Name",
                Width = 20,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.5d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "HolderName",
                DisplayText = "Arbor Type",
                Width = 14,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.5d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ToolNumber",
                DisplayText = "No",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.7d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ToolDiameter",
                DisplayText = "Dia",
                Width = 6,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ToolCornerRadius",
                DisplayText = "R",
                Width = 6,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "OriginalToolLength",
                DisplayText = "L",
                Width = 6,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ToolTooth",
                DisplayText = "Tooth",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "TotalLength",
                DisplayText = "Total Length",
                Width = 7,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });

            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "OverhangLength",
                DisplayText = "OH",
                Width = 7,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ZAxisigMinimum",
                DisplayText = "Z min",
                Width = 7,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "Speed",
                DisplayText = "RPM",
                Width = 8,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "Feed",
                DisplayText = "Feed",
                Width = 8,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "MachiningMethod",
                DisplayText = "Machining Method",
                Width = 12,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.5d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "StockZ",
                DisplayText = "Z",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "StockXY",
                DisplayText = "XY",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "CutDepth",
                DisplayText = "Ap",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "Stepover",
                DisplayText = "Ae",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "HoleDepth",
                DisplayText = "Zp",
                Width = 5,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "CutTime",
                DisplayText = "Time (s)",
                Width = 8,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });
            programTableDatas.Add(new ProgramBillTableColumnConfig()
            {
                Name = "ProcessTime",
                DisplayText = "Process Time",
                Width = 10,
                FontSize = 2.5d,
                GeneralTextAspectRatio = 0.75d
            });


            List<PropertyNameData> tableHeadNameDatas = new List<PropertyNameData>();
            PropertyInfo[] infos = typeof(DormeTia.Config.SheetTableRowData).GetProperties();
            foreach (PropertyInfo prop in infos)
            {
                tableHeadNameDatas.Add(new PropertyNameData { Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
            }
            Int32 index = 1;
            foreach (var label in programTableDatas)
            {
                // IDs become 1 to 21 in list order.
                label.ID = index;
                index += 1;
            }
            return programTableDatas;

        }
        #endregion
        #endregion
        #endregion

        #region 字体
        /// <summary>
        /// 初始化视图的属性配置
        /// </summary>
        /// <returns></returns>
        public static List<ViewLable> LoadViewLabelsData()
        {
            // Font for free-text labels, chosen by the full UI culture name: zh-CN uses
            // chinesef_fs, en and en-US use helios, and any other name, such as en-GB, zh-TW or
            // ja-JP, uses kanji. Every branch replaces the initial value.
            string kanjiName = "chinesef_fs";

            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    kanjiName = "chinesef_fs";
                    break;
                case "en":
                case "en-US":
                    kanjiName = "helios";
                    break;
                default:
                    kanjiName = "kanji";
                    break;
            }

            DormeTia.ProgramBillAttribute tableHeadAttribute = new ProgramBillAttribute();
            List<ViewLable> datas = new List<ViewLable>();

            // Rows at Y 9, 14 and 19 hold the rough, semi-finish and fine values, with gaps at X
            // 63, counts at X 83 and materials at X 98; the mould and electrode IDs and specs
            // share column X 15.
            datas.Add(new ViewLable() { Name = "Mould_ID", DisplayText = "模具编号", LabelPositionX = 15, LabelPositionY = 14, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Electorde_ID", DisplayText = "电极编号", LabelPositionX = 15, LabelPositionY = 19, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Specs", DisplayText = "规格", LabelPositionX = 15, LabelPositionY = 9, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Rough_Count", DisplayText = "粗工数量", LabelPositionX = 83, LabelPositionY = 9, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Rough_Materials", DisplayText = "粗工材质", LabelPositionX = 98, LabelPositionY = 9, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Rough_Gap", DisplayText = "粗工火花间隙", LabelPositionX = 63, LabelPositionY = 9, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Semi_Finish_Count", DisplayText = "中工数量", LabelPositionX = 83, LabelPositionY = 14, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Semi_Finish_Materials", DisplayText = "中工材质", LabelPositionX = 98, LabelPositionY = 14, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Semi_Finish_Gap", DisplayText = "中工火花位间隙", LabelPositionX = 63, LabelPositionY = 14, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Fine_Count", DisplayText = "精工数量", LabelPositionX = 83, LabelPositionY = 19, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Fine_Materials", DisplayText = "精工材质", LabelPositionX = 98, LabelPositionY = 19, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Fine_Gap", DisplayText = "精工火花间隙", LabelPositionX = 63, LabelPositionY = 19, FontName = "helios", FontSize = 3.2 });

            // Remarks, shape and creator use the culture-dependent font chosen above; numeric
            // fields use helios.
            datas.Add(new ViewLable() { Name = "Processing_Remarks", DisplayText = "加工备注", LabelPositionX = 299, LabelPositionY = 19, FontName = kanjiName, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Remarks", DisplayText = "通用备注", LabelPositionX = 199, LabelPositionY = 19, FontName = kanjiName, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "EDM_Remarks", DisplayText = "放电备注", LabelPositionX = 238, LabelPositionY = 19, FontName = kanjiName, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Process_Description", DisplayText = "加工工艺", LabelPositionX = 172, LabelPositionY = 19, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Surface_Roughness", DisplayText = "粗糙度", LabelPositionX = 121, LabelPositionY = 19, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Shake_Method", DisplayText = "摇动方式", LabelPositionX = 121, LabelPositionY = 14, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Processing_Method", DisplayText = "加工方式", LabelPositionX = 121, LabelPositionY = 9, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Electrode_Shape", DisplayText = "电极形状", LabelPositionX = 153, LabelPositionY = 19, FontName = kanjiName, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Processing_Area", DisplayText = "放电面积", LabelPositionX = 121, LabelPositionY = 4, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Clamping_Block_Name", DisplayText = "夹持块名称", LabelPositionX = 200, LabelPositionY = 14, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Creator", DisplayText = "创建者", LabelPositionX = 200, LabelPositionY = 9, FontName = kanjiName, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Processing_Retreat_Distance", DisplayText = "EDM加工后退距离", LabelPositionX = 151, LabelPositionY = 14, FontName = "helios", FontSize = 3.2 });


            // Electorde_ID appears a second time as a QR code label; both entries receive the same
            // looked-up text but separate IDs.
            datas.Add(new ViewLable() { Name = "Electorde_ID", DisplayText = "电极编号", LabelPositionX = 286, LabelPositionY = 30, ViewLableType = ViewLableTypeEnum.NumberQRCodde,FontSize =20f });
            // Font sizes 20 and 40 belong to the QR code and multi-body marker labels rather than
            // ordinary text.
            datas.Add(new ViewLable() { Name = "MultiBodiesElectrode", DisplayText = "多齿电极", LabelPositionX = 260, LabelPositionY = 108, ViewLableType = ViewLableTypeEnum.MultiBodiesElectrode,FontSize = 40f });
            datas.Add(new ViewLable() { Name = "PartLayer", DisplayText = "零件层", LabelPositionX = 151, LabelPositionY = 4, ViewLableType = ViewLableTypeEnum.PartLayer, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "ElectrodeLayer", DisplayText = "电极层", LabelPositionX = 151, LabelPositionY = 9, ViewLableType = ViewLableTypeEnum.ElectrodeLayer, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Coordinate", DisplayText = "坐标表", LabelPositionX = 200, LabelPositionY = 209, ViewLableType = ViewLableTypeEnum.Coordinate, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "Date", DisplayText = "日期", LabelPositionX = 200, LabelPositionY = 4, ViewLableType = ViewLableTypeEnum.Date, FontSize = 3.2 });
            datas.Add(new ViewLable() { Name = "PartPath", DisplayText = "部件路径", LabelPositionX = 16, LabelPositionY = 4, ViewLableType = ViewLableTypeEnum.PartPath, FontName = kanjiName, FontSize = 2.5, GeneralTextAspectRatio = 0.4, GeneralTextCharSpaceFactor = 0.7 });
            datas.Add(new ViewLable() { Name = "MoldParts", DisplayText = "相关零件", LabelPositionX = 133, LabelPositionY = 207, ViewLableType = ViewLableTypeEnum.MoldParts, FontName = "helios", FontSize = 2.5, AlignmentPosition = AlignmentPositionNX.TopLeft });
            datas.Add(new ViewLable() { Name = "PageNumber", DisplayText = "页码", LabelPositionX = 4, LabelPositionY = 206, ViewLableType = ViewLableTypeEnum.PageNumber, FontName = "helios", FontSize = 3.2, GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });




            // Property names first, then enum member names, so a property's display text wins over
            // an enum member of the same name.
            List<PropertyNameData> tableHeadNameDatas = LoadPropertyNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tableHeadNameDatas.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tableHeadNameDatas.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 33 in list order.
                label.ID = index;
                index += 1;
            }
            return datas;
        }


        /// <summary>
        /// 加载属性配置
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadPropertyNames()
        {
            // ID 0 is a blank entry, which labels with an empty Name would match; IDs 1 and 2 are
            // fixed for PartPath and NCPath.
            List<PropertyNameData> tableHeadNameDatas = new List<PropertyNameData>();
            tableHeadNameDatas.Add(new PropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });
            tableHeadNameDatas.Add(new PropertyNameData { ID = 1, Name = "PartPath", DisplayText = "图档路径", });
            tableHeadNameDatas.Add(new PropertyNameData { ID = 2, Name = "NCPath", DisplayText = "NC路径", });

            // Every public property of ProgramBillAttribute follows, numbered from 3 in the order
            // GetProperties returns them.
            PropertyInfo[] infos = typeof(DormeTia.ProgramBillAttribute).GetProperties();
            Int32 count = tableHeadNameDatas.Count;
            foreach (PropertyInfo prop in infos)
            {
                tableHeadNameDatas.Add(new PropertyNameData { ID = count, Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
                count = count + 1;
            }

            // CheckType and PartCheckType are appended only if no property already has that name,
            // so their IDs follow the last property. Example: with 40 properties using IDs 3 to 42
            // and both names absent, CheckType gets 43 and PartCheckType 44.
            if (!tableHeadNameDatas.Any(item => item.Name == "CheckType"))
            {
                tableHeadNameDatas.Add(new PropertyNameData { ID = count++, Name = "CheckType", DisplayText = "数据单名称" });
            }
            if (!tableHeadNameDatas.Any(item => item.Name == "PartCheckType"))
            {
                tableHeadNameDatas.Add(new PropertyNameData { ID = count++, Name = "PartCheckType", DisplayText = "检测类型" });
            }

            // Part check names are added only where missing, continuing the ID count; Mapper or
            // Date, for instance, are skipped if the attribute type already declares them. The
            // array is built on each call, so setting IDs on it changes no shared data.
            var partNames = new[] {
                new PropertyNameData { Name = "MouldId", DisplayText = "模号" },
                new PropertyNameData { Name = "PartId", DisplayText = "零件编号" },
                new PropertyNameData { Name = "Mapper", DisplayText = "制图员" },
                new PropertyNameData { Name = "Date", DisplayText = "日期" },
                new PropertyNameData { Name = "WorkpieceSize", DisplayText = "工件尺寸" },
                new PropertyNameData { Name = "AbsoluteOrigin", DisplayText = "绝对坐标原点" },
                new PropertyNameData { Name = "WorkpieceCenter", DisplayText = "工件分中原点" },
            };
            foreach (var partName in partNames.Where(partName => !tableHeadNameDatas.Any(item => item.Name == partName.Name)))
            {
                partName.ID = count++;
                tableHeadNameDatas.Add(partName);
            }

            return tableHeadNameDatas;
        }


        #endregion

        #region 电极图纸
        #region 电极清单
        /// <summary>
        /// 加载装配图纸属性配置
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadAssElectrodeAssemblyDataNames()
        {
            // Blank ID 0 entry first, then the properties of ElectrodeAssemblyData.
            List<PropertyNameData> tableHeadNameDatas = new List<PropertyNameData>();
            tableHeadNameDatas.Add(new PropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });

            PropertyInfo[] infos = typeof(ElectrodeAssemblyData).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                String dispName = PubClass.GetItemDispName(prop);
                // A property whose display name equals its PropertyInfo.ToString() text is left
                // out. IDs count only the kept properties, so they stay consecutive.
                if (dispName == prop.ToString()) continue;
                tableHeadNameDatas.Add(new PropertyNameData { ID = count, Name = prop.Name, DisplayText = dispName });
                count = count + 1;
            }
            return tableHeadNameDatas;
        }

        /// <summary>
        /// init ElectrodeAssemblyLabel
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeAssemblyLabel> InitElectrodeAssemblyLabel()
        {
            string kanjiName = "chinesef_fs";

            // Same culture-to-font choice as LoadViewLabelsData: zh-CN gives chinesef_fs, en and
            // en-US give helios, and other names give kanji.
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    kanjiName = "chinesef_fs";
                    break;
                case "en":
                case "en-US":
                    kanjiName = "helios";
                    break;
                default:
                    kanjiName = "kanji";
                    break;
            }

            ElectrodeAssemblyData electrodeAssemblyData = new ElectrodeAssemblyData();
            List<ElectrodeAssemblyLabel> datas = new List<ElectrodeAssemblyLabel>();


            // Assembly drawing labels in rows at Y 4, 9 and 14, in columns at X 105, 155, 182 and
            // 200.
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Mold_Number", DisplayText = "模具编号", LabelPositionX = 105, LabelPositionY = 14, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Customer_Mold_Number", DisplayText = "客户模具编号", LabelPositionX = 105, LabelPositionY = 9, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Mold_Name", DisplayText = "模具名称", LabelPositionX = 105, LabelPositionY = 4, FontName = kanjiName, FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Number_Of_Parts", DisplayText = "零件数量", LabelPositionX = 182, LabelPositionY = 14, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Materials", DisplayText = "零件材质", LabelPositionX = 182, LabelPositionY = 9, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "TotalNumberOfAllElectrode", DisplayText = "电极总数", LabelPositionX = 155, LabelPositionY = 14, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "TotalNumberOfElectrodeOnPage", DisplayText = "当页电极总数", LabelPositionX = 155, LabelPositionY = 9, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "TotalNumberOfEDMOnPage", DisplayText = "放电位总数", LabelPositionX = 155, LabelPositionY = 4, FontName = "helios", FontSize = 3.2 });
            // The NumberQRCodde label's Name is also an enum member name, so if
            // ElectrodeAssemblyData has no such property, the appended enum entry gives it its
            // text.
            datas.Add(new ElectrodeAssemblyLabel() { Name = "NumberQRCodde", DisplayText = "相关零件", LabelPositionX = 15, LabelPositionY = 25, ViewLableType = ViewLableTypeEnum.NumberQRCodde, FontName = "helios", FontSize = 15 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "PartLayer", DisplayText = "零件层", LabelPositionX = 182, LabelPositionY = 4, ViewLableType = ViewLableTypeEnum.PartLayer, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Date", DisplayText = "日期", LabelPositionX = 200, LabelPositionY = 9, ViewLableType = ViewLableTypeEnum.Date, FontName = "helios", FontSize = 3.2 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "PageNumber", DisplayText = "页码", LabelPositionX = 5, LabelPositionY = 6.5, ViewLableType = ViewLableTypeEnum.PageNumber, FontName = "helios", FontSize = 3.2, GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "PartPath", DisplayText = "部件路径", LabelPositionX = 16, LabelPositionY = 207, ViewLableType = ViewLableTypeEnum.PartPath, FontName = kanjiName, FontSize = 2.5, GeneralTextAspectRatio = 0.4, GeneralTextCharSpaceFactor = 0.7 });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "MoldParts", DisplayText = "相关零件", LabelPositionX = 133, LabelPositionY = 207, ViewLableType = ViewLableTypeEnum.MoldParts, FontName = "helios", FontSize = 2.5, AlignmentPosition = AlignmentPositionNX.TopLeft });
            datas.Add(new ElectrodeAssemblyLabel() { Name = "Mapper", DisplayText = "制图", LabelPositionX = 200, LabelPositionY = 14, ViewLableType = ViewLableTypeEnum.Mapper, FontName = kanjiName, FontSize = 3.2, GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });


            // Lookup from the ElectrodeAssemblyData display names, followed by the enum member
            // names.
            List<PropertyNameData> tablePropertys = LoadAssElectrodeAssemblyDataNames();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tablePropertys.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tablePropertys.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 15 in list order.
                label.ID = index;
                index += 1;
            }


            return datas;
        }
        /// <summary>
        /// 加载电极清单图纸属性配置
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadAssElectrodeAssemblyListNames()
        {
            List<PropertyNameData> tableHeadNameDatas = new List<PropertyNameData>();
            tableHeadNameDatas.Add(new PropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });

            // Same filter as LoadAssElectrodeAssemblyDataNames, applied to
            // ElectrodeAssemblyListData.
            PropertyInfo[] infos = typeof(ElectrodeAssemblyListData).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                String dispName = PubClass.GetItemDispName(prop);
                if (dispName == prop.ToString()) continue;
                tableHeadNameDatas.Add(new PropertyNameData { ID = count, Name = prop.Name, DisplayText = dispName });
                count = count + 1;
            }
            return tableHeadNameDatas;
        }

        /// <summary>
        /// init ElectrodeAssemblyColumnLabel
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeAssemblyColumnLabel> InitListOfAssemblyDrawings()
        {
            string kanjiName = "chinesef_fs";

            // Same culture-to-font choice as the other label builders; here it applies only to the
            // remark column.
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    kanjiName = "chinesef_fs";
                    break;
                case "en":
                case "en-US":
                    kanjiName = "helios";
                    break;
                default:
                    kanjiName = "kanji";
                    break;
            }

            ElectrodeAssemblyListData attribute = new ElectrodeAssemblyListData();
            List<ElectrodeAssemblyColumnLabel> datas = new List<ElectrodeAssemblyColumnLabel>();

            // Column list for the electrode list table; the widths 35, 15, 15, 25 and 10 add up to
            // 100.
            datas.Add(new ElectrodeAssemblyColumnLabel() { Name = "ElectrodeID", DisplayText = "电极编号", FontName = "helios", FontSize = 3.2, Width = 35 });
            datas.Add(new ElectrodeAssemblyColumnLabel() { Name = "NumberOfEDM", DisplayText = "放电位", FontName = "helios", FontSize = 3.2, Width = 15 });
            datas.Add(new ElectrodeAssemblyColumnLabel() { Name = "MaterialCount", DisplayText = "R/S/F", FontName = "helios", FontSize = 3.2, Width = 15 });
            datas.Add(new ElectrodeAssemblyColumnLabel() { Name = "Remark", DisplayText = "备注", FontName = kanjiName, FontSize = 3.2, Width = 25 });
            datas.Add(new ElectrodeAssemblyColumnLabel() { Name = "Check", DisplayText = "检查", FontName = "helios", FontSize = 3.2, Width = 10 });

            // Property names only, with no enum names; a column without a matching property keeps
            // its literal text.
            List<PropertyNameData> tablePropertys = LoadAssElectrodeAssemblyListNames();

            Int32 index = 1;
            foreach (var label in datas)
            {
                PropertyNameData pdata = tablePropertys.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                label.ID = index;
                index += 1;
            }
            return datas;
        }

        #endregion

        #region 电极清单线拉伸
        /// <summary>
        /// 电极清单设置线和箭头的样式
        /// </summary>
        /// <returns></returns>
        public static List<LineArrowStyleClass> InitEDMListLineArrowStyleTemplates()
        {
            List<LineArrowStyleClass> returns = new List<LineArrowStyleClass>();
            // A single style for the electrode list, with bubble size 10 and the same colour
            // number for line and text.
            returns.Add(new LineArrowStyleClass()
            {
                ID = 1,
                Name = "LineArrowStyle",
                DimensionTextStyle = DimensionTextStyleEnum.TextStyle,
                BubbleSize = 10,
                LineColorId = 211,
                TextColorId = 211,
            });
            // FontName is set after the object is created, on the last and only element.
            returns[returns.Count - 1].FontName = "helios";
            return returns;

        }
        #endregion

        /// <summary>
        /// 初始化视图的属性配置
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadMeasurementResultPropertys()
        {
            List<PropertyNameData> propertys = new List<PropertyNameData>();
            propertys.Add(new PropertyNameData() { ID = 0, Name = string.Empty, DisplayText = string.Empty });
            // Unlike the assembly lookups, every property of MeasurementResultData is included
            // without filtering, numbered from 1 after the blank entry.
            PropertyInfo[] infos = typeof(MeasurementResultData).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                propertys.Add(new PropertyNameData() { ID = count, Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
                count = count + 1;
            }
            return propertys;
        }

        /// <summary>
        /// init MeasurementResultLabel
        /// </summary>
        /// <returns></returns>
        public static List<MeasurementResultLabel> LoadMeasurementResultViewLabelsData()
        {
            string kanjiName = "chinesef_fs";

            // Same culture-to-font choice as the other label builders; here it applies only to the
            // mapper label.
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    kanjiName = "chinesef_fs";
                    break;
                case "en":
                case "en-US":
                    kanjiName = "helios";
                    break;
                default:
                    kanjiName = "kanji";
                    break;
            }

            MeasurementResultData measurementResultData = new MeasurementResultData();
            List<MeasurementResultLabel> viewLabels = new List<MeasurementResultLabel>();

            viewLabels.Add(new MeasurementResultLabel() { Name = "ElectrodeID", DisplayText = "电极编号", LabelPositionX = 132, LabelPositionY = 203.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "GapType", DisplayText = "间隙类型", LabelPositionX = 178, LabelPositionY = 195.5, FontName = "helios", FontSize = 3.2 });
            // The deviation labels stack at X 28, from Y 204.5 down to 179.5 in 5-unit steps.
            viewLabels.Add(new MeasurementResultLabel() { Name = "DeviationHorizontal", DisplayText = "水平度", LabelPositionX = 28, LabelPositionY = 204.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "DeviationVertical", DisplayText = "垂直度", LabelPositionX = 28, LabelPositionY = 199.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "XAxisDeviation", DisplayText = "X轴偏差", LabelPositionX = 28, LabelPositionY = 194.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "YAxisDeviation", DisplayText = "Y轴偏差", LabelPositionX = 28, LabelPositionY = 189.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "ZAxisDeviation", DisplayText = "Z轴偏差", LabelPositionX = 28, LabelPositionY = 184.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "CAxisDeviation", DisplayText = "C轴偏差", LabelPositionX = 28, LabelPositionY = 179.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "TheoreticalSparkGap", DisplayText = "理论火花间隙", LabelPositionX = 132, LabelPositionY = 195.5, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "Date", DisplayText = "日期", LabelPositionX = 221, LabelPositionY = 195.5, ViewLableType = ViewLableTypeEnum.Date, FontName = "helios", FontSize = 3.2 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "PageNumber", DisplayText = "页码", LabelPositionX = 5, LabelPositionY = 6.5, ViewLableType = ViewLableTypeEnum.PageNumber, FontName = "helios", FontSize = 3.2, GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });
            viewLabels.Add(new MeasurementResultLabel() { Name = "Mapper", DisplayText = "制图", LabelPositionX = 221, LabelPositionY = 203.5, ViewLableType = ViewLableTypeEnum.Mapper, FontName = kanjiName, FontSize = 3.2, GeneralTextAspectRatio = 1d, GeneralTextCharSpaceFactor = 1 });


            // Measurement property names first, then enum member names.
            List<PropertyNameData> tablePropertys = LoadMeasurementResultPropertys();

            Type tableGroupType = typeof(ViewLableTypeEnum);

            Array allGroups = Enum.GetValues(tableGroupType);
            foreach (var item in allGroups)
            {
                String displayText = PubClass.GetItemDispName(tableGroupType.GetField(item.ToString()));
                tablePropertys.Add(new PropertyNameData { Name = item.ToString(), DisplayText = displayText });
            }

            Int32 index = 1;
            foreach (var label in viewLabels)
            {
                PropertyNameData pdata = tablePropertys.Where(el => el.Name == label.Name).FirstOrDefault();
                if (pdata != null)
                {
                    label.DisplayText = pdata.DisplayText;
                }
                // IDs become 1 to 12 in list order.
                label.ID = index;
                index += 1;
            }
            return viewLabels;
        }

        /// <summary>
        /// 尺寸引线样式
        /// </summary>
        /// <returns></returns>
        public static List<LineArrowStyleClass> InitLineArrowStyleTemplates()
        {
            List<LineArrowStyleClass> returns = new List<LineArrowStyleClass>();
            // The measurement result style uses bubble size 18, larger than the electrode list
            // style's 10, and sets no colours here.
            returns.Add(new LineArrowStyleClass()
            {
                ID = 1,
                Name = "LineArrowStyle",
                DimensionTextStyle = DimensionTextStyleEnum.TextStyle,
                BubbleSize = 18
            });
            returns[returns.Count - 1].FontName = "helios";
            return returns;
        }
        #endregion

        #region Electrode
        #region 电极清单
        /// <summary>
        /// 加载加工单属性名字
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadElectrodeReportLabelPropertys()
        {
            List<PropertyNameData> tablePropertys = new List<PropertyNameData>();
            tablePropertys.Add(new PropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });
            PropertyInfo[] infos = typeof(DormeTia.Server.ElectrodeMaterialBill).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                // Only properties carrying a MultilingualAttribute are listed, numbered from 1 in
                // reflection order; LoadElectrodeBillPropertys below lists every property without
                // this filter.
                MultilingualAttribute multilingual = prop.GetCustomAttribute(typeof(MultilingualAttribute)) as MultilingualAttribute;
                if (multilingual != null)
                {
                    tablePropertys.Add(new PropertyNameData { ID = count, Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
                    count = count + 1;
                }
            }
            return tablePropertys;
        }

        /// <summary>
        /// 加载加工单属性名字
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadElectrodeBillPropertys()
        {
            List<PropertyNameData> tablePropertys = new List<PropertyNameData>();
            tablePropertys.Add(new PropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });
            // All properties of ElectrodeMaterialBill, unfiltered; InitReportTemplateReportLabels
            // uses this list to find label texts.
            PropertyInfo[] infos = typeof(DormeTia.Server.ElectrodeMaterialBill).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                tablePropertys.Add(new PropertyNameData { ID = count, Name = prop.Name, DisplayText = PubClass.GetItemDispName(prop) });
                count = count + 1;
            }
            return tablePropertys;
        }

        /// <summary>
        /// 加载属性名字
        /// </summary>
        /// <returns></returns>
        public static List<PropertyNameData> LoadElectrodeTableColumnPropertys()
        {
            List<PropertyNameData> tablePropertys = new List<PropertyNameData>();
            tablePropertys.Add(new PropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });

            PropertyInfo[] infos = typeof(DormeTia.Server.ElectrodeMaterialBillList).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                String dispName = PubClass.GetItemDispName(prop);
                // InitReportTemplateTableColumns uses this list; it skips properties whose display
                // name equals their ToString form, as the assembly lookups do.
                if (dispName == prop.ToString()) continue;

                tablePropertys.Add(new PropertyNameData { ID = count, Name = prop.Name, DisplayText = dispName });
                count = count + 1;
            }
            return tablePropertys;
        }
        #endregion

        #region 电极程序单
        /// <summary>
        /// 加载程序单属性配置
        /// </summary>
        /// <returns></returns>
        public static List<ProgramBillPropertyNameData> LoadProgramBillPropertys()
        {
            List<ProgramBillPropertyNameData> tablePropertys = new List<ProgramBillPropertyNameData>();
            tablePropertys.Add(new ProgramBillPropertyNameData { ID = 0, Name = String.Empty, DisplayText = String.Empty, });

            // Same shape as the other lookups, but typed ProgramBillPropertyNameData and built
            // over SheetTableRowData with no filter.
            PropertyInfo[] infos = typeof(DormeTia.Config.SheetTableRowData).GetProperties();
            Int32 count = 1;
            foreach (PropertyInfo prop in infos)
            {
                tablePropertys.Add(
                    new ProgramBillPropertyNameData
                    {
                        ID = count,
                        Name = prop.Name,
                        DisplayText = PubClass.GetItemDispName(prop),
                    });
                count = count + 1;
            }
            return tablePropertys;
        }
        #endregion
        #endregion

        #region Common
        public static List<FontData> LoadNxFontData()
        {
            List<FontData> datas = new List<FontData>();
            String nowPath = System.Windows.Forms.Application.StartupPath;
            DirectoryInfo nowPathInfo = new DirectoryInfo(nowPath);
            String ugFontsPath = Path.Combine(nowPathInfo.Parent.FullName, "UGII\\ugfonts");
            // Directory.GetFiles throws if the folder does not exist, and nothing here catches it,
            // so the exception reaches the caller.
            String[] files = Directory.GetFiles(ugFontsPath);
            Int32 count = 1;
            foreach (var file in files)
            {
                FileInfo fileInfo = new FileInfo(file);
                // Removes the extension text from the file name, so arial.fnt gives arial.
                String fontName = fileInfo.Name.Replace(fileInfo.Extension, "");
                FontData data = new FontData() { ID = count, Name = fontName, FontType = FontTypeEnum.Nx };
                datas.Add(data);
                count = count + 1;
            }

            return datas;
        }

        /// <summary>
        /// 加载NX的后处理配置
        /// </summary>
        /// <returns></returns>
        public static String LoadNxPostProcessor()
        {
            // The list starts with an empty string, so the joined result begins with a comma and
            // the first choice is empty.
            List<String> values = new List<String> { "" };
            // The environment variable wins; only when it is unset or empty is the folder derived
            // from the parent of the startup folder.
            String path = Environment.GetEnvironmentVariable("UGII_CAM_POST_DIR");
            if (String.IsNullOrEmpty(path))
            {
                String nowPath = System.Windows.Forms.Application.StartupPath;
                DirectoryInfo nowPathInfo = new DirectoryInfo(nowPath);
                path = Path.Combine(nowPathInfo.Parent.FullName, "MACH\\resource\\postprocessor");
            }

            String file = Path.Combine(path, "template_post.dat");
            //文件不存在，就不再往下执行了
            if (!File.Exists(file))
            {
                // A missing file returns the join of the single empty entry, which is an empty
                // string.
                return String.Join(",", values.ToArray());
            }
            String[] rows = File.ReadAllLines(file, Encoding.UTF8);
            foreach (var row in rows)
            {
                // Blank lines and lines starting with # are skipped.
                if (String.IsNullOrEmpty(row) || row.StartsWith("#"))
                {
                    continue;
                }
                // Only the first non-empty comma-separated field of each line is kept, since empty
                // fields are removed first. Example: the lines '# list', 'mill_3,Mill 3 axis' and
                // 'lathe,Lathe' give ',mill_3,lathe'.
                String[] cells = row.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                values.Add(cells[0]);
            }

            return String.Join(",", values.ToArray());
        }
        #endregion

        #region 电极基础配置默认数据
        #region 初始化电极公差模板
        /// <summary>
        /// 初始化电极公差模板
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeToleranceTemplate> InitElectrodeToleranceTemplates()
        {
            List<ElectrodeToleranceTemplate> returns = new List<ElectrodeToleranceTemplate>();
            // Four grades from Precision to Rough. Across them the positive value runs 0.005,
            // 0.01, 0.01, 0.02 and the negative value widens from -0.01 through -0.02 and -0.04 to
            // -0.05; the last constructor argument is empty for all four.
            returns.Add(new ElectrodeToleranceTemplate(EntityRes.Precision, 0.005, -0.01, "") { ID = 1, });
            returns.Add(new ElectrodeToleranceTemplate(EntityRes.Semi_finish, 0.01, -0.02, "") { ID = 2, });
            returns.Add(new ElectrodeToleranceTemplate(EntityRes.Ordinary, 0.01, -0.04, "") { ID = 3, });
            returns.Add(new ElectrodeToleranceTemplate(EntityRes.Rough, 0.02, -0.05, "") { ID = 4, });
            return returns;
        }
        #endregion

        #region 初始化火花间隙模板
        /// <summary>
        /// 初始化火花间隙模板
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeGapTemplate> InitElectrodeGapTemplates()
        {
            List<ElectrodeGapTemplate> datas = new List<ElectrodeGapTemplate>();

            ElectrodeGapTemplate Data = new ElectrodeGapTemplate()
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
            // Adds the general template: rough and fine stages are on, and semi-finish is off but
            // still has its gap, count and material filled; every stage uses CU. The variable is
            // then reused for each next template, which does not affect objects already added.
            datas.Add(Data);

            //筋位的配置
            Data = new ElectrodeGapTemplate()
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
            // Rib template added: only the fine stage is on, with FineCount 2, and its shape
            // category is Rib.
            datas.Add(Data);

            //清角的配置
            Data = new ElectrodeGapTemplate()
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
            // Clean corner template added: fine stage only, with gap -0.1 instead of the -0.07
            // used by the general and rib templates.
            datas.Add(Data);
            //盲孔的配置
            Data = new ElectrodeGapTemplate()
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
            // Blind hole template added: rough and fine stages are on, with gaps of -0.25 and
            // -0.15, larger than the general template's -0.15 and -0.07.
            datas.Add(Data);


            return datas;
        }
        #endregion

        #region 初始化面颜色配置
        /// <summary>
        /// 初始化面颜色配置
        /// </summary>
        /// <returns></returns>
        public static List<FaceColorConfig> InitFaceColorConfig()
        {
            List<FaceColorConfig> returnDatas = new List<FaceColorConfig>();
            // Eight named face types with IDs 1 to 8, each with its own ColorID.
            returnDatas.Add(new FaceColorConfig() { ID = 1, Name = "分型面", ColorID = 31 });
            returnDatas.Add(new FaceColorConfig() { ID = 2, Name = "排气面", ColorID = 103 });
            returnDatas.Add(new FaceColorConfig() { ID = 3, Name = "胶位面", ColorID = 36 });
            returnDatas.Add(new FaceColorConfig() { ID = 4, Name = "碰穿面", ColorID = 108 });
            returnDatas.Add(new FaceColorConfig() { ID = 5, Name = "插穿面", ColorID = 181 });
            returnDatas.Add(new FaceColorConfig() { ID = 6, Name = "设变面", ColorID = 186 });
            returnDatas.Add(new FaceColorConfig() { ID = 7, Name = "加胶面", ColorID = 78 });
            returnDatas.Add(new FaceColorConfig() { ID = 8, Name = "减胶面", ColorID = 212 });
            return returnDatas;
        }
        #endregion

        #region 初始化材料密度
        /// <summary>
        /// 初始化材料密度
        /// </summary>
        /// <returns></returns>
        public static List<MaterialDensityConfig> InitMaterialDensityConfig()
        {
            List<MaterialDensityConfig> data = new List<MaterialDensityConfig>();
            // Densities for three materials named CU, GR and ST; CU is also the material name used
            // by every gap template.
            data.Add(new MaterialDensityConfig() { ID = 1, Name = "CU", Density = 8.95 });
            data.Add(new MaterialDensityConfig() { ID = 2, Name = "GR", Density = 2.25 });
            data.Add(new MaterialDensityConfig() { ID = 3, Name = "ST", Density = 7.85 });
            return data;
        }
        #endregion
        #endregion

        #region 电极属性转换
        #region 电极工艺属性
        /// <summary>
        /// 电极工艺属性的转换
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeAttributeConvertConfig> InitElectrodeAttributeConvertConfig()
        {
            List<ElectrodeAttributeConvertConfig> attributeConfigs = new List<ElectrodeAttributeConvertConfig>();
            ElectrodeAttributeConvertConfig attributeConfig = new ElectrodeAttributeConvertConfig() { ID = 1, Name = "ElectrodeAttributeConvert", };
            // One convert config with two items, each pairing a name and a custom value with an
            // upper-case attribute name.
            attributeConfig.AttributeConverts.Add(new ElectrodeAttributeConvertItem() { ID = 1, Name = "Material", CustomProperties = "CU", NxAttributeName = "MATERIAL" });
            attributeConfig.AttributeConverts.Add(new ElectrodeAttributeConvertItem() { ID = 2, Name = "Remark", CustomProperties = "备注", NxAttributeName = "REMARK" });
            attributeConfigs.Add(attributeConfig);
            return attributeConfigs;
        }
        #endregion


        #endregion

        #region 其他属性配置
        /// <summary>
        /// 其他属性配置（其他软件属性）
        /// </summary>
        /// <returns></returns>
        public static List<OtherAttributeDataConfig> InitOtherAttributeDatas()
        {
            List<OtherAttributeDataConfig> datas = new List<OtherAttributeDataConfig>();
            // Builds one entry per LoadPropertyNames item except the blank one. IDs restart from 1
            // over the kept items, so PartPath, which has ID 1 in the lookup, also gets 1 here.
            List<PropertyNameData> allPropertyNameDatas = LoadPropertyNames();

            Int32 index = 1;
            foreach (var item in allPropertyNameDatas)
            {
                if (String.IsNullOrEmpty(item.Name)) { continue; }
                datas.Add(new OtherAttributeDataConfig() { ID = index, LanrelorAttributeName = item.Name, LanrelorDisplayName = item.DisplayText });
                index += 1;
            }

            return datas;
        }

        /// <summary>
        /// 初始化其他模板
        /// </summary>
        /// <returns></returns>
        public static List<OtherAttributeTemplate> InitOtherAttributeTemplates()
        {
            List<OtherAttributeTemplate> datas = new List<OtherAttributeTemplate>();
            Type otherType = typeof(OtherAttributeTypeToLanrelorEnum);

            OtherAttributeTemplate templateData = new OtherAttributeTemplate();
            templateData.ID = 1;
            // The single template is named by the display text of the NxTool enum member and holds
            // one mapping for the electrode ID.
            templateData.Name = PubClass.GetItemDispName(otherType.GetField(OtherAttributeTypeToLanrelorEnum.NxTool.ToString()));

            DormeTia.ElectrodeAttribute attribute = new DormeTia.ElectrodeAttribute();
            Type eleType = typeof(DormeTia.ElectrodeAttribute);
            templateData.OtherAttributeDatas.Add(new OtherAttributeDataConfig() { ID = 1, Name = "Id", LanrelorAttributeName = "Electorde_ID", LanrelorDisplayName = PubClass.GetItemDispName(eleType.GetField("Electorde_ID")) });
            datas.Add(templateData);
            return datas;
        }
        #endregion

        #region 电极夹持块数据
        public static List<FixtureTemplate> InitFixtureTemplates()
        {
            List<FixtureTemplate> datas = new List<FixtureTemplate>();

            // The ThreeR template gets fixtures, long poles and EDM heads.
            FixtureTemplate threeR = new FixtureTemplate()
            {
                ID = 1,
                Name = "ThreeR",
                FixtureType = FixtureTemplate.FixtureTypeEnum.ThreeR
            };
            threeR.ElectrodeFixtures = InitThreeR_ElectrodeFixtures();
            threeR.LongPoles = InitThreeR_LongPoles();
            threeR.EDM_Heads = InitThreeR_EDM_Heads();

            // The Erowa template gets fixtures and EDM heads; its LongPoles list is not set here.
            FixtureTemplate erowa = new FixtureTemplate()
            {
                ID = 2,
                Name = "Erowa",
                FixtureType = FixtureTemplate.FixtureTypeEnum.Erowa
            };

            erowa.ElectrodeFixtures = InitErowaElectrodeFixtures();
            erowa.EDM_Heads = InitErowaEDM_Heads();

            // ThreeR is added first, which makes it FixtureTemplates[0] and the default fixture
            // template in InitElectrodeBaseConfig.
            datas.Add(threeR);
            datas.Add(erowa);

            return datas;
        }

        /// <summary>
        /// 3R fixtures: five base types, 3R-20 to 3R-80 in steps of 5 with blank size limits, and
        /// 3R-T for the largest blanks.
        /// </summary>
        private static List<ElectrodeFixtureTypeTemplate> InitThreeR_ElectrodeFixtures()
        {
            // For each sized 3R-n fixture, the blank minimum is n minus 4.5 and the width maximum
            // is n, so 3R-30 takes blanks 25.5 to 30 wide. Each size's minimum sits 0.5 above the
            // previous size's maximum, 3R-T starts at 80.5, and every length maximum is 500.
            List<ElectrodeFixtureTypeTemplate> fixtures = new List<ElectrodeFixtureTypeTemplate>
            {
                new ElectrodeFixtureTypeTemplate() { ID=1,Name="3Rtype1",FixturePrtPath=@"\application\ThreeR_Prt\3Rtype1.prt",Length=54,Width=54,Height=43.5 },
                new ElectrodeFixtureTypeTemplate() { ID=2,Name="3Rtype2",FixturePrtPath=@"\application\ThreeR_Prt\3Rtype2.prt",Length=54,Width=54,Height=43.5,IsFlat=true },
                new ElectrodeFixtureTypeTemplate() { ID=3,Name="3Rtype3",FixturePrtPath=@"\application\ThreeR_Prt\3Rtype3.prt",Length=120,Width=54,Height=43.5,IsFlat=true },
                new ElectrodeFixtureTypeTemplate() { ID=4,Name="3Rtype4",FixturePrtPath=@"\application\ThreeR_Prt\3Rtype4.prt",Length=190,Width=54,Height=43.5,IsFlat=true },
                new ElectrodeFixtureTypeTemplate() { ID=5,Name="3Rtype5",FixturePrtPath=@"\application\ThreeR_Prt\3Rtype5.prt",Length=120,Width=120,Height=43.5,IsFlat=true },
                new ElectrodeFixtureTypeTemplate() { ID=6,Name="3R-20",FixturePrtPath=@"\application\ThreeR_Prt\3R-20.prt",Length=20,Width=20,Height=50,IsFlat=false,BlankLengthMin=15.5,BlankLengthMax=500,BlankWidthMin=15.5,BlankWidthMax=20 },
                new ElectrodeFixtureTypeTemplate() { ID=7,Name="3R-25",FixturePrtPath=@"\application\ThreeR_Prt\3R-25.prt",Length=25,Width=25,Height=50,IsFlat=false,BlankLengthMin=20.5,BlankLengthMax=500,BlankWidthMin=20.5,BlankWidthMax=25 },
                new ElectrodeFixtureTypeTemplate() { ID=8,Name="3R-30",FixturePrtPath=@"\application\ThreeR_Prt\3R-30.prt",Length=30,Width=30,Height=50,IsFlat=false,BlankLengthMin=25.5,BlankLengthMax=500,BlankWidthMin=25.5,BlankWidthMax=30 },
                new ElectrodeFixtureTypeTemplate() { ID=9,Name="3R-35",FixturePrtPath=@"\application\ThreeR_Prt\3R-35.prt",Length=35,Width=35,Height=50,IsFlat=false,BlankLengthMin=30.5,BlankLengthMax=500,BlankWidthMin=30.5,BlankWidthMax=35 },
                new ElectrodeFixtureTypeTemplate() { ID=10,Name="3R-40",FixturePrtPath=@"\application\ThreeR_Prt\3R-40.prt",Length=40,Width=40,Height=50,IsFlat=false,BlankLengthMin=35.5,BlankLengthMax=500,BlankWidthMin=35.5,BlankWidthMax=40 },
                new ElectrodeFixtureTypeTemplate() { ID=11,Name="3R-45",FixturePrtPath=@"\application\ThreeR_Prt\3R-45.prt",Length=45,Width=45,Height=50,IsFlat=false,BlankLengthMin=40.5,BlankLengthMax=500,BlankWidthMin=40.5,BlankWidthMax=45 },
                new ElectrodeFixtureTypeTemplate() { ID=12,Name="3R-50",FixturePrtPath=@"\application\ThreeR_Prt\3R-50.prt",Length=50,Width=50,Height=50,IsFlat=false,BlankLengthMin=45.5,BlankLengthMax=500,BlankWidthMin=45.5,BlankWidthMax=50 },
                new ElectrodeFixtureTypeTemplate() { ID=13,Name="3R-55",FixturePrtPath=@"\application\ThreeR_Prt\3R-55.prt",Length=55,Width=55,Height=50,IsFlat=false,BlankLengthMin=50.5,BlankLengthMax=500,BlankWidthMin=50.5,BlankWidthMax=55 },
                new ElectrodeFixtureTypeTemplate() { ID=14,Name="3R-60",FixturePrtPath=@"\application\ThreeR_Prt\3R-60.prt",Length=60,Width=60,Height=50,IsFlat=false,BlankLengthMin=55.5,BlankLengthMax=500,BlankWidthMin=55.5,BlankWidthMax=60 },
                new ElectrodeFixtureTypeTemplate() { ID=15,Name="3R-65",FixturePrtPath=@"\application\ThreeR_Prt\3R-65.prt",Length=65,Width=65,Height=50,IsFlat=false,BlankLengthMin=60.5,BlankLengthMax=500,BlankWidthMin=60.5,BlankWidthMax=65 },
                new ElectrodeFixtureTypeTemplate() { ID=16,Name="3R-70",FixturePrtPath=@"\application\ThreeR_Prt\3R-70.prt",Length=70,Width=70,Height=50,IsFlat=false,BlankLengthMin=65.5,BlankLengthMax=500,BlankWidthMin=65.5,BlankWidthMax=70 },
                new ElectrodeFixtureTypeTemplate() { ID=17,Name="3R-75",FixturePrtPath=@"\application\ThreeR_Prt\3R-75.prt",Length=75,Width=75,Height=50,IsFlat=false,BlankLengthMin=70.5,BlankLengthMax=500,BlankWidthMin=70.5,BlankWidthMax=75 },
                new ElectrodeFixtureTypeTemplate() { ID=18,Name="3R-80",FixturePrtPath=@"\application\ThreeR_Prt\3R-80.prt",Length=80,Width=80,Height=50,IsFlat=false,BlankLengthMin=75.5,BlankLengthMax=500,BlankWidthMin=75.5,BlankWidthMax=80 },
                new ElectrodeFixtureTypeTemplate() { ID=19,Name="3R-T",FixturePrtPath=@"\application\ThreeR_Prt\3R-T.prt",Length=500,Width=500,Height=20,IsFlat=true,BlankLengthMin=80.5,BlankLengthMax=500,BlankWidthMin=80.5,BlankWidthMax=500 },
            };
            return fixtures;
        }
        private static List<LongPoleTypeTemplate> InitThreeR_LongPoles()
        {
            // Three long poles with an 80 by 80 base and heights of 120, 150 and 350, matching the
            // numbers in their names.
            List<LongPoleTypeTemplate> fixtures = new List<LongPoleTypeTemplate>
            {
                new LongPoleTypeTemplate() { ID=1,Name="3R-120",FixturePrtPath=@"\application\ThreeR_Prt\3R-120.prt",Length=80,Width=80,Height=120 },
                new LongPoleTypeTemplate() { ID=2,Name="3R-150",FixturePrtPath=@"\application\ThreeR_Prt\3R-150.prt",Length=80,Width=80,Height=150 },
                new LongPoleTypeTemplate() { ID=3,Name="3R-350",FixturePrtPath=@"\application\ThreeR_Prt\3R-350.prt",Length=80,Width=80,Height=350 },
            };
            return fixtures;
        }

        private static List<EDMHeadTypeTemplate> InitThreeR_EDM_Heads()
        {
            // Five EDM heads; the Erowa list repeats the same names and sizes with paths under
            // ErowaPrt instead of ThreeR_Prt.
            List<EDMHeadTypeTemplate> fixtures = new List<EDMHeadTypeTemplate>
            {
                new EDMHeadTypeTemplate() { ID=1,Name="430-JT",FixturePrtPath=@"\application\ThreeR_Prt\430-JT.prt",Length=250,Width=170 },
                new EDMHeadTypeTemplate() { ID=2,Name="640-JT",FixturePrtPath=@"\application\ThreeR_Prt\640-JT.prt",Length=290,Width=230 },
                new EDMHeadTypeTemplate() { ID=3,Name="1270-JT",FixturePrtPath=@"\application\ThreeR_Prt\1270-JT.prt",Length=475,Width=260 },
                new EDMHeadTypeTemplate() { ID=4,Name="1600-JT",FixturePrtPath=@"\application\ThreeR_Prt\1600-JT.prt",Length=370,Width=260 },
                new EDMHeadTypeTemplate() { ID=5,Name="1800-JT",FixturePrtPath=@"\application\ThreeR_Prt\1800-JT.prt",Length=380,Width=260 },
            };
            return fixtures;
        }

        private static List<ElectrodeFixtureTypeTemplate> InitErowaElectrodeFixtures()
        {
            // Eleven Erowa fixtures, all 41 high except the last, which is 34.2 high and the only
            // one marked flat.
            List<ElectrodeFixtureTypeTemplate> datas = new List<ElectrodeFixtureTypeTemplate>
            {
                new ElectrodeFixtureTypeTemplate() { ID=1,Name="3A-500103",FixturePrtPath=@"\application\ErowaPrt\3A-500103.prt",Length=51,Width=51,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=2,Name="3A-500104",FixturePrtPath=@"\application\ErowaPrt\3A-500104.prt",Length=51,Width=51,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=3,Name="3A-500105",FixturePrtPath=@"\application\ErowaPrt\3A-500105.prt",Length=56,Width=56,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=4,Name="3A-500109",FixturePrtPath=@"\application\ErowaPrt\3A-500109.prt",Length=51,Width=51,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=5,Name="3A-500110",FixturePrtPath=@"\application\ErowaPrt\3A-500110.prt",Length=51,Width=55,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=6,Name="3A-500115",FixturePrtPath=@"\application\ErowaPrt\3A-500115.prt",Length=51,Width=55,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=7,Name="3A-500116",FixturePrtPath=@"\application\ErowaPrt\3A-500116.prt",Length=61,Width=61,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=8,Name="3A-500117",FixturePrtPath=@"\application\ErowaPrt\3A-500117.prt",Length=61,Width=65,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=9,Name="3A-500118",FixturePrtPath=@"\application\ErowaPrt\3A-500118.prt",Length=61,Width=71,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=10,Name="3A-500119",FixturePrtPath=@"\application\ErowaPrt\3A-500119.prt",Length=61,Width=75,Height=41 },
                new ElectrodeFixtureTypeTemplate() { ID=11,Name="3A-500124",FixturePrtPath=@"\application\ErowaPrt\3A-500124.prt",Length=81,Width=51,Height=34.2,IsFlat=true },
            };
            return datas;
        }

        private static List<EDMHeadTypeTemplate> InitErowaEDM_Heads()
        {
            List<EDMHeadTypeTemplate> fixtures = new List<EDMHeadTypeTemplate>
            {
                new EDMHeadTypeTemplate() { ID=1,Name="430-JT",FixturePrtPath=@"\application\ErowaPrt\430-JT.prt",Length=250,Width=170 },
                new EDMHeadTypeTemplate() { ID=2,Name="640-JT",FixturePrtPath=@"\application\ErowaPrt\640-JT.prt",Length=290,Width=230 },
                new EDMHeadTypeTemplate() { ID=3,Name="1270-JT",FixturePrtPath=@"\application\ErowaPrt\1270-JT.prt",Length=475,Width=260 },
                new EDMHeadTypeTemplate() { ID=4,Name="1600-JT",FixturePrtPath=@"\application\ErowaPrt\1600-JT.prt",Length=370,Width=260 },
                new EDMHeadTypeTemplate() { ID=5,Name="1800-JT",FixturePrtPath=@"\application\ErowaPrt\1800-JT.prt",Length=380,Width=260 },
            };
            return fixtures;
        }

        #endregion

        #region 保存系统配置。
        /// <summary>
        /// 保存配置
        /// </summary>
        /// <returns></returns>
        public static Boolean SaveConfig()
        {
            // Normalises the cached field directly rather than through the Config property, so no
            // load or default build happens here. Mould design lists are repaired and the legacy
            // arrays are cleared before they reach the file.
            NormalizeMouldDesignConfigs(config);
            RunResult result = PubClass.Serialize(ConfigFile, config);
            if (result.Result != 0)
            {
                // A non-zero result shows the error text and reports failure; the in-memory
                // settings, already normalised, are kept either way.
                MessageBox.Show(result.ResultInfo);
                return false;
            }
            return true;

        }
        #endregion

        #region 加载配置
        /// <summary>
        /// 加载配置
        /// </summary>
        /// <returns></returns>
        public static SystemConfig LoadConfig()
        {
            // Reads Config.xml. Any non-zero result yields null, which the Config getter turns
            // into freshly built defaults.
            RunResult result = PubClass.Deserialize<SystemConfig>(ConfigFile);
            if (result.Result == 0)
            {
                // The as cast can give null even on success, and each repair step below accepts
                // null.
                SystemConfig systemConfig = result.Tag as SystemConfig;
                // Order: mould design migration first, then the part check header upgrade, then
                // the coordinate column repair for each non-null drawing config.
                NormalizeMouldDesignConfigs(systemConfig);
                EnsurePartCheckHeaderLabels(systemConfig);
                if (systemConfig?.ElectrodeDrawingConfigs != null)
                {
                    foreach (var drawingConfig in systemConfig.ElectrodeDrawingConfigs.Where(item => item != null))
                    {
                        EnsureMultiWorkstationCoordColumnLabels(drawingConfig);
                    }
                }
                return systemConfig;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 从磁盘重新读取系统配置（覆盖内存中的旧值）。
        /// </summary>
        /// <returns></returns>
        public static bool ReloadConfig()
        {
            // Returns false and keeps the cached settings when the read gives null, so a file that
            // cannot be read does not replace what is in memory.
            SystemConfig loaded = LoadConfig();
            if (loaded == null) { return false; }
            // Assigns the field directly, which skips the setter's header upgrade; LoadConfig has
            // already applied it.
            config = loaded;
            return true;
        }
        #endregion

        #region 检查配置文件是否存在
        /// <summary>
        /// 检查配置文件是否存在
        /// </summary>
        /// <returns></returns>
        public static Boolean CheckConfigFile()
        {
            // Only tests that the file exists; it says nothing about whether the file can be
            // deserialised.
            return File.Exists(ConfigFile);
        }
        #endregion

        #region 之前的代码兼容。
        /// <summary>
        /// 之前的代码兼容。
        /// </summary>
        public class CamProgramBillConfig
        {
            /// <summary>
            /// These properties start as empty strings rather than null.
            /// </summary>
            public String PartName { get; set; } = String.Empty;
            public String Remarks { get; set; } = String.Empty;
            public String CenteringMethods { get; set; } = String.Empty;
        }
        #endregion
    }
}
