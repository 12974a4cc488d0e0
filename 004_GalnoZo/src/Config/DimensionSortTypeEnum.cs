using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 标注排序方式
    /// </summary>
    public enum DimensionSortTypeEnum
    {
        /// <summary>
        /// 约束排序
        /// </summary>
        [MultilingualAttribute("Constraint sort", "约束排序", "Constraint sort", "制約ソート")]
        ConstraintSort = 0,
        /// <summary>
        /// 就近排序
        /// </summary>
        [MultilingualAttribute("Sort nearby", "就近排序", "Sort nearby", "近くでソート")]
        SortNearby = 1
    }
}
