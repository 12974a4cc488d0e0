using System;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 操作结果集
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        public bool Success { get; set; } = true;

        /// <summary>
        /// 描述
        /// </summary>
        public string Messages { get; set; }

        /// <summary>
        /// 附加对象
        /// </summary>
        public Object Tag { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public OperationResult()
        {

        }

        /// <summary>
        /// 附加数据的构造函数
        /// </summary>
        /// <param name="tag">附加数据</param>
        public OperationResult(Object tag) : this()
        {
            // Success stays true, so this marks a success that carries data.
            Tag = tag;
        }

        /// <summary>
        /// 错误信息构造函数
        /// </summary>
        /// <param name="messages">错误信息</param>
        public OperationResult(string messages) : this()
        {
            Success = false;
            Messages = messages;
        }
    }
}
