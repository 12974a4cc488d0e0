/*
 * Orders ColumnPropertyInfo by Index, then by Display for equal indexes; e.g. Index 2 sorts before
 * Index 3 whatever their Display.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class ColumnComparer : IComparer<ColumnPropertyInfo>
    {
        public int Compare(ColumnPropertyInfo x, ColumnPropertyInfo y)
        {
            int cresult = x.Index.CompareTo(y.Index);
            if (cresult == 0)
                cresult = x.Display.CompareTo(y.Display);

            return cresult;
        }
    }
}
