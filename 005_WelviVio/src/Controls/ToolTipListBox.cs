/*
 * A ListBox that shows the hovered item's text as a tooltip and resets it only when the pointer
 * moves onto a different item.
 */
namespace WelviVio.Controls
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class ToolTipListBox : ListBox
    {
        private ToolTip toolTip;
        /// <summary>
        /// Index of the item the tooltip was last set for, or -1 for none; it keeps the tooltip
        /// from being reset on every move over the same item.
        /// </summary>
        private int lastIndex;

        /// <summary>
        /// Win32 imports: GetDC and ReleaseDC get and free a window's device context, and
        /// GetTextExtentPoint32 fills SIZE with a string's pixel extent.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern int GetTextExtentPoint32(IntPtr hdc, string str, int len, ref SIZE size);
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        public ToolTipListBox()
        {
            this.lastIndex = -1;
            this.toolTip = new ToolTip();
            // The tooltip appears after 1000 ms of hovering and hides after 2000 ms.
            this.toolTip.InitialDelay = 1000;
            this.toolTip.AutoPopDelay = 2000;
            this.toolTip.Active = true;
        }

        private void SetToolTipText(string text)
        {
            this.toolTip.SetToolTip(this, text);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int hoverIndex = base.IndexFromPoint(e.Location);
            // IndexFromPoint gives -1 when the pointer is over no item. The tooltip is then
            // cleared and the index forgotten, so re-entering the same item shows the tooltip
            // again.
            if (hoverIndex == -1)
            {
                this.lastIndex = -1;
                this.SetToolTipText("");
            }
            else if (hoverIndex != this.lastIndex)
            {
                this.lastIndex = hoverIndex;
                string itemText = base.GetItemText(base.Items[hoverIndex]);
                this.SetToolTipText(itemText);
            }
        }

        /// <summary>
        /// Sequential layout matches the native SIZE struct, where cx is the width and cy the
        /// height.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SIZE
        {
            public int cx;
            public int cy;
        }
    }
}
