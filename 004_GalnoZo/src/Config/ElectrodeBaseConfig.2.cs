/*
 * Holds the settings for electrode and datum base creation as one serializable object: layer
 * numbers, naming codes, base heights and sizes, clamping heights, colors, option switches, output
 * offsets, and the lists of tolerance, spark gap, fixture, standard material spec and face color
 * entries. Most settings are auto-properties with an initializer default, carrying attributes that
 * place them in a category, label them in several languages and, for many numeric ones, give a
 * range. Several enum settings are XmlIgnore properties that cast to and from public int fields,
 * so stored XML carries the integers rather than the enum names. Two read-only properties pick the
 * default fixture template and the default spark gap template from their lists by name, and fall
 * back to the first entry. The constructor creates all five lists empty, the Name and BaseMinSize
 * getters correct bad values when read, and Clone hands the copy to a generic Clone extension.
 */
using Mapster;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极配置表
    /// </summary>
    [Serializable]
    [Multilingual("Electrode Base Template", "电极基准台模板", "Electrode Base Template", "電極ベンチテンプレート")]
    public class ElectrodeBaseConfig : iClone
    {
        #region 常规
        /// <summary>
        /// ID has no initializer, so a new instance starts at 0. No member of this class assigns it
        /// or checks it, so any uniqueness it needs must be kept by the code that creates and
        /// stores these configs.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }
        /// <summary>
        /// Name is held in _name but never reads back as null, because the getter puts a fixed
        /// default in place of null before it returns.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            // The getter writes to the field as a side effect. After the first read of a null
            // name, the default is stored in _name, and every later read returns the same stored
            // string. XmlSerializer also reads public getters, so a saved config never holds a
            // null name.
            get
            {
                // Only null starts the replacement. Any other string, including one the caller set
                // on purpose, comes back exactly as it was set.
                if (_name == null)
                {
                    // Example: new ElectrodeBaseConfig().Name returns this default. Setting Name =
                    // null and then reading Name also returns it.
                    _name = "ElectrodeBase";
                }
                // By this point _name is non-null on every path, since the branch above has filled
                // it if it was missing.
                return _name;
            }
            // The setter accepts any string, null included, with no check. A null stays in the
            // field only until the next read replaces it.
            set
            {
                // Stores the value as given, with no trimming and no check on length or content.
                _name = value;
            }
        }
        /// <summary>
        /// Private backing field, so XmlSerializer does not write it. Its value is stored and
        /// restored through the public Name property, and therefore through the getter's null
        /// replacement.
        /// </summary>
        private string _name;

        /// <summary>
        /// Initializer defaults like this 10 take effect whenever the parameterless constructor
        /// runs. XmlSerializer builds objects through that constructor, so a setting missing from
        /// older stored XML keeps its initializer value instead of becoming zero.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Copy electrodes to the CAM layer", "复制电极到CAM图层", "Copy electrodes to the CAM layer", "電極CAMレイヤーを複製する")]
        [ShowOnColumn(false)]
        public int CopyElectrodeCamLayer { get; set; } = 10;

        /// <summary>
        /// Unlike ElectrodeStartLayer, this layer number has no range attribute, and nothing in
        /// this class limits the int values it accepts.
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Coordinate Layer", "坐标层", "Coordinate Layer", "座標層")]
        [ShowOnColumn(false)]
        public int CoordinateLayer { get; set; } = 256;
        /// <summary>
        /// 是否电极名称跟图层同步
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("The electrode number is not synchronized with the layer.", "电极编号不跟图层同步", "The electrode number is not synchronized with the layer.", "電極番号はレイヤーと同期しません")]
        public bool IsElectrodeNoSameLayer { get; set; }
        /// <summary>
        /// 上一次使用的火花间隙模板
        /// </summary>
        public ElectrodeGapTemplate LastElectrodeGapTemplate { get; set; }
        /// <summary>
        /// 电极开始图层
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Electrode start layer", "电极开始图层", "Electrode start layer", "電極開始レイヤー")]
        [IntegerDoubleRange(1, 101, 0, true)]
        public int ElectrodeStartLayer { get; set; } = 1;
        /// <summary>
        /// 标准电极代码
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("standard electrode code", "标准电极代码", "standard electrode code", "標準電極コード")]
        public string ElectrodeCode { get; set; } = "E";
        /// <summary>
        /// 车床电极代码
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Lathe electrode code", "车床电极代码", "Lathe electrode code", "旋盤電極コード")]
        public string LatheElectrodeCode { get; set; } = "C";
        /// <summary>
        /// 电极序号格式('00','000')
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Electrode serial number format ('00','000')", "电极序号格式('00','000')", "Electrode serial number format ('00','000')", "電極番号の形式（'00','000'")]
        public string ElectrodeFormatCode { get; set; } = "00";
        /// <summary>
        /// 电极编号连接符(' ','_','-')
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Electrode number connector (space, '_','-')", "电极编号连接符(空格,'_','-')", "Electrode number connector (space, '_','-')", "電極番号コネクタ(スペース、'_'、'-')")]
        public string ElectrodeConnectCode { get; set; } = "_";
        /// <summary>
        /// 电极基准台长宽最小尺寸
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Minimum Base Size", "基准台长宽最小尺寸", "Minimum Base Size", "ベンチマークの長さと幅の最小寸法")]
        [IntegerDoubleRange(10, 100, 0, true)]
        public int BaseMinSize
        {
            // The getter clamps only from below. Values under 10 are raised to 10, which matches
            // the lower bound of the range attribute. Values above 100 are returned as set.
            get
            {
                // Example: after BaseMinSize = 5, a read returns 10. Zero and negative inputs also
                // read as 10. BaseMinSize = 150 reads as 150, because no upper clamp exists here.
                if (_BaseMinSize < 10)
                {
                    // The corrected value is written back to the field, so it stays. A later XML
                    // save stores 10, not the value the caller gave.
                    _BaseMinSize = 10;
                }
                // Whatever the path, the returned value is at least 10.
                return _BaseMinSize;
            }
            // The setter stores any int without checking it. The check happens only on read, so
            // the raw value sits in the field until the first access through the getter.
            set
            {
                // No clamping here. Assigning and then reading at once can therefore give a
                // different number than the one assigned.
                _BaseMinSize = value;
            }
        }
        /// <summary>
        /// The default of 18 is above the floor of 10, so a new instance reads 18 and the getter
        /// leaves it alone.
        /// </summary>
        private int _BaseMinSize = 18;

        /// <summary>
        /// 默认形体拉伸高度
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Defatlt shape extrud height", "默认形体拉伸高度", "Defatlt shape extrud height", "デフォルトのフォームストレッチ高さ")]
        [IntegerDoubleRange(0, 100, 3, false)]
        public double DefatltExtrudHeight { get; set; } = 2;

        /// <summary>
        /// 电极基准台长宽额外加减
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Extra widening on both sides", "基准台两边额外加宽", "Extra widening on both sides", "ベンチマークの両側の追加幅")]
        [IntegerDoubleRange(0, 100, 0, true)]
        public int ExtraWideningOnBothSides { get; set; } = 3;

        /// <summary>
        /// CNC加工备注
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("CNC Machining Remarks", "CNC加工备注", "NC Machining Remarks", "CNC加工ノート")]
        public string ElectrodeNCRemark { get; set; }
        /// <summary>
        /// 放电加工备注
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("EDM Discharge Remarks", "EDM放电备注", "EDM Discharge Remarks", "EDM放電ノート")]
        public string ElectrodeEDMRemark { get; set; }
        /// <summary>
        /// 电极工艺备注
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Electrode Process Remarks", "电极工艺备注", "Electrode Process Remarks", "電極プロセスノート")]
        public string ElectrodeCraft { get; set; }


        /// <summary>
        /// 电极选择类型
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Electrode select type", "电极选择类型", "Electrode select type", "電極選択タイプ")]
        public ElectrodeSelectTypeEnum ElectrdoeSelectType { get; set; }

        /// <summary>
        /// 倒角方向
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Chamfer direction", "基准角方向", "Chamfer direction", "面取り方向")]
        [MultipleFromEnum(true)]
        [XmlIgnore]
        public ChamferDirectionType ChamferDirection
        {
            // The stored int is cast to the enum without a check. An integer that matches no enum
            // member still comes back as that raw numeric value, and no exception is thrown.
            get { return (ChamferDirectionType)_ChamferDirection; }
            // Writing through the property stores the enum's underlying integer. Because the
            // property is XmlIgnore, the public field below is what XML storage reads and writes.
            set { _ChamferDirection = (int)value; }
        }
        /// <summary>
        /// This field is saved in place of the XmlIgnore ChamferDirection property. Its initializer
        /// value 8 is what that property reports until something assigns it. Code may also read or
        /// write the field directly and bypass the property.
        /// </summary>
        public int _ChamferDirection = 8;

        /// <summary>
        /// 使用单基准角方向，如果系统指定按指定的方向倒角，如无则按左下角倒角
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Use single chamfer direction", "使用单基准角方向", "Use single chamfer direction", "シングル面取り方向を使用する")]
        public bool IsUseSingleChamferDirection { get; set; } = true;

        /// <summary>
        /// 电极基准背面透明
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Transparent on the back of the electrode", "电极基准背面透明", "Transparent on the back of the electrode", "電極リファレンス裏面透明")]
        public bool IsTranslucencyOnTheBack { get; set; } = true;

        /// <summary>
        /// 是否启用平面圆角 
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Electrode reference plane fillet", "电极基准平面圆角", "Electrode reference plane fillet", "電極基準面のフィレット")]
        public bool IsDatumPlanFillet { get; set; }
        /// <summary>
        /// 基准台和形体干涉检查
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Datum body interference inspection", "基准台干涉检查", "Datum body interference inspection", "ボディ干渉チェック")]
        public bool IsDatumBodyInterferenceCheck { get; set; } = true;
        /// <summary>
        /// 电极形体干涉检查
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Shape interference inspection", "电极形体干涉检查", "Shape interference inspection", "ボディ干渉チェック")]
        public bool IsShapeInterferenceCheck { get; set; }
        /// <summary>
        /// 生成电极形体干涉体
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Generating electrode body interferometer", "生成电极形体干涉体", "Generating electrode body interferometer", "電極形状の干渉体を生成する")]
        public bool IsGenerateInterferometricBodies { get; set; }
        /// <summary>
        /// 创建电极后关闭图层
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Close layer after electrode creation", "创建电极后关闭图层", "Close layer after electrode creation", "作成後にレイヤーを閉じる")]
        public bool IsCloseTheLayerAfterCreation { get; set; }
        /// <summary>
        /// 创建电极后关闭图层后打开下一个图层
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Create an electrode and then open the next layer.", "创建电极后打开下一个图层", "Create an electrode and then open the next layer.", "電極を作成した後、次のレイヤーを開きます。")]
        public bool IsCreateAnElectrodeAndThenOpenTheNextLayer { get; set; }
        /// <summary>
        /// 检查电极形体倒扣面
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Check the inverted surface of the electrode body", "检查电极形体倒扣面", "Check the inverted surface of the electrode body", "電極体の反転面を検査する")]
        public bool IsShapeCheckTheInvertedHook { get; set; } = true;
        /// <summary>
        /// 生成电极装夹材料实体
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Generating electrode clamping material entity", "生成电极装夹材料实体", "Generating electrode clamping material entity", "電極クランプ材料エンティティを生成する")]
        public bool IsGenerateBaseClampingMaterial { get; set; }
        /// <summary>
        /// 电极备料规格长方向为X
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The length direction of the material size is X", "电极备料规格长方向为X", "The length direction of the material size is X", "材料寸法の長さ方向はXです")]
        public bool IsMaterialLengthBeforWidth { get; set; }
        /// <summary>
        /// 电极基准台刻字面
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Electrode base Carve surface", "电极基准台刻字面", "Electrode base Carve surface", "電極基準台の刻印面")]
        public ElectrodeBaseCarveFaceEnum CarveFaceEnum { get; set; }
        /// <summary>
        /// 异形电极读取其它电极属性
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The non standard electrode reads the attributes of other electrodes", "异形电极读取其它电极属性", "The non standard electrode reads the attributes of other electrodes", "異形電極が他の電極の属性を読み取る")]
        public bool IsReadsOtherElectrodeAttribute { get; set; } = true;
        /// <summary>
        /// 使用前次基准台高度,如果添加了新加工方式，请不要启用
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Use the previous base height", "使用上一次基准台高度", "Use the previous base height", "前回の基準台の高さを使用する")]
        public bool IsUsePreviousBaseHeight { get; set; } = false;
        /// <summary>
        /// 毛坯使用标准规格
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The blank size uses standard spec", "坯料尺寸使用标准规格", "The blank size uses standard spec", "素材の寸法は標準仕様を使用します")]
        public bool IsUseStangardMaterialSpec { get; set; } = false;
        /// <summary>
        /// 毛坯尺寸无标准规格提示
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Prompt for no standard specifications of blank dimensions", "坯料尺寸无标准规格提示", "素材寸法に標準的な仕様がないことの提示")]
        public bool IsPromptNoStangardMaterialSpec { get; set; } = true;
        /// <summary>
        /// 电极夹具刻字
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Engraving on the electrode datum base", "电极基准台刻字", "Engraving on the electrode datum base", "電極基準台に文字を彫る")]
        public bool IsCarveCharacters { get; set; } = false;
        /// <summary>
        /// 默认多齿电极，是否多体电极
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Multi-body electrodes are checked by default", "默认勾选多齿电极", "デフォルトで多歯電極がチェックされています")]
        public bool IsDefaultMulitBody { get; set; } = false;
        /// <summary>
        /// 多体电极火花间隙继承基准台火花间隙值
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The multi-body electrode spark gap inherits the spark gap of the datum base", "多齿电极火花间隙继承基准台火花间隙", "多歯電極スパークギャップは基準台のスパークギャップを継承する")]
        public bool IsMulitBodySparkGapInheritsDatumBase { get; set; } = false;
        /// <summary>
        /// 多体电极生成座标坐标类型 1=坐标标记体对内坐标, 2=坐标标记体对外坐标
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Coordinate type generated by multi-body electrodes", "多齿电极生成坐标类型", "多体電極生成座標タイプ")]
        [XmlIgnore]
        public MultiBodyGenerateCoordEnum DefaultGenerateCoordType
        {
            // Uses the same int-backed pattern as ChamferDirection. The getter casts the stored
            // integer, which starts at 0, and does no range check.
            get => (MultiBodyGenerateCoordEnum)_DefaultGenerateCoordType;
            // The setter keeps only the underlying integer, so the enum property and the field can
            // never disagree.
            set => _DefaultGenerateCoordType = (int)value;
        }
        /// <summary>
        /// The field is public, like the other enum-backing fields in this class. XmlSerializer
        /// handles public members only.
        /// </summary>
        public int _DefaultGenerateCoordType = 0;

        /// <summary>
        /// 电极基准台坐标，是否取整
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Rounding of electrode discharge coordinates", "电极放电坐标取整", "Rounding of electrode discharge coordinates", "電極放電座標の丸め")]
        public bool DefatltCoordinateCenterRounding { get; set; } = true;

        /// <summary>
        /// 毛坯高度默认加1
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Standard blank height increment", "标准毛坯高度增量", "Standard blank height increment", "標準ブランク高さ増分")]
        public bool IsHeightIncrementOfMaterialSize { get; set; } = true;
        /// <summary>
        /// 线割毛坯高度默认加1
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Wire cut material size height increment", "线割毛坯高度增量", "Wire cut material size height increment", "線カットブランク高さ増分")]
        public bool IsHeightIncrementOfMaterialCut { get; set; } = true;
        /// <summary>
        /// 铣通毛坯高度默认加1mm
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("NC Through material size height increment", "铣通毛坯高度增量", "Through material size height increment", "ミリングスルーブランク高さ増分")]
        public bool IsHeightIncrementOfMaterialThrough { get; set; } = true;

        /// <summary>
        /// 默认火花间隙已扣体(只能导出创建后的电极)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Default spark gap offset", "默认火花间隙已扣体", "デフォルトのスパークギャップオフセット")]
        public bool IsDefaultSparkGapOffseet { get; set; } = false;
        /// <summary>
        /// 电极尺寸y大于x向左旋转90度(默认向右旋转-90,服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("If the electrode size y is greater than x, rotate 90 degrees to the left (by default, rotate -90 degrees to the right, server system configuration)", "电极尺寸y大于x向左旋转90度(默认向右旋转-90,服务端系统配置)", "電極サイズyがxより大きい場合は左に90度回転（既定は右に-90度回転,サーバーシステム設定)")]
        public bool IsElectrodeTurnLiftNinety { get; set; } = false;
        /// <summary>
        /// 铣床电极侧铣方向(1=+X,2=+Y,3=-X,4=-Y,服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Electrode CNC side milling direction (1=+X, 2=+Y, 3=-X, 4=-Y, Server system configuration)", "电极CNC侧铣方向(1=+X,2=+Y,3=-X,4=-Y,服务端系统配置)", "電極CNC側面切削方向(1=+X、2=+Y、3=-X、4=-Y,サーバー側システム設定)")]
        [XmlIgnore]
        public ElectordeMillingSideCncDirectionEnum ElectordeMillingSideCncDirection
        {
            get => (ElectordeMillingSideCncDirectionEnum)_ElectordeMillingSideCncDirection;
            set => _ElectordeMillingSideCncDirection = (int)value;
        }
        /// <summary>
        /// Backing integer that is saved in place of the XmlIgnore ElectordeMillingSideCncDirection
        /// property. It starts at 1, and the property reads it through an unchecked cast.
        /// </summary>
        public int _ElectordeMillingSideCncDirection = 1;
        /// <summary>
        /// NX导出电极顺时针旋转角度（0=0，1=90，2=180，3=270,服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("NX exports the electrode rotated clockwise (0=0，1=90，2=180，3=270, Server system configuration)", "NX导出电极顺时针旋转角度（0=0，1=90，2=180，3=270,服务端系统配置)", "NXで電極をエクスポートする時の時計回りの回転角度(0=0、1=90、2=180、3=270、サーバーシステム設定)")]
        [XmlIgnore]
        public ExportElectordeRotatesClockwiseEnum ExportElectordeRotatesClockwise
        {
            // Unchecked cast of the stored integer. Any int kept in the field, defined in the enum
            // or not, comes back as that enum value.
            get => (ExportElectordeRotatesClockwiseEnum)_ExportElectordeRotatesClockwise;
            // Stores the enum's underlying integer in the public field, which is the only form
            // that goes into XML.
            set => _ExportElectordeRotatesClockwise = (int)value;
        }
        /// <summary>
        /// Backing field for ExportElectordeRotatesClockwise. It starts at 0 and is saved in the
        /// property's place because the property is XmlIgnore.
        /// </summary>
        public int _ExportElectordeRotatesClockwise = 0;
        /// <summary>
        /// 电极设计火花位方式(服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Electrode design spark gap method(Server system configuration)", "电极设计火花位方式(服务端系统配置)", "電極設計スパークギャップ方式(サーバー側システム設定)")]
        public DesignOffsetEnums DefaultDesignGapType { get; set; }
        /// <summary>
        /// 仅生成基准台颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Generate only base colors", "仅生成基准台颜色", "Generate only base colors", "ベンチマークカラーのみ生成")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int OnlyDatumColor { get; set; }
        /// <summary>
        /// 紫铜颜色默认是53
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Copper entity default color", "紫铜电极默认颜色", "Copper entity default color", "銅エンティティのデフォルト色")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int DefaultColorCU { get; set; } = 53;

        /// <summary>
        /// 石墨电极默认颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Graphite entity default color", "石墨电极默认颜色", "Graphite entity default color", "グラファイトエンティティのデフォルト色")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int DefaultColorGR { get; set; } = 210;
        /// <summary>
        /// 特殊实体电极颜色，标准电极，公共电极并非普通一个或多个短电极和非放电体
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Special entity color", "特殊实体电极颜色", "Special entity color", "特別なソリッドカラー")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int EleSpecialColor { get; set; }
        /// <summary>
        /// 基准面颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Datum plane color", "基准平面颜色", "Datum plane color", "基準平面の色")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int DatumPlaneColor { get; set; } = 108;
        /// <summary>
        /// 基准侧面颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Datum side plane color", "基准侧面颜色", "Datum side plane color", "基準側面の色")]
        [IntegerDoubleRange(0, 216, 0, true)]
        [MtNXColorID]
        public int DatumSideFaceColor { get; set; } = 211;


        /// <summary>
        /// 默认电极夹具模板
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Default electrode fixture template", "默认电极夹具模板", "Default electrode fixture template", "デフォルトの電極クランプテンプレート")]
        [SingleFromList(Field = "Name", TextField = "Name", DataConfig = typeof(FixtureTemplate), DataList = "FixtureTemplates")]
        public string DefaultFixtureTemplateName { get; set; } = "ThreeR";
        /// <summary>
        /// 默认电极夹具模板
        /// </summary>
        public FixtureTemplate DefaultFixtureTemplate
        {
            // Finds the fixture template named by DefaultFixtureTemplateName, or the first
            // template in the list when no name matches. It is worked out again on every read and
            // has no setter, so XmlSerializer does not store it. Only the name and the list are
            // saved.
            get
            {
                // The name match uses string ==, which is ordinal and case-sensitive, so "threer"
                // does not match "ThreeR". If several templates share the name, the first one in
                // list order wins. FixtureTemplates must be non-null here, because LINQ throws on
                // a null source. The constructor provides an empty list.
                var ft = FixtureTemplates
                    .Where(f => f.Name == DefaultFixtureTemplateName)
                    .FirstOrDefault();

                // A null here means no template in the list has the configured name, for example
                // after a template was renamed or removed.
                if (ft != null)
                {
                    // A match returns that exact template object from the list, not a copy, so
                    // changes made through it change the list's entry.
                    return ft;
                }
                // Fallback example: with templates named A and ThreeR and the default name ThreeR,
                // the result is the second one. With the name X, it is A. With an empty list, it
                // is null, so callers must handle a null template.
                return FixtureTemplates
                    .FirstOrDefault();
            }
        }
        /// <summary>
        /// 夹具透明度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Fixture translucency", "夹具透明度", "Fixture translucency", "クランプの透明度")]
        [IntegerDoubleRange(0, 100, 0, true)]
        public int FixtureTranslucency { get; set; } = 70;
        /// <summary>
        /// 加长杆透明度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Long pole translucency", "加长杆透明度", "Long pole translucency", "延長ロッド透明度")]
        [IntegerDoubleRange(0, 100, 0, true)]
        public int LongPoleTranslucency { get; set; } = 50;
        /// <summary>
        /// EDM机头透明度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("EDM head translucency", "EDM机头透明度", "EDM head translucency", "EDMの頭部の半透明")]
        [IntegerDoubleRange(0, 100, 0, true)]
        public int EDMHeadTranslucency { get; set; } = 50;
        /// <summary>
        /// 是否显示夹具预览
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Show fixture preview", "显示夹具预览", "Show fixture preview", "フィクスチャのプレビューを表示")]
        public bool IsFixturePreview { get; set; } = false;
        /// <summary>
        /// 简易夹具长度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Simple Fixture Length", "简易夹具长度", "Simple Fixture Length", "シンプルなフィクスチャ長さ")]
        public double SimpleFixtureLength { get; set; } = 51;
        /// <summary>
        /// 简易夹具宽度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Simple Fixture Width", "简易夹具宽度", "Simple Fixture Width", "シンプルフィクスチャ幅")]
        public double SimpleFixtureWidth { get; set; } = 51;
        /// <summary>
        /// 简易夹具高度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Simple Fixture Height", "简易夹具高度", "Simple Fixture Height", "シンプルなフィクスチャの高さ")]
        public double SimpleFixtureHeight { get; set; } = 42;

        /// <summary>
        /// 电极备料单边偏移
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Material size unilateral offset distance", "毛坯单边偏置距离", "Material size unilateral offset distance", "ブランクストック、片側オフセット距離")]
        [IntegerDoubleRange(1, 100, 3)]
        public double MaterialSizeUnilateralOffsetDistance { get; set; } = 1;


        /// <summary>
        /// 电极备料单边偏移尺寸增量
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Material size incremental", "毛坯尺寸进制增量", "Material size incremental", "ブランク準備サイズの進数増分")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int MaterialSizeIncremental { get; set; } = 5;

        /// <summary>
        /// 底座装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Clamp base clamping height", "夹具底座装夹高度", "Clamp base clamping height", "クランプベースクランプ高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseClampingHeight { get; set; } = 18;

        /// <summary>
        /// NC侧铣底座装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("NC side, milling base clamping height", "选择侧铣,夹具底座装夹高度", "NC side milling, base clamping height", "NCサイドフライス盤、ベースクランプ高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseClampingHeightNCSide { get; set; } = 30;
        /// <summary>
        /// NC铣通底座装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("NC through, milling, base clamping height", "选择铣通,夹具底座装夹高度", "NC through, milling, base clamping height", "NCミリングパス、ベースクランプ高さ")]
        [IntegerDoubleRange(0, 100, 0, true)]
        public int BaseClampingHeightNCThrough { get; set; } = 1;

        /// <summary>
        /// 平板夹具装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Select a flat clamp,clamping height", "选择平板夹具,夹具底座装夹高度", "Select a flat clamp,clamping height", "タブレット治具を選択,クランプ高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int PlateClampLockScrewClampHeight { get; set; } = 5;

        /// <summary>
        /// 平板夹具石墨装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Select a flat clamp,Graphite increases clamping height", "选择平板夹具,石墨增加装夹高度", "Select a flat clamp,Graphite increases clamping height", "タブレット治具を選択,グラファイトはクランプ高さを増やします")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int FlatClampGRScrewToIncreaseClampHeight { get; set; } = 10;
        /// <summary>
        /// 标准材料规格最大高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Maximum height of standard material spec", "标准材料规格最大高度", "Maximum height of standard material spec", "標準材料仕様の最大高さ")]
        [IntegerDoubleRange(0, 100, 0, true)]
        public int StandardMaterialMaxHeight { get; set; } = 100;


        /// <summary>
        /// 基准台倒角尺寸
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Chamfer size of reference table", "基准台倒角尺寸", "Chamfer size of reference table", "ベンチの面取り寸法")]
        [IntegerDoubleRange(1, 20, 3, false)]
        public int ChamferSize { get; set; } = 3;
        /// <summary>
        /// 基准台倒圆角尺寸
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Datum table fillet size", "基准台倒圆角尺寸", "Datum table fillet size", "ベンチの丸みを帯びた寸法")]
        [IntegerDoubleRange(1, 20, 3, false)]
        public double RoundedCorner { get; set; } = 1;
        /// <summary>
        /// 基准平面倒圆角尺寸
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Datum plane fillet size", "基准平面倒圆角尺寸", "Datum plane fillet size", "基準面のフィレットサイズ")]
        [IntegerDoubleRange(0, 5, 3, false)]
        public double DatumPlaneFilletSize { get; set; } = 0.3;
        /// <summary>
        /// 形体到基准侧面距离
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Distance from shape to side", "形体到基准侧面距离", "Distance from shape to side", "形状から側面までの距離")]
        [IntegerDoubleRange(0.1, 100, 3, false)]
        public double DistanceFromShapeToSide { get; set; } = 0.1;

        /// <summary>
        /// 铜电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Copper electrode base height", "紫铜电极基准台高度", "Copper electrode base height", "銅電極のベースの高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseHeightCU { get; set; } = 6;
        /// <summary>
        /// 石墨电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Graphite electrode base height", "石墨电极基准台高度", "Graphite electrode base height", "グラファイト電極のベースの高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseHeightGR { get; set; } = 8;
        /// <summary>
        /// 铣床电极铣通基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("through milling, base height", "铣通电极基准台高度", "through milling, base height", "ミリングパス、ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseHeightNCThrough { get; set; } = 20;
        /// <summary>
        ///  铣床电极侧铣基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("side milling, base height", "侧铣电极基准台高度", "side milling, base height", "サイドフライス盤、ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseHeightNCSide { get; set; } = 10;

        /// <summary>
        /// 线割电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Wire-cut electrode reference height", "线割电极基准台高度", "Wire-cut electrode reference height", "ワイヤカット電極ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0, true)]
        public int BaseHeightWireCut { get; set; } = 8;
        /// <summary>
        /// 默认火花间隙模板
        /// </summary>


        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Default Electrode Gap Template", "默认火花间隙模板", "Default Electrode Gap Template", "デフォルトのスパークギャップテンプレート")]
        [SingleFromList(Field = "Name", TextField = "Name", DataConfig = typeof(ElectrodeGapTemplate), DataList = "ElectrodeGapTemplates", IsRowSelect = true)]
        public string DefaultElectrodeGapTemplateName { get; set; } = "None";

        /// <summary>
        /// 电极材质基础信息
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Electrode Material Base Information", "电极材质基础信息", "Electrode Material Base Information", "電極材質の基本情報")]
        public string ElectrodeMaterialsBaseInformation { get; set; } = "CU;GR";
        /// <summary>
        /// 零件材质基础信息
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Part Materials Base Information", "零件材质基础信息", "Part Materials Base Information", "部品材質の基本情報")]
        public string PartMaterialsBaseInformation { get; set; } = "ST;CU";
        /// <summary>
        /// 电极放电形状类别
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Electrode shape category", "电极放电形状类别", "Electrode shape category", "電極形状カテゴリ")]
        public string ShapeCategoryBase { get; set; } = $"{EntityRes.Product};{EntityRes.Rib};{EntityRes.Through};{EntityRes.Insert};{EntityRes.Clean_corner};{EntityRes.blind_hole}";
        /// <summary>
        /// 电极放电粗糙度VDI
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Electrode discharge roughness VDI", "电极放电粗糙度VDI", "Electrode discharge roughness VDI", "電極放電粗さVDI")]
        public string RoughnesBase { get; set; } = $"24;12;15;18;21;27;30;33;34;37;{EntityRes.Mirror}";
        /// <summary>
        /// 电极放电摇动模式
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Electrode discharge shaking mode", "电极放电摇动模式", "Electrode discharge shaking mode", "電極放電シェイクモード")]
        public string OrbitModeBase { get; set; } = $"1111;2222";
        /// <summary>
        /// 电极放电加工方式
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Electrode discharge machining method", "电极放电加工方式", "Electrode discharge machining method", "電極放電加工方法")]
        public string ProcessingMethodBase { get; set; } = $"G101;G102";
        /// <summary>
        /// 其它材质电极正常表达式替换
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Other electrode import materials positive output expression replacement", "其它电极导入材质正岀表达式替换", "その他の電極導入材質の正しい式の置換")]
        public string OtherElectrodeMaterialReg { get; set; } = $"铜=CU;石墨=GR";
        /// <summary>
        /// 电极公差模板
        /// </summary>
        [Multilingual("Electrode Tolerance Template", "电极公差模板", "Electrode Tolerance Template", "電極公差テンプレート")]
        [Callback(typeof(SystemConfig.LoadElectrodeToleranceTemplateData))]
        public List<ElectrodeToleranceTemplate> ElectrodeToleranceTemplates { get; set; }
        /// <summary>
        /// 电极火花间隙模板
        /// </summary>
        [Multilingual("Electrode spark gap template", "电极火花间隙模板", "Electrode spark gap template", "電極スパークギャップテンプレート")]
        [Callback(typeof(SystemConfig.LoadElectrodeGapTemplateData))]
        public List<ElectrodeGapTemplate> ElectrodeGapTemplates { get; set; }
        /// <summary>
        /// 电极夹具模板
        /// </summary>
        [Multilingual("Electrode clamp template", "电极夹具模板", "Electrode clamp template", "電極クランプテンプレート")]
        [Callback(typeof(SystemConfig.LoadFixtureTemplateData))]
        public List<FixtureTemplate> FixtureTemplates { get; set; }
        /// <summary>
        /// 电极标准材料规格
        /// </summary>
        [Multilingual("Spec of Electrode Standard Materials", "电极标准材料规格", "Spec of Electrode Standard Materials", "電極標準材料仕様")]
        public List<StandardMaterialSpecConfig> StandardMaterialSpecs { get; set; }

        /// <summary>
        /// 默认火花间隙模板
        /// </summary>
        public ElectrodeGapTemplate DefaultElectrodeGapConfig
        {
            // Works the same way as DefaultFixtureTemplate, but over ElectrodeGapTemplates and
            // DefaultElectrodeGapTemplateName. It is recomputed on every read and never stored.
            get
            {
                // The match is ordinal, the first duplicate wins, and the list must be non-null.
                // With the initializer name None and no template called None, nothing matches and
                // the fallback below decides the result.
                var egc = ElectrodeGapTemplates.Where(f => f.Name == DefaultElectrodeGapTemplateName).FirstOrDefault();
                // egc is null only when no entry has the configured name.
                if (egc != null)
                {
                    // Returns the matching list entry itself, so changes made through the result
                    // show up in ElectrodeGapTemplates.
                    return egc;
                }
                // For an empty list the result is null. For a non-empty list a template is always
                // returned, even if the configured name is stale, so a stale name never shows up
                // as an error here.
                return ElectrodeGapTemplates.FirstOrDefault();
            }
        }
        /// <summary>
        /// 导出属性到机明
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output attributes to JmCAM PM", "输出属性到机明PM", "Output attributes to JmCAM PM", "属性を機明PMに出力する")]
        public bool OutPropertyToJmml { get; set; } = false;
        /// <summary>
        /// 机明区分材料输出
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Jiming distinguishes material output", "机明区分材料输出", "Jiming distinguishes material output", "機明は材料の出力を区分する")]
        public bool JmmlSplitMatrial { get; set; } = false;
        /// <summary>
        /// 输出到powermill粗工火花间隙补偿
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output rough spark gap compensation", "输出粗工火花间隙补尝", "Output rough spark gap compensation", "粗工スパークギャップ補償")]
        public double OutRGapOffset { get; set; } = 0;
        /// <summary>
        /// 输出到powermill中工火花间隙补偿
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output semi spark gap compensation", "输出中工火花间隙补尝", "Output semi spark gap compensation", "中工スパークギャップ補償")]
        public double OutSGapOffset { get; set; }
        /// <summary>
        /// 输出到powermill精工火花间隙补偿
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output fine spark gap compensation", "输出精工火花间隙补尝", "Output fine spark gap compensation", "精工スパークギャップ補償")]
        public double OutFGapOffset { get; set; }



        #endregion

        /// <summary>
        /// 颜色配置
        /// </summary>
        [Multilingual("Color management", "颜色管理", "カラーマネジメント")]
        [Callback(typeof(SystemConfig.LoadFaceColorConfigData))]
        public List<FaceColorConfig> FaceColorConfigs { get; set; }

        /// <summary>
        /// Creating all five lists here keeps the two default-template properties from hitting a
        /// null source on a new instance, and lets callers add entries without a null check. The
        /// lists start empty, so both default lookups return null until entries are added.
        /// </summary>
        public ElectrodeBaseConfig()
        {
            // No member of this class reads the tolerance templates. The list simply starts empty
            // here.
            ElectrodeToleranceTemplates = new List<ElectrodeToleranceTemplate>();
            // DefaultElectrodeGapConfig searches this list. While it is empty, that property
            // returns null.
            ElectrodeGapTemplates = new List<ElectrodeGapTemplate>();
            // DefaultFixtureTemplate searches this list. Its fallback returns null until the list
            // gains at least one entry.
            FixtureTemplates = new List<FixtureTemplate>();
            // Unlike the template lists, this list has no Callback attribute. It starts empty, and
            // no member of this class adds to it.
            StandardMaterialSpecs = new List<StandardMaterialSpecConfig>();
            // Face color entries also start empty, so code that reads FaceColorConfigs before
            // loading sees zero items, not null.
            FaceColorConfigs = new List<FaceColorConfig>();
        }



        /// <summary>
        /// 克隆
        /// </summary>
        public object Clone()
        {
            // Meets the iClone contract by passing the work to the generic
            // Clone<ElectrodeBaseConfig> extension. The result is typed as object, so callers must
            // cast it back. Whether the nested lists and templates end up shared or copied depends
            // on that extension, not on this method.
            return this.Clone<ElectrodeBaseConfig>();
        }
    }
}
