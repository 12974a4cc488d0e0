using System;
using System.Runtime.Serialization;

namespace DormeTia
{
    /// <summary>
    /// Members serialize by name under the data contract, so renaming one breaks stored data.
    /// Values are implicit, so inserting or reordering a member shifts the number of every member
    /// after it.
    /// </summary>
    [DataContract]
    public enum ObjectTypeEnum
    {
        /// <summary>
        /// unknown is 0, so it is what an unset field holds. This member and the four assembly
        /// members carry no Multilingual label.
        /// </summary>
        [EnumMember]
        unknown,

        //装配
        [EnumMember]
        ElectrodeAssemblyComponents,
        [EnumMember]
        PartAssemblyComponents,
        [EnumMember]
        DesingAssemblyComponents,

        /// <summary>
        /// Numbering continues from here: ProgramAssemblyComponents is 4, GeneralElectrode 5,
        /// AlienElectrode 6, MultiBodiesElectrode 7, RoughAndFineElectrode 8. MultiBodyTypeEnum
        /// uses the same four electrode names at 0 to 3, so convert between the two enums by name,
        /// never by casting the integer.
        /// </summary>
        [EnumMember]
        ProgramAssemblyComponents,
        //一般
        [Multilingual("General electrode", "一般电极", "一般電極")]
        [EnumMember]
        GeneralElectrode,
        /// <summary>
        /// The electrode members here use the three-string Multilingual form. MultiBodyTypeEnum
        /// gives four strings for the same names.
        /// </summary>
        [Multilingual("Special-shaped electrode", "异形电极", "異形電極")]
        [EnumMember]
        AlienElectrode,

        //多齿电极
        [Multilingual("Multi Bodies Electrode", "多齿电极", "多体電極")]
        [EnumMember]
        MultiBodiesElectrode,
        [Multilingual("Rough And Fine", "粗精一体电极", "粗细一体電極")]
        [EnumMember]
        RoughAndFineElectrode,
        /// <summary>
        /// A component that stands for another part file (its Project_Path), opened with the
        /// assembly when OpenAssociatedComponents is set.
        /// </summary>
        [EnumMember]
        Associated_Part,
        /// <summary>
        /// Cone electrode: its stored gaps are kept when the electrode information is edited.
        /// </summary>
        [EnumMember]
        Cone,
        /// <summary>
        /// Compound cone electrode: as Cone; the rough count shown follows its rough gap.
        /// </summary>
        [EnumMember]
        CompoundCone,
        /// <summary>
        /// Standard part: its layer is filed under the general electrode category (电极通用).
        /// </summary>
        [EnumMember]
        StandardPartOne,
        /// <summary>
        /// Runner-wire electrode: its material bill keeps only the fine count.
        /// </summary>
        [EnumMember]
        RunnerWire,
        /// <summary>
        /// Mirrored copy of an electrode body (batch mirror); the copy types below are the copies
        /// made in assembly mode (component, root component, template component).
        /// </summary>
        [EnumMember]
        [Multilingual("Copy electrode", "复制电极", "複製電極")]
        CopyElectrode,
        [EnumMember]
        [Multilingual("Assembly copy electrode", "装配复制电极", "アセンブリ複製電極")]
        AssembleCopyElectrode,
        [EnumMember]
        [Multilingual("Assembly root copy electrode", "装配根复制电极", "アセンブリルート複製電極")]
        AssembleRootCopyElectrode,
        [EnumMember]
        [Multilingual("Assembly template copy electrode", "装配模板复制电极", "アセンブリテンプレート複製電極")]
        AssembleTplCopyElectrode,
        /// <summary>
        /// Holder / mounting body of a multi-body electrode group (the drawing flags the group
        /// as multi-body when one is found).
        /// </summary>
        [EnumMember]
        Holder,
        [EnumMember]
        Mounting,
        /// <summary>
        /// Large multi-component electrode (its image is added to the drawing like a shaped one).
        /// </summary>
        [EnumMember]
        MultiCompTypeLarge,
        /// <summary>
        /// Annular-spark multi-body electrode (spiral EDM shape).
        /// </summary>
        [EnumMember]
        Annular_Spark,
        /// <summary>
        /// Coordinate multi-body object: counts come from the multi-body layout.
        /// </summary>
        [EnumMember]
        Coord,
        /// <summary>
        /// Blank (unmachined stock) electrode: the contact-surface analysis skips it.
        /// </summary>
        [EnumMember]
        BlankElectrode,
        /// <summary>
        /// 编制电极: the fast contact-surface analysis skips it.
        /// </summary>
        [EnumMember]
        编制电极,
        /// <summary>
        /// 油杯 (oil cup): the geometric fast contact-surface analysis skips it.
        /// </summary>
        [EnumMember]
        OilCup,
        /// <summary>
        /// 车削 (turned) electrode: the geometric-distance contact-surface analysis skips it.
        /// </summary>
        [EnumMember]
        TurnCut,
        /// <summary>
        /// 镶件 (insert): its bill carries no rough or semi-finish passes.
        /// </summary>
        [EnumMember]
        镶件


    }
    /// <summary>
    /// X is 0, so an unset direction reads as X rather than as no direction.
    /// </summary>
    [DataContract]
    public enum JumpDirectionEnum
    {
        [EnumMember]
        X, [EnumMember]
        Y,
    }
    /// <summary>
    /// 电极放电扣火花位方式
    /// </summary>
    [Multilingual("Electrode design spark gap method", "电极设计火花位方式", "Electrode design spark gap method", "電極設計スパークギャップ方式")]
    [DataContract]
    public enum DesignOffsetEnums
    {
        /// <summary>
        /// None is 0 and is the value of an unset field, so a new object starts with no spark gap
        /// method chosen.
        /// </summary>
        [EnumMember][Multilingual("None", "未设置", "None", "未設定")]
        None,
        [EnumMember][Multilingual("Spark gap for shape surface", "形体面扣火花位" , "Spark gap for shape surface" , "形体面の火花代を扣除する")]
        ShapeOffset,
        [EnumMember][Multilingual("Spark gap for the datum plane and all shape surfaces", "基准平面和所有形体面扣火花间隙" ,"Spark gap for the datum plane and all shape surfaces", "基準平面とすべての形状面の火花ギャップを確保する")]
        AllOffset,
        [EnumMember][Multilingual("Spark gap for only the side", "仅侧面扣火花间隙" , "Spark gap for only the side", "側面のみ火花位置を叩く")]
        OnlySideOffset,
    }

