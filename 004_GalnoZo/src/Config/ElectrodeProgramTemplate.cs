/*
 * Holds the settings of one electrode programming template: its name and number, stock offsets,
 * shortcut keys, engraving text layout, face-analysis colors, programming options and tool library
 * bindings. Each property carries attributes that give its group and its label in four languages,
 * and some attributes name a loader class as the source of its allowed choices. Most defaults are
 * constants. AutoScheme and the four tool library bindings instead take their defaults from
 * CAM.CamConfigData.Config the first time they are read, so that configuration must be loaded
 * before those getters run. The nested loader classes build the choice lists, and two of them also
 * provide the construction-time defaults for the spark gap method and the program group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DormeTia;

namespace GalnoZo.Config;

/*电极编程-模板*/
[Serializable]
[Multilingual("Electrode Program Template", "电极编程模板", "Electrode Program Template", "電極プログラミングテンプレート")]
public class ElectrodeProgramTemplate : iClone
{
    #region 常规-基础

    /// <summary>
    /// Backing field for Name. It stays null until a caller assigns a value or Name is first read,
    /// at which point the getter fills it.
    /// </summary>
    string _name;

    /*名称*/
    [ConfigType("General", "常规", "General", "通常")]
    [Multilingual("Name", "名称", "Name", "お名前")]
    [ShowOnColumn(false)]
    public string Name
    {
        // Lazy getter: the first read on a null field stores the fallback, so later reads return
        // the cached string.
        get
        {
            // Only null counts as unset. An empty string assigned by a caller is kept and returned
            // unchanged.
            if (_name == null)
            {
                // The fallback is written into the field, not just returned. After one read the
                // object holds "Program", and serializing Name through this getter writes that
                // value out.
                _name = "Program";
            }
            // From here on, the returned value is either the caller's value or the cached
            // fallback, never null.
            return _name;
        }
        // Assigning null does not clear the name for good: the next read stores and returns
        // "Program" again.
        set { _name = value; }
    }
    /*编号*/
    [ConfigType("General", "常规", "General", "通常")]
    [Multilingual("Number", "编号", "Number", "番号")]
    [ShowOnColumn(false)]
    public int ID { get; set; } = 1;
    /// <summary>
    /// Backing field for AutoScheme. Null means no scheme has been chosen yet, and the getter then
    /// resolves one from the global CAM configuration.
    /// </summary>
    string _autoScheme;
    /*自动方案*/
    [ConfigType("General", "常规", "General", "通常")]
    [Multilingual("Auto Scheme", "自动方案", "Auto Scheme", "自動プラン")]
    [SingleFromCallList(typeof(LoadManufacturingSchemeName))]
    [ShowOnColumn(false)]
    public string AutoScheme
    {
        // Unlike the constant defaults in this class, this default depends on
        // CAM.CamConfigData.Config. That configuration therefore has to be available at the first
        // read, not merely when the template is constructed.
        get
        {
            // The null check runs on every read. Once a name is cached, the configuration is no
            // longer consulted.
            if (_autoScheme == null)
            {
                // Takes the name of the first manufacturing scheme, which is also the first entry
                // LoadManufacturingSchemeName lists, so at least one scheme must be configured
                // when this runs. Later edits to the scheme list do not change a name already
                // cached here.
                _autoScheme = CAM.CamConfigData.Config.ManufacturingSchemes[0].Name;
            }
            // Returns the cached or caller-set scheme name; the getter does not check that this
            // name still exists in the configuration.
            return _autoScheme;
        }
        // Assigning null resets the choice, and the next read picks the first scheme name from
        // whatever list is current then.
        set { _autoScheme = value; }
    }
    /*电极图层*/
    [ConfigType("General", "常规", "General", "通常")]
    [Multilingual("Electrode Layer", "电极图层", "Electrode Layer", "電極レイヤー")]
    [ShowOnColumn(false)]
    public int ElectrodeLayer { get; set; } = 1;
    /*曲面抬高默认偏移量*/
    [ConfigType("General", "常规", "General", "通常")]
    [Multilingual("Surface Offset Default Value", "曲面抬高默认偏移量", "Surface Offset Default Value", "曲面オフセットデフォルト値")]
    [ShowOnColumn(false)]
    public double SurfaceOffsetDefaultValue { get; set; } = 0;

    #endregion

    #region 常规-毛坯

