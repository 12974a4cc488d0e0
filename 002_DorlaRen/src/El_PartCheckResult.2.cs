/*
 * Holds one stored result of a part inspection, keyed by Id. It carries the same PartId, CheckType
 * and CheckGuid fields as El_PartCheckData, plus axis deviations, a result and a remark. It has no
 * conversion methods, so its values are set directly. SqlText lists the columns read from
 * El_PartCheckResult.
 */
using DormeTia.Server;
using System;

namespace DorlaRen
{
    /// <summary>
    /// 料件检测结果实休类
    /// </summary>
    public class El_PartCheckResult
    {
        public El_PartCheckResult()
        {
        }

        public const string TableName = "El_PartCheckResult";

        public const string SqlText = "select Id,PartId,CheckType,CheckGuid,Result,Remark,Worker,WorkDate,PartNum,MouldId,XAxis,YAxis,ZAxis,CAxis,PartCheckData,DeviationHorizontal,DeviationVertical From El_PartCheckResult";

        public int Id { get; set; }

        /// <summary>
        /// 料件图号
        /// </summary>
        public string PartId { get; set; } = string.Empty;

        /// <summary>
        /// 检测类型
        /// </summary>
        public string CheckType { get; set; } = string.Empty;

        /// <summary>
        /// 检测GUID
        /// </summary>
        public string CheckGuid { get; set; } = string.Empty;

        /// <summary>
        /// Unlike most strings here, Result has no initializer and starts null.
        /// </summary>
        public string Result { get; set; }

        public string Remark { get; set; } = string.Empty;

        /// <summary>
        /// 操作员工号
        /// </summary>
        public string Worker { get; set; } = string.Empty;

        /// <summary>
        /// Nullable, so an unset date stays null instead of DateTime.MinValue; StartDate and
        /// EndDate behave the same way.
        /// </summary>
        public DateTime? WorkDate { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 检测料号
        /// </summary>
        public string PartNum { get; set; } = string.Empty;

        /// <summary>
        /// 模仁图号
        /// </summary>
        public string MouldId { get; set; } = string.Empty;

        /// <summary>
        /// X方向偏差
        /// </summary>
        public decimal XAxis { get; set; }

        /// <summary>
        /// Y方向偏差
        /// </summary>
        public decimal YAxis { get; set; }

        /// <summary>
        /// Z方向偏差
        /// </summary>
        public decimal ZAxis { get; set; }

        public decimal CAxis { get; set; }

        /// <summary>
        /// 水平偏差
        /// </summary>
        public decimal DeviationHorizontal { get; set; }

        /// <summary>
        /// 垂直偏差
        /// </summary>
        public decimal DeviationVertical { get; set; }
        /// <summary>
        /// A text column named PartCheckData, separate from the El_PartCheckData class; it starts
        /// empty.
        /// </summary>
        public string PartCheckData { get; set; } = string.Empty;

        /// <summary>
        /// Has no initializer, so it starts as default(DataStateEnum). It is not among the SqlText
        /// columns.
        /// </summary>
        public DataStateEnum DataState { get; set; }
    }
}
