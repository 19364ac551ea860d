/*
 * Lays out the opening dialog: a round option with its picture and diameter box in the upper half,
 * and a rectangle option with its picture and width and height boxes in the lower half. The round
 * option starts checked, so only the diameter box starts enabled. Two more numeric boxes are built
 * hidden and disabled. OK and Cancel carry DialogResult values, so a click closes the form with
 * that result unless a handler resets it.
 */
using WelviVio.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DBService;

namespace WelviVio.Revit.MEP.Opening
{
    public partial class DlgNewOpening : Form
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Inicializa el componente y el conjunto de controles correspondientes.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgNewOpening));
            labelWidthUnit = new Label();
            labelDepthUnit = new Label();
            labelHeightUnit = new Label();
            labelExtraUnit = new Label();
            labelDiameterUnit = new Label();
            buttonCancel = new Button();
            buttonOk = new Button();
            radioRound = new RadioButton();
            radioRectangle = new RadioButton();
            pictureRectangle = new PictureBox();
            pictureRound = new PictureBox();
            textRectHeight = new HYTextBox();
            textReserved1 = new HYTextBox();
            textReserved2 = new HYTextBox();
            textRectWidth = new HYTextBox();
            textDiameter = new HYTextBox();
            ((ISupportInitialize)pictureRectangle).BeginInit();
            ((ISupportInitialize)pictureRound).BeginInit();
            SuspendLayout();
            labelWidthUnit.AutoSize = true;
            labelWidthUnit.Location = new Point(284, 230);
            labelWidthUnit.Name = Localization.StringTable.BGaamCHh8s(12344);
            labelWidthUnit.Size = new Size(17, 12);
            labelWidthUnit.TabIndex = 5;
            labelWidthUnit.Text = Localization.StringTable.BGaamCHh8s(12790);
            labelDepthUnit.AutoSize = true;
            labelDepthUnit.Location = new Point(284, 291);
            labelDepthUnit.Name = Localization.StringTable.BGaamCHh8s(11912);
            labelDepthUnit.Size = new Size(17, 12);
            labelDepthUnit.TabIndex = 6;
            labelDepthUnit.Text = Localization.StringTable.BGaamCHh8s(12422);
            labelDepthUnit.Visible = false;
            labelHeightUnit.AutoSize = true;
            labelHeightUnit.Location = new Point(284, 257);
            labelHeightUnit.Name = Localization.StringTable.BGaamCHh8s(12300);
            labelHeightUnit.Size = new Size(17, 12);
            labelHeightUnit.TabIndex = 7;
            labelHeightUnit.Text = Localization.StringTable.BGaamCHh8s(12796);
            labelExtraUnit.AutoSize = true;
            labelExtraUnit.Location = new Point(284, 260);
            labelExtraUnit.Name = Localization.StringTable.BGaamCHh8s(2264);
            labelExtraUnit.Size = new Size(17, 12);
            labelExtraUnit.TabIndex = 8;
            labelExtraUnit.Text = Localization.StringTable.BGaamCHh8s(12468);
            labelExtraUnit.Visible = false;
            labelDiameterUnit.AutoSize = true;
            labelDiameterUnit.Location = new Point(275, 79);
            labelDiameterUnit.Name = Localization.StringTable.BGaamCHh8s(2200);
            labelDiameterUnit.Size = new Size(29, 12);
            labelDiameterUnit.TabIndex = 9;
            labelDiameterUnit.Text = Localization.StringTable.BGaamCHh8s(12802);
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(284, 342);
            buttonCancel.Name = Localization.StringTable.BGaamCHh8s(718);
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 15;
            buttonCancel.Text = Localization.StringTable.BGaamCHh8s(740);
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point(190, 342);
            buttonOk.Name = Localization.StringTable.BGaamCHh8s(2178);
            buttonOk.Size = new Size(75, 23);
            buttonOk.TabIndex = 16;
            buttonOk.Text = Localization.StringTable.BGaamCHh8s(2192);
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler(buttonOk_Click);
            radioRound.AutoSize = true;
            radioRound.Checked = true;
            radioRound.Location = new Point(10, 77);
            radioRound.Name = Localization.StringTable.BGaamCHh8s(12810);
            radioRound.Size = new Size(71, 16);
            radioRound.TabIndex = 17;
            radioRound.TabStop = true;
            radioRound.Text = Localization.StringTable.BGaamCHh8s(12830);
            radioRound.UseVisualStyleBackColor = true;
            radioRound.CheckedChanged += new EventHandler(radioRound_CheckedChanged);
            radioRectangle.AutoSize = true;
            radioRectangle.Location = new Point(10, 248);
            radioRectangle.Name = Localization.StringTable.BGaamCHh8s(12842);
            radioRectangle.Size = new Size(71, 16);
            radioRectangle.TabIndex = 18;
            radioRectangle.Text = Localization.StringTable.BGaamCHh8s(12858);
            radioRectangle.UseVisualStyleBackColor = true;
            radioRectangle.CheckedChanged += new EventHandler(radioRectangle_CheckedChanged);
            pictureRectangle.BorderStyle = BorderStyle.FixedSingle;
            pictureRectangle.Image = (Image)resources.GetObject(Localization.StringTable.BGaamCHh8s(12870));
            pictureRectangle.Location = new Point(102, 176);
            pictureRectangle.Name = Localization.StringTable.BGaamCHh8s(12908);
            pictureRectangle.Size = new Size(153, 153);
            pictureRectangle.SizeMode = PictureBoxSizeMode.Zoom;
            pictureRectangle.TabIndex = 3;
            pictureRectangle.TabStop = false;
            pictureRound.BorderStyle = BorderStyle.FixedSingle;
            pictureRound.Image = (Image)resources.GetObject(Localization.StringTable.BGaamCHh8s(12934));
            pictureRound.InitialImage = null;
            pictureRound.Location = new Point(102, 10);
            pictureRound.Name = Localization.StringTable.BGaamCHh8s(12650);
            pictureRound.Size = new Size(153, 153);
            pictureRound.SizeMode = PictureBoxSizeMode.Zoom;
            pictureRound.TabIndex = 4;
            pictureRound.TabStop = false;
            textRectHeight.Efficacious = -1;
            textRectHeight.Enabled = false;
            textRectHeight.ForeColor = Color.Black;
            textRectHeight.ImeMode = ImeMode.Disable;
            textRectHeight.IsEmpty = false;
            textRectHeight.IsInputMinus = true;
            textRectHeight.IsInputPlus = false;
            textRectHeight.IsInt = NumberType.floatigPoint;
            textRectHeight.IsNumber = InputSelection.number;
            textRectHeight.IsPositive = SymbolSelect.positive;
            textRectHeight.IsRecord = false;
            textRectHeight.IsRemoveZero = true;
            textRectHeight.Location = new Point(305, 227);
            textRectHeight.MostValue = new MostValue(0.0, 0.0);
            textRectHeight.Name = Localization.StringTable.BGaamCHh8s(12972);
            textRectHeight.Prefix = "";
            textRectHeight.Size = new Size(54, 21);
            textRectHeight.TabIndex = 3;
            textRectHeight.Text = Localization.StringTable.BGaamCHh8s(12014);
            textReserved1.Efficacious = -1;
            textReserved1.Enabled = false;
            textReserved1.ForeColor = Color.Black;
            textReserved1.ImeMode = ImeMode.Disable;
            textReserved1.IsEmpty = false;
            textReserved1.IsInputMinus = true;
            textReserved1.IsInputPlus = false;
            textReserved1.IsInt = NumberType.floatigPoint;
            textReserved1.IsNumber = InputSelection.number;
            textReserved1.IsPositive = SymbolSelect.positive;
            textReserved1.IsRecord = false;
            textReserved1.IsRemoveZero = true;
            textReserved1.Location = new Point(305, 254);
            textReserved1.MostValue = new MostValue(0.0, 0.0);
            textReserved1.Name = Localization.StringTable.BGaamCHh8s(12998);
            textReserved1.Prefix = "";
            textReserved1.Size = new Size(54, 21);
            textReserved1.TabIndex = 4;
            textReserved1.Text = Localization.StringTable.BGaamCHh8s(12014);
            textReserved1.Visible = false;
            textReserved2.Efficacious = -1;
            textReserved2.Enabled = false;
            textReserved2.ForeColor = Color.Black;
            textReserved2.ImeMode = ImeMode.Disable;
            textReserved2.IsEmpty = false;
            textReserved2.IsInputMinus = true;
            textReserved2.IsInputPlus = false;
            textReserved2.IsInt = NumberType.floatigPoint;
            textReserved2.IsNumber = InputSelection.number;
            textReserved2.IsPositive = SymbolSelect.positive;
            textReserved2.IsRecord = false;
            textReserved2.IsRemoveZero = true;
            textReserved2.Location = new Point(305, 282);
            textReserved2.MostValue = new MostValue(0.0, 0.0);
            textReserved2.Name = Localization.StringTable.BGaamCHh8s(13024);
            textReserved2.Prefix = "";
            textReserved2.Size = new Size(54, 21);
            textReserved2.TabIndex = 5;
            textReserved2.Text = Localization.StringTable.BGaamCHh8s(12014);
            textReserved2.Visible = false;
            textRectWidth.Efficacious = -1;
            textRectWidth.Enabled = false;
            textRectWidth.ForeColor = Color.Black;
            textRectWidth.ImeMode = ImeMode.Disable;
            textRectWidth.IsEmpty = false;
            textRectWidth.IsInputMinus = true;
            textRectWidth.IsInputPlus = false;
            textRectWidth.IsInt = NumberType.floatigPoint;
            textRectWidth.IsNumber = InputSelection.number;
            textRectWidth.IsPositive = SymbolSelect.negative;
            textRectWidth.IsRecord = false;
            textRectWidth.IsRemoveZero = true;
            textRectWidth.Location = new Point(305, 254);
            textRectWidth.MostValue = new MostValue(0.0, 0.0);
            textRectWidth.Name = Localization.StringTable.BGaamCHh8s(13050);
            textRectWidth.Prefix = "";
            textRectWidth.Size = new Size(54, 21);
            textRectWidth.TabIndex = 2;
            textRectWidth.Text = Localization.StringTable.BGaamCHh8s(12014);
            textDiameter.Efficacious = -1;
            textDiameter.ForeColor = Color.Black;
            textDiameter.ImeMode = ImeMode.Disable;
            textDiameter.IsEmpty = true;
            textDiameter.IsInputMinus = true;
            textDiameter.IsInputPlus = false;
            textDiameter.IsInt = NumberType.floatigPoint;
            textDiameter.IsNumber = InputSelection.number;
            textDiameter.IsPositive = SymbolSelect.positive;
            textDiameter.IsRecord = false;
            textDiameter.IsRemoveZero = true;
            textDiameter.Location = new Point(305, 76);
            textDiameter.MostValue = new MostValue(0.0, 0.0);
            textDiameter.Name = Localization.StringTable.BGaamCHh8s(13076);
            textDiameter.Prefix = "";
            textDiameter.Size = new Size(54, 21);
            textDiameter.TabIndex = 1;
            textDiameter.Text = Localization.StringTable.BGaamCHh8s(13102);
            AutoScaleDimensions = new SizeF(6f, 12f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(366, 372);
            Controls.Add(textRectHeight);
            Controls.Add(textReserved1);
            Controls.Add(textReserved2);
            Controls.Add(textRectWidth);
            Controls.Add(textDiameter);
            Controls.Add(radioRectangle);
            Controls.Add(radioRound);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(labelWidthUnit);
            Controls.Add(labelDepthUnit);
            Controls.Add(labelHeightUnit);
            Controls.Add(labelExtraUnit);
            Controls.Add(labelDiameterUnit);
            Controls.Add(pictureRectangle);
            Controls.Add(pictureRound);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject(Localization.StringTable.BGaamCHh8s(2118));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = Localization.StringTable.BGaamCHh8s(13112);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Localization.StringTable.BGaamCHh8s(13142);
            ((ISupportInitialize)pictureRectangle).EndInit();
            ((ISupportInitialize)pictureRound).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        private SolsaTo.DlgOpeningDetect detectDialog;

        /// <summary>
        /// Assigned by the OK handler only when the typed numbers parse; on a failed parse it keeps
        /// its previous value.
        /// </summary>
        public BoxParameter BoxParameter;

        /// <summary>
        /// Holds the diameter or the width and height parsed on OK, under the same rule as
        /// BoxParameter.
        /// </summary>
        public SectionParameter SectionParameter;

        private IContainer components;

        private Label labelWidthUnit;

        private Label labelDepthUnit;

        private Label labelHeightUnit;

        private Label labelExtraUnit;

        private Label labelDiameterUnit;

        private PictureBox pictureRectangle;

        private PictureBox pictureRound;

        private Button buttonCancel;

        private Button buttonOk;

        private RadioButton radioRound;

        private RadioButton radioRectangle;

        private HYTextBox textDiameter;

        private HYTextBox textRectWidth;

        private HYTextBox textReserved2;

        private HYTextBox textReserved1;

        private HYTextBox textRectHeight;
    }
}
