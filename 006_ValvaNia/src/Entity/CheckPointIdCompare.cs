/*
 * Sorts ViewCheckPoint items by ascending PointId, treating the same reference as equal and
 * putting a null before any non-null point.
 */
using System;
using System.Collections.Generic;
using NXOpen;

namespace ValvaNia.Entity
{
    public class CheckPointIdCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            return x.PointId.CompareTo(y.PointId);
        }
    }
}
