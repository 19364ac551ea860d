/*
 * A number-only text box that DataGridView hosts while a numeric cell is being edited. Every text
 * change is parsed and tested against the MostValue range. Accepted text marks the control as
 * changed, tells the grid the cell is dirty and is stored as the last valid text. Rejected text is
 * replaced by the last valid text. The IDataGridViewEditingControl members store the grid and row
 * the grid assigns, return the raw text as the formatted value, and copy the cell's font, colours
 * and alignment onto the box.
 */
using System;

namespace WelviVio.Controls
{

    /// <summary>
    /// 表格中数字控件的编辑控件
    /// </summary>
    public class HYGridViewNumbericEditingControl : HYTextBox, System.Windows.Forms.IDataGridViewEditingControl
    {
        #region 属性和变量定义

        /// <summary>
        /// Filled in by the grid through EditingControlRowIndex and EditingControlDataGridView.
        /// </summary>
        protected int rowIndex;
        protected System.Windows.Forms.DataGridView dataGridView;
        protected bool valueChanged;
        /// <summary>
        /// Text put back when a new entry fails the range test.
        /// </summary>
        string lastValidText;
        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        public HYGridViewNumbericEditingControl()
            : base()
        {
            // Keeps the hosted box out of the form's tab order.
            this.TabStop = false;
            // Starts from the same looked-up text that the cell shows for an empty value.
            lastValidText = Resources2.StringLookup.pS9mSF1wMN(282);
            this.IsNumber = InputSelection.number;
        }


        /// <summary>
        /// 当输入的文本改变之后，检查是否满足单元格的输入条件。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            double value = 0;
            // TryParse leaves value at 0 when it fails, so text such as "abc" or an empty box is
            // tested as 0.
            double.TryParse(this.Text, out value);
            // For example, with a range that admits 0, clearing the box passes the test and the
            // empty text becomes the new last valid text.
            if (MostValue.Test(value))
            {
                OnValueChanged();
                return;
            }

            // Setting Text runs this method again with text that passed when it was stored, so the
            // nested call normally accepts it and stops there.
            this.Text = lastValidText;
        }

        /// <summary>
        /// 值改变时
        /// </summary>
        private void OnValueChanged()
        {
            // Let the DataGridView know about the value change
            valueChanged = true;
            // Relies on the grid having set EditingControlDataGridView first. Marking the cell
            // dirty makes the grid commit the text when the edit ends.
            dataGridView.NotifyCurrentCellDirty(true);
            lastValidText = this.Text;
        }

        /// <summary>
        /// 转换横向对齐样式
        /// </summary>
        /// <param name="dataGridViewContentAlignment"></param>
        /// <returns></returns>
        static System.Windows.Forms.HorizontalAlignment ConvertAlignmentToHorizontalAlignment(
            System.Windows.Forms.DataGridViewContentAlignment dataGridViewContentAlignment)
        {
            // Left, centre and right are mapped by column position. Any other value, such as
            // NotSet, falls through to Left.
            switch (dataGridViewContentAlignment)
            {
                case System.Windows.Forms.DataGridViewContentAlignment.TopLeft:
                case System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft:
                case System.Windows.Forms.DataGridViewContentAlignment.BottomLeft:
                    return System.Windows.Forms.HorizontalAlignment.Left;

                case System.Windows.Forms.DataGridViewContentAlignment.TopCenter:
                case System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter:
                case System.Windows.Forms.DataGridViewContentAlignment.BottomCenter:
                    return System.Windows.Forms.HorizontalAlignment.Center;

                case System.Windows.Forms.DataGridViewContentAlignment.TopRight:
                case System.Windows.Forms.DataGridViewContentAlignment.MiddleRight:
                case System.Windows.Forms.DataGridViewContentAlignment.BottomRight:
                    return System.Windows.Forms.HorizontalAlignment.Right;
            }

            return System.Windows.Forms.HorizontalAlignment.Left;
        }

        #region 接口实现

        /// <summary>
        /// 输入控件
        /// </summary>
        public System.Windows.Forms.Cursor EditingPanelCursor
        {
            get { return System.Windows.Forms.Cursors.IBeam; }
        }

        /// <summary>
        /// 表格控件
        /// </summary>
        public System.Windows.Forms.DataGridView EditingControlDataGridView
        {

            get { return dataGridView; }

            set { dataGridView = value; }

        }

        /// <summary>
        /// 输入文本格式化
        /// </summary>
        public Object EditingControlFormattedValue
        {
            get
            {
                return this.Text;
            }

            set
            {
                // Calls ToString on the value, so null is not accepted. It marks the cell dirty
                // even when the text is the same as before.
                this.Text = value.ToString();
                OnValueChanged();
            }
        }

        /// <summary>
        /// 重新捕捉交易值改变时
        /// </summary>
        public virtual bool RepositionEditingControlOnValueChange
        {
            // The grid does not move or resize the control when its value changes.
            get { return false; }
        }

        /// <summary>
        /// 行号
        /// </summary>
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
        /// 标记值是否改变
        /// </summary>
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

        /// <summary>
        /// DataGridView获取单元格格式化值
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public virtual object GetEditingControlFormattedValue(System.Windows.Forms.DataGridViewDataErrorContexts context)
        {
            // Returns the raw text for every context and leaves it to the grid to turn that into
            // the cell's value.
            return this.Text;
        }

        /// <summary>
        /// 检查是否接受键盘输入
        /// </summary>
        /// <param name="keyData"></param>
        /// <param name="dataGridViewWantsInputKey"></param>
        /// <returns></returns>
        public bool EditingControlWantsInputKey(System.Windows.Forms.Keys keyData, bool dataGridViewWantsInputKey)
        {
            // The box takes a key only when the grid does not claim it, so keys the grid wants go
            // to the grid.
            return !dataGridViewWantsInputKey;
        }

        /// <summary>
        /// 准备修改
        /// </summary>
        /// <param name="selectAll"></param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
            {
                this.SelectAll();
                return;
            }

            this.SelectionStart = this.ToString().Length;
        }

        /// <summary>
        /// 改变表格样式
        /// </summary>
        /// <param name="dataGridViewCellStyle"></param>
        public void ApplyCellStyleToEditingControl(System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Copies the cell style so the editor looks the same as the cell it covers.
            this.Font = dataGridViewCellStyle.Font;
            this.ForeColor = dataGridViewCellStyle.ForeColor;
            this.BackColor = dataGridViewCellStyle.BackColor;
            TextAlign = ConvertAlignmentToHorizontalAlignment(dataGridViewCellStyle.Alignment);
        }

        #endregion
    }
}
