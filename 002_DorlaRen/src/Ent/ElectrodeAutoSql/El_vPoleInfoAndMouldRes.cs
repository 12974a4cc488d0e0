/*
 * Row model for a view that joins electrode data with mould resource data. SqlText selects the
 * view's columns and TableName names the view, while the properties hold those columns plus a few
 * values that are computed or filled elsewhere. Most string columns default to empty rather than
 * null. DesignGap picks the rough, medium or fine gap by PoleType, and MachineStartDate reads the
 * start date of the first entry in PoleInfoLog. DataState tracks the row's edit state and starts
 * at None.
 */
using System;
using System.Collections.Generic;
using DorlaRen;

namespace Ent.ElectrodeAutoSql
{
    /// <summary>
    /// 电极信息及模具资源视图
    /// </summary>
    public class El_vPoleInfoAndMouldRes
    {
        /// <summary>
        /// Columns are listed explicitly; properties absent from this list, such as Quantity,
        /// IsSelect, PoleInfoLog, PartId and DepthGap, are not filled by this query and keep their
        /// defaults.
        /// </summary>
        public const string SqlText = "select Id,PoleId,BarcodeId,PoleName,PoleType,BlankZAxis,BlankZAxisB,RecordDate,IsPrint,PrintDate,Spec,Material,State,Quality,MinHeight,ClampingBlockHeight,Picture,MouldId,Gap,NcProgram,ElectrodeFineSize,DeviationHorizontal,DeviationVertical,XAxis,YAxis,ZAxis,CAxis,ClassId,BottomOrbit,OrbitPattern,Rmax,BenchmarkType,CoordinateDate,NcProgramer,CNCChcekdata,WEDMChcekdata,ResCraft,Worker,WorkDate,StorageIn,StorageOut,Stock,DepthEqualize,ComponentsMaterials,RoughGap,MediumGap,FineGap,CNCStaff,CNCStart,CNCEnd,CMMStaff,CMMDate,EDMStaff,EDMStart,EDMEnd,Fixture,NgResult,Remark,IsRework,XBodyAxis,YBodyAxis,XGapAxis,YGapAxis,GapR,DepthEqualizeR,CNCEquipment,EDMEquipment,StorageIn,StorageOut,CNCTime,EDMTime,MakeGroup,ToolInfo,ZBaseAxis,IDCodeRFID,IsWMS,MaxZ,Dimension,ElectrodeType,ClampingBlock,FallingFace,ProgramTime,CMMTime,IsReadEDM,ReadEDMDate,ResDataType,ResMaterial,ResType,ResName,PlanState,EDMShapeType,SortId,CurrentSite,CraftKey,GapS,DepthEqualizeS From El_vPoleInfoAndMouldRes";

        /// <summary>
        /// Matches the view named in the FROM clause of SqlText.
        /// </summary>
        public const string TableName = "El_vPoleInfoAndMouldRes";

