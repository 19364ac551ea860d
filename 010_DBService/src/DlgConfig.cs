/*
 * Edits the database connection settings kept in an XML file under the application root. On load
 * the form makes sure the file exists and fills five boxes from it. Test passes the entered values
 * to BimServerDB.TestConnect and, on success, remembers the trimmed server, account and password
 * and enables OK. OK writes all five values back only if those three still match what was tested,
 * so a successful Test must come before any save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DBService
{
    public class DlgConfig : Form
    {
        /// <summary>
        /// Full settings file path, built once in the constructor from the application root plus a
        /// fixed relative string; every read and write here uses it.
        /// </summary>
        private string xmlPath;

        /// <summary>
        /// ServerIP, UserName and Password hold the trimmed serverBox, AccountBox (not UserBox) and
        /// PwdBox text from the last successful test, and stay empty until one succeeds.
        /// </summary>
        private string ServerIP;

        private string UserName;

        private string Password;

        private IContainer components;

        private Button myOK;

        private Button myCancel;

        private Label ServerLab;

        private Label DBNameLab;

        private Label PwdLab;

        private ComboBox serverBox;

        private TextBox DBNameBox;

        private TextBox UserBox;

        private TextBox AccountBox;

        private TextBox PwdBox;

        private Button myTest;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DlgConfig()
        {
            pwHGbbUHBavA1FvK6e.WBwFaUSgddbqXkJQqI.OJnSaPbzYWxJt();
            this.xmlPath = Assist.AssistFunc.GetAppRootPath() + GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(532);
            this.ServerIP = "";
            this.UserName = "";
            this.Password = "";
            this.InitializeComponent();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myOK_Click(object sender, EventArgs e)
        {
            // Testing one server, then editing serverBox to another, leaves OK enabled but makes
            // this false, so a message is shown and nothing is written.
            bool flag = this.ServerIP == this.serverBox.Text.Trim() && this.UserName == this.AccountBox.Text.Trim() && this.Password == this.PwdBox.Text.Trim();
            if (flag)
            {
                // Each setting has its own key with the shared second argument r5ORVjnfCO(16),
                // matching the reads in DlgConfig_Load; the hidden DBNameBox and UserBox write
                // back whatever was loaded into them.
                XmlUtils.WriteConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(0), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16), this.serverBox.Text.Trim());
                XmlUtils.WriteConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18028), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16), this.DBNameBox.Text.Trim());
                XmlUtils.WriteConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(30), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16), this.UserBox.Text.Trim());
                XmlUtils.WriteConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(46), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16), this.AccountBox.Text.Trim());
                XmlUtils.WriteConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(56), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16), this.PwdBox.Text.Trim());
                base.Close();
            }
            else
            {
                MessageBox.Show(GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18040));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DlgConfig_Load(object sender, EventArgs e)
        {
            // Creating the file first gives the five reads below something to read on a first run.
            if (!new System.IO.FileInfo(this.xmlPath).Exists)
            {
                XmlUtils.CreateConfigFile(this.xmlPath);
            }
            // Setting serverBox.Text raises serverBox_TextChanged, which updates myTest.Enabled.
            this.serverBox.Text = XmlUtils.GetDataFromConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(0), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16));
            this.DBNameBox.Text = XmlUtils.GetDataFromConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18028), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16));
            this.UserBox.Text = XmlUtils.GetDataFromConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(30), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16));
            this.AccountBox.Text = XmlUtils.GetDataFromConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(46), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16));
            this.PwdBox.Text = XmlUtils.GetDataFromConfigFile(this.xmlPath, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(56), GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(16));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void myTest_Click(object sender, EventArgs e)
        {
            // The password goes to the test as typed, while the copy kept for the OK check is
            // trimmed.
            bool flag = BimServerDB.TestConnect(this.serverBox.Text.Trim(), this.UserBox.Text.Trim(), this.AccountBox.Text.Trim(), this.PwdBox.Text, GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(206), false);
            // On failure the remembered values and myOK.Enabled are left as they were.
            if (flag)
            {
                this.ServerIP = this.serverBox.Text.Trim();
                this.UserName = this.AccountBox.Text.Trim();
                this.Password = this.PwdBox.Text.Trim();
                // Nothing disables myOK again, so the comparison in myOK_Click is what blocks
                // saving values edited after a test.
                this.myOK.Enabled = true;
                MessageBox.Show(GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18070));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void serverBox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DBNameBox_TextChanged(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void serverBox_TextChanged(object sender, EventArgs e)
        {
            // Only an exactly empty string disables Test; spaces still enable it.
            if (this.serverBox.Text == "")
            {
                this.myTest.Enabled = false;
            }
            else
            {
                this.myTest.Enabled = true;
            }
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
        /// OK starts disabled; DBNameBox and UserBox are hidden on top of serverBox and AccountBox
        /// yet still loaded and saved; Cancel is the CancelButton, so Escape closes without saving.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgConfig));
            this.myOK = new Button();
            this.myCancel = new Button();
            this.ServerLab = new Label();
            this.DBNameLab = new Label();
            this.PwdLab = new Label();
            this.serverBox = new ComboBox();
            this.DBNameBox = new TextBox();
            this.UserBox = new TextBox();
            this.AccountBox = new TextBox();
            this.PwdBox = new TextBox();
            this.myTest = new Button();
            base.SuspendLayout();
            // myOK
            this.myOK.Enabled = false;
            this.myOK.Location = new Point(76, 89);
            this.myOK.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17356);
            this.myOK.Size = new Size(59, 23);
            this.myOK.TabIndex = 0;
            this.myOK.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17370);
            this.myOK.UseVisualStyleBackColor = true;
            this.myOK.Click += new EventHandler(this.myOK_Click);
            // myCancel
            this.myCancel.DialogResult = DialogResult.Cancel;
            this.myCancel.Location = new Point(142, 89);
            this.myCancel.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17378);
            this.myCancel.Size = new Size(54, 23);
            this.myCancel.TabIndex = 1;
            this.myCancel.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17074);
            this.myCancel.UseVisualStyleBackColor = true;
            // ServerLab
            this.ServerLab.AutoSize = true;
            this.ServerLab.Location = new Point(31, 10);
            this.ServerLab.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17082);
            this.ServerLab.Size = new Size(41, 12);
            this.ServerLab.TabIndex = 2;
            this.ServerLab.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17940);
            this.ServerLab.TextAlign = ContentAlignment.MiddleRight;
            // DBNameLab
            this.DBNameLab.AutoSize = true;
            this.DBNameLab.Location = new Point(31, 36);
            this.DBNameLab.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17174);
            this.DBNameLab.Size = new Size(41, 12);
            this.DBNameLab.TabIndex = 5;
            this.DBNameLab.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17550);
            this.DBNameLab.TextAlign = ContentAlignment.MiddleRight;
            // PwdLab
            this.PwdLab.AutoSize = true;
            this.PwdLab.Location = new Point(43, 64);
            this.PwdLab.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17576);
            this.PwdLab.Size = new Size(29, 12);
            this.PwdLab.TabIndex = 6;
            this.PwdLab.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17932);
            this.PwdLab.TextAlign = ContentAlignment.MiddleRight;
            // serverBox
            this.serverBox.FormattingEnabled = true;
            this.serverBox.Location = new Point(76, 6);
            this.serverBox.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18082);
            this.serverBox.Size = new Size(121, 20);
            this.serverBox.TabIndex = 8;
            this.serverBox.SelectedIndexChanged += new EventHandler(this.serverBox_SelectedIndexChanged);
            this.serverBox.TextChanged += new EventHandler(this.serverBox_TextChanged);
            // DBNameBox
            this.DBNameBox.Location = new Point(75, 6);
            this.DBNameBox.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18104);
            this.DBNameBox.Size = new Size(120, 21);
            this.DBNameBox.TabIndex = 9;
            this.DBNameBox.Visible = false;
            this.DBNameBox.TextChanged += new EventHandler(this.DBNameBox_TextChanged);
            // UserBox
            this.UserBox.Enabled = false;
            this.UserBox.Location = new Point(76, 33);
            this.UserBox.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18122);
            this.UserBox.Size = new Size(120, 21);
            this.UserBox.TabIndex = 10;
            this.UserBox.Visible = false;
            // AccountBox
            this.AccountBox.Location = new Point(76, 32);
            this.AccountBox.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17830);
            this.AccountBox.Size = new Size(120, 21);
            this.AccountBox.TabIndex = 11;
            // PwdBox
            this.PwdBox.Location = new Point(76, 60);
            this.PwdBox.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17814);
            this.PwdBox.PasswordChar = '*';
            this.PwdBox.Size = new Size(120, 21);
            this.PwdBox.TabIndex = 12;
            // myTest
            this.myTest.Location = new Point(10, 89);
            this.myTest.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18144);
            this.myTest.Size = new Size(59, 23);
            this.myTest.TabIndex = 13;
            this.myTest.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18162);
            this.myTest.UseVisualStyleBackColor = true;
            this.myTest.Click += new EventHandler(this.myTest_Click);
            // DlgConfig
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.myCancel;
            base.ClientSize = new Size(206, 121);
            base.Controls.Add(this.myTest);
            base.Controls.Add(this.PwdBox);
            base.Controls.Add(this.AccountBox);
            base.Controls.Add(this.UserBox);
            base.Controls.Add(this.serverBox);
            base.Controls.Add(this.PwdLab);
            base.Controls.Add(this.DBNameLab);
            base.Controls.Add(this.ServerLab);
            base.Controls.Add(this.myCancel);
            base.Controls.Add(this.myOK);
            base.Controls.Add(this.DBNameBox);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)resources.GetObject(GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(17218));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18170);
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = GlV88f73I4r0erDQCV.P6YT0axoirNuqh0jEt.r5ORVjnfCO(18192);
            base.Load += new EventHandler(this.DlgConfig_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
