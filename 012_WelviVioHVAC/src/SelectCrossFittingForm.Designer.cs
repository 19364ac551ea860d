namespace WelviVio.HVAC
{
    partial class SelectCrossFittingForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectCrossFittingForm));
            this.groupBox_Rectangle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.button_RectangleTEeLine_X = new System.Windows.Forms.Button();
            this.button_RectangleTEeLine_Y = new System.Windows.Forms.Button();
            this.button_RectangleTEeLine = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button_RoundTEeLine = new System.Windows.Forms.Button();
            this.button_RoundTEeLine_X = new System.Windows.Forms.Button();
            this.button_RoundTEeLine_Y = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageRectangle = new System.Windows.Forms.TabPage();
            this.tabPageRound = new System.Windows.Forms.TabPage();
            this.groupBox_Round = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.groupBox_Rectangle.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageRectangle.SuspendLayout();
            this.tabPageRound.SuspendLayout();
            this.groupBox_Round.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_Rectangle
            // 
            this.groupBox_Rectangle.Controls.Add(this.button_RectangleTEeLine_X);
            this.groupBox_Rectangle.Controls.Add(this.button_RectangleTEeLine_Y);
            this.groupBox_Rectangle.Controls.Add(this.button_RectangleTEeLine);
            this.groupBox_Rectangle.Location = new System.Drawing.Point(2, -3);
            this.groupBox_Rectangle.Name = "groupBox_Rectangle";
            this.groupBox_Rectangle.Size = new System.Drawing.Size(354, 141);
            this.groupBox_Rectangle.TabIndex = 1;
            this.groupBox_Rectangle.TabStop = false;
            // 
            // button_RectangleTEeLine_X
            // 
            this.button_RectangleTEeLine_X.BackColor = System.Drawing.Color.White;
            this.button_RectangleTEeLine_X.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_RectangleTEeLine_X.Image = ((System.Drawing.Image)(resources.GetObject("button_RectangleTEeLine_X.Image")));
            this.button_RectangleTEeLine_X.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_RectangleTEeLine_X.Location = new System.Drawing.Point(238, 15);
            this.button_RectangleTEeLine_X.Name = "button_RectangleTEeLine_X";
            this.button_RectangleTEeLine_X.Size = new System.Drawing.Size(110, 120);
            this.button_RectangleTEeLine_X.TabIndex = 2;
            this.button_RectangleTEeLine_X.Tag = "RectangleTEeDuctLine_X";
            this.button_RectangleTEeLine_X.Text = "X向";
            this.button_RectangleTEeLine_X.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.button_RectangleTEeLine_X, "双击确定");
            this.button_RectangleTEeLine_X.UseVisualStyleBackColor = false;
            this.button_RectangleTEeLine_X.Click += new System.EventHandler(this.SelectForm_Button_Click);
            this.button_RectangleTEeLine_X.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            // 
            // button_RectangleTEeLine_Y
            // 
            this.button_RectangleTEeLine_Y.BackColor = System.Drawing.Color.White;
            this.button_RectangleTEeLine_Y.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_RectangleTEeLine_Y.Image = ((System.Drawing.Image)(resources.GetObject("button_RectangleTEeLine_Y.Image")));
            this.button_RectangleTEeLine_Y.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_RectangleTEeLine_Y.Location = new System.Drawing.Point(122, 15);
            this.button_RectangleTEeLine_Y.Name = "button_RectangleTEeLine_Y";
            this.button_RectangleTEeLine_Y.Size = new System.Drawing.Size(110, 120);
            this.button_RectangleTEeLine_Y.TabIndex = 1;
            this.button_RectangleTEeLine_Y.Tag = "RectangleTEeDuctLine_Y";
            this.button_RectangleTEeLine_Y.Text = "Y向";
            this.button_RectangleTEeLine_Y.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.button_RectangleTEeLine_Y, "双击确定");
            this.button_RectangleTEeLine_Y.UseVisualStyleBackColor = false;
            this.button_RectangleTEeLine_Y.Click += new System.EventHandler(this.SelectForm_Button_Click);
            this.button_RectangleTEeLine_Y.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            // 
            // button_RectangleTEeLine
            // 
            this.button_RectangleTEeLine.BackColor = System.Drawing.Color.White;
            this.button_RectangleTEeLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_RectangleTEeLine.Image = ((System.Drawing.Image)(resources.GetObject("button_RectangleTEeLine.Image")));
            this.button_RectangleTEeLine.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_RectangleTEeLine.Location = new System.Drawing.Point(6, 15);
            this.button_RectangleTEeLine.Name = "button_RectangleTEeLine";
            this.button_RectangleTEeLine.Size = new System.Drawing.Size(110, 120);
            this.button_RectangleTEeLine.TabIndex = 0;
            this.button_RectangleTEeLine.Tag = "RectangleTEeDuctLine";
            this.button_RectangleTEeLine.Text = "矩形";
            this.button_RectangleTEeLine.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.button_RectangleTEeLine, "双击确定");
            this.button_RectangleTEeLine.UseVisualStyleBackColor = false;
            this.button_RectangleTEeLine.Click += new System.EventHandler(this.SelectForm_Button_Click);
            this.button_RectangleTEeLine.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            // 
            // button_RoundTEeLine
            // 
            this.button_RoundTEeLine.BackColor = System.Drawing.Color.White;
            this.button_RoundTEeLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_RoundTEeLine.Image = ((System.Drawing.Image)(resources.GetObject("button_RoundTEeLine.Image")));
            this.button_RoundTEeLine.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_RoundTEeLine.Location = new System.Drawing.Point(238, 15);
            this.button_RoundTEeLine.Name = "button_RoundTEeLine";
            this.button_RoundTEeLine.Size = new System.Drawing.Size(110, 120);
            this.button_RoundTEeLine.TabIndex = 2;
            this.button_RoundTEeLine.Tag = "RoundTEeDuctLine";
            this.button_RoundTEeLine.Text = "圆形";
            this.button_RoundTEeLine.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.button_RoundTEeLine, "双击确定");
            this.button_RoundTEeLine.UseVisualStyleBackColor = false;
            this.button_RoundTEeLine.Click += new System.EventHandler(this.SelectForm_Button_Click);
            this.button_RoundTEeLine.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            // 
            // button_RoundTEeLine_X
            // 
            this.button_RoundTEeLine_X.BackColor = System.Drawing.Color.White;
            this.button_RoundTEeLine_X.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_RoundTEeLine_X.Image = ((System.Drawing.Image)(resources.GetObject("button_RoundTEeLine_X.Image")));
            this.button_RoundTEeLine_X.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_RoundTEeLine_X.Location = new System.Drawing.Point(122, 15);
            this.button_RoundTEeLine_X.Name = "button_RoundTEeLine_X";
            this.button_RoundTEeLine_X.Size = new System.Drawing.Size(110, 120);
            this.button_RoundTEeLine_X.TabIndex = 1;
            this.button_RoundTEeLine_X.Tag = "RoundTEeDuctLine_X";
            this.button_RoundTEeLine_X.Text = "X向";
            this.button_RoundTEeLine_X.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.button_RoundTEeLine_X, "双击确定");
            this.button_RoundTEeLine_X.UseVisualStyleBackColor = false;
            this.button_RoundTEeLine_X.Click += new System.EventHandler(this.SelectForm_Button_Click);
            this.button_RoundTEeLine_X.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            // 
            // button_RoundTEeLine_Y
            // 
            this.button_RoundTEeLine_Y.BackColor = System.Drawing.Color.White;
            this.button_RoundTEeLine_Y.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_RoundTEeLine_Y.Image = ((System.Drawing.Image)(resources.GetObject("button_RoundTEeLine_Y.Image")));
            this.button_RoundTEeLine_Y.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_RoundTEeLine_Y.Location = new System.Drawing.Point(6, 15);
            this.button_RoundTEeLine_Y.Name = "button_RoundTEeLine_Y";
            this.button_RoundTEeLine_Y.Size = new System.Drawing.Size(110, 120);
            this.button_RoundTEeLine_Y.TabIndex = 0;
            this.button_RoundTEeLine_Y.Tag = "RoundTEeDuctLine_Y";
            this.button_RoundTEeLine_Y.Text = "Y向";
            this.button_RoundTEeLine_Y.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.button_RoundTEeLine_Y, "双击确定");
            this.button_RoundTEeLine_Y.UseVisualStyleBackColor = false;
            this.button_RoundTEeLine_Y.Click += new System.EventHandler(this.SelectForm_Button_Click);
            this.button_RoundTEeLine_Y.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Btn_MouseDown);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageRectangle);
            this.tabControl1.Controls.Add(this.tabPageRound);
            this.tabControl1.Location = new System.Drawing.Point(7, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(366, 166);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.TabControl_Selected);
            // 
            // tabPageRectangle
            // 
            this.tabPageRectangle.Controls.Add(this.groupBox_Rectangle);
            this.tabPageRectangle.Location = new System.Drawing.Point(4, 22);
            this.tabPageRectangle.Name = "tabPageRectangle";
            this.tabPageRectangle.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRectangle.Size = new System.Drawing.Size(358, 140);
            this.tabPageRectangle.TabIndex = 0;
            this.tabPageRectangle.Text = "矩形风管";
            this.tabPageRectangle.UseVisualStyleBackColor = true;
            // 
            // tabPageRound
            // 
            this.tabPageRound.Controls.Add(this.groupBox_Round);
            this.tabPageRound.Location = new System.Drawing.Point(4, 22);
            this.tabPageRound.Name = "tabPageRound";
            this.tabPageRound.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRound.Size = new System.Drawing.Size(358, 140);
            this.tabPageRound.TabIndex = 1;
            this.tabPageRound.Text = "圆形风管";
            this.tabPageRound.UseVisualStyleBackColor = true;
            // 
            // groupBox_Round
            // 
            this.groupBox_Round.Controls.Add(this.button_RoundTEeLine);
            this.groupBox_Round.Controls.Add(this.button_RoundTEeLine_X);
            this.groupBox_Round.Controls.Add(this.button_RoundTEeLine_Y);
            this.groupBox_Round.Location = new System.Drawing.Point(2, -2);
            this.groupBox_Round.Name = "groupBox_Round";
            this.groupBox_Round.Size = new System.Drawing.Size(354, 141);
            this.groupBox_Round.TabIndex = 2;
            this.groupBox_Round.TabStop = false;
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(101, 12);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 2;
            this.button_Cancel.Text = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Visible = false;
            this.button_Cancel.Click += new System.EventHandler(this.Btn_Cancel_Click);
            // 
            // SelectCrossFittingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(378, 178);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectCrossFittingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "十字管件";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectForm_FormClosing);
            this.Load += new System.EventHandler(this.SelectFormFromXmlDoc);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelectForm_KeyDown);
            this.groupBox_Rectangle.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageRectangle.ResumeLayout(false);
            this.tabPageRound.ResumeLayout(false);
            this.groupBox_Round.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button button_RectangleTEeLine_X;
        private System.Windows.Forms.Button button_RectangleTEeLine_Y;
        private System.Windows.Forms.Button button_RectangleTEeLine;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageRectangle;
        private System.Windows.Forms.TabPage tabPageRound;
        private System.Windows.Forms.Button button_RoundTEeLine;
        private System.Windows.Forms.Button button_RoundTEeLine_X;
        private System.Windows.Forms.Button button_RoundTEeLine_Y;
        private System.Windows.Forms.Button button_Cancel;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox_Rectangle;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox_Round;
    }
}
