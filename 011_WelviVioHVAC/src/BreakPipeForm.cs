/*
 * Holds a small break-settings window with three mutually exclusive break modes and integer gap
 * boxes. On load it restores the last mode and gaps from HVACUserSetting, and on close it writes
 * them back. The caller reads the chosen mode and distances through the public getters, and sets
 * the start-distance box itself. After most user edits, the form sends message 7 to the stored
 * Revit window handle and injects key 27 twice. Escape closes the form only while EscFlag is true.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using System;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
	public class BreakPipeForm : HYBaseForm
	{
		/// <summary>
		/// Settings store: LoadHistoryData reads from it and SaveDataToUserXML writes to it.
		/// </summary>
		private HVACUserSetting mHVACUserSetting;

		/// <summary>
		/// True only while LoadHistoryData runs, so the CheckedChanged and TextChanged handlers
		/// that its own assignments raise return early.
		/// </summary>
		private bool mIsLoadData;

		private LIB.HYWindowHandle mRevitWindow;

		/// <summary>
		/// Escape closes the form only while this is true. Any radio change after load sets it to
		/// false, and closing the form resets it to true.
		/// </summary>
		public bool EscFlag;

		private IContainer components;

		private HYTextBox textBoxTwoPt_BreakGap;

		private Label label2;

		private HYTextBox textBox150_BreakGap;

		private Label label_150PtGap;

		private LIB.HYControls.HYGroupBoxBlackSide groupBox150;

		private HYTextBox textBoxMorePt_BreakGap;

		private Label labelMorePtGap;

		private LIB.HYControls.HYGroupBoxBlackSide groupBoxMorePt;

		private LIB.HYControls.HYGroupBoxBlackSide groupBoxTwoPt;

		public RadioButton twoPtBreak;

		public RadioButton onePtBreak;

		public RadioButton MorePtBreak;

		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		/// <summary>
		/// Stores the Revit handle that every later SendMessage call targets.
		/// </summary>
		public BreakPipeForm(LIB.HYWindowHandle hWndRevit)
		{
			EscFlag = true;
			InitializeComponent();
			mHVACUserSetting = new WelviVio.DataModel.HVACUserSetting();
			mRevitWindow = hWndRevit;
		}

		private void BreakPipeForm_Load(object sender, EventArgs e)
		{
			mIsLoadData = true;
			LoadHistoryData();
			mIsLoadData = false;
			// The handlers were suppressed during loading, so the box enable state is applied here
			// once.
			RadioButtonCheckedChanged();
		}

		private void BreakPipeForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			EscFlag = true;
			// Saves before handing control back to the Revit window.
			SaveDataToUserXML();
			ActiveRevitWindow();
		}

		private void BreakPipeForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (EscFlag && e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}

		private void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (mIsLoadData)
			{
				return;
			}
			EscFlag = false;
			RadioButton radioButton = (RadioButton)sender;
			// CheckedChanged fires for both the button losing the check and the one gaining it.
			// Matching the sender's Text to a checked button lets only the newly checked one
			// through, so the update runs once per switch.
			if ((onePtBreak.Checked && onePtBreak.Text == radioButton.Text) || (twoPtBreak.Checked && twoPtBreak.Text == radioButton.Text) || (MorePtBreak.Checked && MorePtBreak.Text == radioButton.Text))
			{
				RadioButtonCheckedChanged();
				ActiveRevitWindow();
			}
		}

		private void textBoxTwoPt_BreakGap_TextChanged(object sender, EventArgs e)
		{
			if (!mIsLoadData)
			{
				RadioButtonCheckedChanged();
				ActiveRevitWindow();
			}
		}

		private void textBox150_BreakGap_TextChanged(object sender, EventArgs e)
		{
			if (!mIsLoadData)
			{
				RadioButtonCheckedChanged();
				ActiveRevitWindow();
			}
		}

		private void textBoxMorePt_BreakGap_TextChanged(object sender, EventArgs e)
		{
			if (!mIsLoadData)
			{
				RadioButtonCheckedChanged();
				ActiveRevitWindow();
			}
		}

		private void ActiveRevitWindow()
		{
			byte b = 27;
			byte bVk = 0;
			int dwFlags = 2;
			int wMsg = 7;
			// Sends message 7 to the Revit handle, then calls keybd_event for key 27 with flags 0
			// and then again with flags 2.
			SendMessage(mRevitWindow.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			keybd_event(b, bVk, 0, 0);
			keybd_event(b, bVk, dwFlags, 0);
		}

		private void ActiveBreakPipeWindow()
		{
			if (BreakPipe.wndRevit != null)
			{
				byte b = 27;
				byte bVk = 0;
				int dwFlags = 2;
				int wMsg = 7;
				SendMessage(BreakPipe.wndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
				keybd_event(b, bVk, 0, 0);
				keybd_event(b, bVk, dwFlags, 0);
			}
		}

		private void RadioButtonCheckedChanged()
		{
			// Two-point mode enables neither box, and one-point mode uses the box named TwoPt.
			textBoxTwoPt_BreakGap.Enabled = onePtBreak.Checked;
			textBoxMorePt_BreakGap.Enabled = MorePtBreak.Checked;
		}

		private void SaveDataToUserXML()
		{
			LIB.BreakPipePara breakPipePara = new LIB.BreakPipePara();
			// Stores 0, 1 or 2. The gap texts are saved unparsed, and the start-distance box is
			// not saved.
			if (onePtBreak.Checked)
			{
				breakPipePara.BreakType = 0;
			}
			else if (twoPtBreak.Checked)
			{
				breakPipePara.BreakType = 1;
			}
			else
			{
				breakPipePara.BreakType = 2;
			}
			breakPipePara.OnePtBreakGap = textBoxTwoPt_BreakGap.Text.ToString();
			breakPipePara.MorePtBreakGap = textBoxMorePt_BreakGap.Text.ToString();
			mHVACUserSetting.WriteBreakPipeData(breakPipePara);
		}

		private void LoadHistoryData()
		{
			LIB.BreakPipePara breakPipePara = mHVACUserSetting.ReadBreakPipeData();
			// Any stored value other than 0 or 1 selects the many-point mode.
			switch (breakPipePara.BreakType)
			{
				case 0:
					onePtBreak.Checked = true;
					break;
				case 1:
					twoPtBreak.Checked = true;
					break;
				default:
					MorePtBreak.Checked = true;
					break;
			}
			textBoxTwoPt_BreakGap.Text = breakPipePara.OnePtBreakGap;
			textBoxMorePt_BreakGap.Text = breakPipePara.MorePtBreakGap;
		}

		public bool IsTwoPtMode()
		{
			return twoPtBreak.Checked;
		}

		/// <summary>
		/// Two-point mode always returns 0. For example, one-point with "150" gives 150, and a
		/// parsed negative value is clamped to 0.
		/// </summary>
		public int GetBreakDist()
		{
			int result = 0;
			if (onePtBreak.Checked)
			{
				result = textBoxTwoPt_BreakGap.Text.ToInt(0);
			}
			else if (MorePtBreak.Checked)
			{
				result = textBoxMorePt_BreakGap.Text.ToInt(0);
			}
			if (result < 0)
			{
				result = 0;
			}
			return result;
		}

		public void SetBreakStartDist(int dist)
		{
			// The designer leaves this box disabled, so the caller supplies both its value and its
			// enable state.
			textBox150_BreakGap.Text = dist.ToString();
		}

		public int GetBreakStartDist()
		{
			return textBox150_BreakGap.Text.ToInt(0);
		}

		public void SetBreakStartEnable(bool enable)
		{
			textBox150_BreakGap.Enabled = enable;
		}

		private void BreakPipeForm_Activated(object sender, EventArgs e)
		{
			int wMsg = 7;
			SendMessage(mRevitWindow.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
		}

		private void BreakPipeForm_MouseLeave(object sender, EventArgs e)
		{
			// MouseLeave also fires when the pointer moves onto a child control. That case stays
			// inside the client rectangle, so the form keeps focus instead of signalling Revit.
			if (!base.ClientRectangle.Contains(PointToClient(Cursor.Position)))
			{
				int wMsg = 7;
				SendMessage(mRevitWindow.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			}
			else
			{
				Focus();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.twoPtBreak = new System.Windows.Forms.RadioButton();
			this.onePtBreak = new System.Windows.Forms.RadioButton();
			this.MorePtBreak = new System.Windows.Forms.RadioButton();
			this.groupBoxMorePt = new LIB.HYControls.HYGroupBoxBlackSide();
			this.textBoxMorePt_BreakGap = new WelviVio.Controls.HYTextBox();
			this.labelMorePtGap = new System.Windows.Forms.Label();
			this.groupBoxTwoPt = new LIB.HYControls.HYGroupBoxBlackSide();
			this.textBoxTwoPt_BreakGap = new WelviVio.Controls.HYTextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox150 = new LIB.HYControls.HYGroupBoxBlackSide();
			this.textBox150_BreakGap = new WelviVio.Controls.HYTextBox();
			this.label_150PtGap = new System.Windows.Forms.Label();
			this.groupBoxMorePt.SuspendLayout();
			this.groupBoxTwoPt.SuspendLayout();
			this.groupBox150.SuspendLayout();
			this.SuspendLayout();
			// 
			// twoPtBreak
			// 
			this.twoPtBreak.AutoSize = true;
			this.twoPtBreak.Location = new System.Drawing.Point(20, 77);
			this.twoPtBreak.Name = "twoPtBreak";
			this.twoPtBreak.Size = new System.Drawing.Size(71, 16);
			this.twoPtBreak.TabIndex = 2;
			this.twoPtBreak.TabStop = true;
			this.twoPtBreak.Text = "二点打断";
			this.twoPtBreak.UseVisualStyleBackColor = true;
			this.twoPtBreak.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// onePtBreak
			// 
			this.onePtBreak.AutoSize = true;
			this.onePtBreak.Location = new System.Drawing.Point(20, 10);
			this.onePtBreak.Name = "onePtBreak";
			this.onePtBreak.Size = new System.Drawing.Size(71, 16);
			this.onePtBreak.TabIndex = 1;
			this.onePtBreak.TabStop = true;
			this.onePtBreak.Text = "单点打断";
			this.onePtBreak.UseVisualStyleBackColor = true;
			this.onePtBreak.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// MorePtBreak
			// 
			this.MorePtBreak.AutoSize = true;
			this.MorePtBreak.Location = new System.Drawing.Point(17, 146);
			this.MorePtBreak.Name = "MorePtBreak";
			this.MorePtBreak.Size = new System.Drawing.Size(95, 16);
			this.MorePtBreak.TabIndex = 10;
			this.MorePtBreak.TabStop = true;
			this.MorePtBreak.Text = "多点打断间距";
			this.MorePtBreak.UseVisualStyleBackColor = true;
			this.MorePtBreak.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// groupBoxMorePt
			// 
			this.groupBoxMorePt.Controls.Add(this.textBoxMorePt_BreakGap);
			this.groupBoxMorePt.Controls.Add(this.labelMorePtGap);
			this.groupBoxMorePt.Location = new System.Drawing.Point(11, 146);
			this.groupBoxMorePt.Name = "groupBoxMorePt";
			this.groupBoxMorePt.Size = new System.Drawing.Size(175, 61);
			this.groupBoxMorePt.TabIndex = 9;
			this.groupBoxMorePt.TabStop = false;
			// 
			// textBoxMorePt_BreakGap
			// 
			this.textBoxMorePt_BreakGap.DecimalPlaces = ((short)(-1));
			this.textBoxMorePt_BreakGap.Efficacious = ((short)(-1));
			this.textBoxMorePt_BreakGap.Enabled = false;
			this.textBoxMorePt_BreakGap.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxMorePt_BreakGap.IsEmpty = false;
			this.textBoxMorePt_BreakGap.IsInputMinus = false;
			this.textBoxMorePt_BreakGap.IsInputPlus = false;
			this.textBoxMorePt_BreakGap.IsInt = WelviVio.Controls.NumberType.Int;
			this.textBoxMorePt_BreakGap.IsNumber = WelviVio.Controls.InputSelection.Number;
			this.textBoxMorePt_BreakGap.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.textBoxMorePt_BreakGap.IsRecord = true;
			this.textBoxMorePt_BreakGap.IsRemoveZero = false;
			this.textBoxMorePt_BreakGap.Location = new System.Drawing.Point(93, 24);
			this.textBoxMorePt_BreakGap.MostValue = new WelviVio.Controls.MostValue(((double)(0)), ((double)(0)));
			this.textBoxMorePt_BreakGap.Name = "textBoxMorePt_BreakGap";
			this.textBoxMorePt_BreakGap.Prefix = "";
			this.textBoxMorePt_BreakGap.Size = new System.Drawing.Size(65, 21);
			this.textBoxMorePt_BreakGap.TabIndex = 6;
			// 
			// labelMorePtGap
			// 
			this.labelMorePtGap.AutoSize = true;
			this.labelMorePtGap.Location = new System.Drawing.Point(10, 27);
			this.labelMorePtGap.Name = "labelMorePtGap";
			this.labelMorePtGap.Size = new System.Drawing.Size(77, 12);
			this.labelMorePtGap.TabIndex = 5;
			this.labelMorePtGap.Text = "打断碎片间距";
			// 
			// groupBoxTwoPt
			// 
			this.groupBoxTwoPt.Controls.Add(this.textBoxTwoPt_BreakGap);
			this.groupBoxTwoPt.Controls.Add(this.label2);
			this.groupBoxTwoPt.Location = new System.Drawing.Point(12, 12);
			this.groupBoxTwoPt.Name = "groupBoxTwoPt";
			this.groupBoxTwoPt.Size = new System.Drawing.Size(175, 61);
			this.groupBoxTwoPt.TabIndex = 7;
			this.groupBoxTwoPt.TabStop = false;
			// 
			// textBoxTwoPt_BreakGap
			// 
			this.textBoxTwoPt_BreakGap.DecimalPlaces = ((short)(-1));
			this.textBoxTwoPt_BreakGap.Efficacious = ((short)(-1));
			this.textBoxTwoPt_BreakGap.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBoxTwoPt_BreakGap.IsEmpty = false;
			this.textBoxTwoPt_BreakGap.IsInputMinus = false;
			this.textBoxTwoPt_BreakGap.IsInputPlus = false;
			this.textBoxTwoPt_BreakGap.IsInt = WelviVio.Controls.NumberType.Int;
			this.textBoxTwoPt_BreakGap.IsNumber = WelviVio.Controls.InputSelection.Number;
			this.textBoxTwoPt_BreakGap.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.textBoxTwoPt_BreakGap.IsRecord = true;
			this.textBoxTwoPt_BreakGap.IsRemoveZero = false;
			this.textBoxTwoPt_BreakGap.Location = new System.Drawing.Point(93, 26);
			this.textBoxTwoPt_BreakGap.MostValue = new WelviVio.Controls.MostValue(((double)(0)), ((double)(0)));
			this.textBoxTwoPt_BreakGap.Name = "textBoxTwoPt_BreakGap";
			this.textBoxTwoPt_BreakGap.Prefix = "";
			this.textBoxTwoPt_BreakGap.Size = new System.Drawing.Size(65, 21);
			this.textBoxTwoPt_BreakGap.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 29);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 12);
			this.label2.TabIndex = 3;
			this.label2.Text = "打断碎片间距";
			// 
			// groupBox150
			// 
			this.groupBox150.Controls.Add(this.textBox150_BreakGap);
			this.groupBox150.Controls.Add(this.label_150PtGap);
			this.groupBox150.Location = new System.Drawing.Point(12, 79);
			this.groupBox150.Name = "groupBox150";
			this.groupBox150.Size = new System.Drawing.Size(175, 61);
			this.groupBox150.TabIndex = 8;
			this.groupBox150.TabStop = false;
			// 
			// textBox150_BreakGap
			// 
			this.textBox150_BreakGap.DecimalPlaces = ((short)(-1));
			this.textBox150_BreakGap.Efficacious = ((short)(-1));
			this.textBox150_BreakGap.Enabled = false;
			this.textBox150_BreakGap.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.textBox150_BreakGap.IsEmpty = false;
			this.textBox150_BreakGap.IsInputMinus = false;
			this.textBox150_BreakGap.IsInputPlus = false;
			this.textBox150_BreakGap.IsInt = WelviVio.Controls.NumberType.Int;
			this.textBox150_BreakGap.IsNumber = WelviVio.Controls.InputSelection.Number;
			this.textBox150_BreakGap.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.textBox150_BreakGap.IsRecord = true;
			this.textBox150_BreakGap.IsRemoveZero = false;
			this.textBox150_BreakGap.Location = new System.Drawing.Point(93, 24);
			this.textBox150_BreakGap.MostValue = new WelviVio.Controls.MostValue(((double)(0)), ((double)(0)));
			this.textBox150_BreakGap.Name = "textBox150_BreakGap";
			this.textBox150_BreakGap.Prefix = "";
			this.textBox150_BreakGap.Size = new System.Drawing.Size(65, 21);
			this.textBox150_BreakGap.TabIndex = 6;
			// 
			// label_150PtGap
			// 
			this.label_150PtGap.AutoSize = true;
			this.label_150PtGap.Location = new System.Drawing.Point(10, 27);
			this.label_150PtGap.Name = "label_150PtGap";
			this.label_150PtGap.Size = new System.Drawing.Size(77, 12);
			this.label_150PtGap.TabIndex = 5;
			this.label_150PtGap.Text = "打断碎片间距";
			// 
			// BreakPipeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(198, 221);
			this.Controls.Add(this.MorePtBreak);
			this.Controls.Add(this.groupBoxMorePt);
			this.Controls.Add(this.onePtBreak);
			this.Controls.Add(this.twoPtBreak);
			this.Controls.Add(this.groupBoxTwoPt);
			this.Controls.Add(this.groupBox150);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BreakPipeForm";
			this.Text = "打断";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BreakPipeForm_FormClosed);
			this.Load += new System.EventHandler(this.BreakPipeForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BreakPipeForm_KeyDown);
			this.MouseLeave += new System.EventHandler(this.BreakPipeForm_MouseLeave);
			this.groupBoxMorePt.ResumeLayout(false);
			this.groupBoxMorePt.PerformLayout();
			this.groupBoxTwoPt.ResumeLayout(false);
			this.groupBoxTwoPt.PerformLayout();
			this.groupBox150.ResumeLayout(false);
			this.groupBox150.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
