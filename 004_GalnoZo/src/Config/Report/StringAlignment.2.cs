using DormeTia;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 相对于其包含矩形的绘制字符串的垂直或水平对齐方式
    /// </summary>
    [MultilingualAttribute("String Alignment","文本对齐","String Alignment","テキストの揃え")]
    public enum StringAlignment
    {
        /// <summary>
        /// 靠左或靠上字符串对齐
        /// </summary>
        [MultilingualAttribute("Near", "靠左", "Text", "左寄せ")]
        Near = 0,
        /// <summary>
        /// 居中对齐字符串
        /// </summary>
        [MultilingualAttribute("Center","居中","Text","中央寄せ")]
        Center = 1,
        /// <summary>
        /// 靠右或靠下字符串对齐
        /// </summary>
        [MultilingualAttribute("Far","靠右","Text","右側に寄る")]
        Far = 2,
    }
}
