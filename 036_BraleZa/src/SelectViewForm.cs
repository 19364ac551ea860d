/*
 * Lists the given view names with the first one preselected. OK or a double-click copies the
 * list's selected index into SelectIndex and closes with OK, so callers should read SelectIndex
 * only after an OK result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// Choice among several views of the same level (no part held it): SelectIndex is the chosen
    /// name's place in the list after OK.
    /// </summary>
    public class SelectViewForm : Form
    {
        private readonly ListBox m_viewList;

        /// <summary>
        /// This stays 0 until OK or a double-click sets it. After Cancel it still reads 0, so the
        /// dialog result has to be checked; with an empty list, OK sets it to -1.
        /// </summary>
        public int SelectIndex { get; private set; }

        public SelectViewForm(List<string> viewNames)
        {
            Text = "选择视图";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(260, 240);
            m_viewList = new ListBox { Location = new Point(12, 12), Size = new Size(236, 180) };
            m_viewList.Items.AddRange(viewNames.ToArray());
            // Setting index 0 on an empty ListBox would throw, so an empty list gets -1 instead.
            m_viewList.SelectedIndex = viewNames.Count > 0 ? 0 : -1;
            Button ok = new Button { Text = "确定", Location = new Point(92, 204), Width = 75, DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "取消", Location = new Point(173, 204), Width = 75, DialogResult = DialogResult.Cancel };
            ok.Click += (sender, e) => SelectIndex = m_viewList.SelectedIndex;
            // The double-click sets DialogResult itself because it does not go through the OK
            // button.
            m_viewList.DoubleClick += (sender, e) => { SelectIndex = m_viewList.SelectedIndex; DialogResult = DialogResult.OK; };
            Controls.Add(m_viewList);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