    /*ZM+*/
    [ConfigType("Stock Offset", "毛坯偏置", "Stock Offset", "ストックオフセット")]
    [Multilingual("ZM+", "ZM+", "ZM+", "ZM+")]
    [ShowOnColumn(false)]
    public double ZM_Plus { get; set; }
    /*ZM-*/
    [ConfigType("Stock Offset", "毛坯偏置", "Stock Offset", "ストックオフセット")]
    [Multilingual("ZM-", "ZM-", "ZM-", "ZM-")]
    [ShowOnColumn(false)]
    public double ZM_Minus { get; set; }
    /*XM+*/
    [ConfigType("Stock Offset", "毛坯偏置", "Stock Offset", "ストックオフセット")]
    [Multilingual("XM+", "XM+", "XM+", "XM+")]
    [ShowOnColumn(false)]
    public double XM_Plus { get; set; } = 2.5;
    /*XM-*/
    [ConfigType("Stock Offset", "毛坯偏置", "Stock Offset", "ストックオフセット")]
    [Multilingual("XM-", "XM-", "XM-", "XM-")]
    [ShowOnColumn(false)]
    public double XM_Minus { get; set; } = 2.5;
    /*YM+*/
    [ConfigType("Stock Offset", "毛坯偏置", "Stock Offset", "ストックオフセット")]
    [Multilingual("YM+", "YM+", "YM+", "YM+")]
    [ShowOnColumn(false)]
    public double YM_Plus { get; set; } = 2.5;
    /*YM-*/
    [ConfigType("Stock Offset", "毛坯偏置", "Stock Offset", "ストックオフセット")]
    [Multilingual("YM-", "YM-", "YM-", "YM-")]
    [ShowOnColumn(false)]
    public double YM_Minus { get; set; } = 2.5;

    #endregion

    #region 常规-快捷键

    /*隐藏*/
    [ConfigType("Shortcut Key", "快捷键", "Shortcut Key", "ショートカットキー")]
    [Multilingual("Hide", "隐藏", "Hide", "隠す")]
    [SingleFromCallList(typeof(ShortcutKey))]
    [ShowOnColumn(false)]
    public string HideShortcutKey { get; set; } = "F3";
    /*动态圆*/
    [ConfigType("Shortcut Key", "快捷键", "Shortcut Key", "ショートカットキー")]
    [Multilingual("Dynamic Circle", "动态圆", "Dynamic Circle", "ダイナミックサークル")]
    [SingleFromCallList(typeof(ShortcutKey))]
    [ShowOnColumn(false)]
    public string DynamicCircleShortcutKey { get; set; } = "";

    #endregion

    #region 常规-刻字

