/*
 * Holds one row of El_PoleInfo. The row carries identifiers, axis readings, deviations, storage
 * dates, and the staff, start and end times of the CNC, CMM and EDM stages. Most properties match
 * a column in SqlText. Quantity, Chuck, ProgramBillId, MakeCraft, ProductVersion, OffsetBarcodeId
 * and the two log properties are not selected, so a query with SqlText leaves them at their
 * defaults. ShowPoleInfo is derived from two other fields rather than stored.
 */
using DormeTia;
using System;
using System.Collections.Generic;

namespace DorlaRen
{
    public class El_PoleInfo
    {
        public const string SqlText = "select Id,BarcodeId,PoleId,PoleName,BlankZAxis,BlankZaxisB,XAxis,YAxis,ZAxis,CAxis,PoleType,RecordDate,IsPrint,PrintDate,MouldId,State,Quality,DeviationHorizontal,DeviationVertical,ClassId,Material,Gap,StorageIn,StorageOut,Stock,DepthEqualize,CNCStaff,CNCStart,CNCEnd,CMMStaff,CMMDate,EDMStaff,EDMStart,EDMEnd,Fixture,NgResult,IsRework,XBodyAxis,YBodyAxis,XGapAxis,YGapAxis,GapR,DepthEqualizeR,CNCEquipment,EDMEquipment,CNCTime,EDMTime,ZBaseAxis,IDCodeRFID,IsWMS,FallingFace,CMMTime,DataType,IsReadEDM,ReadEDMDate,PlanState,DepthEqualizeS,GapS,CraftKey,CurrentSite From El_PoleInfo";
        public const string TableName = "El_PoleInfo";
        public int Id { get; set; }
        public string BarcodeId { get; set; } = string.Empty;
        public string PoleId { get; set; } = string.Empty;
        public string PoleName { get; set; } = string.Empty;
        public decimal BlankZAxis { get; set; }
        public decimal BlankZAxisB { get; set; }
        public decimal XAxis { get; set; }
        public decimal YAxis { get; set; }
        public decimal ZAxis { get; set; }
        public decimal CAxis { get; set; }
        public string PoleType { get; set; } = string.Empty;
        /// <summary>
        /// Nullable, so an unrecorded date stays null instead of DateTime.MinValue. The same holds
        /// for the other DateTime? stage and storage dates.
        /// </summary>
        public DateTime? RecordDate { get; set; }
        public bool IsPrint { get; set; }
        public DateTime? PrintDate { get; set; }
        public string MouldId { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public string Quality { get; set; } = string.Empty;
        /// <summary>
        /// Not among the selected columns; the query selects Quality, not Quantity.
        /// </summary>
        public decimal Quantity { get; set; }
        public decimal DeviationHorizontal { get; set; }
        public decimal DeviationVertical { get; set; }
        public string ClassId { get; set; } = string.Empty;
        public string Material { get; set; } = string.Empty;
        public decimal Gap { get; set; }
        public DateTime? StorageIn { get; set; }
        public DateTime? StorageOut { get; set; }
        public string Stock { get; set; } = string.Empty;
        public decimal DepthEqualize { get; set; }
        public decimal DepthEqualizeR { get; set; }
        public decimal DepthEqualizeS { get; set; }
        public string CNCStaff { get; set; } = string.Empty;
        public DateTime? CNCStart { get; set; }
        public DateTime? CNCEnd { get; set; }
        public string CMMStaff { get; set; } = string.Empty;
        public DateTime? CMMDate { get; set; }
        public string EDMStaff { get; set; } = string.Empty;
        public DateTime? EDMStart { get; set; }
        public DateTime? EDMEnd { get; set; }
        public string NgResult { get; set; } = string.Empty;
        public string Chuck { get; set; } = string.Empty;
        public decimal Fixture { get; set; }
        public decimal ZBaseAxis { get; set; }
        public bool IsRework { get; set; }
        public decimal XBodyAxis { get; set; }
        public decimal YBodyAxis { get; set; }
        public decimal XGapAxis { get; set; }
        public decimal YGapAxis { get; set; }
        public decimal GapR { get; set; }
        public decimal GapS { get; set; }
        /// <summary>
        /// Read-only and joined with no separator. Example: PoleId "E01" and PoleName "A" give
        /// "E01A". A null part counts as empty in C# string concatenation.
        /// </summary>
        public string ShowPoleInfo { get { return PoleId + PoleName; } }
        public string CNCEquipment { get; set; } = string.Empty;
        public string EDMEquipment { get; set; } = string.Empty;
        public decimal CNCTime { get; set; }
        public decimal EDMTime { get; set; }
        public decimal CMMTime { get; set; }
        public string IDCodeRFID { get; set; } = string.Empty;
        public bool IsWMS { get; set; }
        /// <summary>
        /// 落面高度
        /// </summary>
        public decimal FallingFace { get; set; }
        /// <summary>
        /// Null until assigned; nothing in this class fills it.
        /// </summary>
        public List<El_PoleInfoLog> PoleInfoLogs { get; set; }
        /// <summary>
        /// A single log entry kept apart from PoleInfoLogs. It is also null until assigned.
        /// </summary>
        public El_PoleInfoLog PoleInfoLog { get; set; }

        public string DataType { get; set; } = string.Empty;
        public bool IsReadEDM { get; set; }
        public DateTime? ReadEDMDate { get; set; }
        /// <summary>
        /// ProgramBillId, CraftKey, CurrentSite and MakeCraft have no initializers and are null by
        /// default. Of these, only CraftKey and CurrentSite are selected.
        /// </summary>
        public string ProgramBillId { get; set; }
        public string PlanState { get; set; } = string.Empty;
        public string CraftKey { get; set; }
        public string CurrentSite { get; set; }
        public string MakeCraft { get; set; }
        /// <summary>
        /// ProductVersion and OffsetBarcodeId are not selected, so they stay empty after a query.
        /// </summary>
        public string ProductVersion { get; set; } = string.Empty;
        public string OffsetBarcodeId { get; set; } = string.Empty;
        public El_PoleInfo() {}
    }
}
