/*
 * Holds one file row of an NC program, linked to its Nc_Program by BillGuid. Rows are read through
 * SqlText or built from a ProgramRow plus the parent Nc_Program, where InitProgramList copies
 * tool, cutting and timing values, turns numbers into text and builds the list of stored file
 * paths. The parent's DataState decides whether the row is marked Modify or Add and whether
 * WorkDate is stamped with the current time.
 */
using System;
using System.Linq;
using DormeTia.Config;
using DormeTia.Server;
using DorlaRen.Interface;
namespace DorlaRen
{
    public class Nc_ProgramList : IDataState
    {
        public const string SqlText = "select Id,BillGuid,FileName,FilePath,ToolName,ToolId,ToolLength,MakeType,Allowance,SpindleSpeed,Feed,ZAxisHigh,ZAxisDeep,Time,SortId,Worker,WorkDate,Remark,StartDate,EndDate,State,ProgramType,FileExist,ParentSortId,ToolSmallDiameterLength,ToolDiameter,IsMake,ToolChuck,WorkPlane,MakeDate From Nc_ProgramList";
        public const string TableName = "Nc_ProgramList";
        public Nc_ProgramList()
        {
        }
        /// <summary>
        /// Because this assignment runs after InitProgramList, a row built with this constructor is
        /// always marked Add, even when the parent is in Modify state; calling InitProgramList on
        /// an existing object keeps the state it chose.
        /// </summary>
        public Nc_ProgramList(ProgramRow npl, Nc_Program Program)
        {
            InitProgramList(npl, Program);
            DataState = DataStateEnum.Add;
        }
        public int Id { get; set; }
        public string BillGuid { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string FilePath { get; set; } = string.Empty;
        public string ToolName { get; set; } = string.Empty;
        public string ToolId { get; set; } = string.Empty;
        public string ToolLength { get; set; } = string.Empty;
        public string MakeType { get; set; } = string.Empty;
        public string Allowance { get; set; } = string.Empty;
        public string SpindleSpeed { get; set; } = string.Empty;
        public string Feed { get; set; } = string.Empty;
        public string ZAxisHigh { get; set; } = string.Empty;
        public string ZAxisDeep { get; set; } = string.Empty;
        public decimal Time { get; set; }
        public int SortId { get; set; }
        public string Worker { get; set; } = string.Empty;
        public DateTime? WorkDate { get; set; }
        public string Remark { get; set; } = string.Empty;
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string State { get; set; } = string.Empty;
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;
        public string ProgramType { get; set; } = string.Empty;
        public string GCoord { get; set; }
        /// <summary>
        /// FileState, FileSortId, Infos and LocalFile are not in SqlText, so rows read from the
        /// table keep their defaults.
        /// </summary>
        public string FileState { get; set; } = "未下载";
        public bool FileExist { get; set; }
        public string ParentSortId { get; set; } = string.Empty;
        public int FileSortId { get; set; }
        public string ToolSmallDiameterLength { get; set; } = string.Empty;
        public decimal ToolDiameter { get; set; }
        public string ToolChuck { get; set; } = string.Empty;
        public string WorkPlane { get; set; } = string.Empty;
        public string[] Infos { get; set; }
        /// <summary>
        /// 下载完成需要显示已制程
        /// </summary>
        public bool IsMake { get; set; }
        public DateTime? MakeDate { get; set; }
        public string LocalFile { get; set; }
        public void InitProgramList(ProgramRow npl, Nc_Program Program)
        {
            BillGuid = Program.BillGuid;
            // FileName, FileExist and FilePath are set only when there is at least one machine
            // program; otherwise they keep their empty, false and empty defaults. Example:
            // BillGuid "G1" with files a.nc on M1 and b.nc on M2 gives "G1/M1/a.nc|G1/M2/b.nc".
            if (npl.MachinePrograms != null && npl.MachinePrograms.Count > 0)
            {
                FileName = npl.ProgramGroupName;
                FileExist = true;
                FilePath = string.Join("|", npl.MachinePrograms.Select(m => Program.BillGuid + "/" + m.MachineName + "/" + m.File.FileName));
            }
            ToolName = npl.ToolName;
            // Numeric values are stored as text via ToString, which follows the current culture's
            // number format.
            ToolId = npl.ToolNumber.ToString();
            ToolLength = npl.ToolLength.ToString();
            MakeType = npl.MachiningType;
            Allowance = npl.PartAndFloorStock;
            SpindleSpeed = npl.Speed.ToString();
            Feed = npl.Feed.ToString();
            // "f3" fixes three decimals, so 12.5 becomes "12.500", using the current culture's
            // decimal separator.
            ZAxisHigh = npl.ZAxisigMaximum.ToString("f3");
            ZAxisDeep = npl.ZAxisigMinimum.ToString("f3");
            Time = (decimal)npl.CutTime;
            SortId = npl.SerialNumber;
            Worker = Program.Worker;
            Remark = npl.Remarks;
            ProgramType = npl.ProgramType;
            ToolSmallDiameterLength = npl.ToolFluteLength.ToString();
            ToolDiameter = (decimal)npl.ToolDiameter;
            ToolChuck = npl.HolderName;
            // For a program being modified, WorkDate is restamped only when the row was posted and
            // otherwise keeps whatever value the object already had; a new program always stamps
            // the current time and marks the row Add.
            if (Program.DataState == DataStateEnum.Modify)
            {
                DataState = DataStateEnum.Modify;
                if (npl.IsPosted)
                {
                    WorkDate = DateTime.Now;
                }
            }
            else
            {
                WorkDate = DateTime.Now;
                DataState = DataStateEnum.Add;
            }
        }
    }
}
