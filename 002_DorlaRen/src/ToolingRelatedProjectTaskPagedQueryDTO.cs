/*
 * Holds a tooling number and a selection type string for a paged query, with no behavior.
 */
using DormeTia.Server;

namespace DorlaRen
{
    /// <summary>
    /// 模具关联项目任务分页查询
    /// </summary>
    public class ToolingRelatedProjectTaskPagedQueryDTO
    {
        public string ToolingNo { get; set; }

        /// <summary>
        /// I_ResourcesId|O_ResourcesId
        /// </summary>
        public string SelectType { get; set; }
    }
}
