/*
 * Shows a small progress window over the Revit window while a long calculation runs, and lets the
 * user stop it. The caller passes segments whose Key values sum to the bar maximum, then calls
 * ProgressStep after each piece of work. Each call advances the bar and pumps window messages so
 * the button and keys respond. It returns false, disposing the window, once the user has confirmed
 * stopping or the call count has passed the maximum. Closing by button, key or window frame goes
 * through a Yes/No confirmation that sets the stop flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalreNor.WinForm;

namespace AlnoVia.Common
{
    /// <summary>
    /// 插件进度条,无P/Invoke,将进度条设置成模块对话框,在各程序调用完成一部分工作后进行该进度条调用.
    /// </summary>
    public class MyProgressBar
    {
        //存储了要计算的进度信息
        private List<KeyValuePair<int, string>> _subTypeInfoInt = new List<KeyValuePair<int, string>>();
        //记录进度条总量
        private int totalProgressBarCount;
        //已运行进度
        private int currentPrograssBar;
        //创建进度条所需控件
        private System.Windows.Forms.Form _progressForm;
        private System.Windows.Forms.ProgressBar _progressBar;
        private bool _isStop;
        private System.Windows.Forms.Label _lblByPercent;

        /// <summary>
        /// 进度条初始化
        /// </summary>
        /// <param name="hWndRevit">Revit窗口句柄</param>
        /// <param name="subTypeInfoList">存储的计算进度信息，格式KeyValuePair<int, string></param>
        /// <param name="Caption">输入字符</param>
        /// <param name="IsCancel">是否显示取消按钮</param>
        public MyProgressBar(WindowHandle hWndRevit, List<KeyValuePair<int, string>> subTypeInfoList, string Caption, bool IsCancel)
        {
            _progressForm = new System.Windows.Forms.Form();
            _progressForm.KeyPreview = true;
            _progressForm.MinimizeBox = false;
            _progressForm.MaximizeBox = false;
            _progressForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            _progressForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            _progressForm.ShowInTaskbar = false;       //任务栏显示
            _progressForm.Width = 340;
            _progressForm.Height = 140;
            _progressForm.Text = Caption;
            _progressForm.FormClosing += OnFormClose;   //关闭
            _progressForm.KeyDown += OnKeyDown;         //按键

            #region  进度文字控件
            _lblByPercent = new System.Windows.Forms.Label();
            _lblByPercent.Width = 300;
            _lblByPercent.Height = 18;
            _lblByPercent.Left = 16;
            _lblByPercent.Top = 15;
            _lblByPercent.Parent = _progressForm;
            #endregion

            // The maximum is the sum of all segment weights; segments weighted 10 and 5 give a
            // maximum of 15.
            foreach (KeyValuePair<int, string> item in subTypeInfoList) totalProgressBarCount += item.Key;
            #region 进度条控件
            _progressBar = new System.Windows.Forms.ProgressBar();
            _progressBar.Maximum = totalProgressBarCount;
            _subTypeInfoInt = subTypeInfoList;
            _progressBar.Left = 16;
            _progressBar.Top = 35;
            _progressBar.Width = 300;
            _progressBar.Parent = _progressForm;     
            _progressBar.Value = 0;
            #endregion

            #region 按钮控件
            if (IsCancel == true)
            {
                System.Windows.Forms.Button btnCancel = new System.Windows.Forms.Button
                {
                    Text = "取消",
                    DialogResult = System.Windows.Forms.DialogResult.Cancel,
                    Left = 242,
                    Top = 77,
                    Parent = _progressForm
                };

                btnCancel.Click += OnCancleClick;
            }
            #endregion
            // Show is modeless, so the constructor returns at once and the caller's loop keeps
            // running. The Revit window becomes the owner only when its handle is nonzero.
            if (hWndRevit.Handle != IntPtr.Zero) _progressForm.Show(hWndRevit); else _progressForm.Show();
        }
        /// <summary>
        /// 进度条展示
        /// </summary>
        /// <param name="step">步长</param>
        /// <returns>是否进度条需要继续往下走的判断</returns>
        public bool ProgressStep(int step)
        {
            if (_isStop == true)
            {
                Dispose();
                return false;
            }
            // currentPrograssBar counts calls, not bar value; with maximum 15, the call that
            // follows 16 successful calls returns false.
            if (currentPrograssBar > _progressBar.Maximum)
            {
                Dispose();
                return false;
            }
            // The value is clamped at the maximum, and the percent uses integer division: value 37
            // of maximum 120 shows 3700 / 120 = 30 %.
            _progressBar.Value = Math.Min(_progressBar.Value + step, _progressBar.Maximum);    //增量
            _lblByPercent.Text = "计算完成   ... [ " + (_progressBar.Value * 100) / _progressBar.Maximum + " % ]";
            // DoEvents lets the form repaint and handle clicks and key presses while the caller
            // keeps the UI thread busy.
            System.Windows.Forms.Application.DoEvents();   //立即刷新
            currentPrograssBar++;   //更新已经运行的部分
            return true;
        }
        /// <summary>
        /// 计算当前完成哪一部门
        /// </summary>
        /// <returns></returns>
        private int getSubProgree()
        {
            // Returns the index of the segment the call count falls in. With Keys 10 and 5 and 12
            // calls done, the first segment is passed, leaving 2 < 5, so the result is 1; past the
            // last segment it returns the segment count.
            int recordIndex = 0;
            int tempCurrentPrograssBar = currentPrograssBar;
            foreach (KeyValuePair<int, string> item in _subTypeInfoInt)
            {
                if (tempCurrentPrograssBar < item.Key) return recordIndex;
                tempCurrentPrograssBar -= item.Key;
                recordIndex++;
            }
            return recordIndex;
        }
        /// <summary>
        /// 关闭进度条
        /// </summary>
        #region 各类事件响应
        private void OnCancleClick(object sender, EventArgs e)
        {
            _progressForm.Close();
        }
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so any key pressed in the window arrives here and asks to close,
            // which leads to the confirmation.
            _progressForm.Close();
        }
        private void OnFormClose(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close and keeps the calculation running; Yes lets the
            // window close and sets the stop flag for the next ProgressStep.
            if (System.Windows.Forms.MessageBox.Show("终止计算?", "终止", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
            {
                _isStop = false;
                e.Cancel = true;
                return;
            }
            _isStop = true;
        }
        public bool IsStoped { get { return _isStop; } }
        #endregion
        /// <summary>
        /// 周围控件置空
        /// </summary>
        public void Dispose()
        {
            // The label is a child of the form, so disposing the form releases it too.
            if (_progressForm != null)
            {
                _progressBar.Dispose();
                _progressForm.Dispose();
            }
        }
    }
}
