using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// Each member carries three labels, in the order English, Chinese, Japanese, as the comments
    /// above them show.
    /// </summary>
    public enum NXAttributeDataTypeEmum
    {
        //日文 ブール
        //中文 布尔
        //英文 Bool
        [MultilingualAttribute("Bool", "布尔", "ブール")]
        Bool,

        //日文 Int
        //中文 整数
        //英文 Int
        [MultilingualAttribute("Int", "整数", "Int")]
        Int,

        //日文 ダブル
        //中文 数字
        //英文 double
        [MultilingualAttribute("Double", "数字", "ダブル")]
        Double,

        //日文  文字列
        //中文 字符串
        //英文 String
        [MultilingualAttribute("String", "字符串", "文字列")]
        String,

        //日文 日時
        //中文 日期
        //英文 DateTime
        [MultilingualAttribute("DateTime", "日期", "日時")]
        DateTime,
    }
}
