/*
 * Shows a modeless two-bar progress dialog for work done in stages: the upper bar spans the sum of
 * all stage sizes and the lower bar spans only the current stage. The caller calls ProgressStep
 * after each unit of work and stops when it returns false. GetSubType derives the stage from the
 * running step count, and the lower bar is reset whenever that stage changes. Closing the window,
 * by the Cancel button or the title-bar button, asks for confirmation; on Yes it sets a flag that
 * the next ProgressStep reads before disposing the form.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using ZalreNor.WinForm;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Runtime.CompilerServices;

namespace TableTools.Utilities
{
    public class MyProgressBar
    {
        /// <summary>
        /// Each Key is a stage's step count and each Value the label shown before that stage's
        /// percentage; the list must hold at least one entry, since the constructor reads the first
        /// one.
        /// </summary>
        private List<KeyValuePair<int, string>> m_SubTypeInfoList;
        private int m_Maximun;
        /// <summary>
        /// Sum of all step values passed to ProgressStep, not clamped the way the bars are.
        /// </summary>
        private int m_ProgressIndex;
        /// <summary>
        /// Index of the stage the lower bar currently shows; starts at 0 to match the lower bar's
        /// initial maximum.
        /// </summary>
        private int m_CountIndex;
        private System.Windows.Forms.Form m_Form;
        private System.Windows.Forms.ProgressBar m_ProgressBar;
        private System.Windows.Forms.ProgressBar m_ProgressBar2;
        private bool m_IsStoped;
        private System.Windows.Forms.Label m_Label1;
        private System.Windows.Forms.Label m_Label2;
        public bool IsStoped
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_IsStoped; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyProgressBar(WindowHandle hWndRevit, List<KeyValuePair<int, string>> subTypeInfoList, string Caption, bool IsCancel)
        {
            this.m_SubTypeInfoList = new List<KeyValuePair<int, string>>();
            this.m_Form = new System.Windows.Forms.Form();
            this.m_Form.MinimizeBox = false;
            this.m_Form.MaximizeBox = false;
            this.m_Form.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.m_Form.StartPosition = FormStartPosition.CenterScreen;
            this.m_Form.ShowInTaskbar = false;
            this.m_Form.Width = 340;
            this.m_Form.Height = 170;
            this.m_Form.Text = Caption;
            this.m_Form.FormClosing += new FormClosingEventHandler(FormClosing);

            System.Windows.Forms.Label Label1 = new System.Windows.Forms.Label();
            Label1.Width = 300;
            Label1.Height = 18;
            Label1.Left = 16;
            Label1.Top = 5;
            Label1.Parent = this.m_Form;
            this.m_Label1 = Label1;

            foreach (KeyValuePair<int, string> info in subTypeInfoList)
            {
                // The overall maximum is the sum of the stage sizes; stages 3 and 5 give 8.
                m_Maximun += info.Key;
            }

            System.Windows.Forms.ProgressBar ProgressBar = new System.Windows.Forms.ProgressBar();
            ProgressBar.Maximum = m_Maximun;
            this.m_SubTypeInfoList = subTypeInfoList;
            ProgressBar.Left = 16;
            ProgressBar.Top = 25;
            ProgressBar.Width = 300;
            ProgressBar.Parent = this.m_Form;
            ProgressBar.Value = 0;
            this.m_ProgressBar = ProgressBar;

            System.Windows.Forms.Label Label2 = new System.Windows.Forms.Label();
            Label2.Width = 300;
            Label2.Height = 18;
            Label2.Left = 16;
            Label2.Top = 52;
            Label2.Parent = this.m_Form;
            this.m_Label2 = Label2;

            System.Windows.Forms.ProgressBar ProgressBar2 = new System.Windows.Forms.ProgressBar();
            ProgressBar2.Maximum = subTypeInfoList[0].Key;
            ProgressBar2.Left = 16;
            ProgressBar2.Top = 72;
            ProgressBar2.Width = 300;
            ProgressBar2.Parent = this.m_Form;
            ProgressBar2.Value = 0;
            this.m_ProgressBar2 = ProgressBar2;

            if (IsCancel)
            {
                System.Windows.Forms.Button Cancel = new System.Windows.Forms.Button();
                Cancel.Text = "取消(&C)";
                Cancel.DialogResult = DialogResult.Cancel;
                Cancel.Left = 242;
                Cancel.Top = 102;
                Cancel.Parent = this.m_Form;
                // Clicking only requests a close; FormClosing then decides whether the form
                // actually closes.
                Cancel.Click += new EventHandler(Clicked);
            }

            // Shown modeless over the Revit window so the caller keeps running and drives it
            // through ProgressStep; as on Windows, an owner without a window handle shows it unowned
            // (Mono's Show(owner) fails on it).
            if (hWndRevit.Handle != IntPtr.Zero) this.m_Form.Show(hWndRevit); else this.m_Form.Show();
        }

        /// <summary>
        /// Advances both bars by step and returns false once the user has cancelled or the overall
        /// bar has been filled, closing the window in those cases; callers should stop on false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ProgressStep(int step)
        {
            if (m_IsStoped)
            {
                this.Dispose();
                return false;
            }

            // m_ProgressIndex is advanced after the bars, so it is the call after the one that
            // filled the upper bar that returns false; a list whose stages are all 0 returns false
            // at once.
            if (m_ProgressIndex >= this.m_ProgressBar.Maximum)
            {
                this.Dispose();
                return false;
            }

            // The stage is found from the accumulated steps, the same sum the overall bar shows.
            int i = GetSubType();

            // GetSubType skips stages of size 0, so the new lower-bar maximum is never 0 and the
            // percentage below cannot divide by zero.
            if (i != this.m_CountIndex)
            {
                this.m_CountIndex = i;
                this.m_ProgressBar2.Maximum = m_SubTypeInfoList[i].Key;
                this.m_ProgressBar2.Value = 0;
            }

            // Values are clamped because a ProgressBar throws when Value exceeds Maximum.
            this.m_ProgressBar.Value = Math.Min(this.m_ProgressBar.Value + step, this.m_ProgressBar.Maximum);
            m_Label1.Text = "当前进度：" + this.m_ProgressBar.Value * 100 / this.m_ProgressBar.Maximum + "%";

            // A step that crosses a stage boundary is cut off here: with stages 3 and 5 and steps
            // of 2, the second call leaves the lower bar at 3/3 and the third starts the new stage
            // at 2/5, although the running total is 6.
            this.m_ProgressBar2.Value = Math.Min(this.m_ProgressBar2.Value + step, this.m_ProgressBar2.Maximum);

            string btn = m_SubTypeInfoList[i].Value;
            m_Label2.Text = btn + "：" + this.m_ProgressBar2.Value * 100 / this.m_ProgressBar2.Maximum + "%";

            // Pumps pending window messages so the dialog repaints and a Cancel click or close
            // confirmation is handled while the caller keeps the UI thread busy.
            System.Windows.Forms.Application.DoEvents();
            this.m_ProgressIndex += step;

            return true;
        }

        /// <summary>
        /// Maps the steps so far to a stage index; with stages 3 and 5, steps 0-2 give 0 and steps
        /// 3-7 give 1. Past the last stage it returns the stage count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetSubType()
        {
            int Num = 0;

            int i = m_ProgressIndex;

            foreach (KeyValuePair<int, string> subTypeInfo in m_SubTypeInfoList)
            {
                // Stage sizes are subtracted in order until the remainder fits inside a stage.
                if (i < subTypeInfo.Key)
                {
                    return Num;
                }
                else
                {
                    i -= subTypeInfo.Key;
                    Num += 1;
                }
            }

            return Num;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Clicked(object sender, EventArgs e)
        {
            this.m_Form.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No cancels the close and keeps the work running; Yes lets the form close
            // and sets the stop flag.
            if (MessageBox.Show("您确定要取消该操作？","提示",
                MessageBoxButtons.YesNo,MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                m_IsStoped = false;
                e.Cancel = true;
                return;
            }

            m_IsStoped = true;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // The labels are left to the form, which disposes its child controls along with
            // itself.
            if (this.m_Form != null)
            {
                this.m_ProgressBar.Dispose();
                this.m_ProgressBar2.Dispose();
                this.m_Form.Dispose();
            }
        }

    }
}
