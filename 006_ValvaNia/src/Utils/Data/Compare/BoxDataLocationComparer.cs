/*
 * Orders DetailedBox objects by their WCS extents for a chosen LocationTypeEnum, comparing values
 * rounded to two decimals and using a second extent to break ties. Descending directions negate
 * the CompareTo result instead of swapping the arguments.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.Utils.Data.Compare
{
    /// <summary>
    /// 根据面的位置排序实现类
    /// </summary>
    public class BoxDataLocationComparer : IComparer<DetailedBox>
    {
        /// <summary>
        /// Fixed at construction; Compare switches on it for every pair.
        /// </summary>
        private LocationTypeEnum _LocationType;
        public BoxDataLocationComparer(LocationTypeEnum LocationType)
        {
            _LocationType = LocationType;
        }

        #region IComparer<T> 成员

        /// <summary>
        /// IComparer<T>实现的方法，根据传入的LocationType来决定排序的方式
        /// </summary>
        /// <param name="x">DetailedBox</param>
        /// <param name="y">DetailedBox</param>
        /// <returns></returns>
        public int Compare(DetailedBox x, DetailedBox y)
        {
            // The same reference, including two nulls, is equal, and a null box sorts before any
            // non-null one.
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            int result = 0;
            switch (_LocationType)
            {
                case LocationTypeEnum.LeftBottom: //从左至右，从下至上排序
                    // Rounding to two decimals treats close coordinates as equal: MinX 10.004 and
                    // 10.001 both become 10.00, so the MinY comparison decides.
                    result = Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (result == 0) result = Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.LeftTop: //从左至右，从上至下排序
                    result = Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    // Negating reverses only this tie-break: with equal MinX, a box with MinY 50
                    // comes before one with MinY 20.
                    if (result == 0) result = -Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.RightBottom://从右至左，从下至上排序
                    result = -Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (result == 0) result = Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.RightTop://从右至左，从上至下排序
                    result = -Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (result == 0) result = -Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.Top://从上至下排序
                    // Top and Bottom compare MinY first and MaxY on a tie; Left and Right do the
                    // same with MinX and MaxX, so each of these looks at one axis only.
                    result = -Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    if (result == 0) result = -Math.Round(x.WcsMaxY, 2).CompareTo(Math.Round(y.WcsMaxY, 2));
                    break;
                case LocationTypeEnum.Bottom://从下至上排序
                    result = Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    if (result == 0) result = Math.Round(x.WcsMaxY, 2).CompareTo(Math.Round(y.WcsMaxY, 2));
                    break;
                case LocationTypeEnum.Left://从左至右
                    result = Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (result == 0) result = Math.Round(x.WcsMaxX, 2).CompareTo(Math.Round(y.WcsMaxX, 2));
                    break;
                case LocationTypeEnum.Right://从右至左
                    result = -Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (result == 0) result = -Math.Round(x.WcsMaxX, 2).CompareTo(Math.Round(y.WcsMaxX, 2));
                    break;
                case LocationTypeEnum.up://从上至下排序
                    // up and down use MinZ and then MaxZ, and up puts the larger values first.
                    result = -Math.Round(x.WcsMinZ, 2).CompareTo(Math.Round(y.WcsMinZ, 2));
                    if (result == 0) result = -Math.Round(x.WcsMaxZ, 2).CompareTo(Math.Round(y.WcsMaxZ, 2));
                    break;
                case LocationTypeEnum.down://从下至上排序
                    result = Math.Round(x.WcsMinZ, 2).CompareTo(Math.Round(y.WcsMinZ, 2));
                    if (result == 0) result = Math.Round(x.WcsMaxZ, 2).CompareTo(Math.Round(y.WcsMaxZ, 2));
                    break;
            }
            // A LocationTypeEnum value with no case leaves result at 0, so every pair counts as
            // equal.
            return result;
        }

        #endregion
    }
}
