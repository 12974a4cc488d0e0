namespace DorlaRen
{
    /// <summary>
    /// 服务器返回类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class BaseResponseDto<T>
    {
        /// <summary>
        /// 代码
        /// </summary>
        public int Code { get; set; } = 200;
        /// <summary>
        /// 消息类型
        /// </summary>
        public string MsgType { get; set; } = "none";
        /// <summary>
        /// 返回数据
        /// </summary>
        public BaseResponseDto()
        {
        }
        /// <summary>
        /// 返回数据
        /// </summary>
        public BaseResponseDto(T data)
        {
            Data = data;
        }
        /// <summary>
        /// MsgType defaults to "success" when only data and a message are given.
        /// </summary>
        public BaseResponseDto(T data, string msg, string msgType = "success")
        {
            Data = data;
            Msg = msg;
            MsgType = msgType;
        }
        public T Data { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// Returns Data boxed as object so callers can read it without knowing T.
        /// </summary>
        public object GetData()
        {
            return Data;
        }
    }
    public class Class1
    {
    }
}
