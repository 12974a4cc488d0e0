/*
 * Orders ViewCheckPoint items, putting those without a CheckPin last, then comparing
 * DirectionName, the Z of Direction and the Z of WcsPoint in turn. The final negation makes names
 * ascend when both share X or Y and descend otherwise, and both Z values sort highest first.
 */
using ValvaNia.Entity;
using System;

namespace ValvaNia.Entity
{
    public class CheckPointDirTopCompare : System.Collections.Generic.IComparer<ValvaNia.Entity.ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
		{
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            if (x.CheckPin == null) return 1;
            if (y.CheckPin == null) return -1;
            int result = 0;
            if ((x.DirectionName.Contains("X") && y.DirectionName.Contains("X"))
                || (x.DirectionName.Contains("Y") && y.DirectionName.Contains("Y")))
            {
                result = -x.DirectionName.CompareTo(y.DirectionName);
            }
            else
            {
                result = x.DirectionName.CompareTo(y.DirectionName);
            }
            if (result == 0)
            {
                result = x.Direction[2].CompareTo(y.Direction[2]);
            }
            if (result == 0)
            {
                result = x.WcsPoint[2].CompareTo(y.WcsPoint[2]);
            }
            // The negation does not reach the null and CheckPin returns above, which keep their
            // own order.
            return -result;
        }
    }
}
