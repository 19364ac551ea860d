/*
 * String conversion and formatting helpers that return a caller-supplied default instead of
 * throwing on unparsable input, plus null-safe truncation, joining, file saving and a
 * numbered-suffix bumper for names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;
namespace System.Text
{

    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExternsion
    {
        /// <summary>
        /// 字符串转整数
        /// </summary>
        public static int ToInt(this string str, int def = 0)
        {
            int result;
            // Parses with the current culture's number format; null, empty, out-of-range or
            // non-numeric text returns def.
            if (!int.TryParse(str, out result))
            {
                return def;
            }
            return result;
        }
        /// <summary>
        /// 字符串是否为空
        /// </summary>
        public static bool IsEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }
        /// <summary>
        /// 字符串转浮点数
        /// </summary>
        public static double ToDouble(this string str, double def = 0.0)
        {
            double result;
            // As in ToInt, the current culture decides which characters count as decimal and group
            // separators.
            if (!double.TryParse(str, out result))
            {
                return def;
            }
            return result;
        }
        /// <summary>
        /// 字符串转布尔值
        /// </summary>
        public static bool ToBool(this string str, bool def = false)
        {
            bool result;
            int intVal = 0;
            if (!bool.TryParse(str, out result))
            {
                // Text that is neither true nor false (case-insensitive) is tried as an integer:
                // "0" gives false, "5" or "-1" gives true, and anything else gives def.
                return int.TryParse(str, out intVal) ? intVal != 0 : def;
            }
            return result;
        }
        /// <summary>
        /// 字符串转指定类型的值
        /// </summary>
        public static T ToValue<T>(this string str, T defValue)
        {
            // Blank text and any converter failure, including a type with no conversion from
            // string, return defValue.
            if (string.IsNullOrWhiteSpace(str))
                return defValue;

            try
            {
                TypeConverter typeConverter = TypeDescriptor.GetConverter(typeof(T));
                return (T)typeConverter.ConvertFrom(str);
            }
            catch (Exception)
            {
                return defValue;
            }
        }
        /// <summary>
        ///字符串截取左边
        /// </summary>
        public static string Left(this string str, int length)
        {
            // A length at or beyond the string's length returns the whole string; e.g.
            // "abcdef".Left(3) is "abc" and Right(3) is "def".
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            else if (str.Length <= length)
                return str;
            else
                return str.Substring(0, length);
        }
        /// <summary>
        /// 字符串截取右边
        /// </summary>
        public static string Right(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            else if (str.Length <= length)
                return str;
            else
                return str.Substring(str.Length - length);
        }
        public static string Join(this System.Text.StringBuilder sb, string seperator)
        {
            if (sb == null)
                return string.Empty;

            List<string> list = new List<string>();
            // Joins the builder's individual characters, so "abc" with separator "," gives
            // "a,b,c".
            for (int i = 0; i < sb.Length; i++)
            {
                list.Add(sb[i].ToString());
            }
            return string.Join(seperator, list.ToArray());
        }

        /// <summary>
        /// 连接字符串集合
        /// </summary>
        public static string Join(this IEnumerable<string> strs, string seperator)
        {
            if (strs == null || strs.Any() == false)
                return string.Empty;
            else
                return string.Join(seperator, strs.ToArray());
        }
        /// <summary>
        /// 字符串格式化扩展
        /// </summary>
        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
        /// <summary>
        /// 将字符串保存到文件中
        /// </summary>
        public static void SaveToFile(this string contents, string fileName)
        {
            // Overwrites any existing file.
            File.WriteAllText(fileName, contents);
        }

        public static string Upgrade(this string str)
        {
            // Only names ending in "1)" are bumped: "name" becomes "name(1)", "name(1)" becomes
            // "name(2)" and "name(11)" becomes "name(12)", while "name(2)" gets a second suffix,
            // "name(2)(1)".
            var result = string.Format(@"{0}(1)", str);
            if (!str.EndsWith("1)"))
            { return result; }
            var leftIndex = str.LastIndexOf('(');
            if (leftIndex == -1)
            { return result; }
            // Takes the text between the last '(' and the final ')'; if it is not an integer, as
            // in "a(x1)", the plain (1) suffix is appended instead, giving "a(x1)(1)".
            var numStr = str.Substring(leftIndex + 1, str.Length - leftIndex - 2);
            var newFileName = str.Substring(0, leftIndex);
            var intValue = 1;
            if (!int.TryParse(numStr, out intValue))
            { return result; }
            result = string.Format("{0}({1})", newFileName, intValue + 1);
            return result;
        }
    }
}
