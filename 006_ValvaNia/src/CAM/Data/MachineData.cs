/*
 * Empty machine data holder with only a parameterless constructor.
 */
namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 用于存放机床数据的容器类
    /// </summary>
    public class MachineData
    {
        public MachineData()
        { }
    }
}
