using System.Runtime;

namespace DorlaRen
{
    /// <summary>
    /// 获取工装选择任务列表参数实体
    /// </summary>
    public class ToolingRelatedProjectTaskPagedQueryDTO
    {
        /// <summary>
        /// 工装号
        /// </summary>
        public string ToolingNo { get; set; }

        /// <summary>
        /// 项目类型（需求/返请）
        /// </summary>
        public string SelectType { get; set; }
    }
}
