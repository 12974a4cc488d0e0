using System;

namespace DormeTia
{
    /// <summary>
    /// 从List<>类型中根据属性当前值获取复选框选中项
    /// </summary>
    public class MultipleFromListAttribute : System.Attribute
    {
        /// <summary>
        /// 显示的属性名称
        /// </summary>
        public string DisplayMember { get; set; }
        /// <summary>
        /// 保存的值的属性名称
        /// </summary>
        public string ValueMember { get; set; }

        /// <summary>
        /// 绑定的类型
        /// </summary>
        public Type MemberType { get; set; }

        /// <summary>
        /// 当前属性名称
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// 从列表中获取下拉内容
        /// </summary>
        /// <param name="displayMember">显示的属性</param>
        /// <param name="valueMember">保存值的属性</param>
        /// <param name="memberType">列表的类型</param>
        /// <param name="propertyName">当前值保存属性</param>

        public MultipleFromListAttribute( string displayMember, string valueMember, Type memberType,string propertyName)
        {
            // There is no IsNone option here, unlike SingleFromListAttribute.
            DisplayMember = displayMember;
            ValueMember = valueMember;
            MemberType = memberType;
            PropertyName = propertyName;
        }
    }
}
