/*
 * Tests single characters against the CJK range U+4E00–U+9FA5 and derives pinyin initials for runs
 * of such characters. GetFirstPYList cuts the input into runs of consecutive characters in that
 * range and passes each character to GetFirstPY. GetFirstPY encodes the character in GB2312, joins
 * its two bytes into one number and maps that number through fixed ranges to an uppercase letter.
 * Characters that fall outside every range or fail to encode are dropped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ZalreNor.StringUtility
{
    /// <summary>
    /// 简体中文相关功能类
    /// </summary>
    public class SimpleChineseUtilityMethod
    {
        /// <summary>
        /// 包含简体汉字的正则表达式（包含零、一 、二、三、四、五、 六 、七 、八、 九）
        /// </summary>
        private static Regex ifSimpleChineseCharAndNumberRegex = new Regex(@"^[\u4E00-\u9FA50123456789]$");

        /// <summary>
        /// Anchored with ^ and $ around one character class with no quantifier, so it matches only
        /// when the whole input is one character in U+4E00–U+9FA5.
        /// </summary>
        private static Regex ifSimpleChineseCharRegex = new Regex(@"^[\u4E00-\u9FA5]$");

        /// <summary>
        /// 是否是简体中文
        /// </summary>
        /// <param name="input">输入的字符串</param>
        /// <param name="ifTotal">是否全匹配</param>
        /// <returns></returns>
        public static bool IfIsSimpleChinese(string input, bool ifTotal = false)
        {
            // Null, empty or whitespace-only input returns false before any regex runs.
            if (string.IsNullOrWhiteSpace(input))
            {
                return false;
            }
            // ifTotal true picks the pattern that also accepts an ASCII digit 0–9. Either pattern
            // needs the input to be a single character, optionally followed by a final newline as
            // $ allows, so "中" returns true and "中文" returns false.
            Regex regex = ifTotal ? ifSimpleChineseCharAndNumberRegex : ifSimpleChineseCharRegex;
            return regex.IsMatch(input);
        }

        /// <summary>
        /// 获取简体中文字符串的首字母组合
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static List<List<char>> GetFirstPYList(string input)
        {
            List<List<char>> lstfirstPY = new List<List<char>>();
            // Null or whitespace-only input returns an empty outer list.
            if (string.IsNullOrWhiteSpace(input))
            {
                return lstfirstPY;
            }
            // Each run of consecutive Chinese characters yields one inner list.
            MatchCollection matches = Regex.Matches(input, @"[\u4E00-\u9FA5]+");
            foreach (Match m in matches)
            {
                List<char> temp = new List<char>();
                // The inner list is added before it is filled, so a run whose characters all yield
                // null still leaves an empty inner list. For example, "ab中文c国" gives two inner
                // lists, one per run.
                lstfirstPY.Add(temp);

                string str = m.Value;
                int length = str.Length;
                for (int i = 0; i < length; i++)
                {
                    char everyChar = str[i];
                    // A null result is skipped, so an inner list can be shorter than the run it
                    // came from.
                    char? ret = GetFirstPY(everyChar.ToString());
                    if (ret != null)
                    {
                        temp.Add(ret.Value);
                    }
                }
            }
            return lstfirstPY;
        }



        /// <summary>
        /// 根据int范围来判断简体中文的首字母
        /// </summary>
        /// <param name="str">简体汉字</param>
        /// <returns>首字母</returns>
        private static char? GetFirstPY(string str)
        {
            // Any exception falls to the empty catch and yields null. This includes GetEncoding
            // throwing on a runtime where GB2312 is not registered, which makes every call return
            // null.
            try
            {
                // GB2312 gives the two-byte codes that the ranges below use; a single-byte result
                // makes b[1] throw, which the catch turns into null.
                byte[] b = System.Text.Encoding.GetEncoding("GB2312").GetBytes(str);
                long c;
                // The lead byte times 256 plus the trail byte reads the two bytes as one
                // big-endian 16-bit value. For example, bytes 0xB0,0xA1 give 176*256+161 = 45217,
                // the low end of the 'A' range.
                int d = Convert.ToInt32(b[0]);
                int f = Convert.ToInt32(b[1]);
                c = d * 256 + f;
                // The ranges are checked in ascending order and adjoin without gaps from 45217 to
                // 55289. Values outside that span fall through to null, and no range returns I, U
                // or V.
                if (c >= 45217L && c <= 45252L)
                {
                    return 'A';
                }
                else if (c >= 45253L && c <= 45760L)
                {
                    return 'B';
                }
                else if (c >= 45761L && c <= 46317L)
                {
                    return 'C';
                }
                else if (c >= 46318L && c <= 46825L)
                {
                    return 'D';
                }
                else if (c >= 46826L && c <= 47009L)
                {
                    return 'E';
                }
                else if (c >= 47010L && c <= 47296L)
                {
                    return 'F';
                }
                else if (c >= 47297L && c <= 47613L)
                {
                    return 'G';
                }
                else if (c >= 47614L && c <= 48118L)
                {
                    return 'H';
                }
                else if (c >= 48119L && c <= 49061L)
                {
                    return 'J';
                }
                else if (c >= 49062L && c <= 49323L)
                {
                    return 'K';
                }
                else if (c >= 49324L && c <= 49895L)
                {
                    return 'L';
                }
                else if (c >= 49896L && c <= 50370L)
                {
                    return 'M';
                }
                else if (c >= 50371L && c <= 50613L)
                {
                    return 'N';
                }
                else if (c >= 50614L && c <= 50621L)
                {
                    return 'O';
                }
                else if (c >= 50622L && c <= 50905L)
                {
                    return 'P';
                }
                else if (c >= 50906L && c <= 51386L)
                {
                    return 'Q';
                }
                else if (c >= 51387L && c <= 51445L)
                {
                    return 'R';
                }
                else if (c >= 51446L && c <= 52217L)
                {
                    return 'S';
                }
                else if (c >= 52218L && c <= 52697L)
                {
                    return 'T';
                }
                else if (c >= 52698L && c <= 52979L)
                {
                    return 'W';
                }
                else if (c >= 52980L && c <= 53688L)
                {
                    return 'X';
                }
                else if (c >= 53689L && c <= 54480L)
                {
                    return 'Y';
                }
                else if (c >= 54481L && c <= 55289L)
                {
                    return 'Z';
                }
            }
            catch
            {
            }
            // Reached for codes outside every range and after any caught exception.
            return null;
        }
    }
}
