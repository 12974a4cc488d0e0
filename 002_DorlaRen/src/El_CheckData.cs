/*
 * Holds one electrode check point as a flat record and converts it to and from
 * DormeTia.Server.CheckPoint, while the SQL text and table name constants tie it to the
 * El_CheckData table. The mapping constructor copies each CheckPoint field it reads, widening
 * coordinates to decimal and the numeric point id to a string. ToCheckPoint reverses each step, so
 * the mapped fields come back with the same values apart from rounding in the number casts.
 */
using GalnoZo.Config;
using System;

namespace DorlaRen
{
    public class El_CheckData
    {
        /// <summary>
        /// Selects every row with no filter clause.
        /// </summary>
        public const string SqlText = "select Id,PoleId,Worker,WorkDate,CheckData,OffsetBo,PointId,X,Y,Z,I,J,K,CheckHeadName,CheckPinName,CheckPinI,CheckPinJ,CheckPinK,CheckPinAngle,ToleranceMax,ToleranceMin,CheckType,DataType,PointType,FaceType,WorkType,Direction,UnFixture,PointCode,RollbackDistance From El_CheckData";

        public const string TableName = "El_CheckData";

        /// <summary> 
        /// 电极ID 
        /// </summary> 
        public string PoleId {  get; set; }= string.Empty;

        /// <summary> 
        /// 作业者 
        /// </summary> 
        public string Worker {  get; set; }= string.Empty;

        /// <summary> 
        /// 作业日期 
        /// </summary> 
        public DateTime WorkDate { get; set; }

        /// <summary> 
        /// 补放电间隙 
        /// </summary> 
        public bool OffsetBo { get; set; }

        /// <summary> 
        /// 基准点下检查数据 
        /// </summary> 
        public string CheckData {  get; set; }= string.Empty;

        /// <summary> 
        /// 检查点ID 
        /// </summary> 
        public string PointId {  get; set; }= string.Empty;

        /// <summary> 
        /// 标准点X坐标 
        /// </summary> 
        public decimal X { get; set; }

        /// <summary> 
        /// 标准点Y坐标 
        /// </summary> 
        public decimal Y { get; set; }

        /// <summary> 
        /// 标准点Z坐标 
        /// </summary> 
        public decimal Z { get; set; }

        /// <summary> 
        /// 检查点法线I 
        /// </summary> 
        public decimal I { get; set; }

        /// <summary> 
        /// 检查点法线J 
        /// </summary> 
        public decimal J { get; set; }

        /// <summary> 
        /// 检查点法线K 
        /// </summary> 
        public decimal K { get; set; }

        /// <summary> 
        /// 检查刀头名称 
        /// </summary> 
        public string CheckHeadName {  get; set; }= string.Empty;

        /// <summary> 
        /// 检查刀杆名称 
        /// </summary> 
        public string CheckPinName {  get; set; }= string.Empty;

        /// <summary> 
        /// 检查刀杆I 
        /// </summary> 
        public double CheckPinI { get; set; }

        /// <summary> 
        /// 检查刀杆J 
        /// </summary> 
        public double CheckPinJ { get; set; }

        /// <summary> 
        /// 检查刀杆K 
        /// </summary> 
        public double CheckPinK { get; set; }

        /// <summary> 
        /// 行查刀杆角度 
        /// </summary> 
        public double CheckPinAngle { get; set; }

        /// <summary> 
        /// 检查上公差 
        /// </summary> 
        public double ToleranceMax { get; set; }

        /// <summary> 
        /// 检查下公差 
        /// </summary> 
        public double ToleranceMin { get; set; }

        /// <summary> 
        /// 检测点类型 
        /// </summary> 
        public string PointType {  get; set; }= string.Empty;

        /// <summary> 
        /// U:CA,V:CB,D:CD,F:AF,R:AR 
        /// </summary> 
        public string CheckType {  get; set; }= string.Empty;

        /// <summary> 
        /// 检查数据信息 
        /// </summary> 
        public string DataType {  get; set; }= string.Empty;

        /// <summary> 
        /// P点类型面 
        /// </summary> 
        public string FaceType {  get; set; }= string.Empty;

        /// <summary> 
        /// 加工方向(X/Y/Z) 
        /// </summary> 
        public string WorkType {  get; set; }= string.Empty;

        /// <summary> 
        /// 由1123转换，直接入库不转换 
        /// </summary> 
        public string Direction {  get; set; }= string.Empty;

        /// <summary> 
        /// 是否无需装夹 
        /// </summary> 
        public bool UnFixture { get; set; }

