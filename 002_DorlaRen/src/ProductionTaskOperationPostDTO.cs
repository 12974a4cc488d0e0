using System;

namespace DorlaRen;

/// <summary>
/// 设置预警
/// </summary>
public class ProductionTaskAlertDateDTO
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
    /// 预警时间
    /// </summary>
    public DateTime? AlertDate { get; set; }
}

/// <summary>
/// 查询MES任务信息
/// </summary>
public class ProductionTaskPagedQueryDTO
{
    /// <summary>
    /// 工装编码
    /// </summary>
    public string ToolingNo { get; set; }
    /// <summary>
    /// 状态
    /// </summary>
    public System.Collections.Generic.List<string> States { get; set; }
    /// <summary>
    /// 查询关键字，以工装编码和零件编码模糊查询
    /// </summary>
    public string Keyword { get; set; } = string.Empty;
    /// <summary>
    /// 备注
    /// </summary>
    public string Remarks { get; set; } = string.Empty;
    /// <summary>
    /// 每页数量
    /// </summary>
    public int PageSize { get; set; } = 200;
    /// <summary>
    /// 当前页码
    /// </summary>
    public int CurrentPage { get; set; } = 1;
    /// <summary>
    /// 任务类型
    /// </summary>
    public string BillType { get; set; } = string.Empty;
}
