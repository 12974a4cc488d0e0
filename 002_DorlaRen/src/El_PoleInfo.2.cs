using DormeTia.Server;
using System;
using System.Collections.Generic;
using System.Runtime;

namespace DorlaRen
{
    /// <summary>
    /// 电极信息数据实体类
    /// </summary>
    public class El_PoleInfo
    {
        public El_PoleInfo()
        {
        }

        public const string TableName = "El_PoleInfo";

        /// <summary>
        /// The column list must match the server schema. The query selects BlankZaxisB while the
        /// property is BlankZAxisB, so mapping must ignore case. Quantity, Chuck, ShowPoleInfo, the
        /// log members, ProgramBillId, MakeCraft, ProductVersion and OffsetBarcodeId are not
        /// selected.
        /// </summary>
        public const string SqlText = "select Id,BarcodeId,PoleId,PoleName,BlankZAxis,BlankZaxisB,XAxis,YAxis,ZAxis,CAxis,PoleType,RecordDate,IsPrint,PrintDate,MouldId,State,Quality,DeviationHorizontal,DeviationVertical,ClassId,Material,Gap,StorageIn,StorageOut,Stock,DepthEqualize,CNCStaff,CNCStart,CNCEnd,CMMStaff,CMMDate,EDMStaff,EDMStart,EDMEnd,Fixture,NgResult,IsRework,XBodyAxis,YBodyAxis,XGapAxis,YGapAxis,GapR,DepthEqualizeR,CNCEquipment,EDMEquipment,CNCTime,EDMTime,ZBaseAxis,IDCodeRFID,IsWMS,FallingFace,CMMTime,DataType,IsReadEDM,ReadEDMDate,PlanState,DepthEqualizeS,GapS,CraftKey,CurrentSite From El_PoleInfo";

