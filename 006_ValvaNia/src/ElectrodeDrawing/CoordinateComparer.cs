/*
 * Orders DimensionObject items by the position of their Object1: the primary axis (X or Y, per
 * orderType) is compared first, and the other axis breaks ties. Coordinates are rounded to three
 * decimals before comparing, so values that differ only beyond that count as equal. Each axis has
 * its own direction, and DESC negates the comparison for that axis only.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeDrawing
{
    public class CoordinateComparer : IComparer<DimensionObject>
    {
        /// <summary>
        /// Only SortingTypeEnum.X gives X-first ordering; any other value falls through to Y-first.
        /// </summary>
        private SortingTypeEnum orderType;

        /// <summary>
        /// x坐标排序方向
        /// </summary>
        private SortingDirectionEnum xSortingDirection;

        /// <summary>
        /// y坐标排序方向
        /// </summary>
        private SortingDirectionEnum ySortingDirection;

        public CoordinateComparer(SortingTypeEnum orderType, SortingDirectionEnum xSortingDirection, SortingDirectionEnum ySortingDirection)
        {
            this.orderType = orderType;
            this.xSortingDirection = xSortingDirection;
            this.ySortingDirection = ySortingDirection;
        }

        public int Compare(DimensionObject a, DimensionObject b)
        {
            if (orderType == SortingTypeEnum.X)
            {
                //x优先稍微复杂，二级属性要根据一级属性的排序方向设置判断
                int value = Math.Round(a.Object1.X, 3).CompareTo(Math.Round(b.Object1.X, 3));
                // On an X tie, the Y direction decides the sign, not the X direction. For example,
                // X values 1.0004 and 1.0001 both round to 1.0, so Y is compared instead.
                if (value == 0)
                {
                    value = Math.Round(a.Object1.Y, 3).CompareTo(Math.Round(b.Object1.Y, 3));
                    if (ySortingDirection == SortingDirectionEnum.DESC)
                    {
                        return -value;
                    }

                    return value;
                }

                if (xSortingDirection == SortingDirectionEnum.DESC)
                {
                    return -value;
                }

                return value;
            }

            //Y优先
            int yValue = Math.Round(a.Object1.Y, 3).CompareTo(Math.Round(b.Object1.Y, 3));
            // On a Y tie, X is compared and its sign follows xSortingDirection.
            if (yValue == 0)
            {
                yValue = Math.Round(a.Object1.X, 3).CompareTo(Math.Round(b.Object1.X, 3));
                if (xSortingDirection == SortingDirectionEnum.DESC)
                {
                    return -yValue;
                }

                return yValue;
            }

            if (ySortingDirection == SortingDirectionEnum.DESC)
            {
                return -yValue;
            }

            return yValue;
        }
    }
}