    /// <summary>
    /// 检测面方向枚举
    /// </summary>
    public enum CheckResultDirectionEnum
    {
        /// <summary>
        /// NONE
        /// </summary>
        None,
        /// <summary>
        /// 上面朝前
        /// </summary>
        FrontLeft,
        /// <summary>
        /// 上面朝前
        /// </summary>
        FrontRight,
        /// <summary>
        /// 上面朝后
        /// </summary>
        BackLeft,
        /// <summary>
        /// 上面朝后
        /// </summary>
        BackRight,
        /// <summary>
        /// 上面朝左
        /// </summary>
        LeftFront,
        /// <summary>
        /// 上面朝左
        /// </summary>
        LeftBack,
        /// <summary>
        /// 上面朝右
        /// </summary>
        RightFront,
        /// <summary>
        /// 上面朝右
        /// </summary>
        RightBack,
    }

    /// <summary>
    /// 工法类型枚举
    /// </summary>
    [DataContract]
    public enum CheckPointCraftTypeEnum
    {
        /// <summary>
        /// CNC is 0, so an unset craft type reads as CNC.
        /// </summary>
        [EnumMember]
        CNC,
        [EnumMember]
        WEDM
    }
    /// <summary>
    /// 检测点中心枚举
    /// </summary>
    [DataContract]
    public enum CheckPointCenterTypeEnum
    {
        /// <summary>
        /// 未设置
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// 指定坐标
        /// </summary>
        [EnumMember]
        PoinetCoords,
        /// <summary>
        /// Values are implicit, from None (0) through YHoleCenter (7), with Two at 2. Inserting a
        /// member shifts every value after it.
        /// </summary>
        [EnumMember]
        Two,
        /// <summary>
        /// XYZ三点
        /// </summary>
        [EnumMember]
        XThree,
        /// <summary>
        /// XYZ三点
        /// </summary>
        [EnumMember]
        YThree,
        /// <summary>
        /// 中心
        /// </summary>
        [EnumMember]
        Middle,
        /// <summary>
        /// X孔中心
        /// </summary>
        [EnumMember]
        XHoleCenter,
        /// <summary>
        /// Y孔中心
        /// </summary>
        [EnumMember]
        YHoleCenter,
    }