    /*字体类型名称*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Font Type Name", "字体类型名称", "Font Type Name", "フォントの種類名")]
    [SingleFromList("Name", "Name", typeof(FontData), "Fonts")]
    [ShowOnColumn(false)]
    public string FontTypeName { get; set; }
    /*字体颜色*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Font Color", "字体颜色", "Font Color", "フォントの色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    [ShowOnColumn(false)]
    public string FontColor { get; set; } = "216";
    /*刻字深度*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Depth", "刻字深度", "Engraving Depth", "刻字の深さ")]
    [ShowOnColumn(false)]
    public double FontWidth { get; set; } = 0.08;
    /*刻字距外边缘距离*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Outer Edge Clearance", "刻字距外边缘距离", "Engraving Outer Edge Clearance", "刻印の外縁距離")]
    [ShowOnColumn(false)]
    public double FontMargin { get; set; } = 0.2;
    /*刻字最大字体高度*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Maximum Engraving Font Height", "刻字最大字体高度", "Maximum Engraving Font Height", "刻印の最大文字高さ")]
    [ShowOnColumn(false)]
    public double FontMaxHeight { get; set; } = 1.65;
    /*刻字最小字体高度*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Minimum Engraving Font Height", "刻字最小字体高度", "Minimum Engraving Font Height", "刻印の最小文字高さ")]
    [ShowOnColumn(false)]
    public double FontMinHeight { get; set; } = 0.5;
    /*刻字字号*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Font Size", "刻字字号", "Engraving Font Size", "刻字の文字サイズ")]
    [ShowOnColumn(false)]
    public double FontSize { get; set; } = 3.5;
    /*刻字宽高比*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Font Aspect Ratio", "刻字宽高比", "Engraving Font Aspect Ratio", "刻字のアスペクト比")]
    [ShowOnColumn(false)]
    public double FontAspectRatio { get; set; } = 1;
    /*刻字字距系数*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Font Spacing Factor", "刻字字距系数", "Engraving Font Spacing Factor", "刻字の文字間隔係数")]
    [ShowOnColumn(false)]
    public double FontSpacingFactor { get; set; } = 0;
    /*刻字行距系数*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Font Line Spacing Factor", "刻字行距系数", "Engraving Font Line Spacing Factor", "刻字の行間隔係数")]
    [ShowOnColumn(false)]
    public double FontLineSpacingFactor { get; set; } = 1;
    /*刻字角度*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Font Angle", "刻字角度", "Engraving Font Angle", "刻字の角度")]
    [ShowOnColumn(false)]
    public double FontAngle { get; set; } = 0;
    /*刻字图层*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Font Layer", "刻字图层", "Engraving Font Layer", "刻字のレイヤー")]
    [ShowOnColumn(false)]
    public int FontLayer { get; set; } = 1;
    /*刻字范围*/
    public int _ElectrodeProgramEngravingRange = 7;
    /// <summary>
    /// The stored form of EngravingRange is the public int field above. XmlSerializer writes public
    /// fields, while XmlIgnore excludes this property. The field's default of 7 has all three low
    /// bits set.
    /// </summary>
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Scope of engraving content", "刻字内容范围", "Scope of engraving content", "彫刻可能な文字範囲")]
    [MultipleFromEnum(true)]
    [XmlIgnore] public ElectrodeProgramEngravingRangeType EngravingRange
    {
        // Reading masks the stored int to its low three bits before the cast, so higher bits never
        // reach callers. For example, 15 written into the XML by hand comes back as 15 & 7 = 7.
        get => (ElectrodeProgramEngravingRangeType)(_ElectrodeProgramEngravingRange & 7);
        // Writing applies the same mask, so only bits 1, 2 and 4 survive. Setting an enum value of
        // 12 (binary 1100) stores 12 & 7 = 4.
        set => _ElectrodeProgramEngravingRange = (int)value & 7;
    }
    /*刻字距形体距离*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Engraving Body Clearance", "刻字距形体距离", "Engraving Body Clearance", "刻印の形状距離")]
    [ShowOnColumn(false)]
    public double FontMinMargin { get; set; } = 2.5;
    /*两侧空间不足时自动寻找两行刻字位置*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Find Space for Two-line Engraving", "两侧空间不足时自动寻找两行刻字位置", "Find Space for Two-line Engraving", "両側に空間がない場合は二行の刻印位置を探す")]
    [ShowOnColumn(false)]
    public bool AutoFindTwoLineEngravingSpace { get; set; } = true;
    /*刻字出错时保留工序供手动调整*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Keep Engraving for Manual Adjustment", "刻字出错时保留工序供手动调整", "Keep Engraving for Manual Adjustment", "刻印エラー時に工程を残して手動調整する")]
    [ShowOnColumn(false)]
    public bool KeepEngravingOnError { get; set; } = false;
    /*电极标识粗加工*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Electrode Identification Rough Work", "电极标识粗加工", "Electrode Identification Rough Work", "電極識別の粗加工")]
    [ShowOnColumn(false)]
    public string EleRough { get; set; } = "R";
    /*电极标识中加工*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Electrode Identification Semi Finish Work", "电极标识中加工", "Electrode Identification Semi Finish Work", "電極識別で加工")]
    [ShowOnColumn(false)]
    public string EleSemiFinish { get; set; } = "S";
    /*电极标识精加工*/
    [ConfigType("Electrode Engraving", "电极刻字", "Electrode Engraving", "電極の刻印")]
    [Multilingual("Electrode Identification Finish Work", "电极标识精加工", "Electrode Identification Finish Work", "電極識別の精加工")]
    [ShowOnColumn(false)]
    public string EleFinish { get; set; } = "F";

    #endregion

    #region 常规-分析设置

