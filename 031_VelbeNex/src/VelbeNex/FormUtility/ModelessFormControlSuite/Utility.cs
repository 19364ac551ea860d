/*
 * Declares user32 imports and provides SendEscToHandle, which sends a message to the given window
 * and then simulates an Escape key press followed by its release.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace VelbeNex.FormUtility.ModelessFormControlSuite
{
	public static class Utility
	{

		[DllImport("user32.dll", EntryPoint = "SendMessageA")]
		public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "keybd_event")]
		public static extern void keybd_event(
				   byte bVk,//虚拟键值
				   byte bScan,//0
				   int dwFlags,//选项标志
				   int dwExtraInfo//0
				   );

		public static void SendEscToHandle(IWin32Window inputHandle)
		{
			int WM_CHAR = 0x0007;

			SendMessage(inputHandle.Handle, WM_CHAR, IntPtr.Zero, IntPtr.Zero);
			byte VK_ESCAPE = (byte)27;
			int KEYEVENTF_EXTENDEDKEY = 0;
			int KEYEVENTF_KEYUP = 2;
			// keybd_event injects system-wide input, so the key goes to the window that has focus,
			// not necessarily inputHandle.
			keybd_event(VK_ESCAPE, 0, KEYEVENTF_EXTENDEDKEY, 0);
			keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
		}
	}
}
