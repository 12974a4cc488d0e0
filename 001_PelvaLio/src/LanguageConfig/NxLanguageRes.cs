using System;
using System.Globalization;
using System.Resources;

namespace PelvaLio.LanguageConfig
{
    /// <summary>面板代码里取界面字符串的小帮手。</summary>
    /// <remarks>
    /// 按 CurrentUICulture 从 Language 资源中查找；查不到或出错时返回 key 本身，
    /// 至少界面不留空白。
    /// </remarks>
    internal static class NxLanguageRes
    {
        /// <summary>按 key 取当前界面语言下的字符串；不存在时返回 key 本身，传 null 或空串返回空串。</summary>
        internal static string T(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            try
            {
                string value = Language.ResourceManager.GetString(key, CultureInfo.CurrentUICulture);
                // An empty resource string also falls back to the key, so a missing translation
                // shows the key instead of a blank label.
                return string.IsNullOrEmpty(value) ? key : value;
            }
            catch (Exception)
            {
                return key;
            }
        }
    }
}