        /// <summary> 
        /// 检测点代码 
        /// </summary> 
        private string _PointCode;
        /// <summary>
        /// Reads "P" whenever the stored code is null or empty, so it never returns either; setting
        /// "" then reading gives "P", while setting "Q1" gives "Q1". Neither the CheckPoint
        /// constructor nor ToCheckPoint touches it, so records made either way read "P" until it is
        /// set.
        /// </summary>
        public string PointCode
        {
            get
            {
                if (string.IsNullOrEmpty(this._PointCode))
                    return "P";
                else
                    return this._PointCode;
            }
            set
            {
                // Stores the value as given, null included, so the fallback is applied when
                // reading, not when writing.
                this._PointCode = value;
            }
        }

        /// <summary> 
        /// 退让距离 
        /// </summary> 
        public decimal RollbackDistance { get; set; } = 0.5M;

        /// <summary>
        /// 该数据测点的工位
        /// </summary>
        public string Workstation { get; set; } = string.Empty;

        /// <summary>
        /// Leaves strings empty, PointCode reading "P" and RollbackDistance at 0.5.
        /// </summary>
        public El_CheckData() { }

        /// <summary>
        /// Copies the check point field by field, and a null argument fails at the first read.
        /// Where names differ, CheckCraftType fills CheckType, CheckPinAngleA fills CheckPinAngle,
        /// WorkFaceType fills WorkType, DirectionName fills Direction, IsWithoutFixture fills
        /// UnFixture and RetreatDistance fills RollbackDistance.
        /// </summary>
        public El_CheckData(DormeTia.Server.CheckPoint cp)
        {
            this.PoleId = cp.ElectrodeId;
            this.Worker = cp.Creater;
            this.WorkDate = cp.CreateAt;
            this.OffsetBo = cp.IsOffsetSparkGap;
            this.PointId = cp.PointId.ToString();
            // Explicit double-to-decimal casts throw OverflowException for NaN, infinity or
            // magnitudes beyond decimal's range, so a malformed coordinate stops construction
            // here.
            this.X = (decimal)cp.X;
            this.Y = (decimal)cp.Y;
            this.Z = (decimal)cp.Z;
            this.I = (decimal)cp.I;
            this.J = (decimal)cp.J;
            this.K = (decimal)cp.K;
            this.CheckHeadName = cp.CheckHeadName;
            this.CheckPinName = cp.CheckPinName;
            this.CheckPinI = cp.CheckPinI;
            this.CheckPinJ = cp.CheckPinJ;
            this.CheckPinK = cp.CheckPinK;
            this.CheckPinAngle = cp.CheckPinAngleA;
            this.ToleranceMax = cp.ToleranceMax;
            this.ToleranceMin = cp.ToleranceMin;
            this.PointType = cp.PointType;
            this.CheckType = cp.CheckCraftType;
            this.DataType = cp.DataType;
            this.FaceType = cp.FaceType;
            this.WorkType = cp.WorkFaceType;
            this.Direction = cp.DirectionName;
            this.UnFixture = cp.IsWithoutFixture;
            // Replaces the 0.5 default with the source value, zero included.
            this.RollbackDistance = (decimal)cp.RetreatDistance;
            this.Workstation = cp.Workstation;
        }

        /// <summary>
        /// Builds a new CheckPoint from the current values and leaves this record unchanged.
        /// </summary>
        public DormeTia.Server.CheckPoint ToCheckPoint()
        {
            var cp = new DormeTia.Server.CheckPoint();
            cp.ElectrodeId = this.PoleId;
            cp.Creater = this.Worker;
            cp.CreateAt = this.WorkDate;
            cp.IsOffsetSparkGap = this.OffsetBo;
            // int.Parse throws FormatException when PointId is empty, as after the parameterless
            // constructor, or holds non-digits, and OverflowException beyond int range; "12" gives
            // 12.
            cp.PointId = int.Parse(this.PointId);
            // Decimal-to-double casts do not throw but can drop digits beyond double precision.
            cp.X = (double)this.X;
            cp.Y = (double)this.Y;
            cp.Z = (double)this.Z;
            cp.I = (double)this.I;
            cp.J = (double)this.J;
            cp.K = (double)this.K;
            cp.CheckHeadName = this.CheckHeadName;
            cp.CheckPinName = this.CheckPinName;
            cp.CheckPinI = this.CheckPinI;
            cp.CheckPinJ = this.CheckPinJ;
            cp.CheckPinK = this.CheckPinK;
            cp.CheckPinAngleA = this.CheckPinAngle;
            cp.ToleranceMax = this.ToleranceMax;
            cp.ToleranceMin = this.ToleranceMin;
            cp.PointType = this.PointType;
            cp.CheckCraftType = this.CheckType;
            cp.DataType = this.DataType;
            cp.FaceType = this.FaceType;
            cp.WorkFaceType = this.WorkType;
            cp.DirectionName = this.Direction;
            cp.IsWithoutFixture = this.UnFixture;
            cp.RetreatDistance = (double)this.RollbackDistance;
            cp.Workstation = this.Workstation;
            return cp;
        }

    }
}
