/*
 * Two attributes that carry a display label in default, Chinese, Japanese and English text for the
 * member they decorate. Each class has a three-argument constructor taking (default, Chinese,
 * Japanese) and a four-argument one taking (default, Chinese, English, Japanese). Three positional
 * strings, as on the model classes, bind to the three-parameter constructor because it needs no
 * optional defaults, so the third string is read as Japanese. Four strings go to the second
 * constructor. Any translation passed as null or left out is replaced by the default text, so a
 * property is null only when the default itself is null.
 */
using System;

namespace DormeTia
{


    /// <summary>
    /// 此名称特性为自定义，用于多语言实现
    /// </summary>
    public class MultilingualAttribute : Attribute
    {

        /// <summary>
        /// 默认语言
        /// </summary>
        public string DefaultLanguage { get; set; }
        /// <summary>
        /// 中文翻译
        /// </summary>
        public string ChineseLanguage { get; set; }
        /// <summary>
        /// 日文翻译
        /// </summary>
        public string JapaneseLanguage { get; set; }
        /// <summary>
        /// 英文翻译
        /// </summary>
        public string EnglishLanguage { get; set; }

        /// <summary>
        /// 获取DefaultName文本
        /// </summary>
        /// <param name="defaultLanguage">默认语言</param>
        /// <param name="chineseLanguage">中文翻译</param>
        /// <param name="japaneseLanguage">日文翻译</param>
        public MultilingualAttribute(string defaultLanguage, string chineseLanguage = null, string japaneseLanguage = null)
        {

            // Fallback keeps each translation filled from the default; e.g. ("name", null, "お名前")
            // yields ChineseLanguage "name" and JapaneseLanguage "お名前".
            if (chineseLanguage == null)
            {
                chineseLanguage = defaultLanguage;
            }

            if (japaneseLanguage == null)
            {
                japaneseLanguage = defaultLanguage;
            }

            DefaultLanguage = defaultLanguage;
            ChineseLanguage = chineseLanguage;
            JapaneseLanguage = japaneseLanguage;

            // This constructor has no English parameter, so English always mirrors the default
            // text.
            EnglishLanguage = defaultLanguage;

        }
        /// <summary>
        /// 获取DefaultName文本
        /// </summary>
        /// <param name="defaultLanguage">默认语言</param>
        /// <param name="chineseLanguage">中文翻译</param>
        /// <param name="englishLanguage">英文翻译</param>
        /// <param name="japaneseLanguage">日文翻译</param>
        public MultilingualAttribute(string defaultLanguage, string chineseLanguage = null, string englishLanguage = null, string japaneseLanguage = null)
        {

            // Same fallback as the three-argument form, now also covering English; note English
            // comes before Japanese in this parameter order.
            if (chineseLanguage == null)
            {
                chineseLanguage = defaultLanguage;
            }

            if (japaneseLanguage == null)
            {
                japaneseLanguage = defaultLanguage;
            }
            if (englishLanguage == null)
            {
                englishLanguage = defaultLanguage;
            }

            DefaultLanguage = defaultLanguage;
            ChineseLanguage = chineseLanguage;
            JapaneseLanguage = japaneseLanguage;
            // All four properties are assigned only after every fallback, so each one holds either
            // the caller's value or the default.
            EnglishLanguage = englishLanguage;

        }

    }


    /// <summary>
    /// 此名称特性为自定义，用于多语言实现
    /// </summary>
    public class ConfigTypeAttribute : Attribute
    {
        /// <summary>
        /// 默认语言
        /// </summary>
        public string DefaultLanguage { get; set; }

        /// <summary>
        /// 中文翻译
        /// </summary>
        public string ChineseLanguage { get; set; }
        /// <summary>
        /// 日文翻译
        /// </summary>
        public string JapaneseLanguage { get; set; }
        /// <summary>
        /// 英文翻译
        /// </summary>
        public string EnglishLanguage { get; set; }

        /// <summary>
        /// 获取DefaultName文本
        /// </summary>
        /// <param name="defaultLanguage">默认语言</param>
        /// <param name="chineseLanguage">中文翻译</param>
        /// <param name="japaneseLanguage">日文翻译</param>
        public ConfigTypeAttribute(string defaultLanguage, string chineseLanguage = null, string japaneseLanguage = null)
        {

            // Repeats MultilingualAttribute's constructor step for step; the two classes share no
            // base beyond Attribute, so a change to one is not reflected in the other.
            if (chineseLanguage == null)
            {
                chineseLanguage = defaultLanguage;
            }

            if (japaneseLanguage == null)
            {
                japaneseLanguage = defaultLanguage;
            }


            DefaultLanguage = defaultLanguage;
            ChineseLanguage = chineseLanguage;
            JapaneseLanguage = japaneseLanguage;
            // English copies the default, as there is no English parameter here.
            EnglishLanguage = defaultLanguage;

        }
        /// <summary>
        /// 获取DefaultName文本
        /// </summary>
        /// <param name="defaultLanguage">默认语言</param>
        /// <param name="chineseLanguage">中文翻译</param>
        /// <param name="englishLanguage">英文翻译</param>
        /// <param name="japaneseLanguage">日文翻译</param>
        public ConfigTypeAttribute(string defaultLanguage, string chineseLanguage = null, string englishLanguage = null, string japaneseLanguage = null)
        {

            // Four-argument form: a null for any translation falls back to the default text.
            if (chineseLanguage == null)
            {
                chineseLanguage = defaultLanguage;
            }

            if (japaneseLanguage == null)
            {
                japaneseLanguage = defaultLanguage;
            }
            if (englishLanguage == null)
            {
                englishLanguage = defaultLanguage;
            }

            DefaultLanguage = defaultLanguage;
            ChineseLanguage = chineseLanguage;
            JapaneseLanguage = japaneseLanguage;
            EnglishLanguage = englishLanguage;

        }

    }


}
