/*
 * A modal dialog lists the given elements in a drop-down, showing each by its Name, with the first
 * one preselected. On confirm, it writes the chosen element's id into the view's
 * volume-of-interest crop parameter inside a Revit transaction. Cancel or Escape closes the dialog
 * without changing the document.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;
using Point = System.Drawing.Point;

namespace BraleZa
{
    public class DlgSetCorp : Form
    {
        private Document m_doc;
        private View m_view;
        private IList<Element> m_corpList;

        private IContainer components = null;
        private Label lblCorp;
        private ComboBox cmbCorp;
        private Button btnSetCorp;
        private Button btnCancel;

        public DlgSetCorp(Document doc, View view, IList<Element> corpList)
        {
            m_doc = doc;
            m_view = view;
            m_corpList = corpList;

            InitializeComponent();

            cmbCorp.Items.Clear();
            foreach (var iCorp in m_corpList)
                cmbCorp.Items.Add(iCorp);

            // With an empty list nothing is selected, so the confirm handler writes nothing.
            if (cmbCorp.Items.Count > 0)
                cmbCorp.SelectedIndex = 0;
        }

        private void btnSetCorp_Click(object sender, EventArgs e)
        {
            if (cmbCorp.SelectedItem != null)
            {
                Element selectedCorp = (Element)cmbCorp.SelectedItem;
                Transaction trans = new Transaction(m_doc, "刷新规则范围");
                try
                {
                    trans.Start();
                    // If Start, Set or Commit throws, the catch rolls the transaction back and the
                    // exception is swallowed, so the dialog still closes.
                    m_view.get_Parameter(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP).Set(selectedCorp.Id);
                    trans.Commit();
                }
                catch
                {
                    trans.RollBack();
                }

                this.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgSetCorp));
            this.lblCorp = new Label();
            this.cmbCorp = new ComboBox();
            this.btnSetCorp = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblCorp
            // 
            this.lblCorp.AutoSize = true;
            this.lblCorp.Location = new Point(12, 12);
            this.lblCorp.Name = "lblCorp";
            this.lblCorp.Size = new Size(41, 12);
            this.lblCorp.TabIndex = 0;
            this.lblCorp.Text = "范围框：";
            // 
            // cmbCorp
            // 
            this.cmbCorp.DisplayMember = "Name";
            this.cmbCorp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCorp.FormattingEnabled = true;
            this.cmbCorp.Location = new Point(68, 9);
            this.cmbCorp.Name = "cmbCorp";
            this.cmbCorp.Size = new Size(121, 20);
            this.cmbCorp.TabIndex = 1;
            // 
            // btnSetCorp
            // 
            this.btnSetCorp.DialogResult = DialogResult.OK;
            this.btnSetCorp.Location = new Point(14, 35);
            this.btnSetCorp.Name = "btnSetCorp";
            this.btnSetCorp.Size = new Size(75, 23);
            this.btnSetCorp.TabIndex = 2;
            this.btnSetCorp.Text = "确定";
            this.btnSetCorp.UseVisualStyleBackColor = true;
            this.btnSetCorp.Click += new EventHandler(this.btnSetCorp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(114, 35);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // DlgSetCorp
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(195, 66);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSetCorp);
            this.Controls.Add(this.cmbCorp);
            this.Controls.Add(this.lblCorp);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgSetCorp";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "设置范围框";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
