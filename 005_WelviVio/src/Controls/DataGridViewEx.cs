/*
 * Extends the header grid view in two ways: it paints 1-based row numbers into the row headers
 * after each row is drawn, and it lets DataGridViewComboBoxColumnEx columns accept typed text.
 * When such a column's style is not DropDownList, the editing ComboBox takes that style and gets a
 * Leave handler. On leave, that handler adds the typed text to the column's Items if it is new and
 * writes it into the current cell. ShowRowHeaderNumbers switches the numbering on and off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WelviVio.Controls.HeaderGridView;

namespace WelviVio.Controls
{
    /// <summary>
    /// 自定义的DataGridView控件
    /// </summary>
    public class DataGridViewEx : WelviVio.Controls.HeaderGridView.DataGridViewEx
    { 
        private bool showRowHeaderNumbers;
        [DefaultValue(true)]
        [Description("是否显示行号")]
        public bool ShowRowHeaderNumbers
        {
            get
            {
                return showRowHeaderNumbers;
            }
            set
            {
                // Invalidate only queues a repaint, so the new value stored below is already in
                // place when RowPostPaint runs again.
                if (showRowHeaderNumbers != value)
                {
                    this.Invalidate();
                }
                showRowHeaderNumbers = value;
            }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
		public DataGridViewEx()
        {
            this.showRowHeaderNumbers = true;
            // 修改行号显示
            this.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.DataGridViewEx_RowPostPaint);
        }

        // Handler for DataGridView.EditingControlShowing event:
		protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            // Get a reference to the ComboBox control:
            if ((this.CurrentCell != null) && (this.CurrentCell.OwningColumn) is DataGridViewComboBoxColumnEx)
            {
                DataGridViewComboBoxColumnEx comboboxColumn = ((this.CurrentCell.OwningColumn) as DataGridViewComboBoxColumnEx);
                if (comboboxColumn.DropDownStyle != ComboBoxStyle.DropDownList)
                {
                    ComboBox comboBox = (e.Control) as ComboBox;
                    comboBox.DropDownStyle = comboboxColumn.DropDownStyle;
                    // ComboBox_Leave removes this subscription again, so each editing session adds
                    // one handler and drops it when focus leaves.
                    comboBox.Leave += new EventHandler(ComboBox_Leave);
                }
            }
            base.OnEditingControlShowing(e);
        }

        // 组合框触发的事件
		void ComboBox_Leave(object sender, EventArgs e)
        {
            ComboBox ss = (sender as ComboBox);
            // Unsubscribe first, because the grid reuses its editing control and handlers would
            // otherwise pile up across edits.
            ss.Leave -= new EventHandler(ComboBox_Leave);
            if ((this.CurrentCell != null) && (this.CurrentCell.OwningColumn) is DataGridViewComboBoxColumnEx)
            {

                // 设置当前列
                if (!(this.CurrentCell.OwningColumn as DataGridViewComboBoxColumnEx).Items.Contains(ss.Text))
                    (this.CurrentCell.OwningColumn as DataGridViewComboBoxColumnEx).Items.Add(ss.Text);
                // The text was added to Items just above, so the value written here is always one
                // of the column's items.
                this.CurrentCell.Value = ss.Text;
            }
        }

        /// <summary>
        /// 绘制左侧行的标识
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void DataGridViewEx_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if (showRowHeaderNumbers)
            {
                // 绘制行号
                string rowIdx = (e.RowIndex + 1).ToString();
                System.Drawing.Brush b = System.Drawing.Brushes.Black;
                // Example: with RowHeadersWidth 41, a row at X 0 and Y 50, and RowIndex 2, the
                // text "3" is drawn at x 41/2-4 = 16 (integer division) and y 54.
                e.Graphics.DrawString(rowIdx, this.DefaultCellStyle.Font, b, this.RowHeadersWidth / 2 - 4+e.RowBounds.Location.X, e.RowBounds.Location.Y + 4);
            }
        }
    }
}
