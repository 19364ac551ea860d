/*
 * Code-behind for the modal marquee dialog that ProgressBarManger shows while work runs on another
 * thread. Closing the dialog by Esc, by the button or by the window frame goes through
 * FormClosing. FormClosing asks the manager to abort the worker unless the manager has first
 * marked the work completed.
 */
using System;
using System.Windows.Forms;

namespace ProgressDialogs
{
    internal partial class ProgressForm : Form
    {
        /// <summary>
        /// The manager writes this on the UI thread just before it closes the form, and FormClosing
        /// reads it; both accesses lock on the form.
        /// </summary>
        private bool workCompleted;
        public bool IsWorkCompleted()
        {
            lock (this)
            {
                return workCompleted;
            }
        }
        internal void SetWorkCompleted(bool value)
        {
            lock (this)
            {
                workCompleted = value;
            }
        }
        ZalreNor.WinForm.BackGroundProgressBar.ProgressBarManger manager;
        internal ProgressForm(ZalreNor.WinForm.BackGroundProgressBar.ProgressBarManger inputManager)
        {
            InitializeComponent();
            this.manager = inputManager;
        }


        private void ProgressForm_Load(object sender, EventArgs e)
        {
            this.progressBar1.MarqueeAnimationSpeed = 20;//保持醒目
            this.progressBar1.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// 256 is the Windows key-down message and 27 the Esc virtual-key code, so pressing Esc
        /// closes the form and, if the work is unfinished, aborts it.
        /// </summary>
        protected override bool ProcessKeyEventArgs(ref System.Windows.Forms.Message m)
        {
            int WM_KEYDOWM = 256;
            int KEY_ESC = 27;
            if (m.Msg == WM_KEYDOWM)
            {

                if (m.WParam.ToInt32() == KEY_ESC)
                {
                    this.Close();
                }
            }
            return base.ProcessKeyEventArgs(ref m);
        }


        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!IsWorkCompleted())
                this.manager.AbsortThread();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
