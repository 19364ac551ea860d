/*
 * Borderless 500x50 form that fills its progress bar over a fixed span and then closes itself.
 * Load sets the bar's Maximum from the total time and starts the timer. Each tick adds 100 to the
 * bar value.
 */
using WelviVio.LIB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    /// <summary>
    /// 顯示進度條
    /// </summary>
    public class HYProgressBar : Form
    {
        private int mTotalTime = 3000;

        /// <summary>
        /// Despite its name, this is the running bar value, not the timer period.
        /// </summary>
        private int mInterval = 100;

        private IContainer components;

        private System.Windows.Forms.ProgressBar pbarTime;

        private Timer myTimer;

        public HYProgressBar()
        {
            mTotalTime = 3000;
            mInterval = 100;
            InitializeComponent();
            HYProcessTools myProcessTool = new HYProcessTools();
            myProcessTool.ShowInTaskbarChange((Form)this);
        }

        public int TotalTime
        {
            // Seconds become milliseconds, e.g. 5 gives 5000. Set it before Load, because Load
            // copies it into the bar's Maximum.
            set { this.mTotalTime = value * 1000; }
        }

        private void HYProgressBar_Load(object sender, EventArgs e)
        {
            this.pbarTime.Maximum = this.mTotalTime;
            this.myTimer.Start();
        }

        private void myTimer_Tick(object sender, EventArgs e)
        {
            // With 3000, the ticks set values 100 through 3000 over 30 ticks. The 31st tick sees
            // 3100 > 3000 and closes the form.
            if (this.mInterval > this.mTotalTime)
            {
                this.Close();
            }
            else
            {
                this.pbarTime.Value = this.mInterval;
                this.mInterval = this.mInterval + 100;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the timer, so disposing it stops and releases the
            // timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbarTime = new System.Windows.Forms.ProgressBar();
            this.myTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pbarTime
            // 
            this.pbarTime.Location = new System.Drawing.Point(0, 0);
            this.pbarTime.Name = "pbarTime";
            this.pbarTime.Size = new System.Drawing.Size(500, 50);
            this.pbarTime.TabIndex = 0;
            // 
            // myTimer
            // 
            this.myTimer.Tick += new System.EventHandler(this.myTimer_Tick);
            // 
            // HYProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 50);
            this.Controls.Add(this.pbarTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "HYProgressBar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HYProgressBar";
            this.Load += new System.EventHandler(this.HYProgressBar_Load);
            this.ResumeLayout(false);
        }
    }
}
