/*
 * Pairs display text with a value held as object, so any enum or other value fits.
 */
namespace GalnoZo.Config
{
    /// <summary>
    /// 枚举项：显示文本与值
    /// </summary>
    public class EnumItem
    {
        public string Text { get; set; }
        public object Value { get; set; }

        public EnumItem(string text, object value)
        {
            Text = text;
            Value = value;
        }
    }
}
