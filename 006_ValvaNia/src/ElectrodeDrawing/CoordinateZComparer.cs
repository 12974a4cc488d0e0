/*
 * Orders DimensionObject items by Object1's Z rounded to three decimals, reversed for DESC. There
 * is no secondary key, so equal rounded Z values compare as 0.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeDrawing
{
    public class CoordinateZComparer : IComparer<DimensionObject>
    {
        private SortingDirectionEnum sortingDirection;


        public CoordinateZComparer( SortingDirectionEnum sortingDirection)
        {
            this.sortingDirection = sortingDirection;
        }

        public int Compare(DimensionObject x, DimensionObject y)
        {
            int yValue = Math.Round(x.Object1.Z, 3).CompareTo(Math.Round(y.Object1.Z, 3));

            if (sortingDirection == SortingDirectionEnum.DESC)
            {
            return -yValue;
            }

            return yValue;
        }
    }
}
