/*
 * Shows a small fixed dialog for one positive decimal value. On load, the text box is filled from
 * UserSetting under "Pipe"/"ConnectSpace", which replaces the designer default of "200". OK parses
 * the text into the public width field and saves the text back, while Cancel closes without
 * changes. The caller reads width after the dialog closes with OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using System.Diagnostics.CodeAnalysis;


namespace WelviVio.HVAC
{
    public class DuctAlignmentWallForm : Form
    {
        /// <summary>
        /// This settings store is shared by the load handler, which reads it, and the OK handler,
        /// which writes it.
        /// </summary>
        private UserSetting user;

        /// <summary>
        /// The caller must read this; it is 0.0 when the text failed to parse.
        /// </summary>
        public double width;

        private IContainer components;

        private Label label2;

        private Label unit;

        private Button OK;

        private Button Cancel;

        private HYTextBox CbxValue;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DuctAlignmentWallForm()
        {
            user = new UserSetting();
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                width = Convert.ToDouble(CbxValue.Text.Trim());
                user.WriteValue("Pipe", "ConnectSpace", CbxValue.Text.Trim());
            }
            catch (Exception)
            {
                // A parse failure still closes the dialog with OK, so width 0.0 is the only sign
                // of bad input.
                width = 0.0;
            }
            base.DialogResult = DialogResult.OK;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void button2_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PipeConnectAfterLoadForm(object sender, EventArgs e)
        {
            // This runs on Load, after InitializeComponent, so the stored value overrides the
            // designer's "200".
            CbxValue.Text = user.GetValue("Pipe", "ConnectSpace");
        }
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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DuctAlignmentWallForm));
            label2 = new Label();
            unit = new Label();
            OK = new Button();
            Cancel = new Button();
            CbxValue = new HYTextBox();
            this.SuspendLayout();
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 12);
            label2.TabIndex = 0;
            label2.Text = "穿墙间隙";
            unit.AutoSize = true;
            unit.Location = new System.Drawing.Point(211, 8);
            unit.Name = "unit";
            unit.Size = new System.Drawing.Size(17, 12);
            unit.TabIndex = 2;
            unit.Text = "mm";
            OK.Location = new System.Drawing.Point(72, 34);
            OK.Name = "OK";
            OK.Size = new System.Drawing.Size(75, 23);
            OK.TabIndex = 3;
            OK.Text = "确 定";
            OK.UseVisualStyleBackColor = true;
            OK.Click += new System.EventHandler(button1_Click);
            Cancel.DialogResult = DialogResult.Cancel;
            Cancel.Location = new System.Drawing.Point(153, 34);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(75, 23);
            Cancel.TabIndex = 3;
            Cancel.Text = "取 消";
            Cancel.UseVisualStyleBackColor = true;
            Cancel.Click += new System.EventHandler(button2_Click);
            CbxValue.Efficacious = -1;
            CbxValue.ImeMode = ImeMode.Disable;
            CbxValue.IsEmpty = true;
            CbxValue.IsInt = NumberType.Double;
            CbxValue.IsNumber = InputSelection.Impower;
            CbxValue.IsPositive = SymbolSelect.Positive;
            CbxValue.IsRemoveZero = false;
            CbxValue.Location = new System.Drawing.Point(72, 5);
            CbxValue.MostValue = new MostValue(0.0, 0.0);
            CbxValue.Name = "CbxValue";
            CbxValue.Prefix = "";
            CbxValue.Size = new System.Drawing.Size(124, 21);
            CbxValue.TabIndex = 4;
            CbxValue.Text = "200";
            this.AcceptButton = OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = Cancel;
            this.ClientSize = new System.Drawing.Size(240, 64);
            this.Controls.Add(CbxValue);
            this.Controls.Add(Cancel);
            this.Controls.Add(OK);
            this.Controls.Add(unit);
            this.Controls.Add(label2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DuctAlignmentWallForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "穿墙管尺寸";
            this.Load += new System.EventHandler(PipeConnectAfterLoadForm);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
