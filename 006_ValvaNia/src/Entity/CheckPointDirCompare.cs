/*
 * Orders ViewCheckPoint items by DirectionName, descending when both names contain X or both
 * contain Y and ascending otherwise, then by the coordinate across that axis, then by Z highest
 * first. A shared reference compares equal and a null sorts first.
 */
using ValvaNia.Entity;
using System;

namespace ValvaNia.Entity
{
    public class CheckPointDirCompare: System.Collections.Generic.IComparer<ValvaNia.Entity.ViewCheckPoint>
    {
		
		 public int Compare(ViewCheckPoint x, ViewCheckPoint y)
		{
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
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
                // Names are equal here, so x's name decides: an X direction falls back to Y, a Y
                // direction to X, and a name with neither letter goes straight to the Z tie-break.
                if (x.DirectionName.Contains("X"))
                {
                    result = x.Y.CompareTo(y.Y);
                }
                else if (x.DirectionName.Contains("Y"))
                {
                    result = x.X.CompareTo(y.X);
                }
            }
            if (result == 0)
            {
                result = -x.Z.CompareTo(y.Z);
            }
            return result;
		}
    }
}
