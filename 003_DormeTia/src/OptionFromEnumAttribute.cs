namespace DormeTia
{
    /// <summary>
    /// 表示单选，以选项按钮从枚举中获取选项
    /// </summary>
    public class OptionFromEnumAttribute : System.Attribute
    {
        /// <summary>
        /// A marker with no data; the settings window shows the enum's members as option buttons.
        /// </summary>
        public OptionFromEnumAttribute()
        {

        }
    }
}
