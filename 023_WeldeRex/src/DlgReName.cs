/*
 * Asks for a name and closes with OK only once txtName holds non-blank text; the caller reads
 * txtName.Text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WeldeRex
{
    /// <summary>
    /// UI: asks for a new name (txtName) under the given prompt; OK only with a name typed.
    /// </summary>
    public class DlgReName : Form
    {
        private Label lblPrompt;
        public TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public DlgReName(string prompt)
        {
            InitializeComponent();
            lblPrompt.Text = prompt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Input of only whitespace counts as empty and the dialog stays open; accepted text is
            // returned untrimmed.
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show("名称不能为空！");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new Label();
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblPrompt.Location = new Point(12, 9);
            this.lblPrompt.Size = new Size(360, 40);
            this.txtName.Location = new Point(12, 52);
            this.txtName.Size = new Size(360, 21);
            this.btnOK.Location = new Point(216, 84);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 84);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 119);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "重命名";
            this.ResumeLayout(false);
        }
    }
}
