/*
 * Supplies two orderings of DetailedBox values for sorting, such as the List.Sort calls in
 * FaceTool. DetailedBoxComparer picks one box property from ComparerTypeEnum and breaks some ties
 * with a second property. It then flips the sign when SortTypeEnum.Desc is set.
 * DetailedBoxComparerLengthWidth orders by WcsLength and then WcsWidth, each rounded to two
 * decimals. In both comparers a null sorts before any box in ascending order and after every box
 * in descending order, because the null result is negated like any other result.
 */
using GalnoZo;
using ValvaNia.Utils.Data;
using System.Collections.Generic;


namespace ValvaNia.Utils.Compare
{
    /// <summary>
    /// 待排序的实体集合,
    /// 按指定的比较类型和排序方式排序
    /// </summary>
    public class DetailedBoxComparer : IComparer<DetailedBox>
    {
        /// <summary>
        /// Both settings are fixed at construction, so one instance always sorts the same way;
        /// sorting by another key needs a new comparer.
        /// </summary>
        private ComparerTypeEnum _ComparerType;
        private SortTypeEnum _SortType;

        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="comparerType">比较类型</param>
        /// <param name="sortType">排序方式</param>
        public DetailedBoxComparer(ComparerTypeEnum comparerType,SortTypeEnum sortType)
        {
            _ComparerType = comparerType;
            _SortType=sortType;
        }

        public int Compare(DetailedBox x, DetailedBox y)
        {
            int result = 0;
            // x == y covers two nulls as well as a box compared with itself, and returns 0 before
            // any Desc flip.
            if (x == y)
                return 0;
            if (x == null)
            {
                // In Asc a null x goes first; under Desc the -1 becomes 1, so nulls move to the
                // end.
                result= -1;
                if (_SortType == SortTypeEnum.Desc)
                    result = -result;
                return result;
            }


            if (y == null)

            {
                result = 1;
                if (_SortType == SortTypeEnum.Desc)
                    result = -result;
                return result;
            }


            // A ComparerTypeEnum value with no case leaves result at 0, so every pair compares
            // equal and the sort gives no defined order.
            switch(_ComparerType)
            {
                case ComparerTypeEnum.MaxX:
                    // Max keys fall back to the Min of the same axis. Example: two boxes with MaxX
                    // 10 and MinX 2 and 5 give -1, so the box with MinX 2 comes first in Asc.
                    result = x.MaxX.CompareTo(y.MaxX);
                    if (result == 0)
                        result = x.MinX.CompareTo(y.MinX);
                    break;
                case ComparerTypeEnum.MaxY:
                    result = x.MaxY.CompareTo(y.MaxY);
                    if (result == 0)
                        result = x.MinY.CompareTo(y.MinY);
                    break;
                case ComparerTypeEnum.MaxZ:
                    result = x.MaxZ.CompareTo(y.MaxZ);
                    if (result == 0)
                        result = x.MinZ.CompareTo(y.MinZ);
                    break;
                case ComparerTypeEnum.MinX:
                    result = x.MinX.CompareTo(y.MinX);
                    if (result == 0)
                        result = x.MaxX.CompareTo(y.MaxX);
                    break;
                case ComparerTypeEnum.MinY:
                    result = x.MinY.CompareTo(y.MinY);
                    if (result == 0)
                        result = x.MaxY.CompareTo(y.MaxY);
                    break;
                case ComparerTypeEnum.MinZ:
                    result = x.MinZ.CompareTo(y.MinZ);
                    // Unlike the other Min keys, a MinZ tie is broken by WcsLength with y and x
                    // swapped. In Asc a box of length 50 therefore comes before one of length 30
                    // at the same MinZ.
                    if (result == 0)
                        result = y.WcsLength.CompareTo(x.WcsLength);
                    break;
                case ComparerTypeEnum.Length:
                    // Length, Width, Height and the Wcs keys have no tie-breaker.
                    result = x.WcsLength.CompareTo(y.WcsLength);
                    break;
                case ComparerTypeEnum.Width:
                    result = x.WcsWidth.CompareTo(y.WcsWidth);
                    break;
                case ComparerTypeEnum.Height:
                    result = x.WcsHeight.CompareTo(y.WcsHeight);
                    break;
                case ComparerTypeEnum.WcsMinX:
                    result = x.WcsMinX.CompareTo(y.WcsMinX);
                    break;
                case ComparerTypeEnum.WcsMaxX:
                    result = x.WcsMaxX.CompareTo(y.WcsMaxX);
                    break;
                case ComparerTypeEnum.WcsMinY:
                    result = x.WcsMinY.CompareTo(y.WcsMinY);
                    break;
                case ComparerTypeEnum.WcsMaxY:
                    result = x.WcsMaxY.CompareTo(y.WcsMaxY);
                    break;
                case ComparerTypeEnum.WcsMinZ:
                    result = x.WcsMinZ.CompareTo(y.WcsMinZ);
                    break;
                case ComparerTypeEnum.WcsMaxZ:
                    result = x.WcsMaxZ.CompareTo(y.WcsMaxZ);
                    break;

            }
            // The flip comes after the tie-breaker, so Desc reverses the secondary key too.
            if (_SortType == SortTypeEnum.Desc)
                result = -result;
            return result;
        }

    }


    /// <summary>
    /// 待排序的实体集合,按长度宽度排序
    /// </summary>
    public class DetailedBoxComparerLengthWidth:IComparer<DetailedBox>
    {
        SortTypeEnum _SortType= SortTypeEnum.Asc;
        public DetailedBoxComparerLengthWidth()
        {
        }

        public DetailedBoxComparerLengthWidth(SortTypeEnum SortType)
        {
            _SortType = SortType;
        }

        public int Compare(DetailedBox x, DetailedBox y)
        {
            int result = 0;
            if (x == y)
            {
                result = 0;
                return result;
            }


            if (x == null)
            {
                result = -1;
                if (_SortType == SortTypeEnum.Desc)
                    result = -result;
                return result;
            }


            if (y == null)

            {
                result = 1;
                if (_SortType == SortTypeEnum.Desc)
                    result = -result;
                return result;
            }

            // Rounding to two decimals makes close lengths equal. Example: 10.004 and 9.996 both
            // round to 10.00, so the width decides.
            result = (System.Math.Round(x.WcsLength, 2)).CompareTo(System.Math.Round(y.WcsLength, 2));
            if (result == 0)
            {
                result = System.Math.Round(x.WcsWidth, 2).CompareTo(System.Math.Round(y.WcsWidth, 2));
            }
            
            if (_SortType == SortTypeEnum.Desc)
                result = -result;
            return result;

        }

    }

}
