/*
 * Orders StandardMaterialSpec items by Length, then by Width when lengths match, with nulls first.
 * For example, 80×50 sorts before 100×30, and 100×30 before 100×40.
 */
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 标准电极基准体规格比较器
    /// </summary>
    public class MaterialStandardSpecComparer : IComparer<StandardMaterialSpec>
    {
        /// <summary>
        /// 排序比较器
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(StandardMaterialSpec x, StandardMaterialSpec y)
        {
            // The same reference compares equal, and this includes two nulls.
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            // 确保 null 值排在前面
            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            // 首先根据长度排序
            int result = x.Length.CompareTo(y.Length);

            // 如果长度相同，则根据宽度排序
            if (result == 0)
            {
                result = x.Width.CompareTo(y.Width);
            }

            return result;
        }
    }
}
