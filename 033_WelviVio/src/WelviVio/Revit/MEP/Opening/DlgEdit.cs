/*
 * An edit dialog for an opening object, filled from the object it is given. On Load it fills the
 * disabled text boxes from the opening's string properties. It then shows one of two editable
 * layouts, chosen by section type: a single diameter box for Arc sections, or four parameter boxes
 * for any other type. That choice is kept in _IsBox, which the OK handler reads to decide which
 * boxes to parse back into BoxParameter before it stores the remark.
 */
using System;
using System.Windows.Forms;
using WelviVio.Controls;
using Localization;

namespace WelviVio.Revit.MEP.Opening
{
    public class DlgEdit : Form
    {
        #region Fields

        private DbOpeningBase _Opening;
        /// <summary>
        /// Set by DlgEdit_Load and read by btnOK_Click, so the OK handler writes back exactly the
        /// boxes the user was shown.
        /// </summary>
        private Boolean _IsBox = false;

        private System.ComponentModel.IContainer components = null;
        private TextBox txtCutType;
        private Button btnOK;
        private TextBox txtHostType;
        private TextBox txtLevel;
        private TextBox txtSectionParameter;
        private TextBox txtOpeningStatus;
        private RichTextBox rtbRemark;
        private Label lblCutType;
        private Label lblHostType;
        private Label lblLevel;
        private Label lblSectionParameter;
        private Label lblOpeningStatus;
        private Label lblRemark;
        private PictureBox picRect;
        private Label lblParameter2;
        private Label lblParameter4;
        private Label lblParameter1;
        private Label lblParameter3;
        private Button btnClose;
        private Label lblDiameter;
        private PictureBox picRound;
        private PictureBox picRectSample;
        private PictureBox picRoundSample;
        private HYTextBox txtParameter1;
        private HYTextBox txtParameter2;
        private HYTextBox txtParameter3;
        private HYTextBox txtParameter4;
        private HYTextBox txtDiameter;

        #endregion

        #region Constructors

        /// <summary>
        /// The opening must be non-null, since the Load handler dereferences it without a check.
        /// </summary>
        public DlgEdit(DbOpeningBase opening)
        {
            InitializeComponent();
            this._Opening = opening;
        }

        #endregion

        #region Event Handlers

        private void DlgEdit_Load(object sender, EventArgs e)
        {
            this.txtCutType.Text = this._Opening.CutTypeString;
            this.txtHostType.Text = this._Opening.HostTypeString;
            this.txtLevel.Text = this._Opening.LevelString;
            this.txtOpeningStatus.Text = this._Opening.OpeningStatusString;
            this.txtSectionParameter.Text = this._Opening.SectionParameterString;
            this.rtbRemark.Text = this._Opening.Remark;

            // The Arc layout shows only the diameter, which shares BoxParameter.Parameter1 with
            // the first box edge, so Parameters 2 to 4 are never shown or written for Arc
            // sections.
            if (this._Opening.SectionParameter.SectionType == DBService.SectionType.Arc)
            {
                this._IsBox = false;
                this.picRound.Visible = true;
                this.lblDiameter.Visible = true;
                this.txtDiameter.Visible = true;
                this.txtDiameter.Text = this._Opening.BoxParameter.Parameter1.ToString();
            }
            else
            {
                this._IsBox = true;
                this.picRect.Visible = true;
                this.lblParameter1.Visible = true;
                this.txtParameter1.Visible = true;
                this.txtParameter1.Text = this._Opening.BoxParameter.Parameter1.ToString();
                this.lblParameter2.Visible = true;
                this.txtParameter2.Visible = true;
                this.txtParameter2.Text = this._Opening.BoxParameter.Parameter2.ToString();
                this.lblParameter3.Visible = true;
                this.txtParameter3.Visible = true;
                this.txtParameter3.Text = this._Opening.BoxParameter.Parameter3.ToString();
                this.lblParameter4.Visible = true;
                this.txtParameter4.Visible = true;
                this.txtParameter4.Text = this._Opening.BoxParameter.Parameter4.ToString();
            }
        }

