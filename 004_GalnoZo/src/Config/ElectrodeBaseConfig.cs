/*
 * Holds one electrode base template as a serializable bag of settings: layer numbers, naming
 * codes, base and clamping heights, blank offsets, colors, default process flags and output
 * options, plus lists of tolerance, spark gap, fixture, standard material, projected-area VDI,
 * face color and material density entries. Five enum-typed properties carry XmlIgnore and read and
 * write public int fields, so XmlSerializer stores the plain integers while callers see the enums.
 * Default templates are looked up by name in their lists with a fallback to the first entry. The
 * tolerance default is found through the resolved spark gap template, so it depends on that lookup
 * first. Roughness and material density lookups match entries against the semicolon or comma
 * separated strings held in this class, and the constructor starts every list empty.
 */
using DormeTia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static GalnoZo.Config.SystemConfig;

namespace GalnoZo.Config
{
    /// <summary>
    /// 电极基准台配置
    /// </summary>
    [Serializable]
    [Multilingual("Electrode Base Template", "电极基准台模板", "Electrode Base Template", "電極ベンチテンプレート")]
    public class ElectrodeBaseConfig : iClone
    {
        /// <summary>
        /// Backing field for Name. It stays null until a value is assigned or the getter first
        /// runs, and the getter then fills in the fallback text.
        /// </summary>
        private string _name;
        /// <summary>
        /// 编号
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Number", "编号", "Number", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Name", "名称", "Name", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            // The getter never hands out null. The first read of an unset name stores
            // "ElectrodeBase" in the field, so later reads return that same stored string.
            get
            {
                // Only null triggers the fallback. An empty string or whitespace set through the
                // setter is kept and returned as it is.
                if (_name == null)
                {
                    // Writing the fallback back into the field, rather than only returning it,
                    // means the default becomes the stored value. Any later serialization or clone
                    // of this object that reads through the getter sees "ElectrodeBase" instead of
                    // null.
                    _name = "ElectrodeBase";
                }
                return _name;
            }
            // The setter accepts anything, null included. Assigning null resets the name, and the
            // next read turns it back into "ElectrodeBase".
            set { _name = value; }
        }

        /// <summary>
        /// 复制电极到CAM图层
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Copy electrodes to the CAM layer", "复制电极到CAM图层", "Copy electrodes to the CAM layer", "電極CAMレイヤーを複製する")]
        [ShowOnColumn(false)]
        public int CopyElectrodeCamLayer { get; set; } = 10;

        /// <summary>
        /// Turns the single CopyElectrodeCamLayer setting into a list of layer numbers. Callers get
        /// an empty list, not an exception, when the setting is outside the accepted range. With
        /// the default of 10 the result is [10]. With 0, a negative value or 256 the result is
        /// empty.
        /// </summary>
        public List<int> GetCopyElectrodeLayers()
        {
            // A new list is built on each call, so a caller may change the returned list without
            // touching this configuration.
            var list = new List<int>();
            // Only layers 1 to 255 count. The bounds are inclusive, so 1 and 255 are kept and 256
            // is dropped. CoordinateLayer and CenterPointLayer default to 256, which this check
            // would reject.
            if (CopyElectrodeCamLayer >= 1 && CopyElectrodeCamLayer <= 255)
            {
                // At most one element is ever added, because only one layer setting is read here.
                list.Add(CopyElectrodeCamLayer);
            }
            // Callers should treat an empty list as "no copy layer configured". A null return is
            // not possible.
            return list;
        }

        /// <summary>
        /// 复制层电极Y方向大于X方向自动转为长方向
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Auto turn to long direction when copy layer electrode Y > X", "复制层电极Y方向大于X方向自动转为长方向", "Auto turn to long direction when copy layer electrode Y > X", "複製レイヤー電極のY方向がX方向より大きい場合に長手方向へ自動回転")]
        [ShowOnColumn(false)]
        public bool IsCopyLayerYBigTurnLongDirection { get; set; } = true;

        /// <summary>
        /// 坐标层
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Coordinate Layer", "坐标层", "Coordinate Layer", "座標層")]
        [ShowOnColumn(false)]
        public int CoordinateLayer { get; set; } = 256;

        /// <summary>
        /// 中心点图层
        /// </summary>
        [ConfigType("General", "常规", "General", "通常")]
        [Multilingual("Center Point Layer", "中心点图层", "Center Point Layer", "中心点レイヤー")]
        [ShowOnColumn(false)]
        [IntegerDoubleRange(1, 256, 0)]
        public int CenterPointLayer { get; set; } = 256;


        /// <summary>
        /// 电极开始图层
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Electrode start layer", "电极开始图层", "Electrode start layer", "電極開始レイヤー")]
        [IntegerDoubleRange(1, 101, 0)]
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
        /// 电极编号连接符(空格,'_','-')
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Electrode number connector (space, '_','-')", "电极编号连接符(空格,'_','-')", "Electrode number connector (space, '_','-')", "電極番号コネクタ(スペース、'_'、'-')")]
        public string ElectrodeConnectCode { get; set; } = "_";


