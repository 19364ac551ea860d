/*
 * A read-only text box column whose cell template is a DataGridViewGroupCell. The CellTemplate
 * setter throws InvalidCastException for any non-null template of another type, so cells built
 * from the template stay group cells.
 */
using System;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    public class DataGridViewGroupColumn : DataGridViewTextBoxColumn
    {
		public DataGridViewGroupColumn()
        {
            this.CellTemplate = new DataGridViewGroupCell();
            this.ReadOnly = true;
        }

        public override DataGridViewCell CellTemplate
        {
			get
            {
                return base.CellTemplate;
            }
            set
            {
                // Ensure that the cell used for the template is a DataGridViewGroupCell.
                if (value != null &&
                    !(value is DataGridViewGroupCell))
                {
                    throw new InvalidCastException("类型必须为 ClenarderCell 或者派生类 dassign");
                }
                // A null template passes through to the base setter unchecked.
                base.CellTemplate = value;
            }
        } 
    }
}
