/*
 * String helpers for numeric text and lists. They trim formatted doubles, cut a number off a
 * trailing unit, round, classify single characters, remove whitespace, count bytes, list installed
 * font names, and split and join on one character. Numeric parsing and formatting use the current
 * culture throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Text;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace WelviVio.LIB
{
    public class StringTools
    {
        /// <summary>
        /// 将一个double值，转为字符串。当dValue无限小时，返回0 。
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="precision">精度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string DoubleToString(double dValue,int precision=3)
        {
            // The separator comes from the current culture, so trimming works with "," as well as
            // ".".
            char point = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];//point

            char[] zeroChars = new char[] { '0' };
            string strDou;
            // Values within 0.00001 of zero print as "0", which also avoids output such as "-0".
            if (Math.Abs(dValue) < 0.00001)
            {
                return("0");
            }
            strDou = dValue.ToString();
            strDou = dValue.ToString("F30");
            // Finite values format with a separator after their integer digits, so they take this
            // branch. NaN and infinities print without one and are returned as that text.
            if (strDou.IndexOf(point) > 0)
            {
                string format = string.Format("F{0}",precision);
                // With precision 3, 1.5 becomes "1.500" and then "1.5". 2.0 becomes "2.000", then
                // "2.", and finally "2".
                strDou = dValue.ToString(format);
                if (strDou.IndexOf(point) > 0)
                    strDou = strDou.TrimEnd(zeroChars);
                strDou = strDou.TrimEnd(point);
            }
            return strDou;
        }
        /// <summary>
        /// 移除字符串单位
        /// </summary>
        /// <param name="str">123dd232</param>
        /// <returns>123</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveUnit(string str)
        {
            // Walks digits and at most one '.', cutting at the first other character. "12.5mm"
            // gives "12.5", and a second '.' also cuts, so "1.2.3" gives "1.2".
            bool pointNum = true;
            string numStr = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '.' &pointNum)
                {
                    pointNum = false;
                }
                else if (!char.IsDigit(str[i]))
                {
                    // A '.' already seen with the stop at index 1 means the text began with '.'
                    // followed by a non-digit. numStr is cleared and the input is returned
                    // unchanged.
                    if (i == 1&!pointNum)
                    {
                        numStr = "";
                        break;
                    }
                    numStr = str.Substring(0, i);
                    break;
                }
            }
            // No cut point (all digits, like "123") or a cut at index 0 (like "mm5") leaves numStr
            // empty, and the input is returned as is.
            if (numStr.Length < 1 || numStr == null)
            {
                return str;
            }
            return numStr;
        }
        /// <summary>
        /// 去掉字符串中末尾的0
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveZero(string str)
        {
            string re = str;
            try
            {
                // Reformatting through double drops trailing zeros, so "1.500" gives "1.5". Text
                // that does not parse comes back unchanged.
                re = Convert.ToDouble(str).ToString();
            }
            catch (Exception)
            {
            }
            return re;
        }

        /// <summary>
        /// 有效位截取
        /// </summary>
        /// <param name="str"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CutOffEfficacious(string str, int i)
        {
            if (i < 0)
            {
                return str;
            }
            string re = str;
            try
            {
                // Math.Round rounds half to even by default, so "1.25" with i = 1 gives "1.2". An
                // i above 15, or unparsable text, throws and leaves str unchanged.
                re = Math.Round(double.Parse(str), i).ToString();
            }
            catch (Exception)
            {
            }
            return re;
        }

        /// <summary>
        /// 判断一个字符是否为字母
        /// </summary>
        /// <param name="key">用户输入的字符</param>
        /// <returns>返回判断结果，如果是字母，返回true</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAlphabet(char key)
        {
            bool isAlphabet = true;
            // Anything other than a digit, '+', '-', '.', backspace or carriage return counts as
            // true, so spaces and punctuation do too.
            if (Char.IsDigit(key))
            {
                isAlphabet = false;
            }
            else if ('+' == key || '-' == key || '.' == key || '\b' == key || '\r' == key)
            {
                isAlphabet = false;
            }
            return isAlphabet;
        }

        /// <summary>
        /// 判断字符是否为数字
        /// </summary>
        /// <param name="key">要判断的字符</param>
        /// <returns>返回判断结果，如果为真表示为数字</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNumber(char key)
        {
            bool isNumber = false;
            // Digits, '.' and backspace pass, while '-' and '+' do not. Char.IsDigit also accepts
            // non-ASCII decimal digits.
            if (Char.IsDigit(key))
            {
                isNumber = true;
            }
            else if ('.' == key || '\b' == key)
            {
                isNumber = true;
            }
            return isNumber;
        }

        /// <summary>
        /// 去掉字符串str的空格
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string RemoveSpace(string str)
        {
            string newstr = "";
            for (int x = 0; x < str.Length; x++)
            {
                // Drops every character that char.IsWhiteSpace matches, including tabs and line
                // breaks, not only spaces.
                if (!(Char.IsWhiteSpace(str[x])))
                    newstr += str[x].ToString();
            }
            return newstr;
        }

        /// <summary>
        /// 获取字符串所占字节的长度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetStringByteLength(string str)
        {
            // The count depends on Encoding.Default, so the same string can give different lengths
            // on systems with different default encodings.
            return System.Text.Encoding.Default.GetByteCount(str);
        }

        /// <summary>
        /// 获取windows操作系统字体
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetWindowsFontNames()
        {
            InstalledFontCollection fonts = new InstalledFontCollection(); 
            FontFamily[] ff = fonts.Families;
            List<string> lstFontNames = new List<string>();
            int fCount = ff.Length;
            for (int i = 0; i < fCount; i++)
            {
                string fname = ff[i].Name; //提取出字体的名字。
                lstFontNames.Add(fname);
            }
            // Names are returned in the reverse of the order InstalledFontCollection lists them.
            lstFontNames.Reverse();
            return lstFontNames;
        }

        /// <summary>
        /// 将想要的拆分掉的字符split出来
        /// </summary>
        /// <param name="splitChar"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetSplitedString(char splitChar, string str)
        {
            List<string> listStr = new List<string>();
            // Null or empty input gives null, not an empty list.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            // Empty pieces are kept, so "a,,b" split on ',' gives "a", "" and "b".
            return str.Split(splitChar).ToList();
        }
        /// <summary>
        /// 重新组合字符串
        /// </summary>
        /// <param name="jointChar"></param>
        /// <param name="listStr"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetJointedString(char jointChar, List<string> listStr)
        {
            string strRe = string.Empty;
            // A null list gives an empty string. ["a","b"] joined with ',' gives "a,b", undoing
            // GetSplitedString.
            if (listStr != null)
            {
                int sCount = listStr.Count();
                for (int i = 0; i < sCount; i++)
                {
                    if (i > 0)
                        strRe += jointChar.ToString();
                    strRe += listStr[i];
                }
            }
            return strRe;
        }

    }
}
