/*
 * Holds one row of El_PoleInfoLog: a stage log with equipment, staff, times, result and quantity.
 * El_PoleInfo can carry a list of these or a single one.
 */
using DormeTia;
using System;

namespace DorlaRen
{
    public class El_PoleInfoLog
    {
        public const string SqlText = "select Id,ClassId,LogType,EquipmentId,StartStaff,StartDate,EndDate,State,Remark,FixtureId,Result,UserTime,MesBillId,Quantity From El_PoleInfoLog";
        public const string TableName = "El_PoleInfoLog";
        public int Id { get; set; }
        /// <summary>
        /// An int here, while El_PoleInfo.ClassId is a string.
        /// </summary>
        public int ClassId { get; set; }
        public string LogType { get; set; } = string.Empty;
        public string EquipmentId { get; set; } = string.Empty;
        public string StartStaff { get; set; } = string.Empty;
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string State { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public string FixtureId { get; set; } = string.Empty;
        public string Result { get; set; } = string.Empty;
        public decimal UserTime { get; set; }
        //加工计划用
        public string MesBillId { get; set; }
        public decimal Quantity { get; set; }
        public El_PoleInfoLog() { }
    }
}