    /// <summary>
    /// Face is 0 and is the default.
    /// </summary>
    [DataContract]
    public enum NonStandardMiddleTypeEnum
    {
        [EnumMember]
        [Multilingual("Face","面", "Face", "顔")]
        Face,
        [EnumMember]
        [Multilingual("Point", "点", "Point", "点")]
        Point,
        /// <summary>
        /// 钢件分中 (the non-standard electrode's layer is filed under Steel)
        /// </summary>
        [EnumMember]
        [Multilingual("Steel middle", "钢件分中", "Steel middle", "鋼の中心")]
        GenerateSteelMiddleType
    }

    /// <summary>
    /// The values are distinct powers of two, but this enum has no [Flags]. A combination such as
    /// LeftTop | RightTop = 3 names no member, so ToString gives "3" and DataContractSerializer
    /// refuses to serialize it. Only the single listed values are safe to store.
    /// </summary>
    [Multilingual("Chamfer direction", "倒角方向", "Chamfer direction", "面取りの方向")]
    [DataContract]
    public enum ChamferDirectionType
    {
        /// <summary>
        /// None is pinned to 0, so it stays the default even if members are reordered.
        /// </summary>
        [EnumMember][Multilingual("None","未选择", "None", "なし")]
        None = 0,
        [EnumMember][Multilingual("Left Top","左上", "Left Top", "左トップ")]
        LeftTop = 1,
        [EnumMember][Multilingual("Right Top", "右上", "Right Top", "右トップ")]
        RightTop = 2,
        [EnumMember][Multilingual("Left Bottom", "左下", "Left Bottom", "左ボトム")]
        LeftBottom = 4,
        [EnumMember][Multilingual("Right Bottom", "右下", "Right Bottom", "ライトボトム")]
        RightBottom = 8,
        // Side of the electrode the datum chamfer faces, in the electrode's own frame (drawing).
        [EnumMember][Multilingual("Front","前", "Front", "前")]
        Front = 16,
        [EnumMember][Multilingual("Right","右", "Right", "右")]
        Right = 32,
        [EnumMember][Multilingual("Back","后", "Back", "後")]
        After = 64,
        [EnumMember][Multilingual("Left","左", "Left", "左")]
        Left = 128,

    }
    /// <summary>
    /// 文件信息类型枚举
    /// </summary>
    [DataContract]
    public enum FileInformationTypeEnum
    {
        /// <summary>
        /// 部品
        /// </summary>
        [EnumMember]
        Part = 0,

        /// <summary>
        /// STP
        /// </summary>
        [EnumMember]
        Stp = 1,
        /// <summary>
        /// JT
        /// </summary>
        [EnumMember]
        Jt = 2,
        /// <summary>
        /// 图片
        /// </summary>
        [EnumMember]
        Image = 3,
        /// <summary>
        /// CNC
        /// </summary>
        [EnumMember]
        Cnc = 4,
        /// <summary>
        /// PDF
        /// </summary>
        [EnumMember]
        PDF = 5,
        /// <summary>
        /// CNC头文件
        /// </summary>
        [EnumMember]
        CncAnnex = 6,
        /// <summary>
        /// QC专用PDF
        /// </summary>
        [EnumMember]
        QC_PDF = 7,
        /// <summary>
        /// 部品图片
        /// </summary>
        [EnumMember]
        PartImage = 8,
        [EnumMember]
        Electrode = 9,
        [EnumMember]
        Mould = 10,
        [EnumMember]
        Base64Image = 11,
        /// <summary>
        /// 打点数据图片
        /// </summary>
        [EnumMember]
        打点数据图片 = 12,
        /// <summary>
        /// 工装图
        /// </summary>
        [EnumMember]
        工装图 = 13,
        /// <summary>
        /// 电极程序图纸 (DWG)
        /// </summary>
        [EnumMember]
        Electrode_DWG_Program_File = 14,
        /// <summary>
        /// 电极NC程序
        /// </summary>
        [EnumMember]
        Electrode_NC_Program_File = 15,
        /// <summary>
        /// 电极截图
        /// </summary>
        [EnumMember]
        Electrode_SnapShot_Image_File = 16,
        /// <summary>
        /// 电极MU (the electrode's own part file as it stands, taken without writing a copy)
        /// </summary>
        [EnumMember]
        电极MU = 17,

    }


