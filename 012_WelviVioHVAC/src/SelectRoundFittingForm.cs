/*
 * Round-fitting counterpart of the style dialog, in which one button in a group box stands for the
 * round connection style. Load converts the saved roundStyle string through ConnectDuctManage and
 * preselects the matching button. A click copies that button's style into the public ductConn, and
 * a double-click or Escape closes the dialog. FormClosing then persists ductConn with
 * WriteDuctConnRoundStyle, so the next opening starts from it.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using WelviVio.Revit;
using WelviVio.DataModel;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    public class SelectRoundFittingForm : Form
    {
        /// <summary>
        /// Holds NONE only until Load runs, and afterwards the loaded or clicked style that the
        /// caller reads.
        /// </summary>
        public ConnectDuctStyle ductConn = ConnectDuctStyle.NONE;
        string roundStyle = "";
        ConnectDuctManage _ConnectDuctManage = new ConnectDuctManage();
        private System.ComponentModel.IContainer components = null;
        private Button tbtnMoveOutPointSelect;
        private ToolTip toolTip1;
        private HYGroupBoxBlackSide gBFittingStyle;
        public SelectRoundFittingForm(string roundStyle, bool pointSelect, string filePath)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            if (pointSelect)
            {
                // With pointSelect, the designer image is replaced by a file under
                // filePath\Resources, and Image.FromFile throws if that file is missing.
                tbtnMoveOutPointSelect.Image = Image.FromFile(filePath + "\\Resources\\moveoutpoint.png");

            }
            this.Icon = Resource.WelviVioIcon;
            this.roundStyle = roundStyle;
        }
        private void SelectRifLoadFitting_Load(object sender, EventArgs e)
        {
            Button btn = null;
            // The saved string becomes the enum first, and that enum picks the button. A null
            // result leaves every button unselected.
            this.ductConn = this._ConnectDuctManage.GetDuctConnStyle(this.roundStyle);
            btn = this._ConnectDuctManage.GetButtonByConnStyle(this.ductConn, this.gBFittingStyle);
            if (btn != null)
            {
                this._ConnectDuctManage.SelectButton(btn);
            }
        }
        private void BtnTransConnect_Click(object sender, EventArgs e)
        {
            System.Drawing.Color backColor = this.gBFittingStyle.BackColor;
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
            // The first click of a double-click has already run the Click handler, so the style is
            // set before the dialog closes.
            if (e.Clicks == 2)
            {
                Close();
            }
        }
        /// <summary>
        /// This is wired to FormClosing in InitializeComponent, so the style is saved when the
        /// dialog closes.
        /// </summary>
        void SelectRoundFittingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            HVACUserSetting _APLUserSetting = new HVACUserSetting();
            // ToString writes the enum member name, for example NONE if nothing was loaded or
            // clicked.
            _APLUserSetting.WriteDuctConnRoundStyle(this.ductConn.ToString());
        }
        private void SelectRifLoadFitting_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is handled here as well as in KeyDown because ProcessCmdKey sees it even when
            // the button has focus. Returning true stops further processing.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectRoundFittingForm));
            this.gBFittingStyle = new HYGroupBoxBlackSide();
            this.tbtnMoveOutPointSelect = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.gBFittingStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // gBFittingStyle
            // 
            this.gBFittingStyle.Controls.Add(this.tbtnMoveOutPointSelect);
            this.gBFittingStyle.Location = new System.Drawing.Point(8, 10);
            this.gBFittingStyle.Name = "gBFittingStyle";
            this.gBFittingStyle.Size = new System.Drawing.Size(112, 147);
            this.gBFittingStyle.TabIndex = 1;
            this.gBFittingStyle.TabStop = false;
            this.gBFittingStyle.Text = "Fitting style";
            // 
            // tbtnMoveOutPointSelect
            // 
            this.tbtnMoveOutPointSelect.BackColor = System.Drawing.Color.White;
            this.tbtnMoveOutPointSelect.FlatStyle = FlatStyle.Flat;
            this.tbtnMoveOutPointSelect.Image = (Image)resources.GetObject("tbtnMoveOutPointSelect.Image");
            this.tbtnMoveOutPointSelect.ImageAlign = ContentAlignment.TopCenter;
            this.tbtnMoveOutPointSelect.Location = new System.Drawing.Point(6, 20);
            this.tbtnMoveOutPointSelect.Name = "tbtnMoveOutPointSelect";
            this.tbtnMoveOutPointSelect.Size = new System.Drawing.Size(100, 120);
            this.tbtnMoveOutPointSelect.TabIndex = 2;
            this.tbtnMoveOutPointSelect.Tag = "RoundFitting";
            this.tbtnMoveOutPointSelect.Text = "Round fitting";
            this.tbtnMoveOutPointSelect.TextAlign = ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.tbtnMoveOutPointSelect, "Fitting style");
            this.tbtnMoveOutPointSelect.UseVisualStyleBackColor = false;
            this.tbtnMoveOutPointSelect.Click += new EventHandler(this.BtnTransConnect_Click);
            this.tbtnMoveOutPointSelect.MouseDown += new MouseEventHandler(this.BtnTransConnect_MouseDown);
            // 
            // SelectRoundFittingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(130, 167);
            this.Controls.Add(this.gBFittingStyle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectRoundFittingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Round fitting";
            this.Load += new EventHandler(this.SelectRifLoadFitting_Load);
            this.KeyDown += new KeyEventHandler(this.SelectRifLoadFitting_KeyDown);
            this.FormClosing += new FormClosingEventHandler(this.SelectRoundFittingForm_FormClosing);
            this.gBFittingStyle.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
