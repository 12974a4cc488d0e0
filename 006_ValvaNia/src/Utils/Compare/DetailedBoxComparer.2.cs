/*
 * Orders DetailedBox instances by one measure chosen with ComparerTypeEnum at construction, in the
 * direction set by SortTypeEnum. Compare first settles identical references and nulls. It then
 * picks a primary key in the switch, in some cases with a secondary key for ties, and negates the
 * result at the end for descending order. Both settings are fixed once the comparer is built, so
 * one instance gives one consistent order for a whole sort.
 */
using GalnoZo;
using ValvaNia.Utils.Data;
using System.Collections.Generic;

namespace ValvaNia.Utils.Compare
{
    public class DetailedBoxComparer : IComparer<DetailedBox>
    {
        private ComparerTypeEnum _comparerType;
        private SortTypeEnum _sortType;
        public DetailedBoxComparer(ComparerTypeEnum comparerType, SortTypeEnum sortType)
        {
            _comparerType = comparerType;
            _sortType = sortType;
        }
        public int Compare(DetailedBox x, DetailedBox y)
        {
            int result = 0;
            // Also catches both arguments being null, so two nulls compare equal before the
            // single-null checks run.
            if (ReferenceEquals(x, y))
                return 0;
            // A null sorts before any box when ascending and after it when descending. The null
            // branches negate on their own because they return before the shared negation at the
            // end.
            if (x == null)
            {
                result = -1;
                if (_sortType == SortTypeEnum.Descending)
                {
                    result = -result;
                }
                return result;
            }
            if (y == null)
            {
                result = 1;
                if (_sortType == SortTypeEnum.Descending)
                {
                    result = -result;
                }
                return result;
            }
            switch (_comparerType)
            {
                // In the Max and Min X/Y cases, a tie on the primary bound falls back to the
                // opposite bound on the same axis. For example, two boxes with MaxX 10 and MinX 2
                // and 4 are ordered by MinX, so the MinX 2 box comes first when ascending.
                case ComparerTypeEnum.MaxX:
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
                // MinZ breaks ties differently: the WcsLength comparison has y and x swapped, so
                // among boxes with equal MinZ the longer one comes first when ascending.
                case ComparerTypeEnum.MinZ:
                    result = x.MinZ.CompareTo(y.MinZ);
                    if (result == 0)
                        result = y.WcsLength.CompareTo(x.WcsLength);
                    break;
                // The Length through WcsMaxZ cases compare a single value with no tie-break, so a
                // tie returns 0.
                case ComparerTypeEnum.Length:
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
            // The negation comes after the switch so that every comparer type, tie-breaks
            // included, reverses together. A ComparerTypeEnum value with no case leaves result at
            // 0 here.
            if (_sortType == SortTypeEnum.Descending)
            {
                result = -result;
            }
            return result;
        }
    }
}
