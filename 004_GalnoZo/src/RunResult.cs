using System.Collections.Generic;

namespace GalnoZo
{
    /// <summary>
    /// 运行结果: Result 0 (or above) is success, a negative Result is a failure described by
    /// ResultInfo. Tag carries a returned object.
    /// </summary>
    public class RunResult
    {
        /// <summary>
        /// 结果代码，小于0表示失败
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// 结果信息
        /// </summary>
        public string ResultInfo { get; set; } = string.Empty;

        /// <summary>
        /// 返回的对象
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 成功的结果
        /// </summary>
        public RunResult()
        {
        }

        /// <summary>
        /// 指定结果代码和信息
        /// </summary>
        public RunResult(int result, string resultInfo)
        {
            Result = result;
            ResultInfo = resultInfo;
        }
    }

    /// <summary>
    /// 带类型的运行结果: Tag holds one returned value, Tags a list of them.
    /// </summary>
    public class RunResult<T> : RunResult
    {
        /// <summary>
        /// 返回的对象
        /// </summary>
        public new T Tag { get; set; }

        /// <summary>
        /// 返回的对象列表
        /// </summary>
        public List<T> Tags { get; set; }

        /// <summary>
        /// 成功的结果
        /// </summary>
        public RunResult()
        {
        }

        /// <summary>
        /// 指定结果代码和信息
        /// </summary>
        public RunResult(int result, string resultInfo) : base(result, resultInfo)
        {
        }
    }
}
