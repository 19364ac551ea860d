/*
 * Shows a small dialog where the user picks a connection direction (up or down) and an angle, and
 * exposes the choice through the public fields isUp and angle. The direction buttons call
 * connectUpOrDown, and the angle buttons and the validated text box call checkIsZero, which turns
 * the selection into radians. When the cursor leaves the form, or the form closes, message 7
 * (WM_SETFOCUS) is sent to the window in DirectAutoRoundBeam.hWndRevit. On close, an Escape key
 * press and release are also synthesized.
 */
using WelviVio.LIB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;
namespace WelviVio.HVAC
{
	public class FormAllLineLength : Form
	{
		public bool isUp;

		public double angle;

		private Regex regex;

		private IContainer components;

		private RadioButton radioButton_上1;

		private RadioButton radioButton_下1;

		private Label label1;

		private RadioButton radioButton_用户角度1;

		private RadioButton radioButton_又直1;

		private HYTextBox hytextBox_角度输入;

		private RadioButton radioButton_3;

		private RadioButton radioButton_6;

		private RadioButton radioButton_4;

		private RadioButton radioButton_5;

		private HYGroupBoxBlackSide hyGroupBoxBlackSide1;

		private HYGroupBoxBlackSide hyGroupBoxBlackSide2;

		public FormAllLineLength(bool isUp)
		{
			this.isUp = true;
			angle = Math.PI / 2.0;
			regex = new Regex("(^-?\\d+$)|(^-?\\d+(.\\d+)?$)");
			InitializeComponent();
			new HYProcessTools().ShowInTaskbarChange(this);
			Icon = Resource.WelviVioIcon;
			base.Location = new Point(100, 100);
			this.isUp = isUp;
			(isUp ? radioButton_上1 : radioButton_下1).Checked = true;
			// This raises checkIsZero, which sets angle to π/2 and disables the custom-angle box
			// until the custom button is chosen.
			radioButton_又直1.Checked = true;
			hytextBox_角度输入.Text = "15";
		}

		/// <summary>
		/// isUp becomes false only when the down button is checked, so it stays true if neither
		/// button is checked.
		/// </summary>
		private void connectUpOrDown()
		{
			if (radioButton_下1.Checked)
			{
				isUp = false;
			}
			else
			{
				isUp = true;
			}
		}

		private void FormAllLineLength_MouseLeave(object sender, EventArgs e)
		{
			// Outside the rectangle, focus is handed to the host window; inside, the form takes
			// focus back.
			if (!base.ClientRectangle.Contains(Cursor.Position))
			{
				int wMsg = 7;
				SendMessage(DirectAutoRoundBeam.hWndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			}
			else
			{
				Focus();
			}
		}

		private void FormAllLineLength_FormClosed(object sender, FormClosedEventArgs e)
		{
			// 27 is the Escape virtual key; flag 0 presses it and flag 2 (KEYEVENTF_KEYUP)
			// releases it. The synthesized keystroke goes to whichever window holds input focus
			// after the WM_SETFOCUS message.
			int bVk = 27;
			int dwFlags = 0;
			int dwFlags2 = 2;
			int wMsg = 7;
			SendMessage(DirectAutoRoundBeam.hWndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			keybd_event((byte)bVk, 0, dwFlags, 0);
			keybd_event((byte)bVk, 0, dwFlags2, 0);
		}

		private void FormAllLineLength_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// Closing here also runs FormAllLineLength_FormClosed.
				Close();
			}
		}

