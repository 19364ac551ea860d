/*
 * A numeric cell and a matching column for DataGridView. The column holds three settings:
 * whole-number only, positive only, and a MostValue range. Each setter changes the stored field,
 * the column's cell template (which new rows copy) and the matching cell in every existing row,
 * and it does nothing when the value is unchanged. When a cell enters edit mode, the grid creates
 * the control named by EditType, HYGridViewNumbericEditingControl. InitializeEditingControl then
 * copies the owning column's settings into that control and loads the cell value as its text. The
 * column's CellTemplate must already hold a HYGridViewNumbericCell before any of the setters run.
 */
namespace WelviVio.Controls
{
    /// <summary>
    /// 表格中的数字文本框控件
    /// </summary>
    public class HYGridViewNumbericCell : System.Windows.Forms.DataGridViewTextBoxCell
    {
        /// <summary>
        /// 标记是否为整数
        /// </summary>
        public bool IsInt { get; set; }

        /// <summary>
        /// 标记是否为正数
        /// </summary>
        public bool IsPositive { get; set; }

        /// <summary>
        /// 取值范围
        /// </summary>
        public MostValue ValueRange { get; set; }

        public HYGridViewNumbericCell()
            : base()
        {
            // Each new cell starts with a range built from (0, 0), so the property is set before
            // any column copies its own range in.
            ValueRange = new MostValue(0, 0);
        }

        /// <summary>
        /// 初始化一个单元格
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="initialFormattedValue"></param>
        /// <param name="dataGridViewCellStyle"></param>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            // The grid creates the editing control from the type that EditType returns, so here it
            // is the numeric editing control.
            HYGridViewNumbericEditingControl numEditingControl = this.DataGridView.EditingControl as HYGridViewNumbericEditingControl;

            System.Windows.Forms.DataGridViewColumn numberCol = this.OwningColumn;
            // Settings are read from the owning column, not from this cell's own properties. Under
            // any other column type the editing control keeps whatever settings it already has.
            if (numberCol is HYGridViewNumbericColumn)
            {
                HYGridViewNumbericColumn hyNumberCol = numberCol as HYGridViewNumbericColumn;
                
                // The column's booleans are turned into the editing control's NumberType and
                // SymbolSelect values.
                numEditingControl.IsInt = hyNumberCol.IsInt ? NumberType.integer : NumberType.floatigPoint;
                numEditingControl.IsPositive = hyNumberCol.IsPositive ? SymbolSelect.positive : SymbolSelect.all;
                numEditingControl.MostValue = hyNumberCol.ValueRange;
                // A null or empty value shows a fixed looked-up text. The editing control's
                // constructor uses the same text as its starting last valid text.
                numEditingControl.Text = this.Value == null || "" == this.Value.ToString() ? Resources2.StringLookup.pS9mSF1wMN(282) : this.Value.ToString();
            }
        }

        /// <summary>
        /// 控件类型
        /// </summary>
        public override System.Type EditType
        {
            get { return typeof(HYGridViewNumbericEditingControl); }
        }

        /// <summary>
        /// 是否为真
        /// </summary>
        /// <param name="tri"></param>
        /// <returns></returns>
        protected static bool BoolFromTri(System.Windows.Forms.DataGridViewTriState tri)
        {
            // Only True gives true. False and NotSet both give false.
            return tri == System.Windows.Forms.DataGridViewTriState.True;
        }
    }
    /// <summary>
    /// 表格中的数字文本框控件列名
    /// </summary>
    public class HYGridViewNumbericColumn : System.Windows.Forms.DataGridViewColumn
    {
        /// <summary>
        /// Backing fields for the three settings. The setters compare against them so they do no
        /// work when the value is unchanged.
        /// </summary>
        bool isInt;
        bool isPositive;
        MostValue valueRange;


        /// <summary>
        /// 获取和保存一个数字文本框控件的模板
        /// </summary>
        public override System.Windows.Forms.DataGridViewCell CellTemplate
        {
            get
            {
                return base.CellTemplate;
            }
            set
            {
                // A non-null value is accepted only if HYGridViewNumbericCell can be assigned to
                // its runtime type, such as a plain HYGridViewNumbericCell. Any other type throws
                // InvalidCastException with a looked-up message.
                if ((value != null) && !value.GetType().IsAssignableFrom(typeof(HYGridViewNumbericCell)))
                {
                    throw new System.InvalidCastException(Resources2.StringLookup.pS9mSF1wMN(2472));
                }

                base.CellTemplate = value;
            }
        }

        /// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // base.Clone copies the standard column state. The three custom settings are set
            // through their setters, so the clone's template is updated as well.
            HYGridViewNumbericColumn column = (HYGridViewNumbericColumn)base.Clone();
            column.IsInt = this.IsInt;
            column.IsPositive = this.IsPositive;
            column.ValueRange = this.ValueRange;

            return column;
        }

        /// <summary>
        /// 是否为整
        /// </summary>
        public bool IsInt
        {
            get
            {
                return isInt;
            }

            set
            {
                // After an actual change the template is updated so rows added later get the new
                // value, and then the loop updates the cells already in the grid.
                if (isInt != value)
                {
                    isInt = value;
                    (this.CellTemplate as HYGridViewNumbericCell).IsInt = value;

                    //刷新所有列
                    if (this.DataGridView != null && this.DataGridView.Rows != null)
                    {
                        int count = this.DataGridView.Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // SharedRow reads the row without forcing it to be unshared. A cell on
                            // a shared row is common to every row that shares it, so one
                            // assignment covers all of them.
                            System.Windows.Forms.DataGridViewCell cell = this.DataGridView.Rows.SharedRow(i).Cells[this.Index];
                            // Cells in this column that are not numeric cells are left alone.
                            if (cell is HYGridViewNumbericCell)
                            {
                                (cell as HYGridViewNumbericCell).IsInt = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 是否为正数
        /// </summary>
        public virtual bool IsPositive
        {
            get
            {
                return isPositive;
            }

            set
            {
                if (isPositive != value)
                {
                    isPositive = value;
                    (this.CellTemplate as HYGridViewNumbericCell).IsPositive = value;

                    //刷新所有列
                    if (this.DataGridView != null && this.DataGridView.Rows != null)
                    {
                        int count = this.DataGridView.Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            System.Windows.Forms.DataGridViewCell cell = this.DataGridView.Rows.SharedRow(i).Cells[this.Index];
                            if (cell is HYGridViewNumbericCell)
                            {
                                (cell as HYGridViewNumbericCell).IsPositive = value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 取值范围
        /// </summary>
        public MostValue ValueRange
        {
            get
            {
                return valueRange;
            }
            set
            {
                // The same check-then-update steps as IsInt, applied to the range object.
                if (valueRange != value)
                {
                    valueRange = value;
                    (this.CellTemplate as HYGridViewNumbericCell).ValueRange = value;

                    //刷新所有列
                    if (this.DataGridView != null && this.DataGridView.Rows != null)
                    {
                        int count = this.DataGridView.Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            System.Windows.Forms.DataGridViewCell cell = this.DataGridView.Rows.SharedRow(i).Cells[this.Index];
                            if (cell is HYGridViewNumbericCell)
                            {
                                (cell as HYGridViewNumbericCell).ValueRange = value;
                            }
                        }
                    }
                }
            }
        }
        private static System.Windows.Forms.DataGridViewTriState BoolToTri(bool value)
        {
            // Maps true to True and false to False. NotSet is never produced.
            return value ? System.Windows.Forms.DataGridViewTriState.True : System.Windows.Forms.DataGridViewTriState.False;
        }
    }
}
