/*
 * Adapts the ColorPicker control to act as the in-place editor for a DataGridView cell by
 * implementing IDataGridViewEditingControl. The grid sets the owning grid and row index through
 * the interface properties and reads the chosen color back as its name. When focus leaves the
 * control, the shared valueChanged flag is set and the grid is told the current cell is dirty.
 */
namespace WelviVio.Public.Forms.Design
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using LaMarvin.Windows.Forms;

    internal class CColorPicker : ColorPicker, IDataGridViewEditingControl
	{
        DataGridView dataGridView;
        bool valueChanged = false;
        int rowIndex;

		public CColorPicker()
			: base()
		{
			IXsdOsBNOoBY4hfmGA4.L64ModBgfql6vduk9eM.Ej63Ks6zwT2qm();
		}

        public Object EditingControlFormattedValue
		{
			get
			{
				return this;
			}
			set
			{
				// Not implemented
				this.Color = Color.Pink;
			}
		}

        /// <summary>
        /// Returns the color's Name, such as "White" for Color.White, as the text the grid parses
        /// back into the cell value.
        /// </summary>
        public Object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return this.Color.Name;
		}

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style)
		{
			this.Font = style.Font;
		}

        public int EditingControlRowIndex
		{
			get
			{
                return rowIndex;
			}
			set
			{
                rowIndex = value;
			}
		}

        /// <summary>
        /// Arrow, page, Home and End keys always stay with the picker; any other key goes to the
        /// control only when the grid does not claim it.
        /// </summary>
        public bool EditingControlWantsInputKey(Keys key, Boolean dataGridViewWantsInputKey)
		{
			switch (key & Keys.KeyCode)
			{
				case Keys.PageUp:
				case Keys.PageDown:
				case Keys.Up:
				case Keys.Down:
				case Keys.Right:
				case Keys.Left:
				case Keys.Home:
				case Keys.End:
					return true;
				default:
					return !dataGridViewWantsInputKey;
			}
		}

        public void PrepareEditingControlForEdit(bool selectAll)
		{
            
		}

        public bool RepositionEditingControlOnValueChange
		{
			get
			{
				return false;
			}
		}

        public DataGridView EditingControlDataGridView
		{
			get
			{
                return dataGridView;
			}
			set
			{
                dataGridView = value;

			}
		}

        public bool EditingControlValueChanged
		{
			get
			{
                return valueChanged;
			}
			set
			{
                valueChanged = value;
			}
		}

        public Cursor EditingPanelCursor
		{
			get
			{
				return base.Cursor;
			}
		}


        protected virtual void NotifyDataGridViewOfValueChange()
		{
            valueChanged = true;
            if (dataGridView != null)
            {
                dataGridView.NotifyCurrentCellDirty(true);
            }
		}


        /// <summary>
        /// Leaving the control always marks the value as changed, even if the color was not
        /// altered, so the grid treats the current cell as dirty.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            NotifyDataGridViewOfValueChange();
        }
    }
}
