/*
 * Paper size choices for output sheets; the enum has a translated caption, while each size name
 * reads the same in every caption slot.
 */
using DormeTia;

namespace GalnoZo.Config
{
    [MultilingualAttribute("Page Size", "纸张大小", "Page Size", "用紙サイズ")]
    public enum PageSizeEnum
    {
        [MultilingualAttribute("A3", "A3", "A3", "A3")]
        A3,

        [MultilingualAttribute("A4", "A4", "A4", "A4")]
        A4,

        [MultilingualAttribute("A5", "A5", "A5", "A5")]
        A5
    }
}
