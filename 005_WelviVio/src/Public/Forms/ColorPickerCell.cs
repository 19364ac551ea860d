namespace WelviVio.Public.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using LaMarvin.Windows.Forms;
	using WelviVio.Public.Forms.Design;

    /// <summary>
    /// A .NET Windows Forms DataGridViewCell that uses the
    /// ColorPicker control to provide a way to select or 
    /// edit a color value.
    /// </summary>
	public class ColorPickerCell : System.Windows.Forms.DataGridViewTextBoxCell
	{
        /// <summary>
        /// Holds the last editing control attached to this cell; it is set each time editing
        /// starts.
        /// </summary>
        private ColorPicker colorPicker;

        /// <summary>
        /// Creates a new ColorPickerCell
        /// </summary>
		public ColorPickerCell()
		{
			IXsdOsBNOoBY4hfmGA4.L64ModBgfql6vduk9eM.Ej63Ks6zwT2qm();
		}

        /// <summary>
        /// Sets initial editing values.
        /// </summary>
        /// <param name="rowIndex">The row index.</param>
        /// <param name="initialFormattedValue">The initial values.</param>
        /// <param name="dataGridViewCellStyle">mina stila celle.</param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Set the value of the editing control to the current cell value.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            //On initilisera editingcontrollen
            CColorPicker editor = DataGridView.EditingControl as CColorPicker;
            // The grid creates the editing control from EditType, so this cast is expected to
            // yield the CColorPicker that the grid is hosting.
            colorPicker = editor;

            // The picker keeps its current color unless the cell holds a Color. This covers a null
            // value and a value of any other type.
            if ((this.Value != null) && (this.Value.GetType() == typeof(System.Drawing.Color)))
			{								
				editor.Color = (System.Drawing.Color)this.Value;
			}
		}

        /// <summary>
        /// Gets the type of the cell's editing control.
        /// </summary>
        /// <inheritdoc />
        public override Type EditType
        {
            get
            {
                // Return the type of the editing control that ColorPickerCell uses.
                return typeof(CColorPicker);
            }
        }

        /// <summary>
        /// Gets the data type of the cell's value.
        /// </summary>
        /// <inheritdoc />
        public override Type ValueType
        {
            get
            {
                // Return the type of the value that ColorPickerCell contains.
                return typeof(Color);
            }
        }

        /// <summary>
        /// Gets the default new row value.
        /// </summary>
        //
        // Use the Color.White color as the default color for a new row.
        // You could have a constant, random, or last-selected color as a default.
        /// <inheritdoc />
        public override object DefaultNewRowValue
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Handles the cell paint event.
        /// </summary>
        /// <inheritdoc />
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The cell's background may need repainting if the previous value was
            // deleted or made null.
            formattedValue = null;
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value,
                formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // Get the display layout rectangles.
            Rectangle pictureDisplayRect = new Rectangle();
            RectangleF textDisplayRect = new RectangleF();
            // Both rectangles are filled from the cell bounds. The swatch and the text must use
            // the same layout here as in GetDisplayLayout.
            GetDisplayLayout(cellBounds, ref pictureDisplayRect, ref textDisplayRect);

            // The swatch, its frame and the name are drawn only when the grid asks for the
            // background part.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                SolidBrush cellBackground;
                // A value that is not a Color is painted as an empty swatch in the cell's own back
                // color.
                if ((value != null) && (value.GetType() == typeof(System.Drawing.Color)))
                {
                    cellBackground = new SolidBrush(((Color)value));
                }
                else
                {
                    cellBackground = new SolidBrush(cellStyle.BackColor);
                }
                graphics.FillRectangle(cellBackground, pictureDisplayRect);

                graphics.DrawRectangle(Pens.Black, pictureDisplayRect);
                // Text is drawn only for Color values. For known colors Name gives a name such as
                // "Red"; for other colors it gives the ARGB hex digits.
                if (value is Color)
                {
                    Color colorvalue = ((Color)value);
                    graphics.DrawString(colorvalue.Name.ToString(), cellStyle.Font,
                        Brushes.Black, textDisplayRect);
                }
                // The brush is created on every paint, so it is disposed here to release the GDI
                // handle.
                cellBackground.Dispose();
            }
        }

        /// <summary>
        /// Parses a formatted value.
        /// </summary>
        /// <inheritdoc />
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            int result;
            // Text made only of hex digits, such as "FF0000", is prefixed with a fixed string
            // before the base conversion. Names such as "Red" fail this parse and are passed on
            // unchanged.
            if (int.TryParse(formattedValue.ToString(),System.Globalization.NumberStyles.HexNumber,null,out result))
            {
                return base.ParseFormattedValue(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(7194) + formattedValue.ToString(), cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
            
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);            
        }

        /// <summary>
        /// Gets the dimensions of the cell
        /// </summary>
        /// <param name="CellRect">The rectangle to draw the cell in.</param>
        /// <param name="colorBoxRect">the rectangle to draw the colorbox in.</param>
        /// <param name="textBoxRect">The rectangle to draw the text box in.</param>
        protected virtual void GetDisplayLayout(Rectangle CellRect, ref Rectangle colorBoxRect, ref RectangleF textBoxRect)
		{
            // Example: a 100x22 cell at (10,20) gives a 25x18 swatch at (12,21). The text then
            // spans from left 42 to right 108, and from top 23 to bottom 39.
            colorBoxRect.X = CellRect.X + 2;
            colorBoxRect.Y = CellRect.Y + 1;
            // The swatch width is fixed at 25 pixels whatever the cell width, and its height is
            // the cell height minus 4.
            colorBoxRect.Size = new Size(25, CellRect.Height - 4);
            textBoxRect = RectangleF.FromLTRB(colorBoxRect.X + colorBoxRect.Width + 5, colorBoxRect.Y + 2, CellRect.X + CellRect.Width - 2, colorBoxRect.Y + colorBoxRect.Height);			
		}
	}
}
