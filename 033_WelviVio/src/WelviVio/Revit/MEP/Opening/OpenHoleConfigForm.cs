/*
 * Dialog that edits the hole-opening settings held in a ConfigDataOperate.OpenHoleConfigData
 * object. On Load it builds that object from the config file path and copies its values into the
 * controls. On OK it copies the control values back and writes them with WriteCfgData2Xml. All
 * four radio-button handlers call UpdateControlsEnabled, so each group's controls are enabled only
 * for the chosen option. Each combo box's SelectedIndex is cast directly to and from
 * EOpeningLevelBase, so the order of arOpeningLevelBase must match the enum's values.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WelviVio.Revit.MEP.Opening
{
	public class OpenHoleConfigForm : Form
	{
		/// <summary>
		/// Null until the Load handler runs; the OK handler and InitControls both read it.
		/// </summary>
		private ConfigDataOperate.OpenHoleConfigData m_configData;

		private ToolTip m_toolTip;

		private IContainer components;

		private Button buttonDbConfig;

		private Button buttonOpenFile;

		private TextBox textBoxFileDir;

		private RadioButton radioButtonDB;

		private RadioButton radioButtonFile;

		private Button buttonOK;

		private Button buttonCancel;

		private CheckBox checkBoxDimMajor;

		private CheckBox checkBoxDimOpening;

		private ComboBox comboBoxCircle;

		private ComboBox comboBoxRect;

		private PictureBox pictureBoxLabel;

		private PictureBox pictureBoxTable;

		private TextBox textBoxPrefix;

		private RadioButton radioButtonByLabel;

		private RadioButton radioButtonByTable;

		private Label labelPrefix;

		private Label labelCircle;

		private Label labelRect;

		private HYTextBox textBoxMinArchSize;

		private Label labelMinArchSize;

		private HYGroupBoxBlackSide groupBoxDbConnect;

		private HYGroupBoxBlackSide groupBoxDisplay;

		private HYGroupBoxBlackSide groupBoxOpenType;

		private HYGroupBoxBlackSide groupBoxMinSize;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public OpenHoleConfigForm()
		{
			InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenHoleConfigForm_Load(object sender, EventArgs e)
		{
			Icon = Resource.WelviVioIcon;
			m_toolTip = new ToolTip();
			m_toolTip.AutoPopDelay = 1000;
			m_toolTip.InitialDelay = 1000;
			m_toolTip.ReshowDelay = 500;
			m_toolTip.ShowAlways = true;
			m_toolTip.SetToolTip(textBoxMinArchSize, "OnlyDimInRange<=0.4,Dim is invalid.");
			// The returned path is passed straight to the data object, which supplies every
			// initial control value.
			string configFile = ConfigDataOperate.InitOpenHoleDataConfigFile();
			m_configData = new ConfigDataOperate.OpenHoleConfigData(configFile);
			// Items must be added before InitControls sets SelectedIndex, because an index past
			// the item count throws ArgumentOutOfRangeException.
			comboBoxRect.Items.AddRange(ConfigDataOperate.arOpeningLevelBase);
			comboBoxCircle.Items.AddRange(ConfigDataOperate.arOpeningLevelBase);
			// Setting a radio button's Checked to a new value raises CheckedChanged, so the
			// enabled state follows the loaded settings with no explicit call.
			InitControls();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonDbConfig_Click(object sender, EventArgs e)
		{
			// Opens a modal dialog and ignores its result; this form's data is not changed here.
			new DBService.DlgConfig().ShowDialog();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonOK_Click(object sender, EventArgs e)
		{
			m_configData.LocalOperDataFilePath = textBoxFileDir.Text;
			// Any state other than the file radio being checked saves server mode.
			m_configData.OperMode = (radioButtonFile.Checked ? ConfigDataOperate.EOperMode.eOperLocal : ConfigDataOperate.EOperMode.eOperServer);
			m_configData.DimHoleStyle = (radioButtonByTable.Checked ? ConfigDataOperate.EDimHoleStyle.eDimStyleByTable : ConfigDataOperate.EDimHoleStyle.eDimStyleByLabel);
			m_configData.DimPrefixItem = textBoxPrefix.Text;
			// A combo's position is stored as the enum value, so the item at index 1 is saved as
			// EOpeningLevelBase value 1.
			m_configData.RectOpeningLevelBase = (ConfigDataOperate.EOpeningLevelBase)comboBoxRect.SelectedIndex;
			m_configData.CircleOpeningLevelBase = (ConfigDataOperate.EOpeningLevelBase)comboBoxCircle.SelectedIndex;
			m_configData.DimOpening = checkBoxDimOpening.Checked;
			m_configData.DimMajor = checkBoxDimMajor.Checked;
			comboBoxRect.SelectedIndex = (int)m_configData.RectOpeningLevelBase;
			comboBoxCircle.SelectedIndex = (int)m_configData.CircleOpeningLevelBase;
			m_configData.ArchOpeningDimMinSize = Convert.ToDouble(textBoxMinArchSize.Text);
			m_configData.WriteCfgData2Xml();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonOpenFile_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Import Opening File";
			// The dialog opens in the OPENING folder under the user data location, with the
			// configured opening file name preselected.
			openFileDialog.InitialDirectory = Product.UserDataLocation + "\\ConfigUserData\\OPENING";
			openFileDialog.Filter = "Opening File|*" + ConfigDataOperate.FILEEXTENSION;
			openFileDialog.FileName = ConfigDataOperate.OpeningFileName;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// The chosen path only goes into the text box; it is saved to the config when OK
				// is clicked.
				textBoxFileDir.Text = openFileDialog.FileName;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitControls()
		{
			radioButtonFile.Checked = (m_configData.OperMode == ConfigDataOperate.EOperMode.eOperLocal);
			radioButtonDB.Checked = (m_configData.OperMode == ConfigDataOperate.EOperMode.eOperServer);
			textBoxFileDir.Text = m_configData.LocalOperDataFilePath;
			radioButtonByTable.Checked = (m_configData.DimHoleStyle == ConfigDataOperate.EDimHoleStyle.eDimStyleByTable);
			radioButtonByLabel.Checked = (m_configData.DimHoleStyle == ConfigDataOperate.EDimHoleStyle.eDimStyleByLabel);
			textBoxPrefix.Text = m_configData.DimPrefixItem;
			comboBoxRect.SelectedIndex = (int)m_configData.RectOpeningLevelBase;
			comboBoxCircle.SelectedIndex = (int)m_configData.CircleOpeningLevelBase;
			checkBoxDimOpening.Checked = m_configData.DimOpening;
			checkBoxDimMajor.Checked = m_configData.DimMajor;
			// Three fixed decimals, so a stored 0.4 shows as "0.400".
			textBoxMinArchSize.Text = m_configData.ArchOpeningDimMinSize.ToString("0.000");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateControlsEnabled()
		{
			buttonOpenFile.Enabled = radioButtonFile.Checked;
			textBoxFileDir.Enabled = radioButtonFile.Checked;
			buttonDbConfig.Enabled = radioButtonDB.Checked;
			labelPrefix.Enabled = radioButtonByTable.Checked;
			textBoxPrefix.Enabled = radioButtonByTable.Checked;
			pictureBoxTable.Enabled = radioButtonByTable.Checked;
			pictureBoxLabel.Enabled = radioButtonByLabel.Checked;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void radioButtonFile_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControlsEnabled();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void radioButtonDB_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControlsEnabled();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void radioButtonByTable_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControlsEnabled();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void radioButtonByLabel_CheckedChanged(object sender, EventArgs e)
		{
			UpdateControlsEnabled();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// components is never assigned in this class, so the null check skips its disposal.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the controls. The file/database group and the opening-dimension
		/// check box are created hidden. OK and Cancel carry DialogResult values and serve as
		/// AcceptButton and CancelButton, so clicking them, Enter or Esc closes the dialog. The
		/// Load handler is attached here, which makes the setup code above run when the form is
		/// shown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			groupBoxDbConnect = new HYGroupBoxBlackSide();
			buttonDbConfig = new Button();
			buttonOpenFile = new Button();
			textBoxFileDir = new TextBox();
			radioButtonDB = new RadioButton();
			radioButtonFile = new RadioButton();
			buttonOK = new Button();
			buttonCancel = new Button();
			groupBoxDisplay = new HYGroupBoxBlackSide();
			pictureBoxLabel = new PictureBox();
			pictureBoxTable = new PictureBox();
			textBoxPrefix = new TextBox();
			radioButtonByLabel = new RadioButton();
			radioButtonByTable = new RadioButton();
			labelPrefix = new Label();
			checkBoxDimMajor = new CheckBox();
			checkBoxDimOpening = new CheckBox();
			comboBoxCircle = new ComboBox();
			comboBoxRect = new ComboBox();
			labelCircle = new Label();
			labelRect = new Label();
			groupBoxOpenType = new HYGroupBoxBlackSide();
			groupBoxMinSize = new HYGroupBoxBlackSide();
			textBoxMinArchSize = new HYTextBox();
			labelMinArchSize = new Label();
			groupBoxDbConnect.SuspendLayout();
			groupBoxDisplay.SuspendLayout();
			((ISupportInitialize)pictureBoxLabel).BeginInit();
			((ISupportInitialize)pictureBoxTable).BeginInit();
			groupBoxOpenType.SuspendLayout();
			groupBoxMinSize.SuspendLayout();
			SuspendLayout();
			groupBoxDbConnect.Controls.Add(buttonDbConfig);
			groupBoxDbConnect.Controls.Add(buttonOpenFile);
			groupBoxDbConnect.Controls.Add(textBoxFileDir);
			groupBoxDbConnect.Controls.Add(radioButtonDB);
			groupBoxDbConnect.Controls.Add(radioButtonFile);
			groupBoxDbConnect.Location = new Point(433, 12);
			groupBoxDbConnect.Margin = new Padding(2);
			groupBoxDbConnect.Name = "dbConnectGroupBox";
			groupBoxDbConnect.Padding = new Padding(2);
			groupBoxDbConnect.Size = new Size(464, 78);
			groupBoxDbConnect.TabIndex = 0;
			groupBoxDbConnect.TabStop = false;
			groupBoxDbConnect.Text = "Operator yhe File";
			groupBoxDbConnect.Visible = false;
			buttonDbConfig.Location = new Point(104, 46);
			buttonDbConfig.Margin = new Padding(2);
			buttonDbConfig.Name = "button_dbConfig";
			buttonDbConfig.Size = new Size(75, 23);
			buttonDbConfig.TabIndex = 4;
			buttonDbConfig.Text = "Data Config";
			buttonDbConfig.UseVisualStyleBackColor = true;
			buttonDbConfig.Click += buttonDbConfig_Click;
			buttonOpenFile.Location = new Point(421, 18);
			buttonOpenFile.Margin = new Padding(2);
			buttonOpenFile.Name = "button_OpenDoor";
			buttonOpenFile.Size = new Size(36, 18);
			buttonOpenFile.TabIndex = 2;
			buttonOpenFile.Text = "...";
			buttonOpenFile.UseVisualStyleBackColor = true;
			buttonOpenFile.Click += buttonOpenFile_Click;
			textBoxFileDir.Location = new Point(104, 17);
			textBoxFileDir.Margin = new Padding(2);
			textBoxFileDir.Name = "textBox_fileDir";
			textBoxFileDir.Size = new Size(313, 21);
			textBoxFileDir.TabIndex = 1;
			radioButtonDB.AutoSize = true;
			radioButtonDB.Location = new Point(5, 49);
			radioButtonDB.Margin = new Padding(2);
			radioButtonDB.Name = "radioButton_DB";
			radioButtonDB.Size = new Size(83, 16);
			radioButtonDB.TabIndex = 3;
			radioButtonDB.TabStop = true;
			radioButtonDB.Text = "DataBase";
			radioButtonDB.UseVisualStyleBackColor = true;
			radioButtonDB.CheckedChanged += radioButtonDB_CheckedChanged;
			radioButtonFile.AutoSize = true;
			radioButtonFile.Location = new Point(5, 22);
			radioButtonFile.Margin = new Padding(2);
			radioButtonFile.Name = "radioButton_File";
			radioButtonFile.Size = new Size(95, 16);
			radioButtonFile.TabIndex = 0;
			radioButtonFile.TabStop = true;
			radioButtonFile.Text = "Local File";
			radioButtonFile.UseVisualStyleBackColor = true;
			radioButtonFile.CheckedChanged += radioButtonFile_CheckedChanged;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(316, 298);
			buttonOK.Name = "button_OK";
			buttonOK.Size = new Size(75, 23);
			buttonOK.TabIndex = 0;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(399, 298);
			buttonCancel.Name = "button_Cancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			groupBoxDisplay.Controls.Add(pictureBoxLabel);
			groupBoxDisplay.Controls.Add(pictureBoxTable);
			groupBoxDisplay.Controls.Add(textBoxPrefix);
			groupBoxDisplay.Controls.Add(radioButtonByLabel);
			groupBoxDisplay.Controls.Add(radioButtonByTable);
			groupBoxDisplay.Controls.Add(labelPrefix);
			groupBoxDisplay.Location = new Point(10, 10);
			groupBoxDisplay.Name = "groupBox_Display";
			groupBoxDisplay.Size = new Size(464, 130);
			groupBoxDisplay.TabIndex = 1;
			groupBoxDisplay.TabStop = false;
			groupBoxDisplay.Text = "Opening Display";
			pictureBoxLabel.Image = (Image)Properties.Resources.GetBitmap5();
			pictureBoxLabel.Location = new Point(332, 77);
			pictureBoxLabel.Name = "pictureBox2";
			pictureBoxLabel.Size = new Size(72, 48);
			pictureBoxLabel.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBoxLabel.TabIndex = 3;
			pictureBoxLabel.TabStop = false;
			pictureBoxTable.Image = (Image)Properties.Resources.GetBitmap6();
			pictureBoxTable.Location = new Point(332, 19);
			pictureBoxTable.Name = "pictureBox";
			pictureBoxTable.Size = new Size(72, 48);
			pictureBoxTable.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBoxTable.TabIndex = 3;
			pictureBoxTable.TabStop = false;
			textBoxPrefix.Location = new Point(212, 23);
			textBoxPrefix.Name = "textBox_prefix";
			textBoxPrefix.Size = new Size(71, 21);
			textBoxPrefix.TabIndex = 1;
			radioButtonByLabel.AutoSize = true;
			radioButtonByLabel.Location = new Point(56, 88);
			radioButtonByLabel.Name = "radioButton_byLabel";
			radioButtonByLabel.Size = new Size(95, 16);
			radioButtonByLabel.TabIndex = 2;
			radioButtonByLabel.TabStop = true;
			radioButtonByLabel.Text = "Label Dimension";
			radioButtonByLabel.UseVisualStyleBackColor = true;
			radioButtonByLabel.CheckedChanged += radioButtonByLabel_CheckedChanged;
			radioButtonByTable.AutoSize = true;
			radioButtonByTable.Location = new Point(56, 25);
			radioButtonByTable.Name = "radioButton_byTable";
			radioButtonByTable.Size = new Size(95, 16);
			radioButtonByTable.TabIndex = 0;
			radioButtonByTable.TabStop = true;
			radioButtonByTable.Text = "Table Dimension";
			radioButtonByTable.UseVisualStyleBackColor = true;
			radioButtonByTable.CheckedChanged += radioButtonByTable_CheckedChanged;
			labelPrefix.AutoSize = true;
			labelPrefix.Location = new Point(156, 27);
			labelPrefix.Name = "label5";
			labelPrefix.Size = new Size(53, 12);
			labelPrefix.TabIndex = 2;
			labelPrefix.Text = "Prefix Item";
			labelPrefix.TextAlign = ContentAlignment.MiddleRight;
			checkBoxDimMajor.AutoSize = true;
			checkBoxDimMajor.Location = new Point(58, 55);
			checkBoxDimMajor.Name = "checkBox_DimMajor";
			checkBoxDimMajor.Size = new Size(120, 16);
			checkBoxDimMajor.TabIndex = 2;
			checkBoxDimMajor.Text = "Dimension Measure";
			checkBoxDimMajor.UseVisualStyleBackColor = true;
			checkBoxDimOpening.AutoSize = true;
			checkBoxDimOpening.Location = new Point(252, 55);
			checkBoxDimOpening.Name = "checkBox1";
			checkBoxDimOpening.Size = new Size(108, 16);
			checkBoxDimOpening.TabIndex = 9;
			checkBoxDimOpening.Text = "Dimension Opening";
			checkBoxDimOpening.UseVisualStyleBackColor = true;
			checkBoxDimOpening.Visible = false;
			comboBoxCircle.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxCircle.FormattingEnabled = true;
			comboBoxCircle.Location = new Point(332, 20);
			comboBoxCircle.Name = "comboBox_Circle";
			comboBoxCircle.Size = new Size(72, 20);
			comboBoxCircle.TabIndex = 1;
			comboBoxRect.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxRect.FormattingEnabled = true;
			comboBoxRect.Location = new Point(139, 20);
			comboBoxRect.Name = "comboBox_Rect";
			comboBoxRect.Size = new Size(72, 20);
			comboBoxRect.TabIndex = 0;
			labelCircle.AutoSize = true;
			labelCircle.Location = new Point(251, 24);
			labelCircle.Name = "label4";
			labelCircle.Size = new Size(77, 12);
			labelCircle.TabIndex = 7;
			labelCircle.Text = "Circle Condition";
			labelCircle.TextAlign = ContentAlignment.MiddleRight;
			labelRect.AutoSize = true;
			labelRect.Location = new Point(56, 24);
			labelRect.Name = "label2";
			labelRect.Size = new Size(77, 12);
			labelRect.TabIndex = 5;
			labelRect.Text = "Rect Condition";
			labelRect.TextAlign = ContentAlignment.MiddleRight;
			groupBoxOpenType.Controls.Add(checkBoxDimOpening);
			groupBoxOpenType.Controls.Add(labelCircle);
			groupBoxOpenType.Controls.Add(checkBoxDimMajor);
			groupBoxOpenType.Controls.Add(labelRect);
			groupBoxOpenType.Controls.Add(comboBoxRect);
			groupBoxOpenType.Controls.Add(comboBoxCircle);
			groupBoxOpenType.Location = new Point(10, 147);
			groupBoxOpenType.Name = "groupBox_openType";
			groupBoxOpenType.Size = new Size(464, 82);
			groupBoxOpenType.TabIndex = 11;
			groupBoxOpenType.TabStop = false;
			groupBoxOpenType.Text = "Display Opening Minimum size";
			groupBoxMinSize.Controls.Add(textBoxMinArchSize);
			groupBoxMinSize.Controls.Add(labelMinArchSize);
			groupBoxMinSize.Location = new Point(10, 236);
			groupBoxMinSize.Name = "groupBox_MinSize";
			groupBoxMinSize.Size = new Size(462, 56);
			groupBoxMinSize.TabIndex = 12;
			groupBoxMinSize.TabStop = false;
			groupBoxMinSize.Text = "Opening Dimension Modify";
			textBoxMinArchSize.Efficacious = -1;
			textBoxMinArchSize.ImeMode = ImeMode.Disable;
			textBoxMinArchSize.IsEmpty = false;
			textBoxMinArchSize.IsInputMinus = false;
			textBoxMinArchSize.IsInputPlus = false;
			textBoxMinArchSize.IsInt = NumberType.doubles;
			textBoxMinArchSize.IsNumber = InputSelection.number;
			textBoxMinArchSize.IsPositive = SymbolSelect.positive;
			textBoxMinArchSize.IsRecord = false;
			textBoxMinArchSize.IsRemoveZero = false;
			textBoxMinArchSize.Location = new Point(140, 24);
			textBoxMinArchSize.MostValue = new MostValue(0.0, 0.0);
			textBoxMinArchSize.Name = "textBox_minArchSize";
			textBoxMinArchSize.Prefix = "";
			textBoxMinArchSize.Size = new Size(71, 21);
			textBoxMinArchSize.TabIndex = 1;
			labelMinArchSize.AutoSize = true;
			labelMinArchSize.Location = new Point(56, 28);
			labelMinArchSize.Name = "label3";
			labelMinArchSize.Size = new Size(77, 12);
			labelMinArchSize.TabIndex = 2;
			labelMinArchSize.Text = "Min-ArchSize";
			labelMinArchSize.TextAlign = ContentAlignment.MiddleRight;
			base.AcceptButton = buttonOK;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = buttonCancel;
			base.ClientSize = new Size(484, 333);
			base.Controls.Add(groupBoxMinSize);
			base.Controls.Add(groupBoxOpenType);
			base.Controls.Add(groupBoxDisplay);
			base.Controls.Add(buttonCancel);
			base.Controls.Add(buttonOK);
			base.Controls.Add(groupBoxDbConnect);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Margin = new Padding(2);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "OpenHoleForm";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			Text = "Opening Setting";
			base.Load += OpenHoleConfigForm_Load;
			groupBoxDbConnect.ResumeLayout(false);
			groupBoxDbConnect.PerformLayout();
			groupBoxDisplay.ResumeLayout(false);
			groupBoxDisplay.PerformLayout();
			((ISupportInitialize)pictureBoxLabel).EndInit();
			((ISupportInitialize)pictureBoxTable).EndInit();
			groupBoxOpenType.ResumeLayout(false);
			groupBoxOpenType.PerformLayout();
			groupBoxMinSize.ResumeLayout(false);
			groupBoxMinSize.PerformLayout();
			ResumeLayout(false);
		}
	}
}
