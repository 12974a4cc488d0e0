namespace DorlaRen.Interface
{
    /// <summary>
    /// 实体数据状态接口
    /// </summary>
    public interface IDataState
    {
        /// <summary>
        /// 数据状态
        /// </summary>
        DataStateEnum DataState { get; set; }
    }

}
