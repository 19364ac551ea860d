/*
 * Extends ListView in Details view so that Buttons and Labels can sit on top of sub-item cells.
 * AddControlToSubItem records each control with its item, column and dock style in a list and adds
 * it as a child control. On every WM_PAINT, WndProc reads the column display order from the native
 * control, computes each cell's rectangle from it, and applies the dock style. It hides any
 * control whose cell is at or under the header. The two cell classes are sub-items that each carry
 * the control to be placed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.LIB.HYControls.HYListView
{
    /// <summary>
    /// ListView 绘制事件处理
    /// 参考网址：http://msdn.microsoft.com/zh-cn/library/76x020af(VS.80).aspx
    /// 参考网址：http://msdn.microsoft.com/zh-cn/library/system.windows.forms.listview(VS.80).aspx
    /// 参考网址：http://msdn.microsoft.com/zh-cn/library/76w278d4(VS.80).aspx
    /// </summary>
    public class HYListView : ListView
    {
        /// <summary>
        /// Native message IDs: one asks the list for its column display order, the other is the
        /// paint message that WndProc intercepts.
        /// </summary>
        private const int LVM_GETCOLUMNORDERARRAY = 0x103B;
        private const int WM_PAINT = 0x0F;

        // 存储控件列表
        private System.Collections.ArrayList _arraylistControls;
        // 必需的设计器变量
        private System.ComponentModel.IContainer components;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 构造函数
        /// </summary>
        public HYListView()
        {
            // The list is created before anything else, so WndProc never meets a null list.
            _arraylistControls = new ArrayList();
            InitializeComponent();

            // OwnerDraw is turned on, but the draw overrides set DrawDefault, so the system still
            // renders headers and rows.
            this.OwnerDraw = true;	// 是否进行自绘
            this.FullRowSelect = true;	// 是否整行选取
            this.View = View.Details;	// 显示方式
            this.MultiSelect = false;	// 是否可以多选
        }

        /// <summary>
        /// 绘制子项内容
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            base.OnDrawSubItem(e);
        }

        /// <summary>
        /// 绘制一行
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            // Set after the base call so the default rendering is used even if a DrawItem
            // subscriber left it false.
            e.DrawDefault = true;
        }

        /// <summary>
        /// 绘制标题
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);
            e.DrawDefault = true;
        }

        /// <summary>
        /// 添加控件到指定子项位置
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="subitem"></param>
        /// <param name="Dock"></param>
        public void AddControlToSubItem(int col, int row, HYListViewButtonCell subitem, DockStyle Dock)
        {
            // Only the upper bounds are checked here; the row must already exist so its
            // ListViewItem can be stored.
            if (col >= this.Columns.Count || row >= this.Items.Count)
                throw new ArgumentOutOfRangeException();

            ItemPlacement itemplacement;

            // The control's position is later looked up through _Item and Column, not Row, so it
            // follows its item wherever that item is displayed.
            itemplacement.ControlToPlace = subitem.Btn;
            itemplacement.Column = col;
            itemplacement.Row = row;
            itemplacement.Dock = Dock;
            itemplacement._Item = this.Items[row];
            _arraylistControls.Add(itemplacement);
            // These starting bounds come from the sub-item; the next WM_PAINT replaces them with
            // the computed cell rectangle.
            subitem.Btn.Bounds = subitem.Bounds;
            this.Controls.Add(subitem.Btn);
        }

        /// <summary>
        /// 添加控件到指定子项位置
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="subitem"></param>
        /// <param name="Dock"></param>
        public void AddControlToSubItem(int col, int row, HYListViewLabelCell subitem, DockStyle Dock)
        {
            if (col >= this.Columns.Count || row >= this.Items.Count)
                throw new ArgumentOutOfRangeException();

            ItemPlacement itemplacement;

            itemplacement.ControlToPlace = subitem.Lbl;
            itemplacement.Column = col;
            itemplacement.Row = row;
            itemplacement.Dock = Dock;
            itemplacement._Item = this.Items[row];
            _arraylistControls.Add(itemplacement);
            subitem.Lbl.Bounds = subitem.Bounds;
            this.Controls.Add(subitem.Lbl);
        }

        /// <summary>
        /// 获取标题列的顺序
        /// </summary>
        /// <returns></returns>
        protected int[] GetColumnOrder()
        {
            // Allocates one int per column in unmanaged memory and passes the column count as
            // wParam; the native list fills the buffer with column indexes in display order. A
            // zero result means failure: the buffer is freed and null is returned. Otherwise the
            // buffer is copied and then freed.
            IntPtr lParam = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)) * this.Columns.Count);
            IntPtr res = SendMessage(this.Handle, LVM_GETCOLUMNORDERARRAY, new IntPtr(this.Columns.Count), lParam);
            if (res.ToInt32() == 0)		// Something went wrong
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(lParam);
                return null;
            }
            int[] order = new int[this.Columns.Count];
            System.Runtime.InteropServices.Marshal.Copy(lParam, order, 0, this.Columns.Count);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(lParam);
            return order;
        }

        /// <summary>
        /// 获取Item的子项的边界
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="SubItem"></param>
        /// <returns></returns>
        protected Rectangle GetSubItemBounds(ListViewItem Item, int SubItem)
        {
            Rectangle subItemRect = Rectangle.Empty;

            if (Item == null)
            {
                throw new ArgumentNullException("Item");
            }

            // The display order differs from Columns when the user drags headers, so widths are
            // summed in display order.
            int[] order = GetColumnOrder();		// Get the order of the columns
            if (order == null)					// Something went wrong?
                return subItemRect;

            if (SubItem >= order.Length)
                throw new IndexOutOfRangeException("SubItem " + SubItem + " out of range");

            // Retrieve the bounds of the entire Item.
            Rectangle rect = Item.GetBounds(ItemBoundsPortion.Entire);

            // Start at the left of the Item and add the widths of the
            // columns displayed before the specified sub-item.
            int offset = rect.Left;

            // Calculate the bounds of the specified sub-item.
            int index;
            // Adds the widths of the columns shown before the target. Example: order {2,0,1},
            // widths 50/60/70 for columns 0/1/2, SubItem 0. Column 2 is passed and adds 70, so the
            // cell starts at rect.Left + 70 and is 50 wide.
            for (index = 0; index < order.Length; index++)
            {
                ColumnHeader col = this.Columns[order[index]];
                if (col.Index == SubItem)
                    break;
                offset += col.Width;
            }
            subItemRect = new Rectangle(
                offset,
                rect.Top,
                this.Columns[order[index]].Width,
                rect.Height);

            return subItemRect;
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_PAINT:
                    // Controls are repositioned before base.WndProc paints, so they move together
                    // with scrolling and column resizing.
                    if (this.View == View.Details)
                    {
                        foreach (ItemPlacement itemplacement in _arraylistControls)
                        {
                            Rectangle rcControl = GetSubItemBounds(itemplacement._Item, itemplacement.Column);

                            // 当表头可见时，同时该子项的上部范围小于表头的高度时(即子项被表头遮挡时)
                            if (this.HeaderStyle != ColumnHeaderStyle.None && rcControl.Top < this.Font.Height)
                            {
                                itemplacement.ControlToPlace.Visible = false;
                            }
                            else
                            {
                                itemplacement.ControlToPlace.Visible = true;
                                // Top keeps the control's height at the top of the cell, and Left
                                // keeps its width at the cell's left edge. Bottom shifts the
                                // control down by cell height minus control height, for example 20
                                // − 16 = 4. Right does the same horizontally. None keeps the
                                // control's own size at the cell's top-left corner, and Fill uses
                                // the whole cell.
                                switch (itemplacement.Dock)
                                {
                                    case DockStyle.Top: rcControl.Height = itemplacement.ControlToPlace.Height; break;
                                    case DockStyle.Left: rcControl.Width = itemplacement.ControlToPlace.Width; break;
                                    case DockStyle.Bottom:
                                        rcControl.Offset(0, rcControl.Height - itemplacement.ControlToPlace.Height);
                                        rcControl.Height = itemplacement.ControlToPlace.Height;
                                        break;
                                    case DockStyle.Right:
                                        rcControl.Offset(rcControl.Width - itemplacement.ControlToPlace.Width, 0);
                                        rcControl.Width = itemplacement.ControlToPlace.Width;
                                        break;
                                    case DockStyle.None: rcControl.Size = itemplacement.ControlToPlace.Size; break;
                                    case DockStyle.Fill: break;
                                }
                                itemplacement.ControlToPlace.Bounds = rcControl;
                            }
                        }
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// 子项中放置的控件信息
        /// </summary>
        private struct ItemPlacement
        {
            /// <summary>
            /// ItemPlacement is a value type, so the list stores a boxed copy; changing these
            /// fields later does not reach the stored entry. ControlToPlace itself is a reference,
            /// so setting its Visible and Bounds in WndProc does reach the real control.
            /// </summary>
            public Control ControlToPlace;
            public int Column;
            public int Row;
            public DockStyle Dock;
            public ListViewItem _Item;
        }
    }

    /// <summary>
    /// Sub-item that creates and carries a Button; AddControlToSubItem copies this sub-item's
    /// Bounds to the button and hosts it in the list.
    /// </summary>
    public class HYListViewButtonCell : System.Windows.Forms.ListViewItem.ListViewSubItem
    {
        System.Windows.Forms.Button Btn_cell = new System.Windows.Forms.Button();
        public HYListViewButtonCell()
        {
        }
        public System.Windows.Forms.Button Btn
        {
            get { return Btn_cell; }
            set { Btn_cell = value; }
        }
    }

    /// <summary>
    /// Same as the button cell but carries a Label, placed through the label overload of
    /// AddControlToSubItem.
    /// </summary>
    public class HYListViewLabelCell : System.Windows.Forms.ListViewItem.ListViewSubItem
    {
        System.Windows.Forms.Label Lbl_cell = new System.Windows.Forms.Label();
        public HYListViewLabelCell()
        {
        }

        public System.Windows.Forms.Label Lbl
        {
            get { return Lbl_cell; }
            set { Lbl_cell = value; }
        }
    }
}
