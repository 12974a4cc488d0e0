/*
 * Kinds of label a report layout can hold: a title, free text, a field value, a QR code or a page
 * number. The enum and each member carry multilingual captions.
 */
using DormeTia;
using System;

namespace GalnoZo.Config.Report
{
    [MultilingualAttribute("Label Type", "标签类型", "Label Type", "ラベルの種類")]
    public enum LabelTypeEnum
    {
        [MultilingualAttribute("Title", "标题", "Title", "キャプション")]
        Title,

        [MultilingualAttribute("Text", "文本", "Text", "テキスト")]
        Text,

        [MultilingualAttribute("Field", "字段", "Text", "フィールド")]
        Field,

        [MultilingualAttribute("QRCode", "二维码", "QRCode", "二次元バーコード")]
        QRCode,

        [MultilingualAttribute("Page Number", "页码", "Page Number", "ページ番号")]
        PageNumber
    }
}
