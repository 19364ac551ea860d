/*
 * Shows a modal marquee dialog while a parameterless work delegate runs on another thread, and
 * closes the dialog when the work ends. The dialog's Shown event starts RunWork asynchronously,
 * and RunWork records its thread, runs the work and closes the dialog from its finally block. If
 * the user closes the dialog first, the form calls AbsortThread, which aborts the recorded thread
 * and sets IfManualAbsort so that RunWork leaves the dialog alone. The UI and worker threads share
 * the flag and the thread reference under lock(this).
 */
using System;
using System.Windows.Forms;
using System.Threading;


namespace ZalreNor.WinForm.BackGroundProgressBar
{
    /// <summary>
    /// 进度条管理类
    /// </summary>
    public class ProgressBarManger
    {
        private bool ifManualAbsort;
        public bool IfManualAbsort
        {
            get
            { lock (this)
                {
                    return ifManualAbsort;
                }
            }
            private set
            {
                lock (this)
                {
                    ifManualAbsort = value;
                }
            }
        }


        BackWorkDelegate backWork;

        ProgressDialogs.ProgressForm progressForm;
        BackWorkDelegate workRunner;

        private Thread workThread;
        private Thread GetWorkThread()
        {
            lock (this)
            {
                return workThread;
            }
        }
        private void SetWorkThread(Thread value)
        {
            lock (this)
            {
                workThread = value;
            }
        }

        public ProgressBarManger(BackWorkDelegate inputWork)
        {
            backWork = inputWork;
            // RunWork is wrapped in the same delegate type so that delegate BeginInvoke can start
            // it off the UI thread.
            workRunner = new BackWorkDelegate(RunWork);
        }

        /// <summary>
        /// The work starts on a thread-pool thread once the modal dialog has been shown, so the
        /// dialog stays up until RunWork closes it.
        /// </summary>
        public void ShowFormAndDoWork(IWin32Window parentForm = null)
        {
            progressForm = new ProgressDialogs.ProgressForm(this);
            progressForm.Shown += (s, e) => workRunner.BeginInvoke(null, null);
            if (parentForm == null)
                progressForm.ShowDialog();//模态对话框
            else
                progressForm.ShowDialog(parentForm);
        }
        private void RunWork()
        {
            try
            {
                SetWorkThread( Thread.CurrentThread);
                backWork.Invoke();
            }
            catch (Exception ex)
            {
                lock (this)
                {
                    if (!this.IfManualAbsort)
                        CloseProgressForm();
                }
            }
            finally
            {
                // The catch and finally blocks take the same lock that AbsortThread holds while it
                // aborts the thread and sets the flag, so after an abort they read IfManualAbsort
                // as true.
                lock (this)
                {
                    if (!this.IfManualAbsort)
                        CloseProgressForm();
                }
            }
        }
        public void AbsortThread()
        {
            // If the dialog closes before RunWork has stored its thread, or after that thread has
            // ended, nothing is aborted.
            if (GetWorkThread() != null &&
                GetWorkThread().IsAlive)
            {
                lock (this)
                {
                    try
                    {
                        GetWorkThread().Abort();
                        IfManualAbsort = true;
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }
        private void CloseProgressForm()
        {
            if (progressForm != null &&
                !progressForm.IsDisposed)
            {
                // When this is called from the worker thread, the method reposts itself to the UI
                // thread with BeginInvoke and returns, and that second run takes the branch below.
                if (progressForm.InvokeRequired)
                {
                    progressForm.BeginInvoke(new MethodInvoker(CloseProgressForm));
                    return;
                }
                progressForm.SetWorkCompleted(true);//先设定可以结束，不然在执行关闭的时候会终止线程。
                progressForm.Close();
            }
        }
    }
}
