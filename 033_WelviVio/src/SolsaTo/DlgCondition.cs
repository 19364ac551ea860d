/*
 * Filters the rows of the grid it is handed: on OK, a row stays visible when any of its formatted
 * cell texts contains the trimmed entry, the others are hidden, and the dialog closes with OK.
 * Cancel leaves the grid as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolsaTo
{
    /// <summary>
    /// Opening conditions of the create-opening list: only the rows with a cell holding the text stay shown
    /// (an empty text shows all).
    /// </summary>
    public class DlgCondition : Form
    {
        private readonly DataGridView m_grid;
        private readonly TextBox m_txtCondition = new TextBox();

        public DlgCondition(DataGridView grid)
        {
            m_grid = grid;
            Text = "开洞条件";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 80);
            Controls.Add(new Label { Text = "包含", Bounds = new Rectangle(10, 13, 40, 20) });
            m_txtCondition.SetBounds(55, 10, 235, 22);
            Button btnOk = new Button { Text = "确定", Bounds = new Rectangle(130, 45, 75, 25) };
            btnOk.Click += BtnOk_Click;
            Button btnCancel = new Button { Text = "取消", Bounds = new Rectangle(215, 45, 75, 25), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { m_txtCondition, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            string condition = m_txtCondition.Text.Trim();
            // A bound grid throws when the row at the currency manager's position is hidden, so
            // binding is suspended for the loop and resumed after it; an unbound grid has no
            // manager and skips both calls.
            CurrencyManager manager = m_grid.DataSource == null ? null : (CurrencyManager)m_grid.BindingContext[m_grid.DataSource];
            manager?.SuspendBinding();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                // The trailing new-row placeholder keeps its visibility.
                if (row.IsNewRow)
                {
                    continue;
                }
                // This starts true only for an empty condition; otherwise one matching cell is
                // enough. Matching is case-sensitive, so "dn50" does not match "DN50".
                bool show = condition.Length == 0;
                foreach (DataGridViewCell cell in row.Cells)
                {
                    show |= Convert.ToString(cell.FormattedValue).Contains(condition);
                }
                row.Visible = show;
            }
            manager?.ResumeBinding();
            DialogResult = DialogResult.OK;
        }
    }
}
