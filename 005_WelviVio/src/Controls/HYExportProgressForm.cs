/*
 * Shows a borderless progress window that runs a caller-supplied job on a BackgroundWorker as soon
 * as the form is shown. The job is attached through the doWorkEventHandler event and receives the
 * worker, so it can report a percentage and a message; ProgressChanged copies these into the bar
 * and the label. When the job ends, its bool result has already been stored in Succeed, and the
 * form closes itself. The event must be subscribed before the form is shown, because OnShown
 * starts the worker.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.Controls
{
    /// <summary>
    /// 检查/导出/打印等命令执行时，显示的进度条窗口
    /// </summary>
    public partial class HYExportProgressForm : Form
    {
        /// <summary>
        /// Backing field for Succeed; it stays false until a job returns true.
        /// </summary>
        private bool success;
        private System.ComponentModel.BackgroundWorker m_bkw;

        /// <summary>
        /// 设置显示位置为父窗口的中间，
        /// 添加进度条和进度信息
        /// </summary>
        public HYExportProgressForm()
        {
            InitializeComponent();

            HYProcessTools HYppT = new HYProcessTools();

            HYppT.ShowInTaskbarChange(this);
            this.CenterToParent();

            // One worker per form; progress reporting is enabled so the job can call
            // ReportProgress with a percentage and an optional message object.
            m_bkw = new System.ComponentModel.BackgroundWorker();
            m_bkw.WorkerReportsProgress = true;
            m_bkw.WorkerSupportsCancellation = true;
            m_bkw.DoWork += new System.ComponentModel.DoWorkEventHandler(DoWorkEventHandlerCaller);
            m_bkw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(ExportProgressForm_ProgressChanged);
            m_bkw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(ExportProgressForm_RunWorkerCompleted);
        }

        /// <summary>
        /// 事件：委托回调方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DoWorkEventHandlerCaller(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
            // Runs on the worker thread, not the UI thread. If several handlers are subscribed,
            // only the last one's return value ends up in Succeed.
            this.Succeed = doWorkEventHandler(worker);
        }

        #region 事件定义：调用后台线程的委托定义
        /// <summary>
        /// 事件：调用后台线程的委托
        /// </summary>
        public event DoWorkEventHandler doWorkEventHandler;

        /// <summary>
        /// 调用后台线程的委托定义
        /// </summary>
        /// <param name="worker">进度条和信息类</param>
        /// <returns>成功与否的标识</returns>
        public delegate bool DoWorkEventHandler(System.ComponentModel.BackgroundWorker worker);
        #endregion


        #region 成员：更新的进度条和替换的进度信息
        /// <summary>
        /// 成员：更新的进度条和替换的进度信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportProgressForm_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The percentage must lie within the bar's Minimum..Maximum, 0..100 by default, or
            // assigning Value throws.
            this.progressBarX.Value = e.ProgressPercentage;
            // A null UserState leaves the current message unchanged, so a job can report a
            // percentage alone.
            if (e.UserState != null)
            {
                this.labelMsg.Text = e.UserState.ToString();
            }
        }
        #endregion

        #region 成员：执行
        /// <summary>
        /// 成员：执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportProgressForm_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The form closes whether the job returned true or false, or threw. If it threw,
            // Succeed keeps its earlier value, false by default.
            this.Close();
        }
        #endregion

        #region 方法：重写OnShown使窗体显示时开始执行后台线程
        /// <summary>
        /// 重写OnShown使窗体显示时开始执行后台线程
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The work starts here rather than in the constructor, so the window is already
            // visible before the job runs.
            m_bkw.RunWorkerAsync();
        }
        #endregion

        #region 属性：表示  成功与否的标识
        /// <summary>
        /// 属性：表示  成功与否的标识
        /// </summary>
        public bool Succeed
        {
            get { return success; }
            set { success = value; }
        }
        #endregion

    }
}
