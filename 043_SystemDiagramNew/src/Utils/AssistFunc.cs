/*
 * Scales a bitmap to fit inside a box while keeping its proportions, and hands the caller a new
 * bitmap to own.
 */
using System.Drawing;

namespace Assist
{
    public static partial class AssistFunc
    {

        /// <summary>
        /// The picture scaled to fit the given box, keeping its proportions; no picture gives none.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap image, int width, int height)
        {
            if (image == null || width <= 0 || height <= 0)
            {
                return null;
            }
            // The smaller ratio decides the scale: a 200x100 picture in a 50x50 box scales by
            // 0.25, giving 50x25.
            double scale = System.Math.Min((double)width / image.Width, (double)height / image.Height);
            // Truncation could give 0 for a very thin picture, so each side is at least one pixel.
            int newWidth = System.Math.Max(1, (int)(image.Width * scale));
            int newHeight = System.Math.Max(1, (int)(image.Height * scale));
            var result = new Bitmap(newWidth, newHeight);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.DrawImage(image, 0, 0, newWidth, newHeight);
            }
            return result;
        }
    }
}
