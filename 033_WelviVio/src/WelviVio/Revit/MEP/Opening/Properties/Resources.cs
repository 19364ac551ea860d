using System.Drawing;

namespace WelviVio.Revit.MEP.Opening.Properties
{
    /// <summary>
    /// The opening forms' pictures, which were not shipped: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap GetBitmap1() { return Blank(); }
        internal static Bitmap GetBitmap2() { return Blank(); }
        internal static Bitmap GetBitmap4() { return Blank(); }
        internal static Bitmap GetBitmap5() { return Blank(); }
        internal static Bitmap GetBitmap6() { return Blank(); }
        internal static Bitmap GetBitmap7() { return Blank(); }
    }
}
