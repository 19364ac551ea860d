namespace TelviNex
{
  /// <summary>
  /// Values must match the Win32 message numbers exactly, since incoming Message.Msg values are
  /// compared against them; renumbering a member silently stops that event from being recognised.
  /// </summary>
  public enum WindowMessage
  {
    WM_DESTROY = 2,
    WM_SIZE = 5,
    WM_ERASEBKGND = 20, // 0x00000014
    WM_KEYDOWN = 256, // 0x00000100
    WM_KEYUP = 257, // 0x00000101
    WM_KILLFOCUS = 8,
    WM_LBUTTONDBLCLK = 515, // 0x00000203
    WM_LBUTTONDOWN = 513, // 0x00000201
    WM_LBUTTONUP = 514, // 0x00000202
    WM_MOUSEWHEEL = 522, // 0x0000020A
    WM_MOUSEMOVE = 512, // 0x00000200
    WM_PAINT = 15,
    WM_RBUTTONDBLCLK = 518, // 0x00000206
    WM_RBUTTONDOWN = 516, // 0x00000204
    WM_RBUTTONUP = 517, // 0x00000205
    WM_SETFOCUS = 7,
    WM_SETCURSOR = 32, // 0x00000020
    WM_WINDOWPOSCHANGING = 70, // 0x00000046
    WM_WINDOWPOSCHANGED = 71, // 0x00000047
    /// <summary>
    /// The MDI codes form a contiguous range from 544 to 553; WM_MDISETMENU (560) sits outside it.
    /// </summary>
    WM_MDICREATE = 544, // 0x00000220
    WM_MDIDESTROY = 545, // 0x00000221
    WM_MDIACTIVATE = 546, // 0x00000222
    WM_MDIRESTORE = 547, // 0x00000223
    WM_MDINEXT = 548, // 0x00000224
    WM_MDIMAXIMIZE = 549, // 0x00000225
    WM_MDITILE = 550, // 0x00000226
    WM_MDICASCADE = 551, // 0x00000227
    WM_MDIICONARRANGE = 552, // 0x00000228
    WM_MDIGETACTIVE = 553, // 0x00000229
    WM_MDISETMENU = 560, // 0x00000230
    WM_NCACTIVATE = 134, // 0x00000086
  }
}
