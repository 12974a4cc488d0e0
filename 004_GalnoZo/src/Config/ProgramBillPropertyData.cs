/*
 * Defines the template for a program bill: page template files, table and view areas, check and
 * packaging options, and lists of header labels, table columns and machining types.
 * ProgramBillPropertyNameData is one entry of a property-name library, which
 * ProgramBillTemplateConfig loads lazily from ConfigData. Each ProgramBillTableColumnConfig refers
 * through its SingleFromListAttribute arguments to that library for its Name and DisplayText. The
 * template's four stored lists refer by CallbackAttribute to small Call classes, each of whose
 * static LoadDataStaticMethod forwards to a ConfigData initializer. The constructor creates those
 * four lists empty, and all three config classes copy themselves through PubClass.Clone.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace GalnoZo.Config
{
    /// <summary>
    /// 程序单的属性名称库
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Electrode Property Name", "电极属性名称", "Electrode Property Name", "フォントパケット")]
    public class ProgramBillPropertyNameData : iClone
    {
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name 
        {
            get 
            {
                // A null name becomes the default on first read and stays in the field; an empty
                // name is returned as it is.
                if (_name == null)
                    _name = "PropertyName";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Display Text", "显示的文本", "Display Text", "テキストを表示")]
        [ShowOnColumnAttribute(false)]
        public string DisplayText { get; set; }

        public string Text 
        {
            get 
            {
                // Pads Name with spaces to 30 characters, then adds a space and DisplayText. For
                // example, Name "Mat" gives "Mat", 27 spaces, one more space and then the display
                // text. A Name longer than 30 characters is not cut, and a null DisplayText prints
                // as nothing.
                return string.Format("{0} {1}", Name.PadRight(30, ' '), DisplayText);
            }
        }

        public Object Clone()
        {
            return PubClass.Clone(this);
        }
    }


    /// <summary>
    /// 程序单表列
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Program Bill Table Column", "程序单表列", "Program Bill Table Column", "ビューラベル")]
    public class ProgramBillTableColumnConfig : TextStyleBase, iClone
    {
        /// <summary>
        /// Besides what TextStyleBase supplies, a column adds an ID, the NX property name it shows,
        /// its display text, its width and an enabled flag.
        /// </summary>
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name: Corresponding NX property name", "NX属性名称", "Name", "名前:対応するNXプロパティ名")]
        [SingleFromListAttribute("Text", "Name", typeof(ProgramBillPropertyNameData), "ProgramBillPropertys")]
        [ShowOnColumnAttribute(false)]
        public string Name 
        {
            // If no name was ever set, the first read stores "View" and returns it.
            get
            {
                if (_name == null)
                    _name = "View";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("View Position", "显示文本", "View Position", "ビューの位置")]
        [SingleFromListAttribute("DisplayText", "DisplayText", typeof(ProgramBillPropertyNameData), "ProgramBillPropertys")]
        [ShowOnColumnAttribute(false)]
        public string DisplayText { get; set; }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Column Width", "列宽度", "Column Width", "列の幅")]
        [ShowOnColumnAttribute(false)]
        public int Width { get; set; }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Enabled", "启用", "Enabled", "有効にする")]
        [ShowOnColumnAttribute(false)]
        public bool Enabled { get; set; } = true;


        public Object Clone()
        {
            return PubClass.Clone(this);
        }
    }

    /// <summary>
    /// 程序单模板
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Program Bill Template", "程序单模板", "Program Bill Template", "プログラムシートテンプレート")]
    public class ProgramBillTemplateConfig : iClone
    {
        /// <summary>
        /// Backing field for ProgramBillPropertys; it is null until that property is first read,
        /// and has no setter path of its own.
        /// </summary>
        private List<ProgramBillPropertyNameData> programBillPropertys;

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Number", "编号", "Number", "番号")]
        [ShowOnColumnAttribute(false)]
        public int ID { get; set; }

        private string _name;
        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [ShowOnColumnAttribute(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                    _name = "ElectrodeBill";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Projection angle", "投影视角", "Projection angle", "投影ビュー")]
        [ShowOnColumnAttribute(false)]
        public SheetProjectionAngle ProjectionAngle { get; set; } = SheetProjectionAngle.Third;

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("electrode program name suffix", "电极程序名后缀", "electrode program name suffix", "電極プログラム名サフィックス")]
        public string ElectrodeProgramNameSuffix { get; set; } = "R,S,F";

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("First Page Template Name", "首页模板名称", "First Page Template Name", "ホームテンプレート名")]
        [ShowOnColumnAttribute(false)]
        [FilePathAttribute]
        public string FirstPageTemplateName { get; set; } = "\\application\\ElectrodePortrait1st.prt";

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Next Page Template Name", "次模板名称", "Next Page Template Name", "テンプレート名")]
        [ShowOnColumnAttribute(false)]
        [FilePathAttribute]
        public string NextPageTemplateName { get; set; } = "\\application\\ElectrodePortrait2nd.prt";

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Drawing layer", "绘图层", "Drawing layer", "描画レイヤー")]
        public int DrawingLayer { get; set; } = 230;

        [ConfigTypeAttribute("General", "常规", "General", "通常")]
        [MultilingualAttribute("Common remarks for programs", "程序常用备注", "Common remarks for programs", "プログラムでよく使われる備考")]
        public string ProgramRemarks { get; set; } = "Remark1;Remark2;";

        [ConfigTypeAttribute("Options", "选项", "Options", "オプション")]
        [MultilingualAttribute("Gouge check", "过切检查", "Gouge check", "ガウジチェック")]
        public bool GougeCheck { get; set; } = true;

        [ConfigTypeAttribute("Options", "选项", "Options", "オプション")]
        [MultilingualAttribute("Tool collision check", "刀具碰撞检查", "Tool collision check", "ツールの衝突チェック")]
        public bool ToolCollisionCheck { get; set; } = true;

        [ConfigTypeAttribute("Options", "选项", "Options", "オプション")]
        [MultilingualAttribute("Packet", "数据打包", "Packet", "パケット")]
        public bool Packet { get; set; } = true;

        [ConfigTypeAttribute("Options", "选项", "Options", "オプション")]
        [MultilingualAttribute("Delete file after completed", "打包后删除文件", "Delete file after completed", "完了後にファイルを削除する")]
        public bool DeleteFileAfterCompleted { get; set; } = true;

        [ConfigTypeAttribute("Options", "选项", "Options", "オプション")]
        [MultilingualAttribute("The depth of use of the electrode tool length", "电极刀长使用深度", "The depth of use of the electrode tool length", "電極工具の長さと使用深さ")]
        public bool ElectrodeToolLengthUseDepth { get; set; } = true;

        /// <summary>
        /// 首页表头标签
        /// </summary>
        [MultilingualAttribute("First Table Head Labels", "首页表头标签", "First Table Head Labels", "ホームヘッダータグ")]
        [CallbackAttribute(typeof(CallFirstTableHeadLabelsData))]
        public List<ViewLable> FirstPageTableHeadLabels { get; set; }

        /// <summary>
        /// 后续页表头标签
        /// </summary>
        [MultilingualAttribute("Next Table Head Labels", "次页表头标签", "Next Table Head Labels", "次ページのヘッダータグ")]
        [CallbackAttribute(typeof(CallNextTableHeadLabelsData))]
        public List<ViewLable> NextPageTableHeadLabels { get; set; }


        [ConfigTypeAttribute("View", "视图", "View", "ビュー")]
        [MultilingualAttribute("First Page Table Area(X,Y,Width,Height)", "首页表区域(X,Y,Width,Height)", "First Page Table Area(X,Y,Width,Height)", "ホームテーブルエリア(X,Y,Width,Height)")]
        public System.Drawing.Rectangle FirstPageTableArea { get; set; } = new System.Drawing.Rectangle(2, 13, 206, 140);


        [ConfigTypeAttribute("View", "视图", "View", "ビュー")]
        [MultilingualAttribute("Next Page Table Area(X,Y,Width,Height)", "次页表区域(X,Y,Width,Height)", "Next Page Table Area(X,Y,Width,Height)", "サブページ領域(X,Y,Width,Height)")]
        public System.Drawing.Rectangle NextPageTableArea { get; set; } = new System.Drawing.Rectangle(2, 8, 206, 265);

        /// <summary>
        /// 程序单表列
        /// </summary>
        [MultilingualAttribute("Table Head Labels", "程序单表列", "Table Head Labels", "ヘッダーラベル")]
        [CallbackAttribute(typeof(CallProgramBillTableColumns))]
        public List<ProgramBillTableColumnConfig> ProgramBillTableColumns { get; set; }

        /// <summary>
        /// 属性名称库
        /// </summary>
        [MultilingualAttribute("Electrode Property Name", "属性名称库", "Electrode Property Name", "プロパティ名ライブラリ")]
        [System.Xml.Serialization.XmlIgnore]
        public List<ProgramBillPropertyNameData> ProgramBillPropertys 
        {
            get 
            {
                // Loaded from ConfigData on the first read and kept for later reads. If the load
                // returns null, the next read tries again. With no setter and XmlIgnore set, the
                // library never goes into the template's XML.
                if (this.programBillPropertys == null)
                {
                    this.programBillPropertys = ConfigData.LoadProgramBillPropertys();
                }
                return this.programBillPropertys;
            }
        }


        [ConfigTypeAttribute("View", "视图", "View", "ビュー")]
        [MultilingualAttribute("Program Table Row Height", "程序表行高度", "Program Table Row Height", "プログラムテーブルの行の高さ")]
        public int ProgramTableRowHeight { get; set; } = 5;
        
        [ConfigTypeAttribute("View", "视图", "View", "ビュー")]
        [MultilingualAttribute("Area View (X,Y,Width,Height)", "区域视图(X,Y,Width,Height)", "Area View (X,Y,Width,Height)", "エリアビュー(X,Y,Width,Height)")]
        public System.Drawing.Rectangle ViewArea { get; set; } = new System.Drawing.Rectangle(25, 170, 100, 80);


        [ConfigTypeAttribute("View", "视图", "View", "ビュー")]
        [MultilingualAttribute("Isometric View(X,Y,Width,Height)", "等角视图(X,Y,Width,Height)", "Isometric View(X,Y,Width,Height)", "等角ビュー(X,Y,Width,Height)")]
        public System.Drawing.Rectangle IsometricView { get; set; } = new System.Drawing.Rectangle(140, 160, 60, 50);


        [ConfigTypeAttribute("View", "视图", "View", "ビュー")]
        [MultilingualAttribute("Top And Font View Interval", "俯视图与前视图间隔", "Top And Font View Interval", "上面図と正面図の間隔")]
        public int TopAndFontViewInterval { get; set; } = 15;


        /// <summary>
        /// 程序单的机床加工类型
        /// </summary>
        [MultilingualAttribute("Program Machining Type", "程序加工类型", "Program Machining Type", "プログラム加工のタイプ")]
        [CallbackAttribute(typeof(CallProgramMachiningTypes))]
        public List<Config.ProgramBill.ProgramMachiningTypeConfig> ProgramMachiningTypes { get; set; }

        public ProgramBillTemplateConfig()
        {
            // Creates the four stored lists empty, so they are not null right after construction.
            // ProgramBillPropertys is not among them; it loads on demand.
            this.FirstPageTableHeadLabels = new List<ViewLable>();
            this.NextPageTableHeadLabels = new List<ViewLable>();
            this.ProgramBillTableColumns = new List<ProgramBillTableColumnConfig>();
            this.ProgramMachiningTypes = new List<Config.ProgramBill.ProgramMachiningTypeConfig>();
        }

        public Object Clone()
        {
            return PubClass.Clone(this);
        }
    }


    /// <summary>
    /// Each of the four Call classes below holds one static LoadDataStaticMethod that returns a
    /// ConfigData initializer's list. The template's CallbackAttribute entries refer to these
    /// classes by type.
    /// </summary>
    public class CallNextTableHeadLabelsData
    {
        public static List<ViewLable> LoadDataStaticMethod()
        {
            // Returns the list for later pages, matching NextPageTableHeadLabels, which refers to
            // this class.
            return ConfigData.InitNextProgramBillTableHeadLabelsData();
        }
    }

    public class CallFirstTableHeadLabelsData
    {
        public static List<ViewLable> LoadDataStaticMethod()
        {
            // Returns the list for the first page, matching FirstPageTableHeadLabels.
            return ConfigData.InitFirstProgramBillTableHeadLabelsData();
        }
    }

    public class CallProgramBillTableColumns
    {
        public static List<ProgramBillTableColumnConfig> LoadDataStaticMethod()
        {
            // Its return type matches ProgramBillTableColumns, the property whose
            // CallbackAttribute names this class.
            return ConfigData.InitProgramBillTableColumnConfig();
        }
    }

    public class CallProgramMachiningTypes
    {
        public static List<Config.ProgramBill.ProgramMachiningTypeConfig> LoadDataStaticMethod()
        {
            // Its return type matches ProgramMachiningTypes, the property whose CallbackAttribute
            // names this class.
            return ConfigData.InitProgramMachiningTypeConfig();
        }
    }
}
