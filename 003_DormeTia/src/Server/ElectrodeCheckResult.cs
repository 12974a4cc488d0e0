namespace DormeTia.Server
{
    /// <summary>
    /// 校验记录单理论值与测定值
    /// </summary>
    public class ElectrodeCheckResult
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// These identifiers start empty rather than null, so they can be compared without a null
        /// check.
        /// </summary>
        public string BarcodeId { get; set; } = string.Empty;
        public string PoleId { get; set; } = string.Empty;
        public string PoleName { get; set; } = string.Empty;
        public string CheckType { get; set; } = string.Empty;
        /// <summary>
        /// 理论值X
        /// </summary>
        public decimal TheoryX { get; set; }
        /// <summary>
        /// 理论值Y
        /// </summary>
        public decimal TheoryY { get; set; }
        /// <summary>
        /// 理论值Z
        /// </summary>
        public decimal TheoryZ { get; set; }
        /// <summary>
        /// 测定值X
        /// </summary>
        public decimal ActualX { get; set; }
        /// <summary>
        /// 测定值Y
        /// </summary>
        public decimal ActualY { get; set; }
        /// <summary>
        /// 测定值Z
        /// </summary>
        public decimal ActualZ { get; set; }
        /// <summary>
        /// 偏差量
        /// </summary>
        public decimal DeviationT { get; set; }
        /// <summary>
        /// 公差最大值
        /// </summary>
        public double ToleranceMax { get; set; }
        /// <summary>
        /// 公差最小值
        /// </summary>
        public double ToleranceMin { get; set; }
        /// <summary>
        /// 偏移判定
        /// </summary>
        public bool OffsetBo { get; set; }
        /// <summary>
        /// 判定结果
        /// </summary>
        public string Result { get; set; } = string.Empty;

        /// <summary>
        /// 理论间隙[需要带放电间隙]
        /// </summary>
        public decimal TheoryGap { get; set; }
        /// <summary>
        /// 实测间隙
        /// </summary>
        public decimal ActualGap { get; set; }
        /// <summary>
        /// 点位坐标
        /// </summary>
        public string PointId { get; set; } = string.Empty;
        /// <summary>
        /// I/J/K are decimal here but double in CheckPoint. Casting a double beyond decimal's
        /// range, or a NaN or infinity, throws OverflowException. The tolerances stay double, so
        /// comparing them with the decimal values needs a conversion.
        /// </summary>
        public decimal I { get; set; }
        public decimal J { get; set; }
        public decimal K { get; set; }
        public string DataType { get; set; } = string.Empty;
        public string FaceType { get; set; } = string.Empty;
        public string WorkType { get; set; } = string.Empty;
        /// <summary>
        /// Stays None until a direction has been decided.
        /// </summary>
        public CheckResultDirectionEnum CheckResultDirection { get; set; } = CheckResultDirectionEnum.None;

        /// <summary>
        /// 方向
        /// </summary>
        public string Direction { get; set; } = string.Empty;

        /// <summary>
        /// 是否无治具
        /// </summary>
        public bool IsWithoutFixture { get; set; }=false;
    }
}
