/*
 * Steps alphanumeric codes like an odometer and pulls trailing digits from a string.
 * IncrementString starts at the rightmost character and raises digits and letters within their own
 * range, carrying from 9, z and Z to the next position left. A carry stops at any other character.
 * GetRightNumbers returns the trailing digit run, or "1" when the string has none.
 */
using System.Text.RegularExpressions;

namespace ValvaNia.Utils
{
    public class StringTools
    {
        /// <summary>
        /// 输入字符步进1
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        
        public static string IncrementString(string input)
        {
            // Null or empty input starts the sequence at "0".
            if (string.IsNullOrEmpty(input)) return "0";

            char[] chars = input.ToCharArray();
            int index = chars.Length - 1;
            bool needIncrement = true;

            // The loop stops at the first character that absorbs the carry; for "A9", '9' becomes
            // '0' and 'A' becomes 'B', giving "B0".
            while (index >= 0 && needIncrement)
            {
                char currentChar = chars[index];

                if (char.IsDigit(currentChar))
                {
                    if (currentChar == '9')
                    {
                        chars[index] = '0';
                        needIncrement = true;
                    }
                    else
                    {
                        chars[index] = (char)(currentChar + 1);
                        needIncrement = false;
                    }
                }
                else if (char.IsLower(currentChar))
                {
                    if (currentChar == 'z')
                    {
                        chars[index] = 'a';
                        needIncrement = true;
                    }
                    else
                    {
                        chars[index] = (char)(currentChar + 1);
                        needIncrement = false;
                    }
                }
                else if (char.IsUpper(currentChar))
                {
                    if (currentChar == 'Z')
                    {
                        chars[index] = 'A';
                        needIncrement = true;
                    }
                    else
                    {
                        chars[index] = (char)(currentChar + 1);
                        needIncrement = false;
                    }
                }
                else
                {
                    // Any other character is kept, and a pending carry adds a new character after
                    // it, so "a-9" gives "a-10".
                    if (index < chars.Length - 1)
                    {
                        char next = chars[index + 1];
                        string lead = char.IsDigit(next) ? "1" : char.IsLower(next) ? "a" : "A";
                        return new string(chars, 0, index + 1) + lead + new string(chars, index + 1, chars.Length - index - 1);
                    }
                    // A trailing symbol has nothing after it to extend, so "a-" comes back
                    // unchanged.
                    needIncrement = false;
                }
                index--;
            }

            // Every character carried, so a new leading character of the first character's kind is
            // added: "99" gives "100", "zz" gives "aaa", "Zz" gives "AAa".
            if (needIncrement)
            {
                if (chars.Length > 0)
                {
                    char first = chars[0];
                    if (char.IsDigit(first)) return "1" + new string(chars);
                    if (char.IsLower(first)) return "a" + new string(chars);
                    return "A" + new string(chars);
                }
                return "1";
            }
            return new string(chars);
        }

        /// <summary>
        /// 截取右侧数字
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public string GetRightNumbers(string input)
        {
            // Matches only digits at the very end: "abc123" gives "123", and "12abc" has no match.
            Regex regex = new Regex(@"\d+$");

            if (string.IsNullOrEmpty(input)) return string.Empty;

            Match match = regex.Match(input);
            // A string with no trailing digits gives "1"; null or empty input gives an empty
            // string.
            return match.Success ? match.Value : "1";
        }
    }
}