    /// <summary>
    /// 模式类型
    /// </summary>
    [DataContract]
    public enum EDMSideDirectionEnum
    {
        /// <summary>
        /// 端面放电
        /// </summary>
        [EnumMember]
        MinusZ,
        /// <summary>
        /// 侧面-放电
        /// </summary>
        [EnumMember]
        MinusX,
        /// <summary>
        /// 侧面+放电
        /// </summary>
        [EnumMember]
        PlusX,
        /// <summary>
        /// 侧面-放电
        /// </summary>
        [EnumMember]
        MinusY,
        /// <summary>
        /// 侧面+放电
        /// </summary>
        [EnumMember]
        PlusY,
        /// <summary>
        /// 三轴放电
        /// </summary>
        [EnumMember]
        ThreeAxis,
        /// <summary>
        /// 板状电极: no side datum faces are made for it.
        /// </summary>
        [EnumMember]
        plateElectrode
    }
    /// <summary>
    /// EDM放电极管电极类型
    /// </summary>
    public enum EDMShapeTypeEnum
    {
        /// <summary>
        /// 粗精一体
        /// </summary>
        RoughFine,
        /// <summary>
        /// 粗精一体
        /// </summary>
        RoughFineJump,
        /// <summary>
        /// 多齿矩阵
        /// </summary>
        MultiMatrixJump,
        SingleBody,
        /// <summary>
        /// 螺旋 (annular-spark multi-body)
        /// </summary>
        Spiral,
        /// <summary>
        /// 圆周
        /// </summary>
        Circular,
        /// <summary>
        /// 无
        /// </summary>
        None
    }
    /// <summary>
    /// 电极刻字范围
    /// </summary>
    [DataContract]
    public enum EngravingRangeType
    {
        /// <summary>
        /// 电极编号
        /// </summary>
        [Multilingual("Electrode ID", "电极编号", "電極番号")]
        [EnumMember]
        ElectrodeID = 1 << 0,

        /// <summary>
        /// 火花间隙
        /// </summary>
        [Multilingual("Spark Gap", "火花间隙", "火花ギャップ")]
        [EnumMember]
        SparkGap = 1 << 1,

        /// <summary>
        /// 加工数量
        /// </summary>
        [Multilingual("Processing Count", "加工数量", "加工数量")]
        [EnumMember]
        ProcessingCount = 1 << 2,

        /// <summary>
        /// 火花间隙扣体定义
        /// </summary>
        [Multilingual("Spark gap deduct body definition", "火花间隙扣体定义", "火花ギャップ控除体の定義")]
        [EnumMember]
        SparkGapDeductDefinition = 1 << 3,

        /// <summary>
        /// 火花间隙非扣体定义
        /// </summary>
        [Multilingual("Spark gap non-deduct body definition", "火花间隙非扣体定义", "火花ギャップ非控除体の定義")]
        [EnumMember]
        NonSparkGapDeductDefinition = 1 << 4,

        /// <summary>
        /// 电极放电摇动模式
        /// </summary>
        [Multilingual("Electrode discharge shaking mode", "电极放电摇动模式", "電極放電シェイクモード")]
        [EnumMember]
        ElectrodeDischargeShakingMode = 1 << 5,

        /// <summary>
        /// 放电粗糙度VDI
        /// </summary>
        [Multilingual("Discharge Roughness VDI", "放电粗糙度VDI", "放電粗さVDI")]
        [EnumMember]
        DischargeRoughnessVdi = 1 << 6,

        /// <summary>
        /// 当前工位
        /// </summary>
        [Multilingual("Current Workstation", "当前工位", "現在のステーション")]
        [EnumMember]
        CurrentWorkstation = 1 << 7
    }

    /// <summary>
    /// This enum has [Flags], so combined values serialize and print as names. For example,
    /// ElectrodeID | ProcessingCount = 5 prints "ElectrodeID, ProcessingCount". No member is 0, so
    /// an empty selection prints as "0". The three members share the values 1, 2 and 4 with the
    /// first three members of EngravingRangeType, so a cast between the two keeps those bits.
    /// EngravingRangeType's bits from 8 to 128 have no counterpart here. Because EngravingRangeType
    /// itself lacks [Flags], a combination there such as 3 prints as "3" and cannot pass the data
    /// contract serializer.
    /// </summary>
    [Flags]
    [DataContract]
    public enum ElectrodeProgramEngravingRangeType
    {
        [Multilingual("Electrode ID", "电极编号", "電極番号")]
        [EnumMember]
        ElectrodeID = 1 << 0,
        [Multilingual("Spark Gap", "火花间隙", "火花ギャップ")]
        [EnumMember]
        SparkGap = 1 << 1,
        [Multilingual("Processing Count", "加工数量", "加工数量")]
        [EnumMember]
        ProcessingCount = 1 << 2,
    }

