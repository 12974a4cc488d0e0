/*
 * Orders DetailedBox instances by WcsLength and then WcsWidth, each rounded to two decimals. The
 * order is ascending unless SortTypeEnum.Descending is passed, and nulls go first when ascending
 * and last when descending.
 */
using GalnoZo;
using ValvaNia.Utils.Data;
using System;
using System.Collections.Generic;

namespace ValvaNia.Utils.Compare
{
    public class DetailedBoxComparerLengthWidth : IComparer<DetailedBox>
    {
        /// <summary>
        /// The parameterless constructor leaves this at Asce; any value other than Descending keeps
        /// ascending order.
        /// </summary>
        SortTypeEnum _sortType = SortTypeEnum.Asce;
        public DetailedBoxComparerLengthWidth() { }
        public DetailedBoxComparerLengthWidth(SortTypeEnum SortType)
        {
            _sortType = SortType;
        }
        public int Compare(DetailedBox x, DetailedBox y)
        {
            int result;
            if (ReferenceEquals(x, y))
            {
                result = 0;
                return result;
            }
            if (x == null)
            {
                result = -1;
                if (_sortType == SortTypeEnum.Descending)
                {
                    result = -result;
                }
                return result;
            }
            if (y == null)
            {
                result = 1;
                if (_sortType == SortTypeEnum.Descending)
                {
                    result = -result;
                }
                return result;
            }
            // Rounding makes near-equal sizes tie: lengths 10.004 and 10.001 both become 10.00, so
            // the comparison falls through to width.
            result = Math.Round(x.WcsLength, 2).CompareTo(Math.Round(y.WcsLength, 2));
            if (result == 0)
                result = Math.Round(x.WcsWidth, 2).CompareTo(Math.Round(y.WcsWidth, 2));
            if (_sortType == SortTypeEnum.Descending)
            {
                result = -result;
            }

            return result;
        }
    }
}
