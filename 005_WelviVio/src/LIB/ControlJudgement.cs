/*
 * Validation helpers for WinForms input controls. The single-control checks read the trimmed Text
 * and move focus to a control that fails. The list checks walk a List<Control> in order and stop
 * at the first failing control, so at most one control in the list is focused. The empty check
 * over a list also passes a fixed message to BelbeTec.Information when it stops.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelviVio.Controls;
using System.Runtime.CompilerServices;

namespace WelviVio.LIB
{
    public class ControlJudgement
    {
        /// <summary>
        /// 判断控件中的文本是否为空文本
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsControlEmpty(Control tb)
        {
            bool re = false;
            // Trim makes whitespace-only text count as empty. Focusing the control puts the user
            // on the field that still needs filling.
            if (tb.Text.Trim() == "")
            {
                re = true;
                tb.Focus();
            }
            return re;
        }
        /// <summary>
        /// 判断控件列表中，是否有空文本框
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAllControlEmpty(List<Control> list)
        {
            bool re = false;
            // An empty list returns false, meaning no empty control was found.
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    if (ControlJudgement.IsControlEmpty(item))
                    { 
                        re = true;
                        BelbeTec.Information("不能有空行");
                        // Stopping here means only the first empty control is focused and the
                        // message is raised once.
                        break;
                    }
                }
            }
            return re;
        }
        /// <summary>
        /// 判断控件中的内容是否为一个纯数字
        /// </summary>
        /// <param name="tb"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsControlNumber(Control tb)
        {
            bool re = true;
            try
            {
              
                if (Convert.ToDouble(tb.Text.Trim()) <= 0.0)
                {
                    re = false;
                    tb.Focus();
                }

                return re;
            }
            catch (Exception)
            {
                // A parse failure returns false without focusing the control.
                re = false;
                return re;
            }
        }
        /// <summary>
        /// 判断控件列表中的所有控件的值是否为数字，小于0，也是false
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAllControlNumber(List<Control> list)
        {
            // Starting at false makes an empty list return false. The value becomes true only as
            // each control passes, so ["3","0"] ends false at the second control.
            bool re = false;
            if (list.Count > 0)
            {
                foreach (var item in list)
                {
                    if (!IsControlNumber(item))
                    {
                        re = false;
                        break;
                    }
                    else
                    {
                        re = true;
                    }
                }
            }
            return re;
        }

    }
}
