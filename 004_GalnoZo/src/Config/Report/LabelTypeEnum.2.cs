using DormeTia;
using System;
using System.Runtime.InteropServices.ComTypes;

namespace GalnoZo.Config.Report
{
    /// <summary>
    /// 报告模块Label控件类型
    /// </summary>
    [Multilingual("Label Type", "标签类型", "Label Type", "ラベルの種類")]
    public enum LabelTypeEnum
    {
        /// <summary>
        /// 标题
        /// </summary>
        [Multilingual("Title", "标题", "Title", "キャプション")]
        Title,

        /// <summary>
        /// 文本
        /// </summary>
        [Multilingual("Text", "文本", "Text", "テキスト")]
        Text,

        /// <summary>
        /// 数据字段
        /// </summary>
        [Multilingual("Field", "字段", "Text", "フィールド")]
        Field,

        /// <summary>
        /// QRCode
        /// </summary>
        [Multilingual("QRCode", "二维码", "QRCode", "二次元バーコード")]
        QRCode,

        /// <summary>
        /// 页码
        /// </summary>
        [Multilingual("Page Number", "页码", "Page Number", "ページ番号")]
        PageNumber,

    }
}