    /// <summary>
    /// 电极模式
    /// </summary>
    public enum MultiBodyTypeEnum
    {
        /// <summary>
        /// 一般
        /// </summary>
        [Multilingual("General electrode", "一般电极", "General electrode", "一般電極")]
        GeneralElectrode,
        /// <summary>
        /// 异形
        /// </summary>
        [Multilingual("Special electrode", "异形电极", "Special electrode", "異形電極")]
        AlienElectrode,
        /// <summary>
        /// 多齿
        /// </summary>
        [Multilingual("Multi Bodies", "多齿电极", "Multi Bodies", "多体電極")]
        MultiBodiesElectrode,
        /// <summary>
        /// 粗精一体
        /// </summary>
        [Multilingual("Rough Fine", "粗精一体电极", "Rough Fine", "太さが一体型電極")]
        RoughAndFineElectrode,
    }
    /// <summary>
    /// 电极中心模式
    /// </summary>
    [DataContract]
    public enum MiddleTypeEnum
    {
        /// <summary>
        /// 分中
        /// </summary>
        [EnumMember][Multilingual("SYM", "分中", "SYM", "対称性")]
        Symmetry,
        /// <summary>
        /// 点
        /// </summary>
        [EnumMember][Multilingual("Point", "点", "Point", "点")]
        Point,
        /// <summary>
        /// 单边
        /// </summary>
        [EnumMember][Multilingual("UNI", "单边", "UNI", "片側")]
        Unilateral,
        /// <summary>
        /// Mould (third-party) electrode: left out of the batch point check.
        /// </summary>
        [EnumMember][Multilingual("Mold", "模具", "Mold", "金型")]
        mold,
        /// <summary>
        /// 八面 (eight-sided): the export takes the bounding-box centre as origin.
        /// </summary>
        [EnumMember][Multilingual("Octagon", "八面", "Octagon", "八面")]
        八面
    }
    /// <summary>
    /// 多齿模式
    /// </summary>
    [DataContract]
    public enum MultiBodyGenerateCoordEnum
    {
        /// <summary>
        /// 自动移位
        /// </summary>
        [EnumMember][Multilingual("Auto Move","自动移位" , "自動シフト")]
        AutoCoordMove,
        /// <summary>
        /// 手动移位
        /// </summary>
        [EnumMember][Multilingual("Manual Move","手动移位" , "手動でシフトする")]
        ManualCoordMove,
        /// <summary>
        /// 跳齿坐标移位
        /// </summary>
        [EnumMember][Multilingual("Jump Move","跳齿坐标移位" , "跳び歯座標のシフト")]
        JumpCoordMove
    }


