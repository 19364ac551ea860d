/*
 * Shows a small dialog with one fitting button for choosing how a branch duct connects at the
 * side, and saves that choice. On Load, the style string passed to the constructor becomes a
 * ConnectDuctStyle, and the matching button in groupBoxSide is highlighted. A click highlights the
 * pressed button and reads its style into ductConn, while a double click or Escape closes the
 * form. Whenever the form closes, ductConn is written to the user settings as text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DataModel = WelviVio.DataModel;
using LIB = WelviVio.LIB;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    public class SelectSideFittingForm : Form
    {
        private string connStyle = "";
        /// <summary>
        /// Public so the caller can read the chosen style after closing; V13 only holds until Load
        /// replaces it from connStyle.
        /// </summary>
        public ConnectDuctStyle ductConn = ConnectDuctStyle.V13;


        private WelviVio.HVAC.ConnectDuctManage connDuctCommon = new ConnectDuctManage();

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button g_v00;
        private System.Windows.Forms.ToolTip toolTip;
        private HYGroupBoxBlackSide groupBoxSide;


        /// <summary>
        /// 选择侧面配件窗口
        /// </summary>
        /// <param name="lateralStyle"></param>
        /// <param name="pointSelect"></param>
        /// <param name="filePath"></param>
        public SelectSideFittingForm(string lateralStyle, bool pointSelect, string filePath)
        {
            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);

            // When pointSelect is set, the button image comes from v00.gif in filePath instead of
            // the embedded resource, so that file must exist there.
            if (pointSelect)
            {
                g_v00.Image = Image.FromFile(filePath + "\\v00.gif");
            }
            this.Icon = Resource.WelviVioIcon;
            connStyle = lateralStyle;

        }

        private void Form_CornerSel_Load(object sender, EventArgs e)
        {
            System.Windows.Forms.Button sel_connstyle = null;
            ductConn = connDuctCommon.GetDuctConnStyle(connStyle);
            // The lookup may return null when no button in groupBoxSide matches, and then nothing
            // is highlighted.
            sel_connstyle = connDuctCommon.GetButtonByConnStyle(ductConn, groupBoxSide);

            if (sel_connstyle != null)
            {
                //将按钮添加边框
                connDuctCommon.SelectButton(sel_connstyle);
            }

        }

        private void ConnectCorner_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Button btn = sender as System.Windows.Forms.Button;
            if (btn == null) return;

            if (connDuctCommon != null) connDuctCommon = new ConnectDuctManage();
            //设置按钮边框样式
            connDuctCommon.ChangeButtnBackColor(groupBoxSide, btn);
            ductConn = connDuctCommon.GetConnectStyle(btn);



        }

        private void ConnectCorner_MouseDown(object sender, MouseEventArgs e)
        {
            // The first click of a double click has already run ConnectCorner_Click, so ductConn
            // holds this button's style when the form closes.
            if (e.Clicks == 2)
            {
                this.Close();
            }
        }

        private void Form_CornerSel_FormClosing(object sender, FormClosingEventArgs e)
        {

            DataModel.HVACUserSetting setting = new DataModel.HVACUserSetting();
            //保存支管连接样式到系统配置
            setting.WriteDuctConnLateralStyle(ductConn.ToString());
        }


        private void Form_CornerSel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is caught here before a focused button can use it, and returning true ends
            // further handling of the key.
            if (keyData == Keys.Escape)
            {
                this.Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSideFittingForm));
            this.groupBoxSide = new HYGroupBoxBlackSide();
            this.g_v00 = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxSide.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSide
            // 
            this.groupBoxSide.Controls.Add(this.g_v00);
            this.groupBoxSide.Location = new System.Drawing.Point(8, 7);
            this.groupBoxSide.Name = "groupBoxSide";
            this.groupBoxSide.Size = new System.Drawing.Size(112, 147);
            this.groupBoxSide.TabIndex = 3;
            this.groupBoxSide.TabStop = false;
            this.groupBoxSide.Text = "";
            // 
            // g_v00
            // 
            this.g_v00.BackColor = System.Drawing.Color.White;
            this.g_v00.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.g_v00.Image = ((System.Drawing.Image)(resources.GetObject("g_v00.Image")));
            this.g_v00.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.g_v00.Location = new System.Drawing.Point(6, 20);
            this.g_v00.Name = "g_v00";
            this.g_v00.Size = new System.Drawing.Size(100, 120);
            this.g_v00.TabIndex = 2;
            this.g_v00.Tag = "";
            this.g_v00.Text = "";
            this.g_v00.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.g_v00, "");
            this.g_v00.UseVisualStyleBackColor = false;
            this.g_v00.Click += new System.EventHandler(this.ConnectCorner_Click);
            this.g_v00.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConnectCorner_MouseDown);
            // 
            // SelectSideFittingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(127, 160);
            this.Controls.Add(this.groupBoxSide);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectSideFittingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.Load += new System.EventHandler(this.Form_CornerSel_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_CornerSel_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_CornerSel_KeyDown);
            this.groupBoxSide.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
