using System;
using DormeTia.Server;

namespace DorlaRen;

public class ProductionTaskInfoOutputDTO
{
    /// <summary>
    /// 唯一标识
    /// </summary>
    public string BillId { get; set; }
    /// <summary>
    /// MES 产生任务单 编号
    /// </summary>
    public string BillGui { get; set; }
    /// <summary>
    /// 级别
    /// </summary>
    public string Level { get; set; }
    /// <summary>
    /// 工装编码
    /// </summary>
    public string ToolingNo { get; set; }
    /// <summary>
    /// 零件编号
    /// </summary>
    public string PartNo { get; set; }

    /// <summary>
    /// 零件名称
    /// </summary>
    public string PartName { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    public int Quantity { get; set; }

    /// <summary>
    /// 零件信息
    /// </summary>
    public string PartInfo { get; set; }

    /// <summary>
    /// 照片路径
    /// </summary>
    public string PhotoUrl { get; set; }

    /// <summary>
    /// 计划开始时间
    /// </summary>
    public DateTime PlanStart { get; set; }

    /// <summary>
    /// 计划结束时间
    /// </summary>
    public DateTime PlanEnd { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public string State { get; set; }

    /// <summary>
    /// 创建者
    /// </summary>
    public string Creator { get; set; }

    /// <summary>
    /// 创建日期
    /// </summary>
    public DateTime CreationDate { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string Remarks { get; set; }

    /// <summary>
    /// 当前站点
    /// </summary>
    public string CurrentStation { get; set; }

    /// <summary>
    /// 任务单类型
    /// </summary>
    public string BillType { get; set; }

    /// <summary>
    /// 详情编号MES关联编号
    /// </summary>
    public string PmTaskBillId { get; set; }

    /// <summary>
    /// 父单据GUID，拆单使用
    /// <para>当前为1级，父级单据GUID才有值</para>
    /// </summary>
    public string ParentBillGui { get; set; }

    /// <summary>
    /// 报废原因
    /// </summary>
    public string ScrapReason { get; set; }

    /// <summary>
    /// 是否参与APS
    /// </summary>
    public string IsPartakeAPS { get; set; }

    /// <summary>
    /// 是否完成终检
    /// </summary>
    public bool IsFinishedProductInspection { get; set; }

    /// <summary>
    /// 当前工人
    /// </summary>
    public string CurrentWorker { get; set; }

    /// <summary>
    /// 当前加工设备
    /// </summary>
    public string CurrentDeviceNo { get; set; }
    
    /// <summary>
    /// 进度
    /// </summary>
    public decimal Progress { get; set; }

    /// <summary>
    /// 预警日期
    /// </summary>
    public DateTime? AlertDate { get; set; }

    /// <summary>
    /// Clone to MES 任务条件，MES任务单值有部分相同
    /// </summary>
    /// <returns></returns>
    public MESTaskInfo CloneToMESTaskInfo()
    {
        // The identifiers are swapped: the MES BillId takes PmTaskBillId, and the MES PmTaskBillId
        // takes BillId. BillType maps to TaskType. BillGui, Level, Quantity, PartName and the
        // other remaining members are not copied.
        var model = new MESTaskInfo()
        {
            BillId = PmTaskBillId,
            ToolingNo = ToolingNo,
            PartNo = PartNo,
            TaskType = BillType,
            PlanStart = PlanStart,
            PlanEnd = PlanEnd,
            State = State,
            Creator = Creator,
            CreationDate = CreationDate,
            Remarks = Remarks,
            PmTaskBillId = BillId ,
        };
        return model;
    }
}
