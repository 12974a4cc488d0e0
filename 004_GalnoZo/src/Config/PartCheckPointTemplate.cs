/*
 * Holds serializable configuration classes for generating part check points.
 * PartCheckPointTemplate groups general, option, cavity-face, drawing, view and tray settings, and
 * gives each one a default through a property initializer. It owns a list of
 * PartCheckFaceColorRule entries, which start empty, plus nested helper classes whose static
 * LoadDataStaticMethod returns a starting list for that collection and for the table head labels.
 * ProjectedAreaVdiConfig maps a projected-area range string to a roughness value: Contains relies
 * on TryGetRange, which parses the range string with a regex and the invariant culture.
 * StandardMaterialSpecConfig is a material specification entry, and all four classes implement
 * iClone by passing themselves to PubClass.Clone<T>.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using DormeTia;
using System.Drawing;
using System.Linq;

namespace GalnoZo.Config
{
    /// <summary>
    /// 零件检测点模板
    /// </summary>
    [Serializable]
    [Multilingual("Part check point Template", "零件检测点模板", "部品検査ポイントテンプレート")]
    public class PartCheckPointTemplate : iClone
    {
        /// <summary>
        /// Backing field for Name. A null value here means the getter will supply the default name.
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        [ConfigType("General", "常规", "通常")]
        [Multilingual("Name", "名称", "お名前"), ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // This is a lazy default. The first read of a null name stores "PartCheckPoint"
                // and returns it, so the getter never returns null. Assigning null brings the
                // default back on the next read, while an empty string is kept exactly as
                // assigned.
                if (_name == null)
                {
                    _name = "PartCheckPoint";
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public object Clone()
        {
            // The result is whatever PubClass.Clone<T> produces for this template, including the
            // CavityFaceColorRules and TableHeadLabels lists.
            return PubClass.Clone<PartCheckPointTemplate>(this);
        }
        [ConfigType("General", "常规", "通常"), Multilingual("Dot Marking Template for Parts", "零件打点模板", "部品打点テンプレート"), ShowOnColumn(false)]
        public DormeTia.PartCheckTypeEnum PartCheckType { get; set; } = DormeTia.PartCheckTypeEnum.PartSymmetry;

        [ConfigType("General", "常规", "通常"), Multilingual("Regular expression for part number", "零件编号正则表达式", "部品番号の正規表現"), ShowOnColumn(false)]
        public string PartNumberRegularExpression { get; set; } = "^[A-Za-z0-9()]+_[A-Za-z0-9()]+|^[A-Za-z0-9()]+-[A-Za-z0-9()]+";

        [ConfigType("General", "常规", "通常"), Multilingual("Default probe stylus", "默认探测针名称", "デフォルトの探針名"), ShowOnColumn(false)]
        public string DefaultProbeStylus { get; set; } = "D6-150";

        [ConfigType("General", "常规", "通常"), Multilingual("Template Name", "模板名称", "テンプレート名"), ShowOnColumn(false)]
        [FilePathAttribute]
        public string TemplateName { get; set; } = @"\application\PartProbeStylus.prt";

        [ConfigType("Option","选项","Option","オプション"), Multilingual("Measuring needle rotation angle prompt information", "测量针转角度提示信息","Measuring needle rotation angle prompt information","測針回転角度のヒント情報")]
        public bool IsMeasuringNeedleRotationAnglePromptInformation { get; set; }

        /// <summary>
        /// Unlike the other settings, this property has no config attributes. It is a plain int
        /// that defaults to 0.
        /// </summary>
        public int TableHeadLabelVersion { get; set; }

        [ConfigType("General", "常规", "通常"), Multilingual("Datum plane, Check point to edge distance", "基准平面,检测点到边的距离", "基準面、検出点からエッジまでの距離")]
        public double DatumPlaneCheckPointToEdgeDistance { get; set; } = 1.5;

        [ConfigType("General", "常规", "通常"), Multilingual("Datum side, Check point to edge distance", "基准侧面,检测点到边的距离", "基準側面、検出点からエッジまでの距離")]
        public double DatumSideCheckPointToEdgeDistance { get; set; } = 3.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Datum side, Check point to top edge distance", "基准侧面,检测点到顶边的距离", "基準側面、チェックポイントから上端までの距離")]
        public double DatumSideCheckPointToTopEdgeDistance { get; set; } = 3.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Datum side point height above datum plane", "基准边打点高度距离", "基準側面点の基準面からの高さ")]
        [IntegerDoubleRange(0, 1000, 3)]
        public double DatumSidePointMinHeightAbovePlane { get; set; } = 10.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Minimum spacing between datum plane points", "基准平面两点最小距离", "基準面の二点間の最小距離")]
        [IntegerDoubleRange(0, 1000, 3)]
        public double DatumPlanePointMinSpacing { get; set; } = 5.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Part datum plane color", "零件基准面颜色", "部品基準面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int PartDatumPlaneColor { get; set; } = 0;

        [ConfigType("General", "常规", "通常"), Multilingual("Part XYZ face color", "零件XYZ面颜色", "部品XYZ面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int PartXyzFaceColor { get; set; } = 0;

        [ConfigType("General", "常规", "通常"), Multilingual("Default retreat distance", "默认回退点距离", "デフォルトのフォールバックポイント間隔")]
        public double DefaultRetreatDistance { get; set; } = 0.5;

        [ConfigType("General", "常规", "通常"), Multilingual("Upper Tolerance", "上公差", "上公差")]
        public double UpperTolerance { get; set; } = 0.00;

        [ConfigType("General", "常规", "通常"), Multilingual("Lower Tolerance", "下公差", "下公差")]
        public double LowerTolerance { get; set; } = 0.00;

        [ConfigType("General", "常规", "通常"), Multilingual("Display the color of the point", "显示点的颜色", "Display the color of the point", "ドットの色を表示します")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int PointTagColor { get; set; } = 211;

        [ConfigType("Option", "选项", "Option", "オプション"),
         Multilingual("Do not auto-create points requiring a rotated stylus", "测针转角不自动打点", "角度付き測針が必要な点を自動作成しない")]
        public bool SkipAutoPointWithRotatedStylus { get; set; } = false;

        #region 型腔面打点
        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Auto create cavity face check point", "自动创建型腔面检测点", "Auto create cavity face check point", "キャビティ面の検出点を自動作成する")]
        public bool AutoCreateCavityFacePoint { get; set; } = false;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("All cavity faces", "所有型腔面(false=按颜色筛选)", "All cavity faces", "全キャビティ面")]
        public bool IsAllCavityFaces { get; set; } = false;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Cavity face check point color", "型腔面检测颜色", "Cavity face check point color", "キャビティ面検出色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int CavityFaceCheckPointColor { get; set; } = 36;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Face color rules", "面颜色打点规则", "Face color rules", "面色の測定ルール"), ShowOnColumn(false),
         CallbackAttribute(typeof(LoadDefaultPartCheckFaceColorRules))]
        public List<PartCheckFaceColorRule> CavityFaceColorRules { get; set; } = new List<PartCheckFaceColorRule>();

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Classify check points by face color", "检测点按颜色面区分类型", "面色で検査点の種類を分類する")]
        public bool ClassifyCavityPointByFaceColor { get; set; } = false;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Unmeasured face color", "未打点面提示颜色", "Unmeasured face color", "未測定面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int CavityFaceUnmeasuredColor { get; set; } = 186;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Cavity face min radius", "型腔面圆柱面最小半径", "Cavity face min radius", "キャビティ面最小半径")]
        [IntegerDoubleRange(0, 100, 3)]
        public double CavityFaceMinRadius { get; set; } = 0.5;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Cavity face min area mm²", "型腔面最小面积mm²", "Cavity face min area mm²", "キャビティ面最小面積 mm²")]
        [IntegerDoubleRange(0, 1000, 3)]
        public double CavityFaceMinArea { get; set; } = 3.0;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),
         Multilingual("Minimum distance from shape point to datum plane", "形体面到基准面最小距离", "Minimum distance from shape point to datum plane", "形体面から基準面までの最小距離")]                   
        [IntegerDoubleRange(0, 100, 3)]
        public double MinDistanceFromShapePointToDatumPlane { get; set; } = 0.0;

        [ConfigType("CavityFace", "型腔面打点", "CavityFace", "キャビティ面の測定ポイント"),Multilingual("Cavity face Z direction threshold", "型腔面Z方向最小阈值", "Cavity face Z direction threshold", "キャビティ面のZ方向しきい値")]
        [IntegerDoubleRange(-1, 1, 3, false, 0.1)]
        public double CavityFaceZDirectionThreshold { get; set; } = -0.6;
        #endregion

        #region 制图
        [ConfigType("Drawing", "制图", "製図"), Multilingual("Drawing Template Name", "图框模板名称", "図枠テンプレート名"), ShowOnColumn(false)]
        [DormeTia.FilePath]
        public string DrawingTemplateName { get; set; } = @"\application\A4_PartSymmetry.prt";

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Projection angle", "投影视角", "Projection angle", "投影ビュー"), ShowOnColumn(false)]
        public SheetProjectionAngle ProjectionAngle { get; set; } = SheetProjectionAngle.Third;

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Drawing layer", "绘图层", "Drawing layer", "描画レイヤー")]
        public int DrawingLayer { get; set; } = 230;

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Only show workpieces on drawing", "图纸只显示工件实体", "図面にはワークのみ表示")]
        public bool DrawingOnlyShowWorkpieces { get; set; } = true;

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Exclude tray base from drawing", "图纸排除底座投影", "図面から台座の投影を除外")]
        public bool DrawingExcludeTrayBase { get; set; } = true;

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Show hidden lines in top and front views", "俯视和前视图显示隐藏线", "上面図と正面図に隠線を表示")]
        public bool DrawingShowHiddenLines { get; set; } = false;

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Use available drawing space for isometric view", "等角视图使用图纸右侧可用区域", "等角図に図面右側の空き領域を使用")]
        public bool DrawingExpandIsometricView { get; set; } = true;

        [ConfigType("Drawing", "制图", "製図"),
         Multilingual("Export workpiece PRT after electrode drawing", "出图时导出工件PRT", "放電図作成後にワークPRTを出力")]
        public bool ExportWorkpiecePrtAfterDrawing { get; set; } = true;

        [ConfigType("Drawing", "制图", "製図"), Multilingual("Table Head Labels", "表头标签", "ヘッダータグ"),
         CallbackAttribute(typeof(CallPartCheckPointTableHeadLabelsData))]
        public List<ViewLable> TableHeadLabels { get; set; } = new List<ViewLable>();
        /// <summary>
        /// Helper named by the callback attribute on TableHeadLabels. It only forwards to
        /// ConfigData.InitPartCheckPointTableHeadLabelsData.
        /// </summary>
        public class CallPartCheckPointTableHeadLabelsData
        {
            public static System.Collections.Generic.List<ViewLable> LoadDataStaticMethod()
            {
                return ConfigData.InitPartCheckPointTableHeadLabelsData();
            }
        }

        [ConfigType("View", "视图", "ビュー"),
         Multilingual("Area View (X,Y,Width,Height)", "区域视图(X,Y,Width,Height)", "エリアビュー(X,Y,Width,Height)")]
        public Rectangle ViewArea { get; set; } = new Rectangle(25, 25, 160, 150); 

        [ConfigType("View", "视图", "ビュー"),
         Multilingual("Isometric View(X,Y,Width,Height)", "等角视图(X,Y,Width,Height)", "等角ビュー(X,Y,Width,Height)")]
        public Rectangle IsometricView { get; set; } = new Rectangle(200, 60, 60, 60);

        [ConfigType("View", "视图", "ビュー"),
         Multilingual("Top And Font View Interval", "俯视图与前视图间隔", "上面図と正面図の間隔")]
        public int TopAndFontViewInterval { get; set; } = 15;
        #endregion



        [ConfigType("Tray", "基准台", "トレイ"),
         Multilingual("side gap", "单边间隙", "トレイ片側间隙")]
        [IntegerDoubleRange(0, 100, 3)]
        public double TraySideGap { get; set; } = 20.0;

        [ConfigType("Tray", "基准台", "トレイ"),
         Multilingual("height", "高度", "トレイ高さ")]
        [IntegerDoubleRange(0, 100, 3)]
        public double TrayHeight { get; set; } = 30.0;

        [ConfigType("Tray", "基准台", "トレイ"),
         Multilingual("bottom offset", "底部偏移", "トレイ底部オフセット")]
        [IntegerDoubleRange(0, 100, 3)]
        public double TrayBottomOffset { get; set; } = 30.0;

        /// <summary>
        /// Returns a new list on every call, so callers can change the result without affecting
        /// later calls. It holds IDs 1 to 4 with colors 31, 36, 108 and 181. The rule with ID 2
        /// uses color 36, the same as CavityFaceCheckPointColor's default. Every other rule
        /// property keeps its class default, for example PointSpacing 30 and MaxPointCount 4.
        /// </summary>
        public class LoadDefaultPartCheckFaceColorRules
        {
            public static List<PartCheckFaceColorRule> LoadDataStaticMethod()
            {
                return new List<PartCheckFaceColorRule>()
                {
                    new PartCheckFaceColorRule { ID = 1, FaceName = "分型面", Color = 31 },
                    new PartCheckFaceColorRule { ID = 2, FaceName = "胶位面", Color = 36 },
                    new PartCheckFaceColorRule { ID = 3, FaceName = "碰穿面", Color = 108 },
                    new PartCheckFaceColorRule { ID = 4, FaceName = "插穿面", Color = 181 }
                };
            }
        }
    }

    [Serializable]
    public class PartCheckFaceColorRule : iClone
    {
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// Name is an alias that reads and writes FaceName. XmlIgnore keeps XmlSerializer from
        /// writing the value twice, so the value is stored under FaceName only.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Name { get => FaceName; set => FaceName = value; }

        [ConfigType("General", "常规", "通常"), Multilingual("Face name", "面名称", "Face name", "面の名称")]
        [ShowOnColumn(true)]
        public string FaceName { get; set; } = "Face";

        [ConfigType("General", "常规", "通常"), Multilingual("Face color", "面颜色", "Face color", "面の色")]
        [ShowOnColumn(true)]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int Color { get; set; } = 36;

        [ConfigType("General", "常规", "通常"), Multilingual("Multi-point start area", "多点起始面积", "Multi-point start area", "複数点の開始面積")]
        [ShowOnColumn(true)]
        public double MultiPointStartArea { get; set; } = 500.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Point spacing", "点间距", "Point spacing", "点間隔")]
        [ShowOnColumn(true)]
        public double PointSpacing { get; set; } = 30.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Maximum points", "最大点数", "Maximum points", "最大点数")]
        [ShowOnColumn(true)]
        public int MaxPointCount { get; set; } = 4;

        [ConfigType("General", "常规", "通常"), Multilingual("Minimum radius", "最小半径", "Minimum radius", "最小半径")]
        [ShowOnColumn(true)]
        public double MinRadius { get; set; } = 0.5;

        [ConfigType("General", "常规", "通常"), Multilingual("Minimum area", "最小面积", "Minimum area", "最小面積")]
        [ShowOnColumn(true)]
        public double MinArea { get; set; } = 3.0;

        [ConfigType("General", "常规", "通常"), Multilingual("Minimum edge distance", "点到边界最小距离", "Minimum edge distance", "点から境界までの最小距離")]
        [ShowOnColumn(true)]
        public double MinEdgeDistance { get; set; } = 0.2;

        public object Clone()
        {
            // Copies the rule through the same PubClass.Clone<T> helper used by the template.
            return PubClass.Clone<PartCheckFaceColorRule>(this);
        }
    }

    /// <summary>
    /// 投影面积自动匹配放电 VDI 纹路的本地配置项。
    /// </summary>
    [Serializable]
    [Multilingual("Projected Area Auto-Match Discharge VDI Texture", "投影面积自动匹配放电VDI纹路", "投影面積による放電VDIテクスチャの自動照合")]
    public class ProjectedAreaVdiConfig : iClone
    {
        /// <summary>
        /// Accepts two unsigned decimal numbers (digits with an optional fractional part, no sign
        /// or exponent), separated by a hyphen, tilde, fullwidth tilde, em dash or en dash, with
        /// optional whitespace around each. Groups 1 and 2 capture the two numbers. The Regex
        /// attribute on ProjectedAreaRange uses the same pattern without the groups, so text in
        /// that shape always gets through the match step here.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex AreaRangeRegex =
            new System.Text.RegularExpressions.Regex(
                @"^\s*(\d+(?:\.\d+)?)\s*[-~～—–]\s*(\d+(?:\.\d+)?)\s*$",
                System.Text.RegularExpressions.RegexOptions.CultureInvariant);

        [ConfigType("General", "常规", "通常"), Multilingual("Number", "编号", "番号"), ShowOnColumn(false)]
        public int ID { get; set; }

        string _name;
        [ConfigType("General", "常规", "通常"), Multilingual("Name", "名称", "名前"), ShowOnColumn(true)]
        public string Name
        {
            get
            {
                // Lazy default. A null name reads as "ProjectedAreaVDI" and is stored on the first
                // get.
                if (_name == null) _name = "ProjectedAreaVDI";
                return _name;
            }
            set { _name = value; }
        }

        [ConfigType("General", "常规", "通常"),
         Multilingual("Projected Area (e.g. 100-300)", "投影面积", "投影面積（例：100-300）"),
         NotAllowNothing,
         Regex(@"^\s*\d+(?:\.\d+)?\s*[-~～—–]\s*\d+(?:\.\d+)?\s*$"),
         ShowOnColumn(true)]
        public string ProjectedAreaRange { get; set; }

        [ConfigType("General", "常规", "通常"),
         Multilingual("Roughness VDI", "粗糙度", "粗さVDI"),
         SingleFromStrings("RoughnesBase"),
         ShowOnColumn(false)]
        public string Roughness { get; set; }

        /// <summary>
        /// Both ends of the range are included. For "100-300", the values 100 and 300 return true
        /// and 300.5 returns false. Two configs that share an end point, such as "100-300" and
        /// "300-500", both contain 300. An unparsable or reversed range always returns false.
        /// </summary>
        public bool Contains(double projectedArea)
        {
            double minimum, maximum;
            return TryGetRange(out minimum, out maximum)
                && projectedArea >= minimum
                && projectedArea <= maximum;
        }

        public bool TryGetRange(out double minimum, out double maximum)
        {
            // The out parameters must be assigned on every path. If the first number parses but
            // the second fails, minimum keeps its parsed value while maximum is 0, so callers
            // should rely on the return value.
            minimum = 0;
            maximum = 0;
            System.Text.RegularExpressions.Match match =
                AreaRangeRegex.Match(ProjectedAreaRange ?? string.Empty);
            // InvariantCulture makes '.' the decimal separator whatever the machine locale, so
            // "12.5-40" parses as 12.5 to 40 even where the locale uses a comma. AllowDecimalPoint
            // is enough because the regex groups hold only digits and a dot.
            if (!match.Success
                || !double.TryParse(match.Groups[1].Value,
                    System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.CultureInfo.InvariantCulture, out minimum)
                || !double.TryParse(match.Groups[2].Value,
                    System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.CultureInfo.InvariantCulture, out maximum))
                return false;
            // A reversed range such as "300-100" parses into minimum 300 and maximum 100 but
            // returns false, so Contains rejects every area for it.
            return minimum <= maximum;
        }

        public object Clone()
        {
            return PubClass.Clone<ProjectedAreaVdiConfig>(this);
        }
    }

    /// <summary>
    /// A material specification entry made of an ID, a name, a spec text, a material pattern and an
    /// inventory flag.
    /// </summary>
    [Serializable]
    [Multilingual("Standard material specifications", "标准材料规格", "標準材料仕様")]
    public class StandardMaterialSpecConfig : iClone
    {
        [ConfigType("General", "常规", "通常"), Multilingual("Number", "编号", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// Backing field. A null value makes the getter store and return "Standard".
        /// </summary>
        string _name;
        [ConfigType("General", "常规", "通常"), Multilingual("Name", "名称", "お名前")]
        [ShowOnColumn(true)]
        public string Name
        {
            get
            {
                if (_name==null)
                {
                    _name = "Standard";
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        [ConfigType("Standard", "标准件", "標準部品")]
        [Multilingual("Spec(20*20)", "规格(20*20)", "仕様(20*20)")]
        [ShowOnColumn(true)]
        public string Spec { get; set; }

        [ConfigType("Standard", "标准件", "標準部品")]
        [Multilingual("Material (regular expression)", "材料(正则表达式)", "材料(正規表現)")]
        [DormeTia.SingleFromStrings("ElectrodeMaterialsBaseInformation", true)]
        [ShowOnColumn(true)]
        public string MaterialReg { get; set; }

        [ConfigType("Standard", "标准件", "標準部品")]
        [Multilingual("Inventory", "有库存", "在庫があります")]
        [ShowOnColumn(true)]
        public bool IsInventory { get; set; }
        public object Clone()
        {

            // Copies the entry through PubClass.Clone<T>, like the other config classes.
            return PubClass.Clone<StandardMaterialSpecConfig>(this);
        }
    }
}
