/*
 * Defines the settings for generating electrode check points. ElectrodeCheckPointTemplate inherits
 * the face-exclusion thresholds of CheckPointExcludeFaceConfig and adds options, distances, count
 * limits, face color IDs and a list of ColorToleranceTemplate entries. Most properties carry
 * ConfigType and Multilingual attributes that group and label them in several languages, and many
 * also carry range or color-ID attributes. Both template classes give Name a lazily assigned
 * default and copy themselves through PubClass.Clone. All three classes are marked Serializable,
 * and the CMM direction is stored through a public int field so that its enum property can be left
 * out of XML output.
 */
using DormeTia;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    /// <summary>
    /// Unlike the program template, ID starts at 0 here. The exclusion thresholds come from the
    /// base class, so one instance carries both the exclusion settings and the check-point
    /// settings.
    /// </summary>
    [MultilingualAttribute(    "Electrode check point Template",
       "电极检测点模板", "Electrode check point Template", "電極検出点テンプレート")]
    [global::System.Serializable]
    public class ElectrodeCheckPointTemplate : CheckPointExcludeFaceConfig, iClone
    {
        [ConfigType(    "General",
            "常规", "General", "通常")]
        [Multilingual(    "Number",
          "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        private string _name;

        [ConfigType(    "General",
                "常规", "General", "通常")]
        [Multilingual(    "Name",
              "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // A null name is replaced with "CheckPoint" and stored on first read, while an
                // empty string is returned unchanged.
                if (_name == null)
                {
                    _name = "CheckPoint";
                }
                return _name;
            }
            set { _name = value; }
        }


        /// <summary>
        /// Reads the _name field rather than Name, so the lazy default is bypassed. A null or empty
        /// name falls back to base.ToString, which gives the full type name because
        /// CheckPointExcludeFaceConfig has no override. Only a non-empty name is returned as text.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(_name))
            {
                return base.ToString();
            }
            else
                return Name;
        }


        /// <summary>
        /// Copying goes through PubClass.Clone, the same call that ColorToleranceTemplate and
        /// ElectrodeProgramTemplate make.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// This is the only property in the class without a ConfigType attribute. The constructor
        /// assigns an empty list, so a freshly constructed instance starts with an empty collection
        /// rather than null.
        /// </summary>
        [Multilingual(    "Color tolerance template",
      "颜色公差模板", "Color tolerance template", "カラー公差テンプレート")]
        public List<ColorToleranceTemplate> ColorToleranceTemplates { get; set; }


        [ConfigType(    "Option",
            "选项", "Option", "オプション")]
        [Multilingual(  "Z-axis datum plane spark gap deduction",
        "Z轴基准面扣火花间隙", "Z-axis datum plane spark gap deduction", "Z 軸基準面でスパークギャップを取ります")]
        public bool IsZAxisDatumPlaneSparkGapDeduction { get; set; }

        [ConfigType(    "Option",
                   "选项", "Option", "オプション")]
        [Multilingual(  "Default Electrode without fixture measurement",
          "默认电极无夹具测量", "Default Electrode without fixture measurement", "デフォルト電極に治具がない")]
        public bool IsDefaultElectrodeWithoutFixtureMeasurement { get; set; }

        [ConfigType(    "Option",
                   "选项", "Option", "オプション")]
        [Multilingual(  "Add datum measurement points without fixtures.",
        "添加无夹具的基准测量点", "Add datum measurement points without fixtures.", "クランプなしの基準測定点を追加する")]
        public bool IsNotFixtureAddBaseFacePoint { get; set; }


        [ConfigType(    "Option", "选项", "Option", "オプション")]
        [Multilingual(  "Measuring needle rotation angle prompt information", "测量针转角度提示信息", "測針回転角度のヒント情報")]
        public bool IsMeasuringNeedleRotationAnglePromptInformation { get; set; }

        [ConfigType(    "Option", "选项", "オプション")]
        [Multilingual(  "Automatic point taking for wire cutting electrodes (manual setting of excluded surface color is required)",
            "线割电极自动取点(需手动设置排除面颜色)", "ワイヤーカット電極の自動測定点取得（手動で除外面の色を設定する必要があります）")]
        public bool IsAutoPointTakingForWireCutElectrode { get; set; }


        /// <summary>
        /// XmlIgnore makes XML serialization skip this enum view and write the public int field
        /// below instead, so the stored value is a plain number. The getter casts without checking,
        /// so any stored integer comes back as an enum value even when no named member matches it.
        /// </summary>
        [ConfigType(    "Option", "选项", "Option", "オプション")]
        [Multilingual(  "Measurement base direction of electrodes without fixtures (Server system configuration)",
            "电极无夹具测量基准方向(1=左下角,2=右下角,3=左上角,4=右上角)(服务端系统配置)", "電極の無治具測定基準方向(サーバー側システム設定)")]
        [XmlIgnore]
        public WithoutFixtureCheckCmmDirectionEnum WithoutFixtureCheckCmmDirection
        { get { return (WithoutFixtureCheckCmmDirectionEnum)_WithoutFixtureCheckCmmDirection; } set { _WithoutFixtureCheckCmmDirection = (int)value; } }

        /// <summary>
        /// Backing store for WithoutFixtureCheckCmmDirection, public so that XmlSerializer writes
        /// and reads it. It starts at 0, while the Chinese label lists codes 1 to 4 for the four
        /// corners.
        /// </summary>
        public int _WithoutFixtureCheckCmmDirection = 0;

        [ConfigType(    "Option", "选项", "Option", "オプション")]
        [Multilingual(  "Electrode reverse side point taking", "电极倒扣面取点", "電極の逆さ面から点を取得する")]
        public bool IsElectrodeReverseSidePointTaking { get; set; }

        [ConfigType(    "Option", "选项", "Option", "オプション")]
        [Multilingual(  "CMM probe rack automatically changes the probe", "CMM针架自动更换测针"
           , "CMM針台の自動交換プローブ")]
        public bool IsAutomaticReplacementOfProbeStylus { get; set; }

        /// <summary>
        /// When a template is read with XmlSerializer, the constructor and these initializers run
        /// first, so any element absent from the document keeps its default here (for example,
        /// "D1-40").
        /// </summary>
        [ConfigType(    "General", "常规", "General", "通常")]
        [Multilingual(  "Default probe stylus", "默认探测针名称", "Default probe stylus", "デフォルトの探針名")]
        [ShowOnColumn(false)]
        public string DefaultProbeStylus { get; set; } = "D1-40";


        [ConfigType(    "General", "常规", "General", "通常")]
        [Multilingual(    "Template Name",
            "模板名称", "Template Name", "テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string TemplateName { get; set; } = @"\application\ElectrodeCheckPin.prt";


        /// <summary>
        /// The distance defaults in this group are 2, 1.5, 2, 1.5 and 0.5. They are plain doubles
        /// with no range attribute, so nothing at this level rejects zero or negative values.
        /// </summary>
        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "Datum plane, EDM Z point to edge distance",
            "基准平面,EDM Z碰数点到边的距离", "Datum plane, EDM Z point to edge distance", "基準面、EDM Zの接触点から辺までの距離")]
        public double DatumPlaneEDMZPointToEdgeDistance { get; set; } = 2;


        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "Datum plane, Check point to edge distance",
            "基准平面,检测点到边的距离", "Datum plane, Check point to edge distance", "基準面、検出点からエッジまでの距離")]
        public double DatumPlaneCheckPointToEdgeDistance { get; set; } = 1.5;

        [ConfigType(    "General",
            "常规", "General", "通常")]
        [Multilingual(    "Datum side, Check point to edge distance",
        "基准侧面,检测点到边的距离", "Datum side, Check point to edge distance", "基準側面、検出点からエッジまでの距離")]
        public double DatumSideCheckPointToEdgeDistance { get; set; } = 2;

        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "Datum side, Check point to top edge distance",
            "基准侧面,检测点到顶边的距离", "Datum side, Check point to top edge distance", "基準側面、チェックポイントから上端までの距離")]
        public double DatumSideCheckPointToTopEdgeDistance { get; set; } = 1.5;

        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "Default retreat distance",
             "默认回退点距离", "Default retreat distance", "デフォルトのフォールバックポイント間隔")]
        public double DefaultRetreatDistance { get; set; } = 0.5;


        /// <summary>
        /// IsAllShapeFaces starts false, while IsSpecifyFaceColor and IsSimpleShapeFaces start
        /// true. These are independent bools, and nothing in this class makes them mutually
        /// exclusive.
        /// </summary>
        [ConfigType(    "Option",
                    "选项", "Option", "オプション")]
        [Multilingual(    "All shapes of faces",
              "所有形体面", "All shapes of faces", "全ての形体面")]
        public bool IsAllShapeFaces { get; set; } = false;


        [ConfigType(    "Option",
                    "选项", "Option", "オプション")]
        [Multilingual(    "Specify face color",
            "指定面颜色", "Specify face color", "顔色を指定します")]
        public bool IsSpecifyFaceColor { get; set; } = true;

        [ConfigType(    "Option",
                    "选项", "Option", "オプション")]
        [Multilingual(    "Simple shapes of faces",
             "简单外形面", "Simple shapes of faces", "簡単な外形面")]
        public bool IsSimpleShapeFaces { get; set; } = true;


        [ConfigType(    "Option",
                    "选项", "Option", "オプション")]
        [Multilingual(    "EDM automatic centering Z touch point.",
            "EDM自动分中Z碰数点", "EDM automatic centering Z touch point.", "EDM 自動センタリング Z タッチポイント")]
        public bool IsEDMAutomaticMiddleZPoint { get; set; } = true;


        [ConfigType(    "Option",
                   "选项", "Option", "オプション")]
        [Multilingual(  "Automatic rotation angle of measuring needle", "测量针自动旋转角度", "Automatic rotation angle of measuring needle"
            , "測定針の自動回転角度")]
        public bool IsAutoRotationAngleOfMeasuringNeedle { get; set; } = true;

        /// <summary>
        /// The counts in the Limit group are plain ints with no range attribute. They default to
        /// 800 points overall, 4 per cylindrical face and 6 per conical face.
        /// </summary>
        [ConfigType(    "Limit",
                    "限制", "Limit", "リミット")]
        [Multilingual(  "Limit the number of check points", "限制检测点数量", "Limit the number of check points", "検査ポイントの数を制限する")]
        public int LimitTheNumberCheckPoints { get; set; } = 800;


        [ConfigType(    "Limit",
                    "限制", "Limit", "リミット")]
        [Multilingual(  "Number of check points on cylindrical surface", "圆柱面检测点数量", "Number of check points on cylindrical surface"
            , "円柱面の検出点の数")]
        public int NumbeOfCheckPointsOnCylindricalSurface { get; set; } = 4;


        [ConfigType(    "Limit",
                    "限制", "Limit", "リミット")]
        [Multilingual(  "Number of check points on conical surface", "圆锥面检测点数量", "Number of check points on conical surface", "円錐面の検出点の数")]
        public int NumbeOfCheckPointsOnConicalSurface { get; set; } = 6;


        /// <summary>
        /// MultiPointStartArea, MultiPointDistance and NumberOfMultiPointsOnOneFace default to 500,
        /// 30 and 4. Because they are ints, a fractional area or distance cannot be stored.
        /// </summary>
        [ConfigType(    "Limit",
                    "限制", "Limit", "リミット")]
        [Multilingual(    "Multi-point starting area",
        "多点起始面积", "Multi-point starting area", "複数ポイント出発エリア")]
        public int MultiPointStartArea { get; set; } = 500;


        [ConfigType(    "Limit",
                "限制", "Limit", "リミット")]
        [Multilingual(    "Multi-point distance",
            "多点距离", "Multi-point distance", "多点間の距離")]
        public int MultiPointDistance { get; set; } = 30;

        [ConfigType(    "Limit",
                    "限制", "Limit", "リミット")]
        [Multilingual(    "The number of multiple points on one face",
            "一个面多个点数量", "The number of multiple points on one face", "1つの面に複数の点の数")]
        public int NumberOfMultiPointsOnOneFace { get; set; } = 4;


        /// <summary>
        /// Every color property in this group shares IntegerDoubleRange(0, 216, 0, true, 1) and
        /// MtNXColorID with ColorOfExclusionSurface and FaceColor. This one defaults to 211.
        /// </summary>
        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Display the color of the point",
            "显示点的颜色", "Display the color of the point", "ドットの色を表示します")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int PointTagColor { get; set; } = 211;


        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Uncreated points for the shape, prompt face color",
            "型体未创建点，提示面颜色", "Uncreated points for the shape, prompt face color", "形状の未作成ポイント,プロンプトの顔色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int UncreatedPointsFaceColor { get; set; } = 186;


        /// <summary>
        /// This property and its Specify 1 and Specify 2 variants all default to 170, so until they
        /// are changed, all three hold the same color ID.
        /// </summary>
        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Electrode shape fiting face color",
            "电极型体接触面颜色", "Electrode shape fiting face color", "電極型体接触面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int ElectrodeShapeFitingFaceColor { get; set; } = 170;


        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Electrode shape fiting face color Specify 1",
            "电极型体接触面颜色指定1", "Electrode shape fiting face color Specify 1", "電極型体接触面の色指定1")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int ElectrodeShapeFitingFaceColor1 { get; set; } = 170;


        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Electrode shape fiting face color Specify 2",
            "电极型体接触面颜色指定2", "Electrode shape fiting face color Specify 2", "電極型体接触面の色指定2")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int ElectrodeShapeFitingFaceColor2 { get; set; } = 170;


        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Part shape fiting face color",
            "零件接触面颜色", "Part shape fiting face color", "部品接触面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int PartFitingFaceColor { get; set; } = 181;


        /// <summary>
        /// The fine, rough and semi-finish colors default to 80, 90 and 100, so the three face
        /// kinds of a multi-body electrode start with distinct IDs.
        /// </summary>
        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Fine face color (Multi bodies electrode)",
            "精工面颜色(多齿电极)", "Fine face color (Multi bodies electrode)", "細い工面の色(多体電極)")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int FineFaceColor { get; set; } = 80;


        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Rough face color",
            "粗工面颜色(多齿电极)", "Rough face color (Multi bodies electrode)", "粗工面の色(多体電極)")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int RoughFaceColor { get; set; } = 90;


        [ConfigType(    "Specify face color",
                    "指定面颜色", "Specify face color", "顔色を指定します")]
        [Multilingual(    "Semi finish face color",
            "中工面颜色(多齿电极)", "Semi finish face color (Multi bodies electrode)", "中工面の色(多体電極)")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int SemiFinishFaceColor { get; set; } = 100;


        /// <summary>
        /// Only the list needs explicit set-up here. Every other property has an initializer or its
        /// type's default, and Name fills itself in on first read.
        /// </summary>
        public ElectrodeCheckPointTemplate()
        {
            this.ColorToleranceTemplates = new List<ColorToleranceTemplate>();
        }
    }


    /// <summary>
    /// 排除面配置类
    /// </summary>
    [global::System.Serializable]
    public class CheckPointExcludeFaceConfig
    {
        /// <summary>
        /// 圆面的最小半径
        /// </summary>
        [ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [Multilingual("Minimum radius of a circle",
            "圆面的最小半径", "Minimum radius of a circle", "円形面の最小半径")]
        [IntegerDoubleRange(0, 100, 3, false, 1)]
        public double MinRadiusCircularFace { get; set; } = 0.5;


        /// <summary>
        /// 垂直面最小角度
        /// </summary>
        [ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [Multilingual("Minimum angle of vertical face",
            "垂直面最小角度", "Minimum angle of vertical face", "垂直面の最小角度")]
        [IntegerDoubleRange(0, 100, 3, false, 1)]
        public double MinAngleOfVerticalFace { get; set; } = -2;


        /// <summary>
        /// 面的最小面积
        /// </summary>
        [ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [Multilingual("Minimum area of face mm²",
            "面的最小面积mm²", "Minimum area of face mm²", "ポリゴンの最小面積 mm²")]
        [IntegerDoubleRange(0, 100, 3, false, 1)]
        public double MinAreaOfFace { get; set; } = 3;


        /// <summary>
        /// Like the other doubles in this base class, this property is inherited unchanged by
        /// ElectrodeCheckPointTemplate, which adds no overrides. Its 0.5 default matches
        /// MinRadiusCircularFace.
        /// </summary>
        [ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [Multilingual("Minimum distance from point to edge",
            "点到边的最小距离", "Minimum distance from point to edge", "点から辺までの最小距離")]
        [IntegerDoubleRange(0, 100, 3, false, 1)]
        public double MinDistanceFromPointToEdge { get; set; } = 0.5;


        /// <summary>
        /// Defaults to color ID 145 and uses the same range and MtNXColorID attributes as the color
        /// properties of the derived template.
        /// </summary>
        [ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [Multilingual("Color of exclusion surface",
            "排除面的颜色", "Color of exclusion surface", "排除面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        public int ColorOfExclusionSurface { get; set; } = 145;


        /// <summary>
        /// The only int threshold in the base class, declared with IntegerDoubleRange(0, 99999, 0,
        /// true, 1). It defaults to 5000.
        /// </summary>
        [ConfigType("Exclusion surface", "排除面", "Exclusion surface", "除外面")]
        [Multilingual("Maximum number of faces for entities",
            "实体的面最大数量", "Maximum number of faces for entities", "エンティティの面の最大数")]
        [IntegerDoubleRange(0, 99999, 0, true, 1)]
        public int MaxNumberOfFacesForEntities { get; set; } = 5000;
    }

    /// <summary>
    /// One entry of ElectrodeCheckPointTemplate.ColorToleranceTemplates, pairing a face color ID
    /// with an upper and a lower tolerance. ID, FaceColor and both tolerances start at 0.
    /// </summary>
    [global::System.Serializable]
    [MultilingualAttribute(    "Color tolerance template",
   "颜色公差模板", "Color tolerance template", "カラー公差テンプレート")]
    public class ColorToleranceTemplate : iClone
    {
        [ConfigType(    "General",
                "常规", "General", "通常")]
        [Multilingual(    "Number",
          "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        private string _name;

        [ConfigType(    "General",
                "常规", "General", "通常")]
        [Multilingual(    "Name",
              "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            get
            {
                // Follows the same lazy pattern as the other templates: a null name reads back as
                // "Face type" and is stored.
                if (_name == null)
                {
                    _name = "Face type";
                }
                return _name;
            }
            set { _name = value; }
        }


        public object Clone()
        {
            return PubClass.Clone(this);
        }

        /// <summary>
        /// FaceColor and the two tolerances are the only members of this class marked
        /// ShowOnColumn(true), while ID and Name carry false.
        /// </summary>
        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "Face color",
              "面颜色", "Face color", "顔の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [MtNXColorID]
        [ShowOnColumn(true)]
        public int FaceColor { get; set; }

        /// <summary>
        /// Both tolerances are unconstrained doubles. Nothing in this class orders
        /// Tolerance_Maximum against Tolerance_Minimum or limits their sign.
        /// </summary>
        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "upper tolerance",
              "上公差", "upper tolerance", "公差を上げる")]
        [ShowOnColumn(true)]
        public double Tolerance_Maximum { get; set; }


        [ConfigType(    "General",
                    "常规", "General", "通常")]
        [Multilingual(    "lower tolerance",
              "下公差", "lower tolerance", "下の公差")]
        [ShowOnColumn(true)]
        public double Tolerance_Minimum { get; set; }
    }
}
