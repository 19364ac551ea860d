/*
 * A checkbox column whose cell template is the disableable checkbox cell, so the grid clones that
 * cell for each new row.
 */
using System.Windows.Forms;

namespace PrisaLin
{
    /// <summary>
    /// 禁用选择的列
    /// </summary>
    public class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewDisableCheckBoxColumn()
            : base()
        {
            this.CellTemplate = new DataGridViewDisableCheckBoxCell();
        }
    }
}
