using System;
using System.Collections.Generic;
using DorlaRen;

namespace Ent.ElectrodeAutoSql
{
    /// <summary>
    /// 电极制造信息表
    /// </summary>
    public class El_vPoleInfoAndMouldRes
    {
        /// <summary>
        /// Fixed column list read from the view named in TableName. StorageIn and StorageOut appear
        /// twice in the list, so readers that map by column name see duplicate columns.
        /// </summary>
        public const string SqlText = @"select Id,PoleId,BarcodeId,PoleName,PoleType,BlankZAxis,BlankZAxisB,RecordDate,IsPrint,PrintDate,Spec,Material,State,Quality,MinHeight,ClampingBlockHeight,Picture,MouldId,Gap,NcProgram,ElectrodeFineSize,DeviationHorizontal,DeviationVertical,XAxis,YAxis,ZAxis,CAxis,ClassId,BottomOrbit,OrbitPattern,Rmax,BenchmarkType,CoordinateDate,NcProgramer,CNCChcekdata,WEDMChcekdata,ResCraft,Worker,WorkDate,StorageIn,StorageOut,Stock,DepthEqualize,ComponentsMaterials,RoughGap,MediumGap,FineGap,CNCStaff,CNCStart,CNCEnd,CMMStaff,CMMDate,EDMStaff,EDMStart,EDMEnd,Fixture,NgResult,Remark,IsRework,XBodyAxis,YBodyAxis,XGapAxis,YGapAxis,GapR,DepthEqualizeR,CNCEquipment,EDMEquipment,StorageIn,StorageOut,CNCTime,EDMTime,MakeGroup,ToolInfo,ZBaseAxis,IDCodeRFID,IsWMS,MaxZ,Dimension,ElectrodeType,ClampingBlock,FallingFace,ProgramTime,CMMTime,IsReadEDM,ReadEDMDate,ResDataType,ResMaterial,ResType,ResName,PlanState,EDMShapeType,SortId,CurrentSite,CraftKey,GapS,DepthEqualizeS From El_vPoleInfoAndMouldRes";
        public const string TableName = "El_vPoleInfoAndMouldRes";
        /// <summary>
        /// 制造ID
        /// </summary>
        public string PoleId { get; set; } = string.Empty;
        /// <summary>
        /// 条码
        /// </summary>
        public string BarcodeId { get; set; } = string.Empty;
        /// <summary>
        /// 电极名称
        /// </summary>
        public string PoleName { get; set; } = string.Empty;
        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; } = string.Empty;
        /// <summary>
        /// 材料
        /// </summary>
        public string Material { get; set; } = string.Empty;
        /// <summary>
        /// 电极类型
        /// </summary>
        public string PoleType { get; set; } = string.Empty;
        /// <summary>
        /// 状态
        /// </summary>
        public string State { get; set; } = string.Empty;
        /// <summary>
        /// 电极分类ID
        /// </summary>
        public string ClassId { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; } = string.Empty;
        /// <summary>
        /// 底面过切
        /// </summary>
        public string BottomOrbit { get; set; } = string.Empty;
        /// <summary>
        /// 底面轨迹图样
        /// </summary>
        public string OrbitPattern { get; set; } = string.Empty;
        /// <summary>
        /// 最大轨迹半径
        /// </summary>
        public string Rmax { get; set; } = string.Empty;
        /// <summary>
        /// 基准掏数类型
        /// </summary>
        public string BenchmarkType { get; set; } = string.Empty;
        /// <summary>
        /// 程式编做人
        /// </summary>
        public string NcProgramer { get; set; } = string.Empty;
        /// <summary>
        /// 加工工艺
        /// </summary>
        public string ResCraft { get; set; } = string.Empty;
        /// <summary>
        /// CNC工人
        /// </summary>
        public string Worker { get; set; } = string.Empty;
        /// <summary>
        /// 形状
        /// </summary>
        public string EDMShapeType { get; set; } = string.Empty;
        /// <summary>
        /// 库位
        /// </summary>
        public string Stock { get; set; } = string.Empty;
        /// <summary>
        /// CNC工人
        /// </summary>
        public string CNCStaff { get; set; } = string.Empty;
        /// <summary>
        /// 检测工人
        /// </summary>
        public string CMMStaff { get; set; } = string.Empty;
        /// <summary>
        /// WEDM工人
        /// </summary>
        public string EDMStaff { get; set; } = string.Empty;
        /// <summary>
        /// 返工原因
        /// </summary>
        public string NgResult { get; set; } = string.Empty;
        /// <summary>
        /// CNC工序设备
        /// </summary>
        public string CNCEquipment { get; set; } = string.Empty;
        /// <summary>
        /// EDM工序设备
        /// </summary>
        public string EDMEquipment { get; set; } = string.Empty;
        /// <summary>
        /// 制作班组
        /// </summary>
        public string MakeGroup { get; set; } = string.Empty;
        /// <summary>
        /// 刀具信息
        /// </summary>
        public string ToolInfo { get; set; } = string.Empty;
        public string IDCodeRFID { get; set; } = string.Empty;
        /// <summary>
        /// 电极类型
        /// </summary>
        public string ElectrodeType { get; set; } = string.Empty;
        /// <summary>
        /// 基准块大小
        /// </summary>
        public string ClampingBlock { get; set; } = string.Empty;
        /// <summary>
        /// 料材质
        /// </summary>
        public string ResMaterial { get; set; } = string.Empty;
        /// <summary>
        /// 料类型
        /// </summary>
        public string ResType { get; set; } = string.Empty;
        /// <summary>
        /// 料名称
        /// </summary>
        public string ResName { get; set; } = string.Empty;
        /// <summary>
        /// 状态
        /// </summary>
        public DataStateEnum DataState { get; set; } = DataStateEnum.None;

