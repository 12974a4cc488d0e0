/*
 * Holds one NC program header row of the Nc_Program table, with three query texts over the same
 * column list: all rows, any 100 rows, and the 100 newest by WorkDate. The program's files are
 * held as Nc_ProgramList rows. Nc_ProgramList.InitProgramList reads this object's BillGuid, Worker
 * and DataState to build each file row, so these should be set before the file rows are created.
 */
using System;
using System.Collections.Generic;
using DormeTia.Server;
using DorlaRen.Interface;
namespace DorlaRen
{
    public class Nc_Program : IDataState
    {
        public const string SqlText = "select BillId,BillGuid,ResId,ResName,Material,Spec,Quantity,TaskType,Worker,WorkDate,FixtureType,PointsType,SystemType,Time,StartDate,EndDate,Remark,State,ToolChangeMode,ClientMouldId,ZKnife,ZAxisZero,Postprocessing,MakeGroup,ProgramType,Craft,CraftName,MesBill From Nc_Program";
        /// <summary>
        /// TOP 100 without ORDER BY leaves the choice of rows to the database, so repeated runs
        /// need not return the same 100.
        /// </summary>
        public const string SqlTextTopByCount = "select Top 100 BillId,BillGuid,ResId,ResName,Material,Spec,Quantity,TaskType,Worker,WorkDate,FixtureType,PointsType,SystemType,Time,StartDate,EndDate,Remark,State,ToolChangeMode,ClientMouldId,ZKnife,ZAxisZero,Postprocessing,MakeGroup,ProgramType,Craft,CraftName,MesBill From Nc_Program";
        /// <summary>
        /// Same columns as SqlText, limited to 100 rows and ordered newest WorkDate first.
        /// </summary>
        public const string SqlTextByTop = "select Top 100 BillId,BillGuid,ResId,ResName,Material,Spec,Quantity,TaskType,Worker,WorkDate,FixtureType,PointsType,SystemType,Time,StartDate,EndDate,Remark,State,ToolChangeMode,ClientMouldId,ZKnife,ZAxisZero,Postprocessing,MakeGroup,ProgramType,Craft,CraftName,MesBill From Nc_Program Order By WorkDate Desc";
        public const string TableName = "Nc_Program";
        /// <summary>
        /// NC程序ID，绑定单据
        /// </summary>
        public string BillId { get; set; } = string.Empty;
        /// <summary>
        /// 单据ID，唯一
        /// </summary>
        public string BillGuid { get; set; } = string.Empty;
        /// <summary>
        /// 零件编号，电极编号
        /// </summary>
        public string ResId { get; set; } = string.Empty;
        /// <summary>
        /// 零件名称，电极名称
        /// </summary>
        public string ResName { get; set; } = string.Empty;
        /// <summary>
        /// 描述2
        /// </summary>
        public string Material { get; set; } = string.Empty;
        /// <summary>
        /// 描述1
        /// </summary>
        public string Spec { get; set; } = string.Empty;
        /// <summary>
        /// 任务类型 CNC、EDM
        /// </summary>
        public string TaskType { get; set; } = string.Empty;
        public string Worker { get; set; } = string.Empty;
        /// <summary>
        /// 夹具类型
        /// </summary>
        public string FixtureType { get; set; } = string.Empty;
        /// <summary>
        /// 找正方式
        /// </summary>
        public string PointsType { get; set; } = string.Empty;
        /// <summary>
        /// 程序组织方式
        /// </summary>
        public string SystemType { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
        /// <summary>
        /// 状态 停用、启用
        /// </summary>
        public string State { get; set; } = string.Empty;
        /// <summary>
        /// Starts as None. InitProgramList treats every state other than Modify like a new program
        /// and marks its file rows Add.
        /// </summary>
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;
        public string ClientMouldId { get; set; } = string.Empty;
        public string ZKnife { get; set; } = string.Empty;
        /// <summary>
        /// ToolNames, BillType, GCoords, MakeType and MouldId are not in the query texts, so rows
        /// read with them keep these empty defaults.
        /// </summary>
        public string ToolNames { get; set; } = string.Empty;
        public string BillType { get; set; } = string.Empty;
        public string GCoords { get; set; } = string.Empty;
        public string MakeType { get; set; } = string.Empty;
        public string MouldId { get; set; } = string.Empty;
        public string Postprocessing { get; set; } = string.Empty;
        public string MakeGroup { get; set; } = string.Empty;
        public string ProgramType { get; set; } = string.Empty;
        public string Craft { get; set; } = string.Empty;
        public string CraftName { get; set; } = string.Empty;
        /// <summary>
        /// 绑定MesBill 否则MtMesClient下载废了！
        /// </summary>
        public string MesBill { get; set; } = string.Empty;

        public Nc_Program()
        {
        }
        /// <summary>
        /// 加工文件
        /// </summary>
        public List<Nc_ProgramList> Nc_ProgramList { get; set; }
        /// <summary>
        /// 用于EDM电极未完成记录EDM硬件生成的ID
        /// </summary>
        public object Tag { get; set; }
        /// <summary>
        /// Quantity, ZAxisZero and ToolChangeMode are columns in the query texts; the date fields
        /// are nullable so missing database values stay null.
        /// </summary>
        public int Quantity { get; set; }
        public DateTime? WorkDate { get; set; }
        public decimal Time { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool ToolChangeMode { get; set; }
        public int ZAxisZero { get; set; }
    }
}
