/*
 * Marker attribute with no data; only its presence on a member matters.
 */
using System;

namespace DormeTia
{
    /// <summary>
    /// 不允许保存空值
    /// </summary>
    public class NotAllowNothingAttribute : System.Attribute
    {
        public NotAllowNothingAttribute()
        {

        }
    }
}
