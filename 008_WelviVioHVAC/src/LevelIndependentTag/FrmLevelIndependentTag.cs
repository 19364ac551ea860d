/*
 * Runs a small settings window for level tags on pipes and shows a preview image of the chosen
 * combination. Each radio-button change rebuilds a preview key in SetPictureDisplay and copies the
 * choices into pipeLevTagSet through GetFormParameters. Load restores the window position and the
 * four saved choices, then reads the offset-mark and font settings from UserSetting. Closing the
 * window or pressing Escape saves the choices and hands focus back to the main window in
 * PipeIndepententTag.wndRevit. ContorlProcess records that hand-off, and the next handler call
 * after it triggers one more focus return.
 */
using WelviVio.LIB.HYControls;
using WelviVio.HVAC;
using WelviVio.HVAC.Properties;
using VelbeNex;
using VelbeNex.FormUtility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC.LevelIndependentTag
{
	using Resources = WelviVio.HVAC.Properties.Resources;
	public class FrmLevelIndependentTag : Form
	{
		/// <summary>
		/// Result read by callers; GetFormParameters rewrites all four of its flags on every
		/// radio-button change.
		/// </summary>
		public PipeLevelTagSet pipeLevTagSet;

		/// <summary>
		/// Chooses which enabling rules ContorlDisable applies; the constructor sets it from its
		/// isPanel argument.
		/// </summary>
		public bool isPlane;

		private UserSetting userSetting;

		private FormTotalMarkSetting formTotalMarkSetting;

		/// <summary>
		/// Maps preview keys built by SetPictureDisplay to bitmaps; it is filled once in the
		/// constructor.
		/// </summary>
		private Dictionary<string, Image> imageDic;

		private ControlInfoManager controlInfoManager;

		private IContainer components;

		private PictureBox picTag;

		public RadioButton rdoNoTriangle;

		public RadioButton rdoTriangle;

		public RadioButton rdoMutliple;

		public RadioButton rdoSingle;

		public RadioButton rdoBelowLine;

		public RadioButton rdoOnLine;

		public RadioButton rdoLeadWire;

		public RadioButton rdoNoLeadWire;

		private Button btnOK;

		private HYGroupBoxBlackSide grpTag;

		private HYGroupBoxBlackSide grbTagType;

		private HYGroupBoxBlackSide grbLabelingModel;

		private HYGroupBoxBlackSide grbLabelingStyle;

		private HYGroupBoxBlackSide grbStyleLine;

		public PipeOffsetMarkSet PipeOffsetMarkSetting { get; set; }

		public CommonFont CommomFont { get; set; }

		/// <summary>
		/// Set to true after the window closes or Escape is pressed; ActiveRevitMainWindow resets
		/// it to false.
		/// </summary>
		public bool ContorlProcess { get; set; }

		[DllImport("user32.dll")]
		public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The image dictionary is filled before InitializeComponent, so SetPictureDisplay always
		/// finds it when the first CheckedChanged events fire during Load.
		/// </summary>
		public FrmLevelIndependentTag(bool isPanel)
		{
			CommomFont = new CommonFont();
			PipeOffsetMarkSetting = new PipeOffsetMarkSet();
			pipeLevTagSet = new PipeLevelTagSet();
			ContorlProcess = false;
			isPlane = true;
			imageDic = new Dictionary<string, Image>();
			isPlane = isPanel;
			InitialResourceDic();
			new WelviVio.LIB.HYProcessTools().ShowInTaskbarChange(this);
			InitializeComponent();
			List<KeyValuePair<Control, bool>> list = new List<KeyValuePair<Control, bool>>();
			controlInfoManager = new ControlInfoManager(this, list, "FrmLevelIndependentTag", null);
			Icon = WelviVio.LIB.Resources.WelviVio;
			userSetting = new UserSetting();
		}

		/// <summary>
		/// The OK button opens the mark-setting dialog created in Load. On Cancel nothing changes;
		/// otherwise the offset-mark and font settings are read again through a new UserSetting.
		/// </summary>
		private void btnSetting_Click1(object sender, EventArgs e)
		{
			if (formTotalMarkSetting.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			userSetting = new UserSetting();
			PipeOffsetMarkSetting = userSetting.GetOffsetMarkSetting();
			CommomFont = userSetting.GetFontSetting();
			if (ContorlProcess)
			{
				ActiveRevitMainWindow();
			}
		}

		/// <summary>
		/// Shared CheckedChanged handler for all eight radio buttons, so the preview and
		/// pipeLevTagSet follow every selection change.
		/// </summary>
		private void RdoSelectedChanged(object sender, EventArgs e)
		{
			SetPictureDisplay();
			GetFormParameters();
			if (ContorlProcess)
			{
				ActiveRevitMainWindow();
			}
		}

		private void LevelIndependentTagForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			SaveFormParameters();
			ActiveRevitMainWindow();
			ContorlProcess = true;
		}

		/// <summary>
		/// Sends message 7 (WM_SETFOCUS) to the main window, then a press and release of virtual
		/// key 27 (Escape). Flag 2 marks the key release.
		/// </summary>
		private void ActiveRevitMainWindow()
		{
			byte bVk = 27;
			byte bScan = 0;
			int dwFlags = 2;
			int wMsg = 7;
			SendMessage(PipeIndepententTag.wndRevit.Handle, wMsg, IntPtr.Zero, IntPtr.Zero);
			keybd_event(bVk, bScan, 0, 0);
			keybd_event(bVk, bScan, dwFlags, 0);
			ContorlProcess = false;
		}

		/// <summary>
		/// Chooses the enabling rules from isPlane, then refreshes the preview so it matches any
		/// forced selections.
		/// </summary>
		public void ContorlDisable()
		{
			if (isPlane)
			{
				RadioSelectContorlClickEnable();
			}
			else
			{
				procssselectedChangContorlClickDisable();
			}
			SetPictureDisplay();
		}

		public void SetControlsEnable(bool bePlane)
		{
		}

		/// <summary>
		/// Starts from all options enabled and then narrows them. A single tag with a triangle or a
		/// lead wire unchecks and disables both line-position options. The multiple-tag rules
		/// depend on PipeOffsetMarkSetting.Content.
		/// </summary>
		private void RadioSelectContorlClickEnable()
		{
			EnableAllRadioButtons();
			if (rdoSingle.Checked && (!rdoNoTriangle.Checked || !rdoNoLeadWire.Checked))
			{
				rdoOnLine.Checked = false;
				rdoBelowLine.Checked = false;
				rdoOnLine.Enabled = false;
				rdoBelowLine.Enabled = false;
			}
			if (rdoMutliple.Checked)
			{
				// An empty content, or the first literal, forces the triangle and lead-wire
				// options on and locks every other choice in those groups.
				if (PipeOffsetMarkSetting.Content == "绌烘寫" || string.IsNullOrEmpty(PipeOffsetMarkSetting.Content))
				{
					rdoTriangle.Checked = true;
					rdoLeadWire.Checked = true;
					rdoOnLine.Checked = false;
					rdoBelowLine.Checked = false;
					rdoNoTriangle.Enabled = false;
					rdoNoLeadWire.Enabled = false;
					rdoOnLine.Enabled = false;
					rdoBelowLine.Enabled = false;
				}
				// The second literal forces the no-triangle option; line position is then locked
				// only when a lead wire is chosen.
				if (PipeOffsetMarkSetting.Content == "绌烘牸")
				{
					rdoNoTriangle.Checked = true;
					rdoTriangle.Enabled = false;
					if (rdoLeadWire.Checked)
					{
						rdoOnLine.Checked = false;
						rdoBelowLine.Checked = false;
						rdoOnLine.Enabled = false;
						rdoBelowLine.Enabled = false;
					}
				}
			}
		}

		private void EnableAllRadioButtons()
		{
			rdoTriangle.Enabled = true;
			rdoNoTriangle.Enabled = true;
			rdoSingle.Enabled = true;
			rdoMutliple.Enabled = true;
			rdoLeadWire.Enabled = true;
			rdoNoLeadWire.Enabled = true;
			rdoOnLine.Enabled = true;
			rdoBelowLine.Enabled = true;
		}

		/// <summary>
		/// Forces no triangle, no lead wire and a single tag, and disables the alternatives so they
		/// cannot be picked.
		/// </summary>
		private void procssselectedChangContorlClickDisable()
		{
			rdoTriangle.Enabled = false;
			rdoLeadWire.Enabled = false;
			rdoMutliple.Enabled = false;
			rdoNoTriangle.Checked = true;
			rdoNoLeadWire.Checked = true;
			rdoSingle.Checked = true;
		}

		/// <summary>
		/// Slot 0 holds the triangle choice, slot 1 single or multiple, slot 2 the lead wire, slot
		/// 3 the line position. A blank or "0" selects the first option of each pair. Any value
		/// other than 0 or 1 leaves the buttons unchanged, and int.Parse throws on text that is not
		/// a number.
		/// </summary>
		private void LoadFormParameters()
		{
			string[] tagData = userSetting.ReadLevIndTagData();
			if (string.IsNullOrEmpty(tagData[0]) || int.Parse(tagData[0]) == 0)
			{
				rdoTriangle.Checked = true;
			}
			else if (int.Parse(tagData[0]) == 1)
			{
				rdoNoTriangle.Checked = true;
			}
			if (string.IsNullOrEmpty(tagData[1]) || int.Parse(tagData[1]) == 0)
			{
				rdoSingle.Checked = true;
			}
			else if (int.Parse(tagData[1]) == 1)
			{
				rdoMutliple.Checked = true;
			}
			if (string.IsNullOrEmpty(tagData[2]) || int.Parse(tagData[2]) == 0)
			{
				rdoNoLeadWire.Checked = true;
			}
			else if (int.Parse(tagData[2]) == 1)
			{
				rdoLeadWire.Checked = true;
			}
			// A blank slot 3 clears both line options, which matches the blank value that
			// SaveFormParameters writes when neither is checked.
			if (string.IsNullOrEmpty(tagData[3]))
			{
				rdoOnLine.Checked = false;
				rdoBelowLine.Checked = false;
			}
			else if (int.Parse(tagData[3]) == 0)
			{
				rdoOnLine.Checked = true;
			}
			else if (int.Parse(tagData[3]) == 1)
			{
				rdoBelowLine.Checked = true;
			}
			SetPictureDisplay();
		}

		/// <summary>
		/// Writes the same four-slot layout that LoadFormParameters reads, using "0" for the first
		/// option of each pair.
		/// </summary>
		private void SaveFormParameters()
		{
			string[] tagData = new string[4];
			if (rdoTriangle.Checked)
			{
				tagData[0] = "0";
			}
			else
			{
				tagData[0] = "1";
			}
			if (rdoSingle.Checked)
			{
				tagData[1] = "0";
			}
			else
			{
				tagData[1] = "1";
			}
			if (rdoNoLeadWire.Checked)
			{
				tagData[2] = "0";
			}
			else
			{
				tagData[2] = "1";
			}
			if (rdoOnLine.Checked)
			{
				tagData[3] = "0";
			}
			else if (rdoBelowLine.Checked)
			{
				tagData[3] = "1";
			}
			else
			{
				tagData[3] = "";
			}
			userSetting.WriteLevIndTagData(tagData);
		}

		/// <summary>
		/// TagLocation is true unless the below-line option is checked, so having neither line
		/// option checked also gives true.
		/// </summary>
		private void GetFormParameters()
		{
			if (rdoTriangle.Checked)
			{
				pipeLevTagSet.TagType = true;
			}
			else
			{
				pipeLevTagSet.TagType = false;
			}
			if (rdoSingle.Checked)
			{
				pipeLevTagSet.TagModel = true;
			}
			else
			{
				pipeLevTagSet.TagModel = false;
			}
			if (rdoLeadWire.Checked)
			{
				pipeLevTagSet.TagStyle = true;
			}
			else
			{
				pipeLevTagSet.TagStyle = false;
			}
			if (rdoBelowLine.Checked)
			{
				pipeLevTagSet.TagLocation = false;
			}
			else
			{
				pipeLevTagSet.TagLocation = true;
			}
		}

		/// <summary>
		/// Keys follow the layout built in SetPictureDisplay; Dictionary.Add would throw if a key
		/// repeated. Six-character keys carry the extra line-position digit.
		/// </summary>
		private void InitialResourceDic()
		{
			Dictionary<string, Image> dictionary = imageDic;
			Bitmap singleAbsulateTrangleLeadWire = Resources.SingleAbsulateTrangleLeadWire;
			dictionary.Add("01000", singleAbsulateTrangleLeadWire);
			Dictionary<string, Image> dictionary2 = imageDic;
			Bitmap singleAbsulateTrangleNoLeadWire = Resources.SingleAbsulateTrangleNoLeadWire;
			dictionary2.Add("01001", singleAbsulateTrangleNoLeadWire);
			Dictionary<string, Image> dictionary3 = imageDic;
			Bitmap singleAbsulateNoTrangleLeadWire = Resources.SingleAbsulateNoTrangleLeadWire;
			dictionary3.Add("01010", singleAbsulateNoTrangleLeadWire);
			Dictionary<string, Image> dictionary4 = imageDic;
			Bitmap singleAbsulateNoTrangleNoLeadWire = Resources.SingleAbsulateNoTrangleNoLeadWire01;
			dictionary4.Add("010110", singleAbsulateNoTrangleNoLeadWire);
			Dictionary<string, Image> dictionary5 = imageDic;
			Bitmap singleAbsulateNoTrangleNoLeadWire2 = Resources.SingleAbsulateNoTrangleNoLeadWire02;
			dictionary5.Add("010111", singleAbsulateNoTrangleNoLeadWire2);
			Dictionary<string, Image> dictionary6 = imageDic;
			Bitmap singleRelativeTrangleLeadWire = Resources.SingleRelativeTrangleLeadWire;
			dictionary6.Add("01100", singleRelativeTrangleLeadWire);
			Dictionary<string, Image> dictionary7 = imageDic;
			Bitmap singleRelativeTrangleNoLeadWire = Resources.SingleRelativeTrangleNoLeadWire;
			dictionary7.Add("01101", singleRelativeTrangleNoLeadWire);
			Dictionary<string, Image> dictionary8 = imageDic;
			Bitmap singleRelativeNoTrangleLeadWire = Resources.SingleRelativeNoTrangleLeadWire;
			dictionary8.Add("01110", singleRelativeNoTrangleLeadWire);
			Dictionary<string, Image> dictionary9 = imageDic;
			Bitmap singleRelativeNoTrangleNoLeadWire = Resources.SingleRelativeNoTrangleNoLeadWire01;
			dictionary9.Add("011110", singleRelativeNoTrangleNoLeadWire);
			Dictionary<string, Image> dictionary10 = imageDic;
			Bitmap singleRelativeNoTrangleNoLeadWire2 = Resources.SingleRelativeNoTrangleNoLeadWire02;
			dictionary10.Add("011111", singleRelativeNoTrangleNoLeadWire2);
			Dictionary<string, Image> dictionary11 = imageDic;
			Bitmap mutileAbsulateTrangleLeadWire = Resources.MutileAbsulateTrangleLeadWire;
			dictionary11.Add("10000", mutileAbsulateTrangleLeadWire);
			Dictionary<string, Image> dictionary12 = imageDic;
			Bitmap mutilRelativeNoTrangleLeadWire = Resources.MutilRelativeNoTrangleLeadWire;
			dictionary12.Add("10110", mutilRelativeNoTrangleLeadWire);
			Dictionary<string, Image> dictionary13 = imageDic;
			Bitmap mutileRelativeNoTrangleNoLeadWire = Resources.MutileRelativeNoTrangleNoLeadWire01;
			dictionary13.Add("101110", mutileRelativeNoTrangleNoLeadWire);
			Dictionary<string, Image> dictionary14 = imageDic;
			Bitmap mutileRelativeNoTrangleNoLeadWire2 = Resources.MutileRelativeNoTrangleNoLeadWire02;
			dictionary14.Add("101111", mutileRelativeNoTrangleNoLeadWire2);
		}

		/// <summary>
		/// Builds a key from the tag count ("01" single, "10" multiple), a content digit, a
		/// triangle digit and a lead-wire digit, then adds a line digit when the on-line option is
		/// enabled. For example: single, empty content, triangle and lead wire gives "01000", which
		/// maps to SingleAbsulateTrangleLeadWire.
		/// </summary>
		private void SetPictureDisplay()
		{
			string labelStyle = "";
			if (rdoSingle.Checked)
			{
				labelStyle = "01";
			}
			if (rdoMutliple.Checked)
			{
				labelStyle = "10";
			}
			if (PipeOffsetMarkSetting.Content == "绌烘寫" || string.IsNullOrEmpty(PipeOffsetMarkSetting.Content))
			{
				labelStyle += "0";
			}
			if (PipeOffsetMarkSetting.Content == "绌烘牸")
			{
				labelStyle += "1";
			}
			if (rdoTriangle.Checked)
			{
				labelStyle += "0";
			}
			if (rdoNoTriangle.Checked)
			{
				labelStyle += "1";
			}
			if (rdoLeadWire.Checked)
			{
				labelStyle += "0";
			}
			if (rdoNoLeadWire.Checked)
			{
				labelStyle += "1";
			}
			// When the line options are enabled but neither is checked, no digit is added and the
			// key stays five characters long.
			if (rdoOnLine.Enabled && rdoOnLine.Enabled)
			{
				if (rdoOnLine.Checked)
				{
					labelStyle += "0";
				}
				if (rdoBelowLine.Checked)
				{
					labelStyle += "1";
				}
			}
			// A missing key yields a default pair with a null Value, so an unknown combination
			// clears the picture instead of throwing from the indexer.
			if (imageDic.FirstOrDefault((KeyValuePair<string, Image> x) => x.Key == labelStyle).Value != null)
			{
				picTag.Image = imageDic[labelStyle];
			}
			else
			{
				picTag.Image = null;
			}
		}

		/// <summary>
		/// Falls back to position (230,170) when no stored layout is applied. LoadFormParameters
		/// runs before the offset setting is read, so the first previews use the constructor's new
		/// PipeOffsetMarkSet.
		/// </summary>
		private void FrmLevelIndependentTag_Load(object sender, EventArgs e)
		{
			if (controlInfoManager != null && !controlInfoManager.SetControlInfoToForm())
			{
				Location = new System.Drawing.Point(230, 170);
			}
			formTotalMarkSetting = new FormTotalMarkSetting(ShowMarkType.Offset);
			LoadFormParameters();
			PipeOffsetMarkSetting = userSetting.GetOffsetMarkSetting();
			CommomFont = userSetting.GetFontSetting();
			KeyPreview = true;
		}

		/// <summary>
		/// KeyPreview, set in Load, routes Escape here from any child control; it saves the choices
		/// and returns focus just as closing does.
		/// </summary>
		private void FrmLevelIndependentTag_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\u001b')
			{
				SaveFormParameters();
				ActiveRevitMainWindow();
				ContorlProcess = true;
			}
		}

		/// <summary>
		/// Stores the control layout through ControlInfoManager before the window closes;
		/// FormClosed then saves the tag choices.
		/// </summary>
		private void FrmLevelIndependentTag_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (controlInfoManager != null)
			{
				controlInfoManager.GetControlInfoToXml();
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
		/// Builds five group boxes: a preview panel and four pairs of radio buttons. The eight
		/// radio buttons share RdoSelectedChanged, and btnOK is the AcceptButton, so Enter also
		/// opens the mark-setting dialog.
		/// </summary>
		private void InitializeComponent()
		{
			btnOK = new System.Windows.Forms.Button();
			grbStyleLine = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			rdoBelowLine = new System.Windows.Forms.RadioButton();
			rdoOnLine = new System.Windows.Forms.RadioButton();
			grbLabelingModel = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			rdoMutliple = new System.Windows.Forms.RadioButton();
			rdoSingle = new System.Windows.Forms.RadioButton();
			grbLabelingStyle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			rdoLeadWire = new System.Windows.Forms.RadioButton();
			rdoNoLeadWire = new System.Windows.Forms.RadioButton();
			grbTagType = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			rdoNoTriangle = new System.Windows.Forms.RadioButton();
			rdoTriangle = new System.Windows.Forms.RadioButton();
			grpTag = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			picTag = new System.Windows.Forms.PictureBox();
			grbStyleLine.SuspendLayout();
			grbLabelingModel.SuspendLayout();
			grbLabelingStyle.SuspendLayout();
			grbTagType.SuspendLayout();
			grpTag.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)picTag).BeginInit();
			SuspendLayout();
			btnOK.Location = new System.Drawing.Point(46, 412);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(75, 23);
			btnOK.TabIndex = 5;
			btnOK.Text = "纭畾";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new System.EventHandler(btnSetting_Click1);
			grbStyleLine.Controls.Add(rdoBelowLine);
			grbStyleLine.Controls.Add(rdoOnLine);
			grbStyleLine.Location = new System.Drawing.Point(6, 346);
			grbStyleLine.Name = "grbStyleLine";
			grbStyleLine.Size = new System.Drawing.Size(162, 60);
			grbStyleLine.TabIndex = 4;
			grbStyleLine.TabStop = false;
			grbStyleLine.Text = "鏍囨敞绾垮舰寮";
			rdoBelowLine.AutoSize = true;
			rdoBelowLine.Location = new System.Drawing.Point(32, 38);
			rdoBelowLine.Name = "rdoBelowLine";
			rdoBelowLine.Size = new System.Drawing.Size(71, 16);
			rdoBelowLine.TabIndex = 1;
			rdoBelowLine.TabStop = true;
			rdoBelowLine.Text = "绾貉壄";
			rdoBelowLine.UseVisualStyleBackColor = true;
			rdoBelowLine.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			rdoOnLine.AutoSize = true;
			rdoOnLine.Location = new System.Drawing.Point(32, 17);
			rdoOnLine.Name = "rdoOnLine";
			rdoOnLine.Size = new System.Drawing.Size(71, 16);
			rdoOnLine.TabIndex = 0;
			rdoOnLine.TabStop = true;
			rdoOnLine.Text = "绾笂";
			rdoOnLine.UseVisualStyleBackColor = true;
			rdoOnLine.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			grbLabelingModel.Controls.Add(rdoMutliple);
			grbLabelingModel.Controls.Add(rdoSingle);
			grbLabelingModel.Location = new System.Drawing.Point(6, 214);
			grbLabelingModel.Name = "grbLabelingModel";
			grbLabelingModel.Size = new System.Drawing.Size(162, 60);
			grbLabelingModel.TabIndex = 2;
			grbLabelingModel.TabStop = false;
			grbLabelingModel.Text = "鏍囨敞妯″紡";
			rdoMutliple.AutoSize = true;
			rdoMutliple.Location = new System.Drawing.Point(32, 38);
			rdoMutliple.Name = "rdoMutliple";
			rdoMutliple.Size = new System.Drawing.Size(71, 16);
			rdoMutliple.TabIndex = 1;
			rdoMutliple.TabStop = true;
			rdoMutliple.Text = "澶氭牞";
			rdoMutliple.UseVisualStyleBackColor = true;
			rdoMutliple.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			rdoSingle.AutoSize = true;
			rdoSingle.Location = new System.Drawing.Point(32, 18);
			rdoSingle.Name = "rdoSingle";
			rdoSingle.Size = new System.Drawing.Size(71, 16);
			rdoSingle.TabIndex = 0;
			rdoSingle.TabStop = true;
			rdoSingle.Text = "鍗曟牞";
			rdoSingle.UseVisualStyleBackColor = true;
			rdoSingle.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			grbLabelingStyle.Controls.Add(rdoLeadWire);
			grbLabelingStyle.Controls.Add(rdoNoLeadWire);
			grbLabelingStyle.Location = new System.Drawing.Point(6, 280);
			grbLabelingStyle.Name = "grbLabelingStyle";
			grbLabelingStyle.Size = new System.Drawing.Size(162, 60);
			grbLabelingStyle.TabIndex = 3;
			grbLabelingStyle.TabStop = false;
			grbLabelingStyle.Text = "鏍囨敞鏍峰紡";
			rdoLeadWire.AutoSize = true;
			rdoLeadWire.Location = new System.Drawing.Point(32, 38);
			rdoLeadWire.Name = "rdoLeadWire";
			rdoLeadWire.Size = new System.Drawing.Size(59, 16);
			rdoLeadWire.TabIndex = 1;
			rdoLeadWire.TabStop = true;
			rdoLeadWire.Text = "寮曠嚎";
			rdoLeadWire.UseVisualStyleBackColor = true;
			rdoLeadWire.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			rdoNoLeadWire.AutoSize = true;
			rdoNoLeadWire.Location = new System.Drawing.Point(32, 18);
			rdoNoLeadWire.Name = "rdoNoLeadWire";
			rdoNoLeadWire.Size = new System.Drawing.Size(59, 16);
			rdoNoLeadWire.TabIndex = 0;
			rdoNoLeadWire.TabStop = true;
			rdoNoLeadWire.Text = "鏃犲紩绾";
			rdoNoLeadWire.UseVisualStyleBackColor = true;
			rdoNoLeadWire.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			grbTagType.Controls.Add(rdoNoTriangle);
			grbTagType.Controls.Add(rdoTriangle);
			grbTagType.Location = new System.Drawing.Point(6, 148);
			grbTagType.Name = "grbTagType";
			grbTagType.Size = new System.Drawing.Size(162, 60);
			grbTagType.TabIndex = 1;
			grbTagType.TabStop = false;
			grbTagType.Text = "鏍囨敞绫诲瀷";
			rdoNoTriangle.AutoSize = true;
			rdoNoTriangle.Location = new System.Drawing.Point(32, 38);
			rdoNoTriangle.Name = "rdoNoTriangle";
			rdoNoTriangle.Size = new System.Drawing.Size(95, 16);
			rdoNoTriangle.TabIndex = 1;
			rdoNoTriangle.TabStop = true;
			rdoNoTriangle.Text = "涓嶅甫涓夎鍙";
			rdoNoTriangle.UseVisualStyleBackColor = true;
			rdoNoTriangle.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			rdoTriangle.AutoSize = true;
			rdoTriangle.Location = new System.Drawing.Point(32, 18);
			rdoTriangle.Name = "rdoTriangle";
			rdoTriangle.Size = new System.Drawing.Size(83, 16);
			rdoTriangle.TabIndex = 0;
			rdoTriangle.TabStop = true;
			rdoTriangle.Text = "甯︿笁瑙掑彿";
			rdoTriangle.UseVisualStyleBackColor = true;
			rdoTriangle.CheckedChanged += new System.EventHandler(RdoSelectedChanged);
			grpTag.Controls.Add(picTag);
			grpTag.Location = new System.Drawing.Point(6, 7);
			grpTag.Name = "grpTag";
			grpTag.Size = new System.Drawing.Size(162, 135);
			grpTag.TabIndex = 0;
			grpTag.TabStop = false;
			grpTag.Text = "鏍囨敞鏍峰紡锛堥琛岋級";
			picTag.BackColor = System.Drawing.Color.White;
			picTag.Location = new System.Drawing.Point(6, 20);
			picTag.Name = "picTag";
			picTag.Size = new System.Drawing.Size(150, 109);
			picTag.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			picTag.TabIndex = 0;
			picTag.TabStop = false;
			AcceptButton = btnOK;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(175, 438);
			Controls.Add(btnOK);
			Controls.Add(grbStyleLine);
			Controls.Add(grbLabelingModel);
			Controls.Add(grbLabelingStyle);
			Controls.Add(grbTagType);
			Controls.Add(grpTag);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FrmIndependentTagPipeLevel";
			Text = "璐翠笂鏍囨敞";
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(FrmLevelIndependentTag_FormClosing);
			FormClosed += new System.Windows.Forms.FormClosedEventHandler(LevelIndependentTagForm_FormClosed);
			Load += new System.EventHandler(FrmLevelIndependentTag_Load);
			KeyPress += new System.Windows.Forms.KeyPressEventHandler(FrmLevelIndependentTag_KeyPress);
			grbStyleLine.ResumeLayout(false);
			grbStyleLine.PerformLayout();
			grbLabelingModel.ResumeLayout(false);
			grbLabelingModel.PerformLayout();
			grbLabelingStyle.ResumeLayout(false);
			grbLabelingStyle.PerformLayout();
			grbTagType.ResumeLayout(false);
			grbTagType.PerformLayout();
			grpTag.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)picTag).EndInit();
			ResumeLayout(false);
		}
	}
}
