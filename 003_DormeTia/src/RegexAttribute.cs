namespace DormeTia
{
    /// <summary>
    /// 输入值须匹配的正则表达式
    /// </summary>
    public class RegexAttribute : System.Attribute
    {
        /// <summary>
        /// 正则表达式
        /// </summary>
        public string Pattern { get; set; }

        /// <summary>
        /// 输入值须匹配的正则表达式
        /// </summary>
        /// <param name="pattern">正则表达式</param>
        public RegexAttribute(string pattern)
        {
            Pattern = pattern;
        }

        /// <summary>
        /// The settings window reads the pattern through ToString.
        /// </summary>
        public override string ToString()
        {
            return Pattern;
        }
    }
}
