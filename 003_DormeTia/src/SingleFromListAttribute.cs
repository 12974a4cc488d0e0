using System;

namespace DormeTia
{
    /// <summary>
    /// 从List<>类型中根据属性当前值获取下拉列表选中项
    /// </summary>
    public class SingleFromListAttribute : System.Attribute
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
        /// 绑定的参数是否已经包含"无"选项
        /// </summary>
        public bool IsNone { get; set; } = false;

        /// <summary>
        /// 从列表中获取下拉内容
        /// </summary>
        /// <param name="displayMember">显示的属性</param>
        /// <param name="valueMember">保存值的属性</param>
        /// <param name="memberType">列表的类型</param>
        /// <param name="propertyName">当前值保存属性</param>
        public SingleFromListAttribute(string displayMember, string valueMember, Type memberType,string propertyName)
        {
            // IsNone keeps false, so the bound list is taken as having no "none" entry of its own.
            DisplayMember = displayMember;
            ValueMember = valueMember;
            MemberType = memberType;
            PropertyName = propertyName;
        }
        /// <summary>
        /// 从列表中获取下拉内容
        /// </summary>
        /// <param name="displayMember">显示的属性</param>
        /// <param name="valueMember">保存值的属性</param>
        /// <param name="memberType">列表的类型</param>
        /// <param name="propertyName">当前属性值</param>
        /// <param name="isNone">绑定的参数是否已经包含"无"选项</param>
        public SingleFromListAttribute(string displayMember, string valueMember, Type memberType, string propertyName,bool isNone)
        {
            // Set isNone to true when the bound list already contains a "none" entry.
            DisplayMember = displayMember;
            ValueMember = valueMember;
            MemberType = memberType;
            PropertyName = propertyName;
            IsNone = isNone;
        }
    }


    /// <summary>
    /// 从返回静态方法类型的对象集合中获取下拉内容
    /// </summary>
    public class SingleFromCallListAttribute : Attribute
    {
        /// <summary>
        /// 带有LoadBaseDataDelegate命名为LoadDataStaticMethod静态委托的类
        /// </summary>
        public Type CallType { get; set; }


        /// <summary>
        /// 从返回静态方法类型的对象集合中获取下拉内容
        /// </summary>
        /// <param name="callType">带有LoadBaseDataDelegate命名为LoadDataStaticMethod静态委托的类</param>
        public SingleFromCallListAttribute(Type callType)
        {
            // CallType is stored as given; GetDelegate dereferences it, so null fails only when
            // the delegate is requested.
            CallType = callType;
        }
        /// <summary>
        /// 获取成功返回MethodDelegate，否则返回null
        /// </summary>
        public LoadBaseDataDelegate GetDelegate()
        {
            // The lookup is by exact name among public members. Overloads with this name make
            // GetMethod throw AmbiguousMatchException.
            var method = CallType.GetMethod(@"LoadDataStaticMethod");
            if (method != null)
            {
                // The method must be static and match the LoadBaseDataDelegate signature. An
                // instance method or a different signature makes CreateDelegate throw instead of
                // returning null.
                return (LoadBaseDataDelegate)Delegate.CreateDelegate(typeof(LoadBaseDataDelegate), method);
            }
            else return null;

        }
    }


    /// <summary>
    /// 存储当前属性值到弹出窗口
    /// </summary>
    public class SingleFromStringsAttribute : System.Attribute
    {
        /// <summary>
        ///存储对象的属性
        /// </summary>
        public string PropertyName { get; set; }
        /// <summary>
        /// 是否允许编辑
        /// </summary>
        public bool AllowEdit { get; set; } = false;

        /// <summary>
        /// 只能通过下拉获取值
        /// </summary>
        /// <param name="propertyName">存储对象的属性</param>
        public SingleFromStringsAttribute(string propertyName)
        {
            // AllowEdit stays false, so the value can only come from the drop-down.
            PropertyName = propertyName;
        }
        /// <summary>
        /// 存储当前属性值到弹出窗口
        /// </summary>
        /// <param name="propertyName">存储对象的属性</param>
        /// <param name="allowEdit">是否允许编辑</param>
        public SingleFromStringsAttribute(string propertyName,bool allowEdit)
        {
            // When allowEdit is true, the value may also be typed in as well as picked.
            PropertyName = propertyName;
            AllowEdit = allowEdit;
        }
    }
}
