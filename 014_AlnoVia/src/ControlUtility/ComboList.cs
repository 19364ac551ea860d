/*
 * Builds a WPF drop-down of grouped entries from one list of BmpInfo rows, where a bold title row
 * with an icon heads its plain specification rows. Add puts a specification at the end of its
 * type's group, creating the title first when the type is new, then sets the list as the combo's
 * items source. Selecting a title moves the selection down one row, and selecting a specification
 * raises OnComboboxSelectionChanged with its text. The text and index accessors read and set that
 * same selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Drawing;


namespace AlnoVia.ControlUtility
{
    /// <summary>
    /// 自定义事件参数
    /// </summary>
    public class MyControlEventArgs : EventArgs
    {
        private string m_Name;
        public MyControlEventArgs(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
    }

    /// <summary>
    /// 下拉列表控件。
    /// <para>带树状结构图标。</para>
    /// </summary>
    public partial class ComboList : System.Windows.Controls.UserControl
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Rows in display order: each title is followed by its specifications until the next
        /// title.
        /// </summary>
        private List<BmpInfo> bmpInfos;
        public delegate void MyControlEventHandler(object sender, MyControlEventArgs args);
        //定义一个事件
        public event MyControlEventHandler OnComboboxSelectionChanged;

        public ComboList()
        {
            bmpInfos = new List<BmpInfo>();
            InitializeComponent();
        }

        /// <summary>
        /// 添加项(类型不存在时，先添加为组标题)。
        /// </summary>
        public void Add(string type, string specification, Bitmap bmp)
        {
            // Position just after the type's last row, or -1 when no title with that name exists
            // yet.
            int index = FindFirstLatterIndex(type);
            if (-1 != index)
            {
                BmpInfo bmpInfo = new BmpInfo();
                bmpInfo.CatalogName = specification;
                bmpInfo.BmpFile = null;
                bmpInfo.BmpHeight = 28;
                bmpInfo.BmpWidth = 0;
                bmpInfo.FontSize = 13;
                bmpInfo.FontWeight = "Normal";
                bmpInfo.IsType = false;
                // Inserting before the next title keeps the row inside its group: with [A, a1, B,
                // b1], adding to A gives index 2, so the row lands between a1 and B.
                bmpInfos.Insert(index, bmpInfo);
            }
            else//为标题
            {
                // The bitmap is used only for a new title; for an existing type it is ignored.
                BitmapSource bmpFile = Bitmap2BitmapSource(bmp);
                BmpInfo bmpInfo = new BmpInfo();
                bmpInfo.CatalogName = type;
                bmpInfo.BmpFile = bmpFile;
                bmpInfo.BmpHeight = 36;
                bmpInfo.BmpWidth = 36;
                bmpInfo.FontSize = 14;
                bmpInfo.FontWeight = "Bold";
                bmpInfo.IsType = true;
                bmpInfos.Add(bmpInfo);

                BmpInfo bmpInfo1 = new BmpInfo();
                bmpInfo1.CatalogName = specification;
                bmpInfo1.BmpFile = null;
                bmpInfo1.BmpHeight = 28;
                bmpInfo1.BmpWidth = 0;
                bmpInfo1.FontSize = 13;
                bmpInfo1.FontWeight = "Normal";
                bmpInfo1.IsType = false;
                bmpInfos.Add(bmpInfo1);
            }

            cmbType.ItemsSource = bmpInfos;
        }

        public void SetSelectedIndex(int index)
        {
            cmbType.SelectedIndex = index;
        }

        public int GetSelectedIndex()
        {
            return cmbType.SelectedIndex;
        }

        /// <summary>
        /// Matches the first row whose text equals the argument, title or specification. With no
        /// match it selects index 1, which is the first title's first specification when the rows
        /// came from Add.
        /// </summary>
        public void SetCurrentText(string text)
        {
            foreach (BmpInfo bmp in bmpInfos)
            {
                if (bmp.CatalogName == text)
                {
                    cmbType.SelectedItem = bmp;
                    return;
                }
            }
            cmbType.SelectedIndex = 1;
        }

        public string GetCurrentText()
        {
            var bmp = cmbType.SelectedItem as BmpInfo;

            return bmp.CatalogName;
        }

        /// <summary>
        /// Returns -1 for an empty list or an unknown type. If the type's group is the last one, it
        /// returns the row count, e.g. 4 for four rows, so Insert appends.
        /// </summary>
        private int FindFirstLatterIndex(string _value)
        {
            bool _find1 = false;
            int _i = -1;

            foreach (BmpInfo _bmpInfo in bmpInfos)
            {
                _i++;

                // Only the first matching title opens the group, and any later title ends it, even
                // one with the same name.
                if (!_find1 && _bmpInfo.IsType && _bmpInfo.CatalogName == _value)
                {
                    _find1 = true;
                }
                else if (_find1 && _bmpInfo.IsType)
                {
                    return _i;
                }
            }

            if (_find1)
            {
                return _i + 1;
            }
            return -1;
        }

        #region 下拉列表选中项改变事件

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox cmb = sender as System.Windows.Controls.ComboBox;
            BmpInfo bmpinfo = cmb.SelectedItem as BmpInfo;
            if (bmpinfo == null)
            {
                return;
            }
            if (bmpinfo.IsType)
            {
                // A title cannot stay selected. Moving to the next row re-enters this handler for
                // the first specification, which then raises the event; this call raises nothing.
                cmb.SelectedIndex += 1;
            }

            if (bmpinfo.IsType == false)
            {
                //新建一个MyControl事件参数对象
                MyControlEventArgs arg = new MyControlEventArgs(bmpinfo.CatalogName);
                //触发事件
                if (OnComboboxSelectionChanged != null)
                {
                    OnComboboxSelectionChanged(this, arg);
                }
            }
        }
        #endregion

        private BitmapSource Bitmap2BitmapSource(Bitmap bmp)
        {
            // GetHbitmap leaves the GDI handle to the caller, so it is freed with DeleteObject
            // once the BitmapSource is built.
            IntPtr _ptr = bmp.GetHbitmap();
            BitmapSource _bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                _ptr,
                IntPtr.Zero,
                Int32Rect.Empty,
                System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            DeleteObject(_ptr);

            return _bitmapSource;
        }
    }
}
