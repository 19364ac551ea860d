/*
 * A Windows Forms palette where the user picks one of three batch layout styles, an inner-wall
 * connection type and a top, middle or bottom alignment. On load it restores the window position
 * through ControlInfoManager, then reads the saved choices from HVACUserSetting and selects the
 * matching controls. The controls' event handlers keep BatchConnStyle, TerminalConnType and
 * AlignType in step, and closing writes those three values back. Each style click and the close
 * path hand focus to the host window, using WM_SETFOCUS (7) on
 * HYDuctConnectAirrTerminalByRectangle.hWndRevit, then simulate an Escape press and release.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.ComponentModel;
using VelbeNex.FormUtility;
using WelviVio;
using WelviVio.DataModel;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
	public class BatchConnTerminalForm : WelviVio.Controls.HYBaseForm
	{
		/// <summary>
		/// Set to true by ReturnFocusToRevit after each style button handoff.
		/// </summary>
		private bool beAutoCancel;

		/// <summary>
		/// Starts as Fitting, the enum's zero value, until LoadBatchStyle or a click changes it.
		/// </summary>
		private BatchConnTerminalForm.ConnStyle batchConnStyle;

		/// <summary>
		/// 0 when rbInternal is checked and 1 when rbExternal is checked; saved as text on close.
		/// </summary>
		public int TerminalConnType;

		/// <summary>
		/// 0 is top, 1 is middle and 2 is bottom, matching the strings LoadConnectionOptions reads.
		/// </summary>
		private int alignType;

		private HVACUserSetting userSetting;

		/// <summary>
		/// Built with an empty control list under the key "BatchConnTerminalForm"; it restores the
		/// layout on load and saves it on closing.
		/// </summary>
		private ControlInfoManager controlInfoManager;

		private IContainer components;

		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide gbBatchStyle;

		private Button btnFittingStyle;

		private Button btnOnDuctStyle;

		private Button btnIntubationStyle;

		public WelviVio.LIB.HYControls.HYGroupBoxBlackSide hyGroupBoxBlackSide2;

		private RadioButton rbBottom;

		private RadioButton rbMiddle;

		private RadioButton rbTop;

		public WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox1;

		private RadioButton rbExternal;

		private RadioButton rbInternal;

		public bool BeAutoCancel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.beAutoCancel;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.beAutoCancel = value;
			}
		}

		public BatchConnTerminalForm.ConnStyle BatchConnStyle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.batchConnStyle;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.batchConnStyle = value;
			}
		}

		public int AlignType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.alignType;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.alignType = value;
			}
		}

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BatchConnTerminalForm()
		{
			InitializeComponent();
			new HYProcessTools().ShowInTaskbarChange(this);
			List<KeyValuePair<Control, bool>> keyValuePairs = new List<KeyValuePair<Control, bool>>();
			this.controlInfoManager = new ControlInfoManager(this, keyValuePairs, "BatchConnTerminalForm", null);
			this.userSetting = new HVACUserSetting();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BatchConnTerminalForm_Load(object sender, EventArgs e)
		{
			// If no saved layout can be applied, the form falls back to the fixed screen position
			// (230, 170).
			if (this.controlInfoManager != null && !this.controlInfoManager.SetControlInfoToForm())
			{
				base.Location = new Point(230, 170);
			}
			base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
			this.InitializeSettings();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeSettings()
		{
			this.LoadBatchStyle();
			this.LoadConnectionOptions();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadConnectionOptions()
		{
			// Any value other than "0", including null or empty, selects external.
			if (this.userSetting.GetTerminalConnectionType() == "0")
			{
				this.rbInternal.Checked = true;
			}
			else
			{
				this.rbExternal.Checked = true;
			}
			string terminalAlignType = this.userSetting.GetTerminalAlignType();
			// "0" selects top and "2" selects bottom; anything else, including "1" or a missing
			// value, falls through to middle. AlignType is set explicitly because checking
			// rbMiddle, which the designer already checks, raises no CheckedChanged.
			if (terminalAlignType == "0")
			{
				this.rbTop.Checked = true;
				this.AlignType = 0;
				return;
			}
			if (terminalAlignType == "2")
			{
				this.rbBottom.Checked = true;
				this.AlignType = 2;
				return;
			}
			this.rbMiddle.Checked = true;
			this.AlignType = 1;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadBatchStyle()
		{
			string batchConnTerminalStyle = this.userSetting.GetBatchConnTerminalStyle();
			// An empty setting becomes "Fitting". An unknown non-empty value returns without
			// activating any button, so BatchConnStyle stays Fitting and no button is highlighted.
			if (string.IsNullOrEmpty(batchConnTerminalStyle))
			{
				batchConnTerminalStyle = "Fitting";
			}
			string str = batchConnTerminalStyle;
			if (str == "Fitting")
			{
				this.ActivateButton(this.btnFittingStyle);
				return;
			}
			if (str == "OnDuct")
			{
				this.ActivateButton(this.btnOnDuctStyle);
				return;
			}
			if (str != "Intubation")
			{
				return;
			}
			this.ActivateButton(this.btnIntubationStyle);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void StyleButton_Click(object sender, EventArgs e)
		{
			Button button = sender as Button;
			Color backColor = base.BackColor;
			Color lightSkyBlue = Color.LightSkyBlue;
			// The choice rests on the control's Name, not its Text.
			string name = button.Name;
			if (name == "btnFittingStyle")
			{
				this.BatchConnStyle = BatchConnTerminalForm.ConnStyle.Fitting;
				this.btnFittingStyle.BackColor = lightSkyBlue;
				// The chained assignment resets both other buttons to the form's background
				// colour, so exactly one button stays highlighted.
				this.btnOnDuctStyle.BackColor = (this.btnIntubationStyle.BackColor = backColor);
			}
			else if (name == "btnOnDuctStyle")
			{
				this.BatchConnStyle = BatchConnTerminalForm.ConnStyle.OnDuct;
				this.btnFittingStyle.BackColor = (this.btnIntubationStyle.BackColor = backColor);
				this.btnOnDuctStyle.BackColor = lightSkyBlue;
			}
			else if (name == "btnIntubationStyle")
			{
				this.BatchConnStyle = BatchConnTerminalForm.ConnStyle.Intubation;
				this.btnIntubationStyle.BackColor = lightSkyBlue;
				this.btnOnDuctStyle.BackColor = backColor;
				this.btnFittingStyle.BackColor = backColor;
			}
			// Runs even when the sender's name matches no style.
			this.ReturnFocusToRevit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BatchConnTerminalForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.controlInfoManager != null)
			{
				this.controlInfoManager.GetControlInfoToXml();
			}
			// The enum is stored by name ("Fitting", "OnDuct" or "Intubation"), which are the
			// strings LoadBatchStyle compares against.
			this.userSetting.WriteBatchConnTerminalStyle(this.BatchConnStyle.ToString());
			this.userSetting.WriteTerminalConnectionType(this.TerminalConnType.ToString());
			this.userSetting.WriteTerminalAlignType(this.AlignType.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ActivateButton(Button button)
		{
			// StyleButton_Click is called directly, so loading a saved style also sets
			// BatchConnStyle, recolours the buttons and returns focus to the host.
			this.StyleButton_Click(button, EventArgs.Empty);
			button.Select();
			button.Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BatchConnTerminalForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			int keyDownFlag = 0;
			byte escapeKey = 27;
			// After closing, focus goes back to the host window and an Escape key-down is followed
			// by a key-up (flag 2, KEYEVENTF_KEYUP).
			BatchConnTerminalForm.SendMessage(HYDuctConnectAirrTerminalByRectangle.hWndRevit.Handle, 7, IntPtr.Zero, IntPtr.Zero);
			BatchConnTerminalForm.keybd_event(escapeKey, 0, keyDownFlag, 0);
			BatchConnTerminalForm.keybd_event(escapeKey, 0, 2, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BatchConnTerminalForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				base.Close();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BatchConnTerminalForm_MouseLeave(object sender, EventArgs e)
		{
			// When the cursor is outside the client rectangle, focus is handed to the host;
			// otherwise the form takes focus back.
			if (!base.ClientRectangle.Contains(Cursor.Position))
			{
				BatchConnTerminalForm.SendMessage(HYDuctConnectAirrTerminalByRectangle.hWndRevit.Handle, 7, IntPtr.Zero, IntPtr.Zero);
				return;
			}
			base.Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReturnFocusToRevit()
		{
			// Keeps the cursor's X and puts it one pixel below the form's bottom edge before the
			// focus message and Escape are sent.
			Cursor.Position = new Point(Cursor.Position.X, base.Bottom + 1);
			this.FocusRevitWindow();
			this.SendEscapeKey();
			this.BeAutoCancel = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SendEscapeKey()
		{
			int keyDownFlag = 0;
			byte escapeKey = 27;
			BatchConnTerminalForm.keybd_event(escapeKey, 0, keyDownFlag, 0);
			BatchConnTerminalForm.keybd_event(escapeKey, 0, 2, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FocusRevitWindow()
		{
			BatchConnTerminalForm.SendMessage(HYDuctConnectAirrTerminalByRectangle.hWndRevit.Handle, 7, IntPtr.Zero, IntPtr.Zero);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConnectionType_CheckedChanged(object sender, EventArgs e)
		{
			// Both radio buttons share this handler, so it reads the current state instead of the
			// sender.
			if (this.rbExternal.Checked)
			{
				this.TerminalConnType = 1;
				return;
			}
			this.TerminalConnType = 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AlignType_CheckedChanged(object sender, EventArgs e)
		{
			// Fires for the button being unchecked as well as the one being checked. Reading the
			// live states in order gives the same result either way; if none is checked, AlignType
			// keeps its value.
			if (this.rbTop.Checked)
			{
				this.AlignType = 0;
				return;
			}
			if (this.rbMiddle.Checked)
			{
				this.AlignType = 1;
				return;
			}
			if (this.rbBottom.Checked)
			{
				this.AlignType = 2;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BatchConnTerminalForm));
			this.gbBatchStyle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.btnIntubationStyle = new Button();
			this.btnOnDuctStyle = new Button();
			this.btnFittingStyle = new Button();
			this.hyGroupBoxBlackSide2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.rbBottom = new RadioButton();
			this.rbMiddle = new RadioButton();
			this.rbTop = new RadioButton();
			this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.rbExternal = new RadioButton();
			this.rbInternal = new RadioButton();
			this.gbBatchStyle.SuspendLayout();
			this.hyGroupBoxBlackSide2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			base.SuspendLayout();
			this.gbBatchStyle.Controls.Add(this.btnIntubationStyle);
			this.gbBatchStyle.Controls.Add(this.btnOnDuctStyle);
			this.gbBatchStyle.Controls.Add(this.btnFittingStyle);
			this.gbBatchStyle.Location = new Point(2, 12);
			this.gbBatchStyle.Name = "gbBatchStyle";
			this.gbBatchStyle.Size = new Size(151, 444);
			this.gbBatchStyle.TabIndex = 0;
			this.gbBatchStyle.TabStop = false;
			this.gbBatchStyle.Text = "连风管布局方式设置:";
			this.btnIntubationStyle.BackgroundImage = (Image)resources.GetObject("btnIntubationStyle.BackgroundImage");
			this.btnIntubationStyle.BackgroundImageLayout = ImageLayout.None;
			this.btnIntubationStyle.FlatStyle = FlatStyle.Flat;
			this.btnIntubationStyle.ImageAlign = ContentAlignment.TopCenter;
			this.btnIntubationStyle.Location = new Point(6, 160);
			this.btnIntubationStyle.Name = "btnIntubationStyle";
			this.btnIntubationStyle.Size = new Size(140, 140);
			this.btnIntubationStyle.TabIndex = 2;
			this.btnIntubationStyle.Text = "666";
			this.btnIntubationStyle.TextAlign = ContentAlignment.BottomCenter;
			this.btnIntubationStyle.TextImageRelation = TextImageRelation.TextBeforeImage;
			this.btnIntubationStyle.UseVisualStyleBackColor = true;
			this.btnIntubationStyle.Click += new EventHandler(this.StyleButton_Click);
			this.btnOnDuctStyle.BackgroundImage = (Image)resources.GetObject("btnOnDuctStyle.BackgroundImage");
			this.btnOnDuctStyle.BackgroundImageLayout = ImageLayout.None;
			this.btnOnDuctStyle.FlatStyle = FlatStyle.Flat;
			this.btnOnDuctStyle.ImageAlign = ContentAlignment.TopCenter;
			this.btnOnDuctStyle.Location = new Point(6, 300);
			this.btnOnDuctStyle.Name = "btnOnDuctStyle";
			this.btnOnDuctStyle.Size = new Size(140, 140);
			this.btnOnDuctStyle.TabIndex = 1;
			this.btnOnDuctStyle.Text = "555";
			this.btnOnDuctStyle.TextAlign = ContentAlignment.BottomCenter;
			this.btnOnDuctStyle.TextImageRelation = TextImageRelation.TextBeforeImage;
			this.btnOnDuctStyle.UseVisualStyleBackColor = true;
			this.btnOnDuctStyle.Click += new EventHandler(this.StyleButton_Click);
			this.btnFittingStyle.BackgroundImage = (Image)resources.GetObject("btnFittingStyle.BackgroundImage");
			this.btnFittingStyle.BackgroundImageLayout = ImageLayout.None;
			this.btnFittingStyle.FlatStyle = FlatStyle.Flat;
			this.btnFittingStyle.ImageAlign = ContentAlignment.TopCenter;
			this.btnFittingStyle.Location = new Point(6, 20);
			this.btnFittingStyle.Name = "btnFittingStyle";
			this.btnFittingStyle.Size = new Size(140, 140);
			this.btnFittingStyle.TabIndex = 0;
			this.btnFittingStyle.Text = "777";
			this.btnFittingStyle.TextAlign = ContentAlignment.BottomCenter;
			this.btnFittingStyle.TextImageRelation = TextImageRelation.TextBeforeImage;
			this.btnFittingStyle.UseVisualStyleBackColor = true;
			this.btnFittingStyle.Click += new EventHandler(this.StyleButton_Click);
			this.hyGroupBoxBlackSide2.Controls.Add(this.rbBottom);
			this.hyGroupBoxBlackSide2.Controls.Add(this.rbMiddle);
			this.hyGroupBoxBlackSide2.Controls.Add(this.rbTop);
			this.hyGroupBoxBlackSide2.Location = new Point(8, 543);
			this.hyGroupBoxBlackSide2.Name = "hyGroupBoxBlackSide2";
			this.hyGroupBoxBlackSide2.Size = new Size(139, 102);
			this.hyGroupBoxBlackSide2.TabIndex = 10;
			this.hyGroupBoxBlackSide2.TabStop = false;
			this.hyGroupBoxBlackSide2.Text = "布局方式:";
			this.rbBottom.AutoSize = true;
			this.rbBottom.Location = new Point(22, 74);
			this.rbBottom.Name = "rbBottom";
			this.rbBottom.Size = new Size(59, 16);
			this.rbBottom.TabIndex = 6;
			this.rbBottom.Text = "居下";
			this.rbBottom.UseVisualStyleBackColor = true;
			this.rbBottom.CheckedChanged += new EventHandler(this.AlignType_CheckedChanged);
			this.rbMiddle.AutoSize = true;
			this.rbMiddle.Checked = true;
			this.rbMiddle.Location = new Point(22, 47);
			this.rbMiddle.Name = "rbMiddle";
			this.rbMiddle.Size = new Size(59, 16);
			this.rbMiddle.TabIndex = 5;
			this.rbMiddle.TabStop = true;
			this.rbMiddle.Text = "居中";
			this.rbMiddle.UseVisualStyleBackColor = true;
			this.rbMiddle.CheckedChanged += new EventHandler(this.AlignType_CheckedChanged);
			this.rbTop.AutoSize = true;
			this.rbTop.Location = new Point(22, 20);
			this.rbTop.Name = "rbTop";
			this.rbTop.Size = new Size(59, 16);
			this.rbTop.TabIndex = 4;
			this.rbTop.Text = "居上";
			this.rbTop.UseVisualStyleBackColor = true;
			this.rbTop.CheckedChanged += new EventHandler(this.AlignType_CheckedChanged);
			this.groupBox1.Controls.Add(this.rbExternal);
			this.groupBox1.Controls.Add(this.rbInternal);
			this.groupBox1.Location = new Point(8, 462);
			this.groupBox1.Name = "gbSide";
			this.groupBox1.Size = new Size(139, 75);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "内壁连接类型";
			this.rbExternal.AutoSize = true;
			this.rbExternal.Location = new Point(22, 48);
			this.rbExternal.Name = "rbExternal";
			this.rbExternal.Size = new Size(83, 16);
			this.rbExternal.TabIndex = 5;
			this.rbExternal.Text = "外连外圈";
			this.rbExternal.UseVisualStyleBackColor = true;
			this.rbExternal.CheckedChanged += new EventHandler(this.ConnectionType_CheckedChanged);
			this.rbInternal.AutoSize = true;
			this.rbInternal.Checked = true;
			this.rbInternal.Location = new Point(22, 20);
			this.rbInternal.Name = "rbInternal";
			this.rbInternal.Size = new Size(71, 16);
			this.rbInternal.TabIndex = 4;
			this.rbInternal.TabStop = true;
			this.rbInternal.Text = "内连内圈";
			this.rbInternal.UseVisualStyleBackColor = true;
			this.rbInternal.CheckedChanged += new EventHandler(this.ConnectionType_CheckedChanged);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(156, 652);
			base.Controls.Add(this.hyGroupBoxBlackSide2);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.gbBatchStyle);
			base.Name = "BatchConnTerminalForm";
			this.Text = "批量布局";
			this.FormClosing += new FormClosingEventHandler(this.BatchConnTerminalForm_FormClosing);
			this.FormClosed += new FormClosedEventHandler(this.BatchConnTerminalForm_FormClosed);
			this.Load += new EventHandler(this.BatchConnTerminalForm_Load);
			this.KeyDown += new KeyEventHandler(this.BatchConnTerminalForm_KeyDown);
			this.MouseLeave += new EventHandler(this.BatchConnTerminalForm_MouseLeave);
			this.gbBatchStyle.ResumeLayout(false);
			this.hyGroupBoxBlackSide2.ResumeLayout(false);
			this.hyGroupBoxBlackSide2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Values are saved by name, so renaming a member orphans saved settings. Fitting being
		/// first makes it the default.
		/// </summary>
		public enum ConnStyle
		{
			Fitting,
			OnDuct,
			Intubation
		}
	}
}