        /// <summary>
        /// Row key of the view. It is an int, while PoleId and BarcodeId are strings.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 毛坯Z轴
        /// </summary>
        public decimal BlankZAxis { get; set; }
        /// <summary>
        /// 毛坯Z轴B
        /// </summary>
        public decimal BlankZAxisB { get; set; }
        /// <summary>
        /// 是否打印
        /// </summary>
        public bool IsPrint { get; set; }
        /// <summary>
        /// 打印时间
        /// </summary>
        public DateTime PrintDate { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime RecordDate { get; set; }
        /// <summary>
        /// 检测状态
        /// </summary>
        public string Quality { get; set; }
        /// <summary>
        /// 最小高度
        /// </summary>
        public decimal MinHeight { get; set; }
        /// <summary>
        /// 机床夹料块高度
        /// </summary>
        public decimal ClampingBlockHeight { get; set; }


        /// <summary>
        /// 电极机加工日志
        /// </summary>
        public List<El_PoleInfoLog> PoleInfoLog { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public string Picture { get; set; }
        /// <summary>
        /// 模具
        /// </summary>
        public string MouldId { get; set; }
        /// <summary>
        /// 单边加工量
        /// </summary>
        public decimal Gap { get; set; }
        /// <summary>
        /// 单边加工量
        /// </summary>
        public decimal GapR { get; set; }
        /// <summary>
        /// 单边加工量
        /// </summary>
        public decimal GapS { get; set; }
        /// <summary>
        /// Not in SqlText, so it is never filled from the view and stays false after a load.
        /// </summary>
        public bool IsSelect { get; set; }
        /// <summary>
        /// 电脑NC程式
        /// </summary>
        public DateTime NcProgram { get; set; }
        /// <summary>
        /// 电极码
        /// </summary>
        public string ElectrodeFineSize { get; set; }
        /// <summary>
        /// 水平尺寸偏差
        /// </summary>
        public decimal DeviationHorizontal { get; set; }
        /// <summary>
        /// 垂直尺寸偏差
        /// </summary>
        public decimal DeviationVertical { get; set; }
        /// <summary>
        /// X轴
        /// </summary>
        public decimal XAxis { get; set; }
        /// <summary>
        /// Y轴
        /// </summary>
        public decimal YAxis { get; set; }
        /// <summary>
        /// Z轴
        /// </summary>
        public decimal ZAxis { get; set; }
        /// <summary>
        /// C轴
        /// </summary>
        public decimal CAxis { get; set; }
        /// <summary>
        /// 校表时间
        /// </summary>
        public DateTime CoordinateDate { get; set; }

        /// <summary>
        /// CNC
        /// </summary>
        public DateTime CNCChcekdata { get; set; }
        /// <summary>
        /// 电火花
        /// </summary>

        public DateTime WEDMChcekdata { get; set; }
        /// <summary>
        /// 工艺/日期
        /// </summary>
        public DateTime WorkDate { get; set; }
        /// <summary>
        /// 设计3D
        /// </summary>
        public DateTime Electord3D { get; set; }
        /// <summary>
        /// 设计2D
        /// </summary>
        public DateTime Electord2D { get; set; }
        /// <summary>
        /// CNC3D
        /// </summary>
        public DateTime CNCCheck3D { get; set; }
        /// <summary>
        /// 电火花3D
        /// </summary>
        public DateTime WEDMChcek3D { get; set; }
        /// <summary>
        /// 入库日期
        /// </summary>
        public DateTime StorageIn { get; set; }
        /// <summary>
        /// 出库日期
        /// </summary>
        public DateTime StorageOut { get; set; }
        /// <summary>
        /// 加工糟深
        /// </summary>
        public decimal DepthEqualize { get; set; }
        /// <summary>
        /// 加工糟深
        /// </summary>
        public decimal DepthEqualizeR { get; set; }
        /// <summary>
        /// 加工糟深
        /// </summary>
        public decimal DepthEqualizeS { get; set; }
        /// <summary>
        /// 电极物料编码
        /// </summary>
        public string ComponentsMaterials { get; set; }
        /// <summary>
        /// 粗加工单边
        /// </summary>
        public decimal RoughGap { get; set; }
        /// <summary>
        /// 中加工单边
        /// </summary>
        public decimal MediumGap { get; set; }
        /// <summary>
        /// 精加工单边
        /// </summary>
        public decimal FineGap { get; set; }
        /// <summary>
        /// CNCStart
        /// </summary>
        public DateTime CNCStart { get; set; }
        /// <summary>
        /// CNCEnd
        /// </summary>
        public DateTime CNCEnd { get; set; }
        /// <summary>
        /// CMMDate
        /// </summary>
        public DateTime CMMDate { get; set; }
        /// <summary>
        /// EDMStart
        /// </summary>
        public DateTime EDMStart { get; set; }
        /// <summary>
        /// EDMEnd
        /// </summary>
        public DateTime EDMEnd { get; set; }
        /// <summary>
        /// 干涉
        /// </summary>
        public decimal Fixture { get; set; }
        /// <summary>
        /// 是否返工
        /// </summary>
        public bool IsRework { get; set; }
        /// <summary>
        /// 设计单边
        /// </summary>
        public decimal DesignGap
        {
            get
            {
                // Picks the designed one-sided gap from the stage code. "R" gives RoughGap, "F"
                // gives FineGap, and any other value, null included, gives MediumGap. For example,
                // PoleType "F" with FineGap 0.05 returns 0.05.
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
        /// <summary>
        /// 加工时间
        /// </summary>
        public decimal CNCTime { get; set; }
        /// <summary>
        /// 加工时间
        /// </summary>
        public decimal EDMTime { get; set; }
        /// <summary>
        /// 加工时间
        /// </summary>
        public decimal CMMTime { get; set; }
        public decimal ZBaseAxis { get; set; }
        public bool IsWMS { get; set; }
        /// <summary>
        /// 加工糟深
        /// </summary>
        public decimal DepthGap { get; set; }
        /// <summary>
        /// 加工糟深
        /// </summary>
        public decimal DepthGapR { get; set; }
        /// <summary>
        /// 加工糟深
        /// </summary>
        public decimal DepthGapS { get; set; }
        public decimal MaxZ { get; set; }
        public decimal Dimension { get; set; }
        public decimal FallingFace { get; set; }
        public decimal ProgramTime { get; set; }
        /// <summary>
        /// 是否已读取
        /// </summary>
        public bool IsReadEDM { get; set; }
        /// <summary>
        /// 读取时间
        /// </summary>
        public DateTime ReadEDMDate { get; set; }
        public ResDataTypeEnum ResDataType { get; set; }

        /// <summary>
        /// 备用状态
        /// </summary>

        public string PlanState { get; set; }
        /// <summary>
        /// 零件ID
        /// </summary>
        public string PartId { get; set; }
        public int SortId { get; set; }
        /// <summary>
        /// 所在工位
        /// </summary>
        public string CurrentSite { get; set; }
        /// <summary>
        /// 加工工艺
        /// </summary>
        public string CraftKey { get; set; }

        /// <summary>
        /// 前端显示属性
        /// </summary>
        public string ShowInfo => PoleId + PoleName;

        /// <summary>
        /// Start time of the first entry in PoleInfoLog, taken in list order and not sorted by
        /// date. Null when the log list is null or empty, so callers can tell "not started" apart
        /// from a default DateTime.
        /// </summary>
        public DateTime? MachineStartDate
        {
            get
            {
                if (PoleInfoLog == null || PoleInfoLog.Count == 0)
                {
                    return null;
                }

                return PoleInfoLog[0].StartDate;
            }
        }
    }
}
