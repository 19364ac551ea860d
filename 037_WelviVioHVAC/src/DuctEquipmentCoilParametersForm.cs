/*
 * Shows a dialog that edits one EquipmentCoilSetDetailParas. The Load handler writes its fifteen
 * values into text boxes. TextBox_TextChanged then writes each later edit straight back into that
 * object, keeping the name as text and parsing every other box as a double. The shared counter
 * intInit keeps the writes made during Load from counting as edits. The first edit also relabels
 * button1 with a resource string, and ButtonCancel_Click checks that label to decide whether to
 * offer saving.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
	public class DuctEquipmentCoilParametersForm : Form
	{
		/// <summary>
		/// Load reads from this object and TextBox_TextChanged writes to it; the constructor taking
		/// an argument swaps in the caller's instance.
		/// </summary>
		public EquipmentCoilSetDetailParas equipmentCoilSetDetailParas;

		/// <summary>
		/// Stays false unless buttonOk_Click ran, so closing by the title bar or a plain cancel
		/// both leave it false.
		/// </summary>
		public bool IsChangePara;

		/// <summary>
		/// Counts TextChanged events so the handler can skip those raised while Load fills the
		/// boxes.
		/// </summary>
		private int intInit;

		private IContainer components;

		private Button button1;

		private Button button2;

		private Label label1;

		private HYTextBox txt_FamilyName;

		private Label label2;

		private HYTextBox txt_FamilyLength;

		private Label label3;

		private HYTextBox txt_FamilyWidth;

		private Label label4;

		private HYTextBox txt_FamilyHigh;

		private Label label5;

		private HYTextBox txt_ThermalPower;

		private Label label14;

		private HYTextBox txt_HotPower;

		private Label label8;

		private HYTextBox txt_Wind;

		private Label label9;

		private HYTextBox txt_Water;

		private HYTextBox txt_PipeDim;

		private Label label10;

		private Label label13;

		private HYTextBox txt_PipeOutDim;

		private Label label7;

		private HYTextBox txt_DuctSupplyHigh;

		private Label label17;

		private HYTextBox txt_DuctReturnWidth;

		private Label label19;

		private HYTextBox txt_DuctReturnHigh;

		private Label label21;

		private GroupBox hyGroupBoxBlackSide1;

		private HYTextBox txt_DuctSupplyWidth;

		private Label label15;

		private HYTextBox txt_PipeCoolDim;

		public DuctEquipmentCoilParametersForm()
		{
			equipmentCoilSetDetailParas = new EquipmentCoilSetDetailParas();
			// Both constructors start the counter at 1 so the threshold of 16 in
			// TextBox_TextChanged holds whichever one is used.
			intInit = 1;
			InitializeComponent();

            HYProcessTools hYProcessTools = new HYProcessTools();
            hYProcessTools.ShowInTaskbarChange(this);
        }

		public DuctEquipmentCoilParametersForm(EquipmentCoilSetDetailParas equipmentCoilSetDetailParas)
		{
			// This default instance is replaced at the end of the constructor, so Load only ever
			// sees the passed object.
			this.equipmentCoilSetDetailParas = new EquipmentCoilSetDetailParas();
			intInit = 1;
			InitializeComponent();
            HYProcessTools hYProcessTools = new HYProcessTools();
            hYProcessTools.ShowInTaskbarChange(this);
            this.Icon = Resource.WelviVioIcon;
			this.equipmentCoilSetDetailParas = equipmentCoilSetDetailParas;
		}

		/// <summary>
		/// Fills all 15 text boxes. Each assignment that changes a box's text raises TextChanged,
		/// and TextBox_TextChanged counts those events to tell loading apart from user edits; the
		/// count is set to its end once the boxes are filled, however many events they raised.
		/// </summary>
		private void PipeSysParametersForm_Load(object sender, EventArgs e)
		{
            this.txt_FamilyName.Text = equipmentCoilSetDetailParas.Name;
            this.txt_FamilyLength.Text = equipmentCoilSetDetailParas.Length.ToString();
            this.txt_FamilyWidth.Text = equipmentCoilSetDetailParas.Width.ToString();
            this.txt_FamilyHigh.Text = equipmentCoilSetDetailParas.High.ToString();
            this.txt_ThermalPower.Text = equipmentCoilSetDetailParas.CoolPower.ToString();
            this.txt_HotPower.Text = equipmentCoilSetDetailParas.HotPower.ToString();
            this.txt_Wind.Text = equipmentCoilSetDetailParas.Wind.ToString();
            this.txt_Water.Text = equipmentCoilSetDetailParas.Water.ToString();
            this.txt_PipeDim.Text = equipmentCoilSetDetailParas.PipeInDim.ToString();
            this.txt_PipeOutDim.Text = equipmentCoilSetDetailParas.PipeOutDim.ToString();
            this.txt_PipeCoolDim.Text = equipmentCoilSetDetailParas.PipeCoolDim.ToString();
            this.txt_DuctSupplyWidth.Text = equipmentCoilSetDetailParas.DuctSupplyWidth.ToString();
            this.txt_DuctSupplyHigh.Text = equipmentCoilSetDetailParas.DuctSupplyHigh.ToString();
            this.txt_DuctReturnWidth.Text = equipmentCoilSetDetailParas.DuctReturnWidth.ToString();
            this.txt_DuctReturnHigh.Text = equipmentCoilSetDetailParas.DuctReturnHigh.ToString();
            intInit = 16;
        }

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			// intInit starts at 1 and Load leaves it at 16, so the first event that counts as a
			// user edit is number 17, also where a Load assignment left a box's text unchanged
			// and raised no event.
			intInit++;
			if (intInit <= 16)
			{
				return;
			}
			try
			{
				// The relabel happens before parsing, so even an entry that fails to parse marks
				// the form as changed for ButtonCancel_Click.
				button1.Text = ExtiendResource.GetString("S_7415");
				if (!(sender is HYTextBox))
				{
					return;
				}
				string name = ((HYTextBox)sender).Name;
				// Matches on the box's Name property, so these strings must stay equal to the Name
				// values set in InitializeComponent; a sender whose Name matches no case is
				// ignored.
				switch (name)
				{
				case "txt_FamilyName":
					equipmentCoilSetDetailParas.Name = ((HYTextBox)sender).Text;
					break;
				case "txt_FamilyLength":
					// An empty or non-numeric entry makes double.Parse throw, the catch below
					// swallows it, and the property keeps its last parsed value: selecting all of
					// "1200" and deleting it leaves Length at 1200, while deleting one character
					// at a time leaves 1.
					equipmentCoilSetDetailParas.Length = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_FamilyWidth":
					equipmentCoilSetDetailParas.Width = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_FamilyHigh":
					equipmentCoilSetDetailParas.High = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_ThermalPower":
					equipmentCoilSetDetailParas.CoolPower = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_HotPower":
					equipmentCoilSetDetailParas.HotPower = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_Wind":
					equipmentCoilSetDetailParas.Wind = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_Water":
					equipmentCoilSetDetailParas.Water = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_PipeDim":
					equipmentCoilSetDetailParas.PipeInDim = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_PipeOutDim":
					equipmentCoilSetDetailParas.PipeOutDim = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_PipeCoolDim":
					equipmentCoilSetDetailParas.PipeCoolDim = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_DuctSupplyWidth":
					equipmentCoilSetDetailParas.DuctSupplyWidth = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_DuctSupplyHigh":
					equipmentCoilSetDetailParas.DuctSupplyHigh = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_DuctReturnWidth":
					// txt_DuctReturnWidth and txt_DuctReturnHigh are hidden in
					// InitializeComponent, so the user cannot type into them and these two cases
					// see no keyboard edits.
					equipmentCoilSetDetailParas.DuctReturnWidth = double.Parse(((HYTextBox)sender).Text);
					break;
				case "txt_DuctReturnHigh":
					equipmentCoilSetDetailParas.DuctReturnHigh = double.Parse(((HYTextBox)sender).Text);
					break;
				}
			}
			catch
			{
			}
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// The edits are already in equipmentCoilSetDetailParas; this flag is the only sign the
			// form gives that OK was chosen.
			IsChangePara = true;
			Close();
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			// The label set by TextBox_TextChanged marks edits; if it is there and the user
			// answers Yes to the S_6334 prompt, cancel acts exactly as OK. Esc also reaches here,
			// because button2 is the CancelButton.
			if (button1.Text == ExtiendResource.GetString("S_7415") && BelbeTec.Show(ExtiendResource.GetString("S_6334"), MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				buttonOk_Click(null, null);
				return;
			}
			// Values typed before cancelling stay in equipmentCoilSetDetailParas; nothing here
			// restores them.
			IsChangePara = false;
			Close();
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
		/// Every text box subscribes TextBox_TextChanged here, before Load runs, so the assignments
		/// made in Load raise the events that intInit counts; AcceptButton and CancelButton map
		/// Enter and Esc to the two buttons.
		/// </summary>
		private void InitializeComponent()
		{
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.hyGroupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.txt_PipeCoolDim = new WelviVio.Controls.HYTextBox();
            this.txt_DuctReturnHigh = new WelviVio.Controls.HYTextBox();
            this.txt_DuctReturnWidth = new WelviVio.Controls.HYTextBox();
            this.txt_DuctSupplyHigh = new WelviVio.Controls.HYTextBox();
            this.txt_DuctSupplyWidth = new WelviVio.Controls.HYTextBox();
            this.txt_PipeOutDim = new WelviVio.Controls.HYTextBox();
            this.txt_PipeDim = new WelviVio.Controls.HYTextBox();
            this.txt_Water = new WelviVio.Controls.HYTextBox();
            this.txt_Wind = new WelviVio.Controls.HYTextBox();
            this.txt_HotPower = new WelviVio.Controls.HYTextBox();
            this.txt_ThermalPower = new WelviVio.Controls.HYTextBox();
            this.txt_FamilyHigh = new WelviVio.Controls.HYTextBox();
            this.txt_FamilyWidth = new WelviVio.Controls.HYTextBox();
            this.txt_FamilyLength = new WelviVio.Controls.HYTextBox();
            this.txt_FamilyName = new WelviVio.Controls.HYTextBox();
            this.hyGroupBoxBlackSide1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(208, 264);
            this.button1.Name = "buttonOk";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(294, 264);
            this.button2.Name = "ButtonCancel";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 0;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "族名称(&S):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "长度（L）:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "宽    (W):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 79);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "高     (H) :";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(18, 106);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 12);
            this.label5.TabIndex = 1;
            this.label5.Text = "冷功率(FP):";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(18, 133);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(71, 12);
            this.label14.TabIndex = 1;
            this.label14.Text = "热功率(HP):";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 160);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "风量（FLOW):";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 187);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 12);
            this.label9.TabIndex = 1;
            this.label9.Text = "水量（HFLOW):";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(194, 25);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(101, 12);
            this.label10.TabIndex = 4;
            this.label10.Text = "供水管道管径(DN): ";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(194, 52);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 12);
            this.label13.TabIndex = 4;
            this.label13.Text = "回水管道管径(DN): ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(194, 79);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(101, 12);
            this.label7.TabIndex = 4;
            this.label7.Text = "冷凝管道管径(DN): ";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(194, 106);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(101, 12);
            this.label17.TabIndex = 4;
            this.label17.Text = "送风口宽(mm)：";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(194, 133);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(101, 12);
            this.label19.TabIndex = 4;
            this.label19.Text = "送风口高(mm)：";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(194, 160);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(101, 12);
            this.label21.TabIndex = 4;
            this.label21.Text = "回风口宽(mm)：";
            this.label21.Visible = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(194, 187);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(101, 12);
            this.label15.TabIndex = 4;
            this.label15.Text = "回风口高(mm)：";
            this.label15.Visible = false;
            // 
            // hyGroupBoxBlackSide1
            // 
            this.hyGroupBoxBlackSide1.Controls.Add(this.label15);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label21);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label19);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label17);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label7);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label13);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label10);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_DuctReturnHigh);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_DuctReturnWidth);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_DuctSupplyHigh);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_DuctSupplyWidth);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_PipeCoolDim);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_PipeOutDim);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_PipeDim);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_Water);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label9);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_Wind);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label8);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_HotPower);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label14);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_ThermalPower);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label5);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_FamilyHigh);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label4);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_FamilyWidth);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label3);
            this.hyGroupBoxBlackSide1.Controls.Add(this.txt_FamilyLength);
            this.hyGroupBoxBlackSide1.Controls.Add(this.label2);
            this.hyGroupBoxBlackSide1.Location = new System.Drawing.Point(12, 41);
            this.hyGroupBoxBlackSide1.Name = "hyGroupBoxBlackSide1";
            this.hyGroupBoxBlackSide1.Size = new System.Drawing.Size(374, 217);
            this.hyGroupBoxBlackSide1.TabIndex = 5;
            this.hyGroupBoxBlackSide1.TabStop = false;
            this.hyGroupBoxBlackSide1.Text = "设置";
            // 
            // txt_PipeCoolDim
            // 
            this.txt_PipeCoolDim.Efficacious = -1;
            this.txt_PipeCoolDim.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_PipeCoolDim.IsEmpty = true;
            this.txt_PipeCoolDim.IsInputMinus = true;
            this.txt_PipeCoolDim.IsInputPlus = false;
            this.txt_PipeCoolDim.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_PipeCoolDim.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_PipeCoolDim.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_PipeCoolDim.IsRecord = true;
            this.txt_PipeCoolDim.IsRemoveZero = false;
            this.txt_PipeCoolDim.Location = new System.Drawing.Point(301, 76);
            this.txt_PipeCoolDim.Name = "txt_PipeCoolDim";
            this.txt_PipeCoolDim.Prefix = "";
            this.txt_PipeCoolDim.Size = new System.Drawing.Size(56, 21);
            this.txt_PipeCoolDim.TabIndex = 3;
            this.txt_PipeCoolDim.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_DuctReturnHigh
            // 
            this.txt_DuctReturnHigh.Efficacious = -1;
            this.txt_DuctReturnHigh.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_DuctReturnHigh.IsEmpty = true;
            this.txt_DuctReturnHigh.IsInputMinus = true;
            this.txt_DuctReturnHigh.IsInputPlus = false;
            this.txt_DuctReturnHigh.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_DuctReturnHigh.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_DuctReturnHigh.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_DuctReturnHigh.IsRecord = true;
            this.txt_DuctReturnHigh.IsRemoveZero = false;
            this.txt_DuctReturnHigh.Location = new System.Drawing.Point(301, 184);
            this.txt_DuctReturnHigh.Name = "txt_DuctReturnHigh";
            this.txt_DuctReturnHigh.Prefix = "";
            this.txt_DuctReturnHigh.Size = new System.Drawing.Size(56, 21);
            this.txt_DuctReturnHigh.TabIndex = 3;
            this.txt_DuctReturnHigh.Visible = false;
            this.txt_DuctReturnHigh.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_DuctReturnWidth
            // 
            this.txt_DuctReturnWidth.Efficacious = -1;
            this.txt_DuctReturnWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_DuctReturnWidth.IsEmpty = true;
            this.txt_DuctReturnWidth.IsInputMinus = true;
            this.txt_DuctReturnWidth.IsInputPlus = false;
            this.txt_DuctReturnWidth.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_DuctReturnWidth.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_DuctReturnWidth.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_DuctReturnWidth.IsRecord = true;
            this.txt_DuctReturnWidth.IsRemoveZero = false;
            this.txt_DuctReturnWidth.Location = new System.Drawing.Point(301, 157);
            this.txt_DuctReturnWidth.Name = "txt_DuctReturnWidth";
            this.txt_DuctReturnWidth.Prefix = "";
            this.txt_DuctReturnWidth.Size = new System.Drawing.Size(56, 21);
            this.txt_DuctReturnWidth.TabIndex = 3;
            this.txt_DuctReturnWidth.Visible = false;
            this.txt_DuctReturnWidth.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_DuctSupplyHigh
            // 
            this.txt_DuctSupplyHigh.Efficacious = -1;
            this.txt_DuctSupplyHigh.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_DuctSupplyHigh.IsEmpty = true;
            this.txt_DuctSupplyHigh.IsInputMinus = true;
            this.txt_DuctSupplyHigh.IsInputPlus = false;
            this.txt_DuctSupplyHigh.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_DuctSupplyHigh.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_DuctSupplyHigh.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_DuctSupplyHigh.IsRecord = true;
            this.txt_DuctSupplyHigh.IsRemoveZero = false;
            this.txt_DuctSupplyHigh.Location = new System.Drawing.Point(301, 130);
            this.txt_DuctSupplyHigh.Name = "txt_DuctSupplyHigh";
            this.txt_DuctSupplyHigh.Prefix = "";
            this.txt_DuctSupplyHigh.Size = new System.Drawing.Size(56, 21);
            this.txt_DuctSupplyHigh.TabIndex = 3;
            this.txt_DuctSupplyHigh.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_DuctSupplyWidth
            // 
            this.txt_DuctSupplyWidth.Efficacious = -1;
            this.txt_DuctSupplyWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_DuctSupplyWidth.IsEmpty = true;
            this.txt_DuctSupplyWidth.IsInputMinus = true;
            this.txt_DuctSupplyWidth.IsInputPlus = false;
            this.txt_DuctSupplyWidth.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_DuctSupplyWidth.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_DuctSupplyWidth.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_DuctSupplyWidth.IsRecord = true;
            this.txt_DuctSupplyWidth.IsRemoveZero = false;
            this.txt_DuctSupplyWidth.Location = new System.Drawing.Point(301, 103);
            this.txt_DuctSupplyWidth.Name = "txt_DuctSupplyWidth";
            this.txt_DuctSupplyWidth.Prefix = "";
            this.txt_DuctSupplyWidth.Size = new System.Drawing.Size(56, 21);
            this.txt_DuctSupplyWidth.TabIndex = 3;
            this.txt_DuctSupplyWidth.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_PipeOutDim
            // 
            this.txt_PipeOutDim.Efficacious = -1;
            this.txt_PipeOutDim.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_PipeOutDim.IsEmpty = true;
            this.txt_PipeOutDim.IsInputMinus = true;
            this.txt_PipeOutDim.IsInputPlus = false;
            this.txt_PipeOutDim.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_PipeOutDim.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_PipeOutDim.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_PipeOutDim.IsRecord = true;
            this.txt_PipeOutDim.IsRemoveZero = false;
            this.txt_PipeOutDim.Location = new System.Drawing.Point(301, 49);
            this.txt_PipeOutDim.Name = "txt_PipeOutDim";
            this.txt_PipeOutDim.Prefix = "";
            this.txt_PipeOutDim.Size = new System.Drawing.Size(56, 21);
            this.txt_PipeOutDim.TabIndex = 3;
            this.txt_PipeOutDim.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_PipeDim
            // 
            this.txt_PipeDim.Efficacious = -1;
            this.txt_PipeDim.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_PipeDim.IsEmpty = true;
            this.txt_PipeDim.IsInputMinus = true;
            this.txt_PipeDim.IsInputPlus = false;
            this.txt_PipeDim.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_PipeDim.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_PipeDim.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_PipeDim.IsRecord = true;
            this.txt_PipeDim.IsRemoveZero = false;
            this.txt_PipeDim.Location = new System.Drawing.Point(301, 22);
            this.txt_PipeDim.Name = "txt_PipeDim";
            this.txt_PipeDim.Prefix = "";
            this.txt_PipeDim.Size = new System.Drawing.Size(56, 21);
            this.txt_PipeDim.TabIndex = 3;
            this.txt_PipeDim.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_Water
            // 
            this.txt_Water.Efficacious = -1;
            this.txt_Water.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_Water.IsEmpty = true;
            this.txt_Water.IsInputMinus = true;
            this.txt_Water.IsInputPlus = false;
            this.txt_Water.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_Water.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_Water.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_Water.IsRecord = true;
            this.txt_Water.IsRemoveZero = false;
            this.txt_Water.Location = new System.Drawing.Point(88, 184);
            this.txt_Water.Name = "txt_Water";
            this.txt_Water.Prefix = "";
            this.txt_Water.Size = new System.Drawing.Size(65, 21);
            this.txt_Water.TabIndex = 2;
            this.txt_Water.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_Wind
            // 
            this.txt_Wind.Efficacious = -1;
            this.txt_Wind.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_Wind.IsEmpty = true;
            this.txt_Wind.IsInputMinus = true;
            this.txt_Wind.IsInputPlus = false;
            this.txt_Wind.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_Wind.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_Wind.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_Wind.IsRecord = true;
            this.txt_Wind.IsRemoveZero = false;
            this.txt_Wind.Location = new System.Drawing.Point(88, 157);
            this.txt_Wind.Name = "txt_Wind";
            this.txt_Wind.Prefix = "";
            this.txt_Wind.Size = new System.Drawing.Size(65, 21);
            this.txt_Wind.TabIndex = 2;
            this.txt_Wind.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_HotPower
            // 
            this.txt_HotPower.Efficacious = -1;
            this.txt_HotPower.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_HotPower.IsEmpty = true;
            this.txt_HotPower.IsInputMinus = true;
            this.txt_HotPower.IsInputPlus = false;
            this.txt_HotPower.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_HotPower.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_HotPower.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_HotPower.IsRecord = true;
            this.txt_HotPower.IsRemoveZero = false;
            this.txt_HotPower.Location = new System.Drawing.Point(88, 130);
            this.txt_HotPower.Name = "txt_HotPower";
            this.txt_HotPower.Prefix = "";
            this.txt_HotPower.Size = new System.Drawing.Size(65, 21);
            this.txt_HotPower.TabIndex = 2;
            this.txt_HotPower.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_ThermalPower
            // 
            this.txt_ThermalPower.Efficacious = -1;
            this.txt_ThermalPower.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_ThermalPower.IsEmpty = true;
            this.txt_ThermalPower.IsInputMinus = true;
            this.txt_ThermalPower.IsInputPlus = false;
            this.txt_ThermalPower.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_ThermalPower.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_ThermalPower.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_ThermalPower.IsRecord = true;
            this.txt_ThermalPower.IsRemoveZero = false;
            this.txt_ThermalPower.Location = new System.Drawing.Point(88, 103);
            this.txt_ThermalPower.Name = "txt_ThermalPower";
            this.txt_ThermalPower.Prefix = "";
            this.txt_ThermalPower.Size = new System.Drawing.Size(65, 21);
            this.txt_ThermalPower.TabIndex = 2;
            this.txt_ThermalPower.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_FamilyHigh
            // 
            this.txt_FamilyHigh.Efficacious = -1;
            this.txt_FamilyHigh.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_FamilyHigh.IsEmpty = true;
            this.txt_FamilyHigh.IsInputMinus = true;
            this.txt_FamilyHigh.IsInputPlus = false;
            this.txt_FamilyHigh.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_FamilyHigh.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_FamilyHigh.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_FamilyHigh.IsRecord = true;
            this.txt_FamilyHigh.IsRemoveZero = false;
            this.txt_FamilyHigh.Location = new System.Drawing.Point(88, 76);
            this.txt_FamilyHigh.Name = "txt_FamilyHigh";
            this.txt_FamilyHigh.Prefix = "";
            this.txt_FamilyHigh.Size = new System.Drawing.Size(65, 21);
            this.txt_FamilyHigh.TabIndex = 2;
            this.txt_FamilyHigh.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_FamilyWidth
            // 
            this.txt_FamilyWidth.Efficacious = -1;
            this.txt_FamilyWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_FamilyWidth.IsEmpty = true;
            this.txt_FamilyWidth.IsInputMinus = true;
            this.txt_FamilyWidth.IsInputPlus = false;
            this.txt_FamilyWidth.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_FamilyWidth.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_FamilyWidth.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_FamilyWidth.IsRecord = true;
            this.txt_FamilyWidth.IsRemoveZero = false;
            this.txt_FamilyWidth.Location = new System.Drawing.Point(88, 49);
            this.txt_FamilyWidth.Name = "txt_FamilyWidth";
            this.txt_FamilyWidth.Prefix = "";
            this.txt_FamilyWidth.Size = new System.Drawing.Size(65, 21);
            this.txt_FamilyWidth.TabIndex = 2;
            this.txt_FamilyWidth.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_FamilyLength
            // 
            this.txt_FamilyLength.Efficacious = -1;
            this.txt_FamilyLength.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txt_FamilyLength.IsEmpty = true;
            this.txt_FamilyLength.IsInputMinus = true;
            this.txt_FamilyLength.IsInputPlus = false;
            this.txt_FamilyLength.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txt_FamilyLength.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txt_FamilyLength.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_FamilyLength.IsRecord = true;
            this.txt_FamilyLength.IsRemoveZero = false;
            this.txt_FamilyLength.Location = new System.Drawing.Point(88, 22);
            this.txt_FamilyLength.Name = "txt_FamilyLength";
            this.txt_FamilyLength.Prefix = "";
            this.txt_FamilyLength.Size = new System.Drawing.Size(65, 21);
            this.txt_FamilyLength.TabIndex = 2;
            this.txt_FamilyLength.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // txt_FamilyName
            // 
            this.txt_FamilyName.Efficacious = -1;
            this.txt_FamilyName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txt_FamilyName.IsEmpty = true;
            this.txt_FamilyName.IsInputMinus = true;
            this.txt_FamilyName.IsInputPlus = false;
            this.txt_FamilyName.IsInt = WelviVio.Controls.NumberType.none;
            this.txt_FamilyName.IsNumber = WelviVio.Controls.InputSelection.character;
            this.txt_FamilyName.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txt_FamilyName.IsRecord = false;
            this.txt_FamilyName.IsRemoveZero = false;
            this.txt_FamilyName.Location = new System.Drawing.Point(95, 14);
            this.txt_FamilyName.Name = "txt_FamilyName";
            this.txt_FamilyName.Prefix = null;
            this.txt_FamilyName.Size = new System.Drawing.Size(129, 21);
            this.txt_FamilyName.TabIndex = 2;
            this.txt_FamilyName.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // DuctEquipmentCoilParametersForm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(398, 290);
            this.Controls.Add(this.hyGroupBoxBlackSide1);
            this.Controls.Add(this.txt_FamilyName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PipeSysParametersForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            this.Load += new System.EventHandler(this.PipeSysParametersForm_Load);
            this.hyGroupBoxBlackSide1.ResumeLayout(false);
            this.hyGroupBoxBlackSide1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