    /*自动分析*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Automatic Analysis", "自动分析", "Automatic Analysis", "自動解析")]
    [ShowOnColumn(false)]
    public bool AutoAnalysis { get; set; } = false;
    /*陡峭面/非陡峭面分界角度(°)*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Steep/Shallow Angle(°)", "陡峭面/非陡峭面分界角度(°)", "Steep/Shallow Angle(°)", "急斜面/緩斜面境界角度(°)")]
    [ShowOnColumn(false)]
    public double SteepShallowAngle { get; set; } = 60;
    /*顶面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Top Face Color", "顶面颜色", "Top Face Color", "頂面の色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int TopFaceColor { get; set; } = 108;
    /*陡峭面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Steep Face Color", "陡峭面颜色", "Steep Face Color", "急斜面の色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int SteepFaceColor { get; set; } = 36;
    /*非陡峭面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Shallow Face Color", "非陡峭面颜色", "Shallow Face Color", "緩斜面の色 ")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int ShallowFaceColor { get; set; } = 103;
    /*垂直面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Vertical Face Color", "垂直面颜色", "Vertical Face Color", "垂直面の色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int VerticalFaceColor { get; set; } = 211;
    /*基准面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Datum Plane Color", "基准面颜色", "Datum Face Color", "データムプレーンの色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int DatumFaceColor { get; set; } = 143;
    /*基准侧面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Datum Side Color", "基准侧面颜色", "Datum Side Color", "データム側面の色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int DatumSideColor { get; set; } = 168;
    /*底面颜色*/
    [ConfigType("Analysis Settings", "分析设置", "Analysis Settings", "解析設定")]
    [Multilingual("Bottom Face Color", "底面颜色", "Bottom Face Color", "底面の色")]
    [IntegerDoubleRange(0, 216)]
    [MtNXColorID]
    public int BottomFaceColor { get; set; } = 181;

    #endregion

    #region 常规-编程配置

