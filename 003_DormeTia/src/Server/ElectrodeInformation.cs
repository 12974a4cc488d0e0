using System;

namespace DormeTia.Server
{
    /// <summary>
    /// One electrode row for lists and detail views; it carries no data-contract attributes. Most
    /// strings start empty, but Quality, MouldId, ElectrodeFineSize, ComponentsMaterials and
    /// ShowInfo start null. Every DateTime starts as DateTime.MinValue, and the decimals start at
    /// 0.
    /// </summary>
    public class ElectrodeInformation
    {
        /// <summary>
        /// The second ShowOnColumn argument runs 0 to 7 from IsSelect to IsCreatedResult, and
        /// IsSelect is the only member given true as its first argument. ResultInfo has a
        /// Multilingual label but no ShowOnColumn. The four-text Multilingual form here repeats the
        /// English text in its third slot.
        /// </summary>
        [Multilingual("Select", "选择", "Select", "选择")]
        [ShowOnColumn(true,0)]
        public bool IsSelect { get; set; }
        /// <summary>
        /// 电极Id
        /// </summary>
        [Multilingual("Electrode number", "电极编号", "Electrode number", "電極番号")]
        [ShowOnColumn(false,1)]
        public string PoleId { get; set; } = string.Empty;
        /// <summary>
        /// 条码
        /// </summary>
        [Multilingual("Barcode Id", "条码编号", "Barcode Id", "バーコード番号")]
        [ShowOnColumn(false, 2)]
        public string BarcodeId { get; set; } = string.Empty;
        /// <summary>
        /// 电极名称
        /// </summary>
        [Multilingual("Electrode Name", "电极名称", "Electrode Name", "電極名")]
        [ShowOnColumn(false, 3)]
        public string PoleName { get; set; } = string.Empty;
        /// <summary>
        /// 电极类型
        /// </summary>
        [Multilingual("Electrode Type", "电极类型", "Electrode Type", "電極の種類")]
        [ShowOnColumn(false, 4)]
        public string PoleType { get; set; } = string.Empty;
        /// <summary>
        /// 状态
        /// </summary>
        [Multilingual("State","状态", "State","状態")]
        [ShowOnColumn(false, 5)]
        public string State { get; set; } = string.Empty;

        /// <summary>
        /// 品质
        /// </summary>
        [Multilingual("Quality", "品质", "Quality", "品質")]
        [ShowOnColumn(false, 6)]
        public string Quality { get; set; }

        /// <summary>
        /// 是否已出过结果报告
        /// </summary>
        [Multilingual("Reported", "已出报告", "Reported", "報告された")]
        [ShowOnColumn(false, 7)]
        public bool IsCreatedResult { get; set; } = false;

        /// <summary>
        /// 结果信息
        /// </summary>
        [Multilingual("Result Info", "结果信息", "Result Info", "結果情報")]
        public string ResultInfo { get; set; } = string.Empty;

