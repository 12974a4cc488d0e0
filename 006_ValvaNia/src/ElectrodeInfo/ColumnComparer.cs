/*
 * Sorts columns by ascending Index and breaks ties with a culture-sensitive comparison of Display,
 * so two columns left at the default index of 100 fall back to alphabetical order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 列比较器
    /// </summary>
    public class ColumnComparer : IComparer<ColumnPropertyInfo>
    {
        public int Compare(ColumnPropertyInfo x, ColumnPropertyInfo y)
        {
            int result = x.Index.CompareTo(y.Index);

            if (result == 0)
                result = x.Display.CompareTo(y.Display);
            return result;
        }
    }
}
