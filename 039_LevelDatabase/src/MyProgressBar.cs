/*
 * Shows a small, always-on-top window with two progress bars: the top bar tracks a whole job and
 * the bottom bar tracks its current sub-task. The caller passes a list of (size, caption) pairs
 * and then calls ProgressStep repeatedly on the UI thread. Each step works out from the running
 * step count which sub-task is active, switches the lower bar when that changes, and pumps window
 * messages so the window repaints and the Cancel button works. Closing the window asks for
 * confirmation. A confirmed close makes the next ProgressStep dispose the window and return false,
 * as does reaching the total.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LevelDatabase
{
    /// <summary>
    /// 层叠式进度条
    /// </summary>
    public class MyProgressBar
    {
        private List<KeyValuePair<int, string>> subTypeInfoList = new List<KeyValuePair<int, string>>();      //存放进度条信息集合
        private int progressBarValueTotal;                                                                     //进度条的总值
        private int progressBarValue = 0;                                                                      //进度条的每一步累加值
        /// <summary>
        /// Index into subTypeInfoList of the sub-task shown on the lower bar. It starts at 0 to
        /// match the constructor, which sizes that bar from the first item.
        /// </summary>
        private int subTypeID = 0;                                                                             //每一大类的Key
        private Form form;
        private ProgressBar progressBarTotal;
        private ProgressBar progressBarSub;

        /// <summary>
        /// Set only by a confirmed close in form_FormClosing and read by ProgressStep and IsStoped.
        /// </summary>
        private bool stop = false;

        public bool IsStoped
        {
            get { return stop; }
        }

        private Label labelTotal;
        private Label labelSub;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="subTypeInfoList">子任务信息集合(key-val)</param>
        /// <param name="Caption">大任务</param>
        /// <param name="IsCancel">是否带有“取消”按钮</param>
        public MyProgressBar(List<KeyValuePair<int, string>> subTypeInfoList, string Caption, bool IsCancel)
        {
            form = new Form();                                              //实例化窗口控件
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;
            form.Width = 340;
            form.Height = 170;
            form.Text = Caption;
            form.TopMost = true;
            form.FormClosing += new FormClosingEventHandler(form_FormClosing);

            labelTotal = new Label();                                       //第一个标签，显示大任务进度
            labelTotal.Width = 300;
            labelTotal.Height = 18;
            labelTotal.Left = 16;
            labelTotal.Top = 5;
            labelTotal.Parent = form;

            //计算进度条的总长度
            foreach (var item in subTypeInfoList)
            {
                // Each Key is a sub-task's size in step units and each Value is its caption for
                // the lower label, so the top bar's maximum is the sum of all sizes. For example,
                // keys 3 and 5 give 8.
                this.progressBarValueTotal += item.Key;
            }

            progressBarTotal = new ProgressBar();                           //第一个进度条，大任务，长度为分解任务的总子项长度之和
            progressBarTotal.Maximum = progressBarValueTotal;
            this.subTypeInfoList = subTypeInfoList;
            progressBarTotal.Left = 16;
            progressBarTotal.Top = 25;
            progressBarTotal.Width = 300;
            progressBarTotal.Parent = form;
            progressBarTotal.Value = 0;

            labelSub = new Label();                                         //第二个标签，显示子任务进度
            labelSub.Width = 300;
            labelSub.Height = 18;
            labelSub.Left = 16;
            labelSub.Top = 52;
            labelSub.Parent = form;

            //第二个进度条，子任务，长度为子项集合的第一个子项
            progressBarSub = new ProgressBar();
            // Indexing item 0 means the list must hold at least one entry.
            progressBarSub.Maximum = subTypeInfoList[0].Key;
            progressBarSub.Left = 16;
            progressBarSub.Top = 72;
            progressBarSub.Width = 300;
            progressBarSub.Parent = form;
            progressBarSub.Value = 0;

            if (IsCancel)
            {
                Button btnOk = new Button();                                //添加取消按钮
                btnOk.Text = "取消";
                btnOk.DialogResult = DialogResult.Cancel;
                btnOk.Left = 242;
                btnOk.Top = 102;
                btnOk.Parent = form;
                btnOk.Click += new EventHandler(btnOk_Click);
            }

            // Show is non-modal, so the constructor returns at once and the caller keeps working
            // on the same thread, driving the window only through ProgressStep.
            form.Show();                                                    //显示窗口
        }

        /// <summary>
        /// 步进
        /// </summary>
        /// <param name="step">步长</param>
        /// <returns></returns>
        public bool ProgressStep(int step)
        {
            // Calling Dispose here closes the window for a caller that loops until false is
            // returned.
            if (stop)
            {
                Dispose();
                return false;
            }

            // progressBarValue sums the steps, so a call after the total has been reached stops
            // here before the bar update below.
            if (progressBarValue >= progressBarTotal.Maximum)
            {
                Dispose();
                return false;
            }

            int index = GetSubTypeID();
            // The index is computed from steps summed before this call, so a step that crosses a
            // boundary still lands on the old bar. With keys 3 and 5 and steps of 2, the second
            // call fills bar 0 to 3. The third call then sees count 4, switches to bar 1 with
            // maximum 5, resets it and shows 2.
            if (index != subTypeID)                                 //子项索引不等，需要更改子任务的最大值
            {
                subTypeID = index;
                progressBarSub.Maximum = subTypeInfoList[index].Key;
                progressBarSub.Value = 0;
            }

            // ProgressBar throws ArgumentOutOfRangeException if Value would pass Maximum, so both
            // bars stop at their maximum when a step runs past the end of the total or sub-task.
            progressBarTotal.Value = Math.Min(progressBarTotal.Value + step, progressBarTotal.Maximum);                 //大任务累加
            // Integer division truncates the percentage, so a value of 3 out of 8 shows 37%.
            labelTotal.Text = "安装总进度：" + (progressBarTotal.Value * 100 / progressBarTotal.Maximum) + "%";       //大任务进度信息

            progressBarSub.Value = Math.Min(progressBarSub.Value + step, progressBarSub.Maximum);    //子任务
            string SubTypeInfo = subTypeInfoList[subTypeID].Value;
            labelSub.Text = SubTypeInfo + "   " + progressBarSub.Value * 100 / progressBarSub.Maximum + "%";           //子任务进度信息

            // Pumping messages lets the window repaint and lets a Cancel click or close-box press
            // run form_FormClosing, which can set stop before the next call.
            Application.DoEvents();
            progressBarValue += step;                                                                                   //步进累加

            return true;
        }

        /// <summary>
        /// 获取当前的key
        /// </summary>
        /// <returns>索引</returns>
        private int GetSubTypeID()
        {
            int index = 0;                                                  //key-val的索引，即key
            int progressVal = this.progressBarValue;

            // Walks the sub-task sizes subtracting each from the summed steps; with keys 3 and 5,
            // count 4 falls past the first and yields index 1.
            foreach (var item in subTypeInfoList)
            {
                if (progressVal < item.Key)
                {
                    break;
                }
                progressVal -= item.Key;
                index++;
            }
            return index;
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        /// <param name="sender">点击按钮</param>
        /// <param name="e">EventArgs</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Closing goes through form_FormClosing, so the Cancel button gets the same
            // confirmation as the window's close box.
            form.Close();
        }

        /// <summary>
        /// 关闭窗口时确认是否停止
        /// </summary>
        /// <param name="sender">窗口表单</param>
        /// <param name="e">FormClosingEventArgs</param>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("确认停止？", "防止中断", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                // Answering anything but Yes cancels the close and keeps the job running.
                stop = false;
                e.Cancel = true;
                return;
            }

            stop = true;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            if (form != null)
            {
                progressBarTotal.Dispose();
                progressBarSub.Dispose();
                form.Dispose();
            }
        }
    }
}
