/*
 * Small dialog that offers the reduce-fitting connection style as a single button and remembers
 * the choice. The constructor stores the saved style string. On Load, ConnectDuctManage turns that
 * string into a ConnectDuctStyle and highlights the matching button in the group box. Clicking the
 * button records its style in the public ductConn field, and a double-click or Escape closes the
 * dialog. FormClosing then writes ductConn back through HVACUserSetting, so the caller reads
 * ductConn afterwards.
 */
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class SelectReduceFittingForm : Form
    {
        /// <summary>
        /// Stays NONE until Load maps the stored string, and the caller reads it after the dialog
        /// closes.
        /// </summary>
        public ConnectDuctStyle ductConn = ConnectDuctStyle.NONE;
        string reduceStyle = "";
        ConnectDuctManage _ConnectDuctManage = new ConnectDuctManage();
        private System.ComponentModel.IContainer components = null;
        private Button tbtnMoveOutPointSelect;
        private ToolTip toolTip1;
        private HYGroupBoxBlackSide gBFittingStyle;
        public SelectReduceFittingForm(string reduceStyle, bool pointSelect, string filePath)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            if (pointSelect)
            {
                // Image.FromFile throws if this file is absent, so with pointSelect set the dialog
                // cannot be built without it.
                tbtnMoveOutPointSelect.Image = Image.FromFile(filePath + "\\Resources\\moveoutpoint.png");

            }
            this.Icon = Resource.WelviVioIcon;
            this.reduceStyle = reduceStyle;
        }
        private void SelectRifLoadFitting_Load(object sender, EventArgs e)
        {
            Button btn = null;
            this.ductConn = this._ConnectDuctManage.GetDuctConnStyle(this.reduceStyle);
            btn = this._ConnectDuctManage.GetButtonByConnStyle(this.ductConn, this.gBFittingStyle);
            // GetButtonByConnStyle may find no button for the style. In that case nothing is
            // highlighted and ductConn keeps the loaded value.
            if (btn != null)
            {
                this._ConnectDuctManage.SelectButton(btn);
            }
        }
        private void BtnTransConnect_Click(object sender, EventArgs e)
        {
            Color backColor = this.gBFittingStyle.BackColor;
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            if (this._ConnectDuctManage != null)
            {
                this._ConnectDuctManage = new ConnectDuctManage();
            }
            this._ConnectDuctManage.ChangeButtnBackColor(gBFittingStyle, btn);
            this.ductConn = this._ConnectDuctManage.GetConnectStyle(btn);
        }

        private void BtnTransConnect_MouseDown(object sender, MouseEventArgs e)
        {
            // Click fires on the release of the first click of a double-click, so ductConn is
            // already set when this closes the dialog.
            if (e.Clicks == 2)
            {
                Close();
            }
        }
        void SelectReduceFittingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This handler is attached in InitializeComponent, so it runs whenever the form
            // closes.
            new HVACUserSetting().WriteDuctConnReduceStyle(this.ductConn.ToString());
        }
        private void SelectRifLoadFitting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Escape is caught here before a focused child control gets it, and returning true marks
        /// it as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectReduceFittingForm));
            this.gBFittingStyle = new HYGroupBoxBlackSide();
            this.tbtnMoveOutPointSelect = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.gBFittingStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // gBFittingStyle
            // 
            this.gBFittingStyle.Controls.Add(this.tbtnMoveOutPointSelect);
            this.gBFittingStyle.Location = new Point(7, 7);
            this.gBFittingStyle.Name = "gBFittingStyle";
            this.gBFittingStyle.Size = new Size(112, 147);
            this.gBFittingStyle.TabIndex = 0;
            this.gBFittingStyle.TabStop = false;
            this.gBFittingStyle.Text = "Fitting style";
            // 
            // tbtnMoveOutPointSelect
            // 
            this.tbtnMoveOutPointSelect.BackColor = Color.White;
            this.tbtnMoveOutPointSelect.FlatStyle = FlatStyle.Flat;
            this.tbtnMoveOutPointSelect.Image = (Image)resources.GetObject("tbtnMoveOutPointSelect.Image");
            this.tbtnMoveOutPointSelect.ImageAlign = ContentAlignment.TopCenter;
            this.tbtnMoveOutPointSelect.Location = new Point(6, 20);
            this.tbtnMoveOutPointSelect.Name = "tbtnMoveOutPointSelect";
            this.tbtnMoveOutPointSelect.Size = new Size(100, 120);
            this.tbtnMoveOutPointSelect.TabIndex = 2;
            this.tbtnMoveOutPointSelect.Tag = "ReduceFitting";
            this.tbtnMoveOutPointSelect.Text = "Reduce fitting";
            this.tbtnMoveOutPointSelect.TextAlign = ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.tbtnMoveOutPointSelect, "Fitting style");
            this.tbtnMoveOutPointSelect.UseVisualStyleBackColor = false;
            this.tbtnMoveOutPointSelect.Click += new EventHandler(this.BtnTransConnect_Click);
            this.tbtnMoveOutPointSelect.MouseDown += new MouseEventHandler(this.BtnTransConnect_MouseDown);
            // 
            // SelectReduceFittingForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(125, 160);
            this.Controls.Add(this.gBFittingStyle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectReduceFittingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Reduce fitting";
            this.Load += new EventHandler(this.SelectRifLoadFitting_Load);
            this.FormClosing += new FormClosingEventHandler(this.SelectReduceFittingForm_FormClosing);
            this.KeyDown += new KeyEventHandler(this.SelectRifLoadFitting_KeyDown);
            this.gBFittingStyle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
