/*
 * Shows a small dialog for drawing wire pipes in Revit with two radio groups: a routing style,
 * exposed as DrivepipeType (0 to 7), and a pipe kind, exposed as SelPipeType (0 or 1). On Load it
 * restores the window position and both choices from a four-line text file in the temp folder, and
 * on close it writes them back. Switching the pipe kind, or closing the form, sends a focus
 * message to the Revit window given to the constructor and then synthesizes an Escape press. A
 * pipe-kind switch also sets SelPipeTypeChange for the caller to read.
 */
namespace WelviVio.Revit.MEP.Opening
{
    using WelviVio.LIB;
    using WelviVio.LIB.HYControls;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class DlgAddDrivepipe : System.Windows.Forms.Form
    {
        /// <summary>
        /// Window position restored from and saved to the temp file. Load resets any coordinate
        /// outside 0 to 0xbb8 (3000) to 0.
        /// </summary>
        private int locationX;
        private int locationY;
        /// <summary>
        /// Routing style index, one value per button in the upper group, following their tab order
        /// from 0 to 7.
        /// </summary>
        private int drivepipeType = 0;
        /// <summary>
        /// Pipe kind: 0 for rbConduit, 1 for rbAngleSteelTrough.
        /// </summary>
        private int selPipeType = 0;
        /// <summary>
        /// Set to true only by a real pipe-kind switch. This form never sets it back to false, but
        /// the public setter allows outside code to do so.
        /// </summary>
        private bool selPipeTypeChange = false;
        /// <summary>
        /// Window that receives the focus message sent before each synthesized Escape.
        /// </summary>
        private ZalreNor.WinForm.WindowHandle wndRevit;
        private System.ComponentModel.IContainer components;
        private RadioButton rbElbowPipe;
        private RadioButton rbRectTrunking;
        private RadioButton rbFiveWirePipe;
        private RadioButton rbFourWirePipe;
        private RadioButton rbThreeWirePipe;
        private RadioButton rbTwoWirePipe;
        private RadioButton rbSingleWirePipe;
        private RadioButton rbDrawRouteLine;
        private RadioButton rbAngleSteelTrough;
        private RadioButton rbConduit;
        private HYGroupBoxBlackSide grpDrivepipeType;
        private HYGroupBoxBlackSide grpPipeType;

        /// <summary>
        /// Injects system-wide keyboard input rather than posting to a particular window, so
        /// SetFocusToRevit is called first.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// wndRevit must hold a usable handle, because it is used whenever the pipe kind changes
        /// and whenever the form closes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DlgAddDrivepipe(ZalreNor.WinForm.WindowHandle wndRevit)
        {
            this.drivepipeType = 0;
            this.selPipeType = 0;
            this.selPipeTypeChange = false;
            this.wndRevit = wndRevit;
            this.InitializeComponent();
        }

        public int DrivepipeType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.drivepipeType;
            }
        }

        public int SelPipeType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.selPipeType;
            }
        }

        public bool SelPipeTypeChange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.selPipeTypeChange;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.selPipeTypeChange = value;
            }
        }
        /// <summary>
        /// Each of the eight routing handlers writes its fixed index without reading Checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbDrawRouteLine_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 0;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbSingleWirePipe_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbTwoWirePipe_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 2;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbThreeWirePipe_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 3;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbFourWirePipe_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 4;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbFiveWirePipe_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 5;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbRectTrunking_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 6;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbElbowPipe_CheckedChanged(object sender, EventArgs e)
        {
            this.drivepipeType = 7;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbConduit_CheckedChanged(object sender, EventArgs e)
        {
            // The guard turns re-checking the current kind into a no-op, so Load does not cancel
            // anything when it checks the saved kind. Example: saved 1, user clicks rbConduit, so
            // selPipeType becomes 0, the flag becomes true and Escape is sent.
            if (this.selPipeType != 0)
            {
                this.selPipeType = 0;
                this.SelPipeTypeChange = true;
                this.CancelRevitCommand();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void rbAngleSteelTrough_CheckedChanged(object sender, EventArgs e)
        {
            if (this.selPipeType != 1)
            {
                this.selPipeType = 1;
                this.SelPipeTypeChange = true;
                this.CancelRevitCommand();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DlgAddDrivepipe_Load(object sender, EventArgs e)
        {
            this.ReadData();
            // When the file is missing, ReadData leaves the field defaults in place. Example: a
            // saved X of -8 or 5000 becomes 0.
            if ((this.locationX < 0) || (this.locationX > 0xbb8))
            {
                this.locationX = 0;
            }
            if ((this.locationY < 0) || (this.locationY > 0xbb8))
            {
                this.locationY = 0;
            }
            base.Location = new Point(this.locationX, this.locationY);
            // Only the matching button is set to true, so only its handler fires and rewrites the
            // same index. The false assignments hit buttons that start unchecked and raise no
            // event.
            this.rbDrawRouteLine.Checked = this.drivepipeType == 0;
            this.rbSingleWirePipe.Checked = this.drivepipeType == 1;
            this.rbTwoWirePipe.Checked = this.drivepipeType == 2;
            this.rbThreeWirePipe.Checked = this.drivepipeType == 3;
            this.rbFourWirePipe.Checked = this.drivepipeType == 4;
            this.rbFiveWirePipe.Checked = this.drivepipeType == 5;
            this.rbRectTrunking.Checked = this.drivepipeType == 6;
            this.rbElbowPipe.Checked = this.drivepipeType == 7;
            this.rbConduit.Checked = this.selPipeType == 0;
            this.rbAngleSteelTrough.Checked = this.selPipeType == 1;
            base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DlgAddDrivepipe_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The position is captured before SaveData so the next Load reopens the dialog here.
            Point location = base.Location;
            this.locationX = location.X;
            this.locationY = location.Y;
            this.SaveData();
            this.CancelRevitCommand();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadData()
        {
            // ReadData and SaveData build the same temp-folder path, so both must keep using the
            // same key.
            string path = System.IO.Path.GetTempPath() + Localization.StringTable.BGaamCHh8s(0x2bfa);
            if (System.IO.File.Exists(path))
            {
                FileStream stream = new FileStream(path, System.IO.FileMode.Open);
                StreamReader reader = new StreamReader(stream);
                reader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
                // Lines are read in a fixed order, X, Y, drivepipeType, selPipeType, which matches
                // SaveData. A missing line reads as null, which Convert.ToInt32 turns into 0, and
                // non-numeric text throws FormatException.
                this.locationX = Convert.ToInt32(reader.ReadLine());
                this.locationY = Convert.ToInt32(reader.ReadLine());
                this.drivepipeType = Convert.ToInt32(reader.ReadLine());
                this.selPipeType = Convert.ToInt32(reader.ReadLine());
                reader.Close();
                stream.Close();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveData()
        {
            // FileMode.Create truncates any previous content, so the file holds only the four
            // current values.
            FileStream stream = new FileStream(System.IO.Path.GetTempPath() + Localization.StringTable.BGaamCHh8s(0x2bfa), System.IO.FileMode.Create);
            StreamWriter writer = new StreamWriter(stream);
            writer.WriteLine(this.locationX);
            writer.WriteLine(this.locationY);
            writer.WriteLine(this.drivepipeType);
            writer.WriteLine(this.selPipeType);
            writer.Flush();
            writer.Close();
            stream.Close();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CancelRevitCommand()
        {
            // The focus message is sent before the key events are injected.
            this.SetFocusToRevit();
            this.PressEscape();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PressEscape()
        {
            // Virtual-key 0x1B is Escape. Flag 0 sends key-down and flag 2 (KEYEVENTF_KEYUP)
            // releases it, giving one complete press.
            int bvk = 0x1b;
            int dwFlags = 0;
            int keyUpFlags = 2;
            keybd_event((byte)bvk, 0, dwFlags, 0);
            keybd_event((byte)bvk, 0, keyUpFlags, 0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetFocusToRevit()
        {
            // Message 7 is WM_SETFOCUS, sent synchronously to the Revit handle with no parameters.
            int wMsg = 7;
            SendMessage(this.wndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out both groups in a 0xb2 by 0x163 client area. Each radio button's CheckedChanged
        /// is wired to the handler that stores its index, and Load and FormClosed are hooked at the
        /// end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.grpDrivepipeType = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbElbowPipe = new System.Windows.Forms.RadioButton();
            this.rbRectTrunking = new System.Windows.Forms.RadioButton();
            this.rbFiveWirePipe = new System.Windows.Forms.RadioButton();
            this.rbFourWirePipe = new System.Windows.Forms.RadioButton();
            this.rbThreeWirePipe = new System.Windows.Forms.RadioButton();
            this.rbTwoWirePipe = new System.Windows.Forms.RadioButton();
            this.rbSingleWirePipe = new System.Windows.Forms.RadioButton();
            this.rbDrawRouteLine = new System.Windows.Forms.RadioButton();
            this.grpPipeType = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbAngleSteelTrough = new System.Windows.Forms.RadioButton();
            this.rbConduit = new System.Windows.Forms.RadioButton();
            this.grpDrivepipeType.SuspendLayout();
            this.grpPipeType.SuspendLayout();
            base.SuspendLayout();
            this.grpDrivepipeType.Controls.Add(this.rbElbowPipe);
            this.grpDrivepipeType.Controls.Add(this.rbRectTrunking);
            this.grpDrivepipeType.Controls.Add(this.rbFiveWirePipe);
            this.grpDrivepipeType.Controls.Add(this.rbFourWirePipe);
            this.grpDrivepipeType.Controls.Add(this.rbThreeWirePipe);
            this.grpDrivepipeType.Controls.Add(this.rbTwoWirePipe);
            this.grpDrivepipeType.Controls.Add(this.rbSingleWirePipe);
            this.grpDrivepipeType.Controls.Add(this.rbDrawRouteLine);
            this.grpDrivepipeType.Location = new System.Drawing.Point(12, 12);
            this.grpDrivepipeType.Name = "grpDrivepipeType";
            this.grpDrivepipeType.Size = new System.Drawing.Size(0x9a, 0xf4);
            this.grpDrivepipeType.TabIndex = 0;
            this.grpDrivepipeType.TabStop = false;
            this.grpDrivepipeType.Text = "选择穿线形式";
            this.rbElbowPipe.AutoSize = true;
            this.rbElbowPipe.Location = new System.Drawing.Point(14, 0xda);
            this.rbElbowPipe.Name = "rbElbowPipe";
            this.rbElbowPipe.Size = new System.Drawing.Size(0x5f, 0x10);
            this.rbElbowPipe.TabIndex = 7;
            this.rbElbowPipe.Text = "带弯头穿线管";
            this.rbElbowPipe.UseVisualStyleBackColor = true;
            this.rbElbowPipe.CheckedChanged += new System.EventHandler(this.rbElbowPipe_CheckedChanged);
            this.rbRectTrunking.AutoSize = true;
            this.rbRectTrunking.Location = new System.Drawing.Point(14, 0xc3);
            this.rbRectTrunking.Name = "rbRectTrunking";
            this.rbRectTrunking.Size = new System.Drawing.Size(0x5f, 0x10);
            this.rbRectTrunking.TabIndex = 6;
            this.rbRectTrunking.Text = "矩形线槽穿线";
            this.rbRectTrunking.UseVisualStyleBackColor = true;
            this.rbRectTrunking.CheckedChanged += new System.EventHandler(this.rbRectTrunking_CheckedChanged);
            this.rbFiveWirePipe.AutoSize = true;
            this.rbFiveWirePipe.Location = new System.Drawing.Point(14, 0x9d);
            this.rbFiveWirePipe.Name = "rbFiveWirePipe";
            this.rbFiveWirePipe.Size = new System.Drawing.Size(0x65, 0x10);
            this.rbFiveWirePipe.TabIndex = 5;
            this.rbFiveWirePipe.Text = "五根线穿线管";
            this.rbFiveWirePipe.UseVisualStyleBackColor = true;
            this.rbFiveWirePipe.CheckedChanged += new System.EventHandler(this.rbFiveWirePipe_CheckedChanged);
            this.rbFourWirePipe.AutoSize = true;
            this.rbFourWirePipe.Location = new System.Drawing.Point(14, 0x84);
            this.rbFourWirePipe.Name = "rbFourWirePipe";
            this.rbFourWirePipe.Size = new System.Drawing.Size(0x65, 0x10);
            this.rbFourWirePipe.TabIndex = 4;
            this.rbFourWirePipe.Text = "四根线穿线管";
            this.rbFourWirePipe.UseVisualStyleBackColor = true;
            this.rbFourWirePipe.CheckedChanged += new System.EventHandler(this.rbFourWirePipe_CheckedChanged);
            this.rbThreeWirePipe.AutoSize = true;
            this.rbThreeWirePipe.Location = new System.Drawing.Point(14, 0x6b);
            this.rbThreeWirePipe.Name = "rbThreeWirePipe";
            this.rbThreeWirePipe.Size = new System.Drawing.Size(0x65, 0x10);
            this.rbThreeWirePipe.TabIndex = 3;
            this.rbThreeWirePipe.Text = "三根线穿线管";
            this.rbThreeWirePipe.UseVisualStyleBackColor = true;
            this.rbThreeWirePipe.CheckedChanged += new System.EventHandler(this.rbThreeWirePipe_CheckedChanged);
            this.rbTwoWirePipe.AutoSize = true;
            this.rbTwoWirePipe.Location = new System.Drawing.Point(14, 0x52);
            this.rbTwoWirePipe.Name = "rbTwoWirePipe";
            this.rbTwoWirePipe.Size = new System.Drawing.Size(0x65, 0x10);
            this.rbTwoWirePipe.TabIndex = 2;
            this.rbTwoWirePipe.Text = "两根线穿线管";
            this.rbTwoWirePipe.UseVisualStyleBackColor = true;
            this.rbTwoWirePipe.CheckedChanged += new System.EventHandler(this.rbTwoWirePipe_CheckedChanged);
            this.rbSingleWirePipe.AutoSize = true;
            this.rbSingleWirePipe.Location = new System.Drawing.Point(14, 0x39);
            this.rbSingleWirePipe.Name = "rbSingleWirePipe";
            this.rbSingleWirePipe.Size = new System.Drawing.Size(0x65, 0x10);
            this.rbSingleWirePipe.TabIndex = 1;
            this.rbSingleWirePipe.Text = "单根线穿线管";
            this.rbSingleWirePipe.UseVisualStyleBackColor = true;
            this.rbSingleWirePipe.CheckedChanged += new System.EventHandler(this.rbSingleWirePipe_CheckedChanged);
            this.rbDrawRouteLine.AutoSize = true;
            this.rbDrawRouteLine.Location = new System.Drawing.Point(14, 0x16);
            this.rbDrawRouteLine.Name = "rbDrawRouteLine";
            this.rbDrawRouteLine.Size = new System.Drawing.Size(0x83, 0x10);
            this.rbDrawRouteLine.TabIndex = 0;
            this.rbDrawRouteLine.TabStop = true;
            this.rbDrawRouteLine.Text = "绘制穿线管走向线";
            this.rbDrawRouteLine.UseVisualStyleBackColor = true;
            this.rbDrawRouteLine.CheckedChanged += new System.EventHandler(this.rbDrawRouteLine_CheckedChanged);
            this.grpPipeType.Controls.Add(this.rbAngleSteelTrough);
            this.grpPipeType.Controls.Add(this.rbConduit);
            this.grpPipeType.Location = new System.Drawing.Point(12, 0x106);
            this.grpPipeType.Name = "grpPipeType";
            this.grpPipeType.Size = new System.Drawing.Size(0x9a, 0x53);
            this.grpPipeType.TabIndex = 1;
            this.grpPipeType.TabStop = false;
            this.grpPipeType.Text = "选择管道类型";
            this.rbAngleSteelTrough.AutoSize = true;
            this.rbAngleSteelTrough.Location = new System.Drawing.Point(14, 0x33);
            this.rbAngleSteelTrough.Name = "rbAngleSteelTrough";
            this.rbAngleSteelTrough.Size = new System.Drawing.Size(0x47, 0x10);
            this.rbAngleSteelTrough.TabIndex = 1;
            this.rbAngleSteelTrough.Text = "角钢槽";
            this.rbAngleSteelTrough.UseVisualStyleBackColor = true;
            this.rbAngleSteelTrough.CheckedChanged += new System.EventHandler(this.rbAngleSteelTrough_CheckedChanged);
            this.rbConduit.AutoSize = true;
            this.rbConduit.Location = new System.Drawing.Point(14, 0x19);
            this.rbConduit.Name = "rbConduit";
            this.rbConduit.Size = new System.Drawing.Size(0x47, 0x10);
            this.rbConduit.TabIndex = 0;
            this.rbConduit.TabStop = true;
            this.rbConduit.Text = "电线管";
            this.rbConduit.UseVisualStyleBackColor = true;
            this.rbConduit.CheckedChanged += new System.EventHandler(this.rbConduit_CheckedChanged);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0xb2, 0x163);
            base.Controls.Add(this.grpPipeType);
            base.Controls.Add(this.grpDrivepipeType);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = "DlgAddDrivepipe";
            this.Text = "绘制穿线管道";
            base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgAddDrivepipe_FormClosed);
            base.Load += new System.EventHandler(this.DlgAddDrivepipe_Load);
            this.grpDrivepipeType.ResumeLayout(false);
            this.grpDrivepipeType.PerformLayout();
            this.grpPipeType.ResumeLayout(false);
            this.grpPipeType.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