        public int Id { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string BarcodeId { get; set; } = string.Empty;

        /// <summary>
        /// 电极图号
        /// </summary>
        public string PoleId { get; set; } = string.Empty;

        /// <summary>
        /// 电极名称
        /// </summary>
        public string PoleName { get; set; } = string.Empty;

        /// <summary>
        /// 毛坯Z轴范围
        /// </summary>
        public decimal BlankZAxis { get; set; }

        /// <summary>
        /// 毛坯Z轴范围（B轴）
        /// </summary>
        public decimal BlankZAxisB { get; set; }

        /// <summary>
        /// X轴坐标
        /// </summary>
        public decimal XAxis { get; set; }

        /// <summary>
        /// Y轴坐标
        /// </summary>
        public decimal YAxis { get; set; }

        /// <summary>
        /// Z轴坐标
        /// </summary>
        public decimal ZAxis { get; set; }

        /// <summary>
        /// C轴坐标
        /// </summary>
        public decimal CAxis { get; set; }

        /// <summary>
        /// 电极类型
        /// </summary>
        public string PoleType { get; set; } = string.Empty;

        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime? RecordDate { get; set; }

        /// <summary>
        /// 是否打印条码
        /// </summary>
        public bool IsPrint { get; set; }

        /// <summary>
        /// 打印时间
        /// </summary>
        public DateTime? PrintDate { get; set; }

        /// <summary>
        /// 模仁图号
        /// </summary>
        public string MouldId { get; set; } = string.Empty;

        /// <summary>
        /// 状态
        /// </summary>
        public string State { get; set; } = string.Empty;

        /// <summary>
        /// 质量
        /// </summary>
        public string Quality { get; set; } = string.Empty;

        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 水平偏差
        /// </summary>
        public decimal DeviationHorizontal { get; set; }

        /// <summary>
        /// 垂直偏差
        /// </summary>
        public decimal DeviationVertical { get; set; }

        /// <summary>
        /// 班次
        /// </summary>
        public string ClassId { get; set; } = string.Empty;

        /// <summary>
        /// 材料
        /// </summary>
        public string Material { get; set; } = string.Empty;

        /// <summary>
        /// 火花间隙
        /// </summary>
        public decimal Gap { get; set; }

        /// <summary>
        /// The storage-in and storage-out times are nullable, so null means no such event is
        /// recorded.
        /// </summary>
        public DateTime? StorageIn { get; set; }

        public DateTime? StorageOut { get; set; }

        /// <summary>
        /// 在库状态
        /// </summary>
        public string Stock { get; set; } = string.Empty;

        /// <summary>
        /// 深度均等量
        /// </summary>
        public decimal DepthEqualize { get; set; }

        /// <summary>
        /// 深度均等量R
        /// </summary>
        public decimal DepthEqualizeR { get; set; }

        /// <summary>
        /// 深度均等量S
        /// </summary>
        public decimal DepthEqualizeS { get; set; }

        /// <summary>
        /// CNC员工
        /// </summary>
        public string CNCStaff { get; set; } = string.Empty;

        /// <summary>
        /// CNC开始时间
        /// </summary>
        public DateTime? CNCStart { get; set; }

        /// <summary>
        /// CNC完工时间
        /// </summary>
        public DateTime? CNCEnd { get; set; }

        /// <summary>
        /// 三坐标员工
        /// </summary>
        public string CMMStaff { get; set; } = string.Empty;

        /// <summary>
        /// 三坐标时间
        /// </summary>
        public DateTime? CMMDate { get; set; }

        /// <summary>
        /// 放电员工
        /// </summary>
        public string EDMStaff { get; set; } = string.Empty;

        /// <summary>
        /// 放电开始时间
        /// </summary>
        public DateTime? EDMStart { get; set; }

        /// <summary>
        /// 放电完成时间
        /// </summary>
        public DateTime? EDMEnd { get; set; }

        /// <summary>
        /// 固定装置
        /// </summary>
        public decimal Fixture { get; set; }

        /// <summary>
        /// Z轴基准值
        /// </summary>
        public decimal ZBaseAxis { get; set; }

        /// <summary>
        /// NG结果
        /// </summary>
        public string NgResult { get; set; } = string.Empty;

        /// <summary>
        /// 夹头
        /// </summary>
        public string Chuck { get; set; } = string.Empty;

        /// <summary>
        /// 复工标识
        /// </summary>
        public bool IsRework { get; set; }

        /// <summary>
        /// 料高坐标X
        /// </summary>
        public decimal XBodyAxis { get; set; }

        /// <summary>
        /// 料高坐标Y
        /// </summary>
        public decimal YBodyAxis { get; set; }

        /// <summary>
        /// 火花间隙坐标X
        /// </summary>
        public decimal XGapAxis { get; set; }

        /// <summary>
        /// 火花间隙坐标Y
        /// </summary>
        public decimal YGapAxis { get; set; }

        /// <summary>
        /// 火花间隙R
        /// </summary>
        public decimal GapR { get; set; }

        /// <summary>
        /// 火花间隙S
        /// </summary>
        public decimal GapS { get; set; }

        /// <summary>
        /// Computed and not stored. For example, PoleId "E01" and PoleName "A" give "E01A".
        /// </summary>
        public string ShowPoleInfo => PoleId + PoleName;

        /// <summary>
        /// CNC机台
        /// </summary>
        public string CNCEquipment { get; set; } = string.Empty;

        /// <summary>
        /// 放电机台
        /// </summary>
        public string EDMEquipment { get; set; } = string.Empty;
        /// <summary>
        /// The CNC, EDM and CMM times are decimal columns whose unit is not stated here.
        /// </summary>
        public decimal CNCTime { get; set; }
        public decimal EDMTime { get; set; }
        public decimal CMMTime { get; set; }

        /// <summary>
        /// 料区读取码
        /// </summary>
        public string IDCodeRFID { get; set; } = string.Empty;

        /// <summary>
        /// Selected as the IsWMS column.
        /// </summary>
        public bool IsWMS { get; set; }

        /// <summary>
        /// 落料面相对的Z轴面L7 L8
        /// </summary>
        public decimal FallingFace { get; set; }

        /// <summary>
        /// There is no initializer, so PoleInfoLogs is null until assigned. Neither log member is
        /// in SqlText.
        /// </summary>
        public List<El_PoleInfoLog> PoleInfoLogs { get; set; }

        public El_PoleInfoLog PoleInfoLog { get; set; }

        /// <summary>
        /// 数据类型标识
        /// </summary>
        public string DataType { get; set; } = string.Empty;

        /// <summary>
        /// 是否已读取放电参数集
        /// </summary>
        public bool IsReadEDM { get; set; }

        /// <summary>
        /// 放电参数集读取时间
        /// </summary>
        public DateTime? ReadEDMDate { get; set; }

        /// <summary>
        /// 工单号
        /// </summary>
        public string ProgramBillId { get; set; }

        /// <summary>
        /// 计划状态
        /// </summary>
        public string PlanState { get; set; } = string.Empty;

        /// <summary>
        /// CraftKey and CurrentSite have no default and can be null.
        /// </summary>
        public string CraftKey { get; set; }

        /// <summary>
        /// 当前库位
        /// </summary>
        public string CurrentSite { get; set; }
        /// <summary>
        /// 坐标制作方式
        /// </summary>
        public string MakeCraft { get; set; }

        /// <summary>
        /// 产品版本
        /// </summary>
        public string ProductVersion { get; set; } = string.Empty;

        /// <summary>
        ///偏移条码
        /// </summary>
        public string OffsetBarcodeId { get; set; } = string.Empty;
    }
}
