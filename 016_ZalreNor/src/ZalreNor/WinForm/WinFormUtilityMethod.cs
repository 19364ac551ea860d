/*
 * Returns a usable window position without moving the form. The result is the given point if it
 * lies strictly inside any screen's working area, otherwise a point that centres the form on the
 * primary screen.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalreNor.WinForm
{
    public static class WinFormUtilityMethod
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Point SetValidFormLocation(Form inputForm, Point pos)
        {
            foreach (Screen scr in Screen.AllScreens)
            {
                // The comparisons are strict, so a point lying exactly on an edge, such as X equal
                // to Left, counts as outside.
                if (pos.X < scr.WorkingArea.Right && pos.X > scr.WorkingArea.Left && pos.Y > scr.WorkingArea.Top && pos.Y < scr.WorkingArea.Bottom)
                {
                    return pos;
                }
            }

            var innerScreen = Screen.PrimaryScreen;
            System.Drawing.Rectangle screen_rect = innerScreen.WorkingArea;
            int screen_width = screen_rect.Width;
            int screen_height = screen_rect.Height;
            // Centred from the origin using sizes only: a 1920x1040 area and an 800x600 form give
            // (560, 220), and a form larger than the area gives negative values.
            return new System.Drawing.Point((screen_width - inputForm.Width) / 2, (screen_height - inputForm.Height) / 2);
        }
    }
}
