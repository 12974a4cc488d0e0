using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// 注释线路粗
    /// </summary>
    public enum AnnotationsLineWidth
    {

        /// <summary>
        /// 默认
        /// </summary>
        [Multilingual("Normal", "正常", "Normal", "正常です")]
        Normal = 1,

        /// <summary>
        /// 粗线
        /// </summary>
        [Multilingual("Thick", "粗线", "Thick", "太い線")]
        Thick = 2,

        /// <summary>
        /// 细线
        /// </summary>
        [Multilingual("Thin", "细线", "Thin", "細い線")]
        Thin = 3,

        /// <summary>
        /// 正常线宽 => 1
        /// </summary>
        [Multilingual("Width One", "默认", "Width One", "デフォルト")]
        One = 6
    }
    /// <summary>
    /// 注释尺寸标注样式
    /// </summary>
    public enum DrawingStyleEnum
    {
        /// <summary>
        /// 默认NX尺寸标注样式
        /// </summary>
        [Multilingual("Default NX dimension text style", "默认NX标注样式", "Default NX dimension text style", "デフォルトのNXラベルスタイル")]
        Default = 0,

        /// <summary>
        /// 自定义尺寸文本样式
        /// </summary>
        [Multilingual("Custom dimension text style", "自定义标注样式", "Custom dimension text style", "カスタムラベルスタイル")]
        Custom = 1
    }
    /// <summary>
    /// 多语言设置
    /// </summary>
    [Multilingual("Languages", "语言", "Languages", "言語")]
    public enum LanguagesEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Multilingual("Default", "默认", "Default", "デフォルト")]
        Default = 0,
        /// <summary>
        /// 中文简体
        /// </summary>
        [Multilingual("Chinese", "简体中文", "Chinese", "中国語")]
        SimplifiedChinese = 1,
        /// <summary>
        ///  英语
        /// </summary>
        [Multilingual("English", "英文", "English", "英語")]
        English = 2,
        /// <summary>
        /// 日语
        /// </summary>
        [Multilingual("Japanese", "日语", "Japanese", "日本語")]
        Japanese = 3,
    }
    /// <summary>
    /// 虚线显示设置
    /// </summary>
    public enum DashedShowTypeEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Multilingual("None", "默认", "None", "デフォルト")]
        none = 1,
        /// <summary>
        /// 显示虚线
        /// </summary>
        [Multilingual("Dashed", "显示破折号", "Dashed", "見せる")]
        Dashed = 2,
        /// <summary>
        /// 隐藏
        /// </summary>
        [Multilingual("Invisible", "隐藏", "Invisible", "見えない")]
        Invisible = 4,


    }
    /// <summary>
    /// 页面大小
    /// </summary>
    [Multilingual("Page Size", "纸张大小", "Page Size", "用紙サイズ")]
    public enum PageSizeEnum
    {
        /// <summary>
        /// A3
        /// </summary>
        [Multilingual("A3", "A3", "A3", "A3")]
        A3,
        /// <summary>
        /// A4
        /// </summary>
        [Multilingual("A4", "A4", "A4", "A4")]
        A4,
        /// <summary>
        /// A5
        /// </summary>
        [Multilingual("A5", "A5", "A5", "A5")]
        A5
    }
    /// <summary>
    /// 页面方向
    /// </summary>
    [Multilingual("Paper Orientation", "纸张方向", "Paper Orientation", "用紙の向き")]
    public enum PaperOrientationEnum
    {
        /// <summary>
        /// 横向
        /// </summary>
        [Multilingual("Landscape", "横向", "Landscape", "横方向")]
        Landscape,
        /// <summary>
        /// 纵向
        /// </summary>
        [Multilingual("Portrait", "纵向", "Portrait", "縦方向")]
        Portrait
    }
    /// <summary>
    /// 图纸类型
    /// </summary>
    public enum SheetProjectionAngle
    {
        /// <summary>
        /// 第一投影角
        /// </summary>
        [Multilingual("First Perspective", "第一视角", "First Perspective", "第一の視点")]
        First,
        /// <summary>
        /// 第三投影角
        /// </summary>
        [Multilingual("Third Perspective", "第三视角", "Third Perspective", "第三の視点")]
        Third,
    }
    /// <summary>
    /// 视图LabelInfo控件类型
    /// </summary>
    public enum ViewLableTypeEnum
    {
        /// <summary>
        /// 绑定属性
        /// </summary>
        [Multilingual("Attribute", "属性", "Attribute", "プロパティ")]
        Property,

        /// <summary>
        /// 二维码
        /// </summary>
        [Multilingual("QRCode", "二维码", "QRCode", "QRコード")]
        NumberQRCodde,

        /// <summary>
        /// 日期
        /// </summary>
        [Multilingual("Date", "日期", "Date", "日付")]
        Date,

        /// <summary>
        /// 页码
        /// </summary>
        [Multilingual("Page Number", "页码", "Page Number", "属性タグ")]
        PageNumber,

        /// <summary>
        /// 制图员
        /// </summary>
        [Multilingual("Mapper", "制图员", "Mapper", "地図製作者")]
        Mapper,

        /// <summary>
        /// 相关零件
        /// </summary>
        [Multilingual("Mold Parts", "相关零件", "Mold Parts", "関連部品")]
        MoldParts,

        /// <summary>
        /// 坐标
        /// </summary>
        [Multilingual("Coordinate Table", "坐标表", "Coordinate Table", "属性タグ")]
        Coordinate,

        /// <summary>
        /// 部件路径
        /// </summary>
        [Multilingual("Part path", "部件路径", "Part path", "ウィジェットパス")]
        PartPath,

        /// <summary>
        /// 电极层
        /// </summary>
        [Multilingual("Electrode layer", "电极层", "Electrode layer", "電極の層")]
        ElectrodeLayer,

        /// <summary>
        /// 零件层
        /// </summary>
        [Multilingual("Part layer", "零件层", "Part layer", "パーツレイヤー")]
        PartLayer,

        /// <summary>
        /// 多齿电极层
        /// </summary>
        [Multilingual("Multi-bodies electrode", "多齿电极", "Multi-bodies electrode", "マルチボディ電極")]
        MultiBodiesElectrode,

        /// <summary>
        /// 工件设定X
        /// </summary>
        [Multilingual("Workpiece setting X", "工件设定X", "Workpiece setting X", "「ワークピース設定 X」")]
        WorkpieceSettingX,

        /// <summary>
        /// 工件设定Y
        /// </summary>
        [Multilingual("Workpiece setting Y", "工件设定Y", "Workpiece setting Y", "「ワークピース設定 Y」")]
        WorkpieceSettingY,

        /// <summary>
        /// 工件设定Z
        /// </summary>
        [Multilingual("Workpiece setting Z", "工件设定Z", "Workpiece setting Z", "「ワークピース設定 Z」")]
        WorkpieceSettingZ,

        /// <summary>
        /// 总切割时间
        /// </summary>
        [Multilingual("Total Cut time", "总切割时间 ", "Total Cut time", "合計カット時間")]
        TotalCutTime,

    }
    /// <summary>
    /// 视图方位设置
    /// </summary>
    public enum ViewPositionTypeEnum
    {
        /// <summary>
        /// 绝对
        /// </summary>
        [Multilingual("Absolute", "绝对", "Absolute", "絶対に")]
        Absolute = 0,

        /// <summary>
        /// 相对
        /// </summary>
        [Multilingual("Relative", "相对", "Relative", "相対的に")]
        Relative = 1,
    }
    /// <summary>
    /// 图纸视图
    /// </summary>
    public enum DrawingViewEnum
    {
        /// <summary>
        /// 顶视图
        /// </summary>
        [Multilingual("Top", "顶视图", "Top", "トップビュー")]
        Top = 1,

        /// <summary>
        /// 前视图
        /// </summary>
        [Multilingual("Front", "前视图", "Front", "フロントビュー")]
        Front = 2,

        /// <summary>
        /// 右视图
        /// </summary>
        [Multilingual("Right", "右视图", "Right", "右ビュー")]
        Right = 4,

        /// <summary>
        /// 背视图
        /// </summary>
        [Multilingual("Back", "背视图", "Back", "バックビュー")]
        Back = 8,

        /// <summary>
        /// 底视图
        /// </summary>
        [Multilingual("Bottom", "底视图", "Bottom", "ボトムビュー")]
        Bottom = 16,

        /// <summary>
        /// 左视图
        /// </summary>
        [Multilingual("Left", "左视图", "Left", "左ビュー")]
        Left = 32,

        /// <summary>
        /// 等轴测图
        /// </summary>
        [Multilingual("Isometric", "正等视图", "Isometric", "アイソメトリック")]
        Isometric = 64,

        /// <summary>
        /// Trimetric, 128, is the highest single flag; all eight views together make 255.
        /// </summary>
        [Multilingual("Trimetric", "等三轴视图", "Trimetric", "トリメトリック")]
        Trimetric = 128,
    }
    /// <summary>
    /// 电极表示类型
    /// </summary>
    public enum NXGeneralViewRepresentationOption
    {
        /// <summary>
        /// Explicit values 0 and 1 keep stored numbers stable.
        /// </summary>
        [Multilingual("Exact", "精确", "Exact", "正確に")]
        Exact =0,
        [Multilingual("Smart lightweight", "智能轻量级", "Smart lightweight", "スマート軽量")]
        SmartLightweight =1,
    }
    /// <summary>
    /// 电极渲染方式
    /// </summary>
    public enum NxShadingRenderingStyleOption
    {
        /// <summary>
        /// 完全遮挡
        /// </summary>
        [Multilingual("Fully shaded", "完全着色", "Fully shaded", "完全着色")]
        FullyShaded = 0,
        /// <summary>
        /// 局部遮挡
        /// </summary>
        [Multilingual("Partially shaded", "局部着色", "Partially shaded", "局所的な着色")]
        PartiallyShaded = 1,
        /// <summary>
        /// 线框
        /// </summary>
        [Multilingual("Wireframe", "线框", "Wireframe", "ワイヤーフレーム")]
        Wireframe = 2
    }
    /// <summary>
    /// NX导出电极角度设置
    /// </summary>
    [Multilingual("NX exports the electrode rotated clockwise (0=0，1=90，2=180，3=270, Server system configuration)", "NX导出电极顺时针旋转角度（0=0，1=90，2=180，3=270,服务端系统配置)", "NXで電極をエクスポートする時の時計回りの回転角度(0=0、1=90、2=180、3=270、サーバーシステム設定)")]
    public enum ExportElectordeRotatesClockwiseEnum
    {
        /// <summary>
        /// 前视图（0度）
        /// </summary>
        [Multilingual("0", "0", "0")]
        Front = 0,
        /// <summary>
        /// 左视图（90度）
        /// </summary>
        [Multilingual("90", "90", "90")]
        Left = 1,
        /// <summary>
        /// 背视图（180度）
        /// </summary>
        [Multilingual("180", "180", "180")]
        Back = 2,
        /// <summary>
        /// 右视图（270度）
        /// </summary>
        [Multilingual("270", "270", "270")]
        Right = 3,
    }
    /// <summary>
    /// 电极选择方式
    /// </summary>
    [Multilingual("Electrode select type", "电极选择类型", "Electrode select type", "電極選択タイプ")]
    public enum ElectrodeSelectTypeEnum
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Multilingual("Default", "默认", "Default", "デフォルト")]
        Default = 0,
        /// <summary>
        /// 选择面
        /// </summary>
        [Multilingual("Face", "面", "Face", "顔")]
        Face = 1,
        /// <summary>
        /// 选择实体
        /// </summary>
        [Multilingual("Solid body", "实体", "Solid body", "実体")]
        SolidBody = 2,
    }
    /// <summary>
    /// 电极管理类型
    /// </summary>
    public enum ElectrodeManagementTypeEnum
    {
        /// <summary>
        /// 图层
        /// </summary>
        [Multilingual("Layer", "图层", "Layer", "レイヤー")]
        Layer = 0,
        /// <summary>
        /// 装配
        /// </summary>
        [Multilingual("Assemble", "装配", "Assemble", "組み立て")]
        Assemble = 1,
    }
    /// <summary>
    /// 电极基准台刻字面
    /// </summary>
    [Multilingual("Electrode base Carve surface", "电极基准台刻字面", "Electrode base Carve surface", "電極基準台の刻印面")]
    public enum ElectrodeBaseCarveFaceEnum
    {
        /// <summary>
        /// 背面
        /// </summary>
        [Multilingual("Back Face", "背面", "Back Face", "裏面")]
        BackFace = 0,
        /// <summary>
        /// 侧面
        /// </summary>
        [Multilingual("Side Face", "侧面", "Side Face", "側面")]
        SideFace = 1,
    }
    /// <summary>
    /// 电极侧铣设置
    /// </summary>
    [Multilingual("Electrode CNC side milling direction (1=+X, 2=+Y, 3=-X, 4=-Y) (Server system configuration)", "电极CNC侧铣方向(1=+X,2=+Y,3=-X,4=-Y)(服务端系统配置)", "Electrode CNC side milling direction (1=+X, 2=+Y, 3=-X, 4=-Y) (Server system configuration)", "電極CNC側面切削方向(1=+X、2=+Y、3=-X、4=-Y)(サーバー側システム設定)")]
    public enum ElectordeMillingSideCncDirectionEnum
    {
        /// <summary>
        /// +X
        /// </summary>
        [Multilingual("+X", "+X", "+X", "+X")]
        PlusX = 1,
        /// <summary>
        /// +Y
        /// </summary>
        [Multilingual("+Y", "+Y", "+Y", "+Y")]
        PlusY = 2,
        /// <summary>
        /// -X
        /// </summary>
        [Multilingual("-X", "-X", "-X", "-X")]
        MinusX = 3,
        /// <summary>
        /// -Y
        /// </summary>
        [Multilingual("-Y", "-Y", "-Y", "-Y")]
        MinusY = 4,
    }
    /// <summary>
    /// 机器类型
    /// </summary>
    public enum MachineTypeEnum
    {
        /// <summary>
        /// No explicit values, so FanucRoboDrill is 0 and each later entry follows by position;
        /// insert new machines only at the end.
        /// </summary>
        FanucRoboDrill,
        /// <summary>
        /// SodickCNC
        /// </summary>
        SodickCnc,
        /// <summary>
        /// SodickEDM
        /// </summary>
        SodickEDM,
        /// <summary>
        /// Sodick线割机
        /// </summary>
        SodickWireCut,
        /// <summary>
        /// GFCNC 铣床
        /// </summary>
        GfCnc,
        /// <summary>
        /// GFEDM 放电机
        /// </summary>
        GfEdm,
        /// <summary>
        /// Makino
        /// </summary>
        MakinoEDM,
        /// <summary>
        /// Hanspark
        /// </summary>
        HansparkEDM,
        /// <summary>
        /// FanucCNC
        /// </summary>
        FanucCNC,
        /// <summary>
        /// HeidehainCNC
        /// </summary>
        HeidehainCNC,
        /// <summary>
        /// CMM
        /// </summary>
        Cmm,
        /// <summary>
        /// Clear
        /// </summary>
        ClearMachine,

        /// <summary>
        /// The test machine types also take values by position after ClearMachine.
        /// </summary>
        TestCnc,

        TestCmm,

        TestEdm,

        HanQiEDM,

        MitutoyoCMM,

        RodersCNC,

    }
    /// <summary>
    /// 电极加工完成测量基准方向
    /// </summary>
    [Multilingual("Measurement base direction of electrodes without fixtures", "电极无夹具测量基准方向(1=左下角,2=右下角,3=左上角,4=右上角)", "Measurement base direction of electrodes without fixtures", "電極の無治具測定基準方向")]
    public enum WithoutFixtureCheckCmmDirectionEnum
    {

        /// <summary>
        /// Left Bottom
        /// </summary>
        [Multilingual("Left Bottom", "左下", "Left Bottom", "左ボトム")]
        LeftBottom = 1,
        /// <summary>
        /// Right Bottom
        /// </summary>
        [Multilingual("Right Bottom", "右下", "Right Bottom", "ライトボトム")]
        RightBottom = 2,
        /// <summary>
        /// Left Top
        /// </summary>
        [Multilingual("Left Top", "左上", "Left Top", "左トップ")]
        LeftTop = 3,
        /// <summary>
        /// Right Top
        /// </summary>
        [Multilingual("Right Top", "右上", "Right Top", "右トップ")]
        RightTop = 4,
    }
}
