/*
 * A text box laid over a grid cell to edit a number in place. By default it accepts positive whole
 * numbers, and IsInteger switches both the input rule and the save path to decimals. MoveToCell
 * places the box on the cell, offset by the grid's location, then loads the text, shows the box
 * and focuses it. Enter or leaving calls OnHide, which writes the parsed value only if a key was
 * pressed, then resets the flag, hides the box and forgets the cell. Escape hides the box without
 * saving.
 */
using System;
using System.Windows.Forms;
using Placement;

namespace WelviVio.Controls
{
    public class HYInplaceTextBox : HYTextBox, IHYInplaceControl
    {
        /// <summary>
        /// isNumber holds the IsInteger flag. modified becomes true on any key other than Enter or
        /// Escape.
        /// </summary>
        bool modified = false, isNumber = true;
        System.Windows.Forms.DataGridViewCell _parentCell;

        #region 构造函数
        public HYInplaceTextBox()
            : base()
        {
            isNumber = true;
            _parentCell = null;
            // Defaults to number-only input, whole numbers and positive values.
            this.IsNumber = InputSelection.number;
            this.IsInt = NumberType.integer;
            this.IsPositive = SymbolSelect.positive;
        }
        #endregion

        /// <summary>
        /// 表明该编辑框中作为输入内容的数值是否为整数，如果不是整数则为小数
        /// </summary>
        public bool IsInteger
        {
            get
            {
                return isNumber;
            }
            set
            {
                // Keeps the flag and the base IsInt setting in step, so input rule and save path
                // match.
                isNumber = value;
                IsInt = isNumber ? NumberType.integer : NumberType.floatigPoint;
            }
        }

        /// <summary>
        /// 当前编辑的表格单元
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
            // The cell rectangle is relative to the grid, and adding the grid's Location moves it
            // into the coordinates of the grid's container. A grid at (10,20) with a cell at
            // (50,30) puts the box at (60,50).
            System.Drawing.Point dataGridViewCoord = cell.DataGridView.Location;

            System.Drawing.Rectangle rect = cell.GetDisplayRectangle();
            //将编辑框放到grid的指定位置：指定单元格的位置。
            rect.Offset(dataGridViewCoord);
            PlacementHelper.PlaceControl(this, rect);
            this.Text = cell.GetText();
            this.SelectAll();
            this.Visible = true;
            this.Focus();
        }

        /// <summary>
        /// 编辑框失去焦点 自动隐藏
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            OnHide();
        }

        public void OnHide()
        {
            // With no cell, nothing is saved and the box is not hidden.
            if (ParentCell == null)
                return;

            //保存更改后的单元格的数据
            if (modified)
            {
                // Integer mode stores an int. Otherwise a double is stored through SetValue with
                // 3, the same call HYGridView.SetCellValue makes. Text that fails to parse is
                // dropped.
                if (IsInteger)
                {
                    int v = 0;
                    if (int.TryParse(this.Text, out v))
                    {
                        ParentCell.Value = v;
                    }
                }
                else
                {
                    double d = 0;
                    if (double.TryParse(this.Text, out d))
                    {
                        ParentCell.SetValue(d, 3);
                    }
                }
            }
            // The flag is reset so the next cell starts out unchanged.
            modified = false;
            this.Hide();
            ParentCell = null;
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
                    // Hides the box without OnHide, so ParentCell stays set and nothing is
                    // written.
                    modified = false;
                    this.Visible = false;
                    break;

                default:
                    modified = true;
                    break;
            }
        }

        #region IHYInplaceControl 成员

        /// <summary>
        /// 是否显示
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

        /// <summary>
        /// 获取焦点
        /// </summary>
        /// <returns></returns>
        bool IHYInplaceControl.Focus()
        {
            return this.Focus();
        }

        #endregion
    }
}
