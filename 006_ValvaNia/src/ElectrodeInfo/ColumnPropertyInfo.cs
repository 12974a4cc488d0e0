/*
 * Pairs a reflected property with the column header text, a sort position and an edit flag.
 * ColumnComparer orders lists of these objects by Index and then by Display.
 */
using System;
using System.Reflection;

namespace ValvaNia.ElectrodeInfo
{
    public class ColumnPropertyInfo
    {
        /// <summary>
        /// 属性信息
        /// </summary>
        public PropertyInfo Info { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Display { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        public int Index { get; set; } = 100;
        /// <summary>
        /// 是否允许编辑
        /// </summary>
        public bool AllowEdit { get; set; }



        /// <summary>
        /// 对象列信息
        /// </summary>
        /// <param name="info"></param>
        /// <param name="display"></param>
        public ColumnPropertyInfo(PropertyInfo info, string display)
        {
            // This constructor leaves Index at 100 and AllowEdit false. A column built here
            // therefore sorts after one given an explicit index such as 5, and it is read-only.
            Info = info;
            Display = display;
        }

        public ColumnPropertyInfo(PropertyInfo info, string display, int index, bool allowEdit)
        {
            Info = info;
            Index = index;
            Display = display;
            AllowEdit = allowEdit;
        }
    }
}
