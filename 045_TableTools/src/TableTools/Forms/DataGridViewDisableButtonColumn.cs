using System.Drawing;
using System.Windows.Forms;

namespace TableTools.Forms
{
    /// <summary>
    /// A button column whose cells can be turned off (its class was not shipped; written from the material
    /// table form, which uses it): a cell that is not Enabled is drawn as a greyed button.
    /// </summary>
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn()
        {
            // Rows the grid adds are cloned from this template, so they get this cell type.
            CellTemplate = new DataGridViewDisableButtonCell();
        }
    }

    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public DataGridViewDisableButtonCell()
        {
            // Cells start enabled and draw as normal buttons.
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public override object Clone()
        {
            var cell = (DataGridViewDisableButtonCell)base.Clone();
            // Enabled is copied explicitly so that copies of a disabled cell stay disabled.
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Enabled changes only the drawing; nothing here stops clicks on a disabled cell.
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            using (var background = new SolidBrush(cellStyle.BackColor))
                graphics.FillRectangle(background, cellBounds);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            // The button is inset 2 pixels on each side, so a 100 x 22 cell gives a 96 x 18
            // button.
            Rectangle button = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
            ControlPaint.DrawButton(graphics, button, ButtonState.Inactive);
            if (formattedValue is string text)
                TextRenderer.DrawText(graphics, text, DataGridView.Font, button, SystemColors.GrayText);
        }
    }
}
