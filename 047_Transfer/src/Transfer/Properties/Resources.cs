using System.Drawing;

namespace Transfer.Properties
{
    /// <summary>
    /// The cross-document form's button art, which was not shipped: a blank (transparent) 16x16
    /// bitmap stands in.
    /// </summary>
    public static class Resources
    {
        public static Bitmap GetBitmap()
        {
            return new Bitmap(16, 16);
        }
    }
}
