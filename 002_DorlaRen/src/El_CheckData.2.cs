/*
 * Holds one measurement point of an electrode and converts it to and from the server's CheckPoint,
 * field by field. The CheckPoint constructor and ToCheckPoint form a pair. Coordinates and
 * directions are decimal here and double there, and the point id is text here and an integer
 * there. TableName and SqlText name the table and the columns used to read rows into this shape.
 * Neither conversion reads or writes CheckData or PointCode.
 */
using DormeTia.Server;
using System;
using System.Runtime;

namespace DorlaRen
{
    /// <summary>
    /// 检测坐标数据实休类
    /// </summary>
    public class El_CheckData
    {
        /// <summary>
        /// Leaves strings empty and RollbackDistance at 0.5. Because PointId starts empty,
        /// ToCheckPoint on such an object throws until PointId holds an integer string.
        /// </summary>
        public El_CheckData()
        {
        }

        /// <summary>
        /// Copies each mapped CheckPoint value under its local name, for example ElectrodeId to
        /// PoleId, Creater to Worker, CreateAt to WorkDate and RetreatDistance to RollbackDistance.
        /// A null cp throws NullReferenceException on the first read.
        /// </summary>
        public El_CheckData(CheckPoint cp)
        {
            PoleId = cp.ElectrodeId;
            Worker = cp.Creater;
            WorkDate = cp.CreateAt;
            OffsetBo = cp.IsOffsetSparkGap;
            // Stored as text to match the string PointId column; ToCheckPoint parses it back with
            // int.Parse.
            PointId = cp.PointId.ToString();
            // The explicit double-to-decimal casts here and on RollbackDistance throw
            // OverflowException for NaN, infinity or values outside the decimal range.
            X = (decimal)cp.X;
            Y = (decimal)cp.Y;
            Z = (decimal)cp.Z;
            I = (decimal)cp.I;
            J = (decimal)cp.J;
            K = (decimal)cp.K;
            CheckHeadName = cp.CheckHeadName;
            CheckPinName = cp.CheckPinName;
            CheckPinI = cp.CheckPinI;
            CheckPinJ = cp.CheckPinJ;
            CheckPinK = cp.CheckPinK;
            CheckPinAngle = cp.CheckPinAngleA;
            ToleranceMax = cp.ToleranceMax;
            ToleranceMin = cp.ToleranceMin;
            PointType = cp.PointType;
            CheckType = cp.CheckCraftType;
            DataType = cp.DataType;
            FaceType = cp.FaceType;
            WorkType = cp.WorkFaceType;
            Direction = cp.DirectionName;
            UnFixture = cp.IsWithoutFixture;
            // Replaces the 0.5 default with the source's retreat distance.
            RollbackDistance = (decimal)cp.RetreatDistance;
            Workstation = cp.Workstation;
        }

        /// <summary>
        /// Builds a new CheckPoint from the current values, the reverse of the CheckPoint
        /// constructor.
        /// </summary>
        public CheckPoint ToCheckPoint()
        {
            var ele = new CheckPoint();
            ele.ElectrodeId = PoleId;
            ele.Creater = Worker;
            ele.CreateAt = WorkDate;
            ele.IsOffsetSparkGap = OffsetBo;
            // int.Parse turns "12" into 12. It throws FormatException for empty or non-numeric
            // text, such as the default empty string, and OverflowException beyond the int range.
            ele.PointId = int.Parse(PointId);
            // Decimal to double cannot overflow but may round, so a value that came from a
            // CheckPoint and is sent back can differ in its last digits.
            ele.X = (double)X;
            ele.Y = (double)Y;
            ele.Z = (double)Z;
            ele.I = (double)I;
            ele.J = (double)J;
            ele.K = (double)K;
            ele.CheckHeadName = CheckHeadName;
            ele.CheckPinName = CheckPinName;
            ele.CheckPinI = CheckPinI;
            ele.CheckPinJ = CheckPinJ;
            ele.CheckPinK = CheckPinK;
            ele.CheckPinAngleA = CheckPinAngle;
            ele.ToleranceMax = ToleranceMax;
            ele.ToleranceMin = ToleranceMin;
            ele.PointType = PointType;
            ele.CheckCraftType = CheckType;
            ele.DataType = DataType;
            ele.FaceType = FaceType;
            ele.WorkFaceType = WorkType;
            ele.DirectionName = Direction;
            ele.IsWithoutFixture = UnFixture;
            ele.RetreatDistance = (double)RollbackDistance;
            ele.Workstation = Workstation;
            return ele;
        }

