/*
 * Shows a small non-modal window with two progress bars, one for the whole job and one for the
 * current stage. Each list entry gives a stage's step count and its label. The caller constructs
 * it, which shows the window, then calls ProgressStep repeatedly on the creating thread.
 * ProgressStep maps the running position to a stage through GetSubInfoInd and pumps messages so
 * the Cancel button and close box can respond. A confirmed close sets the stop flag, and the next
 * ProgressStep then disposes the window and returns false, as it also does once the total has been
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace AlnoVia.Utils
{
    public class MyProgressBar
    {
        /// <summary>
        /// Stage list: Key is the stage's step count and Value is the text shown before its
        /// percentage. The constructor replaces it with the caller's list.
        /// </summary>
        List<KeyValuePair<int, string>> subTypeInfoList = new List<KeyValuePair<int, string>>();
        /// <summary>
        /// Sum of all stage counts, which becomes the total bar's Maximum.
        /// </summary>
        int totalCount = 0;
        /// <summary>
        /// Steps consumed so far, including any overshoot past the end, because it is not clamped
        /// the way the bar values are.
        /// </summary>
        int progressInd = 0;

        /// <summary>
        /// Index of the stage whose count is loaded into progressBarSub. It starts at 0 to match
        /// the constructor.
        /// </summary>
        int subTypeInfoInd = 0;

        Form form = new Form();

        ProgressBar progressBarTotal;
        ProgressBar progressBarSub;

        /// <summary>
        /// Set only by a confirmed close and checked at the start of ProgressStep.
        /// </summary>
        bool IsStop = false;

        Label labelTotal;
        Label labelSub;

        public bool IsStoped { get { return IsStop; } }

        public MyProgressBar(List<KeyValuePair<int , string>> subTypeInfoList , string Caption ,bool IsCancel)
        {
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;
            form.Width = 340;
            form.Height = 170;
            form.Text = Caption;
            form.TopMost = true;
            form.FormClosing += new FormClosingEventHandler(ProgressBarFormClosing);

            labelTotal = new Label();
            labelTotal.Width = 300;
            labelTotal.Height = 18;
            labelTotal.Left = 16;
            labelTotal.Top = 5;
            labelTotal.Parent = form;

            // The list must have at least one entry, because the sub bar reads entry 0 below. A
            // sum of zero makes the first ProgressStep return false before any percentage is
            // divided.
            foreach (KeyValuePair<int,string> subTypeInfo in subTypeInfoList)
            {
                totalCount += subTypeInfo.Key;
            }

            progressBarTotal = new ProgressBar();
            progressBarTotal.Maximum = totalCount;

            this.subTypeInfoList = subTypeInfoList;

            progressBarTotal.Left = 16;
            progressBarTotal.Top = 25;
            progressBarTotal.Width = 300;
            progressBarTotal.Parent = form;
            progressBarTotal.Value = 0;

            labelSub = new Label();
            labelSub.Width = 300;
            labelSub.Height = 18;
            labelSub.Left = 16;
            labelSub.Top = 52;
            labelSub.Parent = form;

            progressBarSub = new ProgressBar();
            progressBarSub.Maximum = subTypeInfoList[0].Key;
            progressBarSub.Left = 16;
            progressBarSub.Top = 72;
            progressBarSub.Width = 300;
            progressBarSub.Parent = form;
            progressBarSub.Value = 0;

            if (IsCancel)
            {
                Button button = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 242, Top = 102, Parent = form };
                button.Click += new EventHandler(ButtonClick);
            }

            // Show is non-modal, so the constructor returns at once, and the window only repaints
            // and reacts while ProgressStep calls DoEvents.
            form.Show(); 
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ProgressStep(int step)
        {
            if (IsStop)
            {
                this.Dispose();
                return false;
            }

            // Uses >= so a call after the total has been reached stops before the bar update
            // below.
            if (progressInd >= progressBarTotal.Maximum)
            {
                this.Dispose();
                return false;
            }

            // The stage is taken from the position before this step is added. A step that crosses
            // a stage boundary is therefore counted against the earlier stage, and the sub bar
            // stops at that stage's maximum.
            int subInfoInd = GetSubInfoInd();
            if (subInfoInd != subTypeInfoInd)
            {
                subTypeInfoInd = subInfoInd;
                progressBarSub.Maximum = subTypeInfoList[subInfoInd].Key;
                progressBarSub.Value = 0;
            }

            // ProgressBar throws if Value goes past Maximum, so both bars stop at their maximum
            // when a step runs past the end of the total or of the stage.
            progressBarTotal.Value = Math.Min(progressBarTotal.Value + step, progressBarTotal.Maximum);
            // Integer percentage, truncated: 7 of 9 steps gives 700 / 9 = 77.
            labelTotal.Text = "Total : " + progressBarTotal.Value * 100 / progressBarTotal.Maximum + " %.";

            progressBarSub.Value = Math.Min(progressBarSub.Value + step, progressBarSub.Maximum);
            string msg = subTypeInfoList[subInfoInd].Value;
            labelSub.Text = msg + " : " + progressBarSub.Value * 100 / progressBarSub.Maximum + " %.";

            // Runs pending window messages so the Cancel click and close confirmation can happen
            // between steps. They can only set IsStop here, and that takes effect on the next
            // call.
            Application.DoEvents();
            progressInd += step;
            return true;
        }
        /// <summary>
        /// Walks the stages, subtracting each count from the position until the remainder fits
        /// inside one. With counts 3 and 5 and progressInd 4: 4 is not below 3, so the remainder
        /// becomes 1 and the index 1; 1 is below 5, so it returns 1. A stage with count 0 is
        /// skipped, and a position at or past the total returns the list count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetSubInfoInd()
        {
            int result = 0;
            int ind = progressInd;
            foreach (KeyValuePair<int,string> subTypeInfo in subTypeInfoList)
            {
                if (ind < subTypeInfo.Key)
                {
                    return result;
                }
                else 
                {
                    ind -= subTypeInfo.Key;
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// Closing the form raises FormClosing, so the Cancel button goes through the same
        /// confirmation as the close box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ButtonClick(object sender, EventArgs e)
        {
            form.Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProgressBarFormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close, including the Cancel button, asks for confirmation. Answering No keeps
            // running and cancels the close.
            if(MessageBox.Show("Progress will be stopped. Are you sure?","Waning",MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation)!=DialogResult.Yes)
            {
                e.Cancel = true;
                IsStop = false;
                return;
            }
            // After a Yes the window closes, and the caller learns of it only through the next
            // ProgressStep returning false or through IsStoped.
            IsStop = true;
        }
        /// <summary>
        /// Called by ProgressStep when it stops. The labels and button go with the form, because
        /// they were added to it through their Parent property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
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
