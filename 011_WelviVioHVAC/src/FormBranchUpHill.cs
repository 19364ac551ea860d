/*
 * A settings dialog for raising branch pipes, hosted over a Revit window whose handle is passed to
 * the constructor. The user chooses either a relative lift height or a target level, the latter
 * with a datum and an insulation option, plus a bend angle and a link mode. Load restores each
 * control from UserSetting, keyed by form name and control name, with defaults where nothing is
 * stored, and FormClosed writes the values back. Several handlers activate the parent window and
 * synthesize an Escape press and release, setting the public flags EscFlag or blExtractPipe on the
 * way. Offset and DiaSelBox turn millimetre text into feet by dividing by 304.8.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.DataModel;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 支管爬坡设置窗体
    /// </summary>
    public class FormBranchUpHill : HYBaseForm
    {
        #region [Windows窗体设计器生成的代码]

        private IContainer components;
        private HYGroupBoxBlackSide grpSelMode;
        private RadioButton radSelBox;
        private RadioButton radSelPick;
        private Label lblDiaSelBox;
        private Label lblOffset;
        private HYTextBox hytbOffset;
        private HYComboBox hycbDiaSelBox;
        private HYGroupBoxBlackSide grpLiftRelative;
        private HYGroupBoxBlackSide grpLiftToLevel;
        private HYGroupBoxBlackSide grpLinkMode;
        private Label lblLiftUnit;
        private Label lblLiftHeight;
        private Label lblLevelDatum;
        private Label lblFinalLevel;
        private Label lblLinkMode;
        private Label lblBendAngle;
        public CheckBox chkInsulation;
        public ComboBox cmbLevelDatum;
        public Button btnReferPipe;
        public ComboBox cmbBendAngle;
        public HYTextBox hytbFinalLevel;
        public HYTextBox hytbLiftHeight;
        public RadioButton radOverallLift;
        public RadioButton radAutoLink;
        public RadioButton radLiftRelativeHeifht;
        public RadioButton radLiftToLevel;
        /// <summary>
        /// True only while the Load handler runs, so that radSelPick_CheckedChanged does not clear
        /// EscFlag or send Escape while stored values are being applied.
        /// </summary>
        private bool bReady;
        /// <summary>
        /// Starts true in the constructor; only radSelPick_CheckedChanged sets it to false, and
        /// only when bReady is false.
        /// </summary>
        public bool EscFlag;
        private HYWindowHandle parentWindow;
        /// <summary>
        /// Read during Load; FormClosed replaces it with a new instance before writing.
        /// </summary>
        private WelviVio.DataModel.UserSetting _Setting;
        /// <summary>
        /// Set to true only by SelPipe_Click; nothing in this class sets it back to false.
        /// </summary>
        public bool blExtractPipe;

        /// <summary>
        /// Win32 input injection; Esc and SelPipe_Click call it once with flag 0 (key down) and
        /// once with 0x2 (key up), making one full Escape keystroke.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        #endregion
        /// <summary>
        /// Used to post WM_ACTIVATE (0x7) to the parent window's handle before Escape is
        /// synthesized, and from FormUI_MouseLeave.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// EscFlag and _Setting are set before InitializeComponent; parentWindow must be set before
        /// any handler that calls Esc or SendMessage can run.
        /// </summary>
        public FormBranchUpHill(HYWindowHandle hWndRevit)
        {
            EscFlag = true;
            _Setting = new WelviVio.DataModel.UserSetting();
            this.InitializeComponent();

            this.parentWindow = hWndRevit;

            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }
        #region 事件
        /// <summary>
        /// 拾取方式切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radSelPick_CheckedChanged(object sender, EventArgs e)
        {
            // The box diameter combo is usable only in box selection mode. This handler fires both
            // when Pick becomes checked and when it becomes unchecked.
            this.hycbDiaSelBox.Enabled = this.radSelBox.Checked;
            // Outside Load, every change of selection mode clears EscFlag and sends Escape to the
            // host.
            if (!bReady)
            {
                EscFlag = false;
                Esc();
            }
        }
        /// <summary>
        /// 框选方式切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void boxSelPick_CheckedChanged(object sender, EventArgs e)
        {
            this.hycbDiaSelBox.Enabled = this.radSelBox.Checked;
        }

        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyGridPipeViaBoxFormMain_Load(object sender, EventArgs e)
        {
            bReady = true;
            // Index 2 is the "0" item; the stored or default datum text applied further down takes
            // precedence.
            this.cmbLevelDatum.SelectedIndex = 2;//默认选择最大值
            this.cmbBendAngle.SelectedIndex = 0;
            // The saved value is the relative-lift radio's Checked state as text, so "True"
            // (true.ToString()) means relative lift and any other non-empty text means lift to
            // level.
            string liftToLevel = _Setting.GetValue(this.Name, radLiftRelativeHeifht.Name);
            if (!string.IsNullOrEmpty(liftToLevel))
            { 
                if (liftToLevel== true.ToString())
                {
                    // Setting Checked also fires the radio handlers; the explicit Enabled settings
                    // give the same result either way.
                    this.radLiftRelativeHeifht.Checked = true;
                    this.radLiftToLevel.Checked = false;
                    this.hytbLiftHeight.Enabled = true;
                    this.hytbFinalLevel.Enabled = false;
                    this.btnReferPipe.Enabled = false;
                    this.cmbLevelDatum.Enabled = false;
                    this.chkInsulation.Enabled = false;
                }
                else
                {
                    this.radLiftRelativeHeifht.Checked = false;
                    this.radLiftToLevel.Checked = true;
                    this.hytbLiftHeight.Enabled = false;
                    this.hytbFinalLevel.Enabled = true;
                    this.btnReferPipe.Enabled = true;
                    this.cmbLevelDatum.Enabled = true;
                    this.chkInsulation.Enabled = true;
                }
            }
            else
            {
                this.radLiftRelativeHeifht.Checked = true;
                this.radLiftToLevel.Checked = false;
                this.hytbLiftHeight.Enabled = true;
                this.hytbFinalLevel.Enabled = false;
                this.btnReferPipe.Enabled = false;
                this.cmbLevelDatum.Enabled = false;
                this.chkInsulation.Enabled = false;
            }
            // With nothing stored, the lift height defaults to "200" (mm, as its label shows).
            string liftHeight = _Setting.GetValue(this.Name, hytbLiftHeight.Name);
            if (!string.IsNullOrEmpty(liftHeight))
            {
                this.hytbLiftHeight.Text = liftHeight;
            }
            else
            {
                this.hytbLiftHeight.Text = "200";
            }
            string finalLevel = _Setting.GetValue(this.Name, hytbFinalLevel.Name);
            if (!string.IsNullOrEmpty(finalLevel))
            {
                this.hytbFinalLevel.Text = finalLevel;
            }
            else
            {
                this.hytbFinalLevel.Text = "0";
            }
            // With nothing stored, the text "0" matches the third item of the drop-down list.
            string levelDatum = _Setting.GetValue(this.Name, cmbLevelDatum.Name);
            if (!string.IsNullOrEmpty(levelDatum))
            {
                this.cmbLevelDatum.Text = levelDatum;
            }
            else
            {
                this.cmbLevelDatum.Text = "0";
            }
            // Insulation is checked unless the stored value is present and differs from "True".
            string insulation = _Setting.GetValue(this.Name, chkInsulation.Name);
            if (!string.IsNullOrEmpty(insulation))
            {
                if (insulation== true.ToString())
                {
                    this.chkInsulation.Checked = true;
                }
                else
                {
                    this.chkInsulation.Checked = false;
                }
            }
            else
            {
                this.chkInsulation.Checked = true;
            }
            // With nothing stored, the angle defaults to "90°", the first list item; the combo is
            // editable, so stored text outside the list is still shown.
            string angle = _Setting.GetValue(this.Name, cmbBendAngle.Name);
            if (!string.IsNullOrEmpty(angle))
            {
                this.cmbBendAngle.Text = angle;
            }
            else
            {
                this.cmbBendAngle.Text = "90°";
            }
            // Despite the variable name, this value is the Auto link radio's state: "True" selects
            // Auto, other stored text selects Overall, and nothing stored selects Auto.
            string offset = _Setting.GetValue(this.Name, radAutoLink.Name);
            if (!string.IsNullOrEmpty(offset))
            {
                if (offset==true.ToString())
                {
                    this.radAutoLink.Checked = true;
                    this.radOverallLift.Checked = false;
                }
                else
                {
                    this.radAutoLink.Checked = false;
                    this.radOverallLift.Checked = true;
                }
            }
            else
            {
                this.radAutoLink.Checked = true;
                this.radOverallLift.Checked = false;
            }
            // From here on, a user change of selection mode sends Escape to the host.
            bReady = false;
        }

        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ModifyGridPipeViaBoxFormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Booleans are saved with ToString ("True"/"False"), which matches the comparisons in
            // Load.
            _Setting = new WelviVio.DataModel.UserSetting();
            _Setting.WriteValue(this.Name, radLiftRelativeHeifht.Name, radLiftRelativeHeifht.Checked.ToString());
            _Setting.WriteValue(this.Name, hytbLiftHeight.Name, hytbLiftHeight.Text);
            _Setting.WriteValue(this.Name, hytbFinalLevel.Name, hytbFinalLevel.Text);
            _Setting.WriteValue(this.Name, cmbLevelDatum.Name, cmbLevelDatum.Text);
            _Setting.WriteValue(this.Name, chkInsulation.Name, chkInsulation.Checked.ToString());
            _Setting.WriteValue(this.Name, cmbBendAngle.Name, cmbBendAngle.Text);
            _Setting.WriteValue(this.Name, radAutoLink.Name, radAutoLink.Checked.ToString());

            // Escape is sent only after every value is saved; the 10 ms sleep then delays the rest
            // of the close.
            Esc();
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// 模拟按下Esc键
        /// </summary>
        private void Esc()
        {
            // 0x1B is the Windows virtual-key code for Escape; dwFlags 0 means key down.
            byte btVk_ESCAPE = 0x1B;
            int dwFlags_EXTENDEDKEY = 0x0;
            int dwExtraInfo = 0;
            //窗体退出
            int WM_ACTIVATE = 0x7;
            //唤醒Revit窗口
            SendMessage(parentWindow.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
            // The press and the release (KEYEVENTF_KEYUP, 0x2) are sent as a pair so the key is
            // not left held down.
            keybd_event(btVk_ESCAPE, 0, dwFlags_EXTENDEDKEY, dwExtraInfo);
            int KEYEVENTF_KEYUP = 0x2;
            keybd_event(btVk_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }
        /// <summary>
        /// True when Pick mode is checked. The designer checks Pick and hides the selection group,
        /// so it stays true unless code changes it.
        /// </summary>
        public bool bSelPick
        {
            get
            {
                return this.radSelPick.Checked;
            }
        }
        /// <summary>
        /// 偏移值
        /// </summary>
        public double Offset
        {
            get
            {
                double d = 0.0;
                double.TryParse(this.hytbOffset.Text, out d);
                // TryParse leaves d at 0 when the text does not parse, so empty or invalid text
                // gives 0; for example "304.8" gives 1.0.
                return d / 304.8;
            }
        }
        /// <summary>
        ///空间包围盒直径
        /// </summary>
        public double DiaSelBox
        {
            get
            {
                double d = 0.0;
                double.TryParse(this.hycbDiaSelBox.Text, out d);
                // Same conversion as Offset: "609.6" gives 2.0, and unparsable text gives 0.
                return d / 304.8;
            }
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches this handler even when a child control has focus;
        /// closing then runs FormClosed, which saves and sends Escape.
        /// </summary>
        private void FormUI_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void FormUI_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves onto a child control, so the parent is
            // activated only when the pointer is truly outside the client area; otherwise the form
            // keeps focus.
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                int WM_ACTIVATE = 0x7;
                SendMessage(parentWindow.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
                return;
            }
            this.Focus();
        }

        /// <summary>
        /// The two lift radios sit in different group boxes, so WinForms does not make them
        /// exclusive; each handler sets the other. Checked raises CheckedChanged only when its
        /// value changes, so the pair settles after one round.
        /// </summary>
        private void radLiftRelativeHeifht_CheckedChanged(object sender, EventArgs e)
        {
            //相对标高
            if (this.radLiftRelativeHeifht.Checked)
            {
                this.radLiftToLevel.Checked = false;
                this.hytbLiftHeight.Enabled = true;
                this.hytbFinalLevel.Enabled = false;
                this.btnReferPipe.Enabled = false;
                this.cmbLevelDatum.Enabled = false;
                this.chkInsulation.Enabled = false;
            }
            else
            {
                this.radLiftToLevel.Checked = true;
                this.hytbLiftHeight.Enabled = false;
                this.hytbFinalLevel.Enabled = true;
                this.btnReferPipe.Enabled = true;
                this.cmbLevelDatum.Enabled = true;
                this.chkInsulation.Enabled = true;
            }
        }

        /// <summary>
        /// Mirror of radLiftRelativeHeifht_CheckedChanged, keeping the two radios opposite and
        /// enabling only the lift-to-level inputs while it is checked.
        /// </summary>
        private void radLiftToLevel_CheckedChanged(object sender, EventArgs e)
        {
            //抬升至标高
            if (this.radLiftToLevel.Checked)
            {
                this.radLiftRelativeHeifht.Checked = false;
                this.hytbLiftHeight.Enabled = false;
                this.hytbFinalLevel.Enabled = true;
                this.btnReferPipe.Enabled = true;
                this.cmbLevelDatum.Enabled = true;
                this.chkInsulation.Enabled = true;
            }
            else
            {
                this.radLiftRelativeHeifht.Checked = true;
                this.hytbLiftHeight.Enabled = true;
                this.hytbFinalLevel.Enabled = false;
                this.btnReferPipe.Enabled = false;
                this.cmbLevelDatum.Enabled = false;
                this.chkInsulation.Enabled = false;
            }
        }

        /// <summary>
        /// Same activate-and-Escape sequence as Esc, but it marks blExtractPipe instead of touching
        /// EscFlag or saving settings.
        /// </summary>
        private void SelPipe_Click(object sender, EventArgs e)
        {
            blExtractPipe = true;
            byte btVk_ESCAPE = 0x1B;
            int dwFlags_EXTENDEDKEY = 0x0;
            int dwExtraInfo = 0;
            //窗体退出
            int WM_ACTIVATE = 0x7;
            //唤醒Revit窗口
            SendMessage(parentWindow.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
            keybd_event(btVk_ESCAPE, 0, dwFlags_EXTENDEDKEY, dwExtraInfo);
            int KEYEVENTF_KEYUP = 0x2;
            keybd_event(btVk_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }
        #endregion

        #region 窗体布局
        /// <summary>
        /// Disposes the designer container only when called with disposing true and the container
        /// exists, then lets the base form release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires Load, FormClosed, KeyDown and MouseLeave. The selection
        /// mode group, offset and box diameter controls are created hidden and placed below the
        /// 249-pixel client height.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpSelMode = new HYGroupBoxBlackSide();
            this.radSelBox = new RadioButton();
            this.radSelPick = new RadioButton();
            this.lblDiaSelBox = new Label();
            this.lblOffset = new Label();
            this.hytbOffset = new HYTextBox();
            this.hycbDiaSelBox = new HYComboBox();
            this.grpLiftRelative = new HYGroupBoxBlackSide();
            this.hytbLiftHeight = new HYTextBox();
            this.lblLiftUnit = new Label();
            this.lblLiftHeight = new Label();
            this.radLiftRelativeHeifht = new RadioButton();
            this.grpLiftToLevel = new HYGroupBoxBlackSide();
            this.hytbFinalLevel = new HYTextBox();
            this.chkInsulation = new CheckBox();
            this.cmbLevelDatum = new ComboBox();
            this.lblLevelDatum = new Label();
            this.btnReferPipe = new Button();
            this.lblFinalLevel = new Label();
            this.radLiftToLevel = new RadioButton();
            this.grpLinkMode = new HYGroupBoxBlackSide();
            this.radOverallLift = new RadioButton();
            this.cmbBendAngle = new ComboBox();
            this.radAutoLink = new RadioButton();
            this.lblLinkMode = new Label();
            this.lblBendAngle = new Label();
            this.grpSelMode.SuspendLayout();
            this.grpLiftRelative.SuspendLayout();
            this.grpLiftToLevel.SuspendLayout();
            this.grpLinkMode.SuspendLayout();
            this.SuspendLayout();
            //
            // grpSelMode
            //
            this.grpSelMode.Controls.Add(this.radSelBox);
            this.grpSelMode.Controls.Add(this.radSelPick);
            this.grpSelMode.Location = new Point(12, 252);
            this.grpSelMode.Name = "grpSelMode";
            this.grpSelMode.Size = new Size(220, 65);
            this.grpSelMode.TabIndex = 0;
            this.grpSelMode.TabStop = false;
            this.grpSelMode.Text = "Select mode";
            this.grpSelMode.Visible = false;
            //
            // radSelBox
            //
            this.radSelBox.AutoSize = true;
            this.radSelBox.Location = new Point(138, 33);
            this.radSelBox.Name = "radSelBox";
            this.radSelBox.Size = new Size(71, 16);
            this.radSelBox.TabIndex = 2;
            this.radSelBox.Text = "Box";
            this.radSelBox.UseVisualStyleBackColor = true;
            this.radSelBox.CheckedChanged += new EventHandler(this.boxSelPick_CheckedChanged);
            //
            // radSelPick
            //
            this.radSelPick.AutoSize = true;
            this.radSelPick.Checked = true;
            this.radSelPick.Location = new Point(11, 33);
            this.radSelPick.Name = "radSelPick";
            this.radSelPick.Size = new Size(71, 16);
            this.radSelPick.TabIndex = 1;
            this.radSelPick.TabStop = true;
            this.radSelPick.Text = "Pick";
            this.radSelPick.UseVisualStyleBackColor = true;
            this.radSelPick.CheckedChanged += new EventHandler(this.radSelPick_CheckedChanged);
            //
            // lblDiaSelBox
            //
            this.lblDiaSelBox.AutoSize = true;
            this.lblDiaSelBox.Location = new Point(22, 337);
            this.lblDiaSelBox.Name = "lblDiaSelBox";
            this.lblDiaSelBox.Size = new Size(107, 12);
            this.lblDiaSelBox.TabIndex = 1;
            this.lblDiaSelBox.Text = "Box diameter(mm):";
            this.lblDiaSelBox.Visible = false;
            //
            // lblOffset
            //
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new Point(22, 373);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new Size(119, 12);
            this.lblOffset.TabIndex = 2;
            this.lblOffset.Text = "Offset(mm):";
            this.lblOffset.Visible = false;
            //
            // hytbOffset
            //
            this.hytbOffset.DecimalPlaces = -1;
            this.hytbOffset.Efficacious = -1;
            this.hytbOffset.ImeMode = ImeMode.Disable;
            this.hytbOffset.IsEmpty = true;
            this.hytbOffset.IsInputMinus = true;
            this.hytbOffset.IsInputPlus = false;
            this.hytbOffset.IsInt = NumberType.Double;
            this.hytbOffset.IsNumber = InputSelection.Number;
            this.hytbOffset.IsPositive = SymbolSelect.All;
            this.hytbOffset.IsRecord = false;
            this.hytbOffset.IsRemoveZero = false;
            this.hytbOffset.Location = new Point(147, 370);
            this.hytbOffset.MostValue = new MostValue(0d, 0d);
            this.hytbOffset.Name = "hytbOffset";
            this.hytbOffset.Prefix = "";
            this.hytbOffset.Size = new Size(85, 21);
            this.hytbOffset.TabIndex = 3;
            this.hytbOffset.Visible = false;
            //
            // hycbDiaSelBox
            //
            this.hycbDiaSelBox.AllowEdit = true;
            this.hycbDiaSelBox.BorderStyle = BorderStyle.FixedSingle;
            this.hycbDiaSelBox.DataSource = null;
            this.hycbDiaSelBox.DisplayMember = "";
            this.hycbDiaSelBox.DropDownWidth = 83;
            this.hycbDiaSelBox.Enabled = false;
            this.hycbDiaSelBox.IsInt = NumberType.Double;
            this.hycbDiaSelBox.IsNumber = InputSelection.Number;
            this.hycbDiaSelBox.IsPositive = SymbolSelect.Positive;
            this.hycbDiaSelBox.Location = new Point(147, 330);
            this.hycbDiaSelBox.Name = "hycbDiaSelBox";
            this.hycbDiaSelBox.SelectedIndex = -1;
            this.hycbDiaSelBox.SelectedItem = null;
            this.hycbDiaSelBox.Size = new Size(85, 27);
            this.hycbDiaSelBox.TabIndex = 4;
            this.hycbDiaSelBox.Visible = false;
            //
            // grpLiftRelative
            //
            this.grpLiftRelative.Controls.Add(this.hytbLiftHeight);
            this.grpLiftRelative.Controls.Add(this.lblLiftUnit);
            this.grpLiftRelative.Controls.Add(this.lblLiftHeight);
            this.grpLiftRelative.Controls.Add(this.radLiftRelativeHeifht);
            this.grpLiftRelative.Location = new Point(12, 12);
            this.grpLiftRelative.Name = "grpLiftRelative";
            this.grpLiftRelative.Size = new Size(283, 56);
            this.grpLiftRelative.TabIndex = 3;
            this.grpLiftRelative.TabStop = false;
            //
            // hytbLiftHeight
            //
            this.hytbLiftHeight.DecimalPlaces = -1;
            this.hytbLiftHeight.Efficacious = -1;
            this.hytbLiftHeight.ImeMode = ImeMode.Disable;
            this.hytbLiftHeight.IsEmpty = true;
            this.hytbLiftHeight.IsInputMinus = true;
            this.hytbLiftHeight.IsInputPlus = false;
            this.hytbLiftHeight.IsInt = NumberType.Double;
            this.hytbLiftHeight.IsNumber = InputSelection.Number;
            this.hytbLiftHeight.IsPositive = SymbolSelect.All;
            this.hytbLiftHeight.IsRecord = false;
            this.hytbLiftHeight.IsRemoveZero = false;
            this.hytbLiftHeight.Location = new Point(116, 27);
            this.hytbLiftHeight.MostValue = new MostValue(0d, 0d);
            this.hytbLiftHeight.Name = "hytbLiftHeight";
            this.hytbLiftHeight.Prefix = "";
            this.hytbLiftHeight.Size = new Size(69, 21);
            this.hytbLiftHeight.TabIndex = 13;
            //
            // lblLiftUnit
            //
            this.lblLiftUnit.AutoSize = true;
            this.lblLiftUnit.Enabled = false;
            this.lblLiftUnit.Location = new Point(200, 30);
            this.lblLiftUnit.Name = "lblLiftUnit";
            this.lblLiftUnit.Size = new Size(53, 12);
            this.lblLiftUnit.TabIndex = 6;
            this.lblLiftUnit.Text = "mm";
            //
            // lblLiftHeight
            //
            this.lblLiftHeight.AutoSize = true;
            this.lblLiftHeight.Location = new Point(9, 30);
            this.lblLiftHeight.Name = "lblLiftHeight";
            this.lblLiftHeight.Size = new Size(101, 12);
            this.lblLiftHeight.TabIndex = 4;
            this.lblLiftHeight.Text = "Lift height:";
            //
            // radLiftRelativeHeifht
            //
            this.radLiftRelativeHeifht.AutoSize = true;
            this.radLiftRelativeHeifht.Checked = true;
            this.radLiftRelativeHeifht.Location = new Point(11, 0);
            this.radLiftRelativeHeifht.Name = "radLiftRelativeHeifht";
            this.radLiftRelativeHeifht.Size = new Size(95, 16);
            this.radLiftRelativeHeifht.TabIndex = 3;
            this.radLiftRelativeHeifht.TabStop = true;
            this.radLiftRelativeHeifht.Text = "Relative lift";
            this.radLiftRelativeHeifht.UseVisualStyleBackColor = true;
            this.radLiftRelativeHeifht.CheckedChanged += new EventHandler(this.radLiftRelativeHeifht_CheckedChanged);
            //
            // grpLiftToLevel
            //
            this.grpLiftToLevel.Controls.Add(this.hytbFinalLevel);
            this.grpLiftToLevel.Controls.Add(this.chkInsulation);
            this.grpLiftToLevel.Controls.Add(this.cmbLevelDatum);
            this.grpLiftToLevel.Controls.Add(this.lblLevelDatum);
            this.grpLiftToLevel.Controls.Add(this.btnReferPipe);
            this.grpLiftToLevel.Controls.Add(this.lblFinalLevel);
            this.grpLiftToLevel.Controls.Add(this.radLiftToLevel);
            this.grpLiftToLevel.Location = new Point(12, 74);
            this.grpLiftToLevel.Name = "grpLiftToLevel";
            this.grpLiftToLevel.Size = new Size(283, 81);
            this.grpLiftToLevel.TabIndex = 3;
            this.grpLiftToLevel.TabStop = false;
            //
            // hytbFinalLevel
            //
            this.hytbFinalLevel.DecimalPlaces = -1;
            this.hytbFinalLevel.Efficacious = -1;
            this.hytbFinalLevel.ImeMode = ImeMode.Disable;
            this.hytbFinalLevel.IsEmpty = true;
            this.hytbFinalLevel.IsInputMinus = true;
            this.hytbFinalLevel.IsInputPlus = false;
            this.hytbFinalLevel.IsInt = NumberType.Double;
            this.hytbFinalLevel.IsNumber = InputSelection.Number;
            this.hytbFinalLevel.IsPositive = SymbolSelect.All;
            this.hytbFinalLevel.IsRecord = false;
            this.hytbFinalLevel.IsRemoveZero = false;
            this.hytbFinalLevel.Location = new Point(116, 26);
            this.hytbFinalLevel.MostValue = new MostValue(0d, 0d);
            this.hytbFinalLevel.Name = "hytbFinalLevel";
            this.hytbFinalLevel.Prefix = "";
            this.hytbFinalLevel.Size = new Size(69, 21);
            this.hytbFinalLevel.TabIndex = 12;
            //
            // chkInsulation
            //
            this.chkInsulation.AutoSize = true;
            this.chkInsulation.Checked = true;
            this.chkInsulation.CheckState = CheckState.Checked;
            this.chkInsulation.Location = new Point(205, 57);
            this.chkInsulation.Name = "chkInsulation";
            this.chkInsulation.Size = new Size(72, 16);
            this.chkInsulation.TabIndex = 11;
            this.chkInsulation.Text = "Insulation";
            this.chkInsulation.UseVisualStyleBackColor = true;
            //
            // cmbLevelDatum
            //
            this.cmbLevelDatum.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLevelDatum.FormattingEnabled = true;
            this.cmbLevelDatum.Items.AddRange(new object[] {
            "Bottom",
            "Center",
            "0"});
            this.cmbLevelDatum.Location = new Point(116, 55);
            this.cmbLevelDatum.Name = "cmbLevelDatum";
            this.cmbLevelDatum.Size = new Size(75, 20);
            this.cmbLevelDatum.TabIndex = 10;
            //
            // lblLevelDatum
            //
            this.lblLevelDatum.AutoSize = true;
            this.lblLevelDatum.Location = new Point(9, 58);
            this.lblLevelDatum.Name = "lblLevelDatum";
            this.lblLevelDatum.Size = new Size(53, 12);
            this.lblLevelDatum.TabIndex = 9;
            this.lblLevelDatum.Text = "Datum:";
            //
            // btnReferPipe
            //
            this.btnReferPipe.Location = new Point(202, 26);
            this.btnReferPipe.Name = "btnReferPipe";
            this.btnReferPipe.Size = new Size(75, 23);
            this.btnReferPipe.TabIndex = 6;
            this.btnReferPipe.Text = "Reference";
            this.btnReferPipe.UseVisualStyleBackColor = true;
            this.btnReferPipe.Click += new EventHandler(this.SelPipe_Click);
            //
            // lblFinalLevel
            //
            this.lblFinalLevel.AutoSize = true;
            this.lblFinalLevel.Location = new Point(9, 31);
            this.lblFinalLevel.Name = "lblFinalLevel";
            this.lblFinalLevel.Size = new Size(101, 12);
            this.lblFinalLevel.TabIndex = 7;
            this.lblFinalLevel.Text = "Target level:";
            //
            // radLiftToLevel
            //
            this.radLiftToLevel.AutoSize = true;
            this.radLiftToLevel.Location = new Point(11, 0);
            this.radLiftToLevel.Name = "radLiftToLevel";
            this.radLiftToLevel.Size = new Size(83, 16);
            this.radLiftToLevel.TabIndex = 4;
            this.radLiftToLevel.Text = "Lift to level";
            this.radLiftToLevel.UseVisualStyleBackColor = true;
            this.radLiftToLevel.CheckedChanged += new EventHandler(this.radLiftToLevel_CheckedChanged);
            //
            // grpLinkMode
            //
            this.grpLinkMode.Controls.Add(this.radOverallLift);
            this.grpLinkMode.Controls.Add(this.cmbBendAngle);
            this.grpLinkMode.Controls.Add(this.radAutoLink);
            this.grpLinkMode.Controls.Add(this.lblLinkMode);
            this.grpLinkMode.Controls.Add(this.lblBendAngle);
            this.grpLinkMode.Location = new Point(12, 161);
            this.grpLinkMode.Name = "grpLinkMode";
            this.grpLinkMode.Size = new Size(283, 75);
            this.grpLinkMode.TabIndex = 3;
            this.grpLinkMode.TabStop = false;
            this.grpLinkMode.Text = "Connection";
            //
            // radOverallLift
            //
            this.radOverallLift.AutoSize = true;
            this.radOverallLift.Location = new Point(202, 50);
            this.radOverallLift.Name = "radOverallLift";
            this.radOverallLift.Size = new Size(71, 16);
            this.radOverallLift.TabIndex = 4;
            this.radOverallLift.Text = "Overall";
            this.radOverallLift.UseVisualStyleBackColor = true;
            //
            // cmbBendAngle
            //
            this.cmbBendAngle.FormattingEnabled = true;
            this.cmbBendAngle.Items.AddRange(new object[] {
            "90°",
            "60°",
            "45°",
            "30°",
            "15°"});
            this.cmbBendAngle.Location = new Point(117, 21);
            this.cmbBendAngle.Name = "cmbBendAngle";
            this.cmbBendAngle.Size = new Size(69, 20);
            this.cmbBendAngle.TabIndex = 12;
            //
            // radAutoLink
            //
            this.radAutoLink.AutoSize = true;
            this.radAutoLink.Checked = true;
            this.radAutoLink.Location = new Point(114, 50);
            this.radAutoLink.Name = "radAutoLink";
            this.radAutoLink.Size = new Size(71, 16);
            this.radAutoLink.TabIndex = 3;
            this.radAutoLink.TabStop = true;
            this.radAutoLink.Text = "Auto";
            this.radAutoLink.UseVisualStyleBackColor = true;
            //
            // lblLinkMode
            //
            this.lblLinkMode.AutoSize = true;
            this.lblLinkMode.Location = new Point(10, 52);
            this.lblLinkMode.Name = "lblLinkMode";
            this.lblLinkMode.Size = new Size(77, 12);
            this.lblLinkMode.TabIndex = 13;
            this.lblLinkMode.Text = "Link mode:";
            //
            // lblBendAngle
            //
            this.lblBendAngle.AutoSize = true;
            this.lblBendAngle.Location = new Point(10, 25);
            this.lblBendAngle.Name = "lblBendAngle";
            this.lblBendAngle.Size = new Size(101, 12);
            this.lblBendAngle.TabIndex = 12;
            this.lblBendAngle.Text = "Bend angle:";
            //
            // FormBranchUpHill
            //
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(307, 249);
            this.Controls.Add(this.grpLinkMode);
            this.Controls.Add(this.grpLiftToLevel);
            this.Controls.Add(this.grpLiftRelative);
            this.Controls.Add(this.hycbDiaSelBox);
            this.Controls.Add(this.hytbOffset);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.lblDiaSelBox);
            this.Controls.Add(this.grpSelMode);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBranchUpHill";
            this.ShowInTaskbar = false;
            this.Text = "Branch Uphill";
            this.FormClosed += new FormClosedEventHandler(this.ModifyGridPipeViaBoxFormMain_FormClosed);
            this.Load += new EventHandler(this.ModifyGridPipeViaBoxFormMain_Load);
            this.KeyDown += new KeyEventHandler(this.FormUI_KeyDown);
            this.MouseLeave += new EventHandler(this.FormUI_MouseLeave);
            this.grpSelMode.ResumeLayout(false);
            this.grpSelMode.PerformLayout();
            this.grpLiftRelative.ResumeLayout(false);
            this.grpLiftRelative.PerformLayout();
            this.grpLiftToLevel.ResumeLayout(false);
            this.grpLiftToLevel.PerformLayout();
            this.grpLinkMode.ResumeLayout(false);
            this.grpLinkMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
