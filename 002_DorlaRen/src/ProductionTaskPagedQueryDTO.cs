using System.Collections.Generic;

namespace DorlaRen
{
    /// <summary>
    /// 生产任务查询
    /// </summary>
    public class ProductionTaskPagedQueryDTO
    {
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to page 1 with 200 rows.
        /// </summary>
        public int PageSize { get; set; } = 200;
        public int CurrentPage { get; set; } = 1;
        public string BillType { get; set; } = string.Empty;
        /// <summary>
        /// 状态
        /// </summary>
        public List<string> States { get; set; }
        /// <summary>
        /// 工装号
        /// </summary>
        public string ToolingNo { get; set; }
    }
}
