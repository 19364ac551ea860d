using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// Asks for the opening data file of the project: the suggested name can be kept, typed or browsed for.
    /// Made with true, a new file may be named (save); with false, an existing one is chosen (open).
    /// </summary>
    public class ConfigDataXMLSelectForm : Form
    {
        private readonly bool m_bSave;
        private readonly TextBox m_txtFile = new TextBox();

        public ConfigDataXMLSelectForm(bool bSave)
        {
            m_bSave = bSave;
            Text = "选择数据文件";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(460, 80);
            m_txtFile.SetBounds(10, 12, 360, 22);
            Button btnBrowse = new Button { Text = "浏览...", Bounds = new Rectangle(378, 10, 72, 25) };
            btnBrowse.Click += BtnBrowse_Click;
            Button btnOk = new Button { Text = "确定", Bounds = new Rectangle(290, 45, 75, 25), DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "取消", Bounds = new Rectangle(375, 45, 75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { m_txtFile, btnBrowse, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public string FileName
        {
            get { return m_txtFile.Text; }
            set { m_txtFile.Text = value; }
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            FileDialog dialog = m_bSave ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            using (dialog)
            {
                dialog.Filter = "XML|*.xml";
                dialog.FileName = Path.GetFileName(FileName);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FileName = dialog.FileName;
                }
            }
        }
    }
}
