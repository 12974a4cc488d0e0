namespace DorlaRen.Interface
{
    /// <summary>
    /// 返回的类接口
    /// </summary>
    public interface IDataState
    {
        /// <summary>
        /// 资源修改状态
        /// </summary>
        DorlaRen.DataStateEnum DataState { get; set; }
    }
}
