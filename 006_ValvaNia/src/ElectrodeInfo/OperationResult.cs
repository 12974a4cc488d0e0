/*
 * Carries the outcome of an operation: a success flag, a message and an arbitrary Tag. Success is
 * true unless a constructor below sets it to false.
 */
namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 操作状态结果
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// 是否成功 
        /// </summary>
        public bool Success { get; set; } = true;

        /// <summary>
        /// 消息
        /// </summary>
        public string Messages { get; set; }

        /// <summary>
        /// 构造基类
        /// </summary>
        public OperationResult()
        { }

        public OperationResult(object tag)
        {
            this.Tag = tag;
            // A null tag turns the result into a failure with a fixed message. A non-null tag
            // keeps Success true and leaves Messages null.
            if (tag == null)
            {
                this.Success = false;
                this.Messages = "NX 未返回创建结果（对象为空），本次导出未完成。";
            }
        }

        /// <summary>
        /// Passing only a message always produces a failed result.
        /// </summary>
        public OperationResult(string messages)
        {
            this.Success = false;
            this.Messages = messages;
        }
        /// <summary>
        /// 自定义传入结果
        /// </summary>
        public object Tag { get; set; }
    }
}
