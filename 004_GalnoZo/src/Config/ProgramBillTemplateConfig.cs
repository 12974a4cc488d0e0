/*
 * Holds the settings for one program bill template as a serializable object. It combines scalar
 * options, drawing-area rectangles, regex patterns, and lists of labels, columns, machining types
 * and group-name mappings. Every public member carries a Multilingual attribute, and most also
 * carry ConfigType categories. Two pairs of boolean options keep each other from both being true:
 * the drawing Z-zero pair, and the tool-length-use-depth versus minimum-tool-length pair. The
 * constructor and property initializers give every list a non-null starting value. Name and
 * ProgramBillPropertys fill themselves in lazily on first read.
 */
using GalnoZo.Config.ProgramBill;
using DormeTia;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    /// <summary>
    /// Marked Serializable and implementing iClone, so a template can be copied through Clone
    /// without callers knowing its members.
    /// </summary>
    [Serializable]
    [Multilingual("Program Bill Template", "程序单模板", "Program Bill Template", "プログラムシートテンプレート")]
    public class ProgramBillTemplateConfig : iClone
    {
        /// <summary>
        /// Plain int with no initializer, so a new template starts with ID 0 until something
        /// assigns it.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// Backing field for Name; it stays null until set or first read, at which point the getter
        /// fills in the default.
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name is replaced by "ElectrodeBill" and stored, so assigning null later
                // reverts to that default on the next read; an empty string is kept as it is.
                _name ??= "ElectrodeBill";
                return _name;
            }

            set => _name = value;
        }

        /// <summary>
        /// Backing fields for the two Z-zero options, both false by default, so a new template
        /// selects neither; the property setters keep them from being true together.
        /// </summary>
        private bool _drawingZZeroAtWorkpieceTop;
        private bool _drawingZZeroAtAbsoluteOrigin;

        /// <summary>
        /// Returns whatever PubClass.Clone produces for this instance; the copy's depth is decided
        /// there.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Drawing Z zero at workpiece top", "程序单出图Z零点设为工件顶面", "Drawing Z zero at workpiece top", "プログラムシート図面のZ原点をワーク上面に設定")]
        public bool DrawingZZeroAtWorkpieceTop
        {
            get => _drawingZZeroAtWorkpieceTop;
            // Turning this on clears DrawingZZeroAtAbsoluteOrigin, while turning it off leaves the
            // other flag alone, so both may end up false but never both true. If both are assigned
            // true in turn, the one assigned last wins.
            set
            {
                _drawingZZeroAtWorkpieceTop = value;
                if (value) _drawingZZeroAtAbsoluteOrigin = false;
            }
        }

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Drawing Z zero at absolute origin", "程序单出图Z零点设为绝对坐标原点", "Drawing Z zero at absolute origin", "プログラムシート図面のZ原点を絶対座標原点に設定")]
        public bool DrawingZZeroAtAbsoluteOrigin
        {
            get => _drawingZZeroAtAbsoluteOrigin;
            // Mirror of the workpiece-top setter: true clears _drawingZZeroAtWorkpieceTop, false
            // changes nothing else.
            set
            {
                _drawingZZeroAtAbsoluteOrigin = value;
                if (value) _drawingZZeroAtWorkpieceTop = false;
            }
        }

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("The depth of use of the tool length", "刀长使用深度", "The depth of use of the tool length", "工具の長さと使用深さ")]
        public bool ElectrodeToolLengthUseDepth
        {
            get
            {
                return _electrodeToolLengthUseDepth;
            }
            // Setting this true while MinTool is on switches MinTool off, so the two length modes
            // never hold true together; setting it false leaves MinTool untouched.
            set
            {
                _electrodeToolLengthUseDepth = value;
                if (_electrodeToolLengthUseDepth && _minTool)
                {
                    _minTool = false;
                }
            }
        }

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Minimum tool length", "使用最短刀长", "Minimum tool length", "最短刃長を使用")]
        public bool MinTool
        {
            get
            {
                return _minTool;
            }
            // Same exclusion from the other side: a true MinTool clears
            // _electrodeToolLengthUseDepth. For example, with the defaults (depth true, min
            // false), setting MinTool = true leaves depth false and min true.
            set
            {
                _minTool = value;
                if (_minTool && _electrodeToolLengthUseDepth)
                {
                    _electrodeToolLengthUseDepth = false;
                }
            }
        }

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("NC Program Export to other path", "NC程序导出到其它路径", "NC Program Export to other path", "NCプログラムを他のパスにエクスポートする")]
        [FolderPath]
        public string NCProgramExportOtherPath { get; set; }

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Verify whether the electrode has been sampled. Post-processing is not allowed if it hasn't been sampled! (server system configuration)", "电极后处理验证是否已打点,未打点不允许后处理!(服务端系统配置)", "電極の検証ポイントを取得したかどうか確認してください。ポイント未取得の場合は後処理を許可しません!（サーバーシステム設定)")]
        public bool ElectrodePostIsCheckData { get; set; }

        /// <summary>
        /// Both header-label lists start empty through the constructor; the Callback attribute
        /// names the type tied to each list.
        /// </summary>
        [Multilingual("First Table Head Labels", "首页表头标签", "First Table Head Labels", "ホームヘッダータグ")]
        [Callback(typeof(CallFirstTableHeadLabelsData))]
        public List<ViewLable> FirstPageTableHeadLabels { get; set; }

        [Multilingual("Next Table Head Labels", "次页表头标签", "Next Table Head Labels", "次ページのヘッダータグ")]
        [Callback(typeof(CallNextTableHeadLabelsData))]
        public List<ViewLable> NextPageTableHeadLabels { get; set; }

        [Multilingual("Table Head Labels", "程序单表列", "Table Head Labels", "ヘッダーラベル")]
        [Callback(typeof(CallProgramBillTableColumns))]
        public List<ProgramBillTableColumnConfig> ProgramBillTableColumns { get; set; }

        [Multilingual("Program Machining Type", "程序加工类型", "Program Machining Type", "プログラム加工のタイプ")]
        [Callback(typeof(CallProgramMachiningTypes))]
        public List<GalnoZo.Config.ProgramBill.ProgramMachiningTypeConfig> ProgramMachiningTypes { get; set; }

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Projection angle", "投影视角", "Projection angle", "投影ビュー")]
        [ShowOnColumn(false)]
        public SheetProjectionAngle ProjectionAngle { get; set; } = SheetProjectionAngle.Third;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Program Type", "程序单类型", "Program Type", "プログラム単タイプ")]
        [ShowOnColumn(false)]
        public SheetProgramTemplateType ProgramType { get; set; } = SheetProgramTemplateType.Program;

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Unidirectional Program", "程序单方向", "Unidirectional Program", "プログラム片方向")]
        [ShowOnColumn(false)]
        public UnidirectionalProgram ProgramTypeUnidirectional { get; set; } = UnidirectionalProgram.Vertical;

        /// <summary>
        /// The default holds three letters separated by commas; splitting them apart is left to the
        /// code that reads this value.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("electrode program name suffix", "电极程序名后缀", "electrode program name suffix", "電極プログラム名サフィックス")]
        public string ElectrodeProgramNameSuffix { get; set; } = "R,S,F";


        /// <summary>
        /// Both page-template defaults are paths with no drive letter, under an application folder,
        /// to .prt files for the first and following pages.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("First Page Template Name", "首页模板名称", "First Page Template Name", "ホームテンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string FirstPageTemplateName { get; set; } = @"\application\ElectrodePortrait1st.prt";

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Next Page Template Name", "次模板名称", "Next Page Template Name", "テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string NextPageTemplateName { get; set; } = @"\application\ElectrodePortrait2nd.prt";

        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Drawing layer", "绘图层", "Drawing layer", "描画レイヤー")]
        public int DrawingLayer { get; set; } = 230;




        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Height Remark", "高度备注", "ハイライトコメント")]
        public string HeightRemark { get; set; } = string.Empty;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Common remarks for programs", "程序常用备注", "Common remarks for programs", "プログラムでよく使われる備考")]
        public List<string> ProgramRemarks { get; set; } = new List<string> { };

        /// <summary>
        /// The default selects StockAllowance as the way a program's machining type is decided;
        /// RadioFromEnum marks the property as a choice among the enum's values.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Machining type source", "程序加工类型判定方式", "Machining type source", "プログラム加工タイプの判定方法")]
        [RadioFromEnum]
        public ProgramMachiningTypeSource MachiningTypeSource { get; set; } = ProgramMachiningTypeSource.StockAllowance;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Tool cutcom number source", "刀补号来源", "Tool cutcom number source", "工具補正番号の取得元")]
        public ToolCutcomSourceEnum ToolCutcomSource { get; set; } = ToolCutcomSourceEnum.Tool;

        /// <summary>
        /// Both fixed additions default to 0, so by default neither changes a tool length.
        /// </summary>
        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Fixed tool length addition", "刀长加固定值", "Fixed tool length addition", "工具長の固定追加値")]
        public double FixedToolLengthAddition { get; set; } = 0;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Fixed minimum tool length addition", "最短刀长加固定值", "Fixed minimum tool length addition", "最短工具長の固定追加値")]
        public double FixedMinToolLengthAddition { get; set; } = 0;

        /// <summary>
        /// Both wrap counts default to 0, which the labels define as no wrapping.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("NC path wrap character count (0 = no wrap)", "NC路径换行字符数（0不换行）", "NC path wrap character count (0 = no wrap)", "NCパスの改行文字数（0は改行なし）")]
        public int NCPathWrapCharacterCount { get; set; } = 0;

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part path wrap character count (0 = no wrap)", "图档路径换行字符数（0不换行）", "Part path wrap character count (0 = no wrap)", "図面パスの改行文字数（0は改行なし）")]
        public int PartPathWrapCharacterCount { get; set; } = 0;

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Fix tool flute length at 0 on drawing and upload (manual entry)", "程序单刃长固定为0（图纸及上传，手动填写）", "Fix tool flute length at 0 on drawing and upload (manual entry)", "図面とアップロードの刃長を0に固定（手動入力）")]
        public bool LeaveToolFluteLengthBlankOnDrawing { get; set; } = false;

        /// <summary>
        /// Defaults to 0, meaning no offset of the drawing Z datum from the MCS.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Drawing Z datum below MCS", "图纸Z零点低于MCS的距离", "Drawing Z datum below MCS", "図面Z原点のMCSからの下降距離")]
        public double DrawingZDatumBelowMcs { get; set; } = 0;

        [ConfigType("Server", "服务端", "Server", "サーバー")]
        [Multilingual("Steel program bill ResId source", "钢件程序单上传编号来源", "Steel program bill ResId source", "鋼材プログラム票のアップロード番号")]
        public SteelProgramBillResIdSourceEnum SteelProgramBillResIdSource { get; set; } = SteelProgramBillResIdSourceEnum.FilteredPartNumber;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Gouge check", "过切检查", "Gouge check", "ガウジチェック")]
        public bool GougeCheck { get; set; } = true;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Minimize UG window during post processing", "后处理时最小化UG窗口(后台运行)", "Minimize UG window during post processing", "ポスト処理中にNXウィンドウを最小化して実行")]
        public bool MinimizeWindowOnPostProcess { get; set; } = false;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Silent drawing during post processing", "后处理静默出图", "Silent drawing during post processing", "ポスト処理中に図面を表示しない")]
        public bool SilentDrawingOnPostProcess { get; set; } = false;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Overwrite Program Bill", "覆盖程序单", "Overwrite Program Bill", "プログラムシートを上書きする")]
        public bool OverwriteProgramBill { get; set; } = true;

        /// <summary>
        /// The gouge check starts in Auto stock mode, with a default stock value of -0.1 in
        /// GougeCheckStockValue.
        /// </summary>
        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Gouge Check Stock Mode", "过切检查余量模式", "Gouge Check Stock Mode", "ガウジチェック余量モード")]
        public GougeCheckStockModeEnum GougeCheckStockMode { get; set; } = GougeCheckStockModeEnum.Auto;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Gouge Check Stock Value", "过切检查余量", "Gouge Check Stock Value", "ガウジチェック余量")]
        public double GougeCheckStockValue { get; set; } = -0.1;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Tool collision check", "刀具碰撞检查", "Tool collision check", "ツールの衝突チェック")]
        public bool ToolCollisionCheck { get; set; } = true;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Automatically adjust tool and flute length", "自动修改刀长刃长", "Automatically adjust tool and flute length", "工具長と刃長を自動調整")]
        public bool AutoAdjustToolLength { get; set; } = false;

        /// <summary>
        /// Minimum tool length gets a default allowance of 0.1, while flute length gets 0.0.
        /// </summary>
        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Minimum tool length allowance", "最短刀长增加值", "Minimum tool length allowance", "最短工具長追加値")]
        public double MinToolLengthAllowance { get; set; } = 0.1;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Minimum flute length allowance", "最短刃长增加值", "Minimum flute length allowance", "最短刃長追加値")]
        public double MinFluteLengthAllowance { get; set; } = 0.0;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Tool holder offset mode", "夹持器偏置设置", "Tool holder offset mode", "ホルダーオフセット設定")]
        public ToolHolderOffsetModeEnum ToolHolderOffsetMode { get; set; } = ToolHolderOffsetModeEnum.BasedOnMinimumToolLength;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Packet", "数据打包", "Packet", "パケット")]
        public bool Packet { get; set; } = true;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Delete file after completed", "打包后删除文件", "Delete file after completed", "完了後にファイルを削除する")]
        public bool DeleteFileAfterCompleted { get; set; } = true;
        /// <summary>
        /// Backing fields for the two exclusive tool-length options. They sit here but are
        /// initialized before any constructor body runs, so a new template starts with depth on and
        /// minimum length off, which already satisfies the exclusion.
        /// </summary>
        private bool _electrodeToolLengthUseDepth = true;
        private bool _minTool = false;

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Minimum tool length for electrode use (Replacement tool length)", "电极使用最短刀长（替换刀长）", "Minimum tool length for electrode use (Replacement tool length)", "電極使用最短刃長（置き換え刃長）")]
        public bool ElectrodeMinTool { get; set; } = false;

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Auto Gouge Check", "自动过切检查", "Auto Gouge Check", "自動オーバーカット検査")]
        public bool AutoGougeCheck { get; set; } = false;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Monochrome display", "单色显示", "Monochrome display", "モノクロ表示")]
        public bool IsMonochromeDisplay { get; set; } = true;

        /// <summary>
        /// The default of 1 is the low bound of the 1 to 216 range given to IntegerDoubleRange, and
        /// MtNXColorID tags the value as a color ID.
        /// </summary>
        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Drawing background color", "图纸背景颜色", "Drawing background color", "図面の背景色")]
        [IntegerDoubleRange(1, 216, 0, true, 1)]
        [MtNXColorID]
        public int DwgBackColorId { get; set; } = 1;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Spindle Speed Check", "转速检查", "主軸回転数チェック")]
        public bool IsSpindleSpeedCheck { get; set; } = true;

        /// <summary>
        /// Spindle speed and feed limits are stored as text, defaulting to empty, so no limit value
        /// is present until one is entered. Any number must be parsed from the string before it can
        /// be compared.
        /// </summary>
        [ConfigType("Options", "选项", "Options", "オプション"), Multilingual("Spindle Speed Max", "转速最大值", "最高回転数")]
        public string SpindleSpeedMax { get; set; } = string.Empty;

        [ConfigType("Options", "选项", "Options", "オプション"), Multilingual("Spindle Speed Min", "转速最小值", "最低回転数")]
        public string SpindleSpeedMin { get; set; } = string.Empty;

        [ConfigType("Options", "选项", "Options", "オプション")]
        [Multilingual("Spindle Feed Check", "进给检查", "送りチェック")]
        public bool IsSpindleFeedCheck { get; set; } = true;

        [ConfigType("Options", "选项", "Options", "オプション"), Multilingual("Spindle Feed Max", "进给最大值", "最大主軸送り")]
        public string SpindleFeedMax { get; set; } = string.Empty;

        [ConfigType("Options", "选项", "Options", "オプション"), Multilingual("Spindle Feed Min", "进给最小值", "最小主軸送り")]
        public string SpindleFeedMin { get; set; } = string.Empty;

        /// <summary>
        /// The default first-page table area is at X 2, Y 13 with width 206 and height 140, so by
        /// Rectangle's rules Right is 208 and Bottom is 153.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー"), Multilingual("First Page Table Area(X,Y,Width,Height)", "首页表区域(X,Y,Width,Height)", "First Page Table Area(X,Y,Width,Height)", "ホームテーブルエリア(X,Y,Width,Height)")]
        public Rectangle FirstPageTableArea { get; set; } = new Rectangle(2, 13, 206, 140);

        /// <summary>
        /// The next-page area keeps the same X and width, so Right is again 208. It starts higher
        /// and is taller (Y 8, height 265), which gives a Bottom of 273.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー"), Multilingual("Next Page Table Area(X,Y,Width,Height)", "次页表区域(X,Y,Width,Height)", "Next Page Table Area(X,Y,Width,Height)", "サブページ領域(X,Y,Width,Height)")]
        public Rectangle NextPageTableArea { get; set; } = new Rectangle(2, 8, 206, 265);

        /// <summary>
        /// Row height is a double, unlike the int-based Rectangle areas above, so fractional
        /// heights are allowed.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Program Table Row Height", "程序表行高度", "Program Table Row Height", "プログラムテーブルの行の高さ")]
        public double ProgramTableRowHeight { get; set; } = 5.0;

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Area View (X,Y,Width,Height)", "区域视图(X,Y,Width,Height)", "Area View (X,Y,Width,Height)", "エリアビュー(X,Y,Width,Height)")]
        public Rectangle ViewArea { get; set; } = new Rectangle(25, 170, 100, 80);

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Isometric View(X,Y,Width,Height)", "等角视图(X,Y,Width,Height)", "Isometric View(X,Y,Width,Height)", "等角ビュー(X,Y,Width,Height)")]
        public Rectangle IsometricView { get; set; } = new Rectangle(140, 160, 60, 50);

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Views Horizontal Arrangement", "视图横向排列", "Views Horizontal Arrangement", "ビュー横並び")]
        public bool ViewsHorizontalArrangement { get; set; } = false;

        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Top And Font View Interval", "俯视图与前视图间隔", "Top And Font View Interval", "上面図と正面図の間隔")]
        public int TopAndFontViewInterval { get; set; } = 15;

        /// <summary>
        /// The lazy (?&lt;pro&gt;.*?) captures the shortest prefix followed by an optional
        /// dash-plus-one-capital and then an underscore or the end. "AB123-C_01" gives pro =
        /// "AB123", and "AB123_02" also gives "AB123". "AB123-CD_1" gives "AB123-CD", because "-C"
        /// is followed by "D" instead of "_" or the end.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Regular Expression For Part Number", "程序单编号正则表达式", "Regular Expression For Part Number", "プログラムシート番号の正規表現")]
        [SingleFromStrings("RegularExpressionForPartNumberInformation", true)]
        public string StillExpressionForPartNumber { get; set; } = @"^(?<pro>.*?)(?:-[A-Z])?(?:_|$)";


        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Create Post Subfolders", "创建后处理子文件夹", "Create Post Subfolders", "後処理サブフォルダを作成する")]
        public bool CreatePostSubfolders { get; set; } = true;

        /// <summary>
        /// The default alternation matches any name containing A, B, C or D. For example,
        /// "ROUGH_A1" matches and "FINISH" does not.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Program Group Auto-Select Pattern", "程序组自动勾选表达式", "Program Group Auto-Select Pattern", "プログラムグループ自動選択パターン")]
        public string ReferenceToolpathExcludePattern { get; set; } = @".*A.*|.*B.*|.*C.*|.*D.*";

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Automatic Check Program Group for Steel Materials", "钢料自动勾选程序组", "Automatic Check Program Group for Steel Materials", "鋼材自動チェックプログラムグループ")]
        public bool AutoProgramGroup { get; set; } = false;

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Automatic save program list", "自动保存程序单", "Automatic save program list", "自動保存プログラムリスト")]
        public bool AutoSavePart { get; set; } = true;
        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Upload Image", "上传图片", "Upload Image", "画像をアップロード")]
        public bool UploadImage { get; set; } = true;
        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Local Post Processing", "本地后处理", "Local Post Processing", "ローカル後処理")]
        public bool LocalPostProcessing { get; set; } = false;

        /// <summary>
        /// The default local folder is used for post-processing output when LocalPostProcessing is
        /// switched on; that switch is off by default.
        /// </summary>
        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Local Post Processing Path", "本地后处理路径", "Local Post Processing Path", "ローカル後処理パス")]
        [FolderPath]
        public string LocalPostProcessingPath { get; set; } = @"C:\ProgramData\NcProgram";

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Upload Program Bill Pdf", "上传程序单PDF附件", "Upload Program Bill Pdf", "プログラム伝票のPDF添付ファイルをアップロードする")]
        [FolderPath]
        public bool UploadProgramBillPdf { get; set; } = true;

        [ConfigType("Server", "服务端", "サーバー")]
        [Multilingual("Get Document Number", "获取单据编号", "Get Document Number", "伝票番号を取得する")]
        public bool GetDocumentNumber { get; set; } = false;

        /// <summary>
        /// Creates every collection property that has no initializer, so a new template never
        /// exposes null lists.
        /// </summary>
        public ProgramBillTemplateConfig()
        {
            FirstPageTableHeadLabels = new List<ViewLable>();
            NextPageTableHeadLabels = new List<ViewLable>();
            ProgramBillTableColumns = new List<ProgramBillTableColumnConfig>();
            ProgramMachiningTypes = new List<GalnoZo.Config.ProgramBill.ProgramMachiningTypeConfig>();
            ProgramGroupNameMappings = new List<ProgramGroupNameMappingConfig>();
        }
        [Multilingual("Auto Match Remarks", "自动匹配备注", "Auto Match Remarks", "自動的に備考を一致させる")]
        [Callback(typeof(CallProgramGroupNameMappings))]
        public List<GalnoZo.Config.ProgramBill.ProgramGroupNameMappingConfig> ProgramGroupNameMappings { get; set; }

        /// <summary>
        /// Cache for ProgramBillPropertys; it stays null until the first read.
        /// </summary>
        private List<ProgramBillPropertyNameData> programBillPropertys;

        [Multilingual("Electrode Property Name", "属性名称库", "名前ライブラリ")]
        [XmlIgnore]
        public List<ProgramBillPropertyNameData> ProgramBillPropertys
        {
            // Loads the list from ConfigData on first access and reuses it afterward. If the
            // loader returns null, the next read tries again. There is no setter, and XmlIgnore
            // keeps the list out of XML serialization.
            get
            {
                if (programBillPropertys == null)
                    programBillPropertys = ConfigData.LoadProgramBillPropertys();
                return programBillPropertys;
            }
        }
    }




}
