/*
 * Holds one bill header row of the Sm_Bill table, with SqlText listing the columns read and
 * TableName the table. It has no behaviour of its own; alongside the mapped columns sit properties
 * that SqlText does not read, such as the edit flags, OwnerId, WarningState, the stay, process and
 * complete counts, and the fitter and hour fields, which keep their defaults unless set elsewhere.
 */
using System;
namespace DorlaRen
{
    public class Sm_Bill
    {
        /// <summary>
        /// Every column named here matches a property of the same name, including the spellings
        /// BillGui and ResouceID; the text has no WHERE clause.
        /// </summary>
        public const string SqlText = "select  BillId,BillType,State,WorkBill,WorkDate,Audit,AuditDate,Depot,ClassObject,Partaker,Remark,CountSum,MoneySum,MoneySumA,MoneySumB,PlanDate,ClassBill,BillGui,ClassResId,ClassCount,ClassBit,ClassDate,ClosedState,AccountsType,ServerBill,Currency,ExchangeRate,CurrentSiteUser,WarningDate,PartName,BillLevel,ClassCheck,ResouceID,ArtificialHour,BreakDownMold From Sm_Bill";
        public const string TableName = "Sm_Bill";
        public Sm_Bill()
        {
        }
        public string BillId { get; set; } = string.Empty;
        public string BillType { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public string WorkBill { get; set; } = string.Empty;
        public DateTime? WorkDate { get; set; }
        public string Audit { get; set; } = string.Empty;
        public DateTime? AuditDate { get; set; }
        public string Depot { get; set; } = string.Empty;
        public string ClassObject { get; set; } = string.Empty;
        public string Partaker { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public decimal CountSum { get; set; }
        public decimal MoneySum { get; set; }
        public decimal MoneySumA { get; set; }
        public decimal MoneySumB { get; set; }
        public DateTime? PlanDate { get; set; }
        public string ClassBill { get; set; } = string.Empty;
        public string BillGui { get; set; } = string.Empty;
        public string ClassResId { get; set; } = string.Empty;
        public int ClassCount { get; set; }
        public bool ClassBit { get; set; }
        public DateTime? ClassDate { get; set; }
        public string ClosedState { get; set; } = string.Empty;
        public string AccountsType { get; set; } = string.Empty;
        public string ServerBill { get; set; } = string.Empty;
        public string Currency { get; set; } = string.Empty;
        /// <summary>
        /// ExchangeRate is a double while the money sums are decimal, so combining them in C# needs
        /// an explicit cast.
        /// </summary>
        public double ExchangeRate { get; set; }
        /// <summary>
        /// Both edit flags start true and are not columns, so rows read through SqlText keep them
        /// true until code sets them.
        /// </summary>
        public bool IsEditEnd { get; set; } = true;
        public bool IsEditStart { get; set; } = true;
        public string CurrentSiteUser { get; set; } = string.Empty;
        /// <summary>
        /// 用户界面
        /// </summary>
        public string OwnerId { get; set; }
        public int LabelId { get; set; }
        /// <summary>
        /// WarningState starts with a fixed text and is not read from the table.
        /// </summary>
        public string WarningState { get; set; } = "正常";
        public DateTime? OrderDate { get; set; }
        public string ShowLable { get; set; }
        public string GantInfo { get; set; }
        public string PartName { get; set; } = string.Empty;
        public DateTime? MaxDate { get; set; }
        public string BillLevel { get; set; } = string.Empty;
        public string ResouceID { get; set; } = string.Empty;
        /// <summary>
        /// ProductionTask 生产任务单管理
        /// </summary>
        public DateTime? WarningDate { get; set; }
        /// <summary>
        /// These three counts are not columns in SqlText and start at zero.
        /// </summary>
        public int StayQuantity { get; set; }
        public int ProcessQuantity { get; set; }
        public int CompleteQuantity { get; set; }
        public string CraftName { get; set; }
        public DateTime? NewestOperate { get; set; }
        public bool ClassCheck { get; set; }
        public bool IsSelect { get; set; }

        public DateTime? OutsourceDate { get; set; }
        /// <summary>
        /// ArtificialHour is a column; the explicit 0 matches the decimal default.
        /// </summary>
        public decimal ArtificialHour { get; set; } = 0;
        /// <summary>
        /// 装配员工号，用于通知装配员取电极
        /// </summary>
        public string Fitter { get; set; }
        /// <summary>
        /// 装配班组，用于通知装配员取电极
        /// </summary>
        public string FitterGroup { get; set; }
        /// <summary>
        /// 装配工时
        /// </summary>
        public decimal TotalHours { get; set; }
        /// <summary>
        /// 实际装配工时
        /// </summary>
        public decimal ActualHours { get; set; }
        /// <summary>
        /// 剩余装配工时
        /// </summary>
        public decimal Timeleft { get; set; } = 0;
        /// <summary>
        /// BreakDownMold is a column; ProgramState below is not, and stays null unless set.
        /// </summary>
        public DateTime? BreakDownMold { get; set; }
        public string ProgramState { get; set; }
    }
}
