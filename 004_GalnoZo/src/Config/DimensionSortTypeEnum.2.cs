/*
 * Chooses how dimensions are ordered, by constraint or by proximity, with implicit values 0 and 1.
 */
using DormeTia;

namespace GalnoZo.Config
{
    /// <summary>
    /// 尺寸排序类型
    /// </summary>
    public enum DimensionSortTypeEnum
    {
        [Multilingual("Constraint sort", "约束排序", "Constraint sort", "制約ソート")]
        ConstraintSort,

        [Multilingual("Sort nearby", "就近排序", "Sort nearby", "近くでソート")]
        SortNearby


    }
}
