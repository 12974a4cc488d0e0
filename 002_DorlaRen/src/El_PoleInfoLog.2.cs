/*
 * Holds one processing log entry of an electrode: the machine, operator, shift, start and end
 * times, state, result, fixture, duration and quantity. It is a plain data holder whose columns
 * are listed in SqlText. El_PoleInfo keeps such entries in its PoleInfoLogs list and can also hold
 * a single one in PoleInfoLog.
 */
using System;

namespace DorlaRen
{
    /// <summary>
    /// 电极加工日志实体类
    /// </summary>
    public class El_PoleInfoLog
    {
        public El_PoleInfoLog()
        {
        }

        public const string TableName = "El_PoleInfoLog";

        public const string SqlText = "select Id,ClassId,LogType,EquipmentId,StartStaff,StartDate,EndDate,State,Remark,FixtureId,Result,UserTime,MesBillId,Quantity From El_PoleInfoLog";

        /// <summary>
        /// 的序号（主键，自动增加）
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 班次
        /// </summary>
        public int ClassId { get; set; }

        /// <summary>
        /// Starts empty. The set of values it may take is not fixed by this class.
        /// </summary>
        public string LogType { get; set; } = string.Empty;

        /// <summary>
        /// 机台编号
        /// </summary>
        public string EquipmentId { get; set; } = string.Empty;

        /// <summary>
        /// 操作员工编号
        /// </summary>
        public string StartStaff { get; set; } = string.Empty;

        /// <summary>
        /// 开始加工时间
        /// </summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// 结束加工时间
        /// </summary>
        public DateTime? EndDate { get; set; }

        public string State { get; set; } = string.Empty;

        public string Remark { get; set; } = string.Empty;

        public string FixtureId { get; set; } = string.Empty;

        public string Result { get; set; } = string.Empty;

        /// <summary>
        /// 行时
        /// </summary>
        public decimal UserTime { get; set; }

        /// <summary>
        /// Unlike the other strings here, MesBillId has no initializer and starts null.
        /// </summary>
        public string MesBillId { get; set; }

        /// <summary>
        /// A decimal count that starts at 0.
        /// </summary>
        public decimal Quantity { get; set; }

    }
}
