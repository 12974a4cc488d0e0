/*
 * Generic response envelope that carries a payload with a status code, message and message type;
 * Code starts at 200 and MsgType at "none", but the three-argument constructor sets MsgType to
 * "success" unless another is given.
 */
namespace DorlaRen;

public class BaseResponseDto<T>
{
    public BaseResponseDto()
    {
    }

    public BaseResponseDto(T data)
    {
        Data = data;
    }

    public BaseResponseDto(T data,string msg,string msgType = "success")
    {
        Data = data;
        Msg = msg;
        MsgType = msgType;
    }

    public T Data { get; set; }

    /// <summary>
    /// 错误代码
    /// </summary>
    public int Code { get; set; } = 200;

    /// <summary>
    /// 错误信息
    /// </summary>
    public string Msg { get; set; }

    /// <summary>
    /// 消息类型
    /// </summary>
    public string MsgType { get; set; } = "none";

    public object GetData() => Data;
}