        /// <summary>
        /// 是否返工
        /// </summary>
        public bool IsRework { get; set; } = false;
        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; } = string.Empty;
        /// <summary>
        /// 材质
        /// </summary>
        public string Material { get; set; } = string.Empty;
        /// <summary>
        /// 电极种类
        /// </summary>
        public string ElectrodeType { get; set; } = string.Empty;
        /// <summary>
        /// 不良结果
        /// </summary>
        public string NgResult { get; set; } = string.Empty;
        public string ClassId { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; } = string.Empty;
        /// <summary>
        /// 基准类型
        /// </summary>
        public string BenchmarkType { get; set; } = string.Empty;
        /// <summary>
        /// 库存
        /// </summary>
        public string Stock { get; set; } = string.Empty;
        /// <summary>
        /// RFID识别码
        /// </summary>
        public string IDCodeRFID { get; set; } = string.Empty;
        /// <summary>
        /// CMM制作时间
        /// </summary>
        public DateTime CMMDate { get; set; }
        /// <summary>
        /// 电坯Z轴坐标
        /// </summary>
        public decimal BlankZAxis { get; set; } = 0;
        /// <summary>
        /// 粗加工磨损量
        /// </summary>
        public decimal BlankZAxisB { get; set; } = 0;
        /// <summary>
        /// 记录日
        /// </summary>
        public DateTime RecordDate { get; set; }
        /// <summary>
        /// 电极的最低点高度
        /// </summary>
        public decimal MinHeight { get; set; } = 0;
        /// <summary>
        /// 夹表的高度
        /// </summary>
        public decimal ClampingBlockHeight { get; set; } = 0;
        /// <summary>
        /// 夹表名称
        /// </summary>
        public string ClampingBlock { get; set; } = string.Empty;
        /// <summary>
        /// 模具编号
        /// </summary>
        public string MouldId { get; set; }
        /// <summary>
        /// NC编程日
        /// </summary>
        public DateTime NcProgram { get; set; }
        /// <summary>
        /// NC编程者
        /// </summary>
        public string NcProgramer { get; set; } = string.Empty;
        /// <summary>
        /// 电极造型名
        /// </summary>
        public string ElectrodeFineSize { get; set; }
        /// <summary>
        /// 符号推测误差水平
        /// </summary>
        public decimal DeviationHorizontal { get; set; }
        /// <summary>
        /// 符号推测误差一端
        /// </summary>
        public decimal DeviationVertical { get; set; }
        /// <summary>
        /// 夹持方向
        /// </summary>
        public string BottomOrbit { get; set; } = string.Empty;
        /// <summary>
        /// 轨道方向
        /// </summary>
        public string OrbitPattern { get; set; } = string.Empty;
        /// <summary>
        /// 旋转角度
        /// </summary>
        public string Rmax { get; set; } = string.Empty;
        /// <summary>
        /// 加工样式
        /// </summary>
        public string ResCraft { get; set; } = string.Empty;
        /// <summary>
        /// 操作者
        /// </summary>
        public string Worker { get; set; } = string.Empty;
        /// <summary>
        /// 造型类型
        /// </summary>
        public string EDMShapeType { get; set; } = string.Empty;
        /// <summary>
        /// 治具中心偏移量X值
        /// </summary>
        public decimal XAxis { get; set; }
        /// <summary>
        /// 治具中心偏移量Y值
        /// </summary>
        public decimal YAxis { get; set; }
        /// <summary>
        /// EDM直上高度坐标值
        /// </summary>
        public decimal ZAxis { get; set; }
        /// <summary>
        /// 当前X轴坐标
        /// </summary>
        public decimal CAxis { get; set; }
        /// <summary>
        /// 当前y轴坐标
        /// </summary>
        public decimal Fixture { get; set; }
        /// <summary>
        /// 造型轴（XB）
        /// </summary>
        public decimal XBodyAxis { get; set; }
        /// <summary>
        /// 造型轴（YB）
        /// </summary>
        public decimal YBodyAxis { get; set; }
        /// <summary>
        /// 计测日
        /// </summary>
        public DateTime CoordinateDate { get; set; }
        /// <summary>
        /// CNC加工程序检查日
        /// </summary>
        public DateTime CNCChcekdata { get; set; }
        /// <summary>
        /// WEDM加工程序要求（基准面，X/Y轴加工开始位置检查）
        /// </summary>
        public DateTime WEDMChcekdata { get; set; }
        /// <summary>
        /// 作成日
        /// </summary>
        public DateTime WorkDate { get; set; }
        /// <summary>
        /// 作成日3D用栏
        /// </summary>
        public DateTime Electord3D { get; set; }
        /// <summary>
        /// 作成日2D用栏
        /// </summary>
        public DateTime Electord2D { get; set; }
        /// <summary>
        /// 作成日CNC3D用栏
        /// </summary>
        public DateTime CNCCheck3D { get; set; }
        /// <summary>
        /// 作成日WEDM3D用栏
        /// </summary>
        public DateTime WEDMChcek3D { get; set; }
        /// <summary>
        /// 入库
        /// </summary>
        public DateTime StorageIn { get; set; }
        /// <summary>
        /// 出库
        /// </summary>
        public DateTime StorageOut { get; set; }
        /// <summary>
        /// 深度偏差合计
        /// </summary>
        public decimal DepthEqualize { get; set; }
        /// <summary>
        /// Kept beside DepthEqualize with no relation enforced here. ElectrodeCoordinateData has
        /// DepthEqualize but not these two.
        /// </summary>
        public decimal DepthEqualizeR { get; set; }
        public decimal DepthEqualizeS { get; set; }
        /// <summary>
        /// 零部件材料（Tu2）
        /// </summary>
        public string ComponentsMaterials { get; set; }
        /// <summary>
        /// 放电间隙荒（NM）
        /// </summary>
        public decimal RoughGap { get; set; }
        /// <summary>
        /// 放电间隙中（NM）
        /// </summary>
        public decimal MediumGap { get; set; }
        /// <summary>
        /// 放电间隙精（NM）
        /// </summary>
        public decimal FineGap { get; set; }
        /// <summary>
        /// 设计间隙（NM）
        /// </summary>
        public decimal DesignGap { get; set; }
        /// <summary>
        /// 记录WMS电极扫描后
        /// 设计用途时绑定
        /// </summary>
        public bool IsWMS { get; set; }
       
        /// <summary>
        /// 传入数据，不返回到客户端
        /// </summary>
        public string ShowInfo { get; set; }
    }

    /// <summary>
    /// 电极列表查询条件
    /// </summary>
    public class ElectrodeInfoListFilter
    {
        /// <summary>
        /// Keyword has no initializer and is null unless the caller sets it.
        /// </summary>
        public string Keyword { get; set; }
        public FilterTypeEnum FilterType { get; set; }

        /// <summary>
        /// Both dates are nullable, so either bound can be left unset. Nothing here checks that
        /// StartDate &lt;= EndDate.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public ElectrodeListDateTypeEnum DateType { get; set; }
    }
}
