/*
 * Defines the full electrode check point template. It inherits every exclusion-face threshold and
 * IsExclusionSurfaceColor, then adds an identity, a list of color tolerance entries, on/off
 * options, distances from datum edges, point-count limits and the colors that classify electrode
 * and part faces. Most members are auto-properties with initializers, grouped by the DormeTia
 * category attributes into General, Option, Limit and Specify face color. Only three members hold
 * logic. Name substitutes a default when it is null. The direction property maps an enum onto a
 * public int field, and that field is what XML serialization stores. LimitTheNumberCheckPoints
 * clamps its value and warns through a message box.
 */
using DormeTia;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GalnoZo.Config
{
    /// <summary>
    /// Serializable like its base, so the inherited exclusion settings and the fields below are
    /// kept in one object.
    /// </summary>
    [Serializable]
    [MultilingualAttribute("Electrode check point Template", "电极检测点模板", "Electrode check point Template", "電極検出点テンプレート")]
    public class ElectrodeCheckPointTemplate : CheckPointExcludeFaceConfig, iClone
    {

        /// <summary>
        /// ID has no initializer and stays 0 until something assigns it.
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Number", "编号", "Number", "番号")]
        [DormeTia.ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// A null value means no name was assigned; the getter below turns it into the default on
        /// the first read.
        /// </summary>
        private string _name = null;
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Name", "名称", "Name", "お名前")]
        [DormeTia.ShowOnColumn(false)]
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    // Storing the default in the field changes what ToString returns. Before Name
                    // is first read, a null field gives the type name; after that read, it gives
                    // "CheckPoint".
                    _name = "CheckPoint";
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Reads the field rather than Name so the default is not triggered. A null or empty name
        /// therefore shows the type name ("GalnoZo.Config.ElectrodeCheckPointTemplate"), not
        /// "CheckPoint", because the base class does not override ToString.
        /// </summary>
        public override string ToString()
        {
            // An empty name also falls back to the type name here, while Name itself would return
            // the empty string, because the getter replaces only null.
            if (string.IsNullOrEmpty(_name)) 
            {
                return base.ToString();
            }
            return Name;
        }


        /// <summary>
        /// Copying is left entirely to PubClass.Clone for this type. The result is typed object, so
        /// callers cast it back before use.
        /// </summary>
        public object Clone()
        {
            return PubClass.Clone<ElectrodeCheckPointTemplate>(this);
        }

        /// <summary>
        /// Each entry ties one face color to an upper and a lower tolerance. The constructor
        /// creates the list empty, but the public setter can still replace it with another list or
        /// with null.
        /// </summary>
        [DormeTia.MultilingualAttribute("Color tolerance template", "颜色公差模板", "Color tolerance template", "カラー公差テンプレート")]
        public List<ColorToleranceTemplate> ColorToleranceTemplates { get; set; }


        /// <summary>
        /// The option flags from here down to the probe-rack flag have no initializer, so they
        /// start false. The later flags state their own defaults.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Z-axis datum plane spark gap deduction", "Z轴基准面扣火花间隙", "Z-axis datum plane spark gap deduction", "Z 軸基準面でスパークギャップを取ります")]
        public bool IsZAxisDatumPlaneSparkGapDeduction { get; set; }

        /// <summary>
        /// The fixture-related flags are independent booleans, and nothing in this class makes
        /// adding datum points depend on the no-fixture default.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Default Electrode without fixture measurement", "默认电极无夹具测量", "Default Electrode without fixture measurement", "デフォルト電極に治具がない")]
        public bool IsDefaultElectrodeWithoutFixtureMeasurement { get; set; }

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Add datum measurement points without fixtures.", "添加无夹具的基准测量点", "Add datum measurement points without fixtures.", "クランプなしの基準測定点を追加する")]
        public bool IsNotFixtureAddBaseFacePoint { get; set; }

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Measuring needle rotation angle prompt information", "测量针转角度提示信息", "測針回転角度のヒント情報")]
        public bool IsMeasuringNeedleRotationAnglePromptInformation { get; set; }


        /// <summary>
        /// Starts false. Its label asks for the exclusion-face color to be set by hand, which is
        /// the inherited ColorOfExclusionSurface setting.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "オプション")]
        [DormeTia.MultilingualAttribute("Automatic point taking for wire cutting electrodes (manual setting of excluded surface color is required)", "线割电极自动取点(需手动设置排除面颜色)", "ワイヤーカット電極の自動測定点取得（手動で除外面の色を設定する必要があります）")]
        public bool IsAutoPointTakingForWireCutElectrode { get; set; }


        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this enum property; it writes and reads the public
        /// int field below instead. The property only casts to and from that field, and the cast
        /// does not check that the stored number is a defined enum member.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Measurement base direction of electrodes without fixtures (Server system configuration)", "电极无夹具测量基准方向(1=左下角,2=右下角,3=左上角,4=右上角)(服务端系统配置)", "電極の無治具測定基準方向(サーバー側システム設定)")]
        [XmlIgnore]
        public WithoutFixtureCheckCmmDirectionEnum WithoutFixtureCheckCmmDirection {
            get { return (WithoutFixtureCheckCmmDirectionEnum)_WithoutFixtureCheckCmmDirection; }
            set { _WithoutFixtureCheckCmmDirection = (int)value; }
        }
        /// <summary>
        /// The field starts at 0 and is public so that XML serialization picks it up. Renaming it
        /// would change the element name that XmlSerializer writes and expects.
        /// </summary>
        public int _WithoutFixtureCheckCmmDirection = 0;


        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Electrode reverse side point taking", "电极倒扣面取点", "電極の逆さ面から点を取得する")]
        public bool IsElectrodeReverseSidePointTaking { get; set; }

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("CMM probe rack automatically changes the probe", "CMM针架自动更换测针", "CMM針台の自動交換プローブ")]
        public bool IsAutomaticReplacementOfProbeStylus { get; set; }

        /// <summary>
        /// The default stylus name is a plain string. The property itself accepts any text,
        /// whatever choices the attribute metadata offers.
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Default probe stylus", "默认探测针名称", "Default probe stylus", "デフォルトの探針名")]
        [DormeTia.SingleFromStrings("BasicProbeStylus", true)]
        [DormeTia.ShowOnColumn(false)]
        public string DefaultProbeStylus { get; set; } = "D1-40";

        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Delete local export files after uploading", "上传成功后删除本地导出文件", "アップロード成功後にローカルのエクスポートファイルを削除する")]
        public bool DeleteLocalExportFilesAfterUpload { get; set; } = false;

        /// <summary>
        /// The default path starts with a backslash and has no drive, so it is not a rooted path.
        /// The code that reads it decides what it is relative to.
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Template Name", "模板名称", "Template Name", "テンプレート名")]
        [DormeTia.ShowOnColumn(false)]
        [DormeTia.FilePath]
        public string TemplateName { get; set; } = "\\application\\ElectrodeCheckPin.prt";

        /// <summary>
        /// The datum edge distances default to 2 or 1.5. None of them carry range metadata, so any
        /// double is accepted, including zero or a negative value.
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Datum plane, EDM Z point to edge distance", "基准平面,EDM Z碰数点到边的距离", "Datum plane, EDM Z point to edge distance", "基準面、EDM Zの接触点から辺までの距離")]
        public double DatumPlaneEDMZPointToEdgeDistance { get; set; } = 2;

        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Datum plane, Check point to edge distance", "基准平面,检测点到边的距离", "Datum plane, Check point to edge distance", "基準面、検出点からエッジまでの距離")]
        public double DatumPlaneCheckPointToEdgeDistance { get; set; } = 1.5;

        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Datum side, Check point to edge distance", "基准侧面,检测点到边的距离", "Datum side, Check point to edge distance", "基準側面、検出点からエッジまでの距離")]
        public double DatumSideCheckPointToEdgeDistance { get; set; } = 2;

        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Datum side, Check point to top edge distance", "基准侧面,检测点到顶边的距离", "Datum side, Check point to top edge distance", "基準側面、チェックポイントから上端までの距離")]
        public double DatumSideCheckPointToTopEdgeDistance { get; set; } = 1.5;

        /// <summary>
        /// The retreat distance defaults to 0.5 and, like the edge distances, is stored without any
        /// bounds check.
        /// </summary>
        [DormeTia.ConfigType("General", "常规", "General", "通常")]
        [DormeTia.MultilingualAttribute("Default retreat distance", "默认回退点距离", "Default retreat distance", "デフォルトのフォールバックポイント間隔")]
        public double DefaultRetreatDistance { get; set; } = 0.5;

        /// <summary>
        /// The three face-selection flags start as all faces off, specified colors on and simple
        /// shapes on. The class does not make them exclusive, so any combination can be saved.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("All shapes of faces", "所有形体面", "All shapes of faces", "全ての形体面")]
        public bool IsAllShapeFaces { get; set; } = false;

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        public bool IsSpecifyFaceColor { get; set; } = true;

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Simple shapes of faces", "简单外形面", "Simple shapes of faces", "簡単な外形面")]
        public bool IsSimpleShapeFaces { get; set; } = true;

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("EDM automatic centering Z touch point.", "EDM自动分中Z碰数点", "EDM automatic centering Z touch point.", "EDM 自動センタリング Z タッチポイント")]
        public bool IsEDMAutomaticMiddleZPoint { get; set; } = true;

        /// <summary>
        /// Starts true, while the related rotation-angle prompt flag above starts false.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Automatic rotation angle of measuring needle", "测量针自动旋转角度", "Automatic rotation angle of measuring needle", "測定針の自動回転角度")]
        public bool IsAutoRotationAngleOfMeasuringNeedle { get; set; } = true;

        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Save PMI point labels", "保留PMI点标签", "Save PMI point labels","PMI点ラベルを保持する")]
        public bool IsSavePmiPoint { get; set; } = false;

        /// <summary>
        /// Unlike the other color fields, its range metadata starts at 1 rather than 0. It shares
        /// the default 211 with PointTagColor.
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("PMI label color", "PMI标签颜色", "PMI label color","PMIラベルの色")]
        [IntegerDoubleRange(1, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int PmiLabelColor { get; set; } = 211;

        /// <summary>
        /// 启用直接读取保存的测量点至当前数据
        /// </summary>
        [DormeTia.ConfigType("Option", "选项", "Option", "オプション")]
        [DormeTia.MultilingualAttribute("Directly load saved check points", "直接读取旧点位", "Directly load saved check points", "保存済み検出点を直接読み込む")]
        public bool IsDirectlyLoadSavedCheckPoint { get; set; } = false;

        /// <summary>
        /// Creating the list here, rather than leaving it null, lets callers add tolerance entries
        /// to a new template at once. All other defaults come from property initializers, which run
        /// before this body.
        /// </summary>
        public ElectrodeCheckPointTemplate()
        {
            ColorToleranceTemplates = new List<ColorToleranceTemplate>();
        }

        /// <summary>
        /// The backing field is given 800 directly, so the default never passes through the
        /// clamping setter.
        /// </summary>
        private int _limitTheNumberCheckPoints  = 800;
        /// <summary>
        /// 限制检测点数量，默认800个，不能大于850
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("Limit the number of check points(Shall not exceed 850)", "限制检测点数量（不能大于850）", "Limit the number of check points", "検査ポイントの数を制限する（850を超えてはならない）")]
        [DormeTia.IntegerDoubleRange(0, 850, 0, true, 1)]
        public int LimitTheNumberCheckPoints
        {
            get => _limitTheNumberCheckPoints;
            // Out-of-range values are clamped rather than rejected. Assigning 900 shows a warning
            // box and stores 850, assigning -5 stores 0 with no message, and 850 or 0 pass
            // unchanged. The message box is modal, so the assignment does not return until the
            // user closes it. This applies to any code that sets the property, including
            // XmlSerializer when it loads a value above 850.
            set { 
                if (value > 850)
                {
                    MessageBox.Show("限制检测点数量不能大于850，已自动修正为850！", "输入提醒", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _limitTheNumberCheckPoints = 850;
                }
                else if(value < 0)
                {
                    _limitTheNumberCheckPoints = 0;
                }
                else
                {
                    _limitTheNumberCheckPoints = value;
                }
            }
        }
        /// <summary>
        /// 圆柱面的检测 点数量
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("Number of check points on cylindrical surface", "圆柱面检测点数量", "Number of check points on cylindrical surface", "円柱面の検出点の数")]
        public int NumbeOfCheckPointsOnCylindricalSurface { get; set; } = 4;

        /// <summary>
        /// 圆锥面的检测 点数量
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("Number of check points on conical surface", "圆锥面检测点数量", "Number of check points on conical surface", "円錐面の検出点の数")]
        public int NumbeOfCheckPointsOnConicalSurface { get; set; } = 6;

        /// <summary>
        /// 多点起始面积
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("Multi-point starting area", "多点起始面积", "Multi-point starting area", "複数ポイント出発エリア")]
        public int MultiPointStartArea { get; set; } = 500;

        /// <summary>
        /// 此参数表示每1000单位到每50单位之间的插值。
        /// 默认30，表示 确保每隔约30mm会加入一个多点
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("Multi-point distance", "多点距离", "Multi-point distance", "多点間の距離")]
        public int MultiPointDistance { get; set; } = 30;

        /// <summary>
        /// 一个面的多点数量
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("The number of multiple points on one face", "一个面多个点数量", "The number of multiple points on one face", "1つの面に複数の点の数")]
        public int NumberOfMultiPointsOnOneFace { get; set; } = 4;

        /// <summary>
        /// 同一基准面/基准边的测点，最小间距(mm)，仅对面上的测点具有作用，固定点/0件无效果
        /// </summary>
        [DormeTia.ConfigType("Limit", "限制", "Limit", "リミット")]
        [DormeTia.MultilingualAttribute("Minimum spacing on the same datum face (mm)", "同一基准面/基准边测点最小间距(mm)", "Minimum spacing on the same datum face (mm)", "同一基準面上の検査点最小距離(mm)")]
        [DormeTia.IntegerDoubleRange(0, 100, 3, false, 0.10)]
        public double MinDistanceBetweenCheckPoints { get; set; } = 1.5;


        //  颜色相关参数：同一色系色块可指定同一测量类型
        /// <summary>
        /// 同一基准面/基准边展示点色块颜色
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Display the color of the point", "显示点的颜色", "Display the color of the point", "ドットの色を表示します")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int PointTagColor { get; set; } = 211;

        /// <summary>
        /// 型体未创建点，提示面颜色
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Uncreated points for the shape, prompt face color", "型体未创建点，提示面颜色", "Uncreated points for the shape, prompt face color", "形状の未作成ポイント,プロンプトの顔色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int UncreatedPointsFaceColor { get; set; } = 186;

        /// <summary>
        /// 电极型体接触面颜色
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Electrode shape fiting face color", "电极型体接触面颜色", "Electrode shape fiting face color", "電極型体接触面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int ElectrodeShapeFitingFaceColor { get; set; } = 170;


        /// <summary>
        /// 电极型体接触面颜色指定1
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Electrode shape fiting face color Specify 1", "电极型体接触面颜色指定1", "Electrode shape fiting face color Specify 1", "電極型体接触面の色指定1")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int ElectrodeShapeFitingFaceColor1 { get; set; } = 170;


        /// <summary>
        /// 电极型体接触面颜色指定2
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Electrode shape fiting face color Specify 2", "电极型体接触面颜色指定2", "Electrode shape fiting face color Specify 2", "電極型体接触面の色指定2")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int ElectrodeShapeFitingFaceColor2 { get; set; } = 170;



        /// <summary>
        /// 零件接触面颜色
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Part shape fiting face color", "零件接触面颜色", "Part shape fiting face color", "部品接触面の色")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int PartFitingFaceColor { get; set; } = 181;

        /// <summary>
        /// 精工面颜色，多齿电极
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Fine face color (Multi bodies electrode)", "精工面颜色(多齿电极)", "Fine face color (Multi bodies electrode)", "細い工面の色(多体電極)")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int FineFaceColor { get; set; } = 80;

        /// <summary>
        /// 粗工面颜色，多齿电极
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Rough face color", "粗工面颜色(多齿电极)", "Rough face color (Multi bodies electrode)", "粗工面の色(多体電極)")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int RoughFaceColor { get; set; } = 90;


        /// <summary>
        /// 中工面颜色，多齿电极
        /// </summary>
        [DormeTia.ConfigType("Specify face color", "指定面颜色", "Specify face color", "顔色を指定します")]
        [DormeTia.MultilingualAttribute("Semi finish face color", "中工面颜色(多齿电极)", "Semi finish face color (Multi bodies electrode)", "中工面の色(多体電極)")]
        [IntegerDoubleRange(0, 216, 0, true, 1)]
        [DormeTia.MtNXColorID]
        public int SemiFinishFaceColor { get; set; } = 100;

    }
}