        /// <summary>
        /// These string columns start empty rather than null; El_vPoleInfoAndMouldResComparer calls
        /// CompareTo on PoleType, PoleId and PoleName, which would throw if they held null.
        /// </summary>
        public string PoleId { get; set; } = string.Empty;
        public string BarcodeId { get; set; } = string.Empty;
        public string PoleName { get; set; } = string.Empty;
        public string Spec { get; set; } = string.Empty;
        public string Material { get; set; } = string.Empty;
        public string PoleType { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public string ClassId { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        public string BottomOrbit { get; set; } = string.Empty;
        public string OrbitPattern { get; set; } = string.Empty;
        public string Rmax { get; set; } = string.Empty;
        public string BenchmarkType { get; set; } = string.Empty;
        public string NcProgramer { get; set; } = string.Empty;
        public string ResCraft { get; set; } = string.Empty;
        public string Worker { get; set; } = string.Empty;
        public string EDMShapeType { get; set; } = string.Empty;
        public string Stock { get; set; } = string.Empty;
        public string CNCStaff { get; set; } = string.Empty;
        public string CMMStaff { get; set; } = string.Empty;
        public string EDMStaff { get; set; } = string.Empty;
        public string NgResult { get; set; } = string.Empty;
        public string CNCEquipment { get; set; } = string.Empty;
        public string EDMEquipment { get; set; } = string.Empty;
        public string MakeGroup { get; set; } = string.Empty;
        public string ToolInfo { get; set; } = string.Empty;
        public string IDCodeRFID { get; set; } = string.Empty;
        public string ElectrodeType { get; set; } = string.Empty;
        public string ClampingBlock { get; set; } = string.Empty;
        public string ResMaterial { get; set; } = string.Empty;
        public string ResType { get; set; } = string.Empty;
        public string ResName { get; set; } = string.Empty;

        /// <summary>
        /// 数据状态
        /// </summary>
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;

        public El_vPoleInfoAndMouldRes()
        {
        }

        public int Id { get; set; }
        public decimal BlankZAxis { get; set; }
        public decimal BlankZAxisB { get; set; }
        public bool IsPrint { get; set; }
        public DateTime PrintDate { get; set; }
        public DateTime RecordDate { get; set; }
        /// <summary>
        /// From here on, string properties have no initializer and stay null until they are set.
        /// </summary>
        public string Quality { get; set; }
        public decimal MinHeight { get; set; }
        public decimal ClampingBlockHeight { get; set; }
        /// <summary>
        /// Can be null or empty; MachineStartDate checks for both before reading it.
        /// </summary>
        public List<El_PoleInfoLog> PoleInfoLog { get; set; }
        public decimal Quantity { get; set; }
        public string Picture { get; set; }
        public string MouldId { get; set; }
        public decimal Gap { get; set; }
        public decimal GapR { get; set; }
        public decimal GapS { get; set; }
        public bool IsSelect { get; set; }
        public DateTime NcProgram { get; set; }
        public string ElectrodeFineSize { get; set; }
        public decimal DeviationHorizontal { get; set; }
        public decimal DeviationVertical { get; set; }
        public decimal XAxis { get; set; }
        public decimal YAxis { get; set; }
        public decimal ZAxis { get; set; }
        public decimal CAxis { get; set; }
        public DateTime CoordinateDate { get; set; }
        public DateTime CNCChcekdata { get; set; }
        public DateTime WEDMChcekdata { get; set; }
        public DateTime WorkDate { get; set; }
        public DateTime Electord3D { get; set; }
        public DateTime Electord2D { get; set; }
        public DateTime CNCCheck3D { get; set; }
        public DateTime WEDMChcek3D { get; set; }
        public DateTime StorageIn { get; set; }
        public DateTime StorageOut { get; set; }
        public decimal DepthEqualize { get; set; }
        public decimal DepthEqualizeR { get; set; }
        public decimal DepthEqualizeS { get; set; }
        public string ComponentsMaterials { get; set; }
        public decimal RoughGap { get; set; }
        public decimal MediumGap { get; set; }
        public decimal FineGap { get; set; }
        public DateTime CNCStart { get; set; }
        public DateTime CNCEnd { get; set; }
        public DateTime CMMDate { get; set; }
        public DateTime EDMStart { get; set; }
        public DateTime EDMEnd { get; set; }
        public decimal Fixture { get; set; }
        public bool IsRework { get; set; }

        /// <summary>
        /// 按电极类型取设计火花位
        /// </summary>
        public decimal DesignGap
        {
            get
            {
                // The match is exact and case-sensitive: "R" gives RoughGap, "F" gives FineGap,
                // and anything else, including "r" or an empty string, gives MediumGap. For
                // example, PoleType "M" with MediumGap 0.1 returns 0.1.
                switch (PoleType)
                {
                    case "R":
                        return RoughGap;
                    case "F":
                        return FineGap;
                    default:
                        return MediumGap;
                }
            }
        }

        public decimal XBodyAxis { get; set; }
        public decimal YBodyAxis { get; set; }
        public decimal XGapAxis { get; set; }
        public decimal YGapAxis { get; set; }
        public decimal CNCTime { get; set; }
        public decimal EDMTime { get; set; }
        public decimal CMMTime { get; set; }
        public decimal ZBaseAxis { get; set; }
        public bool IsWMS { get; set; }
        public decimal DepthGap { get; set; }
        public decimal DepthGapR { get; set; }
        public decimal DepthGapS { get; set; }
        public decimal MaxZ { get; set; }
        public decimal Dimension { get; set; }
        public decimal FallingFace { get; set; }
        public decimal ProgramTime { get; set; }
        public bool IsReadEDM { get; set; }
        public DateTime ReadEDMDate { get; set; }
        public ResDataTypeEnum ResDataType { get; set; }
        public string PlanState { get; set; }
        public string PartId { get; set; }
        public int SortId { get; set; }
        public string CurrentSite { get; set; }
        public string CraftKey { get; set; }

        public string ShowInfo
        {
            get
            {
                // Joined with no separator, so PoleId "E01" and PoleName "Core" give "E01Core"; a
                // null part is treated as empty.
                return PoleId + PoleName;
            }
        }

        /// <summary>
        /// 加工开始时间（取第一条记录）
        /// </summary>
        public DateTime? MachineStartDate
        {
            get
            {
                // Returns null when there are no log entries; otherwise it uses index 0 as the
                // list stands, so the result depends on the order in which PoleInfoLog was filled.
                if (PoleInfoLog == null || PoleInfoLog.Count == 0)
                    return null;
                else
                    return PoleInfoLog[0].StartDate;
            }
        }
    }
}
