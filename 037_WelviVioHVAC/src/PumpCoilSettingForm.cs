/*
 * A small dialog edits two stored pump/coil defaults: a numeric value shown in textBox_backWater
 * and saved as SupplyWater, and a valve family name. The constructor builds the controls and then
 * fills them from HVACUserSetting. OK writes both values back before closing, and Cancel closes
 * without writing. The valve name is read-only in its text box and is set through a picker dialog
 * that needs the Revit document passed to the constructor.
 */
using Autodesk.Revit.DB;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace WelviVio.HVAC
{
  public class PumpCoilSettingForm : Form
	{
		/// <summary>
		/// Reads and writes the stored pump valve parameters; it is created before LoadSettings,
		/// which depends on it.
		/// </summary>
		private HVACUserSetting hvacUserSetting;

		/// <summary>
		/// Revit document, used only to open the valve picker.
		/// </summary>
		private Autodesk.Revit.DB.Document doc;

		private IContainer components;

		private WelviVio.Controls.HYTextBox textBox_backWater;

		private Label label_HotCoolA;

		private Label label_RoomTempA;

		private GroupBox groupBox;

		private WelviVio.Controls.HYTextBox textBox_Valve;

		private Button button_Valve;

		private GroupBox groupBox2;

		private Button btnCancel;

		private Button btnOk;

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public PumpCoilSettingForm(Autodesk.Revit.DB.Document document)
		{
			this.hvacUserSetting = new HVACUserSetting();
			this.InitializeComponent();
			new HYProcessTools().ShowInTaskbarChange(this);
			this.Icon = Resource.WelviVioIcon;
			// Runs after InitializeComponent because it writes into the text boxes created there.
			this.LoadSettings();
			this.doc = document;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnOkClick(object sender, EventArgs e)
		{
			this.SaveSettings();
			// On a modal form, setting DialogResult closes it, so the values are stored before the
			// caller sees OK.
			base.DialogResult = DialogResult.OK;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void LoadSettings()
		{
			PumpCoilSetParam pumpCoilSetParam = this.hvacUserSetting.GetPumpValveText();
			// If reading a value throws, the boxes not yet filled keep their designer text.
			try
			{
				this.textBox_backWater.Text = pumpCoilSetParam.SupplyWater.ToString();
				this.textBox_Valve.Text = pumpCoilSetParam.DefaultValve;
			}
			catch (Exception)
			{
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SaveSettings()
		{
			try
			{
				// double.Parse throws on non-numeric text before WritePumpValveText runs, so
				// nothing is stored, yet OnOkClick still closes with OK.
				PumpCoilSetParam paramater = new PumpCoilSetParam
				{
					SupplyWater = double.Parse(this.textBox_backWater.Text.Trim()),
					DefaultValve = this.textBox_Valve.Text.Trim()
				};
				this.hvacUserSetting.WritePumpValveText(paramater);
			}
			catch (Exception)
			{
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnCancelClick(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnSelectValveClick(object sender, EventArgs e)
		{
			// The picker lists family names and 2D images of one category and also receives the
			// document, categories and placement type.
			DuctAccessoryForm ductAccessoryForm = new DuctAccessoryForm(new SpaceFamilyDataReader().GetAllNameAndImage2DByCategory((BuiltInCategory)int.Parse(global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(2302)), 0), this.doc, (BuiltInCategory)int.Parse(global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(24)), (FamilyPlaceType)int.Parse(global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(206)), (BuiltInCategory)int.Parse(global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(2302)));
			if (ductAccessoryForm.ShowDialog() == DialogResult.OK)
			{
				// Only an OK result replaces the valve name; cancelling keeps the previous one.
				this.textBox_Valve.Text = ductAccessoryForm.strFamilyName;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so it stays null and only the base
			// disposal runs.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The backWater box accepts doubles, including negatives. The valve box takes characters
		/// and is disabled, so only button_Valve can change it.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.textBox_backWater = new WelviVio.Controls.HYTextBox();
			this.label_HotCoolA = new Label();
			this.label_RoomTempA = new Label();
			this.groupBox = new HYGroupBoxBlackSide();
			this.textBox_Valve = new WelviVio.Controls.HYTextBox();
			this.button_Valve = new Button();
			this.groupBox2 = new HYGroupBoxBlackSide();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.groupBox.SuspendLayout();
			this.groupBox2.SuspendLayout();
			base.SuspendLayout();
			this.textBox_backWater.Efficacious = -1;
			this.textBox_backWater.ForeColor = Color.Black;
			this.textBox_backWater.ImeMode = ImeMode.Disable;
			this.textBox_backWater.IsEmpty = false;
			this.textBox_backWater.IsInputMinus = true;
			this.textBox_backWater.IsInputPlus = false;
			this.textBox_backWater.IsInt = NumberType.doubles;
			this.textBox_backWater.IsNumber = InputSelection.number;
			this.textBox_backWater.IsPositive = SymbolSelect.none;
			this.textBox_backWater.IsRecord = false;
			this.textBox_backWater.IsRemoveZero = true;
			this.textBox_backWater.Location = new Point(87, 27);
			this.textBox_backWater.MostValue = new MostValue(0.0, 0.0);
			this.textBox_backWater.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(7276);
			this.textBox_backWater.Prefix = "";
			this.textBox_backWater.Size = new Size(100, 21);
			this.textBox_backWater.TabIndex = 2;
			this.textBox_backWater.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19342);
			this.label_HotCoolA.AutoSize = true;
			this.label_HotCoolA.Location = new Point(193, 30);
			this.label_HotCoolA.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(4626);
			this.label_HotCoolA.Size = new Size(17, 12);
			this.label_HotCoolA.TabIndex = 1;
			this.label_HotCoolA.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(7300);
			this.label_RoomTempA.AutoSize = true;
			this.label_RoomTempA.Location = new Point(10, 30);
			this.label_RoomTempA.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(702);
			this.label_RoomTempA.Size = new Size(77, 12);
			this.label_RoomTempA.TabIndex = 1;
			this.label_RoomTempA.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19352);
			this.groupBox.Controls.Add(this.textBox_backWater);
			this.groupBox.Controls.Add(this.label_HotCoolA);
			this.groupBox.Controls.Add(this.label_RoomTempA);
			this.groupBox.Location = new Point(8, 11);
			this.groupBox.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(730);
			this.groupBox.Size = new Size(218, 86);
			this.groupBox.TabIndex = 6;
			this.groupBox.TabStop = false;
			this.groupBox.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(7202);
			this.textBox_Valve.Efficacious = -1;
			this.textBox_Valve.Enabled = false;
			this.textBox_Valve.ImeMode = ImeMode.NoControl;
			this.textBox_Valve.IsEmpty = true;
			this.textBox_Valve.IsInputMinus = true;
			this.textBox_Valve.IsInputPlus = false;
			this.textBox_Valve.IsInt = NumberType.doubles;
			this.textBox_Valve.IsNumber = InputSelection.character;
			this.textBox_Valve.IsPositive = SymbolSelect.none;
			this.textBox_Valve.IsRecord = false;
			this.textBox_Valve.IsRemoveZero = false;
			this.textBox_Valve.Location = new Point(6, 17);
			this.textBox_Valve.MostValue = new MostValue(0.0, 0.0);
			this.textBox_Valve.Multiline = true;
			this.textBox_Valve.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(5454);
			this.textBox_Valve.Prefix = null;
			this.textBox_Valve.ReadOnly = true;
			this.textBox_Valve.Size = new Size(154, 36);
			this.textBox_Valve.TabIndex = 4;
			this.button_Valve.Location = new Point(165, 17);
			this.button_Valve.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(2556);
			this.button_Valve.Size = new Size(45, 36);
			this.button_Valve.TabIndex = 0;
			this.button_Valve.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(7320);
			this.button_Valve.UseVisualStyleBackColor = true;
			this.button_Valve.Click += this.OnSelectValveClick;
			this.groupBox2.Controls.Add(this.textBox_Valve);
			this.groupBox2.Controls.Add(this.button_Valve);
			this.groupBox2.Location = new Point(8, 110);
			this.groupBox2.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(788);
			this.groupBox2.Size = new Size(218, 64);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(7308);
			this.btnOk.Location = new Point(66, 181);
			this.btnOk.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(628);
			this.btnOk.Size = new Size(75, 23);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(300);
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += this.OnOkClick;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(147, 181);
			this.btnCancel.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(650);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(672);
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += this.OnCancelClick;
			base.AcceptButton = this.btnOk;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.btnCancel;
			base.ClientSize = new Size(234, 222);
			base.Controls.Add(this.groupBox);
			base.Controls.Add(this.groupBox2);
			base.Controls.Add(this.btnOk);
			base.Controls.Add(this.btnCancel);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19368);
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = global::I3hiH3NftLvRbuRMnN.srfs1kLgZKvmb3n7Eu.qBbXoieyhM(19410);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			base.ResumeLayout(false);
		}
	}
}
