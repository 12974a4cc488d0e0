/*
 * Records one measured check result for an electrode point, pairing theoretical and actual
 * coordinates with per-axis deviations and tolerances. A result is seeded from an El_CheckData
 * through its constructor, which copies only the point's id, normal, tolerances and type fields.
 * The theory, actual, deviation, gap, result, name and direction values are left at their defaults
 * by it. ToElectrodeCheckResult then projects a subset, including the computed actual gap, onto
 * DormeTia.Server.ElectrodeCheckResult.
 */
using GalnoZo.Config;

namespace DorlaRen
{
    public class El_CheckResult
    {
        /// <summary>
        /// Selects every result row with no filter clause; ActualGap and ShowPoleInfo are computed
        /// and have no column here.
        /// </summary>
        public const string SqlText = "select Id,BarcodeId,PoleId,PoleName,TheoryX,TheoryY,TheoryZ,ActualX,ActualY,ActualZ,Result,PointId,DeviationX,DeviationY,DeviationZ,DeviationT,ToleranceMax,ToleranceMin,CheckType,TheoryGap,DataType,FaceType,WorkType,Direction,I,J,K From El_CheckResult";

        public const string TableName = "El_CheckResult";

        /// <summary> 
        /// 条码ID 
        /// </summary> 
        public string BarcodeId {  get; set; }= string.Empty;

        /// <summary> 
        /// 电极ID 
        /// </summary> 
        public string PoleId {  get; set; }= string.Empty;

        /// <summary> 
        /// 电极名称 
        /// </summary> 
        public string PoleName {  get; set; }= string.Empty;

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
        /// 实测X 
        /// </summary> 
        public decimal ActualX { get; set; }

        /// <summary> 
        /// 实测Y 
        /// </summary> 
        public decimal ActualY { get; set; }

        /// <summary> 
        /// 实测Z 
        /// </summary> 
        public decimal ActualZ { get; set; }

        /// <summary> 
        /// 理论检查结果 
        /// </summary> 
        public string Result {  get; set; }= string.Empty;

        /// <summary> 
        /// 数据点ID 
        /// </summary> 
        public string PointId {  get; set; }= string.Empty;

        /// <summary> 
        /// 偏差X轴 
        /// </summary> 
        public decimal DeviationX { get; set; }

        /// <summary> 
        /// 偏差Y轴 
        /// </summary> 
        public decimal DeviationY { get; set; }

        /// <summary> 
        /// 偏差Z轴 
        /// </summary> 
        public decimal DeviationZ { get; set; }

        /// <summary> 
        /// 偏差T轴 
        /// </summary> 
        public decimal DeviationT { get; set; }

        /// <summary> 
        /// 检查上公差 
        /// </summary> 
        public double ToleranceMax { get; set; }

        /// <summary> 
        /// 检查下公差 
        /// </summary> 
        public double ToleranceMin { get; set; }

        /// <summary> 
        /// 反校类型 
        /// </summary> 
        public string CheckType {  get; set; }= string.Empty;

        /// <summary> 
        /// 是否需要补放电 
        /// </summary> 
        public bool OffsetBo { get; set; }

        /// <summary> 
        /// 理论放电间隙 
        /// </summary> 
        public decimal TheoryGap { get; set; }

        /// <summary> 
        /// 实际放电间隙 
        /// </summary> 
        public decimal ActualGap { get { return this.TheoryGap + this.DeviationT; } }

        /// <summary>
        /// Joins id and name with no separator, so PoleId "E01" and PoleName "Core" give "E01Core";
        /// an empty name leaves just the id.
        /// </summary>
        public string ShowPoleInfo { get { return this.PoleId + this.PoleName; } }

        /// <summary> 
        /// 数据类型 
        /// </summary> 
        public string DataType {  get; set; }= string.Empty;

        /// <summary> 
        /// P点类型面 
        /// </summary> 
        public string FaceType {  get; set; }= string.Empty;

        /// <summary> 
        /// 加工方向 
        /// </summary> 
        public string WorkType {  get; set; }= string.Empty;

        /// <summary> 
        /// 由1123转换，直接入库不转换 
        /// </summary> 
        public string Direction {  get; set; }= string.Empty;

        /// <summary> 
        /// 进刀X轴方向 
        /// </summary> 
        public decimal I { get; set; }

        /// <summary> 
        /// 进刀Y轴方向 
        /// </summary> 
        public decimal J { get; set; }

        /// <summary> 
        /// 进刀Z轴方向 
        /// </summary> 
        public decimal K { get; set; }

        public El_CheckResult() { }

        /// <summary>
        /// Direction, PoleName, BarcodeId and all coordinate, deviation and gap values stay at
        /// their defaults, so Result is empty and ActualGap reads 0 until they are set.
        /// </summary>
        public El_CheckResult(El_CheckData cd)
        {
            this.I = cd.I;
            this.J = cd.J;
            this.K = cd.K;
            this.PointId = cd.PointId;
            this.PoleId = cd.PoleId;
            this.ToleranceMax = cd.ToleranceMax;
            this.ToleranceMin = cd.ToleranceMin;
            this.OffsetBo = cd.OffsetBo;
            this.CheckType = cd.CheckType;
            this.DataType = cd.DataType;
            this.FaceType = cd.FaceType;
            this.WorkType = cd.WorkType;
        }

        /// <summary>
        /// Theory coordinates, deviations, tolerances, TheoryGap and BarcodeId are not carried
        /// over; only the derived gap is.
        /// </summary>
        public DormeTia.Server.ElectrodeCheckResult ToElectrodeCheckResult()
        {
            var cr = new DormeTia.Server.ElectrodeCheckResult();
            cr.PoleId = this.PoleId;
            cr.PoleName = this.PoleName;
            cr.ActualX = this.ActualX;
            cr.ActualY = this.ActualY;
            cr.ActualZ = this.ActualZ;
            cr.CheckType = this.CheckType;
            cr.DataType = this.DataType;
            cr.FaceType = this.FaceType;
            cr.WorkType = this.WorkType;
            cr.OffsetBo = this.OffsetBo;
            cr.I = this.I;
            cr.J = this.J;
            cr.K = this.K;
            cr.Direction = this.Direction;
            cr.PointId = this.PointId;
            // Computed at this moment as TheoryGap plus DeviationT, so 0.10 plus -0.02 gives 0.08,
            // and both must be set before converting.
            cr.ActualGap = this.ActualGap;
            cr.Result = this.Result;
            return cr;
        }
    }
}
