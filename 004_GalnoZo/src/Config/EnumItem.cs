namespace GalnoZo.Config
{
    /// <summary>
    /// 枚举项：显示文本与对应值
    /// </summary>
    public class EnumItem
    {
        public string Text
        {
            get;
            set;
        }

        public object Value
        {
            get;
            set;
        }

        /// <summary>
        /// Pairs display text with a value of any type, stored boxed as object.
        /// </summary>
        public EnumItem(string text, object value)
        {
            Text = text;
            Value = value;
        }
    }
}
