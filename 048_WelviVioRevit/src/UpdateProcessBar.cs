/*
 * Shows a borderless progress form that wraps an update of Revit elements in one transaction. When
 * the form is first shown, it starts the transaction and launches the background worker. When the
 * worker finishes, the form commits or rolls back depending on isUpdateSucceed, reports the result
 * and closes itself. Progress is reported as a count of items out of the list given to the
 * constructor.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Parameter = Autodesk.Revit.DB.Parameter;

using System.Collections.Generic;
using System.ComponentModel;


namespace WelviVio.Revit
{
    public class UpdateProcessBar : Form
    {
        #region ---公共方法---

        public UpdateProcessBar(Document doc, List<HYUpdateElementInfo> listNodes)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            this.nodesToUpdate = listNodes;
            this.document = doc;
            // The bar's maximum is the item count, so progress reports are counts of items, not
            // percentages.
            this.progressBar.Maximum = listNodes.Count;
            this.backgroundWorker.WorkerReportsProgress = true;
        }

        private void UpdateProcessBar_Shown(object sender, EventArgs e)
        {
            // The transaction is started on the form's thread before the worker runs; the
            // completion handler ends it on that same thread.
            this.tran = new Transaction(this.document, "DuoXuan");
            tran.Start();
            this.backgroundWorker.RunWorkerAsync();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // ProgressPercentage carries a count of finished items here: it sets the bar directly,
            // and the label scales it, so 3 of 12 shows 25%, rounded down by integer division.
            this.progressBar.Value = e.ProgressPercentage;

            //计算进度
            int percent = e.ProgressPercentage * 100 / nodesToUpdate.Count;
            this.label.Text = "完成比例" + System.Convert.ToString(percent) + "%";
        }

        //当后台操作RunWorkerAsync完成后所要执行的操作函数
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A commit is attempted only when isUpdateSucceed is already true; otherwise the
                // finally block rolls the transaction back.
                if (this.isUpdateSucceed)
                {
                    this.document.Regenerate();
                    this.isUpdateSucceed = (this.tran.Commit() == TransactionStatus.Committed ? true : false);                   
                }
            }
            catch (Exception _e)
            {
                _e.ToString();
                this.isUpdateSucceed = false;
            }
            finally
            {
                // Rolls back any status other than Committed, which covers a skipped commit, a
                // commit that threw, and a commit that returned another status.
                if (tran != null && tran.GetStatus() != TransactionStatus.Committed)
                {
                    this.tran.RollBack();
                    this.isUpdateSucceed = false;
                }
            }
            // Cleared so that the ended transaction is not touched again.
            this.tran = null;

            if (this.isUpdateSucceed)
            {
                BelbeTec.Information("更新族成功！");
            }
            else
            {
                // The failure message reads FailedString from updateOperation; with none set (nothing here
                // sets it) the reason is left empty.
                BelbeTec.Error(string.Format("更新族时，{0}的尺寸发生错误！", this.updateOperation != null ? (object)this.updateOperation.FailedString : string.Empty));
            }
            // The form closes itself after showing the result message.
            this.Close();
        }

        #endregion
        #region ---变量定义---
        protected List<HYUpdateElementInfo> nodesToUpdate;
        protected Document document;
        protected bool isUpdateSucceed = false;
        protected ElementsUpdater updateOperation;
        protected Transaction tran = null;

        #endregion

        #region ---自动代码---

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.label = new System.Windows.Forms.Label();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar1";
            this.progressBar.Size = new System.Drawing.Size(527, 23);
            this.progressBar.TabIndex = 0;
            // 
            // label1
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(12, 36);
            this.label.Name = "label1";
            this.label.Size = new System.Drawing.Size(107, 12);
            this.label.TabIndex = 1;
            this.label.Text = "正在查询元素信息....";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker.DoWork += new DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // InputXishu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(527, 57);
            this.Controls.Add(this.label);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputXishu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "InputXishu";
            this.Shown += new System.EventHandler(this.UpdateProcessBar_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBar;
        private Label label;
        private BackgroundWorker backgroundWorker;

        #endregion

    }
}
