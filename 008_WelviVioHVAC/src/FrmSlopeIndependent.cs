/*
 * A small dialog where the user picks a slope value, a marking mode (by slope value or by water
 * flow) and a slope direction, and sees a matching preview image. Init fills the combo with fixed
 * values, restores the saved choices and mark style through UserSetting, then draws the preview.
 * Every radio, combo or mark-setting change redraws the preview, raises SlopeIndependentEvent with
 * the composed key string and sends m_WMCloseMsg to the host window. On closing, the control
 * layout is saved to XML. The choices are then written back and an Esc press and release is sent.
 */
using System;

using System.Windows.Forms;
using System.Collections.Generic;

using VelbeNex.FormUtility;

using WelviVio.LIB;
using WelviVio.LIB.HYControls;

using Assist;

namespace WelviVio.HVAC
{
    public class FrmSlopeIndependent : Form
    {
        /// <summary>
        /// Replaced with a fresh UserSetting before each read or write rather than reused across
        /// calls.
        /// </summary>
        UserSetting m_UserSetting;

        /// <summary>
        /// DisplayMarkPicture returns at once while this is null, so no redraw happens until
        /// ReadSetting or a confirmed mark-setting dialog assigns it.
        /// </summary>
        public SlopeMarkSet markSetting;

        public delegate void SlopeIndependentDelegate(object sender, EventArgs e);

        /// <summary>
        /// Backing store for SlopeIndependentEvent. DisplayMarkPicture invokes it with the preview
        /// key string as sender, not with the form.
        /// </summary>
        SlopeIndependentDelegate m_SlopeIndependentEvent;

        public event SlopeIndependentDelegate SlopeIndependentEvent
        {
            add
            {
                this.m_SlopeIndependentEvent += value;
            }

            remove
            {
                this.m_SlopeIndependentEvent -= value;
            }
        }
         

        /// <summary>
        /// Used by DisplayMarkPicture to send m_WMCloseMsg to the host window handle after every
        /// redraw.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        private HYWindowHandle m_HWndRevit;
        public CommonFont commFont;
        /// <summary>
        /// Message id sent to m_HWndRevit on each redraw. It is assigned in the constructor before
        /// Init, because Init ends with a redraw.
        /// </summary>
        private int m_WMCloseMsg;
        private ControlInfoManager m_ControlManager;

        private System.ComponentModel.IContainer components;
        private HYGroupBoxBlackSide grpPreview;
        private HYGroupBoxBlackSide grpSlope;
        private HYGroupBoxBlackSide grpMarkType;
        private HYGroupBoxBlackSide grpDirection;
        private Button btnMarkSet;
        private PictureBox picSlope;
        public ComboBox cboSlope;
        private Label lblSlope;
        public RadioButton rbnStream;
        private RadioButton rbnUpDown;
        public RadioButton rbnInLine;
        private RadioButton rbnOutLine;

        public FrmSlopeIndependent(HYWindowHandle HWndRevit)
        {
            m_WMCloseMsg = 0x7;
            this.Icon = Resource.WelviVioIcon;

            InitializeComponent();
            var processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);

            // 创建保存控件数据的XML
            var toolXmlElementList = new List<KeyValuePair<Control, bool>>();
            m_ControlManager = new ControlInfoManager(this, toolXmlElementList, "CHBackup", null);

            // Must be set before Init, since Init's final DisplayMarkPicture sends to this handle.
            m_HWndRevit = HWndRevit;
            Init();
        }

        private void Init()
        {
            InitCboSlope();
            ReadSetting();
            DisplayMarkPicture();
        }

        private void InitCboSlope()
        {
            // ReadSetting matches the saved value against these exact strings through
            // SelectedItem.
            this.cboSlope.Items.Add("0.25");
            this.cboSlope.Items.Add("0.3");
            this.cboSlope.Items.Add("0.5");
            this.cboSlope.Items.Add("1.0");
            this.cboSlope.Items.Add("1.5");
            this.cboSlope.Items.Add("3.0");
            this.cboSlope.Items.Add("5.0");
        }

