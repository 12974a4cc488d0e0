/*
 * Sorts NX Point objects by Z coordinate, highest first, by negating an ascending comparison; the
 * same reference compares equal and a null comes first.
 */
using ValvaNia.Entity;
using NXOpen;

namespace ValvaNia.Entity
{
    public class NxPointZTopCompare : System.Collections.Generic.IComparer<NXOpen.Point>
    {
        public int Compare(Point x, Point y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            int result;
            result = x.Coordinates.Z.CompareTo(y.Coordinates.Z);

            return -result;
        }
    }
}
