/*
 * Shows a modal dialog for editing an air terminal parameter object. InitForm copies the object's
 * sizes into the text boxes when the form opens. TextboxTextChanged puts back the stored value
 * whenever a box is set to zero. OkBtnClick parses the boxes back into the object, runs ParaInput,
 * and closes with OK only if that check passes. The enabled state of terminalHeightLabel and
 * throatHeightLabel records whether the face and the neck are rectangular or round, and both the
 * save and the check read it.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace WelviVio.HVAC
{
    public class TerminalParameterForm : Form
    {
        /// <summary>
        /// This is the object being edited. InitForm reads it, and OkBtnClick assigns the parsed
        /// values to its properties, so the caller reads the result from here after OK.
        /// </summary>
        public AirTerminalParamNew airTerminalPara;
        private IContainer components;
        private GroupBox groupBox1;
        private HYTextBox resistanceText;
        private HYTextBox throatHeightText;
        private HYTextBox throateSizeText;
        private HYTextBox terminalThickText;
        private HYTextBox terminalHeightText;
        private HYTextBox terminalSizeText;
        private Label resistanceLabel;
        private Label throatHeightLabel;
        private Label throateSizeLabel;
        private Label terminalThickLabel;
        private Label terminalHeightLabel;
        private Label terminalSizeLabel;
        private Button okBtn;
        private Button cancelBtn;

        /// <summary>
        /// InitializeComponent must run before InitForm, because InitForm writes into the controls
        /// it creates. The parameter is stored before InitForm for the same reason.
        /// </summary>
        public TerminalParameterForm(AirTerminalParamNew airTerminalPara)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            Icon = Resource.WelviVioIcon;
            this.airTerminalPara = airTerminalPara;
            InitForm();
        }
        void InitForm()
        {
            // With a null object every box stays empty and both height rows keep their default
            // enabled state, so the dialog starts in rectangular mode.
            if (airTerminalPara != null)
            {
                // Only values above 0.0001 count as set. A zero width leaves the box empty and the
                // label at its designer text.
                if (!string.IsNullOrEmpty(airTerminalPara.TerminalWidth.ToString())
                    && airTerminalPara.TerminalWidth > 0.0001)
                {
                    terminalSizeLabel.Text = "风口尺寸(W):";
                    terminalSizeText.Text = airTerminalPara.TerminalWidth.ToString();
                }
                if (!string.IsNullOrEmpty(airTerminalPara.TerminalHeight.ToString())
                    && airTerminalPara.TerminalHeight > 0.0001)
                {
                    terminalHeightLabel.Enabled = true;
                    terminalHeightText.Enabled = true;
                    terminalHeightText.Text = airTerminalPara.TerminalHeight.ToString();
                }
                // The diameter test comes after the height test, so when an object carries both a
                // height and a diameter the round layout wins. The label switches to Φ and the
                // height row is disabled, which later makes OkBtnClick save a diameter instead of
                // width and height.
                if (!string.IsNullOrEmpty(airTerminalPara.TerminalDiameter.ToString())
                    && airTerminalPara.TerminalDiameter > 0.0001)
                {
                    terminalSizeLabel.Text = "风口尺寸(Φ):";
                    terminalHeightLabel.Enabled = false;
                    terminalHeightText.Enabled = false;
                    terminalSizeText.Text = airTerminalPara.TerminalDiameter.ToString();
                }
                // Thickness and resistance are copied without a threshold, so a zero shows as 0.
                terminalThickText.Text = airTerminalPara.TerminalThick.ToString();
                if (!string.IsNullOrEmpty(airTerminalPara.ThroatWidth.ToString())
                    && airTerminalPara.ThroatWidth > 0.0001)
                {
                    throateSizeLabel.Text = "颈部尺寸(W):";
                    throateSizeText.Text = airTerminalPara.ThroatWidth.ToString();
                }
                if (!string.IsNullOrEmpty(airTerminalPara.ThroatHeight.ToString())
                    && airTerminalPara.ThroatHeight > 0.0001)
                {
                    throatHeightLabel.Enabled = true;
                    throatHeightText.Enabled = true;
                    throatHeightText.Text = airTerminalPara.ThroatHeight.ToString();
                }
                if (!string.IsNullOrEmpty(airTerminalPara.ThroatDiameter.ToString())
                    && airTerminalPara.ThroatDiameter > 0.0001)
                {
                    throateSizeLabel.Text = "颈部尺寸(Φ):";
                    throatHeightLabel.Enabled = false;
                    throatHeightText.Enabled = false;
                    throateSizeText.Text = airTerminalPara.ThroatDiameter.ToString();
                }
                resistanceText.Text = airTerminalPara.Drop.ToString();
            }
        }
        void OkBtnClick(object sender, EventArgs e)
        {
            // Only enabled boxes must parse, so the disabled height box of a round face or neck
            // may stay empty. On the first failure a message is shown and the dialog stays open
            // with the object unchanged.
            foreach (HYTextBox box in new HYTextBox[] { resistanceText, terminalSizeText, terminalHeightText,
                terminalThickText, throateSizeText, throatHeightText })
            {
                double value;
                if (box.Enabled && !double.TryParse(box.Text.Trim(), out value))
                {
                    BelbeTec.Show("输入不能为空");
                    return;
                }
            }
            airTerminalPara.Drop = double.Parse(resistanceText.Text.Trim());
            // The enabled height label decides the shape. Rectangular writes width and height,
            // round writes only the diameter, and the other shape's fields keep their previous
            // values.
            if (terminalHeightLabel.Enabled)
            {
                airTerminalPara.TerminalWidth = double.Parse(terminalSizeText.Text.Trim());
                airTerminalPara.TerminalHeight = double.Parse(terminalHeightText.Text.Trim());
            }
            else
            {
                airTerminalPara.TerminalDiameter = double.Parse(terminalSizeText.Text.Trim());
            }
            airTerminalPara.TerminalThick = double.Parse(terminalThickText.Text.Trim());
            if (throatHeightLabel.Enabled)
            {
                airTerminalPara.ThroatWidth = double.Parse(throateSizeText.Text.Trim());
                airTerminalPara.ThroatHeight = double.Parse(throatHeightText.Text.Trim());
            }
            else
            {
                airTerminalPara.ThroatDiameter = double.Parse(throateSizeText.Text.Trim());
            }
            // ParaInput reads the sizes from airTerminalPara, so the assignments above must come
            // first. When it fails the dialog stays open, but the object already holds the new
            // values.
            if (ParaInput() == false)
                return;
            DialogResult = DialogResult.OK;
        }
        void CancelBtnClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Runs on every text change of the six boxes. A text that parses to zero, such as 0 or
        /// 0.00, triggers a message and the box is reset from airTerminalPara. Text that does not
        /// parse is left for OkBtnClick to reject.
        /// </summary>
        void TextboxTextChanged(object sender, EventArgs e)
        {
            if (!(sender is HYTextBox)) return;
            HYTextBox s = sender as HYTextBox;
            double parsed;
            if (double.TryParse(s.Text.Trim(), out parsed) && parsed == 0)
            {
                BelbeTec.Show("输入不能为零");
                // The case strings must match the Name values set in InitializeComponent. For
                // example, typing 0 into terminalSizeText while TerminalDiameter is 250 restores
                // 250. If the diameter is 0.001 or less, the width is restored instead.
                switch (s.Name)
                {
                    case "terminalSizeText":
                        if (airTerminalPara.TerminalDiameter > 0.001)
                            terminalSizeText.Text = airTerminalPara.TerminalDiameter.ToString();
                        else
                            terminalSizeText.Text = airTerminalPara.TerminalWidth.ToString();
                        break;
                    case "terminalHeightText":
                        terminalHeightText.Text = airTerminalPara.TerminalHeight.ToString();
                        break;
                    case "terminalThickText":
                        terminalThickText.Text = airTerminalPara.TerminalThick.ToString();
                        break;
                    case "throateSizeText":
                        if (airTerminalPara.ThroatDiameter > 0.001)
                            throateSizeText.Text = airTerminalPara.ThroatDiameter.ToString();
                        else
                            throateSizeText.Text = airTerminalPara.ThroatWidth.ToString();
                        break;
                    case "throatHeightText":
                        throatHeightText.Text = airTerminalPara.ThroatHeight.ToString();
                        break;
                    case "resistanceText":
                        resistanceText.Text = airTerminalPara.Drop.ToString();
                        break;
                }
                return;
            }
        }
        /// <summary>
        /// This returns false when the neck is not strictly smaller than a face of the same shape.
        /// For example, a 400 face with a 400 neck is rejected.
        /// </summary>
        bool ParaInput()
        {
            // The width and height checks run only when both the face and the neck are
            // rectangular. The diameter comparison runs only when both are round; a mixed
            // combination is not compared.
            if (terminalHeightLabel.Enabled && throatHeightLabel.Enabled)
            {
                // The else-if means only one message appears per check. With a 500×300 face and a
                // 400×300 neck, the width passes and the height test rejects it.
                if (airTerminalPara.TerminalWidth <= airTerminalPara.ThroatWidth)
                {
                    BelbeTec.Show("颈部尺寸(W)必须小于风口尺寸(W)");
                    return false;
                }
                else if (airTerminalPara.TerminalHeight <= airTerminalPara.ThroatHeight)
                {
                    BelbeTec.Show("颈部尺寸(H)必须小于风口尺寸(H)");
                    return false;
                }
            }
            else if (!terminalHeightLabel.Enabled && !throatHeightLabel.Enabled)
            {
                if (airTerminalPara.TerminalDiameter <= airTerminalPara.ThroatDiameter)
                {
                    BelbeTec.Show("颈部尺寸(Φ)必须小于风口尺寸(Φ)");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Releases the component container when disposing managed resources, then lets the base
        /// form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls. All six boxes share the TextboxTextChanged handler.
        /// AcceptButton makes Enter run OkBtnClick, and cancelBtn's DialogResult together with
        /// CancelButton lets Esc close the dialog as Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.resistanceText = new HYTextBox();
            this.throatHeightText = new HYTextBox();
            this.throateSizeText = new HYTextBox();
            this.terminalThickText = new HYTextBox();
            this.terminalHeightText = new HYTextBox();
            this.terminalSizeText = new HYTextBox();
            this.resistanceLabel = new Label();
            this.throatHeightLabel = new Label();
            this.throateSizeLabel = new Label();
            this.terminalThickLabel = new Label();
            this.terminalHeightLabel = new Label();
            this.terminalSizeLabel = new Label();
            this.okBtn = new Button();
            this.cancelBtn = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.resistanceText);
            this.groupBox1.Controls.Add(this.throatHeightText);
            this.groupBox1.Controls.Add(this.throateSizeText);
            this.groupBox1.Controls.Add(this.terminalThickText);
            this.groupBox1.Controls.Add(this.terminalHeightText);
            this.groupBox1.Controls.Add(this.terminalSizeText);
            this.groupBox1.Controls.Add(this.resistanceLabel);
            this.groupBox1.Controls.Add(this.throatHeightLabel);
            this.groupBox1.Controls.Add(this.throateSizeLabel);
            this.groupBox1.Controls.Add(this.terminalThickLabel);
            this.groupBox1.Controls.Add(this.terminalHeightLabel);
            this.groupBox1.Controls.Add(this.terminalSizeLabel);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(219, 185);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "风口参数";
            // 
            // resistanceText
            // 
            this.resistanceText.Efficacious = 2;
            this.resistanceText.ImeMode = ImeMode.Disable;
            this.resistanceText.IsEmpty = false;
            this.resistanceText.IsInputMinus = false;
            this.resistanceText.IsInputPlus = false;
            this.resistanceText.IsInt = NumberType.doubles;
            this.resistanceText.IsNumber = InputSelection.number;
            this.resistanceText.IsPositive = SymbolSelect.positive;
            this.resistanceText.IsRecord = true;
            this.resistanceText.IsRemoveZero = true;
            this.resistanceText.Location = new Point(111, 154);
            this.resistanceText.MostValue = new MostValue(0d, 0d);
            this.resistanceText.Name = "resistanceText";
            this.resistanceText.Prefix = "";
            this.resistanceText.Size = new Size(100, 21);
            this.resistanceText.TabIndex = 7;
            this.resistanceText.Text = "";
            this.resistanceText.TextChanged += new EventHandler(this.TextboxTextChanged);
            // 
            // throatHeightText
            // 
            this.throatHeightText.Efficacious = -1;
            this.throatHeightText.ImeMode = ImeMode.Disable;
            this.throatHeightText.IsEmpty = false;
            this.throatHeightText.IsInputMinus = false;
            this.throatHeightText.IsInputPlus = false;
            this.throatHeightText.IsInt = NumberType.integer;
            this.throatHeightText.IsNumber = InputSelection.number;
            this.throatHeightText.IsPositive = SymbolSelect.positive;
            this.throatHeightText.IsRecord = true;
            this.throatHeightText.IsRemoveZero = true;
            this.throatHeightText.Location = new Point(111, 127);
            this.throatHeightText.MostValue = new MostValue(0d, 0d);
            this.throatHeightText.Name = "throatHeightText";
            this.throatHeightText.Prefix = "";
            this.throatHeightText.Size = new Size(100, 21);
            this.throatHeightText.TabIndex = 5;
            this.throatHeightText.Text = "";
            this.throatHeightText.TextChanged += new EventHandler(this.TextboxTextChanged);
            // 
            // throateSizeText
            // 
            this.throateSizeText.Efficacious = -1;
            this.throateSizeText.ImeMode = ImeMode.Disable;
            this.throateSizeText.IsEmpty = false;
            this.throateSizeText.IsInputMinus = false;
            this.throateSizeText.IsInputPlus = false;
            this.throateSizeText.IsInt = NumberType.integer;
            this.throateSizeText.IsNumber = InputSelection.number;
            this.throateSizeText.IsPositive = SymbolSelect.positive;
            this.throateSizeText.IsRecord = true;
            this.throateSizeText.IsRemoveZero = true;
            this.throateSizeText.Location = new Point(111, 100);
            this.throateSizeText.MostValue = new MostValue(0d, 0d);
            this.throateSizeText.Name = "throateSizeText";
            this.throateSizeText.Prefix = "";
            this.throateSizeText.Size = new Size(100, 21);
            this.throateSizeText.TabIndex = 4;
            this.throateSizeText.Text = "";
            this.throateSizeText.TextChanged += new EventHandler(this.TextboxTextChanged);
            // 
            // terminalThickText
            // 
            this.terminalThickText.Efficacious = -1;
            this.terminalThickText.ImeMode = ImeMode.Disable;
            this.terminalThickText.IsEmpty = false;
            this.terminalThickText.IsInputMinus = false;
            this.terminalThickText.IsInputPlus = false;
            this.terminalThickText.IsInt = NumberType.integer;
            this.terminalThickText.IsNumber = InputSelection.number;
            this.terminalThickText.IsPositive = SymbolSelect.positive;
            this.terminalThickText.IsRecord = true;
            this.terminalThickText.IsRemoveZero = true;
            this.terminalThickText.Location = new Point(112, 73);
            this.terminalThickText.MostValue = new MostValue(0d, 0d);
            this.terminalThickText.Name = "terminalThickText";
            this.terminalThickText.Prefix = "";
            this.terminalThickText.Size = new Size(100, 21);
            this.terminalThickText.TabIndex = 3;
            this.terminalThickText.Text = "";
            this.terminalThickText.TextChanged += new EventHandler(this.TextboxTextChanged);
            // 
            // terminalHeightText
            // 
            this.terminalHeightText.Efficacious = -1;
            this.terminalHeightText.ImeMode = ImeMode.Disable;
            this.terminalHeightText.IsEmpty = false;
            this.terminalHeightText.IsInputMinus = false;
            this.terminalHeightText.IsInputPlus = false;
            this.terminalHeightText.IsInt = NumberType.integer;
            this.terminalHeightText.IsNumber = InputSelection.number;
            this.terminalHeightText.IsPositive = SymbolSelect.positive;
            this.terminalHeightText.IsRecord = true;
            this.terminalHeightText.IsRemoveZero = true;
            this.terminalHeightText.Location = new Point(112, 47);
            this.terminalHeightText.MostValue = new MostValue(0d, 0d);
            this.terminalHeightText.Name = "terminalHeightText";
            this.terminalHeightText.Prefix = "";
            this.terminalHeightText.Size = new Size(100, 21);
            this.terminalHeightText.TabIndex = 2;
            this.terminalHeightText.Text = "";
            this.terminalHeightText.TextChanged += new EventHandler(this.TextboxTextChanged);
            // 
            // terminalSizeText
            // 
            this.terminalSizeText.Efficacious = -1;
            this.terminalSizeText.ImeMode = ImeMode.Disable;
            this.terminalSizeText.IsEmpty = false;
            this.terminalSizeText.IsInputMinus = false;
            this.terminalSizeText.IsInputPlus = false;
            this.terminalSizeText.IsInt = NumberType.doubles;
            this.terminalSizeText.IsNumber = InputSelection.number;
            this.terminalSizeText.IsPositive = SymbolSelect.positive;
            this.terminalSizeText.IsRecord = true;
            this.terminalSizeText.IsRemoveZero = true;
            this.terminalSizeText.Location = new Point(112, 21);
            this.terminalSizeText.MostValue = new MostValue(0d, 0d);
            this.terminalSizeText.Name = "terminalSizeText";
            this.terminalSizeText.Prefix = "";
            this.terminalSizeText.Size = new Size(100, 21);
            this.terminalSizeText.TabIndex = 1;
            this.terminalSizeText.Text = "";
            this.terminalSizeText.TextChanged += new EventHandler(this.TextboxTextChanged);
            // 
            // resistanceLabel
            // 
            this.resistanceLabel.AutoSize = true;
            this.resistanceLabel.Location = new Point(23, 158);
            this.resistanceLabel.Name = "resistanceLabel";
            this.resistanceLabel.Size = new Size(83, 12);
            this.resistanceLabel.TabIndex = 0;
            this.resistanceLabel.Text = "风口阻力(Pa):";
            // 
            // throatHeightLabel
            // 
            this.throatHeightLabel.AutoSize = true;
            this.throatHeightLabel.Location = new Point(23, 131);
            this.throatHeightLabel.Name = "throatHeightLabel";
            this.throatHeightLabel.Size = new Size(83, 12);
            this.throatHeightLabel.TabIndex = 0;
            this.throatHeightLabel.Text = "颈部尺寸(H):";
            // 
            // throateSizeLabel
            // 
            this.throateSizeLabel.AutoSize = true;
            this.throateSizeLabel.Location = new Point(23, 105);
            this.throateSizeLabel.Name = "throateSizeLabel";
            this.throateSizeLabel.Size = new Size(83, 12);
            this.throateSizeLabel.TabIndex = 0;
            this.throateSizeLabel.Text = "颈部尺寸(W):";
            // 
            // terminalThickLabel
            // 
            this.terminalThickLabel.AutoSize = true;
            this.terminalThickLabel.Location = new Point(23, 78);
            this.terminalThickLabel.Name = "terminalThickLabel";
            this.terminalThickLabel.Size = new Size(83, 12);
            this.terminalThickLabel.TabIndex = 0;
            this.terminalThickLabel.Text = "风口厚度:";
            // 
            // terminalHeightLabel
            // 
            this.terminalHeightLabel.AutoSize = true;
            this.terminalHeightLabel.Location = new Point(23, 50);
            this.terminalHeightLabel.Name = "terminalHeightLabel";
            this.terminalHeightLabel.Size = new Size(83, 12);
            this.terminalHeightLabel.TabIndex = 0;
            this.terminalHeightLabel.Text = "风口尺寸(H):";
            // 
            // terminalSizeLabel
            // 
            this.terminalSizeLabel.AutoSize = true;
            this.terminalSizeLabel.Location = new Point(23, 24);
            this.terminalSizeLabel.Name = "terminalSizeLabel";
            this.terminalSizeLabel.Size = new Size(83, 12);
            this.terminalSizeLabel.TabIndex = 0;
            this.terminalSizeLabel.Text = "风口尺寸(W):";
            // 
            // okBtn
            // 
            this.okBtn.Location = new Point(67, 203);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(75, 23);
            this.okBtn.TabIndex = 3;
            this.okBtn.Text = "确定";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.OkBtnClick);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(148, 203);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(75, 23);
            this.cancelBtn.TabIndex = 3;
            this.cancelBtn.Text = "取消";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.CancelBtnClick);
            // 
            // TerminalParameterForm
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new Size(241, 238);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TerminalParameterForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "风口参数";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