        /// <summary>
        /// 电极编号不跟图层同步
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("The electrode number is not synchronized with the layer.", "电极编号不跟图层同步", "The electrode number is not synchronized with the layer.", "電極番号はレイヤーと同期しません")]
        public bool IsElectrodeNoSameLayer { get; set; }


        /// <summary>
        /// 默认火花间隙模板
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Default Electrode Gap Template", "默认火花间隙模板", "Default Electrode Gap Template", "デフォルトのスパークギャップテンプレート")]
        [SingleFromList(nameof(ElectrodeGapTemplate.Name), nameof(ElectrodeGapTemplate.Name), typeof(ElectrodeGapTemplate), nameof(ElectrodeGapTemplates), true)]
        public string DefaultElectrodeGapTemplateName { get; set; } = "None";

        /// <summary>
        /// Holds a spark gap template object directly, unlike DefaultElectrodeGapTemplateName,
        /// which only names one. It has no ConfigType or Multilingual attributes, unlike the
        /// settings around it. As a public read/write property it is still written by XmlSerializer
        /// along with the rest of the class.
        /// </summary>
        public ElectrodeGapTemplate LastElectrodeGapTemplate { get; set; }

        /// <summary>
        /// 批量转其它外挂属性类型
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Batch conversion target attribute", "批量转其它外挂属性类型", "Batch conversion target attribute", "一括変換先の外部属性タイプ")]
        [OptionFromEnum()]
        public BatchOtherAttributeTargetTypeEnum BatchOtherAttributeTargetType { get; set; } = BatchOtherAttributeTargetTypeEnum.NorlerioAttribute;

        /// <summary>
        /// 更新电极属性自动更新boom表
        /// </summary>
        [ConfigType("Electrode information 1", "电极信息1", "Electrode information 1", "電極情報1")]
        [Multilingual("Automatically update the boom table when electrode information is modified.", "更改电极信息自动更新boom表", "Automatically update the boom table when electrode information is modified.", "電極情報を変更するとboomテーブルが自動更新される")]
        public bool UpdateBoom { get; set; } = true;


        /// <summary>
        /// 电极加工材质基础信息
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
        /// 粗工火花间隙基础信息
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Rough spark gap base information", "粗工火花间隙基础信息", "Rough spark gap base information", "粗加工スパークギャップ基本情報")]
        public string RoughGapBaseInformation { get; set; } = "-0.15;-0.25";

        /// <summary>
        /// 中工火花间隙基础信息
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Semi finish spark gap base information", "中工火花间隙基础信息", "Semi finish spark gap base information", "中仕上げスパークギャップ基本情報")]
        public string SemiFinishGapBaseInformation { get; set; } = "-0.1";

        /// <summary>
        /// 精工火花间隙基础信息
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Fine spark gap base information", "精工火花间隙基础信息", "Fine spark gap base information", "仕上げスパークギャップ基本情報")]
        public string FineGapBaseInformation { get; set; } = "-0.07;-0.1;-0.15";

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
        public string OrbitModeBase { get; set; } = "1111;2222";

        /// <summary>
        /// 电极放电加工方式
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Electrode discharge machining method", "电极放电加工方式", "Electrode discharge machining method", "電極放電加工方法")]
        public string ProcessingMethodBase { get; set; } = "G101;G102";

        /// <summary>
        /// 其它电极导入材质正岀表达式替换
        /// </summary>
        [ConfigType("Electrode information 2", "电极信息2", "Electrode information 2", "電極情報2")]
        [Multilingual("Other electrode import materials positive output expression replacement", "其它电极导入材质正岀表达式替换", "その他の電極導入材質の正しい式の置換")]
        public string OtherElectrodeMaterialReg { get; set; } = "铜=CU;石墨=GR";

        /// <summary>
        /// 基准台倒角尺寸
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Chamfer size of reference table", "基准台倒角尺寸", "Chamfer size of reference table", "ベンチの面取り寸法")]
        [IntegerDoubleRange(1, 20, 3, false)]
        public int ChamferSize { get; set; } = 3;

        /// <summary>
        /// Stored value for ChamferDirection. The field is public so XmlSerializer writes this
        /// integer, since the enum property is marked XmlIgnore. Its initial value of 8 is the
        /// default for new templates.
        /// </summary>
        public int _ChamferDirection = 8;
        /// <summary>
        /// 基准角方向
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Chamfer direction", "基准角方向", "Chamfer direction", "面取り方向")]
        [MultipleFromEnum(true)]
        [XmlIgnore]
        public ChamferDirectionType ChamferDirection
        {
            // Casts the stored integer to ChamferDirectionType. A C# enum cast does not check the
            // value, so any integer read from a saved file comes back unchanged as an enum value.
            get { return (ChamferDirectionType)_ChamferDirection; }
            // Writes the enum's underlying integer back into the serialized field. This keeps the
            // property and the saved form in step with no separate sync step.
            set { _ChamferDirection = (int)value; }
        }

        /// <summary>
        /// 使用单基准角方向
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Use single chamfer direction", "使用单基准角方向", "Use single chamfer direction", "シングル面取り方向を使用する")]
        public bool IsUseSingleChamferDirection { get; set; } = true;

        /// <summary>
        /// 基准平面圆角
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Electrode reference plane fillet", "电极基准平面圆角", "Electrode reference plane fillet", "電極基準面のフィレット")]
        public bool IsDatumPlanFillet { get; set; }

        /// <summary>
        /// 电极选择类型
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Electrode select type", "电极选择类型", "Electrode select type", "電極選択タイプ")]
        public ElectrodeSelectTypeEnum ElectrdoeSelectType { get; set; }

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
        /// 基准台干涉检查
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Datum body interference inspection", "基准台干涉检查", "Datum body interference inspection", "ボディ干渉チェック")]
        public bool IsDatumBodyInterferenceCheck { get; set; } = true;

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
        /// 创建电极后关闭图层
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Close layer after electrode creation", "创建电极后关闭图层", "Close layer after electrode creation", "作成後にレイヤーを閉じる")]
        public bool IsCloseTheLayerAfterCreation { get; set; }

        /// <summary>
        /// 创建电极后打开下一个图层 
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Create an electrode and then open the next layer.", "创建电极后打开下一个图层", "Create an electrode and then open the next layer.", "電極を作成した後、次のレイヤーを開きます。")]
        public bool IsCreateAnElectrodeAndThenOpenTheNextLayer { get; set; }

        /// <summary>
        /// 创建电极后关闭当前图层并打开所创建电极的图层
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Close the current layer and open the created electrode layer", "创建电极后关闭当前图层并打开所创建电极的图层", "Close the current layer and open the created electrode layer", "作成後に現在のレイヤーを閉じて、作成した電極のレイヤーを開きます")]
        public bool IsCloseCurrentLayerAndOpenCreatedLayer { get; set; }

        /// <summary>
        /// 透明处理电极基准背面
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Transparent on the back of the electrode", "电极基准背面透明", "Transparent on the back of the electrode", "電極リファレンス裏面透明")]
        public bool IsTranslucencyOnTheBack { get; set; } = true;

        /// <summary>
        /// 检查电极形体倒扣
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Check the inverted surface of the electrode body", "检查电极形体倒扣面", "Check the inverted surface of the electrode body", "電極体の反転面を検査する")]
        public bool IsShapeCheckTheInvertedHook { get; set; } = true;

        /// <summary>
        /// 异形电极读取其它电极属性
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The non standard electrode reads the attributes of other electrodes", "异形电极读取其它电极属性", "The non standard electrode reads the attributes of other electrodes", "異形電極が他の電極の属性を読み取る")]
        public bool IsReadsOtherElectrodeAttribute { get; set; } = true;

        /// <summary>
        /// 电极放电坐标取整
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Rounding of electrode discharge coordinates", "电极放电坐标取整", "Rounding of electrode discharge coordinates", "電極放電座標の丸め")]
        public bool DefatltCoordinateCenterRounding { get; set; } = true;

        /// <summary>
        /// 电极设计火花位方式(服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Electrode design spark gap method(Server system configuration)", "电极设计火花位方式(服务端系统配置)", "電極設計スパークギャップ方式(サーバー側システム設定)")]
        public DesignOffsetEnums DefaultDesignGapType { get; set; }

        /// <summary>
        /// 多齿电极生成坐标类型
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Coordinate type generated by multi-body electrodes", "多齿电极生成坐标类型", "多体電極生成座標タイプ")]
        [XmlIgnore]
        public MultiBodyGenerateCoordEnum DefaultGenerateCoordType
        {
            // Reads _DefaultGenerateCoordType, which is declared further down the class next to
            // the craft settings. That field, not this XmlIgnore property, is what gets saved. Its
            // initial 0 becomes the enum member whose underlying value is 0, or an unnamed enum
            // value if no member has it.
            get { return (MultiBodyGenerateCoordEnum)_DefaultGenerateCoordType; }
            // Stores the enum as its integer in the public field so the choice survives XML save
            // and load.
            set { _DefaultGenerateCoordType = (int)value; }
        }


        /// <summary>
        /// 基准台两边额外加宽
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Extra widening on both sides", "基准台两边额外加宽", "Extra widening on both sides", "ベンチマークの両側の追加幅")]
        [IntegerDoubleRange(0, 100, 0)]
        public int ExtraWideningOnBothSides { get; set; } = 3;


        /// <summary>
        /// 电极夹具透明度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Fixture translucency", "夹具透明度", "Fixture translucency", "クランプの透明度")]
        [IntegerDoubleRange(0, 100, 0)]
        public int FixtureTranslucency { get; set; } = 70;

        /// <summary>
        /// 电极夹加夹长杆透明度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Long pole translucency", "加长杆透明度", "Long pole translucency", "延長ロッド透明度")]
        [IntegerDoubleRange(0, 100, 0)]
        public int LongPoleTranslucency { get; set; } = 50;

        /// <summary>
        /// 电极夹具EDM机头透明度
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("EDM head translucency", "EDM机头透明度", "EDM head translucency", "EDMの頭部の半透明")]
        [IntegerDoubleRange(0, 100, 0)]
        public int EDMHeadTranslucency { get; set; } = 50;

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
        /// 默认电极夹具模板
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Default electrode fixture template", "默认电极夹具模板", "Default electrode fixture template", "デフォルトの電極クランプテンプレート")]
        [SingleFromList("Name", "Name", typeof(FixtureTemplate), nameof(FixtureTemplates))]
        public string DefaultFixtureTemplateName { get; set; } = "ThreeR";
        /// <summary>
        /// 默认夹具模板
        /// </summary>
        public FixtureTemplate DefaultFixtureTemplate
        {
            // Resolves the fixture template named by DefaultFixtureTemplateName. It returns the
            // first template with that exact name, otherwise the first template in the list. An
            // empty list gives null.
            get
            {
                // Name matching uses string ==, so it is ordinal and case-sensitive. With the
                // default "ThreeR", a template named "threer" would not match. If several
                // templates share the name, the earliest one in list order wins.
                var template = FixtureTemplates.Where(f => f.Name == DefaultFixtureTemplateName).FirstOrDefault();
                // A null check is enough here, because FirstOrDefault returns null for a reference
                // type when nothing matches.
                if (template != null) return template;
                // This fallback does not skip null entries, unlike the spark gap and tolerance
                // lookups below. If the first list element is null, that null is returned.
                return (FixtureTemplates.FirstOrDefault());
            }
        }

        /// <summary>
        /// 显示夹具预览
        /// </summary>
        [ConfigType("electrode clamp", "电极夹具", "electrode clamp", "電極クランプ")]
        [Multilingual("Show fixture preview", "显示夹具预览", "Show fixture preview", "フィクスチャのプレビューを表示")]
        public bool IsFixturePreview { get; set; }


        #region 输出属性到PowerMill

        /// <summary>
        /// 输出属性到jmmml
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output attributes to JmCAM PM", "输出属性到机明PM", "Output attributes to JmCAM PM", "属性を機明PMに出力する")]
        public bool OutPropertyToJmml { get; set; } = false;

        /// <summary>
        /// 机明程序源材质输出
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Jiming distinguishes material output", "机明区分材料输出", "Jiming distinguishes material output", "機明は材料の出力を区分する")]
        public bool JmmlSplitMatrial { get; set; } = false;


        /// <summary>
        /// 机明程序使用X_T文件
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Jiming uses X_T files", "机明使用X_T文件", "機明はX_Tファイルを使用する")]
        public bool JmmlUsesX_TFiles { get; set; } = false;

        /// <summary>
        /// 输出粗工火花间隙补尝
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output rough spark gap compensation", "输出粗工火花间隙补尝", "Output rough spark gap compensation", "粗工スパークギャップ補償")]
        public double OutRGapOffset { get; set; }

        /// <summary>
        /// 输出中工火花间隙补尝
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output semi spark gap compensation", "输出中工火花间隙补尝", "Output semi spark gap compensation", "中工スパークギャップ補償")]
        public double OutSGapOffset { get; set; }

        /// <summary>
        /// 输出精工火花间隙补尝
        /// </summary>
        [ConfigType("Output attributes to PowerMill", "输出属性到PowerMill", "Output attributes to PowerMill", "属性をPowerMillに出力する")]
        [Multilingual("Output fine spark gap compensation", "输出精工火花间隙补尝", "Output fine spark gap compensation", "精工スパークギャップ補償")]
        public double OutFGapOffset { get; set; }

        #endregion



        /// <summary>
        /// Backing field for BaseMinSize, with 18 as the starting value. It is private, so
        /// XmlSerializer goes through the public property, and a loaded value passes the setter
        /// unchanged.
        /// </summary>
        private int _BaseMinSize = 18;
        /// <summary>
        /// 基准台长宽最小尺寸
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Minimum Base Size", "基准台长宽最小尺寸", "Minimum Base Size", "ベンチマークの長さと幅の最小寸法")]
        [IntegerDoubleRange(10, 100, 0)]
        public int BaseMinSize
        {
            // The getter puts a lower bound on the stored value, and there is no upper bound. For
            // example, after setting 5 the next read returns 10. After setting 150 a read returns
            // 150 even though the range attribute names 100.
            get
            {
                // Only values below 10 are raised. Exactly 10 is left as it is.
                if (_BaseMinSize < 10)
                {
                    // The raised value is written back into the field, so the stored size changes
                    // on the first read. Later serialization through the getter then saves 10
                    // instead of the smaller value that was assigned.
                    _BaseMinSize = 10;
                }
                // The result is always at least 10.
                return _BaseMinSize;
            }
            // The setter does not check the value. The clamp only happens on the next read.
            set { _BaseMinSize = value; }
        }

        /// <summary>
        /// 紫铜电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Copper electrode base height", "紫铜电极基准台高度", "Copper electrode base height", "銅電極のベースの高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseHeightCU { get; set; } = 6;

        /// <summary>
        /// 石墨电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Graphite electrode base height", "石墨电极基准台高度", "Graphite electrode base height", "グラファイト電極のベースの高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseHeightGR { get; set; } = 8;

        /// <summary>
        /// 电极基准台钳夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Clamp base clamping height", "夹具底座装夹高度", "Clamp base clamping height", "クランプベースクランプ高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseClampingHeight { get; set; } = 18;

        /// <summary>
        /// 石墨夹具底座装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Clamp base clamping height", "石墨夹具底座装夹高度", "Clamp base clamping height", "クランプベースクランプ高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int GRBaseClampingHeight { get; set; } = 18;

        /// <summary>
        /// 铣通电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("through milling, base height", "铣通电极基准台高度", "through milling, base height", "ミリングパス、ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseHeightNCThrough { get; set; } = 20;

        /// <summary>
        /// 侧铣电极基准台高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("side milling, base height", "侧铣电极基准台高度", "side milling, base height", "サイドフライス盤、ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseHeightNCSide { get; set; } = 10;

        /// <summary>
        /// 侧铣电极装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("NC side, milling base clamping height", "选择侧铣,夹具底座装夹高度", "NC side milling, base clamping height", "NCサイドフライス盤、ベースクランプ高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseClampingHeightNCSide { get; set; } = 30;


        /// <summary>
        /// 铣通电极装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("NC through, milling, base clamping height", "选择铣通,夹具底座装夹高度", "NC through, milling, base clamping height", "NCミリングパス、ベースクランプ高さ")]
        [IntegerDoubleRange(0, 100, 0)]
        public int BaseClampingHeightNCThrough { get; set; } = 1;

        /// <summary>
        /// 选择平板夹具,夹具底座装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Select a flat clamp,clamping height", "选择平板夹具,夹具底座装夹高度", "Select a flat clamp,clamping height", "タブレット治具を選択,クランプ高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int PlateClampLockScrewClampHeight { get; set; } = 5;

        /// <summary>
        /// 选择平板夹具,石墨增加装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Select a flat clamp,Graphite increases clamping height", "选择平板夹具,石墨增加装夹高度", "Select a flat clamp,Graphite increases clamping height", "タブレット治具を選択,グラファイトはクランプ高さを増やします")]
        [IntegerDoubleRange(1, 100, 0)]
        public int FlatClampGRScrewToIncreaseClampHeight { get; set; } = 10;

        /// <summary>
        /// 线割电极基准高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Wire-cut electrode reference height", "线割电极基准台高度", "Wire-cut electrode reference height", "ワイヤカット電極ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseHeightWireCut { get; set; } = 8;

        /// <summary>
        /// 避让电极高度
        /// </summary>
        [ConfigType("Electrode Reference Station 1", "电极基准台1", "Electrode Reference Station 1", "電極ベンチ1")]
        [Multilingual("Avoid-milling electrode reference height", "避让电极基准台高度", "Avoid-milling electrode reference height", "回避加工電極ベンチの高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseHeightAvoidMilling { get; set; } = 8;

        /// <summary>
        /// 避空电极装夹高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Avoid-milling electrode clamping height", "避空电极装夹高度", "Avoid-milling electrode clamping height", "回避加工電極のクランプ高さ")]
        [IntegerDoubleRange(1, 100, 0)]
        public int BaseClampingHeightAvoidMilling { get; set; } = 10;


        /// <summary>
        /// 默认形体拉伸高度
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Defatlt shape extrud height", "默认形体拉伸高度", "Defatlt shape extrud height", "デフォルトのフォームストレッチ高さ")]
        [IntegerDoubleRange(0, 100, 3, false)]
        public double DefatltExtrudHeight { get; set; } = 2;

        /// <summary>
        /// 三轴联动回退额外距离
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Three-axis additional retract distance", "三轴联动回退额外距离", "Three-axis additional retract distance", "3軸連動の追加後退距離")]
        public double ThreeAxisAdditionalLift { get; set; } = 0;

        /// <summary>
        /// CNC加工备注
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("CNC Machining Remarks", "CNC加工备注", "NC Machining Remarks", "CNC加工ノート")]
        public string ElectrodeNCRemark { get; set; }

        /// <summary>
        /// EDM放电备注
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
        /// 默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Default Craft", "默认工艺", "Default Craft", "デフォルト工程")]
        public string DefaultCraft { get; set; }

        /// <summary>
        /// 线割默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Wire Cut Default Craft", "线割默认工艺", "Wire Cut Default Craft", "ワイヤーカットデフォルト工程")]
        public string WireCutDefaultCraft { get; set; }

        /// <summary>
        /// 侧铣默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Side Milling Default Craft", "侧铣默认工艺", "Side Milling Default Craft", "側面加工デフォルト工程")]
        public string SideMillingDefaultCraft { get; set; }

        /// <summary>
        /// 线割+侧铣默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Side Milling & Wire Cut Default Craft", "线割+侧铣默认工艺", "Side Milling & Wire Cut Default Craft", "側面加工・ワイヤーカットデフォルト工程")]
        public string SideMillingAndWireCutDefaultCraft { get; set; }

        /// <summary>
        /// 车床默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Lathe Default Craft", "车床默认工艺", "Lathe Default Craft", "旋盤デフォルト工程")]
        public string LatheDefaultCraft { get; set; }

        /// <summary>
        /// 铣通默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Through Milling Default Craft", "铣通默认工艺", "Through Milling Default Craft", "貫通加工デフォルト工程")]
        public string ThroughMillingDefaultCraft { get; set; }

        /// <summary>
        /// 避让默认工艺
        /// </summary>
        [ConfigType("Electrode Reference Station 2", "电极基准台2", "Electrode Reference Station 2", "電極ベンチ2")]
        [Multilingual("Avoid Milling Default Craft", "避让默认工艺", "Avoid Milling Default Craft", "回避加工デフォルト工程")]
        public string AvoidMillingDefaultCraft { get; set; }

        /// <summary>
        /// Stored value for DefaultGenerateCoordType, declared away from that property. It is
        /// public so XmlSerializer writes the integer, while the XmlIgnore enum property reads and
        /// writes it. It starts at 0.
        /// </summary>
        public int _DefaultGenerateCoordType = 0;
        /// <summary>
        /// 标准毛坯高度增量
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Standard blank height increment", "标准毛坯高度增量", "Standard blank height increment", "標準ブランク高さ増分")]
        public bool IsHeightIncrementOfMaterialSize { get; set; } = true;

        /// <summary>
        /// 启用坯料最低高度
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Enable minimum blank height", "启用坯料最低高度", "Enable minimum blank height", "素材の最小高さを有効にする")]
        public bool IsMinimumBlankHeightEnabled { get; set; } = false;

        /// <summary>
        /// 坯料最低高度
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Minimum blank height", "坯料最低高度", "Minimum blank height", "素材の最小高さ")]
        [IntegerDoubleRange(0, 9999, 2)]
        public double MinimumBlankHeight { get; set; } = 0;

        /// <summary>
        /// 允许手动修改坯料尺寸
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Allow manual modification of blank size", "允许手动修改坯料尺寸", "Allow manual modification of blank size", "ブランクサイズの手動変更を許可")]
        public bool IsManualBlankSize { get; set; } = false;

        /// <summary>
        /// 铜电极毛坯单边偏置
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Copper material unilateral offset", "铜电极毛坯单边偏置", "Copper material unilateral offset", "銅電極ブランク片側オフセット")]
        [IntegerDoubleRange(1, 100, 3, false)]
        public double MaterialSizeUnilateralOffsetDistance { get; set; } = 1;

        /// <summary>
        /// 石墨电极毛坯单边偏置
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Graphite material unilateral offset", "石墨电极毛坯单边偏置", "Graphite material unilateral offset", "石墨電極ブランク片側オフセット")]
        [IntegerDoubleRange(1, 100, 3, false)]
        public double MaterialSizeUnilateralOffsetDistanceGR { get; set; } = 1;

        /// <summary>
        /// 坯料尺寸进制增量
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Material size incremental", "毛坯尺寸进制增量", "Material size incremental", "ブランク準備サイズの進数増分")]
        [IntegerDoubleRange(1, 100, 0)]
        public int MaterialSizeIncremental { get; set; } = 5;

        /// <summary>
        /// 线割毛坯高度增量
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Wire cut material size height increment", "线割毛坯高度增量", "Wire cut material size height increment", "線カットブランク高さ増分")]
        public bool IsHeightIncrementOfMaterialCut { get; set; } = true;


        /// <summary>
        /// 铣通毛坯高度增量
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("NC Through material size height increment", "铣通毛坯高度增量", "Through material size height increment", "ミリングスルーブランク高さ増分")]
        public bool IsHeightIncrementOfMaterialThrough { get; set; } = true;

        /// <summary>
        /// 形体背面使用偏置与基准台连接
        /// </summary>
        [ConfigType("Options 1", "选项1", "オプション1")]
        [Multilingual("Connect body back face to datum base using face offset", "形体背面使用偏置与基准台连接", "Connect body back face to datum base using face offset", "形状裏面を面オフセットで基準台に接続する")]
        public bool IsBodyBackFaceOffsetToBase { get; set; } = false;


        /// <summary>
        /// 使用上一次基准台高度
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Use the previous base height", "使用上一次基准台高度", "Use the previous base height", "前回の基準台の高さを使用する")]
        public bool IsUsePreviousBaseHeight { get; set; } = false;

        /// <summary>
        /// 铜坯料尺寸使用标准规格
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The copper blank size uses standard spec", "铜坯料尺寸使用标准规格", "The copper blank size uses standard spec", "銅素材の寸法は標準仕様を使用します")]
        public bool IsUseStangardMaterialSpec { get; set; } = false;

        /// <summary>
        /// 石墨坯料尺寸使用标准规格
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The graphite blank size uses standard spec", "石墨坯料尺寸使用标准规格", "The graphite blank size uses standard spec", "グラファイト素材の寸法は標準仕様を使用します")]
        public bool IsUseStangardMaterialSpecGR { get; set; } = false;

        /// <summary>
        /// 坯料尺寸无标准规格提示
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Prompt for no standard specifications of blank dimensions", "坯料尺寸无标准规格提示", "素材寸法に標準的な仕様がないことの提示")]
        public bool IsPromptNoStangardMaterialSpec { get; set; } = true;

        /// <summary>
        /// 默认勾选多齿电极
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Multi-body electrodes are checked by default", "默认勾选多齿电极", "デフォルトで多歯電極がチェックされています")]
        public bool IsDefaultMulitBody { get; set; } = false;

        #region 默认工艺勾选

        /// <summary>
        /// 线割
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Wire cut", "线割", "ワイヤーカット")]
        public bool DefaultWireCut { get; set; } = false;

        /// <summary>
        /// 侧铣
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Side milling", "侧铣", "側面加工")]
        public bool DefaultSideMilling { get; set; } = false;

        /// <summary>
        /// 插穿
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Insert through", "插穿", "挿入貫通")]
        public bool DefaultInsertIt { get; set; } = false;

        /// <summary>
        /// 碰穿
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Fit face", "碰穿", "突き当て")]
        public bool DefaultFitFace { get; set; } = false;

        /// <summary>
        /// 接顺
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Smooth", "接顺", "スムーズ")]
        public bool DefaultSmooth { get; set; } = false;

        /// <summary>
        /// 避空
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Avoid", "避空", "回避")]
        public bool DefaultAvoid { get; set; } = false;

        /// <summary>
        /// 铣通
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Through milling", "铣通", "貫通加工")]
        public bool DefaultThrough { get; set; } = false;

        /// <summary>
        /// 车床
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Lathe", "车床", "旋盤")]
        public bool DefaultLathe { get; set; } = false;

        /// <summary>
        /// 镜面
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Mirror face", "镜面", "鏡面")]
        public bool DefaultMirrorFace { get; set; } = false;

        /// <summary>
        /// 纹面
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Texture", "纹面", "シボ面")]
        public bool DefaultTexture { get; set; } = false;

        /// <summary>
        /// 刻字
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Lettering", "刻字", "刻印")]
        public bool DefaultLettering { get; set; } = false;

        /// <summary>
        /// 清角
        /// </summary>
        [ConfigType("Default process tags", "默认工艺勾选", "デフォルト工程チェック")]
        [Multilingual("Clear corner", "清角", "隅取り")]
        public bool DefaultClearCorner { get; set; } = false;

        #endregion

        /// <summary>
        /// 多齿电极火花间隙继承基准台火花间隙
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("The multi-body electrode spark gap inherits the spark gap of the datum base", "多齿电极火花间隙继承基准台火花间隙", "多歯電極スパークギャップは基準台のスパークギャップを継承する")]
        public bool IsMulitBodySparkGapInheritsDatumBase { get; set; } = false;

        /// <summary>
        /// 其他外挂电极复制体是否删除
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Delete duplicate bodies of other external electrodes", "其他外挂电极复制体是否删除", "他の外付け電極の複製体を削除するかどうか")]
        public bool IsDeleteduplicatebodiesofotherexternalelectrodes { get; set; } = true;

        /// <summary>
        /// 圆用长宽规格
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Cylinder Length Width", "圆用长宽规格", "円の縦横規格")]
        public bool CylinderLengthWidth { get; set; } = true;

        /// <summary>
        /// 基准台计算面积
        /// </summary>
        [ConfigType("Options 2", "选项2", "Options 2", "オプション2")]
        [Multilingual("Use base size for discharge area", "基准台计算面积", "Use base size for discharge area", "放電面積に基台サイズを使用")]
        public bool UseBaseSizeForDischargeArea { get; set; } = false;

        /// <summary>
        /// 保留上次备注
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Retain last remarks", "保留上次备注", "Retain last remarks", "前回の備考を保持")]
        public bool IsRetainLastRemarks { get; set; } = false;

        /// <summary>
        /// 电极基准台默认选项卡
        /// </summary>
        [ConfigType("Options 2", "选项2", "オプション2")]
        [Multilingual("Default tab page of electrode base", "电极基准台默认选项卡", "Default tab page of electrode base", "電極ベースのデフォルトタブ")]
        [OptionFromEnum()]
        public ElectrodeBaseDefaultTabPageEnum DefaultTabPage { get; set; } = ElectrodeBaseDefaultTabPageEnum.Remark;

        /// <summary>
        /// 标准材料规格最大高度
        /// </summary>
        [ConfigType("Electrode Material size", "电极毛坯", "Electrode Material size", "電極ブランク")]
        [Multilingual("Maximum height of standard material spec", "标准材料规格最大高度", "Maximum height of standard material spec", "標準材料仕様の最大高さ")]
        [IntegerDoubleRange(0, 100, 0)]
        public int StandardMaterialMaxHeight { get; set; } = 100;

        /// <summary>
        /// 默认铜电极颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Copper entity default color", "紫铜电极默认颜色", "Copper entity default color", "銅エンティティのデフォルト色")]
        [IntegerDoubleRange(0, 216, 0)]
        [MtNXColorID]
        public int DefaultColorCU { get; set; } = 53;

        /// <summary>
        /// 默认石墨电极颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Graphite entity default color", "石墨电极默认颜色", "Graphite entity default color", "グラファイトエンティティのデフォルト色")]
        [IntegerDoubleRange(0, 216, 0)]
        [MtNXColorID]
        public int DefaultColorGR { get; set; } = 210;

        /// <summary>
        /// 仅生成基准台颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Generate only base colors", "仅生成基准台颜色", "Generate only base colors", "ベンチマークカラーのみ生成")]
        [IntegerDoubleRange(0, 216, 0)]
        [MtNXColorID]
        public int OnlyDatumColor { get; set; }

        /// <summary>
        /// 基准平面颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Datum plane color", "基准平面颜色", "Datum plane color", "基準平面の色")]
        [IntegerDoubleRange(0, 216, 0)]
        [MtNXColorID]
        public int DatumPlaneColor { get; set; } = 108;

        /// <summary>
        /// 基准侧面颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Datum side plane color", "基准侧面颜色", "Datum side plane color", "基準側面の色")]
        [IntegerDoubleRange(0, 216, 0)]
        [MtNXColorID]
        public int DatumSideFaceColor { get; set; } = 211;

        /// <summary>
        /// 特殊实体电极颜色
        /// </summary>
        [ConfigType("Electrode color", "电极颜色", "Electrode color", "電極の色")]
        [Multilingual("Special entity color", "特殊实体电极颜色", "Special entity color", "特別なソリッドカラー")]
        [IntegerDoubleRange(0, 216, 0)]
        [MtNXColorID]
        public int EleSpecialColor { get; set; }



        /// <summary>
        /// 导出电极顺时针旋转角度（0=0，1=90，2=180，3=270,服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("NX exports the electrode rotated clockwise (0=0，1=90，2=180，3=270, Server system configuration)", "NX导出电极顺时针旋转角度（0=0，1=90，2=180，3=270,服务端系统配置)", "NXで電極をエクスポートする時の時計回りの回転角度(0=0、1=90、2=180、3=270、サーバーシステム設定)")]
        [XmlIgnore]
        public ExportElectordeRotatesClockwiseEnum ExportElectordeRotatesClockwise
        {
            // Casts the stored integer to ExportElectordeRotatesClockwiseEnum. Its backing field
            // _ExportElectordeRotatesClockwise is declared after the next property, not directly
            // above this one.
            get { return (ExportElectordeRotatesClockwiseEnum)_ExportElectordeRotatesClockwise; }
            // Saves the enum's integer into the public field, which is the only form written to
            // XML because this property is XmlIgnore.
            set { _ExportElectordeRotatesClockwise = (int)value; }
        }

        /// <summary>
        /// Stored value for ElectordeMillingSideCncDirection, starting at 1. It is public so
        /// XmlSerializer persists it in place of the XmlIgnore enum property below.
        /// </summary>
        public int _ElectordeMillingSideCncDirection = 1;
        /// <summary>
        /// 电极侧铣cnc方向(1=+X,2=+Y,3=-X,4=-Y,服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Electrode CNC side milling direction (1=+X, 2=+Y, 3=-X, 4=-Y, Server system configuration)", "电极CNC侧铣方向(1=+X,2=+Y,3=-X,4=-Y,服务端系统配置)", "電極CNC側面切削方向(1=+X、2=+Y、3=-X、4=-Y,サーバー側システム設定)")]
        [XmlIgnore]
        public ElectordeMillingSideCncDirectionEnum ElectordeMillingSideCncDirection
        {
            // Casts the stored integer with no range check. A value outside the enum's named
            // members still comes back as an enum value.
            get { return (ElectordeMillingSideCncDirectionEnum)_ElectordeMillingSideCncDirection; }
            // Keeps the serialized integer in step with the enum so the choice survives save and
            // load.
            set { _ElectordeMillingSideCncDirection = (int)value; }
        }

        /// <summary>
        /// Stored value for ExportElectordeRotatesClockwise, defined above. It is public for
        /// XmlSerializer and starts at 0.
        /// </summary>
        public int _ExportElectordeRotatesClockwise = 0;
        /// <summary>
        /// 电极尺寸y大于x向左旋转90度(默认向右旋转-90,服务端系统配置)
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("If the electrode size y is greater than x, rotate 90 degrees to the left (by default, rotate -90 degrees to the right, server system configuration)", "电极尺寸y大于x向左旋转90度(默认向右旋转-90,服务端系统配置)", "電極サイズyがxより大きい場合は左に90度回転（既定は右に-90度回転,サーバーシステム設定)")]
        public bool IsElectrodeTurnLiftNinety { get; set; }

        /// <summary>
        /// 默认火花间隙已扣体
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Default spark gap offset", "默认火花间隙已扣体", "デフォルトのスパークギャップオフセット")]
        public bool IsDefaultSparkGapOffseet { get; set; } = false;

        /// <summary>
        /// 勾选火花间隙扣体时自动填写NC备注
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Automatically fill CNC remarks when spark gap offset is selected", "勾选火花间隙已扣体自动填写CNC备注", "火花ギャップ控除体を選択するとCNC備考を自動入力")]
        public bool AutoFillSparkGapOffsetToNCRemark { get; set; } = false;

        /// <summary>
        /// 火花间隙扣体时记录基准留缝
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Record the datum gap offset when the spark gap is offset", "火花间隙扣体时记录基准留缝", "火花ギャップ控除時に基準オフセットを記録")]
        public bool GapOffsetBodyEnabled { get; set; } = false;

        /// <summary>
        /// 基准留缝
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Datum gap offset", "基准留缝", "基準オフセット")]
        public double BaseGapOffset { get; set; }

        /// <summary>
        /// 火花间隙扣体定义描述
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Spark gap deduct body definition description", "火花间隙扣体定义描述", "火花ギャップ控除体の定義説明")]
        public string SparkGapDeductDefinition { get; set; }

        /// <summary>
        /// 火花间隙非扣体定义描述
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Spark gap non-deduct body definition description", "火花间隙非扣体定义描述", "火花ギャップ非控除体の定義説明")]
        public string NonSparkGapDeductDefinition { get; set; }

        /// <summary>
        /// 电极基准台刻字
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Engraving on the electrode datum base", "电极基准台刻字", "Engraving on the electrode datum base", "電極基準台に文字を彫る")]
        public bool IsCarveCharacters { get; set; } = false;

        /// <summary>
        /// 多齿电极刻字
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Multi-tooth electrode engraving", "多齿电极刻字", "Multi-tooth electrode engraving", "多歯電極の刻印")]
        public bool IsMultiBodyCarveCharacters { get; set; } = false;

        /// <summary>
        /// 电极基准台刻字面
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Electrode base Carve surface", "电极基准台刻字面", "Electrode base Carve surface", "電極基準台の刻印面")]
        public ElectrodeBaseCarveFaceEnum CarveFaceEnum { get; set; }

        /// <summary>
        /// 刻字内容范围
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Scope of engraving content", "刻字内容范围", "Scope of engraving content", "彫刻可能な文字範囲")]
        [MultipleFromEnum(true)]
        [XmlIgnore]
        public EngravingRangeType EngravingRange
        {
            // EngravingRange is marked MultipleFromEnum and XmlIgnore. The combined value is cast
            // straight from the integer field below, so any mix of bits kept there is returned as
            // one enum value.
            get { return (EngravingRangeType)_EngravingRange; }
            // Stores the enum's integer so the selected range is written to XML through the public
            // field.
            set { _EngravingRange = (int)value; }
        }

        /// <summary>
        /// Stored value for EngravingRange, starting at 7. It is public so XmlSerializer persists
        /// it in place of the XmlIgnore enum property above.
        /// </summary>
        public int _EngravingRange = 7;

        /// <summary>
        /// 设定刻字深度
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Engraving Depth", "刻字深度", "Engraving Depth", "彫刻の深さ")]
        [ShowOnColumn(false)]
        public double EngravingDepth { get; set; } = 0.5;

        /// <summary>
        /// 刻字用电极编号正则表达式
        /// </summary>
        [ConfigType("Options 3", "选项3", "オプション3")]
        [Multilingual("Regular expression for numbering of engraving electrodes", "刻字用电极编号正则表达式", "Regular expression for numbering of engraving electrodes", "彫刻用電極番号の正規表現")]
        [SingleFromStrings("RegularExpressionForPartNumberInformation", true)]
        public string Regularexpressionfornumberingofengravingelectrodes { get; set; } = @"(?<=_)E\d+$";

        #region 公差模板
        /// <summary>
        /// 公差模板
        /// </summary>
        [Multilingual("Electrode Tolerance Template", "电极公差模板", "Electrode Tolerance Template", "電極公差テンプレート")]
        [Callback(typeof(LoadElectrodeToleranceTemplateData))]
        public List<ElectrodeToleranceTemplate> ElectrodeToleranceTemplates { get; set; }
        /// <summary>
        /// 放电火花间隙
        /// </summary>
        [Multilingual("Electrode spark gap template", "电极火花间隙模板", "Electrode spark gap template", "電極スパークギャップテンプレート")]
        [Callback(typeof(LoadElectrodeGapTemplateData))]
        public List<ElectrodeGapTemplate> ElectrodeGapTemplates { get; set; }
        /// <summary>
        /// 夹具模板
        /// </summary>
        [Multilingual("Electrode clamp template", "电极夹具模板", "Electrode clamp template", "電極クランプテンプレート")]
        [Callback(typeof(LoadFixtureTemplateData))]
        public List<FixtureTemplate> FixtureTemplates { get; set; }

        /// <summary>
        /// 电极标准材料规格
        /// </summary>
        [Multilingual("Spec of Electrode Standard Materials", "电极标准材料规格", "Spec of Electrode Standard Materials", "電極標準材料仕様")]
        public List<StandardMaterialSpecConfig> StandardMaterialSpecs { get; set; }

        /// <summary>
        /// 放电投影面积配置
        /// </summary>
        [Multilingual("Projected Area Auto-Match Discharge VDI Texture", "投影面积自动匹配放电VDI纹路", "投影面積による放電VDIテクスチャの自動照合")]
        public List<ProjectedAreaVdiConfig> ProjectedAreaVdiConfigs { get; set; }

        /// <summary>
        /// 根据单个电极投影面积和 RoughnesBase 中已有值匹配粗糙度。
        /// </summary>
        public string MatchRoughnessByProjectedArea(double projectedArea)
        {
            // With no projected-area rules configured there is nothing to match, so the method
            // returns null at once. A null return means no roughness was found, and callers must
            // handle it.
            if (ProjectedAreaVdiConfigs == null || ProjectedAreaVdiConfigs.Count == 0) return null;

            // The set of allowed roughness values is rebuilt from RoughnesBase on every call, so
            // edits to that string take effect immediately. The comparison ignores case, so a rule
            // "mirror" still matches a base entry "Mirror".
            var allowedRoughness = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // If RoughnesBase is null, empty or whitespace, the allowed set stays empty. Every
            // rule is then skipped and the method returns null even when an area range would
            // match.
            if (!string.IsNullOrWhiteSpace(RoughnesBase))
            {
                // Both ';' and ',' separate entries, and empty pieces from doubled separators are
                // dropped. With the default "24;12;15;18;21;27;30;33;34;37;…" the set holds "24",
                // "12", "15" and so on.
                foreach (var item in RoughnesBase.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Entries are trimmed, so "24; 12" gives "24" and "12". A piece made only of
                    // spaces trims to an empty string and is still added. That does no harm,
                    // because rules with a blank roughness are skipped below.
                    allowedRoughness.Add(item.Trim());
                }
            }

            // Rules are tested in list order, and the first passing rule wins. When area ranges
            // overlap, the earlier rule takes priority.
            foreach (var config in ProjectedAreaVdiConfigs)
            {
                // Null rules and rules with a blank roughness are ignored rather than treated as
                // errors.
                if (config == null || string.IsNullOrWhiteSpace(config.Roughness)) continue;
                // The rule's roughness is trimmed before lookup, and this trimmed form is what
                // gets returned.
                string roughness = config.Roughness.Trim();
                // A rule only counts if its roughness is one of the values listed in RoughnesBase.
                // For example, a rule for "40" is skipped while RoughnesBase does not contain 40.
                if (!allowedRoughness.Contains(roughness)) continue;
                // The area test is done by ProjectedAreaVdiConfig.Contains, so whether the bounds
                // are inclusive is decided there. It runs after the cheaper roughness check.
                if (!config.Contains(projectedArea)) continue;
                // Example: with RoughnesBase "24;12" and rules [{"30", matching}, {" 12 ",
                // matching}], the first rule fails the allowed check and the second returns "12".
                return roughness;
            }

            // Null here means either no rule's range held the area or every rule whose range held
            // it named a roughness not listed in RoughnesBase.
            return null;
        }

        /// <summary>
        /// 默认火花间隙
        /// </summary>
        public ElectrodeGapTemplate DefaultElectrodeGapConfig
        {
            // Resolves the default spark gap template. It returns the first non-null template
            // whose name equals DefaultElectrodeGapTemplateName, else the first non-null template,
            // else null.
            get
            {
                // The null-conditional operators make a null list give null instead of throwing.
                // The name test is ordinal and case-sensitive. With the default name "None" and no
                // template of that name, the first non-null template in the list is used instead.
                return ElectrodeGapTemplates?
                               .FirstOrDefault(f => f != null && f.Name == DefaultElectrodeGapTemplateName)
                           ?? ElectrodeGapTemplates?.FirstOrDefault(f => f != null);
            }
        }

        /// <summary>
        /// 默认公差
        /// </summary>
        public ElectrodeToleranceTemplate DefaultElectrodeToleranceTemplateConfig
        {
            // The default tolerance template is chosen through the spark gap template. It looks
            // for the tolerance template named by the resolved gap template's
            // DefaultElectrodeToleranceTemplateConfigName, then falls back to the first non-null
            // tolerance template.
            get
            {
                // The gap lookup runs once, before the tolerance search, so the gap list is not
                // searched again for every tolerance entry.
                var gapConfig = DefaultElectrodeGapConfig;
                // If no gap template resolves, the first search can match nothing, so the first
                // non-null tolerance template is returned. A null or empty tolerance list, or one
                // with only nulls, gives null.
                return ElectrodeToleranceTemplates?
                               .FirstOrDefault(f => f != null &&
                                                    gapConfig != null &&
                                                    f.Name == gapConfig.DefaultElectrodeToleranceTemplateConfigName)
                           ?? ElectrodeToleranceTemplates?.FirstOrDefault(f => f != null);
            }
        }
        #endregion

        #region 颜色管理
        /// <summary>
        /// 颜色管理
        /// </summary>
        [Multilingual("Color management", "颜色管理", "カラーマネジメント")]
        [Callback(typeof(LoadFaceColorConfigData))]
        public List<FaceColorConfig> FaceColorConfigs { get; set; }
        #endregion

        #region VDI材质配置

        /// <summary>
        /// 电极材质配置
        /// </summary>
        [Multilingual("Electrode material", "电极材质", "Electrode material", "電極材質")]
        [Callback(typeof(LoadMaterialDensityConfigData))]
        public List<MaterialDensityConfig> ElectrodeMaterialConfigs { get; set; }

        /// <summary>
        /// A derived, read-only list of material names offered as options. It is XmlIgnore and is
        /// rebuilt on every read, so it is never saved and always follows the two material strings.
        /// </summary>
        [XmlIgnore]
        public string MaterialDensityNameOptions
        {
            // Electrode materials come first, then part materials, each in their written order.
            // Repeats are dropped without regard to case.
            get
            {
                // A fresh list per read means nothing is cached between calls.
                var names = new List<string>();
                // The electrode list goes in first, so when a name appears in both strings the
                // electrode spelling is the one kept.
                AddMaterialDensityNameOptions(names, ElectrodeMaterialsBaseInformation);
                // Part materials only add names not already present. With the defaults "CU;GR" and
                // "ST;CU", only "ST" is new.
                AddMaterialDensityNameOptions(names, PartMaterialsBaseInformation);
                // Joins with ';' only, even though the sources may also use ','. The defaults
                // produce "CU;GR;ST". If both sources are blank the result is an empty string.
                return string.Join(";", names);
            }
        }

        /// <summary>
        /// Looks up a material's density in ElectrodeMaterialConfigs and returns true only when a
        /// positive density is found. The out value is 0 whenever the result is false.
        /// </summary>
        public bool TryGetMaterialDensity(string materialName, out double density)
        {
            // The out parameter is set before any early return, so callers read 0 on every failure
            // path.
            density = 0d;
            // A blank name or a null list counts as not found, not as an error. An empty list is
            // handled by the search below and also returns false.
            if (string.IsNullOrWhiteSpace(materialName) || ElectrodeMaterialConfigs == null) return false;

            // The first entry whose trimmed name equals the trimmed request, ignoring case, is
            // used. For example, a request for " cu" matches an entry named "CU ". Null entries
            // and entries with blank names are skipped.
            var matched = ElectrodeMaterialConfigs.FirstOrDefault(config =>
                config != null &&
                !string.IsNullOrWhiteSpace(config.Name) &&
                string.Equals(config.Name.Trim(), materialName.Trim(), StringComparison.OrdinalIgnoreCase));
            // A matched entry with zero or negative density is treated the same as no match. A
            // later entry with the same name is not tried, because FirstOrDefault stopped at the
            // first match.
            if (matched == null || matched.Density <= 0) return false;

            // Example: an entry {Name "GR", Density 1.8} requested as "gr" yields density 1.8 and
            // true.
            density = matched.Density;
            return true;
        }

        /// <summary>
        /// Adds the entries of one separated string to a shared name list, skipping blanks and
        /// names already present. Callers rely on it adding to the list in place, not returning a
        /// new one.
        /// </summary>
        private static void AddMaterialDensityNameOptions(List<string> names, string source)
        {
            // A null or blank source adds nothing, so either material string may be left empty.
            if (string.IsNullOrWhiteSpace(source)) return;

            // Splits on ';' or ',', the same separators used for RoughnesBase. Doubled separators
            // give empty pieces, and those are removed at the split.
            foreach (var item in source.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Trimming lets "CU; GR" and "CU;GR" give the same names.
                var name = item.Trim();
                // A piece made only of spaces, such as the middle of "CU; ;GR", is empty after
                // trimming and is skipped here.
                if (name.Length == 0) continue;
                // Duplicates are found by a case-insensitive linear scan, so "cu" after "CU" is
                // dropped and the first spelling seen is kept.
                if (names.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase))) continue;
                // Names are added in source order, which sets the order of
                // MaterialDensityNameOptions.
                names.Add(name);
            }
        }
        #endregion

        /// <summary>
        /// Gives each list property an empty list, so a new template can be enumerated and searched
        /// without null checks. The default lookups above then return null instead of throwing when
        /// no entries exist.
        /// </summary>
        public ElectrodeBaseConfig()
        {
            // The tolerance list starts empty, so DefaultElectrodeToleranceTemplateConfig returns
            // null until templates are added.
            ElectrodeToleranceTemplates = new List<ElectrodeToleranceTemplate>();
            // The gap list starts empty, and DefaultElectrodeGapConfig likewise returns null on a
            // new object.
            ElectrodeGapTemplates = new List<ElectrodeGapTemplate>();
            // DefaultFixtureTemplate calls Where on this list without a null check, so it needs a
            // list to be present here.
            FixtureTemplates = new List<FixtureTemplate>();
            // Standard material specs start empty on a new template.
            StandardMaterialSpecs = new List<StandardMaterialSpecConfig>();
            // An empty list makes MatchRoughnessByProjectedArea return null straight away.
            ProjectedAreaVdiConfigs = new List<ProjectedAreaVdiConfig>();
            // Face color entries start empty on a new template.
            FaceColorConfigs = new List<FaceColorConfig>();
            // An empty material list makes TryGetMaterialDensity return false with density 0 for
            // any name.
            ElectrodeMaterialConfigs = new List<MaterialDensityConfig>();
        }

        /// <summary>
        /// Implements iClone by passing this object to PubClass.Clone and returning its result as
        /// object. Callers cast the result back to ElectrodeBaseConfig.
        /// </summary>
        public object Clone()
        {
            // How deep the copy goes, including whether the template lists are shared or copied,
            // is decided entirely by PubClass.Clone.
            return PubClass.Clone(this);
        }
    }
}
