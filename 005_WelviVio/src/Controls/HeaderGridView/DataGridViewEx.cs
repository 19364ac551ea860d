namespace WelviVio.Controls.HeaderGridView
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Grid that WelviVio.Controls.DataGridViewEx builds on; the designer settings of the header grid
    /// (titles, header and footer lines, merged columns) are kept, and its rows export to a file Excel opens.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
        {
        }

        public DataGridViewEx(IContainer container) : this()
        {
            container?.Add(this);
        }

        public bool AutoFit { get; set; }
        public int ColumnDeep { get; set; } = 1;
        public List<string> Header { get; set; }
        public List<string> Footer { get; set; }
        public List<string> MergeColumnNames { get; set; }
        public List<string> MergeRowColumn { get; set; }
        public bool ShowRowNumber { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Asks for a file and writes the visible columns' headers and cells to it, comma separated.
        /// </summary>
        public void ExportExcel()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV|*.csv", FileName = Title ?? Name })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                List<DataGridViewColumn> columns = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
                StringBuilder text = new StringBuilder();
                text.AppendLine(string.Join(",", columns.Select(c => Cell(c.HeaderText))));
                foreach (DataGridViewRow row in Rows)
                {
                    text.AppendLine(string.Join(",", columns.Select(c => Cell(row.Cells[c.Index].FormattedValue?.ToString()))));
                }
                File.WriteAllText(dialog.FileName, text.ToString(), Encoding.UTF8);
            }
        }

        private static string Cell(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }
    }
}
