/*
 * Holds the settings for producing electrode drawings and EDM list drawings: on/off flags, sheet
 * and view layout rectangles, layer numbers, dimension and line styles, print options and several
 * lists of labels and templates. Apart from the Name getter and the DefaultLineArrowStyleClass
 * lookup, every member is a plain auto-property with a default value or an empty list created in
 * the constructor. The attributes carry group names, display texts in several languages and value
 * ranges as data; the class itself never reads them. DefaultLineArrowStyleClass depends on both
 * EDMListLineArrowStyleTemplates and DefaultLineArrowStyleTemplateName, which can be set
 * independently. Clone hands the whole copy to PubClass.Clone.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Drawing;
using GalnoZo.Config;
using GalnoZo.Config.ElectrodeDrawings;
using DormeTia;
using NXOpen.UF;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极图纸配置
    /// </summary>
    [Serializable]
    [Multilingual("Electrode drawing config", "电极绘图配置", "Electrode drawing config", "電極の図面構成")]
    public class ElectrodeDrawingConfig : iClone
    {

        /// <summary>
        /// 编号 number
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID
        { get; set; }

        /// <summary>
        /// 名称 Name
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            // The getter stands in "Drawing" whenever the backing field is null, so a new instance
            // never reports a null Name.
            get
            {
                // Only null triggers the default; an empty string is stored and returned
                // unchanged.
                if (_name == null)
                {
                    // The default is written into the field, so later reads return the stored
                    // string without checking again until null is assigned.
                    _name = "Drawing";
                }
                return _name;
            }
            set
            {
                // Null is accepted here; the next read puts "Drawing" back into the field.
                _name = value;
            }
        }
        /// <summary>
        /// Starts as null because it has no initializer; only the Name getter and setter use it.
        /// </summary>
        private string _name;

        /// <summary>
        /// Implements iClone; the result is typed as object, so callers must cast it back to
        /// ElectrodeDrawingConfig.
        /// </summary>
        public object Clone()
        {
            // The whole copy is left to PubClass.Clone with this instance; this class adds no
            // handling for individual members, so any member that needs special copying must be
            // handled in that helper.
            return PubClass.Clone(this);
        }



        #region 常规分页 生放电电极制作最小间隙 General

        /// <summary>
        /// 使用接触面分析
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Use contact surface analysis", "使用接触面分析", "Use contact surface analysis", "接触面分析を使用する")]
        public bool UseContactSurfaceAnalysis
        {
            // No initializer, so this flag starts as false on a new instance, as do the other
            // plain bool flags in this region.
            get; set;
        }

        /// <summary>
        /// 导出PDF
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Export PDF", "导出PDF", "PDFをエクスポートする")]
        public bool ExportPDF
        {
            // Starts as false, so PDF export is off until it is switched on.
            get; set;
        }

        /// <summary>
        /// 出图时导出工件 PRT
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Export workpiece PRT when drawing", "出图时导出工件 PRT", "製図時にワークPRTを出力")]
        public bool ExportWorkpiecePrt
        {
            // Starts as false; independent of ExportPDF, so either export can be enabled alone.
            get; set;
        }

        /// <summary>
        /// 制图完成后文件保存
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Save the file after the drawing is completed", "制图完成后文件保存", "図面作成完了後、ファイルを保存する")]
        public bool IsSaveFileAfterDrawingIsCompleted
        {
            // Starts as false, so saving after drawing must be turned on explicitly.
            get; set;
        }


        /// <summary>
        /// 测试绘图时显示图形
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Output Test Drawing", "输出测试图形", "Output Test Drawing", "出力テストグラフ")]
        public bool OutputTestDrawing
        {
            // Starts as false; grouped under view options by its attribute.
            get; set;
        }

        /// <summary>
        /// 零件等角视图隐藏电极
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Hide electrode in part isometric view", "零件等角视图隐藏电极", "Hide electrode in part isometric view", "部品等角図で電極を非表示にする")]
        public bool IsHideElectrodeInPartIsometricView
        {
            // Starts as false, so electrodes stay visible in the part isometric view by default.
            get; set;
        }

        /// <summary>
        /// 右侧零件等角视图使用TOP视图
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Use TOP view in right-side part isometric view", "右侧零件等角视图使用TOP视图", "Use TOP view in right-side part isometric view", "右側の部品等角図でTOPビューを使用する")]
        public bool IsElectrodeIsometricViewUsePartTopView
        {
            // Starts as false.
            get; set;
        }

        /// <summary>
        /// 零件俯视图与前视图间隔
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Top And Front View Interval", "零件俯视图与前视图间隔", "Part Top And Front View Interval", "部品上面図と正面図の間隔")]
        public int PartTopAndFontViewInterval
        {
            // Has no initializer, so it starts at 0, while the matching electrode and assembly
            // intervals start at 15 and 25.
            get; set;
        }



        /// <summary>
        /// 视图标签
        /// </summary>
        [Multilingual("View Lable", "视图标签", "View Lable", "ビューラベル")]
        [Callback(typeof(LoadViewLabelsData))]
        public List<ViewLable> ViewLabels
        {
            // Never null on a new instance, because the constructor assigns an empty list; a
            // setter can still replace it with null.
            get; set;
        }

        /// <summary>
        /// 多工位坐标列标签
        /// </summary>
        [Multilingual("Multi-station coordinate table columns", "多工位坐标表列标签", "Multi-station coordinate table columns", "マルチステーション座標表の列ラベル")]
        [Callback(typeof(LoadMultiWorkstationCoordColumnLabelsData))]
        public List<MultiWorkstationCoordColumnLabel> MultiWorkstationCoordColumnLabels
        {
            // Also created empty in the constructor; the entries are column labels for the
            // multi-station coordinate table.
            get; set;
        }



        #endregion

        #region EDM列表图分页

        /// <summary>
        /// EDM打印显示多位置引线(官方工具功能缺失，暂时不用)
        /// </summary>
        [ConfigType("EDM list drawings Option", "EDM列表图选项", "EDM list drawings Option", "EDMリスト図オプション")]
        [Multilingual("Show multi-position leaders", "显示多位置引线", "Show multi-position leaders", "多位置リードを表示する")]
        public bool IsShowMultiPositionLeads
        {
            // Starts as false; its own summary marks it as not in use for now.
            get; set;
        }

        /// <summary>
        /// 显示等轴测视图
        /// </summary>
        [ConfigType("EDM list drawings Option", "EDM列表图选项", "EDM list drawings Option", "EDMリスト図オプション")]
        [Multilingual("Show Isometric View", "显示等轴测视图", "Show Isometric View", "等角図表示")]
        public bool IsShowPartIsometricView
        {
            // Starts as false. It is separate from IsShowMainPartIsometricView, which starts as
            // true.
            get; set;
        }

        /// <summary>
        /// 覆盖旧总装图
        /// </summary>
        [ConfigType("EDM list drawings Option", "EDM列表图选项", "EDM list drawings Option", "EDMリスト図オプション")]
        [Multilingual("Overwrite previous EDM list drawings", "覆盖旧总装图", "Overwrite previous EDM list drawings", "旧総組立図を上書きする")]
        public bool IsOverwritePreviousEDMListDrawings
        {
            // Starts as false, so earlier EDM list drawings are kept unless this is enabled.
            get; set;
        }


        /// <summary>
        /// EDM总装图标签
        /// </summary>
        [Multilingual("EDM list drawings label", "EDM总装图标签", "EDM list drawings label", "EDMリスト図ラベル")]
        [Callback(typeof(LoadElectrodeAssemblyLabel))]
        public List<ElectrodeAssemblyLabel> AssemblyDrawingLabels
        {
            // Created empty in the constructor, like the other list properties.
            get; set;
        }

        /// <summary>
        /// EDM列表图
        /// </summary>
        [Multilingual("EDM List Drawings", "EDM总装图列表", "List of Assembly Drawings", "EDM組立図一覧")]
        [Callback(typeof(LoadListOfAssemblyDrawings))]
        public List<ElectrodeAssemblyColumnLabel> ListOfAssemblyDrawings
        {
            // Created empty in the constructor; each entry is an ElectrodeAssemblyColumnLabel.
            get; set;
        }


        /// <summary>
        /// EDM列表图标注设置
        /// </summary>
        [Multilingual("Symbol Annotation Settings", "符号标注设置", "Symbol Annotation Settings", "記号注釈設定")]
        [Callback(typeof(LoadEDMListLineArrowStyleTemplatesData))]
        public List<LineArrowStyleClass> EDMListLineArrowStyleTemplates
        {
            // This is the list that DefaultLineArrowStyleClass searches. The SingleFromList
            // attribute on DefaultLineArrowStyleTemplateName refers to it by the string
            // "EDMListLineArrowStyleTemplates", so renaming this property needs that string
            // changed as well; the compiler will not flag it.
            get; set;
        }
        #endregion

        #region 制图样式

        /// <summary>
        /// 显示线宽
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Show line widths", "显示线宽", "Show line widths", "線幅を表示")]
        public bool IsShowWidths
        {
            // Starts as false.
            get; set;
        }

        /// <summary>
        /// 显示视图边框
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Display borders", "显示视图边框", "Display borders", "ビューの枠線を表示")]
        public bool IsDisplayBorders
        {
            // Starts as false.
            get; set;
        }

        /// <summary>
        /// 视图显示中心线
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Center lines", "视图中心线", "Center lines", "ビューの中心線")]
        public bool IsCenterlines
        {
            // Starts as false.
            get; set;
        }


        /// <summary>
        /// 标注样式 尺寸样式
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Dimension styles", "标注样式", "Dimension styles", "ラベルスタイル")]
        [Callback(typeof(LoadDimensionStylesData))]
        public List<DimensionTextStyleBase> DimensionStyles
        {
            // Created empty in the constructor; entries are typed as DimensionTextStyleBase, so
            // the list can hold that type and any type derived from it.
            get; set;
        }

        /// <summary>
        /// 默认符号注释设置
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Default Symbol Annotation Settings", "默认符号标注设置", "Default Symbol Annotation Settings", "デフォルトの記号注釈設定")]
        [SingleFromList("Name", "Name", typeof(LineArrowStyleClass), "EDMListLineArrowStyleTemplates")]
        public string DefaultLineArrowStyleTemplateName
        {
            // Stores only a template name, not a template. It is null by default, so a new
            // instance resolves to the first template in the list, or to null if the list is
            // empty.
            get; set;
        }
        /// <summary>
        /// Read-only and computed again on every read from the two properties above. Replacing the
        /// list or the name changes the result at once, and nothing is cached.
        /// </summary>
        public LineArrowStyleClass DefaultLineArrowStyleClass
        {
            get
            {
                // Takes the first template whose Name equals the stored name using string ==,
                // which is ordinal and case-sensitive. With templates "A", "B", "B" and the name
                // "B", the first "B" is returned. If the list itself is null, Where throws
                // ArgumentNullException.
                var template = EDMListLineArrowStyleTemplates.Where(f => f.Name == DefaultLineArrowStyleTemplateName).FirstOrDefault();
                // A null result means no template carries that name, including when the name is
                // null and no template has a null Name.
                if (template != null)
                {
                    // An exact name match wins over the fallback below.
                    return template;
                }
                // Fallback for names not in the list. With templates "A" and "B" and the name "C",
                // this returns "A". An empty list gives null, so callers must handle a null style.
                return EDMListLineArrowStyleTemplates.FirstOrDefault();
            }
        }


        #endregion

        #region 打印配置

        /// <summary>
        /// 默认打印机
        /// </summary>
        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Default Printer", "默认打印机", "Default Printer", "デフォルトプリンター")]
        [SingleFromCallList(typeof(SystemConfig.LoadSystemPrinter))]
        public string DefaultPrinter
        {
            // No initializer, so it is null until a printer name is chosen; the attribute points
            // to SystemConfig.LoadSystemPrinter as its list source.
            get; set;
        }


        /// <summary>
        /// 方向
        /// </summary>
        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Orientation", "方向", "Orientation", "オリエンテーション")]
        public PaperOrientationEnum Orientation
        {
            // No initializer, so it holds whichever member of PaperOrientationEnum has the value
            // zero.
            get; set;
        }






        #endregion



        #region 常规配置

        /// <summary>
        /// 模板名称
        /// </summary>
        [FilePath]
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Template Name", "模板名称", "Template Name", "テンプレート名")]
        [ShowOnColumn(false)]
        public string TemplateName
        {
            // The default path begins with a backslash and has no drive letter; the FilePath
            // attribute marks it as a file path.
            get; set;
        } = @"\application\A4_EDM.prt";

        /// <summary>
        /// 工位类型
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Workstation Type", "工位类型", "Workstation Type", "ワークステーションタイプ")]
        [ShowOnColumn(false)]
        public WorkstationEnum WorkstationType
        {
            // Defaults to SingleStation; multi-station layouts use
            // MultiWorkstationCoordColumnLabels.
            get; set;
        } = WorkstationEnum.SingleStation;

        /// <summary>
        /// 投影视角
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Projection angle", "投影视角", "Projection angle", "投影ビュー")]
        [ShowOnColumn(false)]
        public SheetProjectionAngle ProjectionAngle
        {
            // Defaults to Third for part views; electrode views have their own
            // ElectrodeProjectionAngle.
            get; set;
        } = SheetProjectionAngle.Third;

        /// <summary>
        /// 图纸图层
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Drawing layer", "图纸图层", "Drawing layer", "図面レイヤー")]
        [IntegerDoubleRange(1, 256)]
        public int DrawingLayer
        {
            // The range attribute limits it to 1 through 256. The default of 230 differs from
            // TempLayer's 231, so drawing and temporary objects start on separate layers.
            get; set;
        } = 230;

        /// <summary>
        /// 临时图层
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Temp layer", "临时图层", "Temp layer", "一時レイヤー")]
        [IntegerDoubleRange(1, 256)]
        public int TempLayer
        {
            // Same 1 to 256 range. Setting it equal to DrawingLayer would put both kinds of object
            // on one layer, because nothing here keeps them apart.
            get; set;
        } = 231;

        /// <summary>
        /// 页面大小
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("page size", "页面大小", "page size", "ページサイズ")]
        public SizeF PageSize
        {
            // SizeF holds float width and height. The default of 297 by 210 matches the A4 sheet
            // in millimetres with the long side as width. It is not linked to the Paper string.
            get; set;
        } = new SizeF(297, 210);

        /// <summary>
        /// 电极干涉检查
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Electrode interference check", "电极干涉检查", "電極干渉検査")]
        public bool IsElectrodeInterferenceCheck
        {
            // Defaults to true, so interference checking is on unless turned off.
            get; set;
        } = true;



        /// <summary>
        /// 上传成功后删除本地导出文件
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Delete local export files after uploading", "上传成功后删除本地导出文件", "アップロード成功後にローカルのエクスポートファイルを削除する")]
        public bool DeleteLocalExportFilesAfterUpload
        {
            // Defaults to false, so exported files are kept after upload.
            get; set;
        } = false;

        /// <summary>
        /// 基准角引线标签到视图外面
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Datum chamfer lead label to outside view", "基准角引线标签到视图外面", "Datum chamfer lead label to outside view", "ビューの外側に基準角度リード線ラベル")]
        public bool IsDatumChamferNoteOnViewOutside
        {
            // Defaults to true.
            get; set;
        } = true;

        /// <summary>
        /// 零件前视图显示电极顶部Z尺寸
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Part front view shows electrode Top Z dimensions", "零件前视图显示电极顶部Z尺寸", "Part front view shows electrode Top Z dimensions", "部品正面図は、電極上部のZサイズを示しています")]
        public bool IsPartFrontViewShowTopZDimension
        {
            // Defaults to true.
            get; set;
        } = true;

        /// <summary>
        /// 视图表示（摸具视图在NX里显示方式）
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("View representation)", "视图表示", "View representation", "ビュー表現")]
        public NXGeneralViewRepresentationOption NXViewRepresentation
        {
            // Defaults to Exact.
            get; set;
        } = NXGeneralViewRepresentationOption.Exact;

        /// <summary>
        /// 零件视图零点尺寸附加文本
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Part View Zero Dimensions Additional Text", "零件视图零点尺寸附加文本", "Part View Zero Dimensions Additional Text", "パーツビューゼロサイズ追加テキスト")]
        public string PartViewZeroAdditionalText
        {
            // Defaults to "(REF)", the text added to zero dimensions in part views.
            get; set;
        } = "(REF)";

        /// <summary>
        /// 零件视图显示外形尺寸
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Part view shows external dimensions", "零件视图显示外形尺寸", "Part view shows external dimensions", "外形寸法を表示するパーツビュー")]
        public bool IsPartViewShowsExternalDimensions
        {
            // Defaults to true.
            get; set;
        } = true;


        /// <summary>
        /// 显示零件等角视图
        /// </summary>
        [ConfigType("View options", "视图选项", "ビューオプション")]
        [Multilingual("Show Part Isometric View", "显示零件等角视图", "部品の等角図を表示する")]
        public bool IsShowMainPartIsometricView
        {
            // Defaults to true, unlike IsShowPartIsometricView in the EDM list options, which
            // starts as false.
            get; set;
        } = true;

        /// <summary>
        /// 显示电极基准放大图
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Show electrode datum zoom view", "显示电极基准放大图", "Show electrode datum zoom view", "電極基準拡大図を表示")]
        public bool IsShowElectrodeDatumZoomView
        {
            // Defaults to true.
            get; set;
        } = true;

        /// <summary>
        /// 显示Z基准面注释 
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Show Z datum annotation", "显示Z基准面注释", "Show Z datum annotation", "Z基準面注釈を表示")]
        public bool IsShowDATUM
        {
            // Defaults to true; the text it shows comes from ZDatumAnnotationText.
            get; set;
        } = true;

        /// <summary>
        /// 显示电极高度参数标注
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Show electrode height parameter annotations", "显示电极高度参数标注", "Show electrode height parameter annotations", "電極高さパラメータ注釈を表示")]
        public bool IsShowElectrodeHeightParameterAnnotations
        {
            // Defaults to false.
            get; set;
        } = false;



        /// <summary>
        /// 单工位坐标表宽度
        /// </summary>
        [ConfigType("View options", "视图选项", "View options","ビューオプション")]
        [Multilingual("Single-station coordinate table width", "单工位坐标表宽度", "Single-station coordinate table width", "単一ステーション座標表の幅")]
        [IntegerDoubleRange(1,1000,2,false)]
        public double CoordinateTableWidth
        {
            // A double with the range attribute's first two arguments giving 1 and 1000. The
            // default is 96.
            get; set;
        } = 96;



        /// <summary>
        /// Z基准面注释文本 
        /// </summary>
        [ConfigType("View options", "视图选项", "View options", "ビューオプション")]
        [Multilingual("Z datum annotation text", "Z基准面注释文本", "Z datum annotation text", "Z基準面注釈テキスト")]
        public string ZDatumAnnotationText
        {
            // Defaults to "(DATUM)"; used together with IsShowDATUM.
            get; set;
        } = "(DATUM)";

        #endregion

        #region 视图

        /// <summary>
        /// 零件区域视图(X,Y,Width,Height)  X=12,Y=25,Width=120,Height=175
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Area View (X,Y,Width,Height)", "零件区域视图(X,Y,Width,Height)", "Part Area View (X,Y,Width,Height)", "パーツエリアビュー(X,Y,Width,Height)")]
        public Rectangle PartViewArea
        {
            // System.Drawing.Rectangle stores whole numbers only, so fractional positions cannot
            // be kept. The default spans X from 12 to 132 (12+120) and Y from 25 to 200 (25+175),
            // inside the 297 by 210 page.
            get; set;
        } = new Rectangle(12, 25, 120, 175);

        /// <summary>
        /// 零件等角视图(X,Y,Width,Height)
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Isometric View(X,Y,Width,Height)", "零件等角视图(X,Y,Width,Height)", "Part Isometric View(X,Y,Width,Height)", "パーツの等角ビュー(X,Y,Width,Height)")]
        public Rectangle PartIsometricView
        {
            // Spans X from 206 to 294 and Y from 25 to 85.
            get; set;
        } = new Rectangle(206, 25, 88, 60);
        /// <summary>
        /// 零件侧视图(X,Y,Width,Height)
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Part Side View(X,Y,Width,Height)", "零件侧视图(X,Y,Width,Height)", "Part Side View(X,Y,Width,Height)", "部品の側面図(X,Y,Width,Height)")]
        public Rectangle PartSideView
        {
            // Spans X from 206 to 256 and Y from 88 to 133, just below the part isometric
            // rectangle, which ends at 85.
            get; set;
        } = new Rectangle(206, 88, 50, 45);

        /// <summary>
        /// 电极基准视图(X,Y,Width,Height)
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Datum View(X,Y,Width,Height)", "电极基准视图(X,Y,Width,Height)", "Electrode Datum View(X,Y,Width,Height)", "電極リファレンスビュー(X,Y,Width,Height)")]
        public Rectangle ElectrodeDatumPartialView
        {
            // A 25 by 25 square spanning X from 178 to 203 and Y from 25 to 50.
            get; set;
        } = new Rectangle(178, 25, 25, 25);

        /// <summary>
        /// 电极投影视角
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Projection Angle", "电极投影视角", "Electrode Projection Angle", "電極投影ビュー")]
        [ShowOnColumn(false)]
        public SheetProjectionAngle ElectrodeProjectionAngle
        {
            // Set independently of ProjectionAngle. The defaults differ (First here, Third for
            // parts), so one sheet can mix both projections.
            get; set;
        } = SheetProjectionAngle.First;

        /// <summary>
        /// 电极区域(X,Y,Width,Height)
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Area(X,Y,Width,Height)", "电极区域(X,Y,Width,Height)", "Electrode Area(X,Y,Width,Height)", "電極領域(X,Y,Width,Height)")]
        public Rectangle ElectrodeViewArea
        {
            // Spans X from 145 to 205 and Y from 85 to 175.
            get; set;
        } = new Rectangle(145, 85, 60, 90);

        /// <summary>
        /// 电极等角视图
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Isometric View", "电极等角视图", "Electrode Isometric View", "電極の等角ビュー")]
        public Rectangle ElectrodeIsometricView
        {
            // Spans X from 135 to 175 and Y from 25 to 75.
            get; set;
        } = new Rectangle(135, 25, 40, 50);

        /// <summary>
        /// 电极俯视图与前视图间隔
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Electrode Top And Front View Interval", "电极俯视图与前视图间隔", "Electrode Top And Front View Interval", "電極上面図と正面図の間隔")]
        public int ElectrodeTopAndFontViewInterval
        {
            // Defaults to 15, the gap between the electrode top and front views.
            get; set;
        } = 15;

        /// <summary>
        /// 坐标尺寸大小
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Coordinater Dimension Size", "坐标尺寸大小", "Coordinater Dimension Size", "座標サイズ")]
        public SizeF CoordinaterDimensionSize
        {
            // Float width and height, 15 by 7 by default.
            get; set;
        } = new SizeF(15, 7);


        /// <summary>
        /// 基准标签 (高度1坐标，高度2坐标)宽度
        /// </summary>
        [ConfigType("View", "视图", "View", "ビュー")]
        [Multilingual("Reference Angle Tags Width", "基准标签", "Reference Angle Tags Width", "基準ラベル間隔")]
        public double ReferenceAngleTagsWidth
        {
            // Defaults to 8.
            get; set;
        } = 8;



        #endregion

        #region EDM列表图分页


        /// <summary>
        /// EDM打印 总装模板（含A1-3）
        /// </summary>
        [FilePath]
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly drawing template name", "EDM列表图模板名称", "Assembly drawing template name", "組立図テンプレート名")]
        [ShowOnColumn(false)]
        public string AssemblyEDMTemplateName
        {
            // A separate template path from TemplateName, so part drawings and EDM list drawings
            // can use different sheet templates.
            get; set;
        } = @"\application\A4_EDM_List.prt";

        /// <summary>
        /// 零件俯视图区域
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Top View Area (X,Y,Width,Height)", "主视图区域(X,Y,Width,Height)", "Top View Area (X,Y,Width,Height)", "上面から見た領域(X,Y,Width,Height)")]
        public Rectangle AssPartTopViewArea
        {
            // Spans X from 40 to 160 and Y from 35 to 165.
            get; set;
        } = new Rectangle(40, 35, 120, 130);

        /// <summary>
        /// 总装俯视图与前视图间隔
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly Top And Font View Interval", "总装俯视图与前视图间隔", "Assembly Top And Font View Interval", "組立俯視図と正立面図の間隔")]
        public int AssTopAndFontViewInterval
        {
            // Defaults to 25, larger than the electrode interval of 15.
            get; set;
        } = 25;

        /// <summary>
        /// 零件等角视图(X,Y,Width,Height)
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图","EDM list drawings","EDMリスト図")]
        [Multilingual("Isometric View(X,Y,Width,Height)", "等角视图(X,Y,Width,Height)", "Isometric View(X,Y,Width,Height)", "等角ビュー(X,Y,Width,Height)")]
        public Rectangle AssPartIsometricView
        {
            // Starts with the same values as PartIsometricView, but Rectangle is a value type, so
            // editing one property never changes the other.
            get; set;
        } = new Rectangle(206, 25, 88, 60);

     

        /// <summary>
        /// 总装表格区域(X,Y,Width,Height)
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly Table Area(X,Y,Width,Height)", "总装表格区域(X,Y,Width,Height)", "Assembly Table Area(X,Y,Width,Height)", "組立表領域(X,Y,Width,Height)")]
        public Rectangle AssemblyTableArea
        {
            // Spans X from 195 to 295 and Y from 29 to 209, which is 180 units of height for table
            // rows.
            get; set;
        } = new Rectangle(195, 29, 100, 180);


        /// <summary>
        /// 单个电极清单元素高度  总高度(180/5=36)个
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly Table Row Height", "总装表格行高度", "Assembly Table Row Height", "総組立テーブルの行の高さ")]
        public int AssTableRowHeight
        {
            // Row height, table height and the row limit are three independent settings, so
            // changing one does not update the others.
            get; set;
        } = 5;

        /// <summary>
        /// 总装表格最大行数
        /// </summary>

        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Maximum number of rows in the assembly table", "总装表格最大行数", "Maximum number of rows in the assembly table", "総組立表の最大行数")]
        public int MaxNumberRowsInTheTable
        {
            // If the row height is changed to 6 while this stays at 36, the rows need 216 units,
            // more than the table's 180; adjust them together.
            get; set;
        } = 36;

        /// <summary>
        /// EDM总装显示材质表达式
        /// </summary>
        [ConfigType("EDM list drawings", "EDM列表图", "EDM list drawings", "EDMリスト図")]
        [Multilingual("Assembly display material expression", "总装显示材质表达式", "Assembly display material expression", "総組立表示材質式")]
        public string AssemblyDrawingMaterialReg
        {
            // The default holds four text=code pairs separated by "|".
            get; set;
        } = "铜=CU|石墨=GR|KD8380=GR|E-940=GR";

        #endregion

        #region 制图样式


        /// <summary>
        /// 制图样式选项
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Drawing style type", "制图样式选项", "Drawing style type", "マッピングスタイルオプション")]
        public DrawingStyleEnum DrawingStyleType
        {
            // Defaults to Custom.
            get; set;
        } = DrawingStyleEnum.Custom;

        /// <summary>
        /// 单色显示，打开时打印会出现线体叠加
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Monochrome display", "单色显示", "Monochrome display", "モノクロ表示")]
        public bool IsMonochromeDisplay
        {
            // Defaults to true; its summary notes that printing with it on can show overlapping
            // lines.
            get; set;
        } = true;

        /// <summary>
        /// 虚线显示方式
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("View shows dotted line", "视图显示虚线", "View shows dotted line", "ビューに点線を表示")]
        public DashedShowTypeEnum DashedShowType
        {
            // Defaults to Dashed.
            get; set;
        } = DashedShowTypeEnum.Dashed;

        /// <summary>
        /// 视图自隐藏
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Dashed self hidden", "视图自隐藏", "Dashed self hidden", "破線の自己隠し")]
        public bool IsDashedSelfHidden
        {
            // Defaults to false.
            get; set;
        } = false;


        /// <summary>
        /// 图纸背景颜色
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Drawing background color", "图纸背景颜色", "Drawing background color", "図面の背景色")]
        [IntegerDoubleRange(1, 216)]
        [MtNXColorID]
        public int DwgBackColorId
        {
            // The range attribute limits it to 1 through 216, and the default sits at the upper
            // bound.
            get; set;
        } = 216;

        /// <summary>
        /// 制图图形小数位
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Dimension decimal places", "尺寸小数位数", "Dimension decimal places", "ディメンション小数点以下の桁数")]
        [IntegerDoubleRange(0, 10)]
        public int DimensionDecimalPlaces
        {
            // Limited to 0 through 10 places; the default is 2.
            get; set;
        } = 2;

        /// <summary>
        /// 显示后置零
        /// </summary>
        [ConfigType("Drawing style", "制图样式", "Drawing style", "マッピングスタイル")]
        [Multilingual("Display trailing zeros", "显示后置零", "Display trailing zeros", "トレーリングゼロを表示する")]
        public bool IsDisplayTrailingZeros
        {
            // Defaults to true.
            get; set;
        } = true;



        #endregion


        #region 打印配置
        /// <summary>
        /// 纸张大小
        /// </summary>
        [ConfigType("Print", "打印", "Print", "印刷する")]
        [Multilingual("Paper", "纸张", "Paper", "紙")]
        public string Paper
        {
            // A plain string set to "A4" by default; it is not linked to PageSize, so changing the
            // paper name does not resize the page.
            get; set;
        } = "A4";
        #endregion


        /// <summary>
        /// 实例化
        /// </summary>
        public ElectrodeDrawingConfig()
        {

            // Auto-property initializers have already run before this body. Here the six list
            // properties, which have no initializers, get empty lists so that a new instance can
            // be iterated without null checks.
            ViewLabels = new List<ViewLable>();
            MultiWorkstationCoordColumnLabels = new List<MultiWorkstationCoordColumnLabel>();
            AssemblyDrawingLabels = new List<ElectrodeAssemblyLabel>();
            ListOfAssemblyDrawings = new List<ElectrodeAssemblyColumnLabel>();
            DimensionStyles = new List<DimensionTextStyleBase>();
            // Starting with an empty template list makes DefaultLineArrowStyleClass return null on
            // a new instance rather than throw.
            EDMListLineArrowStyleTemplates = new List<LineArrowStyleClass>();

        }
    }
}
