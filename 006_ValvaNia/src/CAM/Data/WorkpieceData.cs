/*
 * Empty workpiece data holder with only a parameterless constructor.
 */
namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 用于存放工件数据的容器类
    /// </summary>
    public class WorkpieceData
    {
        public WorkpieceData()
        { }
    }
}
