/*
 * Produces the next name in a sequence by incrementing the rightmost letter or digit of a string
 * and carrying leftward like an odometer, and also holds settable parent and child names and
 * quantities. Both string overloads trim the input and pass its characters and length to the
 * char-array overload. That overload walks right to left recursively, changes the array in place,
 * and puts "1" in front when a carry runs past the first character.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;

namespace ValvaNia.CreateGroup
{
    public class CreateGroup
    {
        public string ParentName { get; set; }
        public string ChildName { get; set; }
        public int ParentQuantity { get; set; }
        public int ChildQuantity { get; set; }
        /// <summary>
        /// 修改零件名称
        /// </summary>
        public bool PartName { get; set; }
        /// <summary>
        /// Increments both digits and letters. Null or empty input yields "1".
        /// </summary>
        public static string GetAutoIncrease(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "1";
            }
            else
            {
                return GetAutoIncrease(s.Trim().ToCharArray(), s.Trim().Length, true, true);
            }
        }
        public static string GetAutoIncrease(string s, bool increaseDigital, bool increaseAlphabet)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "1";
            }
            else
            {
                return GetAutoIncrease(s.Trim().ToCharArray(), s.Trim().Length, increaseDigital, increaseAlphabet);
            }
        }

        /// <summary>
        /// startIndex counts the characters still to examine, so cs[startIndex - 1] is the current
        /// one, and each recursive call moves one place left. Examples: "A9" gives "B0", and "Z9"
        /// carries through both places and gives "1A0".
        /// </summary>
        public static string GetAutoIncrease(char[] cs, int startIndex, bool increaseDigital, bool increaseAlphabet)
        {
            if (startIndex == 0)
            {
                return "1" + new string(cs);
            }
            else
            {
                int c = cs[startIndex - 1];
                // Digits '0'–'9'. When increaseDigital is false the digit is left as it is and the
                // search moves left, so "A1" becomes "B1".
                if (c >= 48 && c <= 57)
                {
                    if (increaseDigital)
                    {
                        // '9' wraps to '0' and carries into the character on its left.
                        if (c == 57)
                        {
                            cs[startIndex - 1] = '0';
                            return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                        }
                        else
                        {
                            cs[startIndex - 1] = (char)(c + 1);
                            return new string(cs);
                        }
                    }
                    else
                    {
                        return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                    }
                }
                else if (c >= 65 && c <= 90)
                {
                    if (increaseAlphabet)
                    {
                        if (c == 90)
                        {
                            cs[startIndex - 1] = 'A';
                            return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                        }
                        else
                        {
                            cs[startIndex - 1] = (char)(c + 1);
                            return new string(cs);
                        }
                    }
                    else
                    {
                        return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                    }
                }
                else if (c >= 97 && c <= 122)
                {
                    if (increaseAlphabet)
                    {
                        if (c == 122)
                        {
                            cs[startIndex - 1] = 'a';
                            return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                        }
                        else
                        {
                            cs[startIndex - 1] = (char)(c + 1);
                            return new string(cs);
                        }
                    }
                    else
                    {
                        return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                    }
                }
                else
                {
                    return GetAutoIncrease(cs, startIndex - 1, increaseDigital, increaseAlphabet);
                }
            }
        }
    }
}
