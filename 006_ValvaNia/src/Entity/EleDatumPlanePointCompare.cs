/*
 * Groups ViewCheckPoint items by the XY quadrant of their WcsPoint, ignoring position within a
 * quadrant. After the null checks and putting points without a CheckPin last, the chain tests x
 * then y against each quadrant. The negated result orders them +X+Y, -X+Y, +X-Y, -X-Y, with points
 * on an axis after all four.
 */
using System.Collections.Generic;

namespace ValvaNia.Entity
{
    public class EleDatumPlanePointCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            if (x.CheckPin == null) return 1;
            if (y.CheckPin == null) return -1;
            int result = 0;
            if (x.WcsPoint[1] > 0 && x.WcsPoint[0] > 0)
            {
                result = (y.WcsPoint[1] > 0 && y.WcsPoint[0] > 0) ? 0 : 1;
            }
            else if (y.WcsPoint[1] > 0 && y.WcsPoint[0] > 0)
            {
                result = -1;
            }
            else if (x.WcsPoint[1] > 0 && x.WcsPoint[0] < 0)
            {
                result = (y.WcsPoint[1] > 0 && y.WcsPoint[0] < 0) ? 0 : 1;
            }
            else if (y.WcsPoint[1] > 0 && y.WcsPoint[0] < 0)
            {
                result = -1;
            }
            else if (x.WcsPoint[1] < 0 && x.WcsPoint[0] > 0)
            {
                result = (y.WcsPoint[1] < 0 && y.WcsPoint[0] > 0) ? 0 : 1;
            }
            else if (y.WcsPoint[1] < 0 && y.WcsPoint[0] > 0)
            {
                result = -1;
            }
            else if (x.WcsPoint[1] < 0 && x.WcsPoint[0] < 0)
            {
                result = (y.WcsPoint[1] < 0 && y.WcsPoint[0] < 0) ? 0 : 1;
            }
            else if (y.WcsPoint[1] < 0 && y.WcsPoint[0] < 0)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
            return -result;
        }
    }
}
