/*
 * A small tool window that lets the user choose how pipe diameter marks are drawn: single or
 * multiple pipes, line or side layout, upward or downward direction, and an optional fixed
 * diameter. On load it reads the saved settings dictionary into the controls, and each radio
 * change re-derives the preview image and the DiameterMarkWay value that callers read through
 * GetMarkWay. The same keys are written back when the form closes. Most user actions also hand
 * focus to a host window through Win32 calls and send an Escape keystroke, so the window works
 * beside an ongoing command. The UseForVrvLN and BeAutoCancel flags decide which host window gets
 * focus and whether a radio click triggers that handoff.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using VelbeNex.FormUtility;
namespace WelviVio.HVAC
{
    public partial class FormPipeDiameterMark : Form
    {
        /// <summary>
        /// Source and sink of the persisted settings; loading reads its GetPipeDiameterMark
        /// dictionary and closing writes back through WritePipeDiameterMark.
        /// </summary>
        private DataModel.HVACUserSetting m_HvacInterfaceSetting;
        /// <summary>
        /// Preview images keyed by style; ModifyPicture indexes it directly, so it must be filled
        /// by InitializeControlStyple before Load runs.
        /// </summary>
        private Dictionary<MarkImageKey, Image> m_PipeDiameterImages;
        /// <summary>
        /// Last style derived by ModifyPicture; it stays SingleUp until a radio combination changes
        /// it.
        /// </summary>
        private DiameterMarkWay m_MarkWay;
        /// <summary>
        /// True while the constructor and Load are setting controls, so radio events raised then do
        /// not move focus to the host window.
        /// </summary>
        private bool m_BeInited;
        /// <summary>
        /// Guards repeated focus handoffs in VRV/LN mode: a radio click sets it, and Escape or
        /// closing the form clears it.
        /// </summary>
        private bool m_BeAutoCancel;
        /// <summary>
        /// Selects the host window handle in EnterToRevitWnd and turns on the extra radio
        /// constraints in ModifyStatueForVRVOrLN.
        /// </summary>
        private bool m_UseForVRV_LN;
        private ControlInfoManager m_ClInfoMng;
        private IContainer components;
        private HYGroupBoxBlackSide gbxDiameterImage;
        private System.Windows.Forms.PictureBox pgbPipeDaimeterStyple;
        private HYGroupBoxBlackSide gbxSettingDiameter;
        private System.Windows.Forms.CheckBox cheUseDefaultValue;
        private System.Windows.Forms.ComboBox cmbDiameterValue;
        private HYGroupBoxBlackSide gbxStartPeak;
        private System.Windows.Forms.RadioButton rdoStartUp;
        private System.Windows.Forms.RadioButton rdoStartDown;
        private HYGroupBoxBlackSide gbxMarkWay;
        private System.Windows.Forms.RadioButton rdoMulti;
        private System.Windows.Forms.RadioButton rdoSingle;
        private HYGroupBoxBlackSide gbxStraightMulti;
        private System.Windows.Forms.RadioButton rdoMultiLine;
        private System.Windows.Forms.RadioButton rdoMultiSide;
        private System.Windows.Forms.Button btnOtherOption;

        /// <summary>
        /// Win32 SendMessage; used only to post message 7 (WM_SETFOCUS) to the host window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Win32 keybd_event; used to synthesize the Escape key's press and release.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        public bool BeAutoCancel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_BeAutoCancel;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_BeAutoCancel = value;
            }
        }
        public bool UseForVrvLN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_UseForVRV_LN;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_UseForVRV_LN = value;
            }
        }
        /// <summary>
        /// The form is built so that it can be shown before Load runs: controls first, then the
        /// layout manager that needs them, then the image table.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormPipeDiameterMark()
        {
            m_MarkWay = DiameterMarkWay.SingleUp;
            m_BeInited = true;
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            var list = new List<KeyValuePair<Control, bool>>();
            // Window position and size are restored from this XML file on Load and saved to it on
            // FormClosing; the empty list is passed as given.
            m_ClInfoMng = new ControlInfoManager(this, list, Application.StartupPath + LIB.Resource.AppConfigFolderVer + "\\PipeInsulationLayerSetting.xml", null);
            Icon = LIB.Resource.WelviVioIcon;
            m_HvacInterfaceSetting = new DataModel.HVACUserSetting();
            InitializeControlStyple();
            pgbPipeDaimeterStyple.BackColor = Color.White;
            m_MarkWay = DiameterMarkWay.SingleUp;
            BeAutoCancel = false;
            m_BeInited = true;
            UseForVrvLN = false;
        }
        /// <summary>
        /// With a non-plane view the line layout is unavailable, so side is forced and the line
        /// option disabled; a plane view only re-enables it and leaves the current choice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetControlStatueByView(bool bePlane)
        {
            if (!bePlane)
            {
                rdoMultiLine.Checked = false;
                rdoMultiSide.Checked = true;
                rdoMultiLine.Enabled = false;
            }
            else
            {
                rdoMultiLine.Enabled = true;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormPipeSetting_Load(object sender, EventArgs e)
        {
            // If no saved layout can be applied, a fixed position is used, since StartPosition is
            // Manual and would otherwise leave the form at its default spot.
            if (m_ClInfoMng != null && !m_ClInfoMng.SetControlInfoToForm())
            {
                Location = new Point(230, 170);
            }
            Dictionary<string, string> dictionary = m_HvacInterfaceSetting.GetPipeDiameterMark();
            UpdateUserSettingToForm(dictionary);
            ModifyPicture();
            // The guard is cleared only after the saved values and the preview are applied, so
            // from now on radio clicks trigger the focus handoff.
            m_BeInited = false;
            // KeyPreview lets the Escape check in FormPipeDiameterMark_KeyPress see keys typed
            // into child controls too.
            base.KeyPreview = true;
            ModifyStatueForVRVOrLN();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeControlStyple()
        {
            m_PipeDiameterImages = new Dictionary<MarkImageKey, Image>();
            m_PipeDiameterImages.Add(MarkImageKey.MuiltyDown, Properties.Resources.MuiltyDown);
            m_PipeDiameterImages.Add(MarkImageKey.MuiltyUp, Properties.Resources.MuiltyUp);
            m_PipeDiameterImages.Add(MarkImageKey.MultyLine, Properties.Resources.MultyLine);
            m_PipeDiameterImages.Add(MarkImageKey.SingleDown, Properties.Resources.SingleDown);
            m_PipeDiameterImages.Add(MarkImageKey.SingleLineDown, Properties.Resources.SingleLineDown);
            m_PipeDiameterImages.Add(MarkImageKey.SingleLineUp, Properties.Resources.SingleLineUp);
            m_PipeDiameterImages.Add(MarkImageKey.SingleUp, Properties.Resources.SingleUp);
        }
        /// <summary>
        /// Keys unknown here are ignored. The StartPeak and StraightMulti keys map to the same
        /// radio pairs that GetFormSettingToCollection writes them from, so a save and reload
        /// round-trips.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateUserSettingToForm(Dictionary<string, string> userSetting)
        {
            foreach (KeyValuePair<string, string> keyValuePair in userSetting)
            {
                string key = keyValuePair.Key;
                if (key == "BeUseDefaultValue")
                {
                    // Setting Checked may raise cheUseDefaultValue_CheckedChanged as well, which
                    // also changes rdoMulti and rdoSingle.
                    cheUseDefaultValue.Checked = Convert.ToBoolean(keyValuePair.Value);
                    if (cheUseDefaultValue.Checked)
                    {
                        cmbDiameterValue.Enabled = true;
                        continue;
                    }
                    cmbDiameterValue.Enabled = false;
                }
                else if (key == "MarkDiameterValue")
                {
                    cmbDiameterValue.Text = keyValuePair.Value;
                }
                else if (key == "MarkWay")
                {
                    UpdateRadioButtonValue(rdoSingle, rdoMulti, keyValuePair.Value);
                }
                else if (key == "StartPeak")
                {
                    UpdateRadioButtonValue(rdoMultiLine, rdoMultiSide, keyValuePair.Value);
                }
                else if (key == "StraightMulti")
                {
                    UpdateRadioButtonValue(rdoStartUp, rdoStartDown, keyValuePair.Value);
                }
            }
        }
        /// <summary>
        /// Stored values are radio captions, so a match with the first button's Text selects it and
        /// any other string, including an empty one, selects the second.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRadioButtonValue(RadioButton firstRDO, RadioButton secondRDO, string text)
        {
            if (text.Equals(firstRDO.Text))
            {
                firstRDO.Checked = true;
                secondRDO.Checked = false;
                return;
            }
            firstRDO.Checked = false;
            secondRDO.Checked = true;
        }
        /// <summary>
        /// The line layout takes priority and ignores direction, for example line plus single gives
        /// SingleLine with the SingleLineUp image. If line is checked but neither single nor multi
        /// is, the image and m_MarkWay stay as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ModifyPicture()
        {
            if (rdoMultiLine.Checked)
            {
                if (rdoSingle.Checked)
                {
                    pgbPipeDaimeterStyple.Image = m_PipeDiameterImages[MarkImageKey.SingleLineUp];
                    m_MarkWay = DiameterMarkWay.SingleLine;
                    return;
                }
                if (rdoMulti.Checked)
                {
                    pgbPipeDaimeterStyple.Image = m_PipeDiameterImages[MarkImageKey.MultyLine];
                    m_MarkWay = DiameterMarkWay.MultyLine;
                    return;
                }
            }
            else if (rdoSingle.Checked)
            {
                if (rdoStartUp.Checked)
                {
                    pgbPipeDaimeterStyple.Image = m_PipeDiameterImages[MarkImageKey.SingleUp];
                    m_MarkWay = DiameterMarkWay.SingleUp;
                    return;
                }
                pgbPipeDaimeterStyple.Image = m_PipeDiameterImages[MarkImageKey.SingleDown];
                m_MarkWay = DiameterMarkWay.SingleDown;
                return;
            }
            else
            {
                if (rdoStartUp.Checked)
                {
                    pgbPipeDaimeterStyple.Image = m_PipeDiameterImages[MarkImageKey.MuiltyUp];
                    m_MarkWay = DiameterMarkWay.MuiltyUp;
                    return;
                }
                pgbPipeDaimeterStyple.Image = m_PipeDiameterImages[MarkImageKey.MuiltyDown];
                m_MarkWay = DiameterMarkWay.MuiltyDown;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SavePipeDiameterMarkSetting()
        {
            m_HvacInterfaceSetting.WritePipeDiameterMark(GetFormSettingToCollection());
        }
        /// <summary>
        /// Produces the same keys UpdateUserSettingToForm reads, with radio captions as values. The
        /// diameter is normalized by parsing as an integer, so " 50" is stored as "50", while
        /// "50.5" or empty text falls back to "25".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Dictionary<string, string> GetFormSettingToCollection()
        {
            var dictionary = new Dictionary<string, string>();
            dictionary.Add("BeUseDefaultValue", cheUseDefaultValue.Checked.ToString());
            try
            {
                dictionary.Add("MarkDiameterValue", Convert.ToInt32(cmbDiameterValue.Text).ToString());
            }
            catch (Exception)
            {
                dictionary.Add("MarkDiameterValue", "25");
            }
            dictionary.Add("MarkWay", rdoSingle.Checked ? rdoSingle.Text : rdoMulti.Text);
            dictionary.Add("StartPeak", rdoMultiLine.Checked ? rdoMultiLine.Text : rdoMultiSide.Text);
            dictionary.Add("StraightMulti", rdoStartUp.Checked ? rdoStartUp.Text : rdoStartDown.Text);
            return dictionary;
        }
        /// <summary>
        /// Wired to all six radio buttons, so it also runs for the button being unchecked. The
        /// picture and the direction group are refreshed every time, but the focus handoff only
        /// runs for the newly checked button and after loading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RadioButtonCheckChanged(object sender, EventArgs e)
        {
            if (rdoMultiLine.Checked)
            {
                gbxStartPeak.Enabled = false;
            }
            else
            {
                gbxStartPeak.Enabled = true;
            }
            ModifyPicture();
            var radioButton = sender as RadioButton;
            if (radioButton == null || m_BeInited)
            {
                return;
            }
            // Outside VRV/LN mode every click hands focus back. In that mode only the first click
            // does, until Escape or closing clears BeAutoCancel.
            if (!BeAutoCancel || !UseForVrvLN)
            {
                if (radioButton.Checked)
                {
                    BeAutoCancel = true;
                    EnterToRevit();
                }
            }
            ModifyStatueForVRVOrLN();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormPipeDiameterMark_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_ClInfoMng != null)
            {
                m_ClInfoMng.GetControlInfoToXml();
            }
            SavePipeDiameterMarkSetting();
        }
        /// <summary>
        /// 获取标记方式
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DiameterMarkWay GetMarkWay()
        {
            return m_MarkWay;
        }
        /// <summary>
        /// 设置时候设置了标记的直径
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool BeSettingDiamter()
        {
            return cheUseDefaultValue.Checked;
        }
        /// <summary>
        /// 获取设置管道直径
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetSettingDiameter()
        {
            double result = 25.0;
            try
            {
                result = Convert.ToDouble(cmbDiameterValue.Text);
            }
            catch (Exception)
            {
                result = 25.0;
            }
            return result / 304.8;
        }
        /// <summary>
        /// Message 7 is WM_SETFOCUS; the target handle comes from one of two command classes
        /// depending on UseForVrvLN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnterToRevitWnd()
        {
            int msg = 7;
            if (UseForVrvLN)
            {
                SendMessage(CmdDimLNPipeDN.wndRevit.Handle, msg, IntPtr.Zero, IntPtr.Zero);
                return;
            }
            SendMessage(PipeDiameterMark.wndRevit.Handle, msg, IntPtr.Zero, IntPtr.Zero);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendKeyEscToRevitWnd()
        {
            // Virtual key 27 is Escape and flag 2 is KEYEVENTF_KEYUP, so the two calls form one
            // press and release, delivered to whatever window has keyboard focus.
            byte bVk = 27;
            int dwFlags = 0;
            int dwExtraInfo = 2;
            keybd_event(bVk, 0, dwFlags, 0);
            keybd_event(bVk, 0, dwExtraInfo, 0);
        }
        /// <summary>
        /// The cursor keeps its X but moves one pixel below the form's bottom edge before focus
        /// moves and Escape is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnterToRevit()
        {
            Cursor.Position = new Point(Cursor.Position.X, Bottom + 1);
            EnterToRevitWnd();
            SendKeyEscToRevitWnd();
        }
        /// <summary>
        /// 窗体关闭后调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormPipeDiameterMark_FormClosed(object sender, FormClosedEventArgs e)
        {
            BeAutoCancel = false;
            EnterToRevit();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormPipeSetting_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves onto a child control, so the cursor
            // position is checked against the client area before giving up focus.
            if (!ClientRectangle.Contains(PointToClient(Cursor.Position)))
            {
                EnterToRevitWnd();
            }
            else
            {
                Focus();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOtherOption_Click(object sender, EventArgs e)
        {
            // The second dialog's options follow the current choice: slide drawing for the line
            // layout, and the slash and extra diameter options only for multi with side.
            var fromTotalMarkSetting = new FormTotalMarkSetting(ShowMarkType.Diameter);
            if (rdoMultiLine.Checked)
            {
                fromTotalMarkSetting.SetDrawSlidIsEnabled(true);
            }
            if (rdoMulti.Checked && rdoMultiSide.Checked)
            {
                fromTotalMarkSetting.SetDrawSlashEnable(true);
                fromTotalMarkSetting.SetDiameterOtherEnabled(true);
            }
            else
            {
                fromTotalMarkSetting.SetDiameterOtherEnabled(false);
            }
            fromTotalMarkSetting.SetTabAndGroupEnable();
            fromTotalMarkSetting.SetPipeDiameterShowState();
            fromTotalMarkSetting.ShowDialog();
            fromTotalMarkSetting.Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cmbDiameterValue_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cmbDiameterValue_TextChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// A fixed diameter is only offered for single-pipe marks, so checking forces single and
        /// disables multi; unchecking enables multi again but keeps the current choice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cheUseDefaultValue_CheckedChanged(object sender, EventArgs e)
        {
            if (cheUseDefaultValue.Checked)
            {
                cmbDiameterValue.Enabled = true;
                rdoMulti.Enabled = false;
                rdoSingle.Checked = true;
                return;
            }
            cmbDiameterValue.Enabled = false;
            rdoMulti.Enabled = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormPipeDiameterMark_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\u001b')
            {
                BeAutoCancel = false;
                EnterToRevit();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cmbDiameterValue_Validated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Accepts whole numbers from 15 to 500 inclusive: 10 or 600 triggers the range warning,
        /// and text like "abc" throws and triggers the input warning. Either way the text is
        /// selected for re-entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cmbDiameterValue_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                int diameter = Convert.ToInt32(cmbDiameterValue.Text);
                if (diameter < 15 || diameter > 500)
                {
                    WelviVio.Controls.BelbeTec.Warning("大了你不爽，小了你不满意，不合理的只有你的心。");
                    cmbDiameterValue.Focus();
                    cmbDiameterValue.SelectAll();
                }
            }
            catch (Exception)
            {
                WelviVio.Controls.BelbeTec.Warning("你甚至没有输入的能力。");
                cmbDiameterValue.Focus();
                cmbDiameterValue.SelectAll();
            }
        }
        /// <summary>
        /// Extra rules for VRV/LN mode only: multi forces the side layout, and the line option is
        /// available only with single. For example, choosing multi checks rdoMultiSide and disables
        /// rdoMultiLine.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ModifyStatueForVRVOrLN()
        {
            if (!UseForVrvLN)
            {
                return;
            }
            if (rdoMulti.Checked)
            {
                rdoMultiSide.Checked = true;
            }
            rdoMultiLine.Enabled = rdoSingle.Checked;
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            btnOtherOption = new Button();
            gbxStartPeak = new HYGroupBoxBlackSide();
            rdoStartDown = new RadioButton();
            rdoStartUp = new RadioButton();
            gbxStraightMulti = new HYGroupBoxBlackSide();
            rdoMultiSide = new RadioButton();
            rdoMultiLine = new RadioButton();
            gbxMarkWay = new HYGroupBoxBlackSide();
            rdoMulti = new RadioButton();
            rdoSingle = new RadioButton();
            gbxSettingDiameter = new HYGroupBoxBlackSide();
            cmbDiameterValue = new Assist.HYComboBox();
            cheUseDefaultValue = new CheckBox();
            gbxDiameterImage = new HYGroupBoxBlackSide();
            pgbPipeDaimeterStyple = new PictureBox();
            gbxStartPeak.SuspendLayout();
            gbxStraightMulti.SuspendLayout();
            gbxMarkWay.SuspendLayout();
            gbxSettingDiameter.SuspendLayout();
            gbxDiameterImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pgbPipeDaimeterStyple).BeginInit();
            SuspendLayout();
            // 
            // btnOtherOption
            // 
            btnOtherOption.Location = new Point(8, 427);
            btnOtherOption.Name = "btnOtherOption";
            btnOtherOption.Size = new Size(162, 23);
            btnOtherOption.TabIndex = 5;
            btnOtherOption.Text = "其他选项";
            btnOtherOption.UseVisualStyleBackColor = true;
            btnOtherOption.Click += btnOtherOption_Click;
            // 
            // gbxStartPeak
            // 
            gbxStartPeak.Controls.Add(rdoStartDown);
            gbxStartPeak.Controls.Add(rdoStartUp);
            gbxStartPeak.Location = new Point(8, 353);
            gbxStartPeak.Name = "gbxStartPeak";
            gbxStartPeak.Size = new Size(162, 68);
            gbxStartPeak.TabIndex = 4;
            gbxStartPeak.TabStop = false;
            gbxStartPeak.Text = "线的方向";
            // 
            // rdoStartDown
            // 
            rdoStartDown.AutoSize = true;
            rdoStartDown.Location = new Point(26, 42);
            rdoStartDown.Name = "rdoStartDown";
            rdoStartDown.Size = new Size(71, 16);
            rdoStartDown.TabIndex = 1;
            rdoStartDown.TabStop = true;
            rdoStartDown.Text = "向下";
            rdoStartDown.UseVisualStyleBackColor = true;
            rdoStartDown.CheckedChanged += RadioButtonCheckChanged;
            // 
            // rdoStartUp
            // 
            rdoStartUp.AutoSize = true;
            rdoStartUp.Location = new Point(26, 20);
            rdoStartUp.Name = "rdoStartUp";
            rdoStartUp.Size = new Size(71, 16);
            rdoStartUp.TabIndex = 0;
            rdoStartUp.TabStop = true;
            rdoStartUp.Text = "向上";
            rdoStartUp.UseVisualStyleBackColor = true;
            rdoStartUp.CheckedChanged += RadioButtonCheckChanged;
            // 
            // gbxStraightMulti
            // 
            gbxStraightMulti.Controls.Add(rdoMultiSide);
            gbxStraightMulti.Controls.Add(rdoMultiLine);
            gbxStraightMulti.Location = new Point(8, 279);
            gbxStraightMulti.Name = "gbxStraightMulti";
            gbxStraightMulti.Size = new Size(162, 68);
            gbxStraightMulti.TabIndex = 3;
            gbxStraightMulti.TabStop = false;
            gbxStraightMulti.Text = "多管清晰连线方式";
            // 
            // rdoMultiSide
            // 
            rdoMultiSide.AutoSize = true;
            rdoMultiSide.Location = new Point(26, 21);
            rdoMultiSide.Name = "rdoMultiSide";
            rdoMultiSide.Size = new Size(59, 16);
            rdoMultiSide.TabIndex = 1;
            rdoMultiSide.TabStop = true;
            rdoMultiSide.Text = "Multi side";
            rdoMultiSide.UseVisualStyleBackColor = true;
            rdoMultiSide.CheckedChanged += RadioButtonCheckChanged;
            // 
            // rdoMultiLine
            // 
            rdoMultiLine.AutoSize = true;
            rdoMultiLine.Location = new Point(26, 43);
            rdoMultiLine.Name = "rdoMultiLine";
            rdoMultiLine.Size = new Size(59, 16);
            rdoMultiLine.TabIndex = 0;
            rdoMultiLine.TabStop = true;
            rdoMultiLine.Text = "Multi line";
            rdoMultiLine.UseVisualStyleBackColor = true;
            rdoMultiLine.CheckedChanged += RadioButtonCheckChanged;
            // 
            // gbxMarkWay
            // 
            gbxMarkWay.Controls.Add(rdoMulti);
            gbxMarkWay.Controls.Add(rdoSingle);
            gbxMarkWay.Location = new Point(8, 205);
            gbxMarkWay.Name = "gbxMarkWay";
            gbxMarkWay.Size = new Size(162, 68);
            gbxMarkWay.TabIndex = 2;
            gbxMarkWay.TabStop = false;
            gbxMarkWay.Text = "标记方式";
            // 
            // rdoMulti
            // 
            rdoMulti.AutoSize = true;
            rdoMulti.Location = new Point(26, 42);
            rdoMulti.Name = "rdoMulti";
            rdoMulti.Size = new Size(71, 16);
            rdoMulti.TabIndex = 1;
            rdoMulti.TabStop = true;
            rdoMulti.Text = "多管标注";
            rdoMulti.UseVisualStyleBackColor = true;
            rdoMulti.CheckedChanged += RadioButtonCheckChanged;
            // 
            // rdoSingle
            // 
            rdoSingle.AutoSize = true;
            rdoSingle.Location = new Point(26, 20);
            rdoSingle.Name = "rdoSingle";
            rdoSingle.Size = new Size(71, 16);
            rdoSingle.TabIndex = 0;
            rdoSingle.TabStop = true;
            rdoSingle.Text = "单管标注";
            rdoSingle.UseVisualStyleBackColor = true;
            rdoSingle.CheckedChanged += RadioButtonCheckChanged;
            // 
            // gbxSettingDiameter
            // 
            gbxSettingDiameter.Controls.Add(cmbDiameterValue);
            gbxSettingDiameter.Controls.Add(cheUseDefaultValue);
            gbxSettingDiameter.Location = new Point(8, 144);
            gbxSettingDiameter.Name = "gbxSettingDiameter";
            gbxSettingDiameter.Size = new Size(162, 55);
            gbxSettingDiameter.TabIndex = 1;
            gbxSettingDiameter.TabStop = false;
            gbxSettingDiameter.Text = "设置修改管道规格";
            // 
            // cmbDiameterValue
            // 
            cmbDiameterValue.FlatStyle = FlatStyle.Flat;
            cmbDiameterValue.FormattingEnabled = true;
            cmbDiameterValue.Items.AddRange(new object[] { "20", "25", "32", "40", "50", "65", "80", "100", "125", "150" });
            cmbDiameterValue.Location = new Point(80, 23);
            cmbDiameterValue.Name = "cmbDiameterValue";
            cmbDiameterValue.Size = new Size(60, 20);
            cmbDiameterValue.TabIndex = 1;
            cmbDiameterValue.SelectedIndexChanged += cmbDiameterValue_SelectedIndexChanged;
            cmbDiameterValue.TextChanged += cmbDiameterValue_TextChanged;
            cmbDiameterValue.MouseLeave += cmbDiameterValue_MouseLeave;
            cmbDiameterValue.Validated += cmbDiameterValue_Validated;
            // 
            // cheUseDefaultValue
            // 
            cheUseDefaultValue.AutoSize = true;
            cheUseDefaultValue.Location = new Point(26, 25);
            cheUseDefaultValue.Name = "cheUseDefaultValue";
            cheUseDefaultValue.Size = new Size(48, 16);
            cheUseDefaultValue.TabIndex = 0;
            cheUseDefaultValue.Text = "设置";
            cheUseDefaultValue.UseVisualStyleBackColor = true;
            cheUseDefaultValue.CheckedChanged += cheUseDefaultValue_CheckedChanged;
            // 
            // gbxDiameterImage
            // 
            gbxDiameterImage.Controls.Add(pgbPipeDaimeterStyple);
            gbxDiameterImage.Location = new Point(8, 8);
            gbxDiameterImage.Name = "gbxDiameterImage";
            gbxDiameterImage.Size = new Size(162, 130);
            gbxDiameterImage.TabIndex = 0;
            gbxDiameterImage.TabStop = false;
            gbxDiameterImage.Text = "标记示意图";
            // 
            // pgbPipeDaimeterStyple
            // 
            pgbPipeDaimeterStyple.Location = new Point(6, 16);
            pgbPipeDaimeterStyple.Name = "pgbPipeDaimeterStyple";
            pgbPipeDaimeterStyple.Size = new Size(150, 109);
            pgbPipeDaimeterStyple.TabIndex = 0;
            pgbPipeDaimeterStyple.TabStop = false;
            // 
            // FormPipeDiameterMark
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(177, 456);
            Controls.Add(btnOtherOption);
            Controls.Add(gbxStartPeak);
            Controls.Add(gbxStraightMulti);
            Controls.Add(gbxMarkWay);
            Controls.Add(gbxSettingDiameter);
            Controls.Add(gbxDiameterImage);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormPipeDiameterMark";
            StartPosition = FormStartPosition.Manual;
            Text = "立管标注";
            FormClosing += FormPipeDiameterMark_FormClosing;
            FormClosed += FormPipeDiameterMark_FormClosed;
            Load += FormPipeSetting_Load;
            KeyPress += FormPipeDiameterMark_KeyPress;
            MouseLeave += FormPipeSetting_MouseLeave;
            gbxStartPeak.ResumeLayout(false);
            gbxStartPeak.PerformLayout();
            gbxStraightMulti.ResumeLayout(false);
            gbxStraightMulti.PerformLayout();
            gbxMarkWay.ResumeLayout(false);
            gbxMarkWay.PerformLayout();
            gbxSettingDiameter.ResumeLayout(false);
            gbxSettingDiameter.PerformLayout();
            gbxDiameterImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pgbPipeDaimeterStyple).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
