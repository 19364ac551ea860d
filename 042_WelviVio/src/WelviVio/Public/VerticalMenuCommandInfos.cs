/*
 * Holds the data for one menu command (name, text, assembly path, class, image, tooltip and panel)
 * and builds a WPF Image control from an image file on disk. GetImageByName loads the file as a
 * GDI+ Bitmap and converts it through ToBitmapSource into a WPF BitmapSource. It then places the
 * image at the left with a small top margin. No state is shared, so each call returns a new
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;

namespace WelviVio.Public
{
    public class VerticalMenuCommandInfos
    {
        #region 属性
        /// <summary>
        /// 命令名
        /// </summary>
        public string CmdName { get; set; }

        /// <summary>
        /// 命令文本
        /// </summary>
        public string CmdText
        {
            get;
            set;
        }

        /// <summary>
        /// 程序集路径
        /// </summary>
        public string DllName { get; set; }

        /// <summary>
        /// 命名空间，类名
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// 图片名称
        /// </summary>
        public string ImageName { get; set; }

        public string Tooltip { get; set; }

        /// <summary>
        /// 面板名称
        /// </summary>
        public string PanelName { get; set; }
        #endregion

        #region 构造
        /// <summary>
        /// 无参构造函数
        /// </summary>
        public VerticalMenuCommandInfos()
        {
        }

        /// <summary>
        /// 有参构造函数
        /// </summary>
        /// <param name="dllName"></param>
        /// <param name="className"></param>
        /// <param name="imageName"></param>
        /// <param name="tooltip"></param>
        public VerticalMenuCommandInfos(
            string cmdName,
            string cmdText,
            string dllName,
            string className,
            string imageName,
            string tooltip,
            string panelName)
        {
            // Values are stored as given, with no null or empty check.
            CmdName = cmdName;
            CmdText = cmdText;
            DllName = dllName;
            ClassName = className;
            ImageName = imageName;
            Tooltip = tooltip;
            PanelName = panelName;
        }

        /// <summary>
        /// 复参构造函数
        /// </summary>
        /// <param name="infos"></param>
        public VerticalMenuCommandInfos(VerticalMenuCommandInfos infos)
        {
            // Copies all seven properties. Strings are immutable, so the copy stays independent of
            // infos. A null infos throws NullReferenceException here.
            CmdName = infos.CmdName;
            CmdText = infos.CmdText;
            DllName = infos.DllName;
            ClassName = infos.ClassName;
            ImageName = infos.ImageName;
            Tooltip = infos.Tooltip;
            PanelName = infos.PanelName;
        }
        #endregion

        #region 工具
        public static System.Windows.Controls.Image GetImageByName(string imageFillName)
        {
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            // Bitmap(string) reads the file at this path. A missing or unreadable file throws
            // here, outside the try in ToBitmapSource, so the exception reaches the caller.
            Bitmap bitmap = new Bitmap(imageFillName);
            // If conversion fails, Source is null and the control shows nothing instead of
            // throwing.
            image.Source = ToBitmapSource(bitmap);
            image.HorizontalAlignment = HorizontalAlignment.Left;
            // Thickness is left, top, right, bottom, so this adds only a 5-unit gap above the
            // image.
            image.Margin = new Thickness(0, 5, 0, 0);

            return image;
        }

        private static BitmapSource ToBitmapSource(Bitmap bitmap)
        {
            try
            {
                // IntPtr.Zero passes no palette, Int32Rect.Empty takes the whole bitmap, and
                // FromEmptyOptions keeps the original pixel size.
                return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            catch
            {
                // Any conversion failure yields null rather than an exception.
                return null;
            }
        }
        #endregion
    }
}
