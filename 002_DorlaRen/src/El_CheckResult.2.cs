/*
 * Holds the measured outcome of one check point of an electrode. A result starts from an
 * El_CheckData through the copy constructor, which takes the point's identity, direction,
 * tolerances and type fields. The theoretical, actual and deviation values are not set there.
 * ToElectrodeCheckResult then copies a subset into the server's ElectrodeCheckResult. That subset
 * includes ActualGap, which is derived as TheoryGap plus DeviationT at the moment of the call.
 */
namespace DorlaRen
{
    /// <summary>
    /// 检测结果数据实体类
    /// </summary>
    public class El_CheckResult
    {
        /// <summary>
        /// Numbers start at zero and strings empty, so ActualGap starts at 0.
        /// </summary>
        public El_CheckResult()
        {
        }

        /// <summary>
        /// Takes only values known before measuring. TheoryX/Y/Z, ActualX/Y/Z, the deviations,
        /// TheoryGap, Result, PoleName, BarcodeId and Direction keep their defaults. A null cd
        /// throws NullReferenceException.
        /// </summary>
        public El_CheckResult(El_CheckData cd)
        {
            I = cd.I;
            J = cd.J;
            K = cd.K;
            // PointId stays text on both sides, so no parsing happens on this path.
            PointId = cd.PointId;
            PoleId = cd.PoleId;
            ToleranceMax = cd.ToleranceMax;
            ToleranceMin = cd.ToleranceMin;
            OffsetBo = cd.OffsetBo;
            CheckType = cd.CheckType;
            DataType = cd.DataType;
            FaceType = cd.FaceType;
            WorkType = cd.WorkType;
        }

        /// <summary>
        /// Passes display and outcome fields only. Tolerances, theory coordinates, deviations,
        /// TheoryGap and BarcodeId are not copied to the returned object.
        /// </summary>
        public DormeTia.Server.ElectrodeCheckResult ToElectrodeCheckResult()
        {
            var ele = new DormeTia.Server.ElectrodeCheckResult();
            ele.PoleId = PoleId;
            ele.PoleName = PoleName;
            ele.ActualX = ActualX;
            ele.ActualY = ActualY;
            ele.ActualZ = ActualZ;
            ele.CheckType = CheckType;
            ele.DataType = DataType;
            ele.FaceType = FaceType;
            ele.WorkType = WorkType;
            ele.OffsetBo = OffsetBo;
            ele.I = I;
            ele.J = J;
            ele.K = K;
            ele.Direction = Direction;
            ele.PointId = PointId;
            // ActualGap is computed on each read, so it reflects TheoryGap and DeviationT as set
            // before this call; for example TheoryGap 0.10 and DeviationT -0.02 give 0.08.
            ele.ActualGap = ActualGap;
            ele.Result = Result;
            return ele;
        }

        public const string TableName = "El_CheckResult";

        /// <summary>
        /// Columns read for stored results. ActualGap and ShowPoleInfo are computed properties, not
        /// columns.
        /// </summary>
        public const string SqlText = "select Id,BarcodeId,PoleId,PoleName,TheoryX,TheoryY,TheoryZ,ActualX,ActualY,ActualZ,Result,PointId,DeviationX,DeviationY,DeviationZ,DeviationT,ToleranceMax,ToleranceMin,CheckType,TheoryGap,DataType,FaceType,WorkType,Direction,I,J,K From El_CheckResult";

        /// <summary>
        /// 条码号
        /// </summary>
        public string BarcodeId { get; set; } = string.Empty;

        /// <summary>
        /// 电极号
        /// </summary>
        public string PoleId { get; set; } = string.Empty;

        /// <summary>
        /// 电极名称
        /// </summary>
        public string PoleName { get; set; } = string.Empty;

        /// <summary>
        /// 理论X
        /// </summary>
        public decimal TheoryX { get; set; }

        /// <summary>
        /// 理论Y
        /// </summary>
        public decimal TheoryY { get; set; }

        /// <summary>
        /// 理论Z
        /// </summary>
        public decimal TheoryZ { get; set; }

        /// <summary>
        /// 实际X
        /// </summary>
        public decimal ActualX { get; set; }

        /// <summary>
        /// 实际Y
        /// </summary>
        public decimal ActualY { get; set; }

        /// <summary>
        /// 实际Z
        /// </summary>
        public decimal ActualZ { get; set; }

        /// <summary>
        /// 加工方式
        /// </summary>
        public string CheckType { get; set; } = string.Empty;

        /// <summary>
        /// 结果
        /// </summary>
        public string Result { get; set; } = string.Empty;

        /// <summary>
        ///测量点ID
        /// </summary>
        public string PointId { get; set; } = string.Empty;

        /// <summary>
        ///偏移量X
        /// </summary>
        public decimal DeviationX { get; set; }

        /// <summary>
        ///偏移量Y
        /// </summary>
        public decimal DeviationY { get; set; }

        /// <summary>
        ///偏移量Z
        /// </summary>
        public decimal DeviationZ { get; set; }

        /// <summary>
        ///深度均等量
        /// </summary>
        public decimal DeviationT { get; set; }

        /// <summary>
        ///最大公差
        /// </summary>
        public double ToleranceMax { get; set; }

        /// <summary>
        ///最小公差
        /// </summary>
        public double ToleranceMin { get; set; }

        /// <summary>
        /// 是否设定火花间隙
        /// </summary>
        public bool OffsetBo { get; set; }

        /// <summary>
        /// 理论火花间隙半径
        /// </summary>
        public decimal TheoryGap { get; set; }

        /// <summary>
        /// 实际火花间隙半径
        /// </summary>
        public decimal ActualGap => TheoryGap + DeviationT;

        /// <summary>
        /// 显示图号和电极名称
        /// </summary>
        public string ShowPoleInfo => PoleId + PoleName;

        /// <summary>
        /// 数据来源
        /// </summary>
        public string DataType { get; set; } = string.Empty;

        /// <summary>
        /// 面类型
        /// </summary>
        public string FaceType { get; set; } = string.Empty;

        /// <summary>
        /// 加工方式
        /// </summary>
        public string WorkType { get; set; } = string.Empty;

        /// <summary>
        /// 方向
        /// </summary>
        public string Direction { get; set; } = string.Empty;

        /// <summary>
        /// 测量方向I值
        /// </summary>
        public decimal I { get; set; }

        /// <summary>
        /// 测量方向J值
        /// </summary>
        public decimal J { get; set; }

        /// <summary>
        /// 测量方向K值
        /// </summary>
        public decimal K { get; set; }

    }
}
