/*
 * Dialog with two tabs, "0度" and "45度", each offering a distance, an angle (five presets or a
 * custom value in degrees) and a mode with a preview picture. Other code reads the current choices
 * through the public getters, with angles in radians, distances divided by 304.8 and modes as
 * strings. Load restores every choice from HVACUserSetting as a 12-slot string array, and
 * SaveSettings writes the same layout back on OK and whenever the form closes. IsFormLoading keeps
 * the change handlers quiet during that restore. Afterwards each angle, mode or tab change sends
 * WM_SETFOCUS and an Esc keystroke to the host window through Win32 calls, and EscFlag records
 * whether the last Esc came from the user's key or from the form itself.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.HVAC.DuctSideAirVent;
using WelviVio.LIB;
using HYControls = WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Modal form whose getters look at whichever tab is selected, so the tab and its controls must
    /// still hold their state when the getters are read.
    /// </summary>
    public class FormRoundBeamUseHand : HYBaseForm
    {
        /// <summary>
        /// Public; true from construction and after the user presses Esc in the form, false after
        /// an angle, mode or tab change makes the form send Esc to the host itself. Closing the
        /// form sends Esc without touching it.
        /// </summary>
        public bool EscFlag;
        /// <summary>
        /// True only while the Load handler restores saved settings; the change handlers check it
        /// so that the radio and tab changes made there send no Esc to the host.
        /// </summary>
        private bool IsFormLoading;

        /// <summary>
        /// Target of the focus message and the injected Esc keystroke; always set by the
        /// constructor.
        /// </summary>
        public HYWindowHandle hWndRevit;

        /// <summary>
        /// Persists the form's choices as a 12-string array, read in Load and written by
        /// SaveSettings.
        /// </summary>
        private HVACUserSetting userSetting;

        /// <summary>
        /// Matches an optionally signed integer or decimal such as -12, 7.5 or .5; angleInputRegex
        /// holds the same pattern, and the custom-angle Validated handlers test the text against
        /// both.
        /// </summary>
        private Regex angleRegex;

        private Regex angleInputRegex;

        private IContainer components;

        /// <summary>
        /// The selected tab's Text, "0度" or "45度", decides which tab's controls every getter reads.
        /// </summary>
        private TabControl tabControl;

        private TabPage tabPageAt0;

        /// <summary>
        /// Its Tag keeps the last accepted text, which the TextChanged, Leave and MouseLeave
        /// handlers put back when the box is emptied or shows a prompt string.
        /// </summary>
        private HYTextBox txtDistanceAt0;

        private Label lblHintAt0;

        private Label lblDistanceAt0;

        private TabPage tabPageAt45;

        private HYTextBox txtCustomAngleAt0;

        private RadioButton rdoCustomAngleAt0;

        private RadioButton rdoAngle90At0;

        private RadioButton rdoAngle60At0;

        private RadioButton rdoAngle45At0;

        private RadioButton rdoAngle30At0;

        private RadioButton rdoAngle15At0;

        private Button btnCancelAt0;

        private Button btnOkAt0;

        private RadioButton rdoOffsetAt0;

        private RadioButton rdoFixedReducerAt0;

        private PictureBox picPreviewAt0;

        private Button btnCancelAt45;

        private Button btnOkAt45;

        private RadioButton rdoOffsetAt45;

        private RadioButton rdoFixedReducerAt45;

        private PictureBox picPreviewAt45;

        private HYTextBox txtCustomAngleAt45;

        private RadioButton rdoCustomAngleAt45;

        private RadioButton rdoAngle90At45;

        private RadioButton rdoAngle60At45;

        private RadioButton rdoAngle45At45;

        private RadioButton rdoAngle30At45;

        private RadioButton rdoAngle15At45;

        private HYTextBox txtDistanceAt45;

        private Label lblHintAt45;

        private Label lblDistanceAt45;

        private HYControls.HYGroupBoxBlackSide grpAngleAt0;

        private HYControls.HYGroupBoxBlackSide grpAngleAt45;

        /// <summary>
        /// Enabled only while the fixed-reducer or offset mode is chosen on its tab; its state is
        /// reported through bChkGroup.
        /// </summary>
        private CheckBox chkDimensionAt0;

        private CheckBox chkDimensionAt45;

        /// <summary>
        /// When checked, the distance getter negates the 0度 distance; stored as "水平方向距离" in
        /// settings slot 11.
        /// </summary>
        private RadioButton rdoNegativeDirection;

        private RadioButton rdoPositiveDirection;

        private HYControls.HYGroupBoxBlackSide grpDistanceAt0;

        private RadioButton rdoThreeSideAt0;

        private RadioButton rdoTwoSideAt45;

        private HYControls.HYGroupBoxBlackSide grpModeAt0;

        private HYControls.HYGroupBoxBlackSide grpModeAt45;

        private HYControls.HYGroupBoxBlackSide grpDistanceAt45;

        /// <summary>
        /// Hidden in the designer, so the user cannot click it; it becomes checked only from saved
        /// settings holding "批量参数调整" or from code.
        /// </summary>
        public RadioButton rdoBatchAdjustSJ;

        public RadioButton rdoBatchAdjustPY;

        /// <summary>
        /// Reads the 0度 tab's text on every access: TryParse leaves 0 when the text is not a
        /// number, the negative-direction radio flips the sign, and the result is divided by 304.8,
        /// the millimetres in a foot. For example 500 gives about 1.6404, or -1.6404 with the
        /// negative direction.
        /// </summary>
        public double distance
        {
            get
            {
                double num = 0.0;
                // Only the 0度 tab yields a distance here; on the 45度 tab the result is always 0
                // and txtDistanceAt45 is not read.
                if (tabControl.SelectedTab.Text == "0度")
                {
                    double.TryParse(txtDistanceAt0.Text, out num);
                    if (rdoNegativeDirection.Checked)
                    {
                        num = 0.0 - num;
                    }
                    return num / 304.8;
                }
                return 0.0;
            }
            set
            {
            }
        }

        /// <summary>
        /// True when the selected tab's dimension checkbox is checked: chkDimensionAt0 on the 0度
        /// tab, chkDimensionAt45 on any other.
        /// </summary>
        public bool bChkGroup
        {
            get
            {
                if (tabControl.SelectedTab.Text == "0度")
                {
                    return this.chkDimensionAt0.Checked;
                }
                return this.chkDimensionAt45.Checked;
            }
        }

        /// <summary>
        /// Returns radians for the selected tab's angle radio: 15, 30, 45, 60 and 90 degrees give
        /// π/12, π/6, π/4, π/3 and π/2. A custom value is degrees times π/180, so 20 gives about
        /// 0.3491, and non-numeric text makes double.Parse throw.
        /// </summary>
        public double angle
        {
            get
            {
                // π/3 (60 degrees) is returned when no radio is checked, or when the custom box is
                // empty.
                double result = Math.PI / 3.0;
                if (tabControl.SelectedTab.Text == "0度")
                {
                    if (rdoAngle15At0.Checked)
                    {
                        result = Math.PI / 12.0;
                    }
                    else if (rdoAngle30At0.Checked)
                    {
                        result = Math.PI / 6.0;
                    }
                    else if (rdoAngle45At0.Checked)
                    {
                        result = Math.PI / 4.0;
                    }
                    else if (rdoAngle60At0.Checked)
                    {
                        result = Math.PI / 3.0;
                    }
                    else if (rdoAngle90At0.Checked)
                    {
                        result = Math.PI / 2.0;
                    }
                    else if (rdoCustomAngleAt0.Checked)
                    {
                        // Reading the angle on the 0度 tab with the custom option also enables its
                        // text box.
                        txtCustomAngleAt0.Enabled = true;
                        if (txtCustomAngleAt0.Text != "")
                        {
                            result = Math.PI / 180.0 * double.Parse(txtCustomAngleAt0.Text.ToString());
                        }
                        else
                        {
                            // The message appears on every read of angle while the custom box
                            // stays empty.
                            BelbeTec.Show("自定义角度不能为空！");
                        }
                    }
                }
                else if (rdoAngle15At45.Checked)
                {
                    result = Math.PI / 12.0;
                }
                else if (rdoAngle30At45.Checked)
                {
                    result = Math.PI / 6.0;
                }
                else if (rdoAngle45At45.Checked)
                {
                    result = Math.PI / 4.0;
                }
                else if (rdoAngle60At45.Checked)
                {
                    result = Math.PI / 3.0;
                }
                else if (rdoAngle90At45.Checked)
                {
                    result = Math.PI / 2.0;
                }
                else if (rdoCustomAngleAt45.Checked)
                {
                    if (txtCustomAngleAt45.Text != "")
                    {
                        result = Math.PI / 180.0 * double.Parse(txtCustomAngleAt45.Text.ToString());
                    }
                    else
                    {
                        BelbeTec.Show("自定义角度不能为空！");
                    }
                }
                return result;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns the selected tab's mode string: "固定变径", "偏移", "三边变径" (0度 only), "两边变径" (45度
        /// only) or "批量参数调整". Load and SaveSettings use the same strings.
        /// </summary>
        public string model
        {
            get
            {
                // With no mode radio checked, the fallback is "固定变径".
                string result = "固定变径";
                if (tabControl.SelectedTab.Text == "0度")
                {
                    if (rdoFixedReducerAt0.Checked)
                    {
                        result = "固定变径";
                    }
                    else if (rdoOffsetAt0.Checked)
                    {
                        result = "偏移";
                    }
                    else if (rdoThreeSideAt0.Checked)
                    {
                        result = "三边变径";
                    }
                    else if (rdoBatchAdjustSJ.Checked)
                    {
                        result = "批量参数调整";
                    }
                }
                else if (rdoFixedReducerAt45.Checked)
                {
                    result = "固定变径";
                }
                else if (rdoOffsetAt45.Checked)
                {
                    result = "偏移";
                }
                else if (rdoTwoSideAt45.Checked)
                {
                    result = "两边变径";
                }
                else if (rdoBatchAdjustPY.Checked)
                {
                    result = "批量参数调整";
                }
                return result;
            }
            set
            {
            }
        }

        /// <summary>
        /// Which adjustment the commands of 011 run: "PIANYI" (a vertical offset by distance) on the
        /// 0度 tab, the only tab distance reads; on any other tab the tab's mode name (model).
        /// </summary>
        public string SJORPY
        {
            get { return tabControl.SelectedTab.Text == "0度" ? "PIANYI" : model; }
        }

        /// <summary>
        /// Text of the selected tab, "0度" or "45度".
        /// </summary>
        public string ActiveTabName
        {
            get
            {
                return tabControl.SelectedTab.Text;
            }
            set
            {
            }
        }

        /// <summary>
        /// Win32 call that injects a key press or release into the system input stream; used here
        /// only for the Esc key.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(System.Byte bVk, System.Byte bScan, System.Int32 dwFlags, System.Int32 dwExtraInfo);

        /// <summary>
        /// ANSI SendMessage, used only to send WM_SETFOCUS (0x0007) to the host window.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(System.IntPtr hwnd,                                 // handle to destination window　　
            int wMsg,                                                                            // message　　
            System.IntPtr wParam,                                                                // first message parameter　　
            System.IntPtr lParam                                                                 // second message parameter　　　
        );

        /// <summary>
        /// Tells the host window it has focus, then injects a full Esc keystroke. Callers that care
        /// about the source set EscFlag before calling; FormClosed does not.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void keybd_eventRvtCloseBaseForm()
        {
            // 27 is the Windows virtual-key code VK_ESCAPE; flag 0 is a press and KEYEVENTF_KEYUP
            // (0x0002) a release.
            byte bVk_ESCAPE = 27;   // [ESC] key
            int dwFlags_DOWN = 0x0000;
            int dwFlags_UP = 0x0002;

            int Command_SetFocus = 0x0007;
            // WM_SETFOCUS reaches the host window before the keystroke is injected.
            SendMessage(hWndRevit.Handle, Command_SetFocus, new System.IntPtr(0), new System.IntPtr(0));

            // Press followed by release, so the key is not left reported as held down.
            keybd_event(bVk_ESCAPE, 0, dwFlags_DOWN, 0);
            keybd_event(bVk_ESCAPE, 0, dwFlags_UP, 0);
        }

        /// <summary>
        /// Sends only WM_SETFOCUS to the host window, with no keystroke; used when the mouse or
        /// focus leaves the form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetRvtFocus()
        {
            int Command_SetFocus = 0x0007;
            SendMessage(hWndRevit.Handle, Command_SetFocus, new System.IntPtr(0), new System.IntPtr(0));
        }

        /// <summary>
        /// Builds the controls, marks Esc as user-originated by default and compiles the angle
        /// patterns; saved choices are applied only later, in Load.
        /// </summary>
        public FormRoundBeamUseHand(double angle = Math.PI / 2.0, HYWindowHandle handle = null)
        {
            InitializeComponent();
            this.EscFlag = true;
            this.userSetting = new HVACUserSetting();
            this.angleRegex = new Regex(@"-?[0-9]*\.?[0-9]+");
            this.angleInputRegex = new Regex(@"-?[0-9]*\.?[0-9]+");
            // Closing sends Esc to Revit's window: without a handle given, Revit's main window.
            this.hWndRevit = handle ?? new HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            this.angle = angle;
            new HYProcessTools().ShowInTaskbarChange(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormReverseBuilder_Load(object sender, System.EventArgs e)
        {
            base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // KeyPreview lets the form's KeyPress handler see Esc before the focused control does.
            this.KeyPreview = true;
            // Static flag shared with MoveDirectionJigUtil: false while the form is open, set true
            // again in FormClosing.
            DuctSideAirVent.MoveDirectionJigUtil.IsUserFormClickX = false;
            // Until the end of Load, the Checked and SelectedIndex changes below still run their
            // handlers (preview images, enabling) but send no Esc.
            this.IsFormLoading = true;

            // angle is read through its getter, which looks at the radio buttons. A match
            // preselects the same angle on both tabs and disables both custom boxes, though slots
            // 7 and 8 below can still replace the choice.
            if (this.angle == Math.PI / 2.0)
            {
                rdoAngle90At0.Checked = true;
                rdoAngle90At45.Checked = true;

                txtCustomAngleAt45.Enabled = false;

                txtCustomAngleAt0.Enabled = false;
            }
            else if (this.angle == Math.PI / 6.0)
            {
                rdoAngle30At0.Checked = true;
                rdoAngle30At45.Checked = true;

                txtCustomAngleAt45.Enabled = false;
                txtCustomAngleAt0.Enabled = false;
            }

            // Slots 0-2 hold distance, custom angle and mode of the 0度 tab, and 3-5 the same for
            // 45度. Slot 6 is the active tab, 7 and 8 the angle choices of the 45度 and 0度 tabs, 9
            // and 10 the dimension flags and 11 the direction. The array must hold at least 12
            // entries, or indexing throws.
            string[] text = userSetting.GetpianyishengjiangText();

            this.txtDistanceAt0.Text = text[0];
            // Tag starts as the saved distance so the restore handlers have a value to put back.
            this.txtDistanceAt0.Tag = text[0];

            this.txtCustomAngleAt0.Text = text[1];
            // Checking a mode radio runs its CheckedChanged handler, which loads the matching
            // preview image; any unknown text selects the fixed reducer.
            if (text[2] == "偏移")
            {
                this.rdoOffsetAt0.Checked = true;
            }
            else if (text[2] == "三边变径")
            {
                this.rdoThreeSideAt0.Checked = true;
            }
            else if (text[2] == "批量参数调整")
            {
                this.rdoBatchAdjustSJ.Checked = true;
            }
            else
            {
                this.rdoFixedReducerAt0.Checked = true;
            }

            txtDistanceAt45.Text = text[3];
            txtCustomAngleAt45.Text = text[4];
            if (text[5] == "偏移")
            {
                rdoOffsetAt45.Checked = true;
            }
            else if (text[5] == "两边变径")
            {
                rdoTwoSideAt45.Checked = true;
            }
            else if (text[5] == "批量参数调整")
            {
                this.rdoBatchAdjustPY.Checked = true;
            }
            else
            {
                rdoFixedReducerAt45.Checked = true;
            }
            // The buttons are set here as well, because selecting index 0 when it is already
            // selected raises no SelectedIndexChanged. Any value other than "0度" opens the second
            // tab.
            if (text[6] == "0度")
            {
                tabControl.SelectedIndex = 0;
                this.AcceptButton = btnOkAt0;
                this.CancelButton = btnCancelAt0;
            }
            else
            {
                tabControl.SelectedIndex = 1;
                this.AcceptButton = btnOkAt45;
                this.CancelButton = btnCancelAt45;
            }

            // Angle slot mapping, mirrored in SaveSettings: "" or "分18等份" to 90, "分4等份" to 15,
            // "分6等份" to 30, "分8等份" to 45, "分12等份" to 60, "自定义" to custom. Any other text leaves
            // the earlier choice in place.
            if (text[7] == "")
            {
                rdoAngle90At45.Checked = true;
            }
            else if (text[7] == "分4等份")
            {
                rdoAngle15At45.Checked = true;
            }
            else if (text[7] == "分6等份")
            {
                rdoAngle30At45.Checked = true;
            }
            else if (text[7] == "分8等份")
            {
                rdoAngle45At45.Checked = true;
            }
            else if (text[7] == "分12等份")
            {
                rdoAngle60At45.Checked = true;
            }
            else if (text[7] == "分18等份")
            {
                rdoAngle90At45.Checked = true;
            }
            else if (text[7] == "自定义")
            {
                rdoCustomAngleAt45.Checked = true;
            }

            // Same mapping, for the 0度 tab's slot 8.
            if (text[8] == "")
            {
                rdoAngle90At0.Checked = true;
            }
            else if (text[8] == "分4等份")
            {
                rdoAngle15At0.Checked = true;
            }
            else if (text[8] == "分6等份")
            {
                rdoAngle30At0.Checked = true;
            }
            else if (text[8] == "分8等份")
            {
                rdoAngle45At0.Checked = true;
            }
            else if (text[8] == "分12等份")
            {
                rdoAngle60At0.Checked = true;
            }
            else if (text[8] == "分18等份")
            {
                rdoAngle90At0.Checked = true;
            }
            else if (text[8] == "自定义")
            {
                rdoCustomAngleAt0.Checked = true;
            }

            // Only the exact text "带量度尺寸" checks the box; an empty or null slot, as SaveSettings
            // leaves for an unchecked box, clears it.
            if (text[9] == "带量度尺寸")
            {
                chkDimensionAt0.Checked = true;
            }
            else
            {
                chkDimensionAt0.Checked = false;
            }

            if (text[10] == "带量度尺寸")
            {
                chkDimensionAt45.Checked = true;
            }
            else
            {
                chkDimensionAt45.Checked = false;
            }

            // Only "水平方向距离" selects the negative direction; anything else, including the "带量度尺寸"
            // SaveSettings writes for the positive case, selects positive.
            if (text[11] == "水平方向距离")
            {
                rdoNegativeDirection.Checked = true;
            }
            else
            {
                rdoPositiveDirection.Checked = true;
            }

            // From here on, changes are user actions and send Esc to the host.
            this.IsFormLoading = false;
        }

        /// <summary>
        /// Loads name + ".png" from the product resource folder; Image.FromFile throws
        /// FileNotFoundException when the file is absent, and each call creates a new Image.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Drawing.Image LoadImage(string name) => System.Drawing.Image.FromFile(System.IO.Path.Combine(WelviVio.LIB.Product.ResLocation, name + ".png"));

        /// <summary>
        /// Shows the preview for the 0度 tab's checked mode and enables the dimension checkbox only
        /// for fixed reducer and offset; with no mode checked nothing changes. Called from each
        /// mode radio's CheckedChanged and from the OK handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateModeAt0()
        {
            if (rdoFixedReducerAt0.Checked)
            {
                this.model = "固定变径";
                this.chkDimensionAt0.Enabled = true;
                this.picPreviewAt0.Image = this.LoadImage("45DU_gdbj");
            }
            else if (rdoOffsetAt0.Checked)
            {
                this.model = "偏移";
                this.chkDimensionAt0.Enabled = true;
                this.picPreviewAt0.Image = this.LoadImage("45DU_pcbj");
            }
            else if (rdoThreeSideAt0.Checked)
            {
                this.model = "三边变径";
                this.chkDimensionAt0.Enabled = false;
                this.picPreviewAt0.Image = this.LoadImage("45DU_sbbj");
            }
            else if (rdoBatchAdjustSJ.Checked)
            {
                this.model = "批量参数调整";
                this.chkDimensionAt0.Enabled = false;
                this.picPreviewAt0.Image = this.LoadImage("45DU_批量参数调整");
            }
        }

        /// <summary>
        /// Same as UpdateModeAt0 for the 45度 tab, where the two-side mode takes the place of
        /// three-side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateModeAt45()
        {
            if (rdoFixedReducerAt45.Checked)
            {
                this.model = "固定变径";
                this.chkDimensionAt45.Enabled = true;
                this.picPreviewAt45.Image = this.LoadImage("90DU_gdbj");
            }
            else if (rdoOffsetAt45.Checked)
            {
                this.model = "偏移";
                this.chkDimensionAt45.Enabled = true;
                this.picPreviewAt45.Image = this.LoadImage("90DU_pcbj");
            }
            else if (rdoTwoSideAt45.Checked)
            {
                this.model = "两边变径";
                this.chkDimensionAt45.Enabled = false;
                this.picPreviewAt45.Image = this.LoadImage("90DU_lbbj");
            }
            else if (rdoBatchAdjustPY.Checked)
            {
                this.model = "批量参数调整";
                this.chkDimensionAt45.Enabled = false;
                this.picPreviewAt45.Image = this.LoadImage("90DU_批量参数调整");
            }
        }

        /// <summary>
        /// Walks the 0度 angle radios in the same order as the angle getter. For the custom option
        /// it enables the box and converts degrees with π/180, so 30 gives π/6 ≈ 0.5236. An empty
        /// box shows a message instead, and non-numeric text makes double.Parse throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateAngleAt0()
        {
            if (rdoAngle15At0.Checked)
            {
                this.angle = Math.PI / 12.0;
            }
            else if (rdoAngle30At0.Checked)
            {
                this.angle = Math.PI / 6.0;
            }
            else if (rdoAngle45At0.Checked)
            {
                this.angle = Math.PI / 4.0;
            }
            else if (rdoAngle60At0.Checked)
            {
                this.angle = Math.PI / 3.0;
            }
            else if (rdoAngle90At0.Checked)
            {
                this.angle = Math.PI / 2.0;
            }
            else if (rdoCustomAngleAt0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = true;
                if (this.txtCustomAngleAt0.Text != "")
                {
                    this.angle = Math.PI / 180 * double.Parse(this.txtCustomAngleAt0.Text.ToString());
                }
                else
                {
                    BelbeTec.Show("自定义角度不能为空！");
                }
            }
        }

        /// <summary>
        /// Same walk for the 45度 tab; this version leaves the custom box's Enabled state unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateAngleAt45()
        {
            if (rdoAngle15At45.Checked)
            {
                this.angle = Math.PI / 12.0;
            }
            else if (rdoAngle30At45.Checked)
            {
                this.angle = Math.PI / 6.0;
            }
            else if (rdoAngle45At45.Checked)
            {
                this.angle = Math.PI / 4.0;
            }
            else if (rdoAngle60At45.Checked)
            {
                this.angle = Math.PI / 3.0;
            }
            else if (rdoAngle90At45.Checked)
            {
                this.angle = Math.PI / 2.0;
            }
            else if (rdoCustomAngleAt45.Checked)
            {
                if (this.txtCustomAngleAt45.Text != "")
                {
                    this.angle = Math.PI / 180 * double.Parse(this.txtCustomAngleAt45.Text.ToString());
                }
                else
                {
                    BelbeTec.Show("自定义角度不能为空！");
                }
            }
        }

        /// <summary>
        /// Builds the same 12-slot array Load reads and writes it through userSetting. Runs on a
        /// successful OK and again in FormClosed, so the last state is stored however the form
        /// closes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveSettings()
        {
            string[] text = new string[12];
            text[0] = txtDistanceAt0.Text;
            text[1] = txtCustomAngleAt0.Text;
            // Any mode other than the three listed is stored as "偏移".
            if (rdoFixedReducerAt0.Checked)
            {
                text[2] = "固定变径";
            }
            else if (rdoThreeSideAt0.Checked)
            {
                text[2] = "三边变径";
            }
            else if (rdoBatchAdjustSJ.Checked)
            {
                text[2] = "批量参数调整";
            }
            else
            {
                text[2] = "偏移";
            }

            text[3] = txtDistanceAt45.Text;
            text[4] = txtCustomAngleAt45.Text;
            if (rdoFixedReducerAt45.Checked)
            {
                text[5] = "固定变径";
            }
            else if (rdoTwoSideAt45.Checked)
            {
                text[5] = "两边变径";
            }
            else if (rdoBatchAdjustPY.Checked)
            {
                text[5] = "批量参数调整";
            }
            else
            {
                text[5] = "偏移";
            }

            // Stored by index: slot 6 is "0度" for the first tab and "45度" for any other.
            if (tabControl.SelectedIndex == 0)
            {
                text[6] = "0度";
            }
            else
            {
                text[6] = "45度";
            }

            // Angle slots use the labels Load maps back; with no radio checked the slot stays
            // null.
            if (rdoAngle15At45.Checked)
            {
                text[7] = "分4等份";
            }
            else if (rdoAngle30At45.Checked)
            {
                text[7] = "分6等份";
            }
            else if (rdoAngle45At45.Checked)
            {
                text[7] = "分8等份";
            }
            else if (rdoAngle60At45.Checked)
            {
                text[7] = "分12等份";
            }
            else if (rdoAngle90At45.Checked)
            {
                text[7] = "分18等份";
            }
            else if (rdoCustomAngleAt45.Checked)
            {
                text[7] = "自定义";
            }

            if (rdoAngle15At0.Checked)
            {
                text[8] = "分4等份";
            }
            else if (rdoAngle30At0.Checked)
            {
                text[8] = "分6等份";
            }
            else if (rdoAngle45At0.Checked)
            {
                text[8] = "分8等份";
            }
            else if (rdoAngle60At0.Checked)
            {
                text[8] = "分12等份";
            }
            else if (rdoAngle90At0.Checked)
            {
                text[8] = "分18等份";
            }
            else if (rdoCustomAngleAt0.Checked)
            {
                text[8] = "自定义";
            }

            // An unchecked box leaves slot 9, like slot 10 below, null, which Load reads as
            // unchecked.
            if (this.chkDimensionAt0.Checked)
            {
                text[9] = "带量度尺寸";
            }

            if (this.chkDimensionAt45.Checked)
            {
                text[10] = "带量度尺寸";
            }

            // Slot 11 records the direction: "水平方向距离" for negative, "带量度尺寸" for positive.
            if (this.rdoNegativeDirection.Checked)
            {
                text[11] = "水平方向距离";
            }
            else
            {
                text[11] = "带量度尺寸";
            }
            userSetting.WritepianyishengjiangText(text);
        } //此名称：写入偏移升降的值到hvac接口

        /// <summary>
        /// Acts only while the 45度 tab is selected. After the checks it saves the settings and sets
        /// DialogResult to OK, which closes a modally shown form; any failed check leaves the form
        /// open with a message.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnOkAt45_Click(object sender, System.EventArgs e)
        {
            // ^[0-9]*$ accepts only digits or an empty box, so "12.5", "-3" and " 5" are rejected,
            // while "0" passes here.
            if (!System.Text.RegularExpressions.Regex.IsMatch(txtDistanceAt45.Text, "^[0-9]*$"))
            {
                System.Windows.Forms.MessageBox.Show("只能输入大于0的整数", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtDistanceAt45.Focus();
                return;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(txtCustomAngleAt45.Text, "^[0-9]*$"))
            {
                System.Windows.Forms.MessageBox.Show("只能输入大于0的整数", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtCustomAngleAt45.Focus();
                return;
            }

            // A custom angle must be present and at least 0.1; after the digits-only check, only
            // zero values such as "0" or "00" fall below that.
            if (tabControl.SelectedIndex == 1)
            {
                if (rdoCustomAngleAt45.Checked)
                {
                    if (txtCustomAngleAt45.Text == "")
                    {
                        BelbeTec.Show("自定义角度不能为空！");
                        return;
                    }
                    if (System.Convert.ToDouble(txtCustomAngleAt45.Text.Trim()) < 0.1)
                    {
                        System.Windows.Forms.MessageBox.Show("角度不能设置为0度", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                // An empty distance box stops the OK with a message.
                if (txtDistanceAt45.Text != "")
                {
                    UpdateModeAt45();

                    this.ActiveTabName = "45度";

                    UpdateAngleAt45();

                    this.distance = double.Parse(txtDistanceAt45.Text) / 304.8;

                    SaveSettings();
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    BelbeTec.Show("自定义角度不能为空！");
                }
            }
        } //确定 【45度】

        /// <summary>
        /// Counterpart for the 0度 tab. The digits-only check keeps the distance text unsigned; its
        /// sign comes from the direction radios, which the distance getter applies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnOkAt0_Click(object sender, System.EventArgs e)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(txtDistanceAt0.Text, "^[0-9]*$"))
            {
                System.Windows.Forms.MessageBox.Show("只能输入大于0的整数", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtDistanceAt0.Focus();
                return;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(txtCustomAngleAt0.Text, "^[0-9]*$"))
            {
                System.Windows.Forms.MessageBox.Show("只能输入大于0的整数", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtCustomAngleAt0.Focus();
                return;
            }

            if (tabControl.SelectedIndex == 0)
            {
                if (rdoCustomAngleAt0.Checked)
                {
                    if (txtCustomAngleAt0.Text == "")
                    {
                        BelbeTec.Show("自定义角度不能为空！");
                        return;
                    }
                    if (System.Convert.ToDouble(txtCustomAngleAt0.Text.Trim()) < 0.1)
                    {
                        System.Windows.Forms.MessageBox.Show("角度不能设置为0度", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                if (txtDistanceAt0.Text != "")
                {
                    UpdateModeAt0();

                    this.ActiveTabName = "0度";

                    UpdateAngleAt0();

                    this.distance = double.Parse(txtDistanceAt0.Text) / 304.8;

                    if (rdoNegativeDirection.Checked)
                    {
                        this.distance = -this.distance;
                    }

                    // Settings are saved before DialogResult closes the form, and FormClosed then
                    // saves them again.
                    SaveSettings();

                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    BelbeTec.Show("平行距离不能为空！");
                }
            }
        } //确定 【0度】

        /// <summary>
        /// btnCancelAt45 also carries DialogResult.Cancel from the designer. Both cancel handlers
        /// just close the form, and FormClosing and FormClosed then reset the jig flag, save the
        /// settings and send Esc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCancelAt45_Click(object sender, System.EventArgs e)
        {
            this.Close();
        } //取消 【45度】

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnCancelAt0_Click(object sender, System.EventArgs e)
        {
            this.Close();
        } //取消 【0度】

        /// <summary>
        /// Enables the custom box only for the custom option and, outside Load, sends Esc to the
        /// host when this radio becomes checked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoCustomAngleAt45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt45Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoCustomAngleAt45.Checked);
        }

        /// <summary>
        /// Disables the custom angle box for any preset radio and enables it for the custom one;
        /// with no radio checked its state is left as it is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCustomAngleAt0Enabled()
        {
            if (rdoAngle15At0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = false;
            }
            else if (rdoAngle30At0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = false;
            }
            else if (rdoAngle45At0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = false;
            }
            else if (rdoAngle60At0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = false;
            }
            else if (rdoAngle90At0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = false;
            }
            else if (rdoCustomAngleAt0.Checked)
            {
                this.txtCustomAngleAt0.Enabled = true;
            }
        }

        /// <summary>
        /// Same rule for the 45度 tab's custom box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCustomAngleAt45Enabled()
        {
            if (rdoAngle15At45.Checked)
            {
                this.txtCustomAngleAt45.Enabled = false;
            }
            else if (rdoAngle30At45.Checked)
            {
                this.txtCustomAngleAt45.Enabled = false;
            }
            else if (rdoAngle45At45.Checked)
            {
                this.txtCustomAngleAt45.Enabled = false;
            }
            else if (rdoAngle60At45.Checked)
            {
                this.txtCustomAngleAt45.Enabled = false;
            }
            else if (rdoAngle90At45.Checked)
            {
                this.txtCustomAngleAt45.Enabled = false;
            }
            else if (rdoCustomAngleAt45.Checked)
            {
                this.txtCustomAngleAt45.Enabled = true;
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the radio being unchecked and for the one being checked.
        /// The isChecked test makes one switch, such as 30 to 45 degrees, send a single Esc from
        /// the 45 handler. EscFlag is set false first so this Esc can be told apart from one the
        /// user typed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CloseRevitPromptOnChange(bool isLoading, bool isChecked)
        {
            if (isLoading == false && isChecked)
            {
                this.EscFlag = false;
                this.keybd_eventRvtCloseBaseForm();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoCustomAngleAt0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt0Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoCustomAngleAt0.Checked);
        }

        /// <summary>
        /// Each preset angle handler refreshes the custom box and passes its own Checked state, so
        /// only the radio that becomes checked triggers an Esc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle15At0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt0Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle15At0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle30At0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt0Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle30At0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle45At0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt0Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle45At0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle60At0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt0Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle60At0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle90At0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt0Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle90At0.Checked);
        }

        /// <summary>
        /// The 45度 tab's preset angle handlers follow the same pattern, using
        /// UpdateCustomAngleAt45Enabled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle15At45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt45Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle15At45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle30At45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt45Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle30At45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle45At45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt45Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle45At45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle60At45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt45Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle60At45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoAngle90At45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateCustomAngleAt45Enabled();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoAngle90At45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtCustomAngleAt0_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Runs after the box loses focus and passes validation. Text with no number in it gets one
        /// message and a value above 90 degrees another; either way focus returns to the box with
        /// its text selected for retyping. No lower limit is checked here; the OK handler rejects
        /// zero.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtCustomAngleAt0_Validated(object sender, System.EventArgs e)
        {
            if (!angleInputRegex.IsMatch(txtCustomAngleAt0.Text))
            {
                BelbeTec.Show("请输入数字");
                txtCustomAngleAt0.Focus();
                txtCustomAngleAt0.SelectAll();
                return;
            }
            else if (angleRegex.IsMatch(txtCustomAngleAt0.Text) && System.Convert.ToDouble(txtCustomAngleAt0.Text.Trim()) > 90.0)
            {
                BelbeTec.Show("偏移角度不能大于90度");
                txtCustomAngleAt0.Focus();
                txtCustomAngleAt0.SelectAll();
                return;
            }
        }

        /// <summary>
        /// Same checks for the 45度 custom box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtCustomAngleAt45_Validated(object sender, System.EventArgs e)
        {
            if (!angleInputRegex.IsMatch(txtCustomAngleAt45.Text))
            {
                BelbeTec.Show("请输入数字");
                txtCustomAngleAt45.Focus();
                txtCustomAngleAt45.SelectAll();
                return;
            }
            else if (angleRegex.IsMatch(txtCustomAngleAt45.Text) && System.Convert.ToDouble(txtCustomAngleAt45.Text.Trim()) > 90.0)
            {
                BelbeTec.Show("偏移角度不能大于90度");
                txtCustomAngleAt45.Focus();
                txtCustomAngleAt45.SelectAll();
                return;
            }
        }

        /// <summary>
        /// Each 45度 mode radio refreshes that tab's preview and checkbox state, then sends Esc
        /// outside Load if it is the newly checked one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoFixedReducerAt45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt45();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoFixedReducerAt45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoOffsetAt45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt45();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoOffsetAt45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoTwoSideAt45_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt45();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoTwoSideAt45.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoBatchAdjustPY_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt45();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoBatchAdjustPY.Checked);
        }

        /// <summary>
        /// The 0度 tab's mode handlers follow the same pattern through UpdateModeAt0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoFixedReducerAt0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt0();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoFixedReducerAt0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoOffsetAt0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt0();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoOffsetAt0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoThreeSideAt0_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt0();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoThreeSideAt0.Checked);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rdoBatchAdjustSJ_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateModeAt0();
            CloseRevitPromptOnChange(this.IsFormLoading, rdoBatchAdjustSJ.Checked);
        }

        /// <summary>
        /// Points AcceptButton and CancelButton at the buttons of the tab now shown, so Enter and
        /// Esc act on that tab; outside Load it also sends Esc to the host with EscFlag false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.tabControl.SelectedIndex == 0)
            {
                this.AcceptButton = btnOkAt0;
                this.CancelButton = btnCancelAt0;
            }
            else
            {
                this.AcceptButton = btnOkAt45;
                this.CancelButton = btnCancelAt45;
            }

            if (!this.IsFormLoading)
            {
                this.EscFlag = false;
                this.keybd_eventRvtCloseBaseForm();
            }
        }

        /// <summary>
        /// Puts the saved distance back first if the box is empty or shows a prompt string, so
        /// SaveSettings stores a real value. Then it saves the settings and sends Esc to the host,
        /// leaving EscFlag as it was.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormRoundBeamUseHand_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (txtDistanceAt0.Text == "" || txtDistanceAt0.Text == "请输入数值" || txtDistanceAt0.Text == "请选择一个选项")
            {
                // Tag holds the last accepted text, set in Load or by the else branch of these
                // handlers.
                txtDistanceAt0.Text = txtDistanceAt0.Tag.ToString();
            }
            else
            {
                txtDistanceAt0.Tag = txtDistanceAt0.Text;
            }

            SaveSettings();

            // Esc goes to the host even when an OK button closed the form.
            keybd_eventRvtCloseBaseForm();
        } // 注释：窗口关闭时保存

        /// <summary>
        /// Applies the same distance restore, then hands focus to the host window when the cursor
        /// is outside the form and keeps it on the form otherwise.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormRoundBeamUseHand_MouseLeave(object sender, System.EventArgs e)
        {
            if (txtDistanceAt0.Text == "" || txtDistanceAt0.Text == "请输入数值" || txtDistanceAt0.Text == "请选择一个选项")
            {
                txtDistanceAt0.Text = txtDistanceAt0.Tag.ToString();
            }
            else
            {
                txtDistanceAt0.Tag = txtDistanceAt0.Text;
            }

            // Location and Size of a top-level form are in screen coordinates, the same space as
            // Cursor.Position.
            var rect = new Rectangle(this.Location, this.Size);

            if (!rect.Contains(Cursor.Position))
            {
                this.SetRvtFocus();
            }
            else
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Keeps the box from staying empty: deleting "500" one key at a time stores "50" and then
        /// "5" in Tag, and when the text becomes "" it is set back to "5". Setting Text here raises
        /// TextChanged again, which takes the else branch and stops.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtDistanceAt0_TextChanged(object sender, System.EventArgs e)
        {
            if (txtDistanceAt0.Text == "" || txtDistanceAt0.Text == "请输入数值" || txtDistanceAt0.Text == "请选择一个选项")
            {
                txtDistanceAt0.Text = txtDistanceAt0.Tag.ToString();
            }
            else
            {
                txtDistanceAt0.Tag = txtDistanceAt0.Text;
            }
        }

        /// <summary>
        /// Same restore when the mouse leaves the distance box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtDistanceAt0_MouseLeave(object sender, System.EventArgs e)
        {
            if (txtDistanceAt0.Text == "" || txtDistanceAt0.Text == "请输入数值" || txtDistanceAt0.Text == "请选择一个选项")
            {
                txtDistanceAt0.Text = txtDistanceAt0.Tag.ToString();
            }
            else
            {
                txtDistanceAt0.Tag = txtDistanceAt0.Text;
            }
        }

        /// <summary>
        /// Same restore when keyboard focus leaves the distance box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtDistanceAt0_Leave(object sender, System.EventArgs e)
        {
            if (txtDistanceAt0.Text == "" || txtDistanceAt0.Text == "请输入数值" || txtDistanceAt0.Text == "请选择一个选项")
            {
                txtDistanceAt0.Text = txtDistanceAt0.Tag.ToString();
            }
            else
            {
                txtDistanceAt0.Tag = txtDistanceAt0.Text;
            }
        }

        /// <summary>
        /// Restores the distance and hands focus to the host window when focus leaves the form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormRoundBeamUseHand_Leave(object sender, System.EventArgs e)
        {
            if (txtDistanceAt0.Text == "" || txtDistanceAt0.Text == "请输入数值" || txtDistanceAt0.Text == "请选择一个选项")
            {
                txtDistanceAt0.Text = txtDistanceAt0.Tag.ToString();
            }
            else
            {
                txtDistanceAt0.Tag = txtDistanceAt0.Text;
            }
            SetRvtFocus();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormRoundBeamUseHand_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// KeyPreview routes keys here first. Character 27 is Esc, which marks EscFlag as
        /// user-originated and forwards Esc to the host window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormRoundBeamUseHand_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                this.EscFlag = true;
                this.keybd_eventRvtCloseBaseForm();
            };
        }

        /// <summary>
        /// Raised before FormClosed when the form closes, whether through Close, DialogResult or
        /// the title bar; sets the shared jig flag back to true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormRoundBeamUseHand_FormClosing(object sender, FormClosingEventArgs e)
        {
            DuctSideAirVent.MoveDirectionJigUtil.IsUserFormClickX = true;
        }

        /// <summary>
        /// Releases the designer container only when called through Dispose rather than from a
        /// finalizer, then lets the base form clean up.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: two tab pages, each with a distance group, an angle group of five
        /// presets plus a custom box, and a mode group with a preview picture and dimension
        /// checkbox. It also wires the change, click, validation and form events handled above.
        /// Both OK and Cancel buttons, both batch-adjust radios and txtDistanceAt45 start hidden,
        /// and the direction radios and dimension checkboxes get no handlers; they are read only
        /// when needed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.tabPageAt0 = new TabPage();
            this.grpModeAt0 = new HYControls.HYGroupBoxBlackSide();
            this.rdoBatchAdjustSJ = new RadioButton();
            this.rdoFixedReducerAt0 = new RadioButton();
            this.rdoThreeSideAt0 = new RadioButton();
            this.btnCancelAt0 = new Button();
            this.btnOkAt0 = new Button();
            this.chkDimensionAt0 = new CheckBox();
            this.rdoOffsetAt0 = new RadioButton();
            this.picPreviewAt0 = new PictureBox();
            this.grpDistanceAt0 = new HYControls.HYGroupBoxBlackSide();
            this.rdoNegativeDirection = new RadioButton();
            this.rdoPositiveDirection = new RadioButton();
            this.txtDistanceAt0 = new HYTextBox();
            this.lblDistanceAt0 = new Label();
            this.lblHintAt0 = new Label();
            this.grpAngleAt0 = new HYControls.HYGroupBoxBlackSide();
            this.txtCustomAngleAt0 = new HYTextBox();
            this.rdoCustomAngleAt0 = new RadioButton();
            this.rdoAngle90At0 = new RadioButton();
            this.rdoAngle60At0 = new RadioButton();
            this.rdoAngle45At0 = new RadioButton();
            this.rdoAngle30At0 = new RadioButton();
            this.rdoAngle15At0 = new RadioButton();
            this.tabPageAt45 = new TabPage();
            this.grpDistanceAt45 = new HYControls.HYGroupBoxBlackSide();
            this.txtDistanceAt45 = new HYTextBox();
            this.lblDistanceAt45 = new Label();
            this.lblHintAt45 = new Label();
            this.grpModeAt45 = new HYControls.HYGroupBoxBlackSide();
            this.rdoBatchAdjustPY = new RadioButton();
            this.picPreviewAt45 = new PictureBox();
            this.btnCancelAt45 = new Button();
            this.rdoTwoSideAt45 = new RadioButton();
            this.btnOkAt45 = new Button();
            this.rdoFixedReducerAt45 = new RadioButton();
            this.chkDimensionAt45 = new CheckBox();
            this.rdoOffsetAt45 = new RadioButton();
            this.grpAngleAt45 = new HYControls.HYGroupBoxBlackSide();
            this.txtCustomAngleAt45 = new HYTextBox();
            this.rdoCustomAngleAt45 = new RadioButton();
            this.rdoAngle90At45 = new RadioButton();
            this.rdoAngle60At45 = new RadioButton();
            this.rdoAngle45At45 = new RadioButton();
            this.rdoAngle30At45 = new RadioButton();
            this.rdoAngle15At45 = new RadioButton();
            this.tabControl.SuspendLayout();
            this.tabPageAt0.SuspendLayout();
            this.grpModeAt0.SuspendLayout();
            ((ISupportInitialize)this.picPreviewAt0).BeginInit();
            this.grpDistanceAt0.SuspendLayout();
            this.grpAngleAt0.SuspendLayout();
            this.tabPageAt45.SuspendLayout();
            this.grpDistanceAt45.SuspendLayout();
            this.grpModeAt45.SuspendLayout();
            ((ISupportInitialize)this.picPreviewAt45).BeginInit();
            this.grpAngleAt45.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageAt0);
            this.tabControl.Controls.Add(this.tabPageAt45);
            this.tabControl.Location = new Point(1, 10);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(342, 274);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageAt0
            // 
            this.tabPageAt0.Controls.Add(this.grpModeAt0);
            this.tabPageAt0.Controls.Add(this.grpDistanceAt0);
            this.tabPageAt0.Controls.Add(this.grpAngleAt0);
            this.tabPageAt0.Location = new Point(4, 22);
            this.tabPageAt0.Name = "tabPageAt0";
            this.tabPageAt0.Padding = new Padding(3);
            this.tabPageAt0.Size = new Size(334, 248);
            this.tabPageAt0.TabIndex = 0;
            this.tabPageAt0.Text = "0度";
            this.tabPageAt0.UseVisualStyleBackColor = true;
            // 
            // grpModeAt0
            // 
            this.grpModeAt0.Controls.Add(this.rdoBatchAdjustSJ);
            this.grpModeAt0.Controls.Add(this.rdoFixedReducerAt0);
            this.grpModeAt0.Controls.Add(this.rdoThreeSideAt0);
            this.grpModeAt0.Controls.Add(this.btnCancelAt0);
            this.grpModeAt0.Controls.Add(this.btnOkAt0);
            this.grpModeAt0.Controls.Add(this.chkDimensionAt0);
            this.grpModeAt0.Controls.Add(this.rdoOffsetAt0);
            this.grpModeAt0.Controls.Add(this.picPreviewAt0);
            this.grpModeAt0.Location = new Point(6, 141);
            this.grpModeAt0.Name = "grpModeAt0";
            this.grpModeAt0.Size = new Size(325, 103);
            this.grpModeAt0.TabIndex = 10;
            this.grpModeAt0.TabStop = false;
            this.grpModeAt0.Text = "";
            // 
            // rdoBatchAdjustSJ
            // 
            this.rdoBatchAdjustSJ.AutoSize = true;
            this.rdoBatchAdjustSJ.Location = new Point(115, 50);
            this.rdoBatchAdjustSJ.Name = "rdoBatchAdjustSJ";
            this.rdoBatchAdjustSJ.Size = new Size(77, 16);
            this.rdoBatchAdjustSJ.TabIndex = 12;
            this.rdoBatchAdjustSJ.TabStop = true;
            this.rdoBatchAdjustSJ.Text = "";
            this.rdoBatchAdjustSJ.UseVisualStyleBackColor = true;
            this.rdoBatchAdjustSJ.Visible = false;
            this.rdoBatchAdjustSJ.CheckedChanged += new EventHandler(this.rdoBatchAdjustSJ_CheckedChanged);
            // 
            // rdoFixedReducerAt0
            // 
            this.rdoFixedReducerAt0.AutoSize = true;
            this.rdoFixedReducerAt0.Location = new Point(14, 28);
            this.rdoFixedReducerAt0.Name = "rdoFixedReducerAt0";
            this.rdoFixedReducerAt0.Size = new Size(77, 16);
            this.rdoFixedReducerAt0.TabIndex = 5;
            this.rdoFixedReducerAt0.TabStop = true;
            this.rdoFixedReducerAt0.Text = "";
            this.rdoFixedReducerAt0.UseVisualStyleBackColor = true;
            this.rdoFixedReducerAt0.CheckedChanged += new EventHandler(this.rdoFixedReducerAt0_CheckedChanged);
            // 
            // rdoThreeSideAt0
            // 
            this.rdoThreeSideAt0.AutoSize = true;
            this.rdoThreeSideAt0.Location = new Point(14, 50);
            this.rdoThreeSideAt0.Name = "rdoThreeSideAt0";
            this.rdoThreeSideAt0.Size = new Size(77, 16);
            this.rdoThreeSideAt0.TabIndex = 11;
            this.rdoThreeSideAt0.TabStop = true;
            this.rdoThreeSideAt0.Text = "";
            this.rdoThreeSideAt0.UseVisualStyleBackColor = true;
            this.rdoThreeSideAt0.CheckedChanged += new EventHandler(this.rdoThreeSideAt0_CheckedChanged);
            // 
            // btnCancelAt0
            // 
            this.btnCancelAt0.Location = new Point(137, -1);
            this.btnCancelAt0.Name = "btnCancelAt0";
            this.btnCancelAt0.Size = new Size(49, 23);
            this.btnCancelAt0.TabIndex = 8;
            this.btnCancelAt0.Text = "";
            this.btnCancelAt0.UseVisualStyleBackColor = true;
            this.btnCancelAt0.Visible = false;
            this.btnCancelAt0.Click += new EventHandler(this.btnCancelAt0_Click);
            // 
            // btnOkAt0
            // 
            this.btnOkAt0.Location = new Point(82, -1);
            this.btnOkAt0.Name = "btnOkAt0";
            this.btnOkAt0.Size = new Size(49, 23);
            this.btnOkAt0.TabIndex = 7;
            this.btnOkAt0.Text = "";
            this.btnOkAt0.UseVisualStyleBackColor = true;
            this.btnOkAt0.Visible = false;
            this.btnOkAt0.Click += new EventHandler(this.btnOkAt0_Click);
            // 
            // chkDimensionAt0
            // 
            this.chkDimensionAt0.AutoSize = true;
            this.chkDimensionAt0.Location = new Point(14, 75);
            this.chkDimensionAt0.Name = "chkDimensionAt0";
            this.chkDimensionAt0.Size = new Size(78, 16);
            this.chkDimensionAt0.TabIndex = 9;
            this.chkDimensionAt0.Text = "";
            this.chkDimensionAt0.UseVisualStyleBackColor = true;
            // 
            // rdoOffsetAt0
            // 
            this.rdoOffsetAt0.AutoSize = true;
            this.rdoOffsetAt0.Location = new Point(115, 28);
            this.rdoOffsetAt0.Name = "rdoOffsetAt0";
            this.rdoOffsetAt0.Size = new Size(77, 16);
            this.rdoOffsetAt0.TabIndex = 6;
            this.rdoOffsetAt0.TabStop = true;
            this.rdoOffsetAt0.Text = "";
            this.rdoOffsetAt0.UseVisualStyleBackColor = true;
            this.rdoOffsetAt0.CheckedChanged += new EventHandler(this.rdoOffsetAt0_CheckedChanged);
            // 
            // picPreviewAt0
            // 
            this.picPreviewAt0.Location = new Point(219, 18);
            this.picPreviewAt0.Name = "picPreviewAt0";
            this.picPreviewAt0.Size = new Size(77, 77);
            this.picPreviewAt0.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picPreviewAt0.TabIndex = 4;
            this.picPreviewAt0.TabStop = false;
            // 
            // grpDistanceAt0
            // 
            this.grpDistanceAt0.Controls.Add(this.rdoNegativeDirection);
            this.grpDistanceAt0.Controls.Add(this.rdoPositiveDirection);
            this.grpDistanceAt0.Controls.Add(this.txtDistanceAt0);
            this.grpDistanceAt0.Controls.Add(this.lblDistanceAt0);
            this.grpDistanceAt0.Controls.Add(this.lblHintAt0);
            this.grpDistanceAt0.Location = new Point(6, 4);
            this.grpDistanceAt0.Name = "grpDistanceAt0";
            this.grpDistanceAt0.Size = new Size(325, 75);
            this.grpDistanceAt0.TabIndex = 10;
            this.grpDistanceAt0.TabStop = false;
            this.grpDistanceAt0.Text = "";
            // 
            // rdoNegativeDirection
            // 
            this.rdoNegativeDirection.AutoSize = true;
            this.rdoNegativeDirection.CheckAlign = ContentAlignment.MiddleRight;
            this.rdoNegativeDirection.Location = new Point(79, 20);
            this.rdoNegativeDirection.Name = "rdoNegativeDirection";
            this.rdoNegativeDirection.Size = new Size(47, 16);
            this.rdoNegativeDirection.TabIndex = 11;
            this.rdoNegativeDirection.TabStop = true;
            this.rdoNegativeDirection.Text = "";
            this.rdoNegativeDirection.UseVisualStyleBackColor = true;
            // 
            // rdoPositiveDirection
            // 
            this.rdoPositiveDirection.AutoSize = true;
            this.rdoPositiveDirection.CheckAlign = ContentAlignment.MiddleRight;
            this.rdoPositiveDirection.Location = new Point(14, 20);
            this.rdoPositiveDirection.Name = "rdoPositiveDirection";
            this.rdoPositiveDirection.Size = new Size(47, 16);
            this.rdoPositiveDirection.TabIndex = 10;
            this.rdoPositiveDirection.TabStop = true;
            this.rdoPositiveDirection.Text = "";
            this.rdoPositiveDirection.UseVisualStyleBackColor = true;
            // 
            // txtDistanceAt0
            // 
            this.txtDistanceAt0.DecimalPlaces = -1;
            this.txtDistanceAt0.Efficacious = -1;
            this.txtDistanceAt0.ImeMode = ImeMode.Disable;
            this.txtDistanceAt0.IsEmpty = false;
            this.txtDistanceAt0.IsInputMinus = false;
            this.txtDistanceAt0.IsInputPlus = false;
            this.txtDistanceAt0.IsInt = NumberType.Int;
            this.txtDistanceAt0.IsNumber = InputSelection.Number;
            this.txtDistanceAt0.IsPositive = SymbolSelect.Positive;
            this.txtDistanceAt0.IsRecord = false;
            this.txtDistanceAt0.IsRemoveZero = true;
            this.txtDistanceAt0.Location = new Point(239, 18);
            this.txtDistanceAt0.MostValue = new MostValue(0d, 0d);
            this.txtDistanceAt0.Name = "txtDistanceAt0";
            this.txtDistanceAt0.Prefix = "";
            this.txtDistanceAt0.Size = new Size(50, 21);
            this.txtDistanceAt0.TabIndex = 2;
            this.txtDistanceAt0.TextChanged += new EventHandler(this.txtDistanceAt0_TextChanged);
            this.txtDistanceAt0.Leave += new EventHandler(this.txtDistanceAt0_Leave);
            this.txtDistanceAt0.MouseLeave += new EventHandler(this.txtDistanceAt0_MouseLeave);
            // 
            // lblDistanceAt0
            // 
            this.lblDistanceAt0.AutoSize = true;
            this.lblDistanceAt0.Location = new Point(168, 22);
            this.lblDistanceAt0.Name = "lblDistanceAt0";
            this.lblDistanceAt0.Size = new Size(65, 12);
            this.lblDistanceAt0.TabIndex = 0;
            this.lblDistanceAt0.Text = "";
            // 
            // lblHintAt0
            // 
            this.lblHintAt0.AutoSize = true;
            this.lblHintAt0.Location = new Point(16, 48);
            this.lblHintAt0.Name = "lblHintAt0";
            this.lblHintAt0.Size = new Size(251, 12);
            this.lblHintAt0.TabIndex = 1;
            this.lblHintAt0.Text = "";
            // 
            // grpAngleAt0
            // 
            this.grpAngleAt0.Controls.Add(this.txtCustomAngleAt0);
            this.grpAngleAt0.Controls.Add(this.rdoCustomAngleAt0);
            this.grpAngleAt0.Controls.Add(this.rdoAngle90At0);
            this.grpAngleAt0.Controls.Add(this.rdoAngle60At0);
            this.grpAngleAt0.Controls.Add(this.rdoAngle45At0);
            this.grpAngleAt0.Controls.Add(this.rdoAngle30At0);
            this.grpAngleAt0.Controls.Add(this.rdoAngle15At0);
            this.grpAngleAt0.Location = new Point(6, 85);
            this.grpAngleAt0.Name = "grpAngleAt0";
            this.grpAngleAt0.Size = new Size(325, 50);
            this.grpAngleAt0.TabIndex = 3;
            this.grpAngleAt0.TabStop = false;
            this.grpAngleAt0.Text = "";
            // 
            // txtCustomAngleAt0
            // 
            this.txtCustomAngleAt0.DecimalPlaces = -1;
            this.txtCustomAngleAt0.Efficacious = -1;
            this.txtCustomAngleAt0.ImeMode = ImeMode.Disable;
            this.txtCustomAngleAt0.IsEmpty = true;
            this.txtCustomAngleAt0.IsInputMinus = false;
            this.txtCustomAngleAt0.IsInputPlus = false;
            this.txtCustomAngleAt0.IsInt = NumberType.Decimal;
            this.txtCustomAngleAt0.IsNumber = InputSelection.Number;
            this.txtCustomAngleAt0.IsPositive = SymbolSelect.Any;
            this.txtCustomAngleAt0.IsRecord = false;
            this.txtCustomAngleAt0.IsRemoveZero = false;
            this.txtCustomAngleAt0.Location = new Point(255, 18);
            this.txtCustomAngleAt0.MostValue = new MostValue(0d, 0d);
            this.txtCustomAngleAt0.Name = "txtCustomAngleAt0";
            this.txtCustomAngleAt0.Prefix = "";
            this.txtCustomAngleAt0.Size = new Size(50, 21);
            this.txtCustomAngleAt0.TabIndex = 9;
            this.txtCustomAngleAt0.TextChanged += new EventHandler(this.txtCustomAngleAt0_TextChanged);
            this.txtCustomAngleAt0.Validated += new EventHandler(this.txtCustomAngleAt0_Validated);
            // 
            // rdoCustomAngleAt0
            // 
            this.rdoCustomAngleAt0.AutoSize = true;
            this.rdoCustomAngleAt0.Location = new Point(229, 22);
            this.rdoCustomAngleAt0.Name = "rdoCustomAngleAt0";
            this.rdoCustomAngleAt0.Size = new Size(14, 13);
            this.rdoCustomAngleAt0.TabIndex = 8;
            this.rdoCustomAngleAt0.TabStop = true;
            this.rdoCustomAngleAt0.UseVisualStyleBackColor = true;
            this.rdoCustomAngleAt0.CheckedChanged += new EventHandler(this.rdoCustomAngleAt0_CheckedChanged);
            // 
            // rdoAngle90At0
            // 
            this.rdoAngle90At0.AutoSize = true;
            this.rdoAngle90At0.Location = new Point(186, 21);
            this.rdoAngle90At0.Name = "rdoAngle90At0";
            this.rdoAngle90At0.Size = new Size(35, 16);
            this.rdoAngle90At0.TabIndex = 7;
            this.rdoAngle90At0.TabStop = true;
            this.rdoAngle90At0.Text = "";
            this.rdoAngle90At0.UseVisualStyleBackColor = true;
            this.rdoAngle90At0.CheckedChanged += new EventHandler(this.rdoAngle90At0_CheckedChanged);
            // 
            // rdoAngle60At0
            // 
            this.rdoAngle60At0.AutoSize = true;
            this.rdoAngle60At0.Location = new Point(143, 21);
            this.rdoAngle60At0.Name = "rdoAngle60At0";
            this.rdoAngle60At0.Size = new Size(35, 16);
            this.rdoAngle60At0.TabIndex = 6;
            this.rdoAngle60At0.TabStop = true;
            this.rdoAngle60At0.Text = "";
            this.rdoAngle60At0.UseVisualStyleBackColor = true;
            this.rdoAngle60At0.CheckedChanged += new EventHandler(this.rdoAngle60At0_CheckedChanged);
            // 
            // rdoAngle45At0
            // 
            this.rdoAngle45At0.AutoSize = true;
            this.rdoAngle45At0.Location = new Point(100, 21);
            this.rdoAngle45At0.Name = "rdoAngle45At0";
            this.rdoAngle45At0.Size = new Size(35, 16);
            this.rdoAngle45At0.TabIndex = 5;
            this.rdoAngle45At0.TabStop = true;
            this.rdoAngle45At0.Text = "";
            this.rdoAngle45At0.UseVisualStyleBackColor = true;
            this.rdoAngle45At0.CheckedChanged += new EventHandler(this.rdoAngle45At0_CheckedChanged);
            // 
            // rdoAngle30At0
            // 
            this.rdoAngle30At0.AutoSize = true;
            this.rdoAngle30At0.Location = new Point(57, 21);
            this.rdoAngle30At0.Name = "rdoAngle30At0";
            this.rdoAngle30At0.Size = new Size(35, 16);
            this.rdoAngle30At0.TabIndex = 4;
            this.rdoAngle30At0.TabStop = true;
            this.rdoAngle30At0.Text = "";
            this.rdoAngle30At0.UseVisualStyleBackColor = true;
            this.rdoAngle30At0.CheckedChanged += new EventHandler(this.rdoAngle30At0_CheckedChanged);
            // 
            // rdoAngle15At0
            // 
            this.rdoAngle15At0.AutoSize = true;
            this.rdoAngle15At0.Location = new Point(14, 21);
            this.rdoAngle15At0.Name = "rdoAngle15At0";
            this.rdoAngle15At0.Size = new Size(35, 16);
            this.rdoAngle15At0.TabIndex = 3;
            this.rdoAngle15At0.TabStop = true;
            this.rdoAngle15At0.Text = "";
            this.rdoAngle15At0.UseVisualStyleBackColor = true;
            this.rdoAngle15At0.CheckedChanged += new EventHandler(this.rdoAngle15At0_CheckedChanged);
            // 
            // tabPageAt45
            // 
            this.tabPageAt45.Controls.Add(this.grpDistanceAt45);
            this.tabPageAt45.Controls.Add(this.grpModeAt45);
            this.tabPageAt45.Controls.Add(this.grpAngleAt45);
            this.tabPageAt45.Location = new Point(4, 22);
            this.tabPageAt45.Name = "tabPageAt45";
            this.tabPageAt45.Padding = new Padding(3);
            this.tabPageAt45.Size = new Size(334, 248);
            this.tabPageAt45.TabIndex = 1;
            this.tabPageAt45.Text = "45度";
            this.tabPageAt45.UseVisualStyleBackColor = true;
            // 
            // grpDistanceAt45
            // 
            this.grpDistanceAt45.Controls.Add(this.txtDistanceAt45);
            this.grpDistanceAt45.Controls.Add(this.lblDistanceAt45);
            this.grpDistanceAt45.Controls.Add(this.lblHintAt45);
            this.grpDistanceAt45.Location = new Point(6, 4);
            this.grpDistanceAt45.Name = "grpDistanceAt45";
            this.grpDistanceAt45.Size = new Size(325, 75);
            this.grpDistanceAt45.TabIndex = 13;
            this.grpDistanceAt45.TabStop = false;
            this.grpDistanceAt45.Text = "";
            // 
            // txtDistanceAt45
            // 
            this.txtDistanceAt45.DecimalPlaces = -1;
            this.txtDistanceAt45.Efficacious = -1;
            this.txtDistanceAt45.ImeMode = ImeMode.Disable;
            this.txtDistanceAt45.IsEmpty = true;
            this.txtDistanceAt45.IsInputMinus = true;
            this.txtDistanceAt45.IsInputPlus = false;
            this.txtDistanceAt45.IsInt = NumberType.Decimal;
            this.txtDistanceAt45.IsNumber = InputSelection.Number;
            this.txtDistanceAt45.IsPositive = SymbolSelect.Any;
            this.txtDistanceAt45.IsRecord = false;
            this.txtDistanceAt45.IsRemoveZero = true;
            this.txtDistanceAt45.Location = new Point(160, 19);
            this.txtDistanceAt45.MostValue = new MostValue(0d, 0d);
            this.txtDistanceAt45.Name = "txtDistanceAt45";
            this.txtDistanceAt45.Prefix = "";
            this.txtDistanceAt45.Size = new Size(151, 21);
            this.txtDistanceAt45.TabIndex = 11;
            this.txtDistanceAt45.Visible = false;
            // 
            // lblDistanceAt45
            // 
            this.lblDistanceAt45.AutoSize = true;
            this.lblDistanceAt45.Location = new Point(14, 24);
            this.lblDistanceAt45.Name = "lblDistanceAt45";
            this.lblDistanceAt45.Size = new Size(221, 12);
            this.lblDistanceAt45.TabIndex = 9;
            this.lblDistanceAt45.Text = "";
            // 
            // lblHintAt45
            // 
            this.lblHintAt45.AutoSize = true;
            this.lblHintAt45.Location = new Point(14, 49);
            this.lblHintAt45.Name = "lblHintAt45";
            this.lblHintAt45.Size = new Size(251, 12);
            this.lblHintAt45.TabIndex = 10;
            this.lblHintAt45.Text = "";
            // 
            // grpModeAt45
            // 
            this.grpModeAt45.Controls.Add(this.rdoBatchAdjustPY);
            this.grpModeAt45.Controls.Add(this.picPreviewAt45);
            this.grpModeAt45.Controls.Add(this.btnCancelAt45);
            this.grpModeAt45.Controls.Add(this.rdoTwoSideAt45);
            this.grpModeAt45.Controls.Add(this.btnOkAt45);
            this.grpModeAt45.Controls.Add(this.rdoFixedReducerAt45);
            this.grpModeAt45.Controls.Add(this.chkDimensionAt45);
            this.grpModeAt45.Controls.Add(this.rdoOffsetAt45);
            this.grpModeAt45.Location = new Point(6, 141);
            this.grpModeAt45.Name = "grpModeAt45";
            this.grpModeAt45.Size = new Size(325, 103);
            this.grpModeAt45.TabIndex = 20;
            this.grpModeAt45.TabStop = false;
            this.grpModeAt45.Text = "";
            // 
            // rdoBatchAdjustPY
            // 
            this.rdoBatchAdjustPY.AutoSize = true;
            this.rdoBatchAdjustPY.Location = new Point(115, 50);
            this.rdoBatchAdjustPY.Name = "rdoBatchAdjustPY";
            this.rdoBatchAdjustPY.Size = new Size(77, 16);
            this.rdoBatchAdjustPY.TabIndex = 20;
            this.rdoBatchAdjustPY.TabStop = true;
            this.rdoBatchAdjustPY.Text = "";
            this.rdoBatchAdjustPY.UseVisualStyleBackColor = true;
            this.rdoBatchAdjustPY.Visible = false;
            this.rdoBatchAdjustPY.CheckedChanged += new EventHandler(this.rdoBatchAdjustPY_CheckedChanged);
            // 
            // picPreviewAt45
            // 
            this.picPreviewAt45.Location = new Point(219, 18);
            this.picPreviewAt45.Name = "picPreviewAt45";
            this.picPreviewAt45.Size = new Size(77, 77);
            this.picPreviewAt45.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picPreviewAt45.TabIndex = 13;
            this.picPreviewAt45.TabStop = false;
            // 
            // btnCancelAt45
            // 
            this.btnCancelAt45.DialogResult = DialogResult.Cancel;
            this.btnCancelAt45.Location = new Point(145, 0);
            this.btnCancelAt45.Name = "btnCancelAt45";
            this.btnCancelAt45.Size = new Size(49, 23);
            this.btnCancelAt45.TabIndex = 17;
            this.btnCancelAt45.Text = "";
            this.btnCancelAt45.UseVisualStyleBackColor = true;
            this.btnCancelAt45.Visible = false;
            this.btnCancelAt45.Click += new EventHandler(this.btnCancelAt45_Click);
            // 
            // rdoTwoSideAt45
            // 
            this.rdoTwoSideAt45.AutoSize = true;
            this.rdoTwoSideAt45.Location = new Point(14, 51);
            this.rdoTwoSideAt45.Name = "rdoTwoSideAt45";
            this.rdoTwoSideAt45.Size = new Size(77, 16);
            this.rdoTwoSideAt45.TabIndex = 19;
            this.rdoTwoSideAt45.TabStop = true;
            this.rdoTwoSideAt45.Text = "";
            this.rdoTwoSideAt45.UseVisualStyleBackColor = true;
            this.rdoTwoSideAt45.CheckedChanged += new EventHandler(this.rdoTwoSideAt45_CheckedChanged);
            // 
            // btnOkAt45
            // 
            this.btnOkAt45.Location = new Point(82, 0);
            this.btnOkAt45.Name = "btnOkAt45";
            this.btnOkAt45.Size = new Size(49, 23);
            this.btnOkAt45.TabIndex = 16;
            this.btnOkAt45.Text = "";
            this.btnOkAt45.UseVisualStyleBackColor = true;
            this.btnOkAt45.Visible = false;
            this.btnOkAt45.Click += new EventHandler(this.btnOkAt45_Click);
            // 
            // rdoFixedReducerAt45
            // 
            this.rdoFixedReducerAt45.AutoSize = true;
            this.rdoFixedReducerAt45.Location = new Point(14, 28);
            this.rdoFixedReducerAt45.Name = "rdoFixedReducerAt45";
            this.rdoFixedReducerAt45.Size = new Size(77, 16);
            this.rdoFixedReducerAt45.TabIndex = 14;
            this.rdoFixedReducerAt45.TabStop = true;
            this.rdoFixedReducerAt45.Text = "";
            this.rdoFixedReducerAt45.UseVisualStyleBackColor = true;
            this.rdoFixedReducerAt45.CheckedChanged += new EventHandler(this.rdoFixedReducerAt45_CheckedChanged);
            // 
            // chkDimensionAt45
            // 
            this.chkDimensionAt45.AutoSize = true;
            this.chkDimensionAt45.Location = new Point(14, 75);
            this.chkDimensionAt45.Name = "chkDimensionAt45";
            this.chkDimensionAt45.Size = new Size(78, 16);
            this.chkDimensionAt45.TabIndex = 18;
            this.chkDimensionAt45.Text = "";
            this.chkDimensionAt45.UseVisualStyleBackColor = true;
            // 
            // rdoOffsetAt45
            // 
            this.rdoOffsetAt45.AutoSize = true;
            this.rdoOffsetAt45.Location = new Point(115, 28);
            this.rdoOffsetAt45.Name = "rdoOffsetAt45";
            this.rdoOffsetAt45.Size = new Size(77, 16);
            this.rdoOffsetAt45.TabIndex = 15;
            this.rdoOffsetAt45.TabStop = true;
            this.rdoOffsetAt45.Text = "";
            this.rdoOffsetAt45.UseVisualStyleBackColor = true;
            this.rdoOffsetAt45.CheckedChanged += new EventHandler(this.rdoOffsetAt45_CheckedChanged);
            // 
            // grpAngleAt45
            // 
            this.grpAngleAt45.Controls.Add(this.txtCustomAngleAt45);
            this.grpAngleAt45.Controls.Add(this.rdoCustomAngleAt45);
            this.grpAngleAt45.Controls.Add(this.rdoAngle90At45);
            this.grpAngleAt45.Controls.Add(this.rdoAngle60At45);
            this.grpAngleAt45.Controls.Add(this.rdoAngle45At45);
            this.grpAngleAt45.Controls.Add(this.rdoAngle30At45);
            this.grpAngleAt45.Controls.Add(this.rdoAngle15At45);
            this.grpAngleAt45.Location = new Point(6, 85);
            this.grpAngleAt45.Name = "grpAngleAt45";
            this.grpAngleAt45.Size = new Size(325, 50);
            this.grpAngleAt45.TabIndex = 12;
            this.grpAngleAt45.TabStop = false;
            this.grpAngleAt45.Text = "";
            // 
            // txtCustomAngleAt45
            // 
            this.txtCustomAngleAt45.DecimalPlaces = -1;
            this.txtCustomAngleAt45.Efficacious = -1;
            this.txtCustomAngleAt45.ImeMode = ImeMode.Disable;
            this.txtCustomAngleAt45.IsEmpty = true;
            this.txtCustomAngleAt45.IsInputMinus = false;
            this.txtCustomAngleAt45.IsInputPlus = false;
            this.txtCustomAngleAt45.IsInt = NumberType.Decimal;
            this.txtCustomAngleAt45.IsNumber = InputSelection.Number;
            this.txtCustomAngleAt45.IsPositive = SymbolSelect.Positive;
            this.txtCustomAngleAt45.IsRecord = false;
            this.txtCustomAngleAt45.IsRemoveZero = true;
            this.txtCustomAngleAt45.Location = new Point(255, 18);
            this.txtCustomAngleAt45.MostValue = new MostValue(0d, 0d);
            this.txtCustomAngleAt45.Name = "txtCustomAngleAt45";
            this.txtCustomAngleAt45.Prefix = "";
            this.txtCustomAngleAt45.Size = new Size(50, 21);
            this.txtCustomAngleAt45.TabIndex = 9;
            this.txtCustomAngleAt45.Validated += new EventHandler(this.txtCustomAngleAt45_Validated);
            // 
            // rdoCustomAngleAt45
            // 
            this.rdoCustomAngleAt45.AutoSize = true;
            this.rdoCustomAngleAt45.Location = new Point(229, 22);
            this.rdoCustomAngleAt45.Name = "rdoCustomAngleAt45";
            this.rdoCustomAngleAt45.Size = new Size(14, 13);
            this.rdoCustomAngleAt45.TabIndex = 8;
            this.rdoCustomAngleAt45.TabStop = true;
            this.rdoCustomAngleAt45.UseVisualStyleBackColor = true;
            this.rdoCustomAngleAt45.CheckedChanged += new EventHandler(this.rdoCustomAngleAt45_CheckedChanged);
            // 
            // rdoAngle90At45
            // 
            this.rdoAngle90At45.AutoSize = true;
            this.rdoAngle90At45.Location = new Point(186, 21);
            this.rdoAngle90At45.Name = "rdoAngle90At45";
            this.rdoAngle90At45.Size = new Size(35, 16);
            this.rdoAngle90At45.TabIndex = 7;
            this.rdoAngle90At45.TabStop = true;
            this.rdoAngle90At45.Text = "";
            this.rdoAngle90At45.UseVisualStyleBackColor = true;
            this.rdoAngle90At45.CheckedChanged += new EventHandler(this.rdoAngle90At45_CheckedChanged);
            // 
            // rdoAngle60At45
            // 
            this.rdoAngle60At45.AutoSize = true;
            this.rdoAngle60At45.Location = new Point(143, 21);
            this.rdoAngle60At45.Name = "rdoAngle60At45";
            this.rdoAngle60At45.Size = new Size(35, 16);
            this.rdoAngle60At45.TabIndex = 6;
            this.rdoAngle60At45.TabStop = true;
            this.rdoAngle60At45.Text = "";
            this.rdoAngle60At45.UseVisualStyleBackColor = true;
            this.rdoAngle60At45.CheckedChanged += new EventHandler(this.rdoAngle60At45_CheckedChanged);
            // 
            // rdoAngle45At45
            // 
            this.rdoAngle45At45.AutoSize = true;
            this.rdoAngle45At45.Location = new Point(100, 21);
            this.rdoAngle45At45.Name = "rdoAngle45At45";
            this.rdoAngle45At45.Size = new Size(35, 16);
            this.rdoAngle45At45.TabIndex = 5;
            this.rdoAngle45At45.TabStop = true;
            this.rdoAngle45At45.Text = "";
            this.rdoAngle45At45.UseVisualStyleBackColor = true;
            this.rdoAngle45At45.CheckedChanged += new EventHandler(this.rdoAngle45At45_CheckedChanged);
            // 
            // rdoAngle30At45
            // 
            this.rdoAngle30At45.AutoSize = true;
            this.rdoAngle30At45.Location = new Point(57, 21);
            this.rdoAngle30At45.Name = "rdoAngle30At45";
            this.rdoAngle30At45.Size = new Size(35, 16);
            this.rdoAngle30At45.TabIndex = 4;
            this.rdoAngle30At45.TabStop = true;
            this.rdoAngle30At45.Text = "";
            this.rdoAngle30At45.UseVisualStyleBackColor = true;
            this.rdoAngle30At45.CheckedChanged += new EventHandler(this.rdoAngle30At45_CheckedChanged);
            // 
            // rdoAngle15At45
            // 
            this.rdoAngle15At45.AutoSize = true;
            this.rdoAngle15At45.Location = new Point(14, 21);
            this.rdoAngle15At45.Name = "rdoAngle15At45";
            this.rdoAngle15At45.Size = new Size(35, 16);
            this.rdoAngle15At45.TabIndex = 3;
            this.rdoAngle15At45.TabStop = true;
            this.rdoAngle15At45.Text = "";
            this.rdoAngle15At45.UseVisualStyleBackColor = true;
            this.rdoAngle15At45.CheckedChanged += new EventHandler(this.rdoAngle15At45_CheckedChanged);
            // 
            // FormRoundBeamUseHand
            // 
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(344, 281);
            this.Controls.Add(this.tabControl);
            this.KeyPreview = true;
            this.Name = "FormRoundBeamUseHand";
            this.Text = "";
            this.FormClosing += new FormClosingEventHandler(this.FormRoundBeamUseHand_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormRoundBeamUseHand_FormClosed);
            this.Load += new EventHandler(this.FormReverseBuilder_Load);
            this.KeyPress += new KeyPressEventHandler(this.FormRoundBeamUseHand_KeyPress);
            this.Leave += new EventHandler(this.FormRoundBeamUseHand_Leave);
            this.MouseLeave += new EventHandler(this.FormRoundBeamUseHand_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.FormRoundBeamUseHand_MouseMove);
            this.tabControl.ResumeLayout(false);
            this.tabPageAt0.ResumeLayout(false);
            this.grpModeAt0.ResumeLayout(false);
            this.grpModeAt0.PerformLayout();
            ((ISupportInitialize)this.picPreviewAt0).EndInit();
            this.grpDistanceAt0.ResumeLayout(false);
            this.grpDistanceAt0.PerformLayout();
            this.grpAngleAt0.ResumeLayout(false);
            this.grpAngleAt0.PerformLayout();
            this.tabPageAt45.ResumeLayout(false);
            this.grpDistanceAt45.ResumeLayout(false);
            this.grpDistanceAt45.PerformLayout();
            this.grpModeAt45.ResumeLayout(false);
            this.grpModeAt45.PerformLayout();
            ((ISupportInitialize)this.picPreviewAt45).EndInit();
            this.grpAngleAt45.ResumeLayout(false);
            this.grpAngleAt45.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
