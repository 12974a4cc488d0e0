/*
 * Holds one row of El_PartCheckResult, the outcome of a part check with its axis values and
 * deviations. StartDate, EndDate and DataState are not among the selected columns.
 */
using System;

namespace DorlaRen
{
    public class El_PartCheckResult
    {
        public const string SqlText = "select Id,PartId,CheckType,CheckGuid,Result,Remark,Worker,WorkDate,PartNum,MouldId,XAxis,YAxis,ZAxis,CAxis,PartCheckData,DeviationHorizontal,DeviationVertical From El_PartCheckResult";
        public const string TableName = "El_PartCheckResult";
        public int Id { get; set; }
        public string PartId { get; set; } = string.Empty;
        public string CheckType { get; set; } = string.Empty;
        public string CheckGuid { get; set; } = string.Empty;
        /// <summary>
        /// Has no initializer, so it is null by default, unlike the other string properties.
        /// </summary>
        public string Result { get; set; }
        public string Remark { get; set; } = string.Empty;
        public string Worker { get; set; } = string.Empty;
        /// <summary>
        /// Nullable, so a missing date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? WorkDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string PartNum { get; set; } = string.Empty;
        public string MouldId { get; set; } = string.Empty;
        public decimal XAxis { get; set; }
        public decimal YAxis { get; set; }
        public decimal ZAxis { get; set; }
        public decimal CAxis { get; set; }
        /// <summary>
        /// A plain string column, not the El_PartCheckData type.
        /// </summary>
        public string PartCheckData { get; set; } = string.Empty;
        public decimal DeviationHorizontal { get; set; }
        public decimal DeviationVertical { get; set; }
        public DataStateEnum DataState { get; set; }
        public El_PartCheckResult() { }
    }
}
