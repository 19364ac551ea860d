/*
 * Shows a modeless progress window over the Revit window, or on its own when that handle is zero,
 * and lets a long-running loop advance it one call at a time. The constructor builds and shows the
 * form at once. The caller then calls ProgressStep after each unit of work and stops when it
 * returns false. The user's answer to the closing prompt reaches ProgressStep through m_isStoped,
 * which MyForm_FormClosing sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System.Runtime;
using System.Windows;
using WinForm = System.Windows.Forms;
using ZalreNor.WinForm;
namespace AlnoVia.BreakWallByLevel
{
    public class MyProgressBar
    {
        /// <summary>
        /// Pairs of a step count and a name; the keys are summed into the bar's maximum and walked
        /// by GetCurrentIndex.
        /// </summary>
        private List<KeyValuePair<int, string>> m_subTypeInfoList = new List<KeyValuePair<int, string>>();
        private int m_totalSteps = 0;
        /// <summary>
        /// Counts ProgressStep calls, not the amounts passed to them, so it can differ from the
        /// bar's Value.
        /// </summary>
        private int m_currentStep = 0;

        private WinForm.Form m_MyForm;
        private WinForm.ProgressBar m_pB;
        /// <summary>
        /// Written only in MyForm_FormClosing: true after the user answers Yes, false otherwise.
        /// </summary>
        private bool m_isStoped=false; //是否可以退出 ，是为true 
        public bool IsStoped { get { return m_isStoped; } }
        private WinForm.Label label1;
        /// <summary>
        /// 主构造， 初始化Winform
        /// </summary>
        /// <param name="hWndRevit"></param>
        /// <param name="subTypeInfoList"></param>
        /// <param name="Caption"></param>
        /// <param name="IsCancel"></param>
        public MyProgressBar(WindowHandle hWndRevit, List<KeyValuePair<int, string>> subTypeInfoList, string Caption, bool IsCancel)
        {
            m_MyForm = new WinForm.Form();
            // KeyPreview lets the form see key presses even when the Cancel button has focus, so
            // they reach MyForm_KeyDown.
            m_MyForm.KeyPreview = true;
            m_MyForm.MinimizeBox = false;
            m_MyForm.MaximizeBox = false;
            m_MyForm.FormBorderStyle = WinForm.FormBorderStyle.FixedDialog;
            m_MyForm.StartPosition = WinForm.FormStartPosition.CenterScreen;
            m_MyForm.ShowInTaskbar = false;
            m_MyForm.Width = 340;
            m_MyForm.Height = 140;
            m_MyForm.Text = Caption;
            m_MyForm.FormClosing +=new WinForm.FormClosingEventHandler(MyForm_FormClosing);
            m_MyForm.KeyDown +=new WinForm.KeyEventHandler(MyForm_KeyDown);
            label1 = new WinForm.Label();
            label1.Width = 300;
            label1.Height = 18;
            label1.Left = 16;
            label1.Top = 15;
            label1.Parent = m_MyForm;

            // Example: keys 3 and 5 give a bar maximum of 8.
            foreach (KeyValuePair<int, string> item in subTypeInfoList)
            {
                m_totalSteps += item.Key;
            }
            m_pB = new WinForm.ProgressBar();
            m_pB.Maximum = m_totalSteps;
            m_subTypeInfoList = subTypeInfoList;
            m_pB.Left = 16;
            m_pB.Top = 35;
            m_pB.Width = 300;
            m_pB.Parent = m_MyForm;

            m_pB.Value = 0;
            if (IsCancel)
            {
                WinForm.Button btn = new WinForm.Button() { Text = "取消", DialogResult = WinForm.DialogResult.Cancel, Left = 242, Top = 77, Parent = m_MyForm };
                btn.Click += Btn_Click;
            }
            // Show is modeless, so the constructor returns right away and the caller's work keeps
            // running on this thread.
            if (hWndRevit.Handle != IntPtr.Zero) m_MyForm.Show(hWndRevit); else m_MyForm.Show();
        }

        private void Btn_Click(object sender, System.EventArgs e)
        {
            m_MyForm.Close();
        }

        /// <summary>
        /// Any key, not just Escape, starts a close, which still goes through the Yes/No prompt.
        /// </summary>
        private void MyForm_KeyDown(object sender, WinForm.KeyEventArgs e)
        {
            m_MyForm.Close();
        }

        /// <summary>
        /// Every close path (button, key press, title bar) lands here; any answer but Yes cancels
        /// the close and leaves the work running.
        /// </summary>
        private void MyForm_FormClosing(object sender, WinForm.FormClosingEventArgs e)
        {
            WinForm.DialogResult dlg = WinForm.MessageBox.Show("是否终止当前正在进行的转换操作！", "请选择", WinForm.MessageBoxButtons.YesNo, WinForm.MessageBoxIcon.Warning);
            if (dlg != WinForm.DialogResult.Yes)
            {
                //取消退出
                m_isStoped = false;
                e.Cancel = true;
                return;
            }
            else
            {
                //终止退出
                m_isStoped =true;
            }
        }
        /// <summary>
        /// 进度条推进方法
        /// </summary>
        /// <param name="step"></param>
        public bool ProgressStep(int step)
        {
          
            // Once the user has confirmed stopping, the next call frees the form and tells the
            // caller to quit.
            if (m_isStoped)
                {
                    Dispose();
                    return false;
                }
            //步数累加
            if (m_currentStep > m_pB.Maximum)
            {
                Dispose();
                return false;
            }
            // Value is clamped so large steps stop at Maximum; with a maximum of 8, steps of 2 and
            // then 7 give 2 and then 8.
            m_pB.Value = Math.Min(m_pB.Value + step, m_pB.Maximum);
            // Integer division: 2 of 8 shows 25%, 3 of 8 shows 37%.
            label1.Text = "进度：" + ((m_pB.Value * 100) / m_pB.Maximum) + "%";
            // Pumps queued messages so the form repaints and a button click or key press is
            // handled between calls; a confirmed stop is seen on the next call.
            System.Windows.Forms.Application.DoEvents();
            m_currentStep++;
            return true;
        }
        /// <summary>
        /// 获取当前类型的索引
        /// </summary>
        /// <returns></returns>
        private int GetCurrentIndex()
        {
            // Subtracts each key from the call count in turn; with keys 3 and 5 after four calls,
            // 4 is not below 3, leaving 1, which is below 5, so index 1 is returned.
            int currentIndex = 0;
            int restSteps = m_currentStep;
            foreach (KeyValuePair<int, string> item in m_subTypeInfoList)
            {
                if (restSteps < item.Key)
                {
                    return currentIndex;
                }
                restSteps -= item.Key;
                currentIndex++;
            }
            // Reached when the call count is at least the sum of all keys, giving the list's
            // length.
            return currentIndex;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // The bar is a child of the form; disposing both here also takes the window off the
            // screen.
            if (m_MyForm != null)
            {
                m_pB.Dispose();
                m_MyForm.Dispose();
                
            }
        }
    }
}
