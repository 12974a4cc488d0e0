/*
 * Holds the settings for generating electrode drawings and EDM list drawings as one
 * XML-serializable object: general options, where each view sits on the sheet, the layout of the
 * assembly table, drafting style and printing. Most settings are auto-properties with defaults in
 * their initializers, and attributes supply the labels in several languages, the group and the
 * editing constraints. Reference lists such as property names and fonts are loaded from ConfigData
 * the first time they are read, cached in private fields and kept out of XML. The editable lists
 * start empty in the constructor and are tied by CallbackAttribute to the small loader classes at
 * the end, each of which forwards to ConfigData. DefaultLineArrowStyleClass looks up the chosen
 * template name in the template list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml.Serialization;
using DormeTia;
using NXOpen.Drawings;
using GalnoZo.Config.ElectrodeDrawings;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Electrode drawing config", "电极绘图配置", "Electrode drawing config", "電極の図面構成")]
    public class ElectrodeDrawingConfig : DormeTia.iClone
    {
        #region 常规

        /// <summary>
        /// Has no initializer, so a new instance has ID 0 until a caller assigns one.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// Backing field for Name; null means use the default name.
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            // A read never returns null: a null field is replaced with "Drawing" and stored.
            // Assigning null therefore resets the name to "Drawing" on the next read.
            get
            {
                if (_name == null)
                {
                    _name = "Drawing";
                }
                return _name;
            }
            set { _name = value; }
        }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Use contact surface analysis", "使用接触面分析", "Use contact surface analysis", "接触面分析を使用する")]
        public bool UseContactSurfaceAnalysis { get; set; }

        /// <summary>
        /// The default is a path that starts with a backslash and has no drive letter;
        /// AssemblyEDMTemplateName below uses the same form for the list-drawing template.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Template Name", "模板名称", "Template Name", "テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string TemplateName { get; set; } = @"\application\A4_EDM.prt";

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Projection angle", "投影视角", "Projection angle", "投影ビュー")]
        [ShowOnColumn(false)]
        public SheetProjectionAngle ProjectionAngle { get; set; } = SheetProjectionAngle.Third;

        [ConfigType("General", "常规", "通常")]
        [Multilingual("Export PDF", "导出PDF", "PDFをエクスポートする")]
        public bool ExportPDF { get; set; }

        /// <summary>
        /// The defaults 230 and 231 give the drawing layer and the temporary layer different
        /// numbers, and both lie between the 1 and 256 passed to IntegerDoubleRange.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Drawing layer", "图纸图层", "Drawing layer", "図面レイヤー")]
        [IntegerDoubleRange(1, 256, 0, true, 1)]
        public int DrawingLayer { get; set; } = 230;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Temp layer", "临时图层", "Temp layer", "一時レイヤー")]
        [IntegerDoubleRange(1, 256, 0, true, 1)]
        public int TempLayer { get; set; } = 231;

        [ConfigType("General", "常规", "通常")]
        [Multilingual("Save the file after the drawing is completed", "制图完成后文件保存", "図面作成完了後、ファイルを保存する")]
        public bool IsSaveFileAfterDrawingIsCompleted { get; set; }

        /// <summary>
        /// Width 297 by height 210, so the page is wider than tall. Every default rectangle below
        /// fits inside it; for example, AssemblyTableArea reaches X 195+100=295 and Y 29+180=209.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("page size", "页面大小", "page size", "ページサイズ")]
        public SizeF PageSize { get; set; } = new SizeF(297, 210);

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Electrode interference check", "电极干涉检查", "電極干渉検査")]
        public bool IsElectrodeInterferenceCheck { get; set; } =true ;
        #endregion

        #region 视图选项

        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Output Test Drawing", "输出测试图形", "Output Test Drawing", "出力テストグラフ")]
        public bool OutputTestDrawing { get; set; }

        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Datum chamfer lead label to outside view", "基准角引线标签到视图外面", "Datum chamfer lead label to outside view", "ビューの外側に基準角度リード線ラベル")]
        public bool IsDatumChamferNoteOnViewOutside { get; set; } =true ;

        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Part front view shows electrode Top Z dimensions", "零件前视图显示电极顶部Z尺寸", "Part front view shows electrode Top Z dimensions", "部品正面図は、電極上部のZサイズを示しています")]
        public bool IsPartFrontViewShowTopZDimension { get; set; } = true;

        /// <summary>
        /// Starts as the empty list made in the constructor. CallbackAttribute names
        /// LoadViewLabelsData, whose static method returns the list from ConfigData.
        /// </summary>
        [Multilingual("View Lable", "视图标签", "View Lable", "ビューラベル")]
        [CallbackAttribute(typeof(LoadViewLabelsData))]
        public List<ViewLable> ViewLabels { get; set; }
    

        /// <summary>
        /// Cache for ElectrodePropertyNames; null means not loaded yet.
        /// </summary>
        private List<PropertyNameData> electrodePropertyNames;
        [Multilingual("Electrode Property Name", "属性名称库", "Electrode Property Name", "プロパティ名ライブラリ")]
        [XmlIgnore]
        public List<PropertyNameData> ElectrodePropertyNames
        {
            // Loads from ConfigData on the first read and returns the same list after that. If the
            // load returns null, the next read tries again. XmlIgnore and the missing setter keep
            // the list out of saved XML, so a new or deserialized instance loads it again on first
            // use.
            get {
                if (this.electrodePropertyNames == null){
                    this.electrodePropertyNames = ConfigData.LoadPropertyNames();
                }
                return electrodePropertyNames;
            }
        }

        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("View representation)", "视图表示", "View representation", "ビュー表現")]
        public NXOpen.Drawings.NXGeneralViewRepresentationOption NXViewRepresentation {get;set;}= NXGeneralViewRepresentationOption.Exact;

        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Part View Zero Dimensions Additional Text", "零件视图零点尺寸附加文本", "Part View Zero Dimensions Additional Text", "パーツビューゼロサイズ追加テキスト")]
        public string PartViewZeroAdditionalText { get; set; } = "(REF)";

        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Part view shows external dimensions", "零件视图显示外形尺寸", "Part view shows external dimensions", "外形寸法を表示するパーツビュー")]
        public bool IsPartViewShowsExternalDimensions { get; set; } = true;

        [ConfigType("View options", "视图选项", "ビューオプション")]
        [Multilingual("Show Part Isometric View", "显示零件等角视图", "部品の等角図を表示する")]
        public bool IsShowMainPartIsometricView { get; set; } = true;

        #endregion

        #region EDM列表图选项
        [ConfigType("EDM list drawings Option", "EDM列表图选项", "EDM list drawings Option", "EDMリスト図オプション")]
        [Multilingual("Show multi-position leaders", "显示多位置引线", "Show multi-position leaders", "多位置リードを表示する")]
        public bool IsShowMultiPositionLeads { get; set; }

        [ConfigType("EDM list drawings Option", "EDM列表图选项", "EDM list drawings Option", "EDMリスト図オプション")]
        [Multilingual("Show Isometric View", "显示等轴测视图", "Show Isometric View", "等角図表示")]
        public bool IsShowPartIsometricView { get; set; } = true;

        [ConfigType("EDM list drawings Option", "EDM列表图选项", "EDM list drawings Option", "EDMリスト図オプション")]
        [Multilingual("Overwrite previous EDM list drawings", "覆盖旧总装图", "Overwrite previous EDM list drawings", "旧総組立図を上書きする")]
        public bool IsOverwritePreviousEDMListDrawings { get; set; }
        #endregion

        #region view
        /// <summary>
        /// Rectangles follow the X, Y, Width, Height order given in the labels: (12, 25, 120, 175)
        /// spans X 12 to 132 and Y 25 to 200.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Area View (X,Y,Width,Height)", "零件区域视图(X,Y,Width,Height)", "Part Area View (X,Y,Width,Height)", "パーツエリアビュー(X,Y,Width,Height)")]
        public Rectangle PartViewArea { get; set; } = new Rectangle(12, 25, 120, 175);

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Isometric View(X,Y,Width,Height)", "零件等角视图(X,Y,Width,Height)", "Part Isometric View(X,Y,Width,Height)", "パーツの等角ビュー(X,Y,Width,Height)")]
        public Rectangle PartIsometricView { get; set; } = new Rectangle(206, 25, 88, 60);

        /// <summary>
        /// Starts at the same X 206 as PartIsometricView and at Y 88, three units below that view's
        /// bottom edge at 25+60=85.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Side View(X,Y,Width,Height)", "零件侧视图(X,Y,Width,Height)", "Part Side View(X,Y,Width,Height)", "部品の側面図(X,Y,Width,Height)")]
        public Rectangle PartSideView { get; set; } = new Rectangle(206, 88, 50, 45);

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Datum View(X,Y,Width,Height)", "电极基准视图(X,Y,Width,Height)", "Electrode Datum View(X,Y,Width,Height)", "電極リファレンスビュー(X,Y,Width,Height)")]
        public Rectangle ElectrodeDatumPartialView { get; set; } = new Rectangle(178, 25, 25, 25); 

        /// <summary>
        /// Its right edge at 145+60=205 is one unit left of the part isometric and side views at X
        /// 206.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Area(X,Y,Width,Height)", "电极区域(X,Y,Width,Height)", "lectrode Area(X,Y,Width,Height)", "電極領域(X,Y,Width,Height)")]
        public Rectangle ElectrodeViewArea { get; set; } = new Rectangle(145, 85, 60, 90); 

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Isometric View", "电极等角视图", "Electrode Isometric View", "電極の等角ビュー")]
        public Rectangle ElectrodeIsometricView { get; set; } = new Rectangle(135, 25, 40, 50);

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Top And Font View Interval", "电极俯视图与前视图间隔", "Electrode Top And Font View Interval", "電極上面図と正面図の間隔")]
        public int ElectrodeTopAndFontViewInterval { get; set; } = 15;

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Coordinater Dimension Size", "坐标尺寸大小", "Coordinater Dimension Size", "座標サイズ")]
        public SizeF  CoordinaterDimensionSize { get; set; } =new SizeF ( 15, 7);
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Reference Angle Tags Width", "基准标签", "Reference Angle Tags Width", "基準ラベル間隔")]
        public double ReferenceAngleTagsWidth { get; set; } =8;
        #endregion

        #region 电极总装图
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly drawing template name", "EDM列表图模板名称", "Assembly drawing template name", "組立図テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string AssemblyEDMTemplateName { get; set; } = @"\application\A4_EDM_List.prt";

        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Top View Area (X,Y,Width,Height)", "主视图区域(X,Y,Width,Height)", "Top View Area (X,Y,Width,Height)", "上面から見た領域(X,Y,Width,Height)")]
        public Rectangle AssPartTopViewArea { get; set; } = new Rectangle(40, 35, 120, 130);

        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly Top And Font View Interval", "总装俯视图与前视图间隔", "Assembly Top And Font View Interval", "組立俯視図と正立面図の間隔")]
        public int AssTopAndFontViewInterval { get; set; } = 25;

        /// <summary>
        /// Has the same default as PartIsometricView but is a separate property, so list drawings
        /// and electrode drawings can place their isometric views independently.
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Isometric View(X,Y,Width,Height)", "等角视图(X,Y,Width,Height)", "Isometric View(X,Y,Width,Height)", "等角ビュー(X,Y,Width,Height)")]
        public Rectangle AssPartIsometricView { get; set; } = new Rectangle(206, 25, 88, 60);

        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly Table Area(X,Y,Width,Height)", "总装表格区域(X,Y,Width,Height)", "Assembly Table Area(X,Y,Width,Height)", "組立表領域(X,Y,Width,Height)")]
        public Rectangle AssemblyTableArea { get; set; } = new Rectangle(195, 29, 100, 180);

        /// <summary>
        /// With the defaults, 36 rows of height 5 give 5*36=180, which equals the Height of
        /// AssemblyTableArea.
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly Table Row Height", "总装表格行高度", "Assembly Table Row Height", "総組立テーブルの行の高さ")]
        public int AssTableRowHeight { get; set; } = 5;

        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Maximum number of rows in the assembly table", "总装表格最大行数", "Maximum number of rows in the assembly table", "総組立表の最大行数")]
        public int MaxNumberRowsInTheTable { get; set; } = 36;

        /// <summary>
        /// The default string is four name=value pairs separated by '|'; three of them map to GR
        /// and one maps to CU.
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly display material expression", "总装显示材质表达式", "Assembly display material expression", "総組立表示材質式")]
        public string AssemblyDrawingMaterialReg { get; set; } = "铜=CU|石墨=GR|KD8380=GR|E-940=GR";

        /// <summary>
        /// Starts empty in the constructor; CallbackAttribute ties it to
        /// LoadListOfAssemblyDrawings, which returns ConfigData.InitListOfAssemblyDrawings().
        /// </summary>
        [Multilingual("EDM List Drawings", "EDM总装图列表", "List of Assembly Drawings", "EDM組立図一覧")]
        [CallbackAttribute(typeof(LoadListOfAssemblyDrawings))]
        public List<ElectrodeAssemblyColumnLabel> ListOfAssemblyDrawings { get; set; } 

        [Multilingual("EDM list drawings label", "EDM总装图标签", "EDM list drawings label", "EDMリスト図ラベル")]
        [CallbackAttribute(typeof(LoadElectrodeAssemblyLabel))]
        public List< ElectrodeAssemblyLabel> AssemblyDrawingLabels { get; set; }

        /// <summary>
        /// Cache for AssElectrodeAssemblyDataNames; null means not loaded yet.
        /// </summary>
        private List<PropertyNameData> _assElectrodeAssemblyDataNames;
        [Multilingual("EDM Assembly attribute Name", "EDM总装图属性名称", "EDM Assembly data Name", "EDM組立図属性名")]
        [XmlIgnore]
        public List<PropertyNameData> AssElectrodeAssemblyDataNames
        {
            // Uses the same load-once pattern as ElectrodePropertyNames, with
            // ConfigData.LoadAssElectrodeAssemblyDataNames as the source. A null result is loaded
            // again on the next read, and XmlIgnore keeps the list out of saved XML.
            get
            {
                if (this._assElectrodeAssemblyDataNames == null)
                {
                    this._assElectrodeAssemblyDataNames = ConfigData.LoadAssElectrodeAssemblyDataNames();
                }
                return _assElectrodeAssemblyDataNames;
            }
        }

        /// <summary>
        /// Cache for AssElectrodeAssemblyListNames; null means not loaded yet.
        /// </summary>
        private List<PropertyNameData> _assElectrodeAssemblyListNames;
        [Multilingual("EDM list data Name", "EDM总装列表名称", "EDM list data Name", "EDM組立リスト名")]
        [XmlIgnore]
        public List<PropertyNameData> AssElectrodeAssemblyListNames
        {
            // Loads once from ConfigData.LoadAssElectrodeAssemblyListNames and then returns the
            // cached list. It is not saved to XML.
            get
            {
                if (this._assElectrodeAssemblyListNames == null)
                {
                    this._assElectrodeAssemblyListNames = ConfigData.LoadAssElectrodeAssemblyListNames();
                }
                return _assElectrodeAssemblyListNames;
            }
        }
        #endregion

        #region 制图样式
        /// <summary>
        /// Supplies the entries that DefaultLineArrowStyleTemplateName chooses from and that
        /// DefaultLineArrowStyleClass searches. While the list is empty, that lookup returns null.
        /// </summary>
        [Multilingual("Symbol Annotation Settings", "符号标注设置", "Symbol Annotation Settings", "記号注釈設定")]
        [CallbackAttribute(typeof(LoadEDMListLineArrowStyleTemplatesData))]
        public List<LineArrowStyleClass> EDMListLineArrowStyleTemplates { get; set; }

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Drawing style type", "制图样式选项", "Drawing style type", "マッピングスタイルオプション")]
        public DrawingStyleEnum DrawingStyleType { get; set; } = DrawingStyleEnum.Custom;

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Show line widths", "显示线宽", "Show line widths", "線幅を表示")]
        public bool IsShowWidths { get; set; }

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Display borders", "显示视图边框", "Display borders", "ビューの枠線を表示")]
        public bool IsDisplayBorders { get; set; }

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Center lines", "视图中心线", "Center lines", "ビューの中心線")]
        public bool IsCenterlines { get; set; }

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Monochrome display", "单色显示", "Monochrome display", "モノクロ表示")]
        public bool IsMonochromeDisplay { get; set; } = true;

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("View shows dotted line", "视图显示虚线", "View shows dotted line", "ビューに点線を表示")]
        public DashedShowTypeEnum DashedShowType { get; set; } = DashedShowTypeEnum.Dashed;

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Dashed self hidden", "视图自隐藏", "Dashed self hidden", "破線の自己隠し")]
        public bool IsDashedSelfHidden { get; set; } = false;

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Drawing background color", "图纸背景颜色", "Drawing background color", "図面の背景色")]
        [IntegerDoubleRange(1, 216, 0, true, 1)]
        [MtNXColorIDAttribute]
        public int DwgBackColorId { get; set; } = 216;

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Dimension decimal places", "尺寸小数位数", "Dimension decimal places", "ディメンション小数点以下の桁数")]
        [IntegerDoubleRange(0, 10, 0, true, 1)]
        public int DimensionDecimalPlaces { get; set; } = 2;

        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Display trailing zeros", "显示后置零", "Display trailing zeros", "トレーリングゼロを表示する")]
        public bool IsDisplayTrailingZeros { get; set; }= true;


        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Dimension styles", "标注样式", "Dimension styles", "ラベルスタイル")]
        [CallbackAttribute(typeof(LoadDimensionStylesData))]
        public List<DimensionTextStyleBase> DimensionStyles { get; set; }

        /// <summary>
        /// Stores the Name of one entry in EDMListLineArrowStyleTemplates, since SingleFromList
        /// points at that list and its Name member. If no entry matches the stored name,
        /// DefaultLineArrowStyleClass falls back to the first entry.
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Default Symbol Annotation Settings", "默认符号标注设置", "Default Symbol Annotation Settings", "デフォルトの記号注釈設定")]
        [SingleFromList("Name", "Name", typeof(LineArrowStyleClass), "EDMListLineArrowStyleTemplates")]
        public string DefaultLineArrowStyleTemplateName { get; set; }

        /// <summary>
        /// Needs EDMListLineArrowStyleTemplates to be non-null, because both lookups call LINQ on
        /// it directly.
        /// </summary>
        public LineArrowStyleClass DefaultLineArrowStyleClass {

            get {
                // Compares names with ordinal, case-sensitive string equality and takes the first
                // match if several entries share a name. Example: with templates A and B, the name
                // "B" returns B, while "b", "C" or null returns A.
                var tran = this.EDMListLineArrowStyleTemplates.Where(f => f.Name == this.DefaultLineArrowStyleTemplateName).FirstOrDefault();
                if (tran != null) return tran;

                // This fallback returns the first template, or null when the list is empty.
                return this.EDMListLineArrowStyleTemplates.FirstOrDefault();
            }
        }

        #endregion

        #region 打印
        /// <summary>
        /// Has no initializer, so it stays null until a printer is picked; SingleFromCallList names
        /// SystemConfig.LoadSystemPrinter as the source of the choices.
        /// </summary>
        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Default Printer", "默认打印机", "Default Printer", "デフォルトプリンター")]
        [SingleFromCallList(typeof(SystemConfig.LoadSystemPrinter))]
        public string DefaultPrinter { get; set; }


        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Paper", "纸张", "Paper", "紙")]
        public string Paper { get; set; }="A4";

        /// <summary>
        /// Has no initializer, so it holds the enum's value 0 until it is set.
        /// </summary>
        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Orientation", "方向", "Orientation", "オリエンテーション")]
        public PaperOrientationEnum Orientation { get; set; }
        #endregion

        /// <summary>
        /// Creates every list that has a setter as an empty list, so a new instance never hands
        /// null to DefaultLineArrowStyleClass or to code that adds items. The load-once lists are
        /// not created here; their getters load them.
        /// </summary>
        public ElectrodeDrawingConfig()
        {
            this.ViewLabels = new List<ViewLable>();
            this.AssemblyDrawingLabels = new List<ElectrodeAssemblyLabel>();
            this.ListOfAssemblyDrawings = new List<ElectrodeAssemblyColumnLabel>();
            this.DimensionStyles = new List<DimensionTextStyleBase>();
            this.EDMListLineArrowStyleTemplates = new List<LineArrowStyleClass>();
        }

        /// <summary>
        /// Cache for Fonts; null means the font data has not been loaded yet.
        /// </summary>
        private List<FontData> fonts;
        [Multilingual("Fonts", "字体库", "Fonts", "フォントライブラリ")]
        [XmlIgnore]
        public List<FontData> Fonts
        {
            get{
                // Loads the NX font data from ConfigData on first access and reuses it after that.
                // It is not saved to XML.
                if (this.fonts == null){
                    this.fonts = ConfigData.LoadNxFontData();
                }
                return fonts;
            }
        }

        /// <summary>
        /// The copy is made entirely by PubClass.Clone; this class adds no copying logic of its
        /// own.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// Each loader class below exposes a static LoadDataStaticMethod that forwards to one
    /// ConfigData call. The class is referenced by type from a CallbackAttribute on the matching
    /// list property of ElectrodeDrawingConfig.
    /// </summary>
    public class LoadViewLabelsData
    {
        public static List<ViewLable > LoadDataStaticMethod()
        {
            return ConfigData.LoadViewLabelsData();
        }
    }

    /// <summary>
    /// Supplies DimensionStyles through ConfigData.InitDimensionTextStyleConfigs.
    /// </summary>
    public class LoadDimensionStylesData
    {
        public static List<DimensionTextStyleBase> LoadDataStaticMethod()
        {
            return ConfigData.InitDimensionTextStyleConfigs();
        }
    }

    /// <summary>
    /// Supplies AssemblyDrawingLabels through ConfigData.InitElectrodeAssemblyLabel.
    /// </summary>
    public class LoadElectrodeAssemblyLabel
    {
        public static List<ElectrodeAssemblyLabel> LoadDataStaticMethod()
        {
            return ConfigData.InitElectrodeAssemblyLabel();
        }
    }

    public class LoadListOfAssemblyDrawings
    {
        public static List<ElectrodeAssemblyColumnLabel> LoadDataStaticMethod()
        {
            return ConfigData.InitListOfAssemblyDrawings();
        }
    }

    /// <summary>
    /// Supplies EDMListLineArrowStyleTemplates, the list that DefaultLineArrowStyleClass searches.
    /// </summary>
    public class LoadEDMListLineArrowStyleTemplatesData
    {
        public static List<LineArrowStyleClass> LoadDataStaticMethod()
        {
            return ConfigData.InitEDMListLineArrowStyleTemplates();
        }
    }
}
