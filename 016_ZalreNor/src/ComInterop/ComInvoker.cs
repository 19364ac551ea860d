/*
 * Wraps late-bound calls on COM objects (property sets, property reads with or without index
 * arguments, and method calls) and converts between spreadsheet column letters and 1-based column
 * numbers. Every call finds its member by name on the object's runtime type through InvokeMember,
 * so an unknown name only fails at run time. InvokeMethodWithRetry builds on GetProperty and
 * SetProperty. When a method call throws, it reads the object's TabSilent property, sets
 * DisplayAlerts on that result to true, calls the method once more, and sets DisplayAlerts back to
 * false.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace ComInterop
{
    static class ComInvoker
    {
        /// <summary>
        /// 为属性赋值
        /// </summary>
        /// <param name="task">相应对象</param>
        /// <param name="jmp">属性名称</param>
        /// <param name="arg">属性值</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetProperty(object task, string jmp, object[] arg)
        {
            try
            {
                // arg holds the new value as a one-element array, as in the DisplayAlerts calls
                // made by InvokeMethodWithRetry.
                task.GetType().InvokeMember(jmp, BindingFlags.SetProperty, null, task, arg);
            }
            catch (Exception this_error)
            {
                throw this_error;
            }
        }

        /// <summary>
        /// 读取属性
        /// </summary>
        /// <param name="task">相应对象</param>
        /// <param name="jmp">属性名称</param>
        /// <returns>属性值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetProperty(object task, string jmp)
        {
            // A null argument array reads a property that takes no index.
            return task.GetType().InvokeMember(jmp, BindingFlags.GetProperty, null, task, null);
        }

        /// <summary>
        /// 读取属性
        /// </summary>
        /// <param name="task">相应对象</param>
        /// <param name="jmp">属性名称</param>
        /// <param name="arg">属性附加形参</param>
        /// <returns>属性值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPropertyWithArguments(object task, string jmp, object[] arg)
        {
            // arg carries the index arguments that a parameterized property needs.
            return task.GetType().InvokeMember(jmp, BindingFlags.GetProperty, null, task, arg);
        }

        /// <summary>
        /// 调用相应函数
        /// </summary>
        /// <param name="task">相应对象</param>
        /// <param name="jmp">函数名称</param>
        /// <param name="arg">函数参数</param>
        /// <returns>函数返回值</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object InvokeMethodWithRetry(object task, string jmp, object[] arg)
        {
            try
            {
                // The first attempt runs with whatever alert setting the application currently
                // has.
                return task.GetType().InvokeMember(jmp, BindingFlags.InvokeMethod, null, task, arg);
            }
            catch (Exception)
            {
                // Any exception from the first attempt leads here. TabSilent must be readable on
                // task, or this read throws in place of the original exception.
                object owner = GetProperty(task, "TabSilent");
                try
                {
                    // Alerts are on only around the second call and are set back to false once it
                    // returns normally.
                    SetProperty(owner, "DisplayAlerts", new object[] { true });
                    object result = task.GetType().InvokeMember(jmp, BindingFlags.InvokeMethod, null, task, arg);
                    SetProperty(owner, "DisplayAlerts", new object[] { false });
                    return result;
                }
                catch (Exception ex2)
                {
                    throw ex2;
                }
            }
        }

        /// <summary>
        /// 列编号转列号
        /// </summary>
        /// <param name="strColNum">列编号</param>
        /// <returns>列号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int ColumnLettersToNumber(string strColNum)
        {
            //A--> 65
            string str = strColNum.ToUpper();
            // The letters are read as base 26 with no zero digit, so 'AB' gives 1*26 + 2 = 28 and
            // 'Z' gives 26.
            int columnNumber = 0;
            int length = strColNum.Length;
            char baseChar = 'A';
            //AB-->1*26^1+2*26^0
            for (int i = 0; i < length; i++)
            {
                //计算单个位置代表的值
                int n = (str[i] - baseChar) + 1;
                // Math.Pow returns a double, so each place value is cast back to int before it is
                // added.
                n *= (int)Math.Pow(26, length - i - 1);
                //计算值的总和
                columnNumber += n;
            }
            return columnNumber;
        }
        /// <summary>
        /// 列号转列编号
        /// </summary>
        /// <param name="intColNum">列号</param>
        /// <returns>列编号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string NumberToColumnLetters(int intColNum)
        {
            // Digits are collected least significant first, each in 1..26, and reversed
            // afterwards.
            List<int> lstacc = new List<int>();
            int remaining = intColNum;
            while (remaining > 26)
            {
                // A remainder of 0 stands for 'Z', so 26 is taken off before dividing. For 52: add
                // 26, 52-26=26, 26/26=1, the loop ends, 1 is added, and [1,26] gives "AZ".
                if (remaining % 26 == 0)
                {
                    lstacc.Add(26);
                    remaining -= 26;
                }
                else
                {
                    lstacc.Add(remaining % 26);
                    // Subtracting the remainder makes the division exact. For 28: add 2, 28-2=26,
                    // 26/26=1, and the final digits [1,2] give "AB".
                    remaining -= remaining % 26;
                }
                remaining /= 26;
            }
            // The leading digit is what is left, at most 26. Inputs below 1 skip the loop and
            // yield a single character below 'A'.
            lstacc.Add(remaining);
            lstacc.Reverse();
            StringBuilder abstrbu = new StringBuilder();
            foreach (int iii in lstacc)
            {
                // Digit 1 maps to code 65 ('A'), so 26 maps to 'Z'.
                abstrbu.Append((char)(iii - 1 + 65));
            }
            return abstrbu.ToString();
        }
    }
}
