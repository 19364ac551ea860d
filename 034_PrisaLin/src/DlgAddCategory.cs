/*
 * Windows Forms dialog that adds a new category under the category tree node selected in the main
 * window. The constructor puts the selected node's Tag into a disabled combo box, and btnOk_Click
 * later treats it as the parent; CurrentSubject goes into a hidden combo. The OK button is enabled
 * only when the trimmed name is non-empty and matches a regex read from the resource lookup. On
 * OK, a DbCategory is built from the text fields, and if the parent accepts it, a tree node is
 * appended. GetInstance hands out one shared form and rebuilds it after disposal.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LevelDatabase;
using System.Text.RegularExpressions;
namespace PrisaLin
{
    public class DlgAddCategory : Form
    {
        private IDlgBase mainDialog;
        /// <summary>
        /// Shared by GetInstance; once the form is closed and disposed, the next call creates a new
        /// one.
        /// </summary>
        private static DlgAddCategory instance;
        private IContainer components = null;
        private ComboBox comboBox1;
        private TextBox textBox1;
        private Label label1;
        private Label label2;
        private Button btnOk;
        private Button btnCancel;
        private CheckBox checkBox1;
        private ComboBox domainUpDown1;
        private RichTextBox richTextBox1;
        private Label label3;
        private Label label4;
        private TextBox textBox2;
        #region Construct
        public DlgAddCategory(IDlgBase main)
        {
            InitializeComponent();
            this.mainDialog = main;
            // With no selected node, or a node without a Tag, both combos stay empty, so
            // btnOk_Click's type check fails and nothing is added.
            if (this.mainDialog.TrCategory.SelectedNode != null
                && this.mainDialog.TrCategory.SelectedNode.Tag!=null)
            {
                this.comboBox1.Items.Add(this.mainDialog.CurrentSubject);
                this.comboBox1.SelectedIndex = 0;
                this.domainUpDown1.Items.Add(this.mainDialog.TrCategory.SelectedNode.Tag);
                this.domainUpDown1.SelectedIndex = 0;
            }
        }
        #endregion
        #region Button
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only a Parent can receive a category; for anything else, OK skips the add and goes
            // straight to the close check.
            if (this.domainUpDown1.SelectedItem is Parent)
            {
                try
                {
                    Parent parent = (Parent)this.domainUpDown1.SelectedItem;
                    DbCategory c = new DbCategory(this.textBox1.Text);
                    c.Version = this.textBox2.Text;
                    c.Description = this.richTextBox1.Text;
                    c.Image = new Bitmap(200, 200);
                    // A tree node is added only when AddCategory returns true; clearing textBox1
                    // afterwards raises TextChanged, which disables OK until a new name is typed.
                    if (parent.AddCategory(c))
                    {
                        TreeNode cNode = new TreeNode(c.Name);
                        cNode.ImageIndex = 1;
                        cNode.Tag = c;
                        cNode.Name = c.Name;
                        // Appends under whichever node is selected in the tree at click time, not
                        // the node read in the constructor.
                        this.mainDialog.TrCategory.SelectedNode.Nodes.Add(cNode);
                        this.textBox1.Text = "";
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // When checked, the dialog stays open, even after a rejected or failed add, so several
            // categories can be entered in a row.
            if (!this.checkBox1.Checked)
                this.Close();
        }

        public static DlgAddCategory GetInstance(IDlgBase main)
        {
            if (DlgAddCategory.instance == null || DlgAddCategory.instance.IsDisposed)
            {
                DlgAddCategory.instance = new DlgAddCategory(main);
            }
            return DlgAddCategory.instance;
        }
        #endregion

        #region Data
        private void DlgAddCategory_Load(object sender, EventArgs e)
        {
            
        }
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // The pattern is read from the resource lookup and compiled again on every text
            // change.
            Regex s = new Regex(Localization.ResourceKeyLookup.GetString(324));

            if (this.textBox1.Text.Trim() == "" ||
                !(s.IsMatch(this.textBox1.Text.Trim())))
            {
                this.btnOk.Enabled = false;
            }
            else
                this.btnOk.Enabled = true;
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reaches the form because KeyPreview is set in InitializeComponent, so Escape closes the
        /// dialog whichever control has focus.
        /// </summary>
        private void DlgAddCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgAddCategory));
            this.comboBox1 = new ComboBox();
            this.textBox1 = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.checkBox1 = new CheckBox();
            this.domainUpDown1 = new ComboBox();
            this.richTextBox1 = new RichTextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.textBox2 = new TextBox();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.DisplayMember = Localization.ResourceKeyLookup.GetString(362);
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.Enabled = false;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(70, 2);
            this.comboBox1.Name = Localization.ResourceKeyLookup.GetString(374);
            this.comboBox1.Size = new Size(169, 20);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.Visible = false;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(70, 32);
            this.textBox1.Name = Localization.ResourceKeyLookup.GetString(398);
            this.textBox1.Size = new Size(169, 21);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextChanged += new EventHandler(this.textBox1_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(23, 36);
            this.label1.Name = Localization.ResourceKeyLookup.GetString(418);
            this.label1.Size = new Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = Localization.ResourceKeyLookup.GetString(434);
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(11, 10);
            this.label2.Name = Localization.ResourceKeyLookup.GetString(444);
            this.label2.Size = new Size(53, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = Localization.ResourceKeyLookup.GetString(460);
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Location = new Point(83, 175);
            this.btnOk.Name = Localization.ResourceKeyLookup.GetString(472);
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = Localization.ResourceKeyLookup.GetString(486);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.OK;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(164, 175);
            this.btnCancel.Name = Localization.ResourceKeyLookup.GetString(494);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = Localization.ResourceKeyLookup.GetString(516);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(5, 184);
            this.checkBox1.Name = Localization.ResourceKeyLookup.GetString(524);
            this.checkBox1.Size = new Size(72, 16);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = Localization.ResourceKeyLookup.GetString(550);
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // domainUpDown1
            // 
            this.domainUpDown1.DisplayMember = Localization.ResourceKeyLookup.GetString(362);
            this.domainUpDown1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.domainUpDown1.Enabled = false;
            this.domainUpDown1.FormattingEnabled = true;
            this.domainUpDown1.Location = new Point(70, 6);
            this.domainUpDown1.Name = Localization.ResourceKeyLookup.GetString(562);
            this.domainUpDown1.Size = new Size(169, 20);
            this.domainUpDown1.TabIndex = 8;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new Point(70, 86);
            this.richTextBox1.Name = Localization.ResourceKeyLookup.GetString(588);
            this.richTextBox1.Size = new Size(169, 83);
            this.richTextBox1.TabIndex = 60;
            this.richTextBox1.Text = "";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(35, 86);
            this.label3.Name = Localization.ResourceKeyLookup.GetString(620);
            this.label3.Size = new Size(29, 12);
            this.label3.TabIndex = 63;
            this.label3.Text = Localization.ResourceKeyLookup.GetString(636);
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(35, 62);
            this.label4.Name = Localization.ResourceKeyLookup.GetString(644);
            this.label4.Size = new Size(29, 12);
            this.label4.TabIndex = 64;
            this.label4.Text = Localization.ResourceKeyLookup.GetString(660);
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // textBox2
            // 
            this.textBox2.Location = new Point(70, 59);
            this.textBox2.Name = Localization.ResourceKeyLookup.GetString(668);
            this.textBox2.Size = new Size(169, 21);
            this.textBox2.TabIndex = 65;
            // 
            // DlgAddCategory
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(243, 206);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.domainUpDown1);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject(Localization.ResourceKeyLookup.GetString(692));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = Localization.ResourceKeyLookup.GetString(716);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Localization.ResourceKeyLookup.GetString(748);
            this.Load += new EventHandler(this.DlgAddCategory_Load);
            this.KeyDown += new KeyEventHandler(this.DlgAddCategory_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
