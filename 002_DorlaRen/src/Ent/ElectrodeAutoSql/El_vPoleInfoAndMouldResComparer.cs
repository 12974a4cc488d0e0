/*
 * Provides two comparers for sorting El_vPoleInfoAndMouldRes rows, for example with List.Sort. The
 * first orders rows by SortId alone. The second orders them by PoleType descending, then by PoleId
 * and PoleName ascending. Both place null entries before every non-null entry and treat two nulls
 * as equal.
 */
using System.Collections.Generic;

namespace Ent.ElectrodeAutoSql
{
    /// <summary>
    /// 排序类-优先级
    /// </summary>
    public class El_vPoleInfoAndMouldResComparerBySort : IComparer<El_vPoleInfoAndMouldRes>
    {
        public int Compare(El_vPoleInfoAndMouldRes x, El_vPoleInfoAndMouldRes y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    // Sorts ascending by SortId, so SortId 1 comes before 5; rows with equal
                    // SortIds compare as 0 and have no defined relative order under List.Sort.
                    return x.SortId.CompareTo(y.SortId);
                }
            }
        }
    }

    /// <summary>
    /// 排序类-默认
    /// </summary>
    public class El_vPoleInfoAndMouldResComparer : IComparer<El_vPoleInfoAndMouldRes>
    {
        public int Compare(El_vPoleInfoAndMouldRes x, El_vPoleInfoAndMouldRes y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    // Uses string.CompareTo, which is culture-sensitive and throws if x's PoleType
                    // is null; PoleId and PoleName below need the same non-null values on x.
                    int c = x.PoleType.CompareTo(y.PoleType);
                    if (c == 0)
                    {
                        c = x.PoleId.CompareTo(y.PoleId);
                        if (c == 0)
                        {
                            return x.PoleName.CompareTo(y.PoleName);
                        }
                        else
                        {
                            return c;
                        }
                    }
                    else
                    {
                        // The result is negated so PoleType sorts descending; with types "R" and
                        // "F", the "R" rows come first.
                        return -c;
                    }
                }
            }
        }
    }
}