    /*批量编程完成后自动后处理*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Auto Post-process After Batch Programming", "批量编程完成后自动后处理", "Auto Post-process After Batch Programming", "バッチプログラミング完了後に自動ポスト処理")]
    [ShowOnColumn(false)]
    public bool AutoPostProcessAfterBatchProgramming { get; set; } = false;
    /*Z方向不跟系统设置*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Z Axis Does Not Follow System Settings", "Z轴不跟系统设置", "Z Axis Does Not Follow System Settings", "Z軸システム設定に従わない")]
    [ShowOnColumn(false)]
    public bool ZNotFollowSystem { get; set; } = true;
    /*Z方向基准平面减火花间隙*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Z Axis Datum Plane, Reduce Spark Gap", "Z轴基准平面,减火花间隙", "Z Axis Datum Plane, Reduce Spark Gap", "Z軸基準面、火花ギャップ削減")]
    [ShowOnColumn(false)]
    public bool ZDatumPlaneReduceSparkGap { get; set; } = true;
    /*基准台四周减火花间隙*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Datum Platform Surround, Reduce Spark Gap", "基准台四周,减火花间隙", "Datum Platform Surround, Reduce Spark Gap", "基準台周囲、火花ギャップ削減")]
    [ShowOnColumn(false)]
    public bool DatumPlatformSurroundReduceSparkGap { get; set; } = false;
    /*MCS自动旋转*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Auto Rotate MCS -90 When Y Width > X Length", "Y方向宽度大于X方向长度MCS自动旋转-90", "Auto Rotate MCS -90 When Y Width > X Length", "Y方向幅がX方向長さより大きい場合、MCS自動回転-90")]
    [ShowOnColumn(false)]
    public bool MCSAutoRotate { get; set; } = true;
    /*平刀负余量扣刀*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Flat Tool Negative Stock Cut", "平刀负余量扣刀", "Flat Tool Negative Stock Cut", "フラット工具負素材量カット")]
    [ShowOnColumn(false)]
    public bool FlatToolNegativeStockCut { get; set; } = true;
    /*开粗平刀不扣刀*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Flat Tool No Cut for Roughing", "开粗平刀不扣刀", "Flat Tool No Cut for Roughing", "荒加工フラット工具カットなし")]
    [ShowOnColumn(false)]
    public bool RoughingFlatToolNoCut { get; set; } = true;
    /*偏刀名字显示火花位*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Display Spark Gap in Offset Tool Name", "偏刀名字显示火花位", "Display Spark Gap in Offset Tool Name", "オフセット工具名に火花ギャップ表示")]
    [ShowOnColumn(false)]
    public bool DisplaySparkGap { get; set; } = true;
    /*圆鼻刀骗刀同步缩小R角*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("For a spherical mill when performing  tool offset, the R angle should be reduced synchronously", "圆鼻刀骗刀同步缩小R角", "For a spherical mill when performing  tool offset, the R angle should be reduced synchronously", "ボールエンドミルで工具補正を適用する際は、R角も連動して縮小させてください")]
    [ShowOnColumn(false)]
    public bool SphericalMillR { get; set; } = true;
    /*电极刻字字符开始数*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Electrode Engraving Character Start Number", "电极刻字字符开始数", "Electrode Engraving Character Start Number", "電極レイヤー")]
    [ShowOnColumn(false)]
    public int StartNumber { get; set; } = 0;
    /*粗工程序群组名*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Rough Operation Group Name", "粗工程序群组名", "Rough Operation Group Name", "荒加工工程グループ名")]
    [ShowOnColumn(false)]
    public string RoughOperationGroupName { get; set; } = "R";
    /*中工程序群组名*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Semi-Finish Operation Group Name", "中工程序群组名", "Semi-Finish Operation Group Name", "中加工工程グループ名")]
    [ShowOnColumn(false)]
    public string SemiFinishOperationGroupName { get; set; } = "S";
    /*精工程序群组名*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Finish Operation Group Name", "精工程序群组名", "Finish Operation Group Name", "仕上げ加工工程グループ名")]
    [ShowOnColumn(false)]
    public string FinishOperationGroupName { get; set; } = "F";
    /*基准面保护*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Datum Plane Protection", "基准面保护", "Datum Plane Protection", "基準面保護")]
    [ShowOnColumn(false)]
    public double DatumPlaneProtection { get; set; } = 0.05;
    /*火花间隙默认加工方式*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Default Spark Gap Machining Method", "火花间隙默认加工方式", "Default Spark Gap Machining Method", "火花ギャップデフォルト加工方式")]
    [SingleFromCallList(typeof(LoadSparkGap))]
    [ShowOnColumn(false)]
    public string DefaultSparkGapMachiningMethod { get; set; } = LoadSparkGap.LoadDataStaticMethod()[0];
    /*默认程序组*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Default Program Group", "默认程序组", "Default Program Group", "デフォルト工程グループ")]
    [SingleFromCallList(typeof(LoadProgramGroup))]
    [ShowOnColumn(false)]
    public string DefaultProgramGroup { get; set; } = LoadProgramGroup.LoadDataStaticMethod()[0];
    /*MCS偏置Z*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("MCS Offset Z", "MCS偏置Z", "MCS Offset Z", "MCSオフセットZ")]
    [ShowOnColumn(false)]
    public double MCSOffsetZ { get; set; } = 0;
    /*电极毛坯层*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Electrode Stock Layer", "电极毛坯层", "Electrode Stock Layer", "電極素材レイヤー")]
    [ShowOnColumn(false)]
    public int ElectrodeStockLayer { get; set; } = 31;
    /*电极辅助体层*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Electrode Auxiliary Body Layer", "电极辅助体层", "Electrode Auxiliary Body Layer", "電極補助体レイヤー")]
    [ShowOnColumn(false)]
    public int ElectrodeAuxiliaryBodyLayer { get; set; } = 32;
    /*电极偏置Z毛坯层*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Electrode Offset Z Stock Layer", "电极偏置Z毛坯层", "Electrode Offset Z Stock Layer", "電極オフセットZ素材レイヤー")]
    [ShowOnColumn(false)]
    public int ElectrodeOffsetZStockLayer { get; set; } = 33;
    /*编程加火花位补正值（R）*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Programming Spark Gap Compensation R", "编程加火花位补正值（R）", "Programming Spark Gap Compensation R", "プログラミング火花ギャップ補正値R")]
    [ShowOnColumn(false)]
    public double ProgrammingSparkGapCompensationR { get; set; } = 0;
    /*编程加火花位补正值（S）*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Programming Spark Gap Compensation S", "编程加火花位补正值（S）", "Programming Spark Gap Compensation S", "プログラミング火花ギャップ補正値S")]
    [ShowOnColumn(false)]
    public double ProgrammingSparkGapCompensationS { get; set; } = 0;
    /*编程加火花位补正值（F）*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Programming Spark Gap Compensation F", "编程加火花位补正值（F）", "Programming Spark Gap Compensation F", "プログラミング火花ギャップ補正値F")]
    [ShowOnColumn(false)]
    public double ProgrammingSparkGapCompensationF { get; set; } = 0;
    /*复制区域面后提示*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Prompt After Copying Cut Area Faces", "复制区域面后提示", "Prompt After Copying Cut Area Faces", "領域面コピー後のプロンプト")]
    [ShowOnColumn(false)]
    public bool PromptOnCopyCutAreaFaces { get; set; } = true;
    /*粘贴区域面后提示*/
    [ConfigType("Programming Configuration", "编程配置", "Programming Configuration", "プログラミング構成")]
    [Multilingual("Prompt After Pasting Cut Area Faces", "粘贴区域面后提示", "Prompt After Pasting Cut Area Faces", "領域面貼り付け後のプロンプト")]
    [ShowOnColumn(false)]
    public bool PromptOnPasteCutAreaFaces { get; set; } = true;

