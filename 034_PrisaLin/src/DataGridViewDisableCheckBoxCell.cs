/*
 * A checkbox cell that can be greyed out on its own. When Enabled is false, Paint draws the
 * requested background and border itself, then draws a disabled mixed-state checkbox glyph centred
 * in the cell. It then returns without calling the base painter, so the cell's real checked value
 * is never shown. When Enabled is true, the normal checkbox painting runs unchanged. Clone carries
 * Enabled across, so copies made from a column's cell template keep the setting.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PrisaLin
{
    /// <summary>
    /// 通过状态选择单元格类
    /// </summary>
    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        public bool Enabled { get; set; }

        public override object Clone()
        {
            var o = (DataGridViewDisableCheckBoxCell)base.Clone();
            // base.Clone builds the copy through its constructor, which sets Enabled to true, so
            // without this line every clone would come back enabled.
            o.Enabled = this.Enabled;
            return o;
        }

        public DataGridViewDisableCheckBoxCell()
            : base()
        {
            this.Enabled = true;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!Enabled)
            {
                // Each part is painted only when its flag is set in paintParts, the same way the
                // base painter honours the grid's request.
                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    SolidBrush cellBackground = new SolidBrush(cellStyle.BackColor);
                    graphics.FillRectangle(cellBackground, cellBounds);
                    cellBackground.Dispose();
                }
                if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                {
                    PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }

                var state = CheckBoxState.MixedDisabled;// 灰色方框;
                Size glyphSize = CheckBoxRenderer.GetGlyphSize(graphics, state);
                var glyphLocation = new Point(cellBounds.X, cellBounds.Y);
                // This centres the glyph; for example, a 60-pixel-wide cell and a 13-pixel glyph
                // give X = cellBounds.X + 23.
                glyphLocation.X += (cellBounds.Width - glyphSize.Width) / 2;
                glyphLocation.Y += (cellBounds.Height - glyphSize.Height) / 2;

                CheckBoxRenderer.DrawCheckBox(graphics, glyphLocation, state);
                // Returning here skips base.Paint, so the stored value is not drawn over the grey
                // glyph.
                return;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }
}
