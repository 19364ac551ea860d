/*
 * A dialog that collects pipe-spacing choices and persists them between uses: center or side
 * spacing, the spacing values, the direction, the insulation and rounding flags, a length value
 * from a combo box, and one of two connect styles. The constructor fills the controls from
 * HVACUserSetting. The CheckedChanged and TextChanged handlers then copy the control state into
 * the int and double fields. FormClosing writes those fields back. Changing direction or closing
 * the form sends WM_SETFOCUS to the host window passed to the constructor and then simulates an
 * Escape keypress. fDoNotRaiseEvents silences two handlers while the code itself sets radio
 * buttons.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;

#endregion

namespace WelviVio.Plumbing
{
    public class FormGetPipeSpacingSpider : HYBaseForm
    {
        #region Fields

        /// <summary>
        /// Reads the persisted settings in the constructor and Load, and writes them in
        /// SaveUserSetting when the form closes.
        /// </summary>
        private HVACUserSetting m_UserSetting;
        private HYWindowHandle m_hWndRevit;
        private string m_ConnectStyleText;
        /// <summary>
        /// Stays true only while GetUserSetting or Load sets radio buttons from code, so the
        /// direction and connect-style handlers ignore those changes.
        /// </summary>
        private bool fDoNotRaiseEvents;
        /// <summary>
        /// Starts at 3000 and is then overwritten by whichever spacing text box last changed to a
        /// parseable number.
        /// </summary>
        private double m_pipeSpacing;
        /// <summary>
        /// 0 means center spacing and 1 means side spacing, matching rbtPipeCenter.
        /// </summary>
        private int m_SpacingType;
        private int m_CKBLayerCheck;
        private int m_Direction;
        private int m_isRound;
        private int showStBarInfoCount;
        /// <summary>
        /// Set to false after a user direction change and to true when the form closes.
        /// </summary>
        public bool EscFlag;

        private IContainer components;
        private Label label1;
        private Label label2;
        private HYGroupBoxBlackSide grpSpacing;
        private CheckBox hycbCaclInsulationThickness;
        private HYGroupBoxBlackSide grpConnectStyle;
        private RadioButton hycbStyle2;
        private RadioButton hycbStyle1;
        public HYTextBox hytbSpaceCenter;
        public RadioButton rbtPipeCenter;
        public RadioButton rbtPipeSide;
        public HYTextBox hytbSpaceSide;
        private HYGroupBoxBlackSide grpDirection;
        public RadioButton radVert;
        public RadioButton radHori;
        private Label label3;
        public CheckBox ckbRound;
        public HYComboBox cmbValue;

        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormGetPipeSpacingSpider(HYWindowHandle hWndRevit)
        {

            // These fields are set before InitializeComponent because the designer wires handlers
            // that read them as soon as control values change.
            m_UserSetting = new HVACUserSetting();
            m_ConnectStyleText = @"";
            m_pipeSpacing = 3000;

            showStBarInfoCount = 10;
            EscFlag = true;

            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            Icon = Resource.WelviVioIcon;
            // The items are added before GetUserSetting so the saved combo text is applied to a
            // filled list.
            cmbValue.AddItem("2000");
            cmbValue.AddItem("2200");
            cmbValue.AddItem("2400");
            cmbValue.AddItem("2500");
            GetUserSetting();
            // The handle is stored last. The radHori changes made in GetUserSetting are silenced,
            // so KeyEscFalse never runs before the handle exists.
            m_hWndRevit = hWndRevit;
        }
        #endregion

        #region Properties

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BeCaclInsulationThickness()
        {
            // Reads the checkbox directly rather than m_CKBLayerCheck; the two agree because the
            // checkbox handler keeps the field in step.
            return hycbCaclInsulationThickness.Checked;
        }

        /// <summary>
        /// keybd_event and SendMessage are only called from KeyEscFalse and the Leave handler.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Set in Load and by the connect-style handler, always together with m_ConnectStyleText
        /// "1" or "2".
        /// </summary>
        public WelviVio.LIB.HYControls.ConnectStyleEnum ConnectStyle;

        /// <summary>
        /// Reflects the last parsed value from either spacing text box, so callers should read it
        /// after the form closes.
        /// </summary>
        public double PipeSpacing
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_pipeSpacing;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_pipeSpacing = value;
            }
        }

        public int SpacingType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_SpacingType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_SpacingType = value;
            }
        }

        public int CKBLayerCheck
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_CKBLayerCheck;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_CKBLayerCheck = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetUserSetting()
        {
            Dictionary<string, string> ret = m_UserSetting.GetPipeArrangementSetting();

            // Each lookup falls back to the given default string when the key is absent. int.Parse
            // throws if a stored value is not an integer string.
            hytbSpaceCenter.Text = m_UserSetting.GetValueFromDic("排列間距", "3000", ret);
            hytbSpaceSide.Text = m_UserSetting.GetValueFromDic("排列間距2", "3000", ret);
            m_SpacingType = int.Parse(m_UserSetting.GetValueFromDic("排列類型", "0", ret));
            m_CKBLayerCheck = int.Parse(m_UserSetting.GetValueFromDic("排列圖層勾選", "0", ret));
            m_Direction = int.Parse(m_UserSetting.GetValueFromDic("排列方向", "0", ret));
            m_isRound= int.Parse(m_UserSetting.GetValueFromDic("取圓整數", "0", ret));
            cmbValue.Text= m_UserSetting.GetValueFromDic("管道要為多少管線", "2000", ret);

            // Setting both text boxes above fires their TextChanged handlers, so m_pipeSpacing
            // ends up holding the side value. With center "3000" and side "2500" it is 2500, and
            // the explicit call below restores it to 3000 for center mode. A type other than 0 or
            // 1 leaves neither radio checked.
            if (m_SpacingType == 0)
            {
                rbtPipeCenter.Checked = true;
                rbtPipeSide.Checked = false;
                txtPipeWidth_Success(this, EventArgs.Empty);
            }
            else if (m_SpacingType == 1)
            {
                rbtPipeCenter.Checked = false;
                rbtPipeSide.Checked = true;
            }

            // Any nonzero stored value counts as checked.
            if (m_CKBLayerCheck == 0)
                hycbCaclInsulationThickness.Checked = false;
            else
                hycbCaclInsulationThickness.Checked = true;

            if (m_isRound == 0)
                ckbRound.Checked = false;
            else
                ckbRound.Checked = true;

            // This assignment blocks hyrbtnHorizontal_CheckedChanged, which would otherwise call
            // KeyEscFalse while m_hWndRevit is still null.
            fDoNotRaiseEvents = true;
            if (m_Direction == 0)
            {
                radHori.Checked = true;
                radVert.Checked = false;
            }
            else
            {
                radHori.Checked = false;
                radVert.Checked = true;
            }
            fDoNotRaiseEvents = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void hyrbtnHorizontal_CheckedChanged(object sender, EventArgs e)
        {
            if (fDoNotRaiseEvents)
                return;

            // Only radHori is wired to this handler, but it fires both when radHori is checked and
            // when it is unchecked, so one handler records either direction.
            if (radHori.Checked)
                m_Direction = 0;
            else
                m_Direction = 1;
            // After a user changes direction, focus is handed back to the host window and Escape
            // is sent.
            EscFlag = false;
            KeyEscFalse();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveUserSetting()
        {
            // Any exception while building or writing the settings is swallowed, so closing always
            // continues.
            try
            {
                Dictionary<string, string> UserData = new Dictionary<string, string>();
                UserData.Add("排列類型", m_SpacingType.ToString());
                UserData.Add("排列間距", hytbSpaceCenter.Text.Trim());
                UserData.Add("排列間距2", hytbSpaceSide.Text.Trim());
                UserData.Add("排列圖層勾選", m_CKBLayerCheck.ToString());
                UserData.Add("排列方向", m_Direction.ToString());
                UserData.Add("取圓整數", m_isRound.ToString());
                UserData.Add("管道要為多少管線",cmbValue.Text.Trim());
                m_UserSetting.WritePipeArrangementSetting(UserData);
                // The connect style is stored through a separate call from the dictionary.
                m_UserSetting.WriteOrderPipesBySpacingSpiderConnectStyleText(m_ConnectStyleText);
            }
            catch (Exception)
            {

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtPipeCenter_CheckedChanged(Object sender, EventArgs e)
        {
            // Unchecking rbtPipeCenter also raises this event, so this handler sets up side mode
            // too. Side mode enables the insulation, rounding and length controls and sets type 1.
            if (rbtPipeCenter.Checked)
            {
                label1.Enabled = true;
                hytbSpaceCenter.Enabled = true;

                hycbCaclInsulationThickness.Enabled = false;
                ckbRound.Enabled = false;
                cmbValue.Enabled = false;
                m_SpacingType = 0;
            }
            else
            {
                label1.Enabled = false;
                hytbSpaceCenter.Enabled = false;

                hycbCaclInsulationThickness.Enabled = true;
                ckbRound.Enabled = true;
                cmbValue.Enabled = true;
                m_SpacingType = 1;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtPipeSide_CheckedChanged(Object sender, EventArgs e)
        {
            // Only toggles the side-spacing inputs and the length label; m_SpacingType is kept by
            // rbtPipeCenter_CheckedChanged.
            if (rbtPipeSide.Checked)
            {
                label2.Enabled = true;
                hytbSpaceSide.Enabled = true;
                label3.Enabled = true;
            }
            else
            {
                label2.Enabled = false;
                hytbSpaceSide.Enabled = false;
                label3.Enabled = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormGetPipeSpacingSpider_Closed(object sender, CancelEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormGetPipeSpacingSpider_Closing(object sender, CancelEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void KeyEscFalse()
        {
            // WM_SETFOCUS is sent to the host window first. keybd_event then injects an Escape
            // down and up, which arrives as real keyboard input rather than a message to a chosen
            // window.
            int VK_ESCAPE = 0x1B; //ESC key的ASCII碼
            int KEYEVENTF_KEYDOWN = 0x0; //Key down
            int KEYEVENTF_KEYUP = 0x2; //Key up
            int WM_SETFOCUS = 0x0007;
            SendMessage(m_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);

            //與Revit Press ESC Key 模擬相同
            keybd_event((byte)VK_ESCAPE, 0, KEYEVENTF_KEYDOWN, 0); // Key down
            keybd_event((byte)VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0); //Key up
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormGetPipeSpacingSpider_Load(object sender, EventArgs e)
        {
            // An empty stored text or "1" selects Style1, and any other text selects Style2.
            string text = m_UserSetting.GetOrderPipesBySpacingSpiderConnectStyleText();
            if (text == "" || text == @"1")
            {
                ConnectStyle = WelviVio.LIB.HYControls.ConnectStyleEnum.Style1;
                m_ConnectStyleText = @"1";
            }
            else
            {
                ConnectStyle = WelviVio.LIB.HYControls.ConnectStyleEnum.Style2;
                m_ConnectStyleText = @"2";
            }
            // Blocks rbtConnectStyle1_CheckedChanged while the saved style is applied to the
            // radios.
            fDoNotRaiseEvents = true;
            switch(ConnectStyle)
            {
                case WelviVio.LIB.HYControls.ConnectStyleEnum.Style1:
                    hycbStyle1.Checked = true;
                    break;
                case WelviVio.LIB.HYControls.ConnectStyleEnum.Style2:
                    hycbStyle2.Checked = true;
                    break;
            }
            fDoNotRaiseEvents = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbtConnectStyle1_CheckedChanged(object sender, EventArgs e)
        {
            // Wired only to hycbStyle2, but it fires on checking and on unchecking, so reading
            // hycbStyle1 covers both choices.
            if (fDoNotRaiseEvents)
                return;

            if (hycbStyle1.Checked)
            {
                ConnectStyle = WelviVio.LIB.HYControls.ConnectStyleEnum.Style1;
                m_ConnectStyleText = @"1";
            }
            else
            {
                ConnectStyle = WelviVio.LIB.HYControls.ConnectStyleEnum.Style2;
                m_ConnectStyleText = @"2";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormGetPipeSpacingSpider_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The order is flag, then save, then Escape. Settings are written before the simulated
            // key reaches the host.
            EscFlag = true;
            SaveUserSetting();
            KeyEscFalse();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void txtPipeWidth_Success(object sender, EventArgs e)
        {
            double dTempValue;
            // A failed parse, for example empty text, leaves m_pipeSpacing at its previous value.
            if (double.TryParse(hytbSpaceCenter.Text.Trim(), out dTempValue))
                m_pipeSpacing = dTempValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void hycbCaclInsulationThickness_SuccessHandle(object sender, EventArgs e)
        {
            double dTempValue;
            // Handles the side-spacing text box, not the checkbox the name suggests, and
            // overwrites the same m_pipeSpacing.
            if (double.TryParse(hytbSpaceSide.Text.Trim(), out dTempValue))
                m_pipeSpacing = dTempValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormGetPipeSpacingSpider_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so Escape reaches the form even when a child control has focus.
            // Close then raises FormClosing, which saves the settings.
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ckbCalcInsulationThickness_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the state as 1 or 0, the form SaveUserSetting writes and GetUserSetting
            // reads.
            if (hycbCaclInsulationThickness.Checked)
                m_CKBLayerCheck = 1;
            else
                m_CKBLayerCheck = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ckbRound_CheckedChanged(object sender, EventArgs e)
        {
            // Same 1 or 0 encoding as the insulation flag, persisted as the rounding setting.
            if (ckbRound.Checked)
                m_isRound = 1;
            else
                m_isRound = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormGetPipeSpacingSpider_Leave(object sender, EventArgs e)
        {
            // When focus leaves the form, WM_SETFOCUS is sent to the host window without
            // simulating a key.
            int WM_SETFOCUS = 0x0007;
            SendMessage(m_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cmbNumLines_textChanged(object sender, EventArgs e)
        {
            // Only the exact text "0" is replaced with "2000"; for example "00" or an empty string
            // pass through unchanged.
            if(cmbValue.Text.Equals("0"))
            {
                cmbValue.Text = "2000";
            }
        }

        #region Designer

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Frees the designer components container, if one exists, before the base form
            // disposes its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires every handler: direction to radHori only, connect style to
        /// hycbStyle2 only, and each spacing text box to its own parser.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.grpDirection = new HYGroupBoxBlackSide();
            this.radVert = new RadioButton();
            this.radHori = new RadioButton();
            this.grpConnectStyle = new HYGroupBoxBlackSide();
            this.hycbStyle2 = new RadioButton();
            this.hycbStyle1 = new RadioButton();
            this.grpSpacing = new HYGroupBoxBlackSide();
            this.cmbValue = new HYComboBox();
            this.label3 = new Label();
            this.ckbRound = new CheckBox();
            this.hycbCaclInsulationThickness = new CheckBox();
            this.rbtPipeCenter = new RadioButton();
            this.rbtPipeSide = new RadioButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.hytbSpaceCenter = new HYTextBox();
            this.hytbSpaceSide = new HYTextBox();
            this.grpDirection.SuspendLayout();
            this.grpConnectStyle.SuspendLayout();
            this.grpSpacing.SuspendLayout();
            this.SuspendLayout();
            //
            // grpDirection
            //
            this.grpDirection.Controls.Add(this.radVert);
            this.grpDirection.Controls.Add(this.radHori);
            this.grpDirection.Location = new Point(13, 12);
            this.grpDirection.Name = "grpDirection";
            this.grpDirection.Size = new Size(196, 51);
            this.grpDirection.TabIndex = 7;
            this.grpDirection.TabStop = false;
            this.grpDirection.Text = "Direction";
            //
            // radVert
            //
            this.radVert.AutoSize = true;
            this.radVert.Location = new Point(99, 20);
            this.radVert.Name = "radVert";
            this.radVert.Size = new Size(47, 16);
            this.radVert.TabIndex = 1;
            this.radVert.TabStop = true;
            this.radVert.Text = "Vertical";
            this.radVert.UseVisualStyleBackColor = true;
            //
            // radHori
            //
            this.radHori.AutoSize = true;
            this.radHori.Location = new Point(17, 21);
            this.radHori.Name = "radHori";
            this.radHori.Size = new Size(47, 16);
            this.radHori.TabIndex = 0;
            this.radHori.TabStop = true;
            this.radHori.Text = "Horizontal";
            this.radHori.UseVisualStyleBackColor = true;
            this.radHori.CheckedChanged += new EventHandler(this.hyrbtnHorizontal_CheckedChanged);
            //
            // grpConnectStyle
            //
            this.grpConnectStyle.Controls.Add(this.hycbStyle2);
            this.grpConnectStyle.Controls.Add(this.hycbStyle1);
            this.grpConnectStyle.Location = new Point(12, 264);
            this.grpConnectStyle.Name = "grpConnectStyle";
            this.grpConnectStyle.Size = new Size(196, 52);
            this.grpConnectStyle.TabIndex = 6;
            this.grpConnectStyle.TabStop = false;
            this.grpConnectStyle.Text = "Connect style";
            //
            // hycbStyle2
            //
            this.hycbStyle2.AutoSize = true;
            this.hycbStyle2.Location = new Point(105, 21);
            this.hycbStyle2.Name = "hycbStyle2";
            this.hycbStyle2.Size = new Size(83, 16);
            this.hycbStyle2.TabIndex = 1;
            this.hycbStyle2.TabStop = true;
            this.hycbStyle2.Text = "Style 2";
            this.hycbStyle2.UseVisualStyleBackColor = true;
            this.hycbStyle2.CheckedChanged += new EventHandler(this.rbtConnectStyle1_CheckedChanged);
            //
            // hycbStyle1
            //
            this.hycbStyle1.AutoSize = true;
            this.hycbStyle1.Location = new Point(17, 21);
            this.hycbStyle1.Name = "hycbStyle1";
            this.hycbStyle1.Size = new Size(71, 16);
            this.hycbStyle1.TabIndex = 0;
            this.hycbStyle1.TabStop = true;
            this.hycbStyle1.Text = "Style 1";
            this.hycbStyle1.UseVisualStyleBackColor = true;
            //
            // grpSpacing
            //
            this.grpSpacing.Controls.Add(this.cmbValue);
            this.grpSpacing.Controls.Add(this.label3);
            this.grpSpacing.Controls.Add(this.ckbRound);
            this.grpSpacing.Controls.Add(this.hycbCaclInsulationThickness);
            this.grpSpacing.Controls.Add(this.rbtPipeCenter);
            this.grpSpacing.Controls.Add(this.rbtPipeSide);
            this.grpSpacing.Controls.Add(this.label1);
            this.grpSpacing.Controls.Add(this.label2);
            this.grpSpacing.Controls.Add(this.hytbSpaceCenter);
            this.grpSpacing.Controls.Add(this.hytbSpaceSide);
            this.grpSpacing.Location = new Point(13, 69);
            this.grpSpacing.Name = "grpSpacing";
            this.grpSpacing.Size = new Size(196, 189);
            this.grpSpacing.TabIndex = 5;
            this.grpSpacing.TabStop = false;
            this.grpSpacing.Text = "Spacing";
            //
            // cmbValue
            //
            this.cmbValue.AllowEdit = true;
            this.cmbValue.DataSource = null;
            this.cmbValue.DisplayMember = "";
            this.cmbValue.DropDownWidth = 49;
            this.cmbValue.IsInt = NumberType.Int;
            this.cmbValue.IsNumber = InputSelection.Number;
            this.cmbValue.IsPositive = SymbolSelect.Positive;
            this.cmbValue.Location = new Point(131, 158);
            this.cmbValue.Name = "cmbValue";
            this.cmbValue.SelectedIndex = -1;
            this.cmbValue.SelectedItem = null;
            this.cmbValue.Size = new Size(51, 20);
            this.cmbValue.TabIndex = 9;
            this.cmbValue.textChanged += new SelectedIndexChanged(this.cmbNumLines_textChanged);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new Point(36, 164);
            this.label3.Name = "label3";
            this.label3.Size = new Size(89, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "Pipe length:";
            //
            // ckbRound
            //
            this.ckbRound.AutoSize = true;
            this.ckbRound.Location = new Point(38, 136);
            this.ckbRound.Name = "ckbRound";
            this.ckbRound.Size = new Size(120, 16);
            this.ckbRound.TabIndex = 6;
            this.ckbRound.Text = "Round to integer";
            this.ckbRound.UseVisualStyleBackColor = true;
            this.ckbRound.CheckedChanged += new EventHandler(this.ckbRound_CheckedChanged);
            //
            // hycbCaclInsulationThickness
            //
            this.hycbCaclInsulationThickness.AutoSize = true;
            this.hycbCaclInsulationThickness.Location = new Point(38, 114);
            this.hycbCaclInsulationThickness.Name = "hycbCaclInsulationThickness";
            this.hycbCaclInsulationThickness.Size = new Size(108, 16);
            this.hycbCaclInsulationThickness.TabIndex = 5;
            this.hycbCaclInsulationThickness.Text = "Include insulation";
            this.hycbCaclInsulationThickness.UseVisualStyleBackColor = true;
            this.hycbCaclInsulationThickness.CheckedChanged += new EventHandler(this.ckbCalcInsulationThickness_CheckedChanged);
            //
            // rbtPipeCenter
            //
            this.rbtPipeCenter.AutoSize = true;
            this.rbtPipeCenter.Location = new Point(8, 15);
            this.rbtPipeCenter.Name = "rbtPipeCenter";
            this.rbtPipeCenter.Size = new Size(71, 16);
            this.rbtPipeCenter.TabIndex = 4;
            this.rbtPipeCenter.TabStop = true;
            this.rbtPipeCenter.Text = "Center";
            this.rbtPipeCenter.UseVisualStyleBackColor = true;
            this.rbtPipeCenter.CheckedChanged += new EventHandler(this.rbtPipeCenter_CheckedChanged);
            //
            // rbtPipeSide
            //
            this.rbtPipeSide.AutoSize = true;
            this.rbtPipeSide.Location = new Point(8, 67);
            this.rbtPipeSide.Name = "rbtPipeSide";
            this.rbtPipeSide.Size = new Size(71, 16);
            this.rbtPipeSide.TabIndex = 4;
            this.rbtPipeSide.TabStop = true;
            this.rbtPipeSide.Text = "Side";
            this.rbtPipeSide.UseVisualStyleBackColor = true;
            this.rbtPipeSide.CheckedChanged += new EventHandler(this.rbtPipeSide_CheckedChanged);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Enabled = false;
            this.label1.Location = new Point(38, 36);
            this.label1.Name = "label1";
            this.label1.Size = new Size(83, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Spacing (mm):";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Location = new Point(38, 88);
            this.label2.Name = "label2";
            this.label2.Size = new Size(83, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Spacing (mm):";
            //
            // hytbSpaceCenter
            //
            this.hytbSpaceCenter.DecimalPlaces = -1;
            this.hytbSpaceCenter.Efficacious = -1;
            this.hytbSpaceCenter.Enabled = false;
            this.hytbSpaceCenter.ImeMode = ImeMode.Disable;
            this.hytbSpaceCenter.IsEmpty = true;
            this.hytbSpaceCenter.IsInputMinus = false;
            this.hytbSpaceCenter.IsInputPlus = false;
            this.hytbSpaceCenter.IsInt = NumberType.Int;
            this.hytbSpaceCenter.IsNumber = InputSelection.Number;
            this.hytbSpaceCenter.IsPositive = SymbolSelect.Positive;
            this.hytbSpaceCenter.IsRecord = false;
            this.hytbSpaceCenter.IsRemoveZero = false;
            this.hytbSpaceCenter.Location = new Point(125, 32);
            this.hytbSpaceCenter.MostValue = new MostValue(0d, 0d);
            this.hytbSpaceCenter.Name = "hytbSpaceCenter";
            this.hytbSpaceCenter.Prefix = "";
            this.hytbSpaceCenter.Size = new Size(51, 21);
            this.hytbSpaceCenter.TabIndex = 1;
            this.hytbSpaceCenter.TextChanged += new EventHandler(this.txtPipeWidth_Success);
            //
            // hytbSpaceSide
            //
            this.hytbSpaceSide.DecimalPlaces = -1;
            this.hytbSpaceSide.Efficacious = -1;
            this.hytbSpaceSide.Enabled = false;
            this.hytbSpaceSide.ImeMode = ImeMode.Disable;
            this.hytbSpaceSide.IsEmpty = true;
            this.hytbSpaceSide.IsInputMinus = false;
            this.hytbSpaceSide.IsInputPlus = false;
            this.hytbSpaceSide.IsInt = NumberType.Int;
            this.hytbSpaceSide.IsNumber = InputSelection.Number;
            this.hytbSpaceSide.IsPositive = SymbolSelect.Positive;
            this.hytbSpaceSide.IsRecord = false;
            this.hytbSpaceSide.IsRemoveZero = false;
            this.hytbSpaceSide.Location = new Point(125, 84);
            this.hytbSpaceSide.MostValue = new MostValue(0d, 0d);
            this.hytbSpaceSide.Name = "hytbSpaceSide";
            this.hytbSpaceSide.Prefix = "";
            this.hytbSpaceSide.Size = new Size(51, 21);
            this.hytbSpaceSide.TabIndex = 1;
            this.hytbSpaceSide.TextChanged += new EventHandler(this.hycbCaclInsulationThickness_SuccessHandle);
            //
            // FormGetPipeSpacingSpider
            //
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(223, 328);
            this.Controls.Add(this.grpDirection);
            this.Controls.Add(this.grpConnectStyle);
            this.Controls.Add(this.grpSpacing);
            this.KeyPreview = true;
            this.Name = "FormGetPipeSpacingSpider";
            this.Text = "Pipe Spacing";
            this.FormClosing += new FormClosingEventHandler(this.FormGetPipeSpacingSpider_FormClosing);
            this.Load += new EventHandler(this.FormGetPipeSpacingSpider_Load);
            this.KeyDown += new KeyEventHandler(this.FormGetPipeSpacingSpider_KeyDown);
            this.Leave += new EventHandler(this.FormGetPipeSpacingSpider_Leave);
            this.grpDirection.ResumeLayout(false);
            this.grpDirection.PerformLayout();
            this.grpConnectStyle.ResumeLayout(false);
            this.grpConnectStyle.PerformLayout();
            this.grpSpacing.ResumeLayout(false);
            this.grpSpacing.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
