/*
 * Modal dialog that collects three required strings and exposes them as Ip, User and Pwd. button1
 * accepts only when all three boxes are non-empty, copies their text into the properties and sets
 * DialogResult to OK, which closes the dialog so the caller can read them. button2 closes with
 * DialogResult.Cancel and leaves the properties untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DBService
{
    public class DlgImportUser : Form
    {
        /// <summary>
        /// These backing fields stay null until button1 accepts, so they hold input only after an
        /// OK result.
        /// </summary>
        private string ip;

        private string user;

        private string pwd;

        private IContainer components;

        private Label label1;

        private Label label2;

        private Label label3;

        private TextBox textBox1;

        private TextBox textBox2;

        private TextBox textBox3;

        private Button button2;

        private Button button1;

        public string Ip
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.ip;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.ip = value;
            }
        }

        public string User
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.user;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.user = value;
            }
        }

        public string Pwd
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.pwd;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.pwd = value;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DlgImportUser()
        {
            pwHGbbUHBavA1FvK6e.WBwFaUSgddbqXkJQqI.OJnSaPbzYWxJt();
            this.InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void button1_Click(object sender, EventArgs e)
        {
            // Only exactly empty text is rejected; whitespace passes, and the text is stored
            // untrimmed.
            bool flag = this.textBox1.Text != "" && this.textBox2.Text != "" && this.textBox3.Text != "";
            if (flag)
            {
                this.Ip = this.textBox1.Text;
                this.User = this.textBox2.Text;
                this.Pwd = this.textBox3.Text;
                // Setting DialogResult on a modal form closes it and makes ShowDialog return OK;
                // on the rejected path it stays unset and the dialog remains open.
                base.DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18210), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18234));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DlgImportUser_Load(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out three labelled boxes with textBox3 masked by '*'. Only button1 has a Click
        /// handler; button2 closes the form through its Cancel DialogResult. No CancelButton is
        /// set, so Escape does not close the form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgImportUser));
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox3 = new TextBox();
            this.button2 = new Button();
            this.button1 = new Button();
            base.SuspendLayout();
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(17, 13);
            this.label1.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17082);
            this.label1.Size = new Size(77, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18246);
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new Point(29, 38);
            this.label2.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17108);
            this.label2.Size = new Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18262);
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new Point(65, 63);
            this.label3.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17174);
            this.label3.Size = new Size(29, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17932);
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // textBox1
            this.textBox1.Location = new Point(95, 9);
            this.textBox1.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18276);
            this.textBox1.Size = new Size(153, 21);
            this.textBox1.TabIndex = 0;
            // textBox2
            this.textBox2.Location = new Point(95, 34);
            this.textBox2.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17658);
            this.textBox2.Size = new Size(153, 21);
            this.textBox2.TabIndex = 1;
            // textBox3
            this.textBox3.Location = new Point(95, 59);
            this.textBox3.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17814);
            this.textBox3.PasswordChar = '*';
            this.textBox3.Size = new Size(153, 21);
            this.textBox3.TabIndex = 2;
            // button2
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Location = new Point(173, 86);
            this.button2.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18290);
            this.button2.Size = new Size(75, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17074);
            this.button2.UseVisualStyleBackColor = true;
            // button1
            this.button1.Location = new Point(95, 86);
            this.button1.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18308);
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17370);
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // DlgImportUser
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(257, 118);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.textBox3);
            base.Controls.Add(this.textBox2);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject(GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17218));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18326);
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18356);
            base.Load += new EventHandler(this.DlgImportUser_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