        /// <summary>
        /// Table that SqlText reads from.
        /// </summary>
        public const string TableName = "El_CheckData";

        /// <summary>
        /// Column list for loading rows. CheckData and PointCode appear here although neither
        /// conversion carries them.
        /// </summary>
        public const string SqlText = "select Id,PoleId,Worker,WorkDate,CheckData,OffsetBo,PointId,X,Y,Z,I,J,K,CheckHeadName,CheckPinName,CheckPinI,CheckPinJ,CheckPinK,CheckPinAngle,ToleranceMax,ToleranceMin,CheckType,DataType,PointType,FaceType,WorkType,Direction,UnFixture,PointCode,RollbackDistance From El_CheckData";

        /// <summary>
        /// 电极号
        /// </summary>
        public string PoleId { get; set; } = string.Empty;

        /// <summary>
        /// 工号
        /// </summary>
        public string Worker { get; set; } = string.Empty;

        /// <summary>
        /// 测量时间
        /// </summary>
        public DateTime WorkDate { get; set; }

        /// <summary>
        /// 测量data
        /// </summary>
        public string CheckData { get; set; } = string.Empty;

        /// <summary>
        /// 是否设定火花间隙
        /// </summary>
        public bool OffsetBo { get; set; }

        /// <summary>
        /// 测量点ID
        /// </summary>
        public string PointId { get; set; } = string.Empty;

        /// <summary>
        /// 测量X值
        /// </summary>
        public decimal X { get; set; }

        /// <summary>
        /// 测量Y值
        /// </summary>
        public decimal Y { get; set; }

        /// <summary>
        /// 测量Z值
        /// </summary>
        public decimal Z { get; set; }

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

        /// <summary>
        /// 测量头名称
        /// </summary>
        public string CheckHeadName { get; set; } = string.Empty;

        /// <summary>
        /// 测针名称
        /// </summary>
        public string CheckPinName { get; set; } = string.Empty;

        /// <summary>
        /// 测针方向I值
        /// </summary>
        public double CheckPinI { get; set; }

        /// <summary>
        /// 测针方向J值
        /// </summary>
        public double CheckPinJ { get; set; }

        /// <summary>
        /// 测针方向K值
        /// </summary>
        public double CheckPinK { get; set; }

        /// <summary>
        /// 测针方向AngleA值
        /// </summary>
        public double CheckPinAngle { get; set; }

        /// <summary>
        /// 最大公差
        /// </summary>
        public double ToleranceMax { get; set; }

        /// <summary>
        /// 最小公差
        /// </summary>
        public double ToleranceMin { get; set; }

        /// <summary>
        /// 测量点类型
        /// </summary>
        public string PointType { get; set; } = string.Empty;

        /// <summary>
        /// 电极加工方式
        /// </summary>
        public string CheckType { get; set; } = string.Empty;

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
        /// 无需卡具
        /// </summary>
        public bool UnFixture { get; set; }

        /// <summary>
        ///火花间隙间隙点位
        /// </summary>
        private string _PointCode;
        /// <summary>
        ///火花间隙间隙点位
        /// </summary>
        public string PointCode
        {
            get
            {
                // Falls back on null or empty: after PointCode = "" this returns "P", while "P2"
                // comes back unchanged.
                return string.IsNullOrEmpty(_PointCode) ? "P" : _PointCode;
            }
            // Stores the raw value, null or empty included; the "P" fallback applies only when
            // reading.
            set { _PointCode = value; }
        }

        /// <summary>
        /// 检测退刀距离
        /// </summary>
        public decimal RollbackDistance { get; set; } = (decimal)0.5;

        /// <summary>
        /// 工作单元
        /// </summary>
        public string Workstation { get; set; } = string.Empty;
    }
}
