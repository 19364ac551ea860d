/*
 * A DataGridView subclass that gives every instance the same look and behaviour when it is built:
 * blue grid lines, banded rows, whole-row selection, and rows that only code can add, delete or
 * resize. Helper methods clear rows, remove the selected rows, and select a row by object or
 * index, moving the current cell to its first cell, starting an edit and scrolling it into view.
 * AddNewRow builds on SelectRow. GetCellText and SetCellValue reach a cell by row and column
 * through GetCell. The colours are static fields, so every grid shares one set.
 */
namespace WelviVio.Controls
{
	public class HYGridView : System.Windows.Forms.DataGridView
	{
        static System.Drawing.Color gridLineColor = System.Drawing.Color.FromArgb(79, 129, 189);
        static System.Drawing.Color alternatingRowColor = System.Drawing.Color.FromArgb(219, 229, 241);
        /// <summary>
        /// The grid never applies this colour to its own cells; callers read it through the
        /// EditableColor property.
        /// </summary>
        static System.Drawing.Color editableColor = System.Drawing.Color.FromArgb(255, 255, 200);
        static System.Drawing.Color rowColor = System.Drawing.Color.White;

		public HYGridView()
		{
			// Styling runs in the constructor, so callers start from these settings and can
			// override any of them afterwards.
			InitColor();
		}

        /// <summary>
        /// 全局默认的可编辑表格颜色
        /// </summary>
        public static System.Drawing.Color EditableColor
        {
            get
            {
                return editableColor;
            }
        }

        public void SaveColumnState()
        {
        }

        /// <summary>
        /// 删除所有行
        /// </summary>
        public void DeleteAllRows()
        {
            // Rows are removed from the last index down, so the indices still to be visited do not
            // shift. Clear then runs on a collection that is already empty.
            for (int i = this.Rows.Count - 1; i > -1; i--)
            {
                this.Rows.RemoveAt(i);
            }
            this.Rows.Clear();
        }

        /// <summary>
        /// 删除所选定的行
        /// </summary>
        public void DeleteSelectedRows()
        {
            // Each removed row also drops out of SelectedRows, so walking from the end keeps the
            // indices still to be visited valid.
            for (int i = SelectedRows.Count - 1; i > -1; i--)
            {
                this.Rows.Remove(SelectedRows[i]);
            }
        }

        /// <summary>
        /// 选择并进入可编辑状态
        /// </summary>
        /// <param name="rowToSelect"></param>
        /// <returns></returns>
        public bool SelectRow(System.Windows.Forms.DataGridViewRow rowToSelect)
        {
            // Clears the earlier selection so that only rowToSelect stays selected.
            foreach (System.Windows.Forms.DataGridViewRow i in SelectedRows)
            {
                i.Selected = false;
            }

            rowToSelect.Selected = true;
            // Cells[0] assumes the grid has at least one column. BeginEdit(true) opens the editor
            // with all of its text selected.
            CurrentCell = rowToSelect.Cells[0];
            BeginEdit(true);
            if (!rowToSelect.Displayed)
            {
                // A row that is off screen becomes the first visible scrolling row.
                FirstDisplayedScrollingRowIndex = rowToSelect.Index;
            }

            return true;
        }

        /// <summary>
        /// 添加新行
        /// </summary>
        public int AddNewRow()
        {
            // Rows.Add() appends one empty row and returns its index. Users cannot add rows, so no
            // new-row placeholder sits after it.
            int rowIndex = this.Rows.Add();
            SelectRow(rowIndex);
            return rowIndex;
        }

        /// <summary>
        /// 选择并进入可编辑状态
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public bool SelectRow(int rowIndex)
        {
            // Rows[rowIndex] throws for an index outside the row range.
            return SelectRow(Rows[rowIndex]);
        }

        /// <summary>
        /// 获取指定单元格的文本
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public string GetCellText(int row, int col)
        {
            System.Windows.Forms.DataGridViewCell cell = this.GetCell(row, col);
            // A missing cell and a cell with a null Value both give an empty string.
            return ((cell == null) || (cell.Value == null)) ? string.Empty : cell.GetText();
        }

        /// <summary>
        /// 设置单元格值
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="newValue"></param>
        public void SetCellValue(int row, int col, double newValue)
        {
            System.Windows.Forms.DataGridViewCell cell = this.GetCell(row, col);
            // A missing cell is skipped without an error.
            if (cell == null) return;
            cell.SetValue(newValue, 3);
        }

        void InitColor()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            alternatingStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            alternatingStyle.BackColor = alternatingRowColor;
            this.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.BackgroundColor = System.Drawing.SystemColors.Window;
            this.ColumnHeadersHeight = 32;
            this.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            // Editing starts only on a keystroke or F2, which is why SelectRow calls BeginEdit
            // itself.
            this.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystrokeOrF2;
            this.GridColor = gridLineColor;
            this.Location = new System.Drawing.Point(0, 0);
            // The control name comes from the shared string lookup.
            this.Name = Resources2.StringLookup.pS9mSF1wMN(2440);
            this.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            rowStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowStyle.BackColor = rowColor;

            this.RowsDefaultCellStyle = rowStyle;
            this.RowTemplate.Height = 24;
            this.RowHeadersWidth = 32;
            // Clicking any cell selects the whole row, and that fills the SelectedRows collection
            // used by DeleteSelectedRows.
            this.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ShowRowErrors = false;
        }
	}
}
