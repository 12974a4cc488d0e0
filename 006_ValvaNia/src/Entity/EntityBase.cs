using NXOpen;

namespace ValvaNia.Entity
{
    /// <summary>
    /// 电极图形元素基类
    /// </summary>
    public class EntityBase
    {
        /// <summary>
        /// 图形元素
        /// </summary>
        public NXObject NXObject { get; set; }
    }
}
