/*
 * Sorts electrode single-body records by the electrode ID on their attribute, placing null records
 * before every non-null record.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeleComparer : IComparer<ElectrodeSingleBodyData>
    {
        /// <summary>
        /// Example: comparing null with a record gives -1, so when a sort uses this comparer every
        /// null entry comes first, and two nulls compare as equal (0).
        /// </summary>
        public int Compare(ElectrodeSingleBodyData x, ElectrodeSingleBodyData y)
        {
            //按照电极id进行排序
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    // When both records are present, the result is the ID type's own CompareTo, so
                    // the order follows that type's natural ordering.
                    var retval = x.Attribute.Electorde_ID.CompareTo(y.Attribute.Electorde_ID);
                    return retval;
                }
            }
        }
    }
}