    #endregion

    #region 常规-刀库绑定

    /// <summary>
    /// Backing field for GenCuToolLibrary. It stays null until the property is set or first read.
    /// </summary>
    string _genCuToolLibrary;
    /*普通机(铜)*/
    [ConfigType("Tool Library Binding", "刀库绑定", "Tool Library Binding", "ツールライブラリバインド")]
    [Multilingual("General Machine(Copper)", "普通机(铜)", "General Machine(Copper)", "普通機(銅)")]
    [SingleFromCallList(typeof(LoadToolLibraryName))]
    [ShowOnColumn(false)]
    public string GenCuToolLibrary
    {
        // Same lazy pattern as AutoScheme, but the default comes from
        // CAM.CamConfigData.Config.ToolLibrarys and is cached in the field on first read.
        get
        {
            // Only null triggers the lookup, so an empty name assigned by a caller is returned as
            // is.
            if (_genCuToolLibrary == null)
            {
                // The default is the library at position 1 of the configured list, so that list
                // needs at least two entries when this first runs.
                _genCuToolLibrary = CAM.CamConfigData.Config.ToolLibrarys[1].Name;
            }
            // Returns the cached name; no check is made that the library still exists.
            return _genCuToolLibrary;
        }
        // A null assignment makes the next read fall back to position 1 again.
        set { _genCuToolLibrary = value; }
    }
    /// <summary>
    /// Backing field for GenGrToolLibrary, resolved lazily in the same way as the other bindings.
    /// </summary>
    string _genGrToolLibrary;
    /*普通机(石墨)*/
    [ConfigType("Tool Library Binding", "刀库绑定", "Tool Library Binding", "ツールライブラリバインド")]
    [Multilingual("General Machine(Graphite)", "普通机(石墨)", "General Machine(Graphite)", "普通機(グラファイト)")]
    [SingleFromCallList(typeof(LoadToolLibraryName))]
    [ShowOnColumn(false)]
    public string GenGrToolLibrary
    {
        // The first read with a null field resolves a default from the configured tool libraries;
        // later reads return the cached value.
        get
        {
            // The null test is the only condition, so any non-null value, even one naming a
            // removed library, is kept.
            if (_genGrToolLibrary == null)
            {
                // Defaults to position 6, so seven or more libraries must be configured.
                // HSGrToolLibrary uses the same position, so both graphite bindings start out
                // naming the same library.
                _genGrToolLibrary = CAM.CamConfigData.Config.ToolLibrarys[6].Name;
            }
            // Returns either the caller's value or the position-6 default cached above.
            return _genGrToolLibrary;
        }
        // Setting null re-arms the lookup for the next read.
        set { _genGrToolLibrary = value; }
    }
    /// <summary>
    /// Backing field for HSCuToolLibrary. Null means the default has not been resolved yet.
    /// </summary>
    string _hSCuToolLibrary;
    /*高速机(铜)*/
    [ConfigType("Tool Library Binding", "刀库绑定", "Tool Library Binding", "ツールライブラリバインド")]
    [Multilingual("High Speed Machine(Copper)", "高速机(铜)", "High Speed Machine(Copper)", "高速機(銅)")]
    [SingleFromCallList(typeof(LoadToolLibraryName))]
    [ShowOnColumn(false)]
    public string HSCuToolLibrary
    {
        // Lazy default for the high-speed copper binding, following the same read-then-cache order
        // as the general machine getters.
        get
        {
            // Only an unset field consults the configuration.
            if (_hSCuToolLibrary == null)
            {
                // Defaults to the first library in the list, position 0, so at least one library
                // must exist when this runs.
                _hSCuToolLibrary = CAM.CamConfigData.Config.ToolLibrarys[0].Name;
            }
            // Returns the cached or assigned library name.
            return _hSCuToolLibrary;
        }
        // A null assignment makes the next read return position 0's name again.
        set { _hSCuToolLibrary = value; }
    }
    /// <summary>
    /// Backing field for HSGrToolLibrary, filled on first read like the other bindings.
    /// </summary>
    string _hSGrToolLibrary;
    /*高速机(石墨)*/
    [ConfigType("Tool Library Binding", "刀库绑定", "Tool Library Binding", "ツールライブラリバインド")]
    [Multilingual("High Speed Machine(Graphite)", "高速机(石墨)", "High Speed Machine(Graphite)", "高速機(グラファイト)")]
    [SingleFromCallList(typeof(LoadToolLibraryName))]
    [ShowOnColumn(false)]
    public string HSGrToolLibrary
    {
        // Lazy default for the high-speed graphite binding.
        get
        {
            // As with the others, only null is treated as unset.
            if (_hSGrToolLibrary == null)
            {
                // Uses position 6, the same entry as GenGrToolLibrary, so the two graphite
                // bindings share a default until one is changed.
                _hSGrToolLibrary = CAM.CamConfigData.Config.ToolLibrarys[6].Name;
            }
            // Returns the cached or assigned name.
            return _hSGrToolLibrary;
        }
        // Setting null re-arms the position-6 lookup.
        set { _hSGrToolLibrary = value; }
    }

