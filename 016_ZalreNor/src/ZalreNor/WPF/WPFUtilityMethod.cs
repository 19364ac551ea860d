/*
 * Converts a System.Drawing bitmap into a WPF BitmapImage. The image is copied pixel by pixel, the
 * copy is encoded as BMP in memory, and a BitmapImage is loaded from those bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace ZalreNor.WPF
{
    public static class WPFUtilityMethod
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            System.Drawing.Bitmap localBitmap = new Bitmap(bitmap.Width, bitmap.Height);
            int i;
            for (i = 0; i < bitmap.Width; i++)
            {
                for (int j = 0; j < bitmap.Height; j++)
                {
                    System.Drawing.Color pixel = bitmap.GetPixel(i, j);
                    // FromArgb with three values sets alpha to 255, so transparency is dropped: a
                    // pixel (A 128, R 10, G 20, B 30) becomes (255, 10, 20, 30).
                    System.Drawing.Color newColor = System.Drawing.Color.FromArgb(pixel.R, pixel.G, pixel.B);
                    localBitmap.SetPixel(i, j, newColor);
                }
            }


            MemoryStream ms = new MemoryStream();

            // Save to the stream
            localBitmap.Save(ms, ImageFormat.Bmp);
            // ... Load first BitmapImage
            BitmapImage bi1 = new BitmapImage();
            bi1.BeginInit();
            // Loaded from a separate array copy of the encoded bytes, taken after the BMP has been
            // fully written.
            bi1.StreamSource = new MemoryStream(ms.ToArray());
            bi1.EndInit();
            return bi1;
        }
    }
}
