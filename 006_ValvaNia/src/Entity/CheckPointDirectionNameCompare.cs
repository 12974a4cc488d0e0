/*
 * Orders ViewCheckPoint items by DirectionName descending, then, for equal names, by AbsPoint
 * coordinates descending in an order set by the direction: X, -X and Z compare AbsPoint[1] then
 * AbsPoint[0], while Y and -Y compare AbsPoint[0] then AbsPoint[1]. Any other name leaves
 * equal-named points equal.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.Entity
{
    public class CheckPointDirectionNameCompare : IComparer<ViewCheckPoint>
    {
        public int Compare(ViewCheckPoint x, ViewCheckPoint y)
        {
            if (x == y) return 0;
            if (x == null) return -1;
            if (y == null) return 1;
            int result;
            // y is compared to x here and in every case below, which gives descending order
            // without a negation.
            result = y.DirectionName.CompareTo(x.DirectionName);
            if (result != 0) return result;
            switch (x.DirectionName)
            {
                case "X":
                case "-X":
                    result = y.AbsPoint[1].CompareTo(x.AbsPoint[1]);
                    if (result == 0)
                    {
                        result = y.AbsPoint[0].CompareTo(x.AbsPoint[0]);
                    }
                    break;
                case "Y":
                case "-Y":
                    result = y.AbsPoint[0].CompareTo(x.AbsPoint[0]);
                    if (result == 0)
                    {
                        result = y.AbsPoint[1].CompareTo(x.AbsPoint[1]);
                    }
                    break;
                case "Z":
                    result = y.AbsPoint[1].CompareTo(x.AbsPoint[1]);
                    if (result == 0)
                    {
                        result = y.AbsPoint[0].CompareTo(x.AbsPoint[0]);
                    }
                    break;
            }

            return result;
        }
    }
}
