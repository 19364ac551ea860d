/*
 * Collects alignment, offset and pick-mode choices in a fixed dialog and copies them into public
 * fields when OK is clicked, for the caller to read after ShowDialog returns OK. The four
 * alignment buttons map by index onto ConnectDuctStyle values, the offset is converted from
 * millimetres to feet, and the pick mode becomes 1 or 2.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Options of DuctAlignmentAndRoungBeam: how the picked ducts line up (centre, top, bottom or
    /// an eccentric edge, named as AlignmentDucts reads them), an own offset (mm, given in feet)
    /// and whether ducts are picked one by one (1) or in an area (2).
    /// </summary>
    public class DuctRoundBeamForm : HYBaseForm
    {
        /// <summary>
        /// The defaults match the controls' starting state (first alignment, pick one by one), so
        /// the fields agree with the dialog even if OK is never clicked.
        /// </summary>
        public string alignmentType = ConnectDuctStyle.DuctCenter.ToString();
        public bool isUserDate;
        public double height;
        public int nselType = 1;
        private RadioButton[] m_rdoAlign;
        private CheckBox m_chkUserData;
        private TextBox m_tbHeight;
        private RadioButton m_rdoArea;

        public DuctRoundBeamForm()
        {
            string[] texts = { "中心对齐", "顶对齐", "底对齐", "偏心边" };
            m_rdoAlign = new RadioButton[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                m_rdoAlign[i] = new RadioButton { Text = texts[i], Location = new Point(12 + i * 75, 12), AutoSize = true, Checked = i == 0 };
            }
            m_chkUserData = new CheckBox { Text = "偏移(mm)", Location = new Point(12, 44), AutoSize = true };
            m_tbHeight = new TextBox { Text = "0", Location = new Point(100, 42), Width = 80 };
            RadioButton rdoPick = new RadioButton { Text = "点选", Location = new Point(12, 74), AutoSize = true, Checked = true };
            m_rdoArea = new RadioButton { Text = "区域选择", Location = new Point(87, 74), AutoSize = true };
            // The pick-mode buttons get their own container so they form a radio group separate
            // from the alignment buttons on the form. Without it, checking one would clear the
            // other group.
            Panel selPanel = new Panel { Location = new Point(0, 0), Size = new Size(320, 100) };
            Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(150, 108) };
            Button cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(235, 108) };
            ok.Click += new EventHandler(this.OnOk);
            this.Controls.AddRange(m_rdoAlign);
            this.Controls.AddRange(new Control[] { m_chkUserData, m_tbHeight, ok, cancel });
            selPanel.Controls.AddRange(new Control[] { rdoPick, m_rdoArea });
            selPanel.Location = new Point(0, 0);
            this.Controls.Add(selPanel);
            // The panel covers the top of the form, where the alignment row and offset controls
            // also sit. Sending it to the back keeps those controls in front and clickable.
            selPanel.SendToBack();
            this.Text = "风道偏心";
            this.ClientSize = new Size(320, 140);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.AcceptButton = ok;
            this.CancelButton = cancel;
        }

        private void OnOk(object sender, EventArgs e)
        {
            // Ordered like the texts array, so button i gives styles[i]; only one button of the
            // group can be checked.
            ConnectDuctStyle[] styles = { ConnectDuctStyle.DuctCenter, ConnectDuctStyle.DuctTop, ConnectDuctStyle.DuctBottom, ConnectDuctStyle.DuctLine };
            for (int i = 0; i < m_rdoAlign.Length; i++)
            {
                if (m_rdoAlign[i].Checked)
                {
                    alignmentType = styles[i].ToString();
                }
            }
            isUserDate = m_chkUserData.Checked;
            double mm = 0;
            // Text that does not parse (in the current culture) leaves 0, giving no offset.
            double.TryParse(m_tbHeight.Text, out mm);
            // 304.8 mm per foot, so an entry of 100 mm becomes about 0.328 ft.
            height = mm / 304.8;
            nselType = m_rdoArea.Checked ? 2 : 1;
        }
    }
}
