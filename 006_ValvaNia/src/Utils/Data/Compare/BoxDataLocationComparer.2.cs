/*
 * Orders DetailedBox objects by their WCS extents for a chosen corner, side or Z direction. The
 * LocationTypeEnum given to the constructor picks a primary coordinate and a tie-breaking one.
 * Both are rounded to two decimals before comparing, and a negated comparison reverses the order
 * so the largest value comes first.
 */
using Canon.Core.Utility;
using ValvaNia.Utils.Utility;
using System;
using System.Collections.Generic;
using TreeNode = ValvaNia.ADO.PsImsDal.TreeNode;

namespace ValvaNia.Utils.Data.Compare
{
    /// <summary>
    /// 自定义的比较类， Box位置比较。
    /// </summary>
    public class BoxDataLocationComparer : IComparer<DetailedBox>
    {
        /// <summary>
        /// Fixed at construction. An enum value with no case makes every pair compare equal.
        /// </summary>
        private LocationTypeEnum locationType;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="LocationType"></param>
        public BoxDataLocationComparer(LocationTypeEnum LocationType)
        {
            locationType = LocationType;
        }
        /// <summary>
        /// Nulls sort before any box, and the same reference compares equal without reading any
        /// coordinates.
        /// </summary>
        public int Compare(DetailedBox x, DetailedBox y)
        {
            if (x == y)
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            int r = 0;
            switch (locationType)
            {
                case LocationTypeEnum.LeftBottom:
                    // Rounding to two places treats near-equal values as ties: WcsMinX 10.001 and
                    // 10.004 both become 10.00, so the order falls to WcsMinY. Math.Round rounds
                    // midpoints to even, so 10.125 becomes 10.12.
                    r = Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (r == 0)
                        r = Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.LeftTop:
                    r = Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (r == 0)
                        r = -Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.RightBottom:
                    // Negating gives right to left order: a box with WcsMinX 50 comes before one
                    // with 20.
                    r = -Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (r == 0)
                        r = Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.RightTop:
                    r = -Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (r == 0)
                        r = -Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    break;
                case LocationTypeEnum.Top:
                    // Top and Bottom compare WcsMinY first and break ties with WcsMaxY, the far
                    // edge of the same axis, rather than with a second axis. Left, Right, up and
                    // down follow the same pattern on X and Z.
                    r = -Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    if (r == 0)
                        r = -Math.Round(x.WcsMaxY, 2).CompareTo(Math.Round(y.WcsMaxY, 2));
                    break;
                case LocationTypeEnum.Bottom:
                    r = Math.Round(x.WcsMinY, 2).CompareTo(Math.Round(y.WcsMinY, 2));
                    if (r == 0)
                        r = Math.Round(x.WcsMaxY, 2).CompareTo(Math.Round(y.WcsMaxY, 2));
                    break;
                case LocationTypeEnum.Left:
                    r = Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (r == 0)
                        r = Math.Round(x.WcsMaxX, 2).CompareTo(Math.Round(y.WcsMaxX, 2));
                    break;
                case LocationTypeEnum.Right:
                    r = -Math.Round(x.WcsMinX, 2).CompareTo(Math.Round(y.WcsMinX, 2));
                    if (r == 0)
                        r = -Math.Round(x.WcsMaxX, 2).CompareTo(Math.Round(y.WcsMaxX, 2));
                    break;
                case LocationTypeEnum.up:
                    r = -Math.Round(x.WcsMinZ, 2).CompareTo(Math.Round(y.WcsMinZ, 2));
                    if (r == 0)
                        r = -Math.Round(x.WcsMaxZ, 2).CompareTo(Math.Round(y.WcsMaxZ, 2));
                    break;
                case LocationTypeEnum.down:
                    r = Math.Round(x.WcsMinZ, 2).CompareTo(Math.Round(y.WcsMinZ, 2));
                    if (r == 0)
                        r = Math.Round(x.WcsMaxZ, 2).CompareTo(Math.Round(y.WcsMaxZ, 2));
                    break;
                default:
                    break;
            }

            return r;
         }
    }
}
