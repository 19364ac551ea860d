using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
	public partial class FormAutoRoungBeam : Form
	{
		private System.ComponentModel.IContainer components;
		private Button btnOk;
		private Button btnCancel;
		private Label lblAngle2;
		private WelviVio.Controls.HYTextBox txtOffSet;
		private WelviVio.Controls.HYTextBox txtWidth;
		private Label lblOffSet;
		private Label lblWidth;
		private PictureBox UpDirection;
		private RadioButton rdbNinety;
		private WelviVio.Controls.HYTextBox txtLowPlainAngle;
		private RadioButton rdbSixty;
		private RadioButton rdbFortyFive;
		private RadioButton rdbThirty;
		private RadioButton rdbFifteeen;
		private RadioButton rdbVertAng;
		private Label lblWH;
		private Label lblLowAngle;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide1;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide2;
		private RadioButton rdbWDTDAUP;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide3;
		private RadioButton rdbPlainAngle;
		private PictureBox WidthPic;
		private Label lblUp;
		private Label lblUp2;
		private WelviVio.Controls.HYTextBox txtSideSpacing;
		private WelviVio.Controls.HYTextBox txtUpSpacing;
		private RadioButton rdbRear;
		private RadioButton rdbFront;
		private Panel pnlDirection;
		private Label label1;
		private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide4;
		private CheckBox chkNeedBaoWen;
		private RadioButton rbCent;
		private RadioButton rbRotation;
		private Button btnInit;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblWH = new System.Windows.Forms.Label();
			this.groupBoxBlackSide3 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.chkNeedBaoWen = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.WidthPic = new System.Windows.Forms.PictureBox();
			this.lblUp = new System.Windows.Forms.Label();
			this.lblUp2 = new System.Windows.Forms.Label();
			this.rdbPlainAngle = new System.Windows.Forms.RadioButton();
			this.txtSideSpacing = new WelviVio.Controls.HYTextBox();
			this.txtUpSpacing = new WelviVio.Controls.HYTextBox();
			this.pnlDirection = new System.Windows.Forms.Panel();
			this.rdbFront = new System.Windows.Forms.RadioButton();
			this.rdbRear = new System.Windows.Forms.RadioButton();
			this.groupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.lblLowAngle = new System.Windows.Forms.Label();
			this.rdbWDTDAUP = new System.Windows.Forms.RadioButton();
			this.lblAngle2 = new System.Windows.Forms.Label();
			this.UpDirection = new System.Windows.Forms.PictureBox();
			this.lblOffSet = new System.Windows.Forms.Label();
			this.lblWidth = new System.Windows.Forms.Label();
			this.txtOffSet = new WelviVio.Controls.HYTextBox();
			this.txtWidth = new WelviVio.Controls.HYTextBox();
			this.groupBoxBlackSide2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.rdbVertAng = new System.Windows.Forms.RadioButton();
			this.rdbNinety = new System.Windows.Forms.RadioButton();
			this.txtLowPlainAngle = new WelviVio.Controls.HYTextBox();
			this.rdbFifteeen = new System.Windows.Forms.RadioButton();
			this.rdbSixty = new System.Windows.Forms.RadioButton();
			this.rdbThirty = new System.Windows.Forms.RadioButton();
			this.rdbFortyFive = new System.Windows.Forms.RadioButton();
			this.groupBoxBlackSide4 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
			this.rbCent = new System.Windows.Forms.RadioButton();
			this.rbRotation = new System.Windows.Forms.RadioButton();
			this.btnInit = new System.Windows.Forms.Button();
			this.groupBoxBlackSide3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.WidthPic)).BeginInit();
			this.groupBoxBlackSide1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.UpDirection)).BeginInit();
			this.groupBoxBlackSide2.SuspendLayout();
			this.groupBoxBlackSide4.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(153, 402);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "确定";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new EventHandler(this.BtnOkClick);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(234, 402);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.BtnCancelClick);
			// 
			// lblWH
			// 
			this.lblWH.AutoSize = true;
			this.lblWH.Location = new System.Drawing.Point(420, 12);
			this.lblWH.Name = "lblWH";
			this.lblWH.Size = new System.Drawing.Size(53, 12);
			this.lblWH.TabIndex = 25;
			this.lblWH.Text = "带宽长度";
			this.lblWH.Visible = false;
			// 
			// groupBoxBlackSide3
			// 
			this.groupBoxBlackSide3.Controls.Add(this.chkNeedBaoWen);
			this.groupBoxBlackSide3.Controls.Add(this.label1);
			this.groupBoxBlackSide3.Controls.Add(this.WidthPic);
			this.groupBoxBlackSide3.Controls.Add(this.lblUp);
			this.groupBoxBlackSide3.Controls.Add(this.lblUp2);
			this.groupBoxBlackSide3.Controls.Add(this.rdbPlainAngle);
			this.groupBoxBlackSide3.Controls.Add(this.txtSideSpacing);
			this.groupBoxBlackSide3.Controls.Add(this.txtUpSpacing);
			this.groupBoxBlackSide3.Location = new System.Drawing.Point(12, 118);
			this.groupBoxBlackSide3.Name = "groupBoxBlackSide3";
			this.groupBoxBlackSide3.Size = new System.Drawing.Size(297, 121);
			this.groupBoxBlackSide3.TabIndex = 26;
			this.groupBoxBlackSide3.TabStop = false;
			// 
			// chkNeedBaoWen
			// 
			this.chkNeedBaoWen.AutoSize = true;
			this.chkNeedBaoWen.Checked = true;
			this.chkNeedBaoWen.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkNeedBaoWen.Enabled = false;
			this.chkNeedBaoWen.Location = new System.Drawing.Point(113, 98);
			this.chkNeedBaoWen.Name = "chkNeedBaoWen";
			this.chkNeedBaoWen.Size = new System.Drawing.Size(15, 14);
			this.chkNeedBaoWen.TabIndex = 33;
			this.chkNeedBaoWen.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 99);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(89, 12);
			this.label1.TabIndex = 33;
			this.label1.Text = "需要放入保温层";
			// 
			// WidthPic
			// 
			this.WidthPic.Location = new System.Drawing.Point(199, 30);
			this.WidthPic.Name = "WidthPic";
			this.WidthPic.Size = new System.Drawing.Size(89, 82);
			this.WidthPic.TabIndex = 26;
			this.WidthPic.TabStop = false;
			// 
			// lblUp
			// 
			this.lblUp.AutoSize = true;
			this.lblUp.Location = new System.Drawing.Point(21, 66);
			this.lblUp.Name = "lblUp";
			this.lblUp.Size = new System.Drawing.Size(89, 12);
			this.lblUp.TabIndex = 29;
			this.lblUp.Text = "* 垂直间距(＋)";
			// 
			// lblUp2
			// 
			this.lblUp2.AutoSize = true;
			this.lblUp2.Location = new System.Drawing.Point(21, 33);
			this.lblUp2.Name = "lblUp2";
			this.lblUp2.Size = new System.Drawing.Size(89, 12);
			this.lblUp2.TabIndex = 26;
			this.lblUp2.Text = "* 水平间距(－)";
			// 
			// rdbPlainAngle
			// 
			this.rdbPlainAngle.AutoSize = true;
			this.rdbPlainAngle.Location = new System.Drawing.Point(6, 0);
			this.rdbPlainAngle.Name = "rdbPlainAngle";
			this.rdbPlainAngle.Size = new System.Drawing.Size(95, 16);
			this.rdbPlainAngle.TabIndex = 27;
			this.rdbPlainAngle.Text = "按照间距设置";
			this.rdbPlainAngle.UseVisualStyleBackColor = true;
			this.rdbPlainAngle.CheckedChanged += new EventHandler(this.RdbPlainAngleCheckedChanged);
			// 
			// txtSideSpacing
			// 
			this.txtSideSpacing.DecimalPlaces = -1;
			this.txtSideSpacing.Efficacious = -1;
			this.txtSideSpacing.Enabled = false;
			this.txtSideSpacing.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtSideSpacing.IsEmpty = false;
			this.txtSideSpacing.IsInputMinus = false;
			this.txtSideSpacing.IsInputPlus = false;
			this.txtSideSpacing.IsInt = WelviVio.Controls.NumberType.Double;
			this.txtSideSpacing.IsNumber = WelviVio.Controls.InputSelection.Yes;
			this.txtSideSpacing.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.txtSideSpacing.IsRecord = true;
			this.txtSideSpacing.IsRemoveZero = true;
			this.txtSideSpacing.Location = new System.Drawing.Point(113, 62);
			this.txtSideSpacing.MostValue = new WelviVio.Controls.MostValue(((double)(0D)), ((double)(0D)));
			this.txtSideSpacing.Name = "txtSideSpacing";
			this.txtSideSpacing.Prefix = "";
			this.txtSideSpacing.Size = new System.Drawing.Size(84, 21);
			this.txtSideSpacing.TabIndex = 28;
			this.txtSideSpacing.Text = "0";
			// 
			// txtUpSpacing
			// 
			this.txtUpSpacing.DecimalPlaces = -1;
			this.txtUpSpacing.Efficacious = -1;
			this.txtUpSpacing.Enabled = false;
			this.txtUpSpacing.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtUpSpacing.IsEmpty = false;
			this.txtUpSpacing.IsInputMinus = true;
			this.txtUpSpacing.IsInputPlus = false;
			this.txtUpSpacing.IsInt = WelviVio.Controls.NumberType.Double;
			this.txtUpSpacing.IsNumber = WelviVio.Controls.InputSelection.Yes;
			this.txtUpSpacing.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.txtUpSpacing.IsRecord = true;
			this.txtUpSpacing.IsRemoveZero = true;
			this.txtUpSpacing.Location = new System.Drawing.Point(113, 30);
			this.txtUpSpacing.MostValue = new WelviVio.Controls.MostValue(((double)(0D)), ((double)(0D)));
			this.txtUpSpacing.Name = "txtUpSpacing";
			this.txtUpSpacing.Prefix = "";
			this.txtUpSpacing.Size = new System.Drawing.Size(84, 21);
			this.txtUpSpacing.TabIndex = 27;
			this.txtUpSpacing.Text = "0";
			this.txtUpSpacing.TextChanged += new EventHandler(this.TxtUpSpacingTextChanged);
			// 
			// pnlDirection
			// 
			this.pnlDirection.BackColor = System.Drawing.Color.Transparent;
			this.pnlDirection.Location = new System.Drawing.Point(23, 435);
			this.pnlDirection.Name = "pnlDirection";
			this.pnlDirection.Size = new System.Drawing.Size(170, 37);
			this.pnlDirection.TabIndex = 32;
			this.pnlDirection.Visible = false;
			// 
			// rdbFront
			// 
			this.rdbFront.AutoSize = true;
			this.rdbFront.Checked = true;
			this.rdbFront.Location = new System.Drawing.Point(11, 24);
			this.rdbFront.Name = "WDXDTOP";
			this.rdbFront.Size = new System.Drawing.Size(47, 16);
			this.rdbFront.TabIndex = 30;
			this.rdbFront.TabStop = true;
			this.rdbFront.Text = "上方";
			this.rdbFront.UseVisualStyleBackColor = true;
			this.rdbFront.CheckedChanged += new EventHandler(this.RdbFrontCheckedChanged);
			// 
			// rdbRear
			// 
			this.rdbRear.AutoSize = true;
			this.rdbRear.Location = new System.Drawing.Point(79, 24);
			this.rdbRear.Name = "WDXDBottom";
			this.rdbRear.Size = new System.Drawing.Size(47, 16);
			this.rdbRear.TabIndex = 31;
			this.rdbRear.Text = "下方";
			this.rdbRear.UseVisualStyleBackColor = true;
			this.rdbRear.CheckedChanged += new EventHandler(this.RdbRearCheckedChanged);
			// 
			// groupBoxBlackSide1
			// 
			this.groupBoxBlackSide1.Controls.Add(this.lblLowAngle);
			this.groupBoxBlackSide1.Controls.Add(this.rdbWDTDAUP);
			this.groupBoxBlackSide1.Controls.Add(this.lblAngle2);
			this.groupBoxBlackSide1.Controls.Add(this.UpDirection);
			this.groupBoxBlackSide1.Controls.Add(this.lblOffSet);
			this.groupBoxBlackSide1.Controls.Add(this.lblWidth);
			this.groupBoxBlackSide1.Controls.Add(this.txtOffSet);
			this.groupBoxBlackSide1.Controls.Add(this.txtWidth);
			this.groupBoxBlackSide1.Location = new System.Drawing.Point(12, 251);
			this.groupBoxBlackSide1.Name = "groupBoxBlackSide1";
			this.groupBoxBlackSide1.Size = new System.Drawing.Size(297, 138);
			this.groupBoxBlackSide1.TabIndex = 5;
			this.groupBoxBlackSide1.TabStop = false;
			// 
			// lblLowAngle
			// 
			this.lblLowAngle.AutoSize = true;
			this.lblLowAngle.Location = new System.Drawing.Point(21, 59);
			this.lblLowAngle.Name = "lblLowAngle";
			this.lblLowAngle.Size = new System.Drawing.Size(89, 12);
			this.lblLowAngle.TabIndex = 24;
			this.lblLowAngle.Text = "* 横向偏角(－)";
			// 
			// rdbWDTDAUP
			// 
			this.rdbWDTDAUP.AutoSize = true;
			this.rdbWDTDAUP.Checked = true;
			this.rdbWDTDAUP.Location = new System.Drawing.Point(6, -2);
			this.rdbWDTDAUP.Name = "rdbWDTDAUP";
			this.rdbWDTDAUP.Size = new System.Drawing.Size(107, 16);
			this.rdbWDTDAUP.TabIndex = 25;
			this.rdbWDTDAUP.TabStop = true;
			this.rdbWDTDAUP.Text = "按照偏角排布水平";
			this.rdbWDTDAUP.UseVisualStyleBackColor = true;
			this.rdbWDTDAUP.CheckedChanged += new EventHandler(this.RdbWDTDAUPCheckedChanged);
			// 
			// lblAngle2
			// 
			this.lblAngle2.AutoSize = true;
			this.lblAngle2.Location = new System.Drawing.Point(21, 32);
			this.lblAngle2.Name = "lblAngle2";
			this.lblAngle2.Size = new System.Drawing.Size(89, 12);
			this.lblAngle2.TabIndex = 2;
			this.lblAngle2.Text = "* 垂直间距(＋)";
			// 
			// UpDirection
			// 
			this.UpDirection.Location = new System.Drawing.Point(199, 28);
			this.UpDirection.Name = "UpDirection";
			this.UpDirection.Size = new System.Drawing.Size(89, 92);
			this.UpDirection.TabIndex = 13;
			this.UpDirection.TabStop = false;
			// 
			// lblOffSet
			// 
			this.lblOffSet.AutoSize = true;
			this.lblOffSet.Location = new System.Drawing.Point(44, 112);
			this.lblOffSet.Name = "lblOffSet";
			this.lblOffSet.Size = new System.Drawing.Size(137, 12);
			this.lblOffSet.TabIndex = 12;
			this.lblOffSet.Text = "起始角";
			// 
			// lblWidth
			// 
			this.lblWidth.AutoSize = true;
			this.lblWidth.Location = new System.Drawing.Point(21, 89);
			this.lblWidth.Name = "lblWidth";
			this.lblWidth.Size = new System.Drawing.Size(149, 12);
			this.lblWidth.TabIndex = 11;
			this.lblWidth.Text = "* 带宽宽度";
			// 
			// txtOffSet
			// 
			this.txtOffSet.DecimalPlaces = -1;
			this.txtOffSet.Efficacious = -1;
			this.txtOffSet.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtOffSet.IsEmpty = false;
			this.txtOffSet.IsInputMinus = false;
			this.txtOffSet.IsInputPlus = false;
			this.txtOffSet.IsInt = WelviVio.Controls.NumberType.Double;
			this.txtOffSet.IsNumber = WelviVio.Controls.InputSelection.Yes;
			this.txtOffSet.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.txtOffSet.IsRecord = true;
			this.txtOffSet.IsRemoveZero = true;
			this.txtOffSet.Location = new System.Drawing.Point(113, 56);
			this.txtOffSet.MostValue = new WelviVio.Controls.MostValue(((double)(0D)), ((double)(0D)));
			this.txtOffSet.Name = "txtOffSet";
			this.txtOffSet.Prefix = "";
			this.txtOffSet.Size = new System.Drawing.Size(84, 21);
			this.txtOffSet.TabIndex = 6;
			this.txtOffSet.Validated += new EventHandler(this.TxtOffSetValidated);
			// 
			// txtWidth
			// 
			this.txtWidth.DecimalPlaces = -1;
			this.txtWidth.Efficacious = -1;
			this.txtWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtWidth.IsEmpty = false;
			this.txtWidth.IsInputMinus = true;
			this.txtWidth.IsInputPlus = false;
			this.txtWidth.IsInt = WelviVio.Controls.NumberType.Double;
			this.txtWidth.IsNumber = WelviVio.Controls.InputSelection.Yes;
			this.txtWidth.IsPositive = WelviVio.Controls.SymbolSelect.All;
			this.txtWidth.IsRecord = true;
			this.txtWidth.IsRemoveZero = true;
			this.txtWidth.Location = new System.Drawing.Point(113, 29);
			this.txtWidth.MostValue = new WelviVio.Controls.MostValue(((double)(0D)), ((double)(0D)));
			this.txtWidth.Name = "txtWidth";
			this.txtWidth.Prefix = "";
			this.txtWidth.Size = new System.Drawing.Size(84, 21);
			this.txtWidth.TabIndex = 4;
			this.txtWidth.Validated += new EventHandler(this.TxtWidthValidated);
			// 
			// groupBoxBlackSide2
			// 
			this.groupBoxBlackSide2.Controls.Add(this.rdbVertAng);
			this.groupBoxBlackSide2.Controls.Add(this.rdbNinety);
			this.groupBoxBlackSide2.Controls.Add(this.txtLowPlainAngle);
			this.groupBoxBlackSide2.Controls.Add(this.rdbFifteeen);
			this.groupBoxBlackSide2.Controls.Add(this.rdbSixty);
			this.groupBoxBlackSide2.Controls.Add(this.rdbThirty);
			this.groupBoxBlackSide2.Controls.Add(this.rdbFortyFive);
			this.groupBoxBlackSide2.Location = new System.Drawing.Point(12, 12);
			this.groupBoxBlackSide2.Name = "groupBoxBlackSide2";
			this.groupBoxBlackSide2.Size = new System.Drawing.Size(297, 50);
			this.groupBoxBlackSide2.TabIndex = 6;
			this.groupBoxBlackSide2.TabStop = false;
			this.groupBoxBlackSide2.Text = "带宽估算";
			// 
			// rdbVertAng
			// 
			this.rdbVertAng.AutoSize = true;
			this.rdbVertAng.Location = new System.Drawing.Point(216, 24);
			this.rdbVertAng.Name = "rdbVertAng";
			this.rdbVertAng.Size = new System.Drawing.Size(14, 13);
			this.rdbVertAng.TabIndex = 21;
			this.rdbVertAng.TabStop = true;
			this.rdbVertAng.UseVisualStyleBackColor = true;
			this.rdbVertAng.CheckedChanged += new EventHandler(this.RdbVertAngCheckedChanged);
			// 
			// rdbNinety
			// 
			this.rdbNinety.AutoSize = true;
			this.rdbNinety.Location = new System.Drawing.Point(175, 22);
			this.rdbNinety.Name = "rdbNinety";
			this.rdbNinety.Size = new System.Drawing.Size(35, 16);
			this.rdbNinety.TabIndex = 20;
			this.rdbNinety.TabStop = true;
			this.rdbNinety.Text = "90°";
			this.rdbNinety.UseVisualStyleBackColor = true;
			this.rdbNinety.CheckedChanged += new EventHandler(this.RdbNinetyCheckedChanged);
			// 
			// txtLowPlainAngle
			// 
			this.txtLowPlainAngle.DecimalPlaces = -1;
			this.txtLowPlainAngle.Efficacious = -1;
			this.txtLowPlainAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtLowPlainAngle.IsEmpty = true;
			this.txtLowPlainAngle.IsInputMinus = false;
			this.txtLowPlainAngle.IsInputPlus = false;
			this.txtLowPlainAngle.IsInt = WelviVio.Controls.NumberType.Double;
			this.txtLowPlainAngle.IsNumber = WelviVio.Controls.InputSelection.Yes;
			this.txtLowPlainAngle.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
			this.txtLowPlainAngle.IsRecord = true;
			this.txtLowPlainAngle.IsRemoveZero = true;
			this.txtLowPlainAngle.Location = new System.Drawing.Point(236, 20);
			this.txtLowPlainAngle.MostValue = new WelviVio.Controls.MostValue(((double)(0D)), ((double)(0D)));
			this.txtLowPlainAngle.Name = "txtLowPlainAngle";
			this.txtLowPlainAngle.Prefix = "";
			this.txtLowPlainAngle.Size = new System.Drawing.Size(53, 21);
			this.txtLowPlainAngle.TabIndex = 17;
			this.txtLowPlainAngle.Validated += new EventHandler(this.TxtLowPlainAngleValidated);
			// 
			// rdbFifteeen
			// 
			this.rdbFifteeen.AutoSize = true;
			this.rdbFifteeen.Location = new System.Drawing.Point(11, 22);
			this.rdbFifteeen.Name = "rdbFifteeen";
			this.rdbFifteeen.Size = new System.Drawing.Size(35, 16);
			this.rdbFifteeen.TabIndex = 15;
			this.rdbFifteeen.TabStop = true;
			this.rdbFifteeen.Text = "15°";
			this.rdbFifteeen.UseVisualStyleBackColor = true;
			this.rdbFifteeen.CheckedChanged += new EventHandler(this.RdbFifteeenCheckedChanged);
			// 
			// rdbSixty
			// 
			this.rdbSixty.AutoSize = true;
			this.rdbSixty.Location = new System.Drawing.Point(134, 22);
			this.rdbSixty.Name = "rdbSixty";
			this.rdbSixty.Size = new System.Drawing.Size(35, 16);
			this.rdbSixty.TabIndex = 19;
			this.rdbSixty.TabStop = true;
			this.rdbSixty.Text = "60°";
			this.rdbSixty.UseVisualStyleBackColor = true;
			this.rdbSixty.CheckedChanged += new EventHandler(this.RdbSixtyCheckedChanged);
			// 
			// rdbThirty
			// 
			this.rdbThirty.AutoSize = true;
			this.rdbThirty.Location = new System.Drawing.Point(52, 22);
			this.rdbThirty.Name = "rdbThirty";
			this.rdbThirty.Size = new System.Drawing.Size(35, 16);
			this.rdbThirty.TabIndex = 16;
			this.rdbThirty.TabStop = true;
			this.rdbThirty.Text = "30°";
			this.rdbThirty.UseVisualStyleBackColor = true;
			this.rdbThirty.CheckedChanged += new EventHandler(this.RdbThirtyCheckedChanged);
			// 
			// rdbFortyFive
			// 
			this.rdbFortyFive.AutoSize = true;
			this.rdbFortyFive.Location = new System.Drawing.Point(93, 22);
			this.rdbFortyFive.Name = "rdbFortyFive";
			this.rdbFortyFive.Size = new System.Drawing.Size(35, 16);
			this.rdbFortyFive.TabIndex = 18;
			this.rdbFortyFive.TabStop = true;
			this.rdbFortyFive.Text = "45°";
			this.rdbFortyFive.UseVisualStyleBackColor = true;
			this.rdbFortyFive.CheckedChanged += new EventHandler(this.RdbFortyFiveCheckedChanged);
			// 
			// groupBoxBlackSide4
			// 
			this.groupBoxBlackSide4.Controls.Add(this.rbCent);
			this.groupBoxBlackSide4.Controls.Add(this.rbRotation);
			this.groupBoxBlackSide4.Controls.Add(this.rdbFront);
			this.groupBoxBlackSide4.Controls.Add(this.rdbRear);
			this.groupBoxBlackSide4.Location = new System.Drawing.Point(12, 66);
			this.groupBoxBlackSide4.Name = "groupBoxBlackSide4";
			this.groupBoxBlackSide4.Size = new System.Drawing.Size(297, 46);
			this.groupBoxBlackSide4.TabIndex = 27;
			this.groupBoxBlackSide4.TabStop = false;
			this.groupBoxBlackSide4.Text = "合并方式";
			// 
			// rbCent
			// 
			this.rbCent.AutoSize = true;
			this.rbCent.Location = new System.Drawing.Point(227, 24);
			this.rbCent.Name = "WDXDLeft";
			this.rbCent.Size = new System.Drawing.Size(59, 16);
			this.rbCent.TabIndex = 33;
			this.rbCent.Text = "居中对齐";
			this.rbCent.UseVisualStyleBackColor = true;
			// 
			// rbRotation
			// 
			this.rbRotation.AutoSize = true;
			this.rbRotation.Location = new System.Drawing.Point(147, 24);
			this.rbRotation.Name = "WDXDright";
			this.rbRotation.Size = new System.Drawing.Size(59, 16);
			this.rbRotation.TabIndex = 32;
			this.rbRotation.Text = "旋转对齐";
			this.rbRotation.UseVisualStyleBackColor = true;
			// 
			// btnInit
			// 
			this.btnInit.Location = new System.Drawing.Point(12, 402);
			this.btnInit.Name = "btnInit";
			this.btnInit.Size = new System.Drawing.Size(75, 23);
			this.btnInit.TabIndex = 33;
			this.btnInit.Text = "重置";
			this.btnInit.UseVisualStyleBackColor = true;
			this.btnInit.Click += new EventHandler(this.BtnInitClick);
			// 
			// FormAutoRoungBeam
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(323, 435);
			this.Controls.Add(this.btnInit);
			this.Controls.Add(this.pnlDirection);
			this.Controls.Add(this.groupBoxBlackSide4);
			this.Controls.Add(this.groupBoxBlackSide3);
			this.Controls.Add(this.lblWH);
			this.Controls.Add(this.groupBoxBlackSide1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBoxBlackSide2);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAutoRoungBeam";
			this.Text = "zenvavio-风道带宽排布";
			this.Load += new EventHandler(this.FormAutoRoungBeamLoad);
			this.groupBoxBlackSide3.ResumeLayout(false);
			this.groupBoxBlackSide3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.WidthPic)).EndInit();
			this.groupBoxBlackSide1.ResumeLayout(false);
			this.groupBoxBlackSide1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.UpDirection)).EndInit();
			this.groupBoxBlackSide2.ResumeLayout(false);
			this.groupBoxBlackSide2.PerformLayout();
			this.groupBoxBlackSide4.ResumeLayout(false);
			this.groupBoxBlackSide4.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
