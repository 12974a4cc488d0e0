/*
 * Represents one row of Nc_Program, a machining program bill, and reports its change state through
 * IDataState starting from None. Three query strings are provided: every row, any 100 rows, and
 * the 100 newest by WorkDate. Nc_ProgramList can hold the bill's child rows. CloneToProgramBill
 * copies a subset of fields into a ProgramBill, renaming several of them.
 */
using DormeTia;
using DormeTia.Server;
using DorlaRen.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DorlaRen
{
    /// <summary>
    /// 加工程序.电极出库程序
    /// </summary>
    public class Nc_Program : IDataState
    {
        public const string SqlText = "select BillId,BillGuid,ResId,ResName,Material,Spec,Quantity,TaskType,Worker,WorkDate,FixtureType,PointsType,SystemType,Time,StartDate,EndDate,Remark,State,ToolChangeMode,ClientMouldId,ZKnife,ZAxisZero,Postprocessing,MakeGroup,ProgramType,Craft,CraftName,MesBill From Nc_Program";
        /// <summary>
        /// Has TOP 100 without ORDER BY, so which 100 rows come back is not fixed by the query.
        /// </summary>
        public const string SqlTextTopByCount = "select Top 100 BillId,BillGuid,ResId,ResName,Material,Spec,Quantity,TaskType,Worker,WorkDate,FixtureType,PointsType,SystemType,Time,StartDate,EndDate,Remark,State,ToolChangeMode,ClientMouldId,ZKnife,ZAxisZero,Postprocessing,MakeGroup,ProgramType,Craft,CraftName,MesBill From Nc_Program";
        /// <summary>
        /// SQL Server TOP with ORDER BY WorkDate DESC returns the 100 most recent bills.
        /// </summary>
        public const string SqlTextByTop = "select Top 100 BillId,BillGuid,ResId,ResName,Material,Spec,Quantity,TaskType,Worker,WorkDate,FixtureType,PointsType,SystemType,Time,StartDate,EndDate,Remark,State,ToolChangeMode,ClientMouldId,ZKnife,ZAxisZero,Postprocessing,MakeGroup,ProgramType,Craft,CraftName,MesBill From Nc_Program Order By WorkDate Desc";
        public const string TableName = "Nc_Program";
        public string BillId { get; set; } = string.Empty;
        public string BillGuid { get; set; } = string.Empty;
        [Description("零件编号")]
        public string ResId { get; set; } = string.Empty;
        [Description("零件名称")]
        public string ResName { get; set; } = string.Empty;
        /// <summary>
        /// 工序1
        /// </summary>
        [Description("工序1")]
        public string Material { get; set; } = string.Empty;
        /// <summary>
        /// 工序2
        /// </summary>
        [Description("工序2")]
        public string Spec { get; set; } = string.Empty;
        /// <summary>
        /// An int here, unlike the decimal quantities in other row classes.
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// 任务类型。成本，内采，外采，库存，样品
        /// </summary>
        public string TaskType { get; set; } = string.Empty;
        public string Worker { get; set; } = string.Empty;
        public DateTime? WorkDate { get; set; }
        /// <summary>
        /// 夹具类型
        /// </summary>
        [Description("夹具类型")]
        public string FixtureType { get; set; } = string.Empty;
        /// <summary>
        /// 加工方式
        /// </summary>
        [Description("加工方式")]
        public string PointsType { get; set; } = string.Empty;
        /// <summary>
        /// 加工系统
        /// </summary>
        [Description("加工系统")]
        public string SystemType { get; set; } = string.Empty;
        [Description("加工时长")]
        public decimal Time { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Remark { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;

        public bool ToolChangeMode { get; set; }
        public string ClientMouldId { get; set; } = string.Empty;
        public string ZKnife { get; set; } = string.Empty;
        /// <summary>
        /// ToolNames, BillType, GCoords, MakeType and MouldId are not selected by any of the three
        /// queries.
        /// </summary>
        public string ToolNames { get; set; } = string.Empty;
        public string BillType { get; set; } = string.Empty;
        public string GCoords { get; set; } = string.Empty;
        public string MakeType { get; set; } = string.Empty;
        public string MouldId { get; set; } = string.Empty;
        public string Postprocessing { get; set; } = string.Empty;        
        /// <summary>
        /// An int flag or offset column; it is copied as stored and read by no logic in this class.
        /// </summary>
        public int ZAxisZero { get; set; }
        public string MakeGroup { get; set; } = string.Empty;
        public string ProgramType { get; set; } = string.Empty;
        /// <summary>
        /// 工艺
        /// </summary>
        public string Craft { get; set; } = string.Empty;
        public string CraftName { get; set; } = string.Empty;
        public string MesBill { get; set; } = string.Empty;

        public Nc_Program()
        {
        }

        /// <summary>
        /// Null until assigned; nothing in this class fills it.
        /// </summary>
        public List<Nc_ProgramList> Nc_ProgramList { get; set; }
        /// <summary>
        /// Holds any caller object and is neither selected nor copied to ProgramBill.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Maps Worker to Create, PointsType to SymmerMethod, Postprocessing to PostName and Time
        /// to the double CutTime. Fields such as Quantity, State and Craft are not carried over.
        /// </summary>
        public ProgramBill CloneToProgramBill()
        {
            var result = new ProgramBill()
            {
                ResId = ResId,
                ResName = ResName,
                BillId = BillId,
                BillGuid = BillGuid,
                Create = Worker,
                CreateAt = WorkDate.Value,
                SymmerMethod = PointsType,
                Remark = Remark,
                PostName = Postprocessing,
                CutTime = (double)Time,
                IsElectorde = ProgramType != "Steel",
            };
            return result;
        }
    }
}