        /// <summary>
        /// Only rbnInLine is wired to this handler. Checking rbnOutLine unchecks rbnInLine in the
        /// same group, so either change triggers a redraw.
        /// </summary>
        private void rbnMark_CheckedChanged(object sender, EventArgs e)
        {
            DisplayMarkPicture();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZjFrm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after FormClosing has already saved the control layout, so settings and layout
            // are persisted separately.
            WriteSettingData();
            SendEscapeKey();
        }

        private void SendEscapeKey()
        {
            // 27 is the Esc virtual key, and flag 2 marks a key release. The two calls below
            // simulate one full press and release.
            byte key = 27;
            int btNull = 0;
            int btUP = 2;

            keybd_event(key, 0, btNull, 0);
            keybd_event(key, 0, btUP, 0);
        }

        private void btnMarkSet_Click(object sender, EventArgs e)
        {
            FormTotalMarkSetting fSMS = new FormTotalMarkSetting(ShowMarkType.Slope);
            // Tells the dialog whether water-flow mode is currently selected.
            fSMS.beEnableSlope = rbnStream.Checked;
            fSMS.ShowDialog();
            if (fSMS.DialogResult == DialogResult.OK)
            {
                // After OK, the mark style is reread through a fresh UserSetting so the preview
                // uses the stored value rather than the old field.
                m_UserSetting = new UserSetting();
                this.markSetting = m_UserSetting.GetSlopeMarkSetting();
                DisplayMarkPicture();
            }
        }

        private void rbnShowStyle_CheckedChanged(object sender, EventArgs e)
        {
            // Wired only to rbnStream. The slope combo is disabled while water-flow mode is
            // checked and enabled in slope-value mode.
            this.cboSlope.Enabled = !((RadioButton)sender).Checked;
            DisplayMarkPicture();
        }

