/*
 * Holds one row of the combo list: its text, optional icon and size, font settings, and whether it
 * is a group title.
 */
using System.Windows.Media.Imaging;

namespace AlnoVia.ControlUtility
{
    class BmpInfo
    {
        public string CatalogName { get; set; }
        public BitmapSource BmpFile { get; set; }
        public int BmpWidth { get; set; }
        public int BmpHeight { get; set; }
        public int FontSize { get; set; }
        public string FontWeight { get; set; }

        public bool IsType { get; set; }
    }
}
