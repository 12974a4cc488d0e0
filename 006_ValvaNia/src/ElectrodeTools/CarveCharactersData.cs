/*
 * Holds the settings for engraving text onto a face (work origin and orientation, target face,
 * font names, size, depth, direction and text lines) and sizes that text to fit a rectangular
 * area. TryCalculateAutoFontSize combines three helpers. EstimateTextWidth scores the widest
 * non-blank line in font-size units. GetAreaMargin trims every side of the area.
 * CalculateHeightLimitedSize finds the largest size whose stacked lines, spaced by GetLineSpacing,
 * fit the remaining height. GetScript and GetFontName choose Chinese for any line holding a CJK
 * ideograph, otherwise Latin.
 */
using ValvaNia.Base;
using ValvaNia.Properties;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 刻字数据对象
    /// </summary>
    public class CarveCharactersData
    {
        /// <summary>
        /// 工作空间坐标系原点
        /// </summary>
        public Point3d WorkP3 { get; set; }
        /// <summary>
        /// 工作空间坐标系方向
        /// </summary>
        public Matrix3x3 WorkM3 { get; set; }
        /// <summary>
        /// 是否反向
        /// </summary>
        public bool IsReverse { get; set; } = false;
        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName { get; set; } = "Verdana";
        /// <summary>
        /// 中文字体名称
        /// </summary>
        public string ChineseFontName { get; set; } = "微软雅黑";
        /// <summary>
        /// 自动计算允许的最小字号（mm）。小于该值时认为名称上下文空间不足。
        /// </summary>
        public const double MinimumFontSize = 0.3;
        /// <summary>
        /// 自动计算允许的最大字号（mm）。
        /// </summary>
        public const double MaximumFontSize = 5;
        /// <summary>
        /// 字体大小，单位mm
        /// </summary>
        public double FontSize { get; set; } = 3.2;
        /// <summary>
        /// 字体深度，单位mm
        /// </summary>
        public double Depth { get; set; } = 0.5;
        /// <summary>
        /// 刻字文字
        /// </summary>
        public List<string> Texts { get; set; }

        /// <summary>
        /// 工作空间面
        /// </summary>
        public Face WorkFace { get; set; }

        /// <summary>
        /// 是否是工位信息
        /// </summary>
        public bool IsWorkstationEngraving { get; set; }

        public CarveCharactersData()
        {
            // Starts empty so callers can add lines without a null check.
            Texts = new List<string>();
        }

        public TextBuilder.ScriptOptions GetScript(string text)
        {
            // One CJK ideograph anywhere switches the whole line to Chinese script: "A-01 电极"
            // gives Chinese, while "A-01", null or empty text give Latin.
            return ContainsChinese(text) ? TextBuilder.ScriptOptions.Chinese : TextBuilder.ScriptOptions.Latin;
        }

        public string GetFontName(string text)
        {
            return ContainsChinese(text) ? ChineseFontName : FontName;
        }

        /// <summary>
        /// 计算自动缩小后的字号。宽度仅按最长文本限制；高度按总行数平均分摊。
        /// </summary>
        public static bool TryCalculateAutoFontSize(IList<string> texts, double areaWidth, double areaHeight, out double fontSize)
        {
            // Cleared first so every false return leaves fontSize at 0.
            fontSize = 0;
            if (texts == null || texts.Count == 0 || areaWidth <= 0 || areaHeight <= 0)
            {
                return false;
            }

            int lineCount = 0;
            double maxTextWeight = 0;
            foreach (string text in texts)
            {
                // Blank or whitespace-only lines neither count as a line nor affect the width.
                if (string.IsNullOrWhiteSpace(text)) continue;

                lineCount++;
                maxTextWeight = Math.Max(maxTextWeight, EstimateTextWidth(text));
            }

            if (lineCount == 0 || maxTextWeight <= 0) return false;

            double margin = GetAreaMargin(areaWidth, areaHeight);
            double usableWidth = areaWidth - margin * 2;
            double usableHeight = areaHeight - margin * 2;
            if (usableWidth <= 0 || usableHeight <= 0) return false;

            // Widths are in multiples of the font size, so dividing gives the largest size the
            // widest line allows. Example: "AB12" alone in a 40 x 10 area scores 2.484 and gets
            // margin 0.8, leaving 38.4 x 8.4. Width allows about 15.46, height caps near 5, and
            // the result is 5 x 0.95 = 4.75.
            double widthLimitedSize = usableWidth / maxTextWeight;
            double heightLimitedSize = CalculateHeightLimitedSize(usableHeight, lineCount);
            fontSize = Math.Min(MaximumFontSize, Math.Min(widthLimitedSize, heightLimitedSize));

            // 文本排布近似按文字轮廓估算，再保留 5% 余量。
            fontSize *= 0.95;
            // Checked after the 5% cut, so a limit of 0.31 becomes 0.2945 and is rejected.
            if (fontSize < MinimumFontSize)
            {
                fontSize = 0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取面刻字的安全内边距：不超过 2mm，并随面尺寸轻量收缩。
        /// </summary>
        public static double GetAreaMargin(double areaWidth, double areaHeight)
        {
            // Example: a 40 x 10 area gives 10 x 0.08 = 0.8; a short side of 5 gives 0.4, raised
            // to 0.5; a short side of 30 gives 2.4, capped at 2.
            double shortSide = Math.Min(areaWidth, areaHeight);
            return Math.Min(2, Math.Max(0.5, shortSide * 0.08));
        }

        /// <summary>
        /// 行间距为字号加 0.25 倍字号，附加间距不小于最小字号。
        /// </summary>
        public static double GetLineSpacing(double fontSize)
        {
            // Example: size 3.2 gives 3.2 + 0.8 = 4.0; size 1 gives 1 + 0.3 = 1.3, because 0.25 is
            // under the minimum gap.
            return fontSize + Math.Max(MinimumFontSize, fontSize * 0.25);
        }

        /// <summary>
        /// Bisects 0 to MaximumFontSize. Because required height grows with the candidate, 40
        /// halvings converge to the largest fitting size. Example: two lines in 4 mm need 2c +
        /// 0.25c, so c ≈ 1.78. If the 0.3 gaps between lines alone exceed the height, low stays 0
        /// and the caller rejects it.
        /// </summary>
        private static double CalculateHeightLimitedSize(double usableHeight, int lineCount)
        {
            double low = 0;
            double high = MaximumFontSize;
            for (int i = 0; i < 40; i++)
            {
                double candidate = (low + high) / 2;
                double requiredHeight = lineCount * candidate + (lineCount - 1) * (GetLineSpacing(candidate) - candidate);
                if (requiredHeight <= usableHeight)
                {
                    low = candidate;
                }
                else
                {
                    high = candidate;
                }
            }

            return low;
        }

        private static double EstimateTextWidth(string text)
        {
            double width = 0;
            foreach (char character in text)
            {
                // Branch order matters: '1' and 'I' take the narrow 0.35 before the digit and
                // uppercase checks, and 'M' and 'W' take 0.9 before uppercase. Unlisted marks such
                // as '-' count 0.7.
                if (IsChineseCharacter(character))
                {
                    width += 1.0;
                }
                else if (char.IsWhiteSpace(character))
                {
                    width += 0.35;
                }
                else if ("MW@#%&".IndexOf(character) >= 0)
                {
                    width += 0.9;
                }
                else if ("Iil1.,:;'|!/\\".IndexOf(character) >= 0)
                {
                    width += 0.35;
                }
                else if (char.IsUpper(character) || char.IsDigit(character))
                {
                    width += 0.65;
                }
                else if (char.IsLower(character))
                {
                    width += 0.55;
                }
                else
                {
                    width += 0.7;
                }
            }

            // 字距、末尾字形和字体差异导致的保守附加宽度。
            return Math.Max(1.0, width) * 1.08;
        }

        private static bool ContainsChinese(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            foreach (char character in text)
            {
                if (IsChineseCharacter(character))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsChineseCharacter(char character)
        {
            // Covers the Unicode blocks CJK Unified Ideographs Extension A, CJK Unified Ideographs
            // and CJK Compatibility Ideographs; kana, Hangul and CJK punctuation do not count.
            return (character >= 0x3400 && character <= 0x4DBF)
                || (character >= 0x4E00 && character <= 0x9FFF)
                || (character >= 0xF900 && character <= 0xFAFF);
        }
    }
}