        /// <summary>
        /// The dialog result is OK by default through btnOK.DialogResult, so a successful parse
        /// lets the form close on its own.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._IsBox)
                {
                    Double p1 = Convert.ToDouble(this.txtParameter1.Text);
                    Double p2 = Convert.ToDouble(this.txtParameter2.Text);
                    Double p3 = Convert.ToDouble(this.txtParameter3.Text);
                    Double p4 = Convert.ToDouble(this.txtParameter4.Text);
                    this._Opening.BoxParameter.Parameter1 = p1;
                    this._Opening.BoxParameter.Parameter2 = p2;
                    this._Opening.BoxParameter.Parameter3 = p3;
                    this._Opening.BoxParameter.Parameter4 = p4;
                }
                else
                {
                    // The Arc path writes only Parameter1 and leaves the other box parameters as
                    // they were.
                    this._Opening.BoxParameter.Parameter1 = Convert.ToDouble(this.txtDiameter.Text);
                }

                // The remark is saved only after every numeric parse has succeeded, so a failed
                // parse leaves the remark unchanged too.
                this._Opening.Remark = this.rtbRemark.Text;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Resetting to None cancels the close that btnOK's OK result would trigger, so the
                // user can correct the bad entry.
                this.DialogResult = DialogResult.None;
            }
            return;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// All parameter, diameter and shape controls start hidden here, and DlgEdit_Load makes one
        /// set visible.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEdit));
            this.txtCutType = new TextBox();
            this.btnOK = new Button();
            this.txtHostType = new TextBox();
            this.txtLevel = new TextBox();
            this.txtSectionParameter = new TextBox();
            this.txtOpeningStatus = new TextBox();
            this.rtbRemark = new RichTextBox();
            this.lblCutType = new Label();
            this.lblHostType = new Label();
            this.lblLevel = new Label();
            this.lblSectionParameter = new Label();
            this.lblOpeningStatus = new Label();
            this.lblRemark = new Label();
            this.picRect = new PictureBox();
            this.lblParameter2 = new Label();
            this.lblParameter4 = new Label();
            this.lblParameter1 = new Label();
            this.lblParameter3 = new Label();
            this.btnClose = new Button();
            this.lblDiameter = new Label();
            this.picRound = new PictureBox();
            this.picRectSample = new PictureBox();
            this.picRoundSample = new PictureBox();
            this.txtDiameter = new HYTextBox();
            this.txtParameter4 = new HYTextBox();
            this.txtParameter3 = new HYTextBox();
            this.txtParameter2 = new HYTextBox();
            this.txtParameter1 = new HYTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.picRect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRound)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRectSample)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRoundSample)).BeginInit();
            this.SuspendLayout();
            // 
            // txtCutType
            // 
            this.txtCutType.Enabled = false;
            this.txtCutType.Location = new System.Drawing.Point(71, 12);
            this.txtCutType.Name = StringTable.BGaamCHh8s(12142);
            this.txtCutType.Size = new System.Drawing.Size(100, 21);
            this.txtCutType.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(196, 277);
            this.btnOK.Name = StringTable.BGaamCHh8s(2178);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = StringTable.BGaamCHh8s(2192);
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // txtHostType
            // 
            this.txtHostType.Enabled = false;
            this.txtHostType.Location = new System.Drawing.Point(71, 39);
            this.txtHostType.Name = StringTable.BGaamCHh8s(12166);
            this.txtHostType.Size = new System.Drawing.Size(100, 21);
            this.txtHostType.TabIndex = 2;
            // 
            // txtLevel
            // 
            this.txtLevel.Enabled = false;
            this.txtLevel.Location = new System.Drawing.Point(71, 66);
            this.txtLevel.Name = StringTable.BGaamCHh8s(12192);
            this.txtLevel.Size = new System.Drawing.Size(100, 21);
            this.txtLevel.TabIndex = 3;
            // 
            // txtSectionParameter
            // 
            this.txtSectionParameter.Enabled = false;
            this.txtSectionParameter.Location = new System.Drawing.Point(71, 93);
            this.txtSectionParameter.Name = StringTable.BGaamCHh8s(12212);
            this.txtSectionParameter.Size = new System.Drawing.Size(100, 21);
            this.txtSectionParameter.TabIndex = 4;
            // 
            // txtOpeningStatus
            // 
            this.txtOpeningStatus.Enabled = false;
            this.txtOpeningStatus.Location = new System.Drawing.Point(71, 120);
            this.txtOpeningStatus.Name = StringTable.BGaamCHh8s(12244);
            this.txtOpeningStatus.Size = new System.Drawing.Size(100, 21);
            this.txtOpeningStatus.TabIndex = 6;
            // 
            // rtbRemark
            // 
            this.rtbRemark.Location = new System.Drawing.Point(177, 30);
            this.rtbRemark.Name = StringTable.BGaamCHh8s(12266);
            this.rtbRemark.Size = new System.Drawing.Size(198, 114);
            this.rtbRemark.TabIndex = 7;
            this.rtbRemark.Text = "";
            // 
            // lblCutType
            // 
            this.lblCutType.AutoSize = true;
            this.lblCutType.Location = new System.Drawing.Point(12, 15);
            this.lblCutType.Name = StringTable.BGaamCHh8s(2200);
            this.lblCutType.Size = new System.Drawing.Size(53, 12);
            this.lblCutType.TabIndex = 8;
            this.lblCutType.Text = StringTable.BGaamCHh8s(1582);
            this.lblCutType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHostType
            // 
            this.lblHostType.AutoSize = true;
            this.lblHostType.Location = new System.Drawing.Point(12, 42);
            this.lblHostType.Name = StringTable.BGaamCHh8s(2264);
            this.lblHostType.Size = new System.Drawing.Size(53, 12);
            this.lblHostType.TabIndex = 9;
            this.lblHostType.Text = StringTable.BGaamCHh8s(12288);
            this.lblHostType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLevel
            // 
            this.lblLevel.AutoSize = true;
            this.lblLevel.Location = new System.Drawing.Point(12, 69);
            this.lblLevel.Name = StringTable.BGaamCHh8s(11912);
            this.lblLevel.Size = new System.Drawing.Size(53, 12);
            this.lblLevel.TabIndex = 10;
            this.lblLevel.Text = StringTable.BGaamCHh8s(1922);
            this.lblLevel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSectionParameter
            // 
            this.lblSectionParameter.AutoSize = true;
            this.lblSectionParameter.Location = new System.Drawing.Point(12, 96);
            this.lblSectionParameter.Name = StringTable.BGaamCHh8s(12300);
            this.lblSectionParameter.Size = new System.Drawing.Size(53, 12);
            this.lblSectionParameter.TabIndex = 11;
            this.lblSectionParameter.Text = StringTable.BGaamCHh8s(1786);
            this.lblSectionParameter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblOpeningStatus
            // 
            this.lblOpeningStatus.AutoSize = true;
            this.lblOpeningStatus.Location = new System.Drawing.Point(12, 123);
            this.lblOpeningStatus.Name = StringTable.BGaamCHh8s(12316);
            this.lblOpeningStatus.Size = new System.Drawing.Size(53, 12);
            this.lblOpeningStatus.TabIndex = 13;
            this.lblOpeningStatus.Text = StringTable.BGaamCHh8s(12332);
            this.lblOpeningStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRemark
            // 
            this.lblRemark.AutoSize = true;
            this.lblRemark.Location = new System.Drawing.Point(177, 15);
            this.lblRemark.Name = StringTable.BGaamCHh8s(12344);
            this.lblRemark.Size = new System.Drawing.Size(29, 12);
            this.lblRemark.TabIndex = 14;
            this.lblRemark.Text = StringTable.BGaamCHh8s(2054);
            // 
            // picRect
            // 
            this.picRect.BorderStyle = BorderStyle.FixedSingle;
            this.picRect.Image = Properties.Resources.GetBitmap1();
            this.picRect.Location = new System.Drawing.Point(14, 147);
            this.picRect.Name = StringTable.BGaamCHh8s(12360);
            this.picRect.Size = new System.Drawing.Size(153, 153);
            this.picRect.TabIndex = 19;
            this.picRect.TabStop = false;
            this.picRect.Visible = false;
            // 
            // lblParameter2
            // 
            this.lblParameter2.AutoSize = true;
            this.lblParameter2.Location = new System.Drawing.Point(229, 179);
            this.lblParameter2.Name = StringTable.BGaamCHh8s(12378);
            this.lblParameter2.Size = new System.Drawing.Size(17, 12);
            this.lblParameter2.TabIndex = 20;
            this.lblParameter2.Text = StringTable.BGaamCHh8s(12396);
            this.lblParameter2.Visible = false;
            // 
            // lblParameter4
            // 
            this.lblParameter4.AutoSize = true;
            this.lblParameter4.Location = new System.Drawing.Point(229, 245);
            this.lblParameter4.Name = StringTable.BGaamCHh8s(12402);
            this.lblParameter4.Size = new System.Drawing.Size(17, 12);
            this.lblParameter4.TabIndex = 21;
            this.lblParameter4.Text = StringTable.BGaamCHh8s(12422);
            this.lblParameter4.Visible = false;
            // 
            // lblParameter1
            // 
            this.lblParameter1.AutoSize = true;
            this.lblParameter1.Location = new System.Drawing.Point(229, 157);
            this.lblParameter1.Name = StringTable.BGaamCHh8s(12428);
            this.lblParameter1.Size = new System.Drawing.Size(17, 12);
            this.lblParameter1.TabIndex = 22;
            this.lblParameter1.Text = StringTable.BGaamCHh8s(12444);
            this.lblParameter1.Visible = false;
            // 
            // lblParameter3
            // 
            this.lblParameter3.AutoSize = true;
            this.lblParameter3.Location = new System.Drawing.Point(229, 223);
            this.lblParameter3.Name = StringTable.BGaamCHh8s(12450);
            this.lblParameter3.Size = new System.Drawing.Size(17, 12);
            this.lblParameter3.TabIndex = 23;
            this.lblParameter3.Text = StringTable.BGaamCHh8s(12468);
            this.lblParameter3.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(293, 277);
            this.btnClose.Name = StringTable.BGaamCHh8s(718);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 24;
            this.btnClose.Text = StringTable.BGaamCHh8s(12474);
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblDiameter
            // 
            this.lblDiameter.AutoSize = true;
            this.lblDiameter.Location = new System.Drawing.Point(217, 201);
            this.lblDiameter.Name = StringTable.BGaamCHh8s(12482);
            this.lblDiameter.Size = new System.Drawing.Size(29, 12);
            this.lblDiameter.TabIndex = 26;
            this.lblDiameter.Text = StringTable.BGaamCHh8s(12494);
            this.lblDiameter.Visible = false;
            // 
            // picRound
            // 
            this.picRound.BorderStyle = BorderStyle.FixedSingle;
            this.picRound.Image = Properties.Resources.GetBitmap2();
            this.picRound.InitialImage = (System.Drawing.Image)resources.GetObject(StringTable.BGaamCHh8s(12502));
            this.picRound.Location = new System.Drawing.Point(14, 147);
            this.picRound.Name = StringTable.BGaamCHh8s(12550);
            this.picRound.Size = new System.Drawing.Size(153, 153);
            this.picRound.TabIndex = 25;
            this.picRound.TabStop = false;
            this.picRound.Visible = false;
            // 
            // picRectSample
            // 
            this.picRectSample.BorderStyle = BorderStyle.FixedSingle;
            this.picRectSample.Image = Properties.Resources.GetBitmap1();
            this.picRectSample.Location = new System.Drawing.Point(14, 147);
            this.picRectSample.Name = StringTable.BGaamCHh8s(12572);
            this.picRectSample.Size = new System.Drawing.Size(153, 153);
            this.picRectSample.TabIndex = 19;
            this.picRectSample.TabStop = false;
            // 
            // picRoundSample
            // 
            this.picRoundSample.BorderStyle = BorderStyle.FixedSingle;
            this.picRoundSample.Image = Properties.Resources.GetBitmap2();
            this.picRoundSample.InitialImage = (System.Drawing.Image)resources.GetObject(StringTable.BGaamCHh8s(12598));
            this.picRoundSample.Location = new System.Drawing.Point(14, 306);
            this.picRoundSample.Name = StringTable.BGaamCHh8s(12650);
            this.picRoundSample.Size = new System.Drawing.Size(153, 153);
            this.picRoundSample.TabIndex = 25;
            this.picRoundSample.TabStop = false;
            // 
            // txtDiameter
            // 
            this.txtDiameter.Efficacious = -1;
            this.txtDiameter.ImeMode = ImeMode.Disable;
            this.txtDiameter.IsEmpty = false;
            this.txtDiameter.IsInputMinus = true;
            this.txtDiameter.IsInputPlus = false;
            this.txtDiameter.IsInt = NumberType.doubles;
            this.txtDiameter.IsNumber = InputSelection.number;
            this.txtDiameter.IsPositive = SymbolSelect.positive;
            this.txtDiameter.IsRecord = false;
            this.txtDiameter.IsRemoveZero = true;
            this.txtDiameter.Location = new System.Drawing.Point(252, 197);
            this.txtDiameter.MostValue = new MostValue(0d, 0d);
            this.txtDiameter.Name = StringTable.BGaamCHh8s(12676);
            this.txtDiameter.Prefix = "";
            this.txtDiameter.Size = new System.Drawing.Size(100, 21);
            this.txtDiameter.TabIndex = 32;
            this.txtDiameter.Visible = false;
            // 
            // txtParameter4
            // 
            this.txtParameter4.Efficacious = -1;
            this.txtParameter4.ImeMode = ImeMode.Disable;
            this.txtParameter4.IsEmpty = false;
            this.txtParameter4.IsInputMinus = true;
            this.txtParameter4.IsInputPlus = false;
            this.txtParameter4.IsInt = NumberType.doubles;
            this.txtParameter4.IsNumber = InputSelection.number;
            this.txtParameter4.IsPositive = SymbolSelect.positive;
            this.txtParameter4.IsRecord = false;
            this.txtParameter4.IsRemoveZero = true;
            this.txtParameter4.Location = new System.Drawing.Point(252, 241);
            this.txtParameter4.MostValue = new MostValue(0d, 0d);
            this.txtParameter4.Name = StringTable.BGaamCHh8s(12688);
            this.txtParameter4.Prefix = "";
            this.txtParameter4.Size = new System.Drawing.Size(100, 21);
            this.txtParameter4.TabIndex = 31;
            this.txtParameter4.Visible = false;
            // 
            // txtParameter3
            // 
            this.txtParameter3.Efficacious = -1;
            this.txtParameter3.ImeMode = ImeMode.Disable;
            this.txtParameter3.IsEmpty = false;
            this.txtParameter3.IsInputMinus = true;
            this.txtParameter3.IsInputPlus = false;
            this.txtParameter3.IsInt = NumberType.doubles;
            this.txtParameter3.IsNumber = InputSelection.number;
            this.txtParameter3.IsPositive = SymbolSelect.positive;
            this.txtParameter3.IsRecord = false;
            this.txtParameter3.IsRemoveZero = true;
            this.txtParameter3.Location = new System.Drawing.Point(252, 219);
            this.txtParameter3.MostValue = new MostValue(0d, 0d);
            this.txtParameter3.Name = StringTable.BGaamCHh8s(12708);
            this.txtParameter3.Prefix = "";
            this.txtParameter3.Size = new System.Drawing.Size(100, 21);
            this.txtParameter3.TabIndex = 30;
            this.txtParameter3.Visible = false;
            // 
            // txtParameter2
            // 
            this.txtParameter2.Efficacious = -1;
            this.txtParameter2.ImeMode = ImeMode.Disable;
            this.txtParameter2.IsEmpty = false;
            this.txtParameter2.IsInputMinus = true;
            this.txtParameter2.IsInputPlus = false;
            this.txtParameter2.IsInt = NumberType.doubles;
            this.txtParameter2.IsNumber = InputSelection.number;
            this.txtParameter2.IsPositive = SymbolSelect.positive;
            this.txtParameter2.IsRecord = false;
            this.txtParameter2.IsRemoveZero = true;
            this.txtParameter2.Location = new System.Drawing.Point(252, 175);
            this.txtParameter2.MostValue = new MostValue(0d, 0d);
            this.txtParameter2.Name = StringTable.BGaamCHh8s(12726);
            this.txtParameter2.Prefix = "";
            this.txtParameter2.Size = new System.Drawing.Size(100, 21);
            this.txtParameter2.TabIndex = 29;
            this.txtParameter2.Visible = false;
            // 
            // txtParameter1
            // 
            this.txtParameter1.Efficacious = -1;
            this.txtParameter1.ImeMode = ImeMode.Disable;
            this.txtParameter1.IsEmpty = false;
            this.txtParameter1.IsInputMinus = true;
            this.txtParameter1.IsInputPlus = false;
            this.txtParameter1.IsInt = NumberType.doubles;
            this.txtParameter1.IsNumber = InputSelection.number;
            this.txtParameter1.IsPositive = SymbolSelect.positive;
            this.txtParameter1.IsRecord = false;
            this.txtParameter1.IsRemoveZero = true;
            this.txtParameter1.Location = new System.Drawing.Point(252, 153);
            this.txtParameter1.MostValue = new MostValue(0d, 0d);
            this.txtParameter1.Name = StringTable.BGaamCHh8s(12744);
            this.txtParameter1.Prefix = "";
            this.txtParameter1.Size = new System.Drawing.Size(100, 21);
            this.txtParameter1.TabIndex = 28;
            this.txtParameter1.Visible = false;
            // 
            // DlgEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 308);
            this.Controls.Add(this.txtDiameter);
            this.Controls.Add(this.txtParameter4);
            this.Controls.Add(this.txtParameter3);
            this.Controls.Add(this.txtParameter2);
            this.Controls.Add(this.txtParameter1);
            this.Controls.Add(this.lblDiameter);
            this.Controls.Add(this.picRound);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblParameter2);
            this.Controls.Add(this.lblParameter4);
            this.Controls.Add(this.lblParameter1);
            this.Controls.Add(this.lblParameter3);
            this.Controls.Add(this.picRect);
            this.Controls.Add(this.lblRemark);
            this.Controls.Add(this.lblOpeningStatus);
            this.Controls.Add(this.lblSectionParameter);
            this.Controls.Add(this.lblLevel);
            this.Controls.Add(this.lblHostType);
            this.Controls.Add(this.lblCutType);
            this.Controls.Add(this.rtbRemark);
            this.Controls.Add(this.txtOpeningStatus);
            this.Controls.Add(this.txtSectionParameter);
            this.Controls.Add(this.txtLevel);
            this.Controls.Add(this.txtHostType);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtCutType);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject(StringTable.BGaamCHh8s(2118));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.BGaamCHh8s(12760);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringTable.BGaamCHh8s(12778);
            this.Load += new EventHandler(this.DlgEdit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picRect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRound)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRectSample)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRoundSample)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
