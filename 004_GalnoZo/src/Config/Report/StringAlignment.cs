/*
 * Horizontal text alignment for report labels; the Chinese and Japanese captions show Near as
 * left-aligned, Center as centered and Far as right-aligned.
 */
using DormeTia;
using System;

namespace GalnoZo.Config.Report
{
    [MultilingualAttribute("String Alignment", "文本对齐", "String Alignment", "テキストの揃え")]
    public enum StringAlignment
    {
        [MultilingualAttribute("Near", "靠左", "Text", "左寄せ")]
        Near,

        [MultilingualAttribute("Center", "居中", "Text", "中央寄せ")]
        Center,

        [MultilingualAttribute("Far", "靠右", "Text", "右側に寄る")]
        Far
    }
}