    /// <summary>
    /// Values follow column order, not reading order: TopLeft 0, BottomLeft 1, TopRight 2,
    /// BottomRight 3, then Center 4 and CurrentWCS 5. Do not map a row-by-row corner index onto
    /// these. TopLeft is the default of an unset field.
    /// </summary>
    [DataContract]
    public enum CoordinateReferencePositionTypeEnum
    {
        /// <summary>
        /// 左上角
        /// </summary>
        [EnumMember][Multilingual("Top left", "左上角", "左上")]
        TopLeft,
        /// <summary>
        /// 左下角
        /// </summary>
        [EnumMember][Multilingual("Bottom left", "左下角", "左下")]
        BottomLeft,
        /// <summary>
        /// 右上角
        /// </summary>
        [EnumMember][Multilingual("Top right", "右上角", "右上")]
        TopRight,
        /// <summary>
        /// 右下角
        /// </summary>
        [EnumMember][Multilingual("Bottom right", "右下角", "右下")]
        BottomRight,
        /// <summary>
        /// 中心
        /// </summary>
        [EnumMember][Multilingual("Center", "中心", "センター")]
        Center,
        /// <summary>
        /// 当前WCS
        /// </summary>
        [EnumMember][Multilingual("Current WCS", "当前WCS", "現在のWCS")]
        CurrentWCS,
        /// <summary>
        /// 距离 (origin kept at the captured position)
        /// </summary>
        [EnumMember][Multilingual("Distance", "距离", "距離")]
        距离
    }
    /// <summary>
    /// 铝板校检多体类型枚举
    /// </summary>
    public enum MultiBodyGapTypeEnum
    {
        /// <summary>
        /// 极限值
        /// </summary>
        [EnumMember]
        Limits,
        /// <summary>
        /// 分配
        /// </summary>
        [EnumMember]
        Assign,
        /// <summary>
        /// 按模型 (gap cells from the multi-body layout)
        /// </summary>
        [EnumMember]
        Model,
        /// <summary>
        /// 按工件 (gap cells from the workpiece's spark gaps)
        /// </summary>
        [EnumMember]
        Workpiece,
    }
    /// <summary>
    /// 铝板检测类型枚举
    /// </summary>
    [DataContract]
    public enum PartCheckTypeEnum
    {
        /// <summary>
        /// 零件分中
        /// </summary>
        [EnumMember]
        [Multilingual("Part Symmetry","零件分中", "部品の対称性")]
        PartSymmetry,
        /// <summary>
        /// 零件检测
        /// </summary>
        [EnumMember]
        [Multilingual("Part Check","零件检测", "部品検査")]
        PartCheck,
        /// <summary>
        /// SCMM检测 (one check point per datum side)
        /// </summary>
        [EnumMember]
        [Multilingual("SCMM","SCMM", "SCMM")]
        SCMM,
        /// <summary>
        /// 型腔检测
        /// </summary>
        [EnumMember]
        [Multilingual("Cavity","型腔", "キャビティ")]
        Cavity,
        /// <summary>
        /// 自动打点
        /// </summary>
        [EnumMember]
        [Multilingual("Automatic Points","自动打点", "自動打点")]
        自动打点,
        /// <summary>
        /// 单面检测
        /// </summary>
        [EnumMember]
        [Multilingual("Single-side Check","单面检测", "片面検査")]
        dan_mian_jian_ce
    }

    /// <summary>
    /// EDM主页弹框 - 放电电极状态枚举
    /// </summary>
    public enum ElectrodeListDateTypeEnum
    {
        /// <summary>
        /// 提交
        /// </summary>
        [Multilingual("Submit", "提交", "Submit", "提出する")]
        Submit,

        /// <summary>
        /// 备料
        /// </summary>
        [Multilingual("Preparation", "备料", "Preparation", "材料準備")]
        Preparation,

        /// <summary>
        /// 加工
        /// </summary>
        [Multilingual("Processing", "加工", "Processing", "加工")]
        Processing,

        /// <summary>
        /// 检测
        /// </summary>
        [Multilingual("Detection", "检测", "Detection", "検出")]
        Detection,

        /// <summary>
        /// 放电
        /// </summary>
        [Multilingual("EDM", "放电", "EDM", "EDM")]
        EDM,

        /// <summary>
        /// 入库
        /// </summary>
        [Multilingual("Warehousing", "入库", "Warehousing", "入庫")]
        Warehousing,

        /// <summary>
        /// 出库
        /// </summary>
        [Multilingual("Outbound", "出库", "Outbound", "出庫")]
        Outbound,
        /// <summary>
        /// Recorded or checked within the range.
        /// </summary>
        [Multilingual("Record or check", "登记或检测", "Record or check", "登録または検査")]
        RecordOrCheck,
        /// <summary>
        /// Recorded within the range.
        /// </summary>
        [Multilingual("Record date", "登记日期", "Record date", "登録日")]
        RecordDate
    }

    /// <summary>
    /// 电极缩略图类型枚举
    /// </summary>
    public enum UploadelectrodethumbnailEnum
    {
        /// <summary>
        /// 顶部视图
        /// </summary>
        [Multilingual("Top", "顶部视图", "Top", "上面ビュー")]
        TOP,

        /// <summary>
        /// 等角视图
        /// </summary>
        [Multilingual("Tfriso", "等角视图", "Tfriso", "等角図")]
        Tfriso
    }


    /// <summary>
    /// 筛选类型枚举
    /// </summary>
    public enum FilterTypeEnum
    {
        /// <summary>
        /// 关键词
        /// </summary>

        Keyword,
        /// <summary>
        /// 搜索
        /// </summary>
        Search,
        /// <summary>
        /// Filter by a date range (StartDate..EndDate of the chosen DateType).
        /// </summary>
        FilterByTime
    }


    //遍历加载数据
    public delegate object LoadBaseDataDelegate();

}