        private void cboSlope_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayMarkPicture();
        }

        private void FrmSlopeInput_Load(object sender, EventArgs e)
        {
            var processTools = new HYProcessTools();
            processTools.ShowInTaskbarChange(this);

            if (m_ControlManager != null)
            {
                // When no saved layout is applied, the form falls back to the fixed position (230,
                // 170).
                if (!m_ControlManager.SetControlInfoToForm())
                {
                    this.Location = new System.Drawing.Point(230, 170);
                }
            }
            // Lets the form's KeyPress see Esc even when a child control has focus.
            this.KeyPreview = true;
        }

        private void FrmSlopeInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)27)  //27:Esc的ASCII码
            {
                this.Close();
            }
        }

        /// <summary>
        /// 显示坡度标记设置图片
        /// </summary>
        private void DisplayMarkPicture()
        {
            if (this.markSetting == null)
                return;

            var imgDic = new Dictionary<string, System.Drawing.Image>();
            imgDic.Add("按坡度值标记坡度-正坡-往回分支-正常箭头标记", Properties.Resources.SlopeOutLineAll);
            imgDic.Add("按坡度值标记坡度-正坡-半坡箭头标记", Properties.Resources.SlopeOutLineHalf);
            imgDic.Add("按坡度值标记坡度-倒坡-半坡箭头标记", Properties.Resources.SlopeInLineHalf);
            imgDic.Add("按坡度值标记坡度-倒坡-往回分支-正常箭头标记", Properties.Resources.SlopeInLineAll);
            imgDic.Add("按水流方向标记坡度-正坡-往回分支-正常箭头标记", Properties.Resources.StreamOutLineAll);
            imgDic.Add("按水流方向标记坡度-正坡-半坡箭头标记", Properties.Resources.StreamOutLineHalf);
            imgDic.Add("按水流方向标记坡度-倒坡-半坡箭头标记", Properties.Resources.StreamInLineHalf);
            imgDic.Add("按水流方向标记坡度-倒坡-往回分支-正常箭头标记", Properties.Resources.StreamInLineAll);

            // Worked example: rbnStream checked, rbnOutLine unchecked and Style "半坡箭头标记" give
            // "按水流方向标记坡度-正坡-半坡箭头标记", which selects StreamOutLineHalf. If Style matches neither
            // branch, the key ends in "-", the image stays unchanged, and the event and message
            // still go out.
            string key = "";
            if (rbnStream.Checked)
            {
                key += "按水流方向标记坡度-";
            }
            else
            {
                key += "按坡度值标记坡度-";
            }
            if (rbnOutLine.Checked)
            {
                key += "倒坡-";
            }
            else
            {
                key += "正坡-";
            }
            if (markSetting.Style == "往回分支-正常箭头标记")
            {
                key += "往回分支-正常箭头标记";
            }
            else if (markSetting.Style == "半坡箭头标记")
            {
                key += "半坡箭头标记";
            }

            if (imgDic.ContainsKey(key))
            {
                this.picSlope.Image = imgDic[key];
            }

            // Raised on every redraw, whether or not the key matched an image.
            if (m_SlopeIndependentEvent != null)
            {
                EventArgs arg = new EventArgs();
                m_SlopeIndependentEvent(key, arg);
            }

            SendMessage(m_HWndRevit.Handle, m_WMCloseMsg, IntPtr.Zero, IntPtr.Zero);
        }

        #region 读写配置文件

        /// <summary>
        /// 写配置文件数据
        /// </summary>
        private void WriteSettingData()
        {
            m_UserSetting = new UserSetting();

            SlopeIndependentData indepentData = new SlopeIndependentData();
            // A missing selection is stored as an empty string, which ReadSetting turns back into
            // index 0 ("0.25").
            indepentData.Solpe = this.cboSlope.SelectedItem == null ? "" : this.cboSlope.SelectedItem.ToString();
            indepentData.IsOnline = this.rbnOutLine.Checked;
            indepentData.IsStream = this.rbnStream.Checked;

            m_UserSetting.WriteSlopeIndependentSetting(indepentData);
        }

        /// <summary>
        /// 读配置文件数据
        /// </summary>
        private void ReadSetting()
        {
            m_UserSetting = new UserSetting();

            SlopeIndependentData indepentData = m_UserSetting.ReadSlopeIndependentSetting();
            if (indepentData.Solpe == "")
            {
                this.cboSlope.SelectedIndex = 0;
            }
            else
            {
                this.cboSlope.SelectedItem = indepentData.Solpe;
            }
            // Both radios of each pair are set explicitly, so the restored state never depends on
            // which one was checked before.
            rbnOutLine.Checked = indepentData.IsOnline;
            rbnInLine.Checked = !indepentData.IsOnline;
            rbnStream.Checked = indepentData.IsStream;
            rbnUpDown.Checked = !indepentData.IsStream;

            // Assigned after all control changes, so the redraws fired above see null and skip.
            // Init then draws once.
            this.markSetting = this.m_UserSetting.GetSlopeMarkSetting();
            commFont = this.m_UserSetting.GetFontSetting();
        }
        #endregion

        private void FrmMarkInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.m_ControlManager != null)
            {
                // Saves the control state through the same manager that restores it in Load.
                this.m_ControlManager.GetControlInfoToXml();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// cboSlope is built as HYComboBox. rbnOutLine and rbnUpDown get no handlers and rely on
        /// their group partners' CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnMarkSet = new Button();
            this.grpDirection = new HYGroupBoxBlackSide();
            this.rbnInLine = new RadioButton();
            this.rbnOutLine = new RadioButton();
            this.grpMarkType = new HYGroupBoxBlackSide();
            this.rbnStream = new RadioButton();
            this.rbnUpDown = new RadioButton();
            this.grpSlope = new HYGroupBoxBlackSide();
            this.cboSlope = new HYComboBox();
            this.lblSlope = new Label();
            this.grpPreview = new HYGroupBoxBlackSide();
            this.picSlope = new PictureBox();
            this.grpDirection.SuspendLayout();
            this.grpMarkType.SuspendLayout();
            this.grpSlope.SuspendLayout();
            this.grpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.picSlope).BeginInit();
            this.SuspendLayout();

            this.btnMarkSet.Location = new System.Drawing.Point(32, 312);
            this.btnMarkSet.Margin = new Padding(2);
            this.btnMarkSet.Name = "btnMarkSet";
            this.btnMarkSet.Size = new System.Drawing.Size(75, 24);
            this.btnMarkSet.TabIndex = 4;
            this.btnMarkSet.Text = "标注设置";
            this.btnMarkSet.UseVisualStyleBackColor = true;
            this.btnMarkSet.Click += new EventHandler(this.btnMarkSet_Click);

            this.grpDirection.Controls.Add(this.rbnInLine);
            this.grpDirection.Controls.Add(this.rbnOutLine);
            this.grpDirection.Location = new System.Drawing.Point(10, 240);
            this.grpDirection.Margin = new Padding(2);
            this.grpDirection.Name = "grpDirection";
            this.grpDirection.Padding = new Padding(2);
            this.grpDirection.Size = new System.Drawing.Size(123, 67);
            this.grpDirection.TabIndex = 3;
            this.grpDirection.TabStop = false;
            this.grpDirection.Text = "坡向";

            this.rbnInLine.AutoSize = true;
            this.rbnInLine.Location = new System.Drawing.Point(12, 41);
            this.rbnInLine.Margin = new Padding(2);
            this.rbnInLine.Name = "rbnInLine";
            this.rbnInLine.Size = new System.Drawing.Size(71, 16);
            this.rbnInLine.TabIndex = 1;
            this.rbnInLine.TabStop = true;
            this.rbnInLine.Text = "正坡标注";
            this.rbnInLine.UseVisualStyleBackColor = true;
            this.rbnInLine.CheckedChanged += new EventHandler(this.rbnMark_CheckedChanged);

            this.rbnOutLine.AutoSize = true;
            this.rbnOutLine.Location = new System.Drawing.Point(12, 20);
            this.rbnOutLine.Margin = new Padding(2);
            this.rbnOutLine.Name = "rbnOutLine";
            this.rbnOutLine.Size = new System.Drawing.Size(71, 16);
            this.rbnOutLine.TabIndex = 0;
            this.rbnOutLine.TabStop = true;
            this.rbnOutLine.Text = "倒坡标注";
            this.rbnOutLine.UseVisualStyleBackColor = true;

            this.grpMarkType.Controls.Add(this.rbnStream);
            this.grpMarkType.Controls.Add(this.rbnUpDown);
            this.grpMarkType.Location = new System.Drawing.Point(10, 171);
            this.grpMarkType.Margin = new Padding(2);
            this.grpMarkType.Name = "grpMarkType";
            this.grpMarkType.Padding = new Padding(2);
            this.grpMarkType.Size = new System.Drawing.Size(123, 64);
            this.grpMarkType.TabIndex = 2;
            this.grpMarkType.TabStop = false;
            this.grpMarkType.Text = "标注方式";

            this.rbnStream.AutoSize = true;
            this.rbnStream.Location = new System.Drawing.Point(12, 41);
            this.rbnStream.Margin = new Padding(2);
            this.rbnStream.Name = "rbnStream";
            this.rbnStream.Size = new System.Drawing.Size(71, 16);
            this.rbnStream.TabIndex = 1;
            this.rbnStream.TabStop = true;
            this.rbnStream.Text = "水流方向";
            this.rbnStream.UseVisualStyleBackColor = true;
            this.rbnStream.CheckedChanged += new EventHandler(this.rbnShowStyle_CheckedChanged);

            this.rbnUpDown.AutoSize = true;
            this.rbnUpDown.Location = new System.Drawing.Point(12, 20);
            this.rbnUpDown.Margin = new Padding(2);
            this.rbnUpDown.Name = "rbnUpDown";
            this.rbnUpDown.Size = new System.Drawing.Size(47, 16);
            this.rbnUpDown.TabIndex = 0;
            this.rbnUpDown.TabStop = true;
            this.rbnUpDown.Text = "坡度";
            this.rbnUpDown.UseVisualStyleBackColor = true;

            this.grpSlope.Controls.Add(this.cboSlope);
            this.grpSlope.Controls.Add(this.lblSlope);
            this.grpSlope.Location = new System.Drawing.Point(10, 98);
            this.grpSlope.Margin = new Padding(2);
            this.grpSlope.Name = "grpSlope";
            this.grpSlope.Padding = new Padding(2);
            this.grpSlope.Size = new System.Drawing.Size(123, 56);
            this.grpSlope.TabIndex = 1;
            this.grpSlope.TabStop = false;
            this.grpSlope.Text = "坡度";

            this.cboSlope.DropDownWidth = 60;
            this.cboSlope.Location = new System.Drawing.Point(49, 24);
            this.cboSlope.Margin = new Padding(2);
            this.cboSlope.Name = "cboSlope";
            this.cboSlope.Size = new System.Drawing.Size(62, 20);
            this.cboSlope.TabIndex = 1;
            this.cboSlope.SelectedIndexChanged += new EventHandler(this.cboSlope_SelectedIndexChanged);

            this.lblSlope.AutoSize = true;
            this.lblSlope.Location = new System.Drawing.Point(8, 26);
            this.lblSlope.Margin = new Padding(2, 0, 2, 0);
            this.lblSlope.Name = "lblSlope";
            this.lblSlope.Size = new System.Drawing.Size(41, 12);
            this.lblSlope.TabIndex = 0;
            this.lblSlope.Text = "坡度值:";

            this.grpPreview.Controls.Add(this.picSlope);
            this.grpPreview.Location = new System.Drawing.Point(10, 3);
            this.grpPreview.Margin = new Padding(2);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.Padding = new Padding(2);
            this.grpPreview.Size = new System.Drawing.Size(123, 90);
            this.grpPreview.TabIndex = 0;
            this.grpPreview.TabStop = false;
            this.grpPreview.Text = "预览";

            this.picSlope.BackColor = System.Drawing.Color.White;
            this.picSlope.Image = Properties.Resources.SlopeAll1000;
            this.picSlope.Location = new System.Drawing.Point(5, 19);
            this.picSlope.Margin = new Padding(2);
            this.picSlope.Name = "picSlope";
            this.picSlope.Size = new System.Drawing.Size(113, 62);
            this.picSlope.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picSlope.TabIndex = 0;
            this.picSlope.TabStop = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(141, 344);
            this.Controls.Add(this.btnMarkSet);
            this.Controls.Add(this.grpDirection);
            this.Controls.Add(this.grpMarkType);
            this.Controls.Add(this.grpSlope);
            this.Controls.Add(this.grpPreview);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSlopeIndependent";
            this.Text = "坡度标注";
            this.FormClosing += new FormClosingEventHandler(this.FrmMarkInput_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.ZjFrm_FormClosed);
            this.Load += new EventHandler(this.FrmSlopeInput_Load);
            this.KeyPress += new KeyPressEventHandler(this.FrmSlopeInput_KeyPress);
            this.grpDirection.ResumeLayout(false);
            this.grpDirection.PerformLayout();
            this.grpMarkType.ResumeLayout(false);
            this.grpMarkType.PerformLayout();
            this.grpSlope.ResumeLayout(false);
            this.grpSlope.PerformLayout();
            this.grpPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.picSlope).EndInit();
            this.ResumeLayout(false);
        }
    }
}
