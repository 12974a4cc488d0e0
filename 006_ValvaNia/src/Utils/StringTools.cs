/*
 * Works on sequence-like codes. IncrementString returns the next code by adding one at the
 * rightmost character and carrying leftward, and GetRightNumbers extracts the run of digits that
 * ends a code.
 */
using System.Text.RegularExpressions;
namespace ValvaNia.Utils
{
    /// <summary>
    /// 定義字串處理工具類
    /// </summary>
    public class StringTools
    {
        /// <summary>
        /// 後面數字逐一加1
        /// </summary>
        /// <param name="input">B001 -> B002</param>
        /// <returns></returns>
        public static string IncrementString(string input)
        {
            // Null or empty input returns "0" without entering the loop.
            if (string.IsNullOrEmpty(input)) return "0";

            char[] chars = input.ToCharArray();
            int i = chars.Length - 1;
            // Starting with a carry is what adds one to the last character. The loop stops as soon
            // as a character increments without wrapping.
            bool carryOver = true;

            // The loop walks right to left while a carry remains. A character that is neither a
            // digit nor a letter is kept, and a pending carry adds a new character after it,
            // e.g. "B-9" becomes "B-10".
            while (i >= 0 && carryOver)
            {
                char currentChar = chars[i];
                if (char.IsDigit(currentChar))
                {
                    // 數字處理: '9'進位為'0' 其餘加1
                    if (currentChar == '9')
                    {
                        chars[i] = '0';
                        carryOver = true;
                    }
                    else
                    {
                        // A digit other than '9' stays a digit when one is added, e.g. "B001"
                        // becomes "B002" and the loop ends.
                        chars[i] = (char)(currentChar + 1);
                        carryOver = false;
                    }
                }
                else if (char.IsLower(currentChar))
                {
                    // 小寫字母處理: 'z'進位為'a' 其餘加1
                    if (currentChar == 'z')
                    {
                        // Letters wrap within their own case, so "Az9" becomes "Bao": 9 wraps to
                        // 0, z wraps to a, and A becomes B.
                        chars[i] = 'a';
                        carryOver = true;
                    }
                    else
                    {
                        chars[i] = (char)(currentChar + 1);
                        carryOver = false;
                    }
                }
                else if (char.IsUpper(currentChar))
                {
                    // 大寫字母處理: 'Z'進位為'A' 其餘加1
                    if (currentChar == 'Z')
                    {
                        chars[i] = 'A';
                        carryOver = true;
                    }
                    else
                    {
                        chars[i] = (char)(currentChar + 1);
                        carryOver = false;
                    }
                }
                else
                {
                    // 無進位
                    if (i < chars.Length - 1)
                    {
                        char next = chars[i + 1];
                        // The character after the separator has already wrapped, and its kind
                        // picks the inserted one: "x-z" becomes "x-aa".
                        string lead = char.IsDigit(next) ? "1" : char.IsLower(next) ? "a" : "A";
                        return new string(chars, 0, i + 1) + lead + new string(chars, i + 1, chars.Length - i - 1);
                    }
                    // A separator in the last position stops the loop with nothing changed, so
                    // "B-" comes back as "B-".
                    carryOver = false;
                }
                i--;
            }

            if (carryOver)
            {
                // 如果字符串全部進位 (e.g., "zzz" -> "aaaa", "999" -> "1000")
                if (chars.Length > 0)
                {
                    char firstChar = chars[0];
                    // The added leading character matches the kind of the first character, which
                    // has wrapped to its lowest value, e.g. "Z9" becomes "AA0".
                    if (char.IsDigit(firstChar)) return "1" + new string(chars);
                    if (char.IsLower(firstChar)) return "a" + new string(chars);
                    return "A" + new string(chars);
                }
                else
                {
                    return "1";
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// 取得右邊數字 若沒有就回傳1
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetRightNumbers(string input)
        {
            // The pattern matches only digits at the very end and keeps leading zeros: "B012"
            // gives "012", "B012A" and "ABC" give "1", and null or empty input gives an empty
            // string.
            Regex regex = new Regex(@"\d+$");
            if (string.IsNullOrEmpty(input)) return string.Empty;
            var match = regex.Match(input);
            return match.Success ? match.Value : "1";
        }
    }
}