    #endregion

    /// <summary>
    /// Meets the iClone contract by returning a copy typed as object, so callers holding only the
    /// interface can duplicate a template.
    /// </summary>
    public object Clone()
    {
        // Delegates to the generic Clone<ElectrodeProgramTemplate> helper. Lazily filled fields go
        // to that helper in whatever state they are in at the time of the call, null or resolved.
        return this.Clone<ElectrodeProgramTemplate>();
    }
    /// <summary>
    /// Choice source named by the SingleFromCallList attribute on AutoScheme.
    /// </summary>
    public class LoadManufacturingSchemeName
    {
        /// <summary>
        /// Static, so it can be called through the type given in the attribute without creating an
        /// instance.
        /// </summary>
        public static List<string> LoadDataStaticMethod()
        {
            // Builds a new list of scheme names from the current configuration on each call, in
            // configuration order. Duplicate names are kept. Its first entry matches the
            // AutoScheme default.
            return CAM.CamConfigData.Config.ManufacturingSchemes.Select(s => s.Name).ToList();
        }
    }
    /// <summary>
    /// Choice source for the four tool library binding properties.
    /// </summary>
    public class LoadToolLibraryName
    {
        /// <summary>
        /// Static entry point called through the type named in the attributes.
        /// </summary>
        public static List<string> LoadDataStaticMethod()
        {
            // Projects each configured tool library to its name in list order. The positions 0, 1
            // and 6 used by the binding getters refer to this same order.
            return CAM.CamConfigData.Config.ToolLibrarys.Select(s => s.Name).ToList();
        }
    }
    /// <summary>
    /// Fixed choice list for DefaultSparkGapMachiningMethod. Unlike the configuration-driven
    /// loaders, it does not depend on CAM.CamConfigData.
    /// </summary>
    public class LoadSparkGap
    {
        /// <summary>
        /// Returns a new list on each call, so callers can modify the result without affecting
        /// later calls.
        /// </summary>
        public static List<string> LoadDataStaticMethod()
        {
            // Order matters: the property initializer takes element 0, so every newly constructed
            // template starts with "NegativeStock". Reordering this list changes that default.
            return new List<string> { "NegativeStock", "NegativeTool", "NegativeTool_Z" };
        }
    }
    /// <summary>
    /// Fixed choice list for DefaultProgramGroup.
    /// </summary>
    public class LoadProgramGroup
    {
        /// <summary>
        /// Called both as the choice source and once per construction by the DefaultProgramGroup
        /// initializer.
        /// </summary>
        public static List<string> LoadDataStaticMethod()
        {
            // Element 0, "Tool", becomes the initial DefaultProgramGroup of each new template, so
            // the order of the two entries decides the default.
            return new List<string> { "Tool", "Electrode" };
        }
    }
}
