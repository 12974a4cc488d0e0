/*
 * Holds the settings for a measurement report: a template path, drawing and temporary layers, page
 * and main-view geometry, folder paths, view and print switches, view labels, and a list of
 * line-arrow style templates with a chosen default. Each property carries a Multilingual attribute
 * with four strings and, for most, a ConfigType group, and some also carry a range or name a type
 * that supplies choices. The two small classes at the end expose static methods that pass straight
 * through to ConfigData, and the Callback attributes on ViewLabels and LineArrowStyleTemplates
 * name them by type. DefaultLineArrowStyleClass joins the chosen template name to the template
 * list, and MeasurementResultPropertys loads its list on first read and keeps it.
 */
using DormeTia;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Measurement Report Template", "测量报告模板", "Measurement Report Template", "測定報告書テンプレート")]
    public class MeasurementResultTepmlate : iClone
    {



        /// <summary>
        /// The default path starts with a backslash; ShowOnColumn(false) is set here and on ID and
        /// Name.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Template Name", "模板名称", "Template Name", "テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string TemplateName { get; set; } = "\\application\\A4_Measurement_Result.prt";
        /// <summary>
        /// The defaults 230 here and 231 for TempLayer both lie inside the 1 to 256 range given by
        /// IntegerDoubleRange.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Drawing layer", "图纸图层", "Drawing layer", "図面レイヤー")]
        [IntegerDoubleRange(1, 256)]
        public int DrawingLayer { get; set; } = 230;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Temp layer", "临时图层", "Temp layer", "一時レイヤー")]
        [IntegerDoubleRange(1, 256)]
        public int TempLayer { get; set; } = 231;

        /// <summary>
        /// No initializer, so a new template has ID 0 until one is assigned.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// Backing field for Name; null stands for "use the default name".
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            // A null field is replaced on read by "Measurement Result" and stored, so setting Name
            // to null and reading it again gives that default; an empty string is kept as it is.
            get
            {
                if (_name == null)
                    _name = "Measurement Result";
                return _name;
            }
            set { _name = value; }
        }
        /// <summary>
        /// Default is 297 wide by 210 high, the frame that MainViewArea below fits inside.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("page size", "页面大小", "page size", "ページサイズ")]
        public SizeF PageSize { get; set; } = new SizeF(297, 210);

        /// <summary>
        /// The default of 55 lies within the 1 to 9999 range set on this property.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("The maximum number of leader annotations per page", "每页的引线标注最大数量", "The maximum number of leader annotations per page", "1ページあたりのリード注釈の最大数")]
        [IntegerDoubleRange(1, 9999)]
        public int MaxNumberOfLeaderAnnotations { get; set; } = 55;
        /// <summary>
        /// This and SaveFilePath have no initializer and start as null, while ReadOnlyFilePath
        /// starts as an empty string, so code reading them must allow for null.
        /// </summary>
        [ConfigType("Path", "路径", "Path", "パス")]
        [Multilingual("Read the path of the measured barcode", "读取已测量条码的路径", "Read the path of the measured barcode", "測定済みのバーコードのパスを読み取る")]
        [FolderPath]
        public string ReadThePathOfTheMeasuredBarcode { get; set; }
        [ConfigType("Path", "路径", "Path", "パス")]
        [Multilingual("Read-only file path (server system configuration)", "文件只读路径(服务端系统配置)", "Read-only file path (server system configuration)", "ファイル読み取り専用パス（サーバーシステム設定）")]
        [FolderPath]
        public string ReadOnlyFilePath { get; set; } = string.Empty;
        [ConfigType("Path", "路径", "Path", "パス")]
        [Multilingual("Save the file path", "保存文件路径", "Save the file path", "ファイルパスを保存する")]
        [FolderPath]
        public string SaveFilePath { get; set; }
        /// <summary>
        /// This and PartQCFolder default to relative paths with backslash separators and carry no
        /// FolderPath attribute, unlike the three paths above.
        /// </summary>
        [ConfigType("Path", "路径", "Path", "パス")]
        [Multilingual("Electrode folder (server system configuration)", "电极文件夹(服务端系统配置)", "Electrode folder (server system configuration)", "電極フォルダー（サーバーシステム設定）")]
        public string ElectrodeFolder { get; set; } = "CAM\\ELE";
        [ConfigType("Path", "路径", "Path", "パス")]
        [Multilingual("Part folder (server system configuration)", "零件文件夹(服务端系统配置)", "Part folder (server system configuration)", "部品フォルダー（サーバーシステム設定）")]
        public string PartQCFolder { get; set; } = "CAD\\QC";
        /// <summary>
        /// No initializer, so it starts at the enum's zero value.
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Shading Rendering Style", "视图渲染样式", "Shading Rendering Style", "シェーディングレンダリングスタイル")]
        public NxShadingRenderingStyleOption NxShadingRenderingStyle { get; set; }

        /// <summary>
        /// Of the six switches in this group only IsDisplayPointOfTheDatumPlane,
        /// IsDisplayPointOfTheDatumSide and IsAutoPrintResult start true; this one, the direction
        /// switch and PDF export start false.
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Hide the measurement points marked as OK", "隐藏标记为OK合格的测量点", "Hide the measurement points marked as OK", "OK合格とマークされた測定点を隠す")]
        public bool IsHideTheMeasurementPointAsOK { get; set; }
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Display the points of the datum plane", "显示基准平面的点", "Display the points of the datum plane", "基準平面の点を表示する")]
        public bool IsDisplayPointOfTheDatumPlane { get; set; } = true;
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Display the points of the datum side", "显示基准侧边的点", "Display the points of the datum side", "基準の側面の点を表示する")]
        public bool IsDisplayPointOfTheDatumSide { get; set; } = true;
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Display the direction of the measurement point (X, Y, Z)", "显示测量点方向(X,Y,Z)", "Display the direction of the measurement point (X, Y, Z)", "測定点の方向（X、Y、Z）を表示する")]
        public bool IsDisplayDirectionOfTheMeasurementPoint { get; set; }
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Automatically export PDF measurement reports", "自动导出PDF测量报告", "Automatically export PDF measurement reports", "PDF測定レポートを自動的にエクスポートする")]
        public bool IsAutoExportPdfResult { get; set; }
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Automatically print reports", "自动打印报告", "Automatically print reports", "自動的にレポートを印刷する")]
        public bool IsAutoPrintResult { get; set; } = true;


        /// <summary>
        /// Read as X, Y, Width, Height: the default spans X 88 to 208 and Y 45 to 155, inside the
        /// 297 by 210 page size.
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Main view area (X,Y,Width,Height)", "主视图区域(X,Y,Width,Height)", "Main view area (X,Y,Width,Height)", "主视图領域(X,Y,Width,Height)")]
        public Rectangle MainViewArea { get; set; } = new Rectangle(88, 45, 120, 110);

        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Paper", "纸张", "Paper", "紙")]
        public string Paper { get; set; } = "A4";
        /// <summary>
        /// Starts as null; SingleFromCallList names SystemConfig.LoadSystemPrinter as the source of
        /// its choices.
        /// </summary>
        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Default Printer", "默认打印机", "Default Printer", "デフォルトプリンター")]
        [SingleFromCallList(typeof(SystemConfig.LoadSystemPrinter))]
        public string DefaultPrinter { get; set; }
        /// <summary>
        /// Created empty by the constructor; unlike most properties, this list and
        /// LineArrowStyleTemplates carry no ConfigType attribute.
        /// </summary>
        [Multilingual("View Lable", "视图标签", "View Lable", "ビューラベル")]
        [Callback(typeof(LoadMeasurementResultViewLabelsData))]
        public List<Measurement.MeasurementResultLabel> ViewLabels { get; set; }
        [Multilingual("Symbol Annotation Settings", "符号标注设置", "Symbol Annotation Settings", "記号注釈設定")]
        [Callback(typeof(LoadLineArrowStyleTemplatesData))]
        public List<LineArrowStyleClass> LineArrowStyleTemplates { get; set; }
        /// <summary>
        /// SingleFromList names the LineArrowStyleTemplates list and its Name member, the same list
        /// and member the getter below compares against.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Default Symbol Annotation Settings", "默认符号标注设置", "Default Symbol Annotation Settings", "デフォルトの記号注釈設定")]
        [SingleFromList("Name", "Name", typeof(LineArrowStyleClass), "LineArrowStyleTemplates")]
        public string DefaultLineArrowStyleTemplateName { get; set; }
        /// <summary>
        /// Returns the first template whose Name equals DefaultLineArrowStyleTemplateName
        /// (case-sensitive string ==), else the first template, else null for an empty list; with
        /// templates "A" and "B", a default of "B" gives B, "C" gives A, and duplicates resolve to
        /// the earliest match.
        /// </summary>
        public LineArrowStyleClass DefaultLineArrowStyleClass
        {
            get
            {
                LineArrowStyleClass template = LineArrowStyleTemplates.Where((LineArrowStyleClass f) => f.Name == DefaultLineArrowStyleTemplateName).FirstOrDefault();
                if (template != null) return template;
                return LineArrowStyleTemplates.FirstOrDefault();
            }
        }
        /// <summary>
        /// Both lists start empty rather than null, so DefaultLineArrowStyleClass on a fresh object
        /// returns null instead of failing.
        /// </summary>
        public MeasurementResultTepmlate()
        {
            this.ViewLabels = new List<Measurement.MeasurementResultLabel>();

            LineArrowStyleTemplates = new List<LineArrowStyleClass>();
        }
        /// <summary>
        /// Read-only and marked XmlIgnore, so XML serialization skips it; the first read calls
        /// ConfigData.LoadMeasurementResultPropertys and caches the list, and if that call returns
        /// null the next read calls it again.
        /// </summary>
        [Multilingual("Measurement Result Property Name", "测量结果属性名称库", "Measurement Result  Property Name", "計測結果プロパティ名")]
        [System.Xml.Serialization.XmlIgnore]
        public List<PropertyNameData> MeasurementResultPropertys
        {
            get
            {
                if (measurementResultPropertys == null)
                {
                    measurementResultPropertys = ConfigData.LoadMeasurementResultPropertys();
                }
                return measurementResultPropertys;
            }
        }
        /// <summary>
        /// Cache for MeasurementResultPropertys; stays null until the first read.
        /// </summary>
        private List<PropertyNameData> measurementResultPropertys;
        /// <summary>
        /// Hands the copy to the generic Clone call with this class as the type argument.
        /// </summary>
        public object Clone()
        {
            return this.Clone<MeasurementResultTepmlate>();
        }
    }
    /// <summary>
    /// Named by the Callback attribute on ViewLabels; its static method returns ConfigData's list
    /// directly, with no filtering or caching.
    /// </summary>
    public class LoadMeasurementResultViewLabelsData
    {
        public static List<Measurement.MeasurementResultLabel> LoadDataStaticMethod()
        {
            return ConfigData.LoadMeasurementResultViewLabelsData();
        }
    }
    /// <summary>
    /// Named by the Callback attribute on LineArrowStyleTemplates; its static method returns
    /// whatever ConfigData.InitLineArrowStyleTemplates builds.
    /// </summary>
    public class LoadLineArrowStyleTemplatesData
    {
        public static List<LineArrowStyleClass> LoadDataStaticMethod()
        {
            return ConfigData.InitLineArrowStyleTemplates();
        }
    }
}
