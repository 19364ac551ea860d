/*
 * Provides a small floating toolstrip that chooses a drawing or selection mode for an editing
 * session run in a host window whose handle is passed in. Each button click records the chosen
 * OperateType, updates the check marks, raises the PickButton and m_clickMode flags, and hands
 * focus back to the host. Position and last mode persist in a per-style settings file in the temp
 * folder. The file is read on Load and written on FormClosing. Callers poll IfOk, IfClose,
 * IfWinFormClose, PickButton and CurrentOperateType to learn what happened.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HYElementFinish.ColumnSurface.Forms
{
	public class EditingInterfaceForm : Form
	{
		/// <summary>
		/// Selects which settings file is used and how the reference-selection button maps to an
		/// OperateType.
		/// </summary>
		public enum FormOperateStyle
		{
			FOS_Wall,
			FOS_Column,
			FOS_FLOOR,
			FOS_FIRE,
			FOS_ClearHighPlane,
			FOS_ClearHighCheck
		}

		public enum OperateType
		{
			OT_DrawLine = 1,
			OT_DrawRect,
			OT_DrawArc3Pt,
			OT_DrawArcCenter,
			OT_SelectRefCurve,
			OT_SelectRefWall,
			OT_SelectRefColumn,
			OT_SelectRefFloor,
			OT_Delete
		}

		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		/// <summary>
		/// Shared by every instance. The static constructor sets it to 1, ReadFormSettings
		/// overwrites it from the file, and SaveFormSettings writes it back.
		/// </summary>
		private static int s_restoreMode;

		private bool m_ifOk;

		private bool m_ifClose;

		private bool m_ifWinFormClose;

		/// <summary>
		/// Starts as OT_DrawLine to match the designer, which marks toolStripLine as checked.
		/// </summary>
		private OperateType m_currentOperateType = OperateType.OT_DrawLine;

		private bool m_pickButton;

		/// <summary>
		/// Set to true by every toolbar click and never cleared here, so any reset is left to the
		/// caller.
		/// </summary>
		public bool m_clickMode;

		private FormOperateStyle m_formOperateStyle;

		private IntPtr m_handle;

		private bool m_escapePressed;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStrip toolStrip;

		private System.Windows.Forms.ToolStripButton toolStripLine;

		private System.Windows.Forms.ToolStripButton toolStripRectangle;

		private System.Windows.Forms.ToolStripButton toolStripArc3Pt;

		private System.Windows.Forms.ToolStripButton toolStripArcCenter;

		private System.Windows.Forms.ToolStripButton toolStripSelectRefCurve;

		private System.Windows.Forms.ToolStripButton toolStripSelectRefWall;

		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

		private System.Windows.Forms.ToolStripButton toolStripEraser;

		public bool IfOk => m_ifOk;

		public bool IfClose => m_ifClose;

		/// <summary>
		/// Set only by WndProc, so it is true only when the form received message 274 with WParam
		/// 61536.
		/// </summary>
		public bool IfWinFormClose
		{
			get
			{
				return m_ifWinFormClose;
			}
			private set
			{
				m_ifWinFormClose = value;
			}
		}

		public bool PickButton
		{
			get
			{
				return m_pickButton;
			}
			set
			{
				m_pickButton = value;
			}
		}

		/// <summary>
		/// Constant true; no state in this class affects it.
		/// </summary>
		public bool IsContinuous => true;

		public OperateType CurrentOperateType => m_currentOperateType;

		private void SetHostFocus()
		{
			// Sends message 7 to the host handle passed to the constructor, not to this form.
			int wMsg = 7;
			SendMessage(m_handle, wMsg, IntPtr.Zero, IntPtr.Zero);
		}

		private void PressEscape()
		{
			// Sends two keybd_event calls for key value 27 that differ only in their flags
			// argument: the first passes dwExtraInfo (0) and the second passes dwFlags (2).
			byte bScan = 27;
			int dwExtraInfo = 0;
			int dwFlags = 2;
			keybd_event(bScan, 0, dwExtraInfo, 0);
			keybd_event(bScan, 0, dwFlags, 0);
		}

		protected override void WndProc(ref Message msg)
		{
			// Records the flag before default processing, so it is already set when FormClosing
			// and FormClosed run.
			if (msg.Msg == 274 && (int)msg.WParam == 61536)
			{
				m_ifWinFormClose = true;
				base.WndProc(ref msg);
			}
			else
			{
				base.WndProc(ref msg);
			}
		}

		public EditingInterfaceForm(IntPtr handle, FormOperateStyle formOperateStyle)
		{
			m_handle = handle;
			m_formOperateStyle = formOperateStyle;
			InitializeComponent();
		}

		/// <summary>
		/// The file holds four integer lines: X, Y, restore mode and operate type. Without a file
		/// the form centres itself and the line tool is selected. Convert.ToInt32 returns 0 for a
		/// missing line and throws FormatException for text that is not a number.
		/// </summary>
		private void ReadFormSettings()
		{
			string text = System.IO.Path.GetTempPath() + GetSettingFileName();
			if (!System.IO.File.Exists(text))
			{
				base.StartPosition = FormStartPosition.CenterScreen;
				m_currentOperateType = OperateType.OT_DrawLine;
				UpdateButtonStates(m_currentOperateType);
				return;
			}
			base.StartPosition = FormStartPosition.Manual;
			System.IO.FileStream stream = new System.IO.FileStream(text, System.IO.FileMode.Open);
			System.IO.StreamReader streamReader = new System.IO.StreamReader(stream);
			streamReader.BaseStream.Seek(0L, System.IO.SeekOrigin.Begin);
			int savedX = Convert.ToInt32(streamReader.ReadLine());
			int savedY = Convert.ToInt32(streamReader.ReadLine());
			// For FOS_FIRE the saved position is read but ignored, and the control box is hidden
			// instead.
			if (m_formOperateStyle != FormOperateStyle.FOS_FIRE)
			{
				base.Location = new System.Drawing.Point(savedX, savedY);
			}
			else
			{
				base.ControlBox = false;
			}
			s_restoreMode = Convert.ToInt32(streamReader.ReadLine());
			// The operate type is restored only when the mode line is 1. Otherwise the default
			// OT_DrawLine and the designer check states remain.
			if (s_restoreMode == 1)
			{
				m_currentOperateType = (OperateType)Convert.ToInt32(streamReader.ReadLine());
				// Converts a saved wall or column choice to the equivalent for this style. For
				// example, 6 (OT_SelectRefWall) saved by a wall form becomes OT_SelectRefColumn
				// when opened as FOS_Column.
				if (m_currentOperateType == OperateType.OT_SelectRefWall && m_formOperateStyle == FormOperateStyle.FOS_Column)
				{
					m_currentOperateType = OperateType.OT_SelectRefColumn;
				}
				else if (m_currentOperateType == OperateType.OT_SelectRefColumn && m_formOperateStyle == FormOperateStyle.FOS_Wall)
				{
					m_currentOperateType = OperateType.OT_SelectRefWall;
				}
				UpdateButtonStates(m_currentOperateType);
			}
			streamReader.Close();
			stream.Close();
		}

		/// <summary>
		/// Makes the check marks exclusive. OT_SelectRefWall and OT_SelectRefColumn both check the
		/// same reference button. A value matching no branch leaves every button unchecked.
		/// </summary>
		private void UpdateButtonStates(OperateType operateType)
		{
			if (operateType == OperateType.OT_DrawLine)
			{
				toolStripLine.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripLine.CheckState = CheckState.Unchecked;
			}
			if (operateType == OperateType.OT_DrawRect)
			{
				toolStripRectangle.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripRectangle.CheckState = CheckState.Unchecked;
			}
			if (operateType == OperateType.OT_DrawArc3Pt)
			{
				toolStripArc3Pt.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripArc3Pt.CheckState = CheckState.Unchecked;
			}
			if (operateType == OperateType.OT_DrawArcCenter)
			{
				toolStripArcCenter.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripArcCenter.CheckState = CheckState.Unchecked;
			}
			if (operateType == OperateType.OT_SelectRefCurve)
			{
				toolStripSelectRefCurve.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripSelectRefCurve.CheckState = CheckState.Unchecked;
			}
			if (operateType == OperateType.OT_SelectRefWall || operateType == OperateType.OT_SelectRefColumn)
			{
				toolStripSelectRefWall.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripSelectRefWall.CheckState = CheckState.Unchecked;
			}
			if (operateType == OperateType.OT_Delete)
			{
				toolStripEraser.CheckState = CheckState.Checked;
			}
			else
			{
				toolStripEraser.CheckState = CheckState.Unchecked;
			}
		}

		/// <summary>
		/// FileMode.Create truncates any earlier file. The write order must match the read order in
		/// ReadFormSettings.
		/// </summary>
		private void SaveFormSettings()
		{
			string path = System.IO.Path.GetTempPath() + GetSettingFileName();
			using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Create))
			{
				using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(stream))
				{
					streamWriter.WriteLine(base.Location.X);
					streamWriter.WriteLine(base.Location.Y);
					streamWriter.WriteLine(s_restoreMode);
					streamWriter.WriteLine((int)m_currentOperateType);
					streamWriter.Flush();
				}
			}
		}

		/// <summary>
		/// Each style has its own file, so wall, column, floor and other sessions remember separate
		/// positions and modes.
		/// </summary>
		private string GetSettingFileName()
		{
			string text = string.Empty;
			if (m_formOperateStyle == FormOperateStyle.FOS_Wall)
			{
				text = "editform.ini";
			}
			else if (m_formOperateStyle == FormOperateStyle.FOS_Column)
			{
				text = "columneditform.ini";
			}
			else if (m_formOperateStyle == FormOperateStyle.FOS_FIRE)
			{
				text = "columnfireform.ini";
			}
			else if (m_formOperateStyle == FormOperateStyle.FOS_FLOOR)
			{
				text = "floorform.ini";
			}
			else if (m_formOperateStyle == FormOperateStyle.FOS_ClearHighPlane)
			{
				text = "clearhighplaneform.ini";
			}
			else if (m_formOperateStyle == FormOperateStyle.FOS_ClearHighCheck)
			{
				text = "clearhighcheckform.ini";
			}
			return text;
		}

		private void ReturnToHost()
		{
			// Keeps the cursor's X and moves it one pixel below the form's bottom edge. It then
			// focuses the host and sends the key pair, in that order.
			System.Windows.Forms.Cursor.Position = new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, base.Bottom + 1);
			SetHostFocus();
			PressEscape();
		}

		private void EditingInterfaceForm_Load(object sender, EventArgs e)
		{
			Icon = WelviVio.LIB.Resource.WelviVioIcon;
			ReadFormSettings();
		}

		private void EditingInterfaceForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			m_ifClose = true;
			SaveFormSettings();
		}

		private void EditingInterfaceForm_MouseLeave(object sender, EventArgs e)
		{
			// MouseLeave can also fire when the cursor moves onto the toolstrip. Focus goes back
			// to the host only if the cursor is really outside the client area.
			if (!base.ClientRectangle.Contains(base.PointToClient(System.Windows.Forms.Cursor.Position)))
			{
				SetHostFocus();
			}
			else
			{
				Focus();
			}
		}

		private void toolStripLine_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_DrawLine;
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		private void toolStripRectangle_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_DrawRect;
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		private void toolStripArc3Pt_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_DrawArc3Pt;
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		private void toolStripArcCenter_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_DrawArcCenter;
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		private void toolStripSelectRefCurve_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_SelectRefCurve;
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		/// <summary>
		/// A single button serves walls, columns and floors. The recorded type depends on the form
		/// style: OT_SelectRefWall for the other styles, OT_SelectRefColumn for FOS_Column,
		/// OT_SelectRefFloor for FOS_FLOOR.
		/// </summary>
		private void toolStripSelectRefWall_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_SelectRefWall;
			if (m_formOperateStyle == FormOperateStyle.FOS_Column)
			{
				m_currentOperateType = OperateType.OT_SelectRefColumn;
			}
			else if (m_formOperateStyle == FormOperateStyle.FOS_FLOOR)
			{
				m_currentOperateType = OperateType.OT_SelectRefFloor;
			}
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		private void toolStripEraser_Click(object sender, EventArgs e)
		{
			m_currentOperateType = OperateType.OT_Delete;
			UpdateButtonStates(m_currentOperateType);
			m_pickButton = true;
			m_clickMode = true;
			ReturnToHost();
		}

		private void EditingInterfaceForm_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void toolStripRectangle_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void toolStripArc3Pt_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void toolStripArcCenter_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void toolStripSelectRefCurve_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void toolStripSelectRefWall_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void toolStripEraser_MouseEnter(object sender, EventArgs e)
		{
			Focus();
		}

		private void EditingInterfaceForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Focus returns to the host after an Escape close. It also returns after a system-menu
			// close while m_ifOk is false. Other closes leave focus alone.
			if (m_escapePressed)
			{
				ReturnToHost();
			}
			else if (!m_ifOk && m_ifWinFormClose)
			{
				ReturnToHost();
			}
		}

		private void EditingInterfaceForm_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is enabled, so Escape reaches this handler even when the toolstrip has
			// focus.
			if (e.KeyCode == Keys.Escape)
			{
				m_escapePressed = true;
				Close();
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

		/// <summary>
		/// Designer layout: seven image buttons and a separator in a 184×28 fixed dialog kept out
		/// of the taskbar. Button Text values double as tooltips. Load, closing, key and mouse
		/// events are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(EditingInterfaceForm));
			toolStrip = new System.Windows.Forms.ToolStrip();
			toolStripLine = new System.Windows.Forms.ToolStripButton();
			toolStripRectangle = new System.Windows.Forms.ToolStripButton();
			toolStripArc3Pt = new System.Windows.Forms.ToolStripButton();
			toolStripArcCenter = new System.Windows.Forms.ToolStripButton();
			toolStripSelectRefCurve = new System.Windows.Forms.ToolStripButton();
			toolStripSelectRefWall = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripEraser = new System.Windows.Forms.ToolStripButton();
			toolStrip.SuspendLayout();
			SuspendLayout();
			toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
			toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[8] { toolStripLine, toolStripRectangle, toolStripArc3Pt, toolStripArcCenter, toolStripSelectRefCurve, toolStripSelectRefWall, toolStripSeparator1, toolStripEraser });
			toolStrip.Location = new System.Drawing.Point(0, 0);
			toolStrip.Name = "Edit_btToolStrip";
			toolStrip.Size = new System.Drawing.Size(184, 27);
			toolStrip.TabIndex = 1;
			toolStrip.Text = "Edit_toolStrip";
			toolStripLine.Checked = true;
			toolStripLine.CheckOnClick = true;
			toolStripLine.CheckState = System.Windows.Forms.CheckState.Checked;
			toolStripLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripLine.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripLine.Image");
			toolStripLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripLine.Name = "toolStripLine";
			toolStripLine.Size = new System.Drawing.Size(24, 24);
			toolStripLine.Text = "画线";
			toolStripLine.ToolTipText = "画线";
			toolStripLine.Click += new System.EventHandler(toolStripLine_Click);
			toolStripRectangle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripRectangle.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripRectangle.Image");
			toolStripRectangle.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripRectangle.Name = "toolStripRectangle";
			toolStripRectangle.Size = new System.Drawing.Size(24, 24);
			toolStripRectangle.Text = "矩形";
			toolStripRectangle.ToolTipText = "矩形";
			toolStripRectangle.Click += new System.EventHandler(toolStripRectangle_Click);
			toolStripRectangle.MouseEnter += new System.EventHandler(toolStripRectangle_MouseEnter);
			toolStripArc3Pt.CheckOnClick = true;
			toolStripArc3Pt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripArc3Pt.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripArc3Pt.Image");
			toolStripArc3Pt.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripArc3Pt.Name = "toolStripArc3Pt";
			toolStripArc3Pt.Size = new System.Drawing.Size(24, 24);
			toolStripArc3Pt.Text = "3点画弧线";
			toolStripArc3Pt.ToolTipText = "3点画弧线";
			toolStripArc3Pt.Click += new System.EventHandler(toolStripArc3Pt_Click);
			toolStripArc3Pt.MouseEnter += new System.EventHandler(toolStripArc3Pt_MouseEnter);
			toolStripArcCenter.CheckOnClick = true;
			toolStripArcCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripArcCenter.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripArcCenter.Image");
			toolStripArcCenter.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripArcCenter.Name = "toolStripArcCenter";
			toolStripArcCenter.Size = new System.Drawing.Size(24, 24);
			toolStripArcCenter.Text = "中心点画弧线";
			toolStripArcCenter.ToolTipText = "中心点画弧线";
			toolStripArcCenter.Click += new System.EventHandler(toolStripArcCenter_Click);
			toolStripArcCenter.MouseEnter += new System.EventHandler(toolStripArcCenter_MouseEnter);
			toolStripSelectRefCurve.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripSelectRefCurve.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripSelectRefCurve.Image");
			toolStripSelectRefCurve.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripSelectRefCurve.Name = "toolStripSelectRefCurve";
			toolStripSelectRefCurve.Size = new System.Drawing.Size(24, 24);
			toolStripSelectRefCurve.Text = "选参考线";
			toolStripSelectRefCurve.ToolTipText = "选参考线";
			toolStripSelectRefCurve.Click += new System.EventHandler(toolStripSelectRefCurve_Click);
			toolStripSelectRefCurve.MouseEnter += new System.EventHandler(toolStripSelectRefCurve_MouseEnter);
			toolStripSelectRefWall.CheckOnClick = true;
			toolStripSelectRefWall.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripSelectRefWall.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripSelectRefWall.Image");
			toolStripSelectRefWall.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripSelectRefWall.Name = "toolStripSelectRefWall";
			toolStripSelectRefWall.Size = new System.Drawing.Size(24, 24);
			toolStripSelectRefWall.Text = "选参考墙";
			toolStripSelectRefWall.ToolTipText = "选参考墙";
			toolStripSelectRefWall.Click += new System.EventHandler(toolStripSelectRefWall_Click);
			toolStripSelectRefWall.MouseEnter += new System.EventHandler(toolStripSelectRefWall_MouseEnter);
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
			toolStripEraser.CheckOnClick = true;
			toolStripEraser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			toolStripEraser.Image = (System.Drawing.Image)componentResourceManager.GetObject("EditingInterfaceForm.toolStripEraser.Image");
			toolStripEraser.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripEraser.Name = "toolStripEraser";
			toolStripEraser.Size = new System.Drawing.Size(24, 24);
			toolStripEraser.Text = "删除线";
			toolStripEraser.ToolTipText = "删除现有线";
			toolStripEraser.Click += new System.EventHandler(toolStripEraser_Click);
			toolStripEraser.MouseEnter += new System.EventHandler(toolStripEraser_MouseEnter);
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(184, 28);
			base.Controls.Add(toolStrip);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "EditingInterfaceForm";
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Text = "绘制界面";
			base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(EditingInterfaceForm_FormClosing);
			base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(EditingInterfaceForm_FormClosed);
			base.Load += new System.EventHandler(EditingInterfaceForm_Load);
			KeyDown += new System.Windows.Forms.KeyEventHandler(EditingInterfaceForm_KeyDown);
			MouseEnter += new System.EventHandler(EditingInterfaceForm_MouseEnter);
			MouseLeave += new System.EventHandler(EditingInterfaceForm_MouseLeave);
			toolStrip.ResumeLayout(false);
			toolStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Defaults the shared restore mode to 1, so the first session without a settings file
		/// saves a file that restores the mode next time.
		/// </summary>
		static EditingInterfaceForm()
		{
			s_restoreMode = 1;
		}
	}
}