		private void FormAllLineLength_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void FormAllLineLength_Leave(object sender, EventArgs e)
		{
			if (!base.ClientRectangle.Contains(Cursor.Position))
			{
				int wMsg = 7;
				SendMessage(DirectAutoRoundBeam.hWndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			}
			else
			{
				Focus();
			}
		}

		private void radioButton_上1_CheckedChanged(object sender, EventArgs e)
		{
			connectUpOrDown();
		}

		private void radioButton_下1_CheckedChanged(object sender, EventArgs e)
		{
			connectUpOrDown();
		}

		/// <summary>
		/// The first checked button in this order decides angle. For example, radioButton_4 gives
		/// π/6 ≈ 0.5236 rad (30°).
		/// </summary>
		private void checkIsZero()
		{
			if (radioButton_3.Checked)
			{
				angle = Math.PI / 12.0;
				hytextBox_角度输入.Enabled = false;
			}
			else if (radioButton_4.Checked)
			{
				angle = Math.PI / 6.0;
				hytextBox_角度输入.Enabled = false;
			}
			else if (radioButton_5.Checked)
			{
				angle = Math.PI / 4.0;
				hytextBox_角度输入.Enabled = false;
			}
			else if (radioButton_6.Checked)
			{
				angle = Math.PI / 3.0;
				hytextBox_角度输入.Enabled = false;
			}
			else if (radioButton_又直1.Checked)
			{
				angle = Math.PI / 2.0;
				hytextBox_角度输入.Enabled = false;
			}
			else if (radioButton_用户角度1.Checked)
			{
				hytextBox_角度输入.Enabled = true;
				if (hytextBox_角度输入.Text != "")
				{
					angle = Convert.ToDouble(hytextBox_角度输入.Text.Trim()) * Math.PI / 180.0;
				}
			}
		}

		private void radioButton_角度1_CheckedChanged(object sender, EventArgs e)
		{
			checkIsZero();
		}

		private void radioButton_角度3_CheckedChanged(object sender, EventArgs e)
		{
			checkIsZero();
		}

		private void radioButton_角度5_CheckedChanged(object sender, EventArgs e)
		{
			checkIsZero();
		}

		private void radioButton_f角度6_CheckedChanged(object sender, EventArgs e)
		{
			checkIsZero();
		}

		private void radioButton_又直1_CheckedChanged(object sender, EventArgs e)
		{
			checkIsZero();
		}

		private void radioButton_用户本管角度1_CheckedChanged(object sender, EventArgs e)
		{
			checkIsZero();
		}

		/// <summary>
		/// Rejected text shows a message, returns focus to the box and selects its text, so angle
		/// keeps its old value. Values over 90 are rejected the same way.
		/// </summary>
		private void hytextBox_角度输入_Validated(object sender, EventArgs e)
		{
			Regex regex = new Regex("(^-?\\d+$)|(^-?\\d+(.\\d+)?$)");
			if (!regex.IsMatch(hytextBox_角度输入.Text))
			{
				BelbeTec.Show("只能输入数字！");
				hytextBox_角度输入.Focus();
				hytextBox_角度输入.SelectAll();
			}
			else if (this.regex.IsMatch(hytextBox_角度输入.Text) && Convert.ToDouble(hytextBox_角度输入.Text.Trim()) > 90.0)
			{
				BelbeTec.Show("角度不能大于90！");
				hytextBox_角度输入.Focus();
				hytextBox_角度输入.SelectAll();
			}
			else
			{
				checkIsZero();
			}
		}

		private void FormAllLineLength_Load(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Every angle radio button shares hyGroupBoxBlackSide2, so they exclude one another. Each
		/// button is wired to its own handler, and all of those handlers call checkIsZero.
		/// </summary>
		private void InitializeComponent()
		{
			radioButton_上1 = new RadioButton();
			radioButton_下1 = new RadioButton();
			hyGroupBoxBlackSide1 = new HYGroupBoxBlackSide();
			hyGroupBoxBlackSide2 = new HYGroupBoxBlackSide();
			label1 = new Label();
			radioButton_用户角度1 = new RadioButton();
			radioButton_又直1 = new RadioButton();
			hytextBox_角度输入 = new HYTextBox();
			radioButton_3 = new RadioButton();
			radioButton_6 = new RadioButton();
			radioButton_4 = new RadioButton();
			radioButton_5 = new RadioButton();
			hyGroupBoxBlackSide1.SuspendLayout();
			hyGroupBoxBlackSide2.SuspendLayout();
			SuspendLayout();
			radioButton_上1.AutoSize = true;
			radioButton_上1.Location = new Point(20, 23);
			radioButton_上1.Name = "radioButton_上1";
			radioButton_上1.Size = new Size(71, 16);
			radioButton_上1.TabIndex = 0;
			radioButton_上1.TabStop = true;
			radioButton_上1.Text = "向上";
			radioButton_上1.UseVisualStyleBackColor = true;
			radioButton_上1.CheckedChanged += radioButton_上1_CheckedChanged;
			radioButton_下1.AutoSize = true;
			radioButton_下1.Location = new Point(104, 23);
			radioButton_下1.Name = "radioButton_下1";
			radioButton_下1.Size = new Size(71, 16);
			radioButton_下1.TabIndex = 1;
			radioButton_下1.TabStop = true;
			radioButton_下1.Text = "向下";
			radioButton_下1.UseVisualStyleBackColor = true;
			radioButton_下1.CheckedChanged += radioButton_下1_CheckedChanged;
			hyGroupBoxBlackSide1.Controls.Add(radioButton_上1);
			hyGroupBoxBlackSide1.Controls.Add(radioButton_下1);
			hyGroupBoxBlackSide1.Location = new Point(12, 12);
			hyGroupBoxBlackSide1.Name = "hyGroupBoxBlackSide1";
			hyGroupBoxBlackSide1.Size = new Size(189, 52);
			hyGroupBoxBlackSide1.TabIndex = 2;
			hyGroupBoxBlackSide1.TabStop = false;
			hyGroupBoxBlackSide1.Text = "连接方向";
			hyGroupBoxBlackSide2.Controls.Add(label1);
			hyGroupBoxBlackSide2.Controls.Add(radioButton_用户角度1);
			hyGroupBoxBlackSide2.Controls.Add(radioButton_又直1);
			hyGroupBoxBlackSide2.Controls.Add(hytextBox_角度输入);
			hyGroupBoxBlackSide2.Controls.Add(radioButton_3);
			hyGroupBoxBlackSide2.Controls.Add(radioButton_6);
			hyGroupBoxBlackSide2.Controls.Add(radioButton_4);
			hyGroupBoxBlackSide2.Controls.Add(radioButton_5);
			hyGroupBoxBlackSide2.Location = new Point(32, 117);
			hyGroupBoxBlackSide2.Name = "hyGroupBoxBlackSide2";
			hyGroupBoxBlackSide2.Size = new Size(189, 72);
			hyGroupBoxBlackSide2.TabIndex = 7;
			hyGroupBoxBlackSide2.TabStop = false;
			hyGroupBoxBlackSide2.Text = "角度";
			label1.AutoSize = true;
			label1.Location = new Point(2, 18);
			label1.Name = "label1";
			label1.Size = new Size(0, 12);
			label1.TabIndex = 25;
			radioButton_用户角度1.AutoSize = true;
			radioButton_用户角度1.Location = new Point(96, 42);
			radioButton_用户角度1.Name = "radioButton_用户角度1";
			radioButton_用户角度1.Size = new Size(14, 13);
			radioButton_用户角度1.TabIndex = 21;
			radioButton_用户角度1.TabStop = true;
			radioButton_用户角度1.UseVisualStyleBackColor = true;
			radioButton_用户角度1.CheckedChanged += radioButton_用户本管角度1_CheckedChanged;
			radioButton_又直1.AutoSize = true;
			radioButton_又直1.Location = new Point(55, 40);
			radioButton_又直1.Name = "radioButton_又直1";
			radioButton_又直1.Size = new Size(35, 16);
			radioButton_又直1.TabIndex = 20;
			radioButton_又直1.TabStop = true;
			radioButton_又直1.Text = "15";
			radioButton_又直1.UseVisualStyleBackColor = true;
			radioButton_又直1.CheckedChanged += radioButton_又直1_CheckedChanged;
			hytextBox_角度输入.Efficacious = -1;
			hytextBox_角度输入.ImeMode = ImeMode.Disable;
			hytextBox_角度输入.IsEmpty = true;
			hytextBox_角度输入.IsInputMinus = false;
			hytextBox_角度输入.IsInputPlus = false;
			hytextBox_角度输入.IsInt = NumberType.Double;
			hytextBox_角度输入.IsNumber = InputSelection.Number;
			hytextBox_角度输入.IsPositive = SymbolSelect.Positive;
			hytextBox_角度输入.IsRecord = true;
			hytextBox_角度输入.IsRemoveZero = true;
			hytextBox_角度输入.Location = new Point(116, 39);
			hytextBox_角度输入.Name = "hytextBox_角度输入";
			hytextBox_角度输入.Prefix = "";
			hytextBox_角度输入.Size = new Size(53, 21);
			hytextBox_角度输入.TabIndex = 17;
			hytextBox_角度输入.Validated += hytextBox_角度输入_Validated;
			radioButton_3.AutoSize = true;
			radioButton_3.Location = new Point(14, 19);
			radioButton_3.Name = "radioButton_3";
			radioButton_3.Size = new Size(35, 16);
			radioButton_3.TabIndex = 15;
			radioButton_3.TabStop = true;
			radioButton_3.Text = "15°";
			radioButton_3.UseVisualStyleBackColor = true;
			radioButton_3.CheckedChanged += radioButton_角度1_CheckedChanged;
			radioButton_6.AutoSize = true;
			radioButton_6.Location = new Point(14, 40);
			radioButton_6.Name = "radioButton_6";
			radioButton_6.Size = new Size(35, 16);
			radioButton_6.TabIndex = 19;
			radioButton_6.TabStop = true;
			radioButton_6.Text = "60°";
			radioButton_6.UseVisualStyleBackColor = true;
			radioButton_6.CheckedChanged += radioButton_f角度6_CheckedChanged;
			radioButton_4.AutoSize = true;
			radioButton_4.Location = new Point(55, 19);
			radioButton_4.Name = "radioButton_4";
			radioButton_4.Size = new Size(35, 16);
			radioButton_4.TabIndex = 16;
			radioButton_4.TabStop = true;
			radioButton_4.Text = "30°";
			radioButton_4.UseVisualStyleBackColor = true;
			radioButton_4.CheckedChanged += radioButton_角度3_CheckedChanged;
			radioButton_5.AutoSize = true;
			radioButton_5.Location = new Point(96, 19);
			radioButton_5.Name = "radioButton_5";
			radioButton_5.Size = new Size(35, 16);
			radioButton_5.TabIndex = 18;
			radioButton_5.TabStop = true;
			radioButton_5.Text = "45°";
			radioButton_5.UseVisualStyleBackColor = true;
			radioButton_5.CheckedChanged += radioButton_角度5_CheckedChanged;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(214, 77);
			base.Controls.Add(hyGroupBoxBlackSide2);
			base.Controls.Add(hyGroupBoxBlackSide1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormAllLineLength";
			base.StartPosition = FormStartPosition.Manual;
			Text = "连接设置";
			base.FormClosing += FormAllLineLength_FormClosing;
			base.FormClosed += FormAllLineLength_FormClosed;
			base.Load += FormAllLineLength_Load;
			base.KeyDown += FormAllLineLength_KeyDown;
			base.Leave += FormAllLineLength_Leave;
			base.MouseLeave += FormAllLineLength_MouseLeave;
			hyGroupBoxBlackSide1.ResumeLayout(false);
			hyGroupBoxBlackSide1.PerformLayout();
			hyGroupBoxBlackSide2.ResumeLayout(false);
			hyGroupBoxBlackSide2.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// Binds the ANSI SendMessage from user32; the return value is ignored by the callers.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
	}
}
