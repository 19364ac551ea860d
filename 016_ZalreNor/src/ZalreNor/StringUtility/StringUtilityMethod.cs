/*
 * Static helpers for splitting and joining strings, building a timestamp string, stripping
 * whitespace, counting bytes, and checking or tidying numeric text typed into input fields.
 * IsAlphabet and IsNumber compare a char with WinForms Keys values, which ties the class to
 * System.Windows.Forms. The methods share no state and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ZalreNor.StringUtility
{
    /// <summary>
    /// 字符串相关计算的工具类
    /// </summary>
    public static class StringUtilityMethod
    {
        /// <summary>
        /// 均分字符串
        /// </summary>
        /// <param name="strInput">输入字符串</param>
        /// <param name="useCount">每段需要多长</param>
        /// <returns>字典表，{key：序列号，value：字符串}</returns>
        public static List<string> SplitStringByCount(string strInput, uint useCount)
        {
            //返回值：字符串转换成的字典
            List<string> retList = new List<string>();
            // Null, empty or whitespace-only input returns an empty list, while a non-blank string
            // that contains spaces is split as it is.
            if (string.IsNullOrWhiteSpace(strInput))
            {
                return retList;
            }
            //当前分割截取的子字符串
            string tempStr;
            //切割开的串的长度
            int cutLength;

            int i = 0;
            while (i < strInput.Length)
            {
                cutLength = (int)useCount;
                // Clamps the last piece to what remains; for example, "abcdefg" with useCount 3
                // gives "abc", "def" and "g".
                cutLength = System.Math.Min(strInput.Length - i, cutLength);
                //处理最后一个为空字符串的情况
                if (cutLength == 0)
                {
                    // With useCount 0, i would never advance. Forcing 1 splits the input into
                    // single characters, so "abc" gives "a", "b" and "c".
                    cutLength = 1;
                }

                tempStr = strInput.Substring(i, cutLength);
                retList.Add(tempStr);

                i += cutLength;
            }
            return retList;
        }

        /// <summary>
        /// 连接字符串（利用StringBuilder提升性能，以免在循环拼接时频繁复制字符串）
        /// </summary>
        /// <param name="lstInput">需要拼接的字符串序列</param>
        /// <returns>拼接完毕的字符串</returns>
        public static string MergeListString(List<string> lstInput)
        {
            StringBuilder result = new StringBuilder();
            // A null list throws at foreach, and null items are skipped, so ["a", null, "b"] gives
            // "ab".
            foreach (var item in lstInput)
            {
                if (item == null)
                {
                    continue;
                }
                result.Append(item);
            }
            return result.ToString();
        }

        /// <summary>
        /// 获取拼接后的当前时间字符串
        /// </summary>
        /// <returns>拼接后的当前时间字符串</returns>
        public static string GetNowDateTimeString()
        {
            DateTime nowTime = DateTime.Now;
            StringBuilder strBuild = new StringBuilder();

            // The parts use local time and are appended without padding or separators, so the
            // length varies and results can collide. For example, month 1 day 11 and month 11 day
            // 1 both append "111".
            strBuild.Append(nowTime.Year);
            strBuild.Append(nowTime.Month);
            strBuild.Append(nowTime.Day);

            strBuild.Append(nowTime.Hour);
            strBuild.Append(nowTime.Minute);
            strBuild.Append(nowTime.Second);
            strBuild.Append(nowTime.Millisecond);

            return strBuild.ToString();
        }

        /// <summary>
        /// 判断整数
        /// </summary>
        /// <param name="_string">字符串</param>
        /// <returns>true：输入有效，false：输入无效</returns>
        public static bool IsPositiveInteger(string _string)
        {
            // char.IsDigit also accepts non-ASCII decimal digits. "0" and "007" return true, while
            // "-1" and " 1" return false.
            if (string.IsNullOrEmpty(_string))
            {
                return false;
            }

            foreach (char _cha in _string)
            {
                if (!char.IsDigit(_cha))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 判断是否全是正实数
        /// </summary>
        /// <param name="_string">字符串</param>
        /// <returns>true：输入有效，false：输入无效</returns>
        public static bool IsPositiveRealNum(string _string)
        {
            if (string.IsNullOrEmpty(_string))
            {
                return false;
            }

            foreach (char _cha in _string)
            {
                // Any number of dots is accepted, so "1.2.3" and "." both return true.
                if (!char.IsDigit(_cha) && _cha != '.')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 去除实数的单位
        /// </summary>
        /// <param name="inputStr">输入的文本</param>
        /// <returns>去除单位后文本</returns>
        public static string RemoveUnit(string inputStr)
        {
            // ifOnceDot stays true until the first dot is seen. A second dot counts as a non-digit
            // and ends the number.
            bool ifOnceDot = true;
            //人为设置赋值， 使得这一串数字为0
            string numberStr = string.Empty;
            //循环判断第一次出现非数字（或点号）的位置
            for (int i = 0; i < inputStr.Length; i++)
            {
                if (inputStr[i] == '.' & ifOnceDot)
                {
                    ifOnceDot = false;
                }
                else if (!char.IsDigit(inputStr[i]))
                {
                    //如果第一位就出问题，则直接返回0
                    if (i == 1 && !ifOnceDot)
                    {
                        numberStr = string.Empty;
                        break;
                    }
                    //拆掉前i个单位然后返回
                    numberStr = inputStr.Substring(0, i);
                    break;
                }
            }
            // If no stop is found, as in "12.5", or the stop is at index 0, as in "kg5", numberStr
            // is empty and the original string is returned.
            if (numberStr.Length < 1 || numberStr == null)
            {
                return inputStr;
            }
            return numberStr;
        }

        /// <summary>
        /// 去除数值无效的0
        /// </summary>
        /// <param name="inputStr">输入文本框的值</param>
        /// <returns>处理完成的字符串</returns>
        public static string RemoveZero(string inputStr)
        {
            string tempStr = inputStr;
            try
            {
                // Parsing to double and formatting back drops extra zeros, so "12.500" becomes
                // "12.5" and "007" becomes "7". Both steps use the current culture. Null becomes
                // "0", and unparsable text comes back unchanged through the empty catch.
                tempStr = Convert.ToDouble(inputStr).ToString();
            }
            catch (Exception)
            {
            }
            return tempStr;
        }

        /// <summary>
        /// 输入框数据取有效位
        /// </summary>
        /// <param name="inputStr">输入框数值</param>
        /// <param name="i">有效位数</param>
        /// <returns>处理过后的输入框数值</returns>
        public static string CutOffEfficacious(string inputStr, int i)
        {
            // A negative i returns the input without parsing it.
            if (i < 0)
            {
                return inputStr;
            }
            string tempStr= inputStr;
            try
            {
                // i is the number of decimal places. Math.Round defaults to round-half-to-even, so
                // "0.125" with i = 2 gives "0.12". An i above 15 makes Math.Round throw, and the
                // catch then returns the input unchanged.
                tempStr = System.Math.Round(double.Parse(inputStr), i).ToString();
            }
            catch (Exception)
            {
                
            }
            return tempStr;
        }

        /// <summary>
        /// 判断字母或者文字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsAlphabet(char key)
        {
            bool isAlphabet = true;
            if (Char.IsDigit(key))//如果是数字
            {
                isAlphabet = false;
            }
            else if (('+' == key) || ('-' == key) || ('.' == key) || (Keys.Back == (Keys)key) || (Keys.Enter == (Keys)key))
            {
                // '+', '-', '.' and chars whose code equals Keys.Back (8) or Keys.Enter (13)
                // return false. Everything else, including spaces and punctuation, returns true.
                isAlphabet = false;
            }
            return isAlphabet;
        }

        /// <summary>
        ///  判断数字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsNumber(char key)
        {
            bool isNumber = false;
            if (Char.IsDigit(key))//如果是数字
            {
                isNumber = true;
            }
            else if (('.' == key) || (Keys.Back == (Keys)key))
            {
                // Accepts digits, '.' and the char whose code equals Keys.Back (8); '+', '-' and
                // Enter return false.
                isNumber = true;
            }
            return isNumber;
        }

        /// <summary>
        /// 去除字符串中所有空格
        /// </summary>
        /// <param name="inputStr">输入字符串</param>
        /// <returns>去除掉空格后的字符串</returns>
        public static string RemoveSpace(string inputStr)
        {
            string tempStr = string.Empty;
            for (int i = 0; i < inputStr.Length; i++)
            {
                // Char.IsWhiteSpace also matches tabs, newlines and other Unicode spaces. Each
                // kept char is concatenated into a new string.
                if (!Char.IsWhiteSpace(inputStr[i]))
                {
                    tempStr += inputStr[i];
                }
            }
            return tempStr;
        }

        /// <summary>
        /// 获取字符串UTF-8长度
        /// 原来为为长度，现在定义成返回字符串一个byte数
        /// </summary>
        /// <param name="inputStr">输入字符串</param>
        /// <returns>返回输入字符串的长度</returns>
        public static int GetStringByteLength(string inputStr)
        {
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so the count depends on the runtime. For example, "中" counts 2 under
            // a GB2312 code page and 3 under UTF-8.
            return System.Text.Encoding.Default.GetByteCount(inputStr);
        }

    }
}
