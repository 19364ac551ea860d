/*
 * A "..." button that sits over the right edge of a DataGridView cell as an IHYInplaceControl.
 * MoveToCell binds it to a cell and shows it. OnHide, also run when focus leaves, may write an
 * integer back to that cell, then hides and unbinds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.Controls
{
    /// <summary>
    /// 按鈕
    /// </summary>
    public class HYInplaceButton : Button, IHYInplaceControl
    {
        /// <summary>
        /// Set to true in the constructor and never changed here; it gates the write-back in
        /// OnHide.
        /// </summary>
        private bool mDoUpdateCellValue;

        private DataGridViewCell parentCell;

        /// <summary>
        /// 頭函數
        /// </summary>
        public HYInplaceButton()
        {
            mDoUpdateCellValue = true;
            ParentCell = null;
            this.MinimumSize = new System.Drawing.Size(16, 16);
            this.Text = "...";
        }

        public DataGridViewCell ParentCell
        {
            get
            {
                return parentCell;
            }
            protected set
            {
                parentCell = value;
            }
        }

        public void MoveToCell(DataGridViewCell cell)
        {
            // 父單元格
            this.ParentCell = cell;
            // 獲取單元格顯示位置
            Rectangle cellRect = cell.GetDisplayRectangle();
            this.Height = cellRect.Height;
            System.Drawing.Point point = cellRect.Location;
            // Aligns the button's right edge with the cell's. A cell at X=100 with width 80 and a
            // button 25 wide puts the button at X=155.
            point.X = point.X + cellRect.Width - this.Width;
            this.Location = point;
            this.Visible = true;
        }

        public void OnHide()
        {
            if (this.mDoUpdateCellValue)
            {
                int res;
                // With the default "..." text TryParse fails, so the cell is written only when
                // Text holds an integer.
                if (int.TryParse(this.Text, out res) && !(this.ParentCell == null))
                {
                    this.ParentCell.Value = res;
                }
            }
            this.Hide();
            // Cleared after hiding, so a later OnHide without a new MoveToCell writes to no cell.
            this.ParentCell = null;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            this.OnHide();
        }

        bool IHYInplaceControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        bool IHYInplaceControl.Focus()
        {
            return base.Focus();
        }
    }
}
