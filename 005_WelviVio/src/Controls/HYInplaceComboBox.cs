/*
 * A combo box laid over a grid cell to edit it in place. MoveToCell records the cell, places the
 * box on the cell's display rectangle, loads the cell text, then shows and focuses the box. Enter
 * or leaving the box calls OnHide, which writes the text to the cell if something changed and the
 * text parses as an integer, then hides the box and forgets the cell. Escape clears the changed
 * flag and hides the box without going through OnHide.
 */
using System;
using System.Windows.Forms;
using Placement;

namespace WelviVio.Controls
{
    public class HYInplaceComboBox : HYComboBox, IHYInplaceControl
    {
        /// <summary>
        /// The constructor sets this to true, so the first OnHide after creation writes even if
        /// nothing was typed.
        /// </summary>
        bool modified = false;
        /// <summary>
        /// The cell being edited. OnHide sets it back to null.
        /// </summary>
        System.Windows.Forms.DataGridViewCell _parentCell;

        public HYInplaceComboBox()
            : base()
        {
            modified = true;
            _parentCell = null;
            this.MinimumSize = new System.Drawing.Size(10, 16);
            // Choosing an item counts as a change, just as typing does.
            cmbSelectedChanged += new SelectedIndexChanged(InComboBox_SelectedIndexChanged);
        }

        /// <summary>
        /// 当前单元格
        /// </summary>
        public System.Windows.Forms.DataGridViewCell ParentCell
        {
            get { return _parentCell; }
            protected set { _parentCell = value; }
        }

        /// <summary>
        /// 将编辑框移动到给定的单元格上。若编辑框为隐藏状态则将它显示出来。
        /// </summary>
        /// <param name="cell">需要编辑的单元格.</param>
        public void MoveToCell(System.Windows.Forms.DataGridViewCell cell)
        {
            ParentCell = cell;
            System.Drawing.Rectangle rect = cell.GetDisplayRectangle();
            // The rectangle is used as given, without the grid-location offset that
            // HYInplaceTextBox adds.
            PlacementHelper.PlaceControl(this, rect);
            this.Text = cell.GetText();
            this.SelectAll();
            this.Visible = true;
            this.Focus();
        }

        public void OnHide()
        {
            //保存更改后的单元格的数据
            if (modified)
            {
                int v = 0;
                // Only integer text is stored. Text such as "1.5" leaves the cell unchanged and
                // gives no error.
                if (int.TryParse(this.Text, out v) && ParentCell != null)
                {
                    ParentCell.Value = v;
                }
            }
            this.Hide();
            // Clearing the cell stops a later hide from writing to it. Here only Escape sets the
            // changed flag back to false.
            ParentCell = null;
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            OnHide();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            switch (System.Convert.ToInt32(e.KeyChar))
            {
                case 13: //回车
                    OnHide();
                    break;

                case 27: //取消
                    // Hides the box without calling OnHide, so ParentCell stays set.
                    modified = false;
                    this.Visible = false;
                    break;

                default:
                    modified = true;
                    break;
            }
        }

        private void InComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            modified = true;
        }

        #region IHYInplaceControl 成员

        /// <summary>
        /// Explicit interface members pass straight through to the control's own Visible and Focus.
        /// </summary>
        bool IHYInplaceControl.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        bool IHYInplaceControl.Focus()
        {
            return this.Focus();
        }

        #endregion
    }
}
