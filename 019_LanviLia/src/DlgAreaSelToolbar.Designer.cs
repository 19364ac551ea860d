namespace LanviLia
{
    partial class DlgAreaSelToolbar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgAreaSelToolbar));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.LineToolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.RectToolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.ArcG3PToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ArcG2PToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.SelectRefCurveToolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.SelectRefToolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.DeleteSelRefToolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.OKToolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.CB_IsContinuousDraw = new System.Windows.Forms.CheckBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LineToolStripButton1,
            this.RectToolStripButton1,
            this.ArcG3PToolStripButton,
            this.ArcG2PToolStripButton,
            this.SelectRefCurveToolStripButton2,
            this.SelectRefToolStripButton3,
            this.DeleteSelRefToolStripButton4,
            this.OKToolStripButton5});
            this.toolStrip1.Location = new System.Drawing.Point(10, 1);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(227, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // LineToolStripButton1
            // 
            this.LineToolStripButton1.Checked = true;
            this.LineToolStripButton1.CheckOnClick = true;
            this.LineToolStripButton1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.LineToolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.LineToolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("LineToolStripButton1.Image")));
            this.LineToolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.LineToolStripButton1.Name = "LineToolStripButton1";
            this.LineToolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.LineToolStripButton1.Text = "直线";
            this.LineToolStripButton1.ToolTipText = "直线";
            this.LineToolStripButton1.Click += new System.EventHandler(this.LineToolStripButton1_Click);
            this.LineToolStripButton1.MouseEnter += new System.EventHandler(this.LineToolStripButton1_MouseEnter);
            // 
            // RectToolStripButton1
            // 
            this.RectToolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RectToolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("RectToolStripButton1.Image")));
            this.RectToolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RectToolStripButton1.Name = "RectToolStripButton1";
            this.RectToolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.RectToolStripButton1.Text = "矩形";
            this.RectToolStripButton1.ToolTipText = "矩形";
            this.RectToolStripButton1.Click += new System.EventHandler(this.RectToolStripButton1_Click);
            this.RectToolStripButton1.MouseEnter += new System.EventHandler(this.RectToolStripButton1_MouseEnter);
            // 
            // ArcG3PToolStripButton
            // 
            this.ArcG3PToolStripButton.CheckOnClick = true;
            this.ArcG3PToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ArcG3PToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ArcG3PToolStripButton.Image")));
            this.ArcG3PToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ArcG3PToolStripButton.Name = "ArcG3PToolStripButton";
            this.ArcG3PToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.ArcG3PToolStripButton.Text = "三点弧线";
            this.ArcG3PToolStripButton.ToolTipText = "三点弧线";
            this.ArcG3PToolStripButton.Click += new System.EventHandler(this.ArcG3PToolStripButton_Click);
            this.ArcG3PToolStripButton.MouseEnter += new System.EventHandler(this.ArcG3PToolStripButton_MouseEnter);
            // 
            // ArcG2PToolStripButton
            // 
            this.ArcG2PToolStripButton.CheckOnClick = true;
            this.ArcG2PToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ArcG2PToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ArcG2PToolStripButton.Image")));
            this.ArcG2PToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ArcG2PToolStripButton.Name = "ArcG2PToolStripButton";
            this.ArcG2PToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.ArcG2PToolStripButton.Text = "两点弧线";
            this.ArcG2PToolStripButton.ToolTipText = "两点弧线";
            this.ArcG2PToolStripButton.Click += new System.EventHandler(this.ArcG2PToolStripButton_Click);
            this.ArcG2PToolStripButton.MouseEnter += new System.EventHandler(this.ArcG2PToolStripButton_MouseEnter);
            // 
            // SelectRefCurveToolStripButton2
            // 
            this.SelectRefCurveToolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SelectRefCurveToolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("SelectRefCurveToolStripButton2.Image")));
            this.SelectRefCurveToolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SelectRefCurveToolStripButton2.Name = "SelectRefCurveToolStripButton2";
            this.SelectRefCurveToolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.SelectRefCurveToolStripButton2.Text = "选取参考边缘";
            this.SelectRefCurveToolStripButton2.ToolTipText = "选取参考边缘";
            this.SelectRefCurveToolStripButton2.Click += new System.EventHandler(this.SelectRefCurveToolStripButton2_Click);
            this.SelectRefCurveToolStripButton2.MouseEnter += new System.EventHandler(this.SelectRefCurveToolStripButton2_MouseEnter);
            // 
            // SelectRefToolStripButton3
            // 
            this.SelectRefToolStripButton3.CheckOnClick = true;
            this.SelectRefToolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SelectRefToolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("SelectRefToolStripButton3.Image")));
            this.SelectRefToolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SelectRefToolStripButton3.Name = "SelectRefToolStripButton3";
            this.SelectRefToolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.SelectRefToolStripButton3.Text = "选取参考";
            this.SelectRefToolStripButton3.ToolTipText = "选取参考";
            this.SelectRefToolStripButton3.Click += new System.EventHandler(this.SelectRefToolStripButton3_Click);
            this.SelectRefToolStripButton3.MouseEnter += new System.EventHandler(this.SelectRefToolStripButton3_MouseEnter);
            // 
            // DeleteSelRefToolStripButton4
            // 
            this.DeleteSelRefToolStripButton4.CheckOnClick = true;
            this.DeleteSelRefToolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DeleteSelRefToolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("DeleteSelRefToolStripButton4.Image")));
            this.DeleteSelRefToolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DeleteSelRefToolStripButton4.Name = "DeleteSelRefToolStripButton4";
            this.DeleteSelRefToolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.DeleteSelRefToolStripButton4.Text = "删除";
            this.DeleteSelRefToolStripButton4.ToolTipText = "删除";
            this.DeleteSelRefToolStripButton4.Click += new System.EventHandler(this.DeleteSelRefToolStripButton4_Click);
            this.DeleteSelRefToolStripButton4.MouseEnter += new System.EventHandler(this.DeleteSelRefToolStripButton4_MouseEnter);
            // 
            // OKToolStripButton5
            // 
            this.OKToolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OKToolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("OKToolStripButton5.Image")));
            this.OKToolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OKToolStripButton5.Name = "OKToolStripButton5";
            this.OKToolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.OKToolStripButton5.Text = "确定";
            this.OKToolStripButton5.ToolTipText = "确定";
            this.OKToolStripButton5.Click += new System.EventHandler(this.OKToolStripButton5_Click);
            // 
            // CB_IsContinuousDraw
            // 
            this.CB_IsContinuousDraw.AutoSize = true;
            this.CB_IsContinuousDraw.Location = new System.Drawing.Point(7, 5);
            this.CB_IsContinuousDraw.Name = "CB_IsContinuousDraw";
            this.CB_IsContinuousDraw.Size = new System.Drawing.Size(36, 16);
            this.CB_IsContinuousDraw.TabIndex = 3;
            this.CB_IsContinuousDraw.Text = "连续";
            this.CB_IsContinuousDraw.UseVisualStyleBackColor = true;
            this.CB_IsContinuousDraw.CheckedChanged += new System.EventHandler(this.CB_IsContinuousDraw_CheckedChanged);
            // 
            // DlgAreaSelToolbar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(238, 26);
            this.Controls.Add(this.CB_IsContinuousDraw);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgAreaSelToolbar";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择辅助区";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgAreaSelToolbar_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgAreaSelToolbar_FormClosed);
            this.Load += new System.EventHandler(this.DlgAreaSelToolbar_Load);
            this.MouseLeave += new System.EventHandler(this.DlgAreaSelToolbar_mouse_leave);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton LineToolStripButton1;
        private System.Windows.Forms.ToolStripButton ArcG3PToolStripButton;
        private System.Windows.Forms.ToolStripButton ArcG2PToolStripButton;
        private System.Windows.Forms.ToolStripButton SelectRefToolStripButton3;
        private System.Windows.Forms.ToolStripButton DeleteSelRefToolStripButton4;
        private System.Windows.Forms.ToolStripButton RectToolStripButton1;
        private System.Windows.Forms.ToolStripButton SelectRefCurveToolStripButton2;
        private System.Windows.Forms.CheckBox CB_IsContinuousDraw;
        private System.Windows.Forms.ToolStripButton OKToolStripButton5;
    }
}
