/*
 * Dialog for choosing how an inlet terminal connects to a duct (perpendicular tee or direct) and
 * how it aligns with the duct (top, center or bottom). On load it copies the last saved choices
 * from HVACUserSetting into the radio buttons. On OK it turns the checked buttons into integer
 * codes, writes them back to the same settings and closes with DialogResult.OK. It exposes the
 * codes through connectionType and AlignType.
 */
using Autodesk.Revit.DB;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 连接类型窗体
    /// </summary>
    public class ConnectionTypeForm : Form
    {
        private IContainer components;
        private RadioButton DirectButton;
        private RadioButton RightAngleButton;
        private Button OKButton;
        /// <summary>
        /// Connection code. The submit handler sets 1 for direct. A stored "0" is read back as the
        /// perpendicular choice.
        /// </summary>
        public int connectionType;
        private Button CancelButton;
        /// <summary>
        /// Alignment code: 0 is top, 1 is center and 2 is bottom.
        /// </summary>
        private int alignType;
        private HVACUserSetting userSetting;
        private HYGroupBoxBlackSide groupBox1;
        private RadioButton BottomButton;
        private HYGroupBoxBlackSide groupBox2;
        private RadioButton CenterButton;
        private RadioButton TopButton;
        public int AlignType { get => alignType; set => alignType = value; }

        /// <summary>
        /// 构造
        /// </summary>
        public ConnectionTypeForm()
        {          
            // Created in the constructor so it exists when the Load handler reads the saved
            // settings.
            userSetting = new HVACUserSetting();
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            this.Icon = Resource.WelviVioIcon;
        }

        #region 事件
        /// <summary>
        /// 点击“确定”按钮事件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void SubmitButton_Click(object o, System.EventArgs s)
        {
            if (DirectButton.Checked)
                connectionType = 1;
            // These codes match the strings ReadDuctFormSetting compares against, so the same
            // choice is restored the next time the form opens.
            if (TopButton.Checked)
                AlignType = 0;
            else if (CenterButton.Checked)
                AlignType = 1;
            else if (BottomButton.Checked)
                AlignType = 2;
            // Settings are saved before DialogResult is set, because setting it closes a modal
            // dialog.
            RecordDuctFormSetting();
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 点击“取消”按钮事件
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void CancelButton_Click(object o, System.EventArgs s)
        {
            // CancelButton also carries DialogResult.Cancel, so a modal caller sees Cancel and
            // nothing is written to the settings.
            this.Close();
        }
        /// <summary>
        /// 记录用户选择
        /// </summary>
        private void RecordDuctFormSetting()
        {
            userSetting.WriteTerminalConnectionType(connectionType.ToString());
            // 写入入口端子与风管末端对齐方式
            userSetting.WriteTerminalAlignType(AlignType.ToString());
        }
        /// <summary>
        /// 记载用户设置
        /// </summary>
        private void ReadDuctFormSetting()
        {
            // Any stored value other than "0" selects the direct button.
            if (userSetting.GetTerminalConnectionType() == "0")
                RightAngleButton.Checked = true;
            else
                DirectButton.Checked = true;
            // Any value other than "0" or "2", including "1", falls back to center.
            var alignType = userSetting.GetTerminalAlignType();
            if (alignType == "0")
                TopButton.Checked = true;
            else if (alignType == "2")
                BottomButton.Checked = true;
            else
                CenterButton.Checked = true;
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void ConnectionTypeForm_Load(System.Object o, System.EventArgs s)
        {
            // Runs after InitializeComponent has set its defaults, so the saved settings override
            // the buttons the designer checked.
            ReadDuctFormSetting();
        }
        #endregion

        #region 释放资源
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
        #endregion

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.DirectButton = new System.Windows.Forms.RadioButton();
            this.RightAngleButton = new System.Windows.Forms.RadioButton();
            this.CancelButton = new System.Windows.Forms.Button();
            this.OKButton = new System.Windows.Forms.Button();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.TopButton = new System.Windows.Forms.RadioButton();
            this.CenterButton = new System.Windows.Forms.RadioButton();
            this.BottomButton = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.DirectButton);
            this.groupBox1.Controls.Add(this.RightAngleButton);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(139, 75);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "接管类型";
            // 
            // DirectButton
            // 
            this.DirectButton.AutoSize = true;
            this.DirectButton.Location = new System.Drawing.Point(22, 48);
            this.DirectButton.Name = "DirectButton";
            this.DirectButton.Size = new System.Drawing.Size(83, 16);
            this.DirectButton.TabIndex = 5;
            this.DirectButton.Text = "平接（直连）";
            this.DirectButton.UseVisualStyleBackColor = true;
            // 
            // RightAngleButton
            // 
            this.RightAngleButton.AutoSize = true;
            this.RightAngleButton.Checked = true;
            this.RightAngleButton.Location = new System.Drawing.Point(22, 20);
            this.RightAngleButton.Name = "RightAngleButton";
            this.RightAngleButton.Size = new System.Drawing.Size(71, 16);
            this.RightAngleButton.TabIndex = 4;
            this.RightAngleButton.TabStop = true;
            this.RightAngleButton.Text = "垂直（T型）";
            this.RightAngleButton.UseVisualStyleBackColor = true;
            // 
            // CancelButton
            // 
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(86, 201);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(65, 25);
            this.CancelButton.TabIndex = 10;
            this.CancelButton.Text = "取消";
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(15, 201);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(65, 25);
            this.OKButton.TabIndex = 9;
            this.OKButton.Text = "确定";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.SubmitButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.BottomButton);
            this.groupBox2.Controls.Add(this.CenterButton);
            this.groupBox2.Controls.Add(this.TopButton);
            this.groupBox2.Location = new System.Drawing.Point(12, 93);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(139, 102);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "入口端子与风管对齐方式";
            // 
            // TopButton
            // 
            this.TopButton.AutoSize = true;
            this.TopButton.Location = new System.Drawing.Point(22, 20);
            this.TopButton.Name = "TopButton";
            this.TopButton.Size = new System.Drawing.Size(59, 16);
            this.TopButton.TabIndex = 4;
            this.TopButton.Text = "顶对齐";
            this.TopButton.UseVisualStyleBackColor = true;
            // 
            // CenterButton
            // 
            this.CenterButton.AutoSize = true;
            this.CenterButton.Checked = true;
            this.CenterButton.Location = new System.Drawing.Point(22, 47);
            this.CenterButton.Name = "CenterButton";
            this.CenterButton.Size = new System.Drawing.Size(59, 16);
            this.CenterButton.TabIndex = 5;
            this.CenterButton.TabStop = true;
            this.CenterButton.Text = "中对齐";
            this.CenterButton.UseVisualStyleBackColor = true;
            // 
            // BottomButton
            // 
            this.BottomButton.AutoSize = true;
            this.BottomButton.Location = new System.Drawing.Point(22, 74);
            this.BottomButton.Name = "BottomButton";
            this.BottomButton.Size = new System.Drawing.Size(59, 16);
            this.BottomButton.TabIndex = 6;
            this.BottomButton.Text = "底对齐";
            this.BottomButton.UseVisualStyleBackColor = true;
            // 
            // ConnectionTypeForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.CancelButton;
            this.ClientSize = new System.Drawing.Size(159, 233);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.OKButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionTypeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "连接界面参数";
            this.Load += new System.EventHandler(this.ConnectionTypeForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
