/*
 * Describes one column as a reflected property with a display name, a sort index that is 100
 * unless given, and an edit flag.
 */
using System;
using System.Reflection;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    /// 属性信息
    /// </summary>
    public class ColumnPropertyInfo
    {
        /// <summary>
        /// 属性
        /// </summary>
        public PropertyInfo Info { get; set; }

        /// <summary>
        /// 序号,默认100
        /// </summary>
        public int Index { get; set; } = 100;

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Display { get; set; }
        /// <summary>
        /// 允许编辑
        /// </summary>
        public bool AllowEdit { get; set; }

        public ColumnPropertyInfo(PropertyInfo info, string display)
        {
            Info = info;
            Display = display;
        }

        /// <summary>
        /// Chains to the two-argument constructor, then also sets Index and AllowEdit; with the
        /// shorter constructor AllowEdit stays false.
        /// </summary>
        public ColumnPropertyInfo(PropertyInfo info, string display, int index, bool allowEdit)
            : this(info, display)
        {
            Info = info;
            Index = index;
            Display = display;
            AllowEdit = allowEdit;
        }
    }
}
