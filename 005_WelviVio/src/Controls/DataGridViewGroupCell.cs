using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    /// <summary>
    /// Cell of DataGridViewGroupColumn: cells next to each other in the column that hold the same
    /// value are drawn as one group, with the text only in the first cell and no border between
    /// them.
    /// </summary>
    public class DataGridViewGroupCell : DataGridViewTextBoxCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue,
            string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // A cell that repeats the value above it keeps its background but draws no text.
            if (this.SameValueAs(rowIndex - 1, value))
            {
                formattedValue = null;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        public override DataGridViewAdvancedBorderStyle AdjustCellBorderStyle(
            DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStyleInput,
            DataGridViewAdvancedBorderStyle dataGridViewAdvancedBorderStylePlaceholder,
            bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded,
            bool isFirstDisplayedColumn, bool isFirstDisplayedRow)
        {
            DataGridViewAdvancedBorderStyle style = base.AdjustCellBorderStyle(dataGridViewAdvancedBorderStyleInput,
                dataGridViewAdvancedBorderStylePlaceholder, singleVerticalBorderAdded, singleHorizontalBorderAdded,
                isFirstDisplayedColumn, isFirstDisplayedRow);
            // The line under a cell is left out while the next cell carries on its group.
            if (this.RowIndex >= 0 && this.SameValueAs(this.RowIndex + 1, this.Value))
            {
                style.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            }
            return style;
        }

        /// <summary>
        /// Whether the cell of this column in the given row holds the same non-empty value.
        /// </summary>
        private bool SameValueAs(int rowIndex, object value)
        {
            if (this.DataGridView == null || rowIndex < 0 || rowIndex >= this.DataGridView.RowCount
                || value == null || value == DBNull.Value || value.ToString().Length == 0)
            {
                return false;
            }
            object other = this.DataGridView.Rows[rowIndex].Cells[this.ColumnIndex].Value;
            return other != null && value.ToString() == other.ToString();
        }
    }
}
