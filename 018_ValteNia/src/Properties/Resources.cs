using System.Drawing;

namespace ValteNia.Properties
{
    /// <summary>
    /// The part's images: the pick button face and the four cover previews of FormUse. The sources
    /// hold no image files, so each answers with a blank picture (README).
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap GetPickImage()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap 圆孔箅子 => new Bitmap(120, 90);

        internal static Bitmap 铸铁箅子 => new Bitmap(120, 90);

        internal static Bitmap 实心混凝土盖板 => new Bitmap(120, 90);

        internal static Bitmap 钢筋混凝土盖板 => new Bitmap(120, 90);
    }
}
