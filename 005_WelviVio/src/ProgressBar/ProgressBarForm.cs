/*
 * Shows a small dialog with a progress bar and a cancel button that the caller advances one step
 * at a time. The constructors set the bar's maximum, style and cancel visibility; Load applies
 * them, and Shown starts the BackgroundWorker. The caller calls RefreshProgressBar once per step.
 * It pumps messages with Application.DoEvents until the bar reaches its maximum and then disposes
 * the form; in Marquee style it disposes on the first call. Closing by the close box, Cancel or
 * Escape asks for confirmation, and m_stopTag turns true only when the user confirms, so the
 * caller can poll it to stop its work.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;
namespace WelviVio.ProgressBar
{
    /// <summary>
    /// 显示进度条的类。
    /// </summary>
    public class ProgressBarForm : Form
    {

		#region 私有成员
		private BackgroundWorker backgroundWorker = new BackgroundWorker();
        // 用户可以主动调用的变量，用来判断是否终止线程
        public bool m_stopTag;

        // 界面显示类型
        private ProgressBarStyle progressStyle;

        // 是否显示取消按钮
        private bool showCancel = true;

        // 是否禁用ESC按键
        private bool escDisabled = false;
        #endregion

        #region 生成代码
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBarMain;
        private Button buttonCancel;

		/// <summary>
		/// This overload keeps the designer title and lets HYProcessTools adjust the taskbar
		/// display; the other overload sets the title and taskbar flag directly.
		/// </summary>
		public ProgressBarForm(int length, ProgressBarStyle style=ProgressBarStyle.Blocks, bool bShowCancel=true)
        {
            InitializeComponent();
            HYProcessTools hy = new HYProcessTools();
            hy.ShowInTaskbarChange(this);
            Application.EnableVisualStyles();
            // 设置窗体属性
            this.Shown += new EventHandler(ProgressBarForm_Shown);
            backgroundWorker.WorkerReportsProgress = true;
            // 进度条初始化：
            progressBarMain.Value = 0;
            progressBarMain.Maximum = length;
            progressStyle = style;
            showCancel = bShowCancel;
        }

		public ProgressBarForm(int length, string strTitle, ProgressBarStyle style = ProgressBarStyle.Blocks, bool bShowCancel = true, bool bShowInTaskBar = false, bool bIsChangeIcon = false)
        {
            InitializeComponent();
            if (bIsChangeIcon)
            {
                this.Icon = LIB.Resource.DortelinIcon;
            }
            Application.EnableVisualStyles();
            // 设置窗体属性
            this.Shown += new EventHandler(ProgressBarForm_Shown);
            backgroundWorker.WorkerReportsProgress = true;
            // 进度条初始化：
            progressBarMain.Value = 0;
            progressBarMain.Maximum = length;
            progressStyle = style;
            showCancel = bShowCancel;
            this.Text = strTitle;
            this.ShowInTaskbar = bShowInTaskBar;
        }

        /// <summary>
        /// With ControlBox false, FormClosing skips the confirmation, so later closes (Escape
        /// included, unless disabled) go through without asking.
        /// </summary>
        public void SetNoneCancle()
        {
            // 最右上角叉号
            this.ControlBox = false;
            // 取消按钮
            buttonCancel.Visible = false;
        }

		public void SetEscDisable(bool bDisable=true)
        {
            escDisabled = bDisable;
        }

		/// <summary>
		/// Value is reset before Maximum changes, so a new pass of newLength steps starts from an
		/// empty bar.
		/// </summary>
		public void SetMaxValue(int newLength)
        {
            progressBarMain.Value = 0;
            progressBarMain.Maximum = newLength;
        }

		private void ProgressBarForm_Shown(object sender, EventArgs e)
        {
            // 运行进度条，启动界面
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 刷新进度条
        /// </summary>
		public void RefreshProgressBar()
        {
            // A marquee bar has no steps to count, so the first call ends the form.
            if (progressStyle == ProgressBarStyle.Marquee)
            {
                m_stopTag = false;
                this.Dispose();
                return;
            }
            // 前进一格
            progressBarMain.Value++;

            // 判断是否足长度，否则不刷新用户界面
            if (progressBarMain.Value < progressBarMain.Maximum)
                Application.DoEvents();
            else
            {
                // Example: with length 3, the third call brings Value to 3, which is not below 3,
                // so the form is disposed instead of pumping messages; m_stopTag false marks a
                // normal finish.
                m_stopTag = false;
                this.Dispose();
            }
        }

		private void ProgressBarForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees Escape before its controls do.
            if (escDisabled) return;
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

		private void buttonCancel_Click(object sender, EventArgs e)
        {
            // 终止线程
            this.Close();
        }

		private void ProgressBarForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without a control box, closing goes ahead with no prompt and m_stopTag is left as it
            // is.
            if (!ControlBox) return;
            DialogResult iRet = MessageBox.Show("是否中止当前操作", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            // Declining cancels the close and keeps m_stopTag false so the work continues;
            // confirming sets it true and disposes the bar.
            if (iRet != DialogResult.Yes)
            {
                m_stopTag = false;
                e.Cancel = true;
            }
            else
            {
                this.m_stopTag = true;
                progressBarMain.Dispose();
            }
        }

		private void ProgressBarForm_Load(object sender, EventArgs e)
        {
            // 初始化
            progressBarMain.Style = progressStyle;
            buttonCancel.Visible = showCancel;
            // The animation speed only matters in Marquee style and is the delay in milliseconds
            // between updates.
            progressBarMain.MarqueeAnimationSpeed = 40;
        }

		protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBarForm));
            this.progressBarMain = new System.Windows.Forms.ProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();

            //
            // progressBarMain
            //
            this.progressBarMain.Location = new System.Drawing.Point(12, 22);
            this.progressBarMain.Name = "progressBar1";
            this.progressBarMain.Size = new System.Drawing.Size(260, 23);
            this.progressBarMain.TabIndex = 0;
            //
            // buttonCalcel
            //
            this.buttonCancel.Location = new System.Drawing.Point(197, 60);
            this.buttonCancel.Name = "buttonCalcel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            //
            // ProgressBarForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 95);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBarMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBarForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "【示例软件出品】进度";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressBarForm_FormClosing);
            this.Load += new System.EventHandler(this.ProgressBarForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ProgressBarForm_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
