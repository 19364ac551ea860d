/*
 * Provides a borderless overlay form with no taskbar entry, whose background color is its
 * transparency key, so only strokes in other colors show. It also gathers the User32 and Gdi32
 * imports the program calls through NativeMethods. The constructor lays out the form first, then
 * sets the key, then reads the extended window value at index -20, ORs in two flag bits and writes
 * it back. NativeMethods holds no state: its structs and delegates only define the shapes the
 * imported functions exchange.
 */
using System.Windows.Forms;
using Win32Interop;

namespace TelviNex
{
    /// <summary>
    /// Overlay window whose look is fixed in InitializeComponent and whose extended window value is
    /// adjusted once, in the constructor.
    /// </summary>
    public class JigTransparentForm : Form
    {
        /// <summary>
        /// Stays null unless a component container is assigned, and Dispose only disposes it when
        /// it is set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public JigTransparentForm()
        {
            // Must run first so BackColor has its final value when it is copied into
            // TransparencyKey below.
            InitializeComponent();

            // Pixels painted in the background color are shown see-through, and mouse clicks on
            // them pass to the window below, so an empty form is invisible.
            TransparencyKey = BackColor;

            // Reading Handle creates the native window if it does not exist yet. Index -20 is read
            // first so that bits already set in that value are kept.
            uint exstyle = NativeMethods.GetWindowLong(Handle, -20);
            // The two bits are ORed onto the value just read rather than replacing it, so no
            // existing bit is cleared by the write.
            exstyle |= 0x00000020;
            exstyle |= 0x00080000;

            // The uint is widened into an IntPtr to match the IntPtr overload. The same index -20
            // is used, so the value read above is the one replaced.
            NativeMethods.SetWindowLong(Handle, -20, new System.IntPtr( exstyle));
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are disposed only on an explicit Dispose (disposing true), not from
            // a finalizer, and base.Dispose runs in both cases to release the window.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets a 20 by 20 client area with no border, control box, icon or taskbar entry, the No
        /// cursor and double buffering. SuspendLayout and ResumeLayout(false) apply these without
        /// forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // JigTransparentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(20, 20);
            this.ControlBox = false;
            this.Cursor = System.Windows.Forms.Cursors.No;
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "透明草图窗体";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
namespace Win32Interop
{
    /// <summary>
    /// Static P/Invoke declarations. EntryPoint names the native export, and overloads sharing one
    /// export differ only in how the managed arguments are marshaled.
    /// </summary>
    class NativeMethods
    {
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowPos")]
        public static extern bool SetWindowPos(System.IntPtr hWnd, System.IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetDC")]
        public static extern System.IntPtr GetDC(System.IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("Gdi32.dll", EntryPoint = "GetBkColor")]
        public static extern System.IntPtr GetBkColor(System.IntPtr hdc);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        public static extern System.IntPtr FindWindowEx([System.Runtime.InteropServices.In] System.IntPtr hWndParent, System.IntPtr hWndChildAfter, string className, string windowName);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern System.IntPtr FindWindow([System.Runtime.InteropServices.In] string className, string windowName);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetLastActivePopup")]
        public static extern System.IntPtr GetLastActivePopup(System.IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "AnyPopup")]
        public static extern System.IntPtr AnyPopup();

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetWindowText")]
        public static extern int GetWindowText(System.IntPtr hWnd, System.Text.StringBuilder text, int maxCount);
        /// <summary>
        /// Ansi marshaling resolves this to the A export and converts the string to the system code
        /// page, so characters outside that code page are lost.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowText", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int SetWindowText(System.IntPtr hWnd, string text);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ReleaseCapture")]
        public static extern System.IntPtr ReleaseCapture();
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetCapture")]
        public static extern System.IntPtr SetCapture(System.IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetFocus")]
        public static extern System.IntPtr SetFocus(System.IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "keybd_event")]
        public static extern void KeybdEvent(byte virtualKey, byte scanCode, int flags, int extraInfo);
        /// <summary>
        /// The callback delegate must stay referenced for the whole call. Returning false from it
        /// stops the enumeration early.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "EnumThreadWindows")]
        public static extern System.IntPtr EnumThreadWindows(System.IntPtr threadId, EnumWindowsProc callback, System.IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "EnumWindows")]
        public static extern System.IntPtr EnumWindows(EnumWindowsProc callback, System.IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "EnumChildWindows")]
        public static extern System.IntPtr EnumChildWindows(System.IntPtr hWndParent, EnumWindowsProc callback, System.IntPtr lParam);
        /// <summary>
        /// With SetLastError, a caller can read the native error code through
        /// Marshal.GetLastWin32Error when this returns 0.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetClassName", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int GetClassName(System.IntPtr hWnd, System.Text.StringBuilder className, int maxCount);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "WindowFromPoint")]
        public static extern System.IntPtr WindowFromPoint(System.Drawing.Point point);

        /// <summary>
        /// Fields follow the native RECT order, which is what GetWindowRect and GetClientRect fill.
        /// The width is Right minus Left; for example, Left 100 and Right 300 give 200.
        /// </summary>
        public struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [System.Runtime.InteropServices.DllImport("user32 ", EntryPoint = "GetKeyboardState")]
        public static extern int GetKeyboardState(byte[] keyState);
        [System.Runtime.InteropServices.DllImport("user32 ", EntryPoint = "ToAscii")]
        public static extern int ToAscii(int virtualKey, int scanCode, byte[] keyState, byte[] charBuffer, int flags);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "CallWindowProc", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr CallWindowProc(System.IntPtr prevWndFunc, System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ClientToScreen", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool ClientToScreen(System.IntPtr hWnd, ref System.Drawing.Point point);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ScreenToClient", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool ScreenToClient(System.IntPtr hWnd, ref System.Drawing.Point point);
        /// <summary>
        /// The IntPtr overload writes plain values such as style bits. The WndProc overload below
        /// replaces the window procedure, and its delegate must stay referenced while the window
        /// uses it, or the garbage collector can free it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLong", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr SetWindowLong(System.IntPtr hWnd, int index, System.IntPtr newLong);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLong", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr SetWindowLong(System.IntPtr hWnd, int index, WndProc newProc);
        /// <summary>
        /// SetWindowLongPtr is exported only by 64-bit User32, so these two imports can be called
        /// only from a 64-bit process.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLongPtr")]
        public static extern System.IntPtr SetWindowLongPtr(System.IntPtr hWnd, int index, System.IntPtr newLong);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetWindowLongPtr")]
        public static extern System.IntPtr SetWindowLongPtr(System.IntPtr hWnd, int index, WndProc newProc);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "CallWindowProc", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr CallWindowProc(System.IntPtr prevWndFunc, System.IntPtr hWnd, System.IntPtr msg, System.IntPtr wParam, System.IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "DefWindowProc")]
        public static extern System.IntPtr DefWindowProc(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessageA(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.Text.StringBuilder text);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SendMessage(System.IntPtr hWnd, uint msg, System.IntPtr wParam, System.IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetWindowRect")]
        public static extern int GetWindowRect(System.IntPtr hWnd, out NativeRect rect);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetClientRect")]
        public static extern int GetClientRect(System.IntPtr hWnd, out NativeRect rect);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "BeginPaint", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr BeginPaint(System.IntPtr hWnd, ref PaintStruct paint);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "EndPaint", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool EndPaint(System.IntPtr hWnd, ref PaintStruct paint);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "UpdateWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr UpdateWindow(System.IntPtr hWnd);

        /// <summary>
        /// Returned as uint so that flag bits can be ORed onto it without sign extension.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "GetWindowLong", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern uint GetWindowLong(System.IntPtr hWnd, int index);
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SetActiveWindow", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern System.IntPtr SetActiveWindow(System.IntPtr hWnd);
        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SetLayeredWindowAttributes", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SetLayeredWindowAttributes(System.IntPtr hWnd, int colorKey, int alpha, int flags);

        /// <summary>
        /// The layout matches the native paint structure. paintRect's four ints are filled in
        /// native order left, top, right, bottom, so its Width and Height hold the right and bottom
        /// edges. The eight Reserved ints cover the 32-byte reserved block.
        /// </summary>
        public struct PaintStruct
        {
            public System.IntPtr hdc;
            public int erase;
            public System.Drawing.Rectangle paintRect;
            public int restore;
            public int incUpdate;
            public int Reserved1;
            public int Reserved2;
            public int Reserved3;
            public int Reserved4;
            public int Reserved5;
            public int Reserved6;
            public int Reserved7;
            public int Reserved8;
        }

        /// <summary>
        /// Return true to continue the enumeration and false to stop it. lParam arrives unchanged
        /// from the enumerating call.
        /// </summary>
        public delegate bool EnumWindowsProc(System.IntPtr hwnd, System.IntPtr lParam);
        /// <summary>
        /// Signature for a replacement window procedure. Messages it does not handle can be
        /// forwarded with CallWindowProc to the previous procedure.
        /// </summary>
        public delegate System.IntPtr WndProc(System.IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);
    }
}
