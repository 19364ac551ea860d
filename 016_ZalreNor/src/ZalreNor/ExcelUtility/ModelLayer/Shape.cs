/*
 * Wraps a late-bound COM shape object, exposing its aspect-ratio lock, width and height and a
 * command that copies it as a picture. Property access goes straight through InvokeMember on the
 * stored reference. CopyPicture goes through ComInvoker's retrying invoke instead.
 */
using ComInterop;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

namespace ZalreNor.ExcelUtility.ModelLayer
{
    /// <summary>
    /// Shape（形状）对象表示Worksheet上的绘图对象
    /// </summary>
    public class Shape
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        internal Shape(object shape)
        {
            _objectRef = shape;
        }

        #region API
        /// <summary>
        /// 图像是否按照比例进行缩放
        /// </summary>
        public MsoTriState LockAspectRatio
        {
            // The result is cast to the Office tri-state enumeration, and the setter passes the
            // enum value back unchanged.
            get { return (MsoTriState)this._objectRef.GetType().InvokeMember("LockAspectRatio", System.Reflection.BindingFlags.GetProperty, null, this._objectRef, null); }
            set { this._objectRef.GetType().InvokeMember("LockAspectRatio", System.Reflection.BindingFlags.SetProperty, null, this._objectRef, new object[] { value }); }
        }
        public float Width
        {
            // The unboxing cast requires the COM call to return a boxed float.
            get { return (float)this._objectRef.GetType().InvokeMember("Width", System.Reflection.BindingFlags.GetProperty, null, this._objectRef, null); }
            set { this._objectRef.GetType().InvokeMember("Width", System.Reflection.BindingFlags.SetProperty, null, this._objectRef, new object[] { value }); }
        }

        public float Height
        {
            // Like Width, the getter needs a boxed float from the COM call.
            get { return (float)this._objectRef.GetType().InvokeMember("Height", System.Reflection.BindingFlags.GetProperty, null, this._objectRef, null); }
            set { this._objectRef.GetType().InvokeMember("Height", System.Reflection.BindingFlags.SetProperty, null, this._objectRef, new object[] { value }); }
        }

        /// <summary>
        /// 该方法将形状作为图像复制到<see cref="C:System.Windows.Forms.Clipboard"/>中，在插入符插入从剪切板获得的图像。
        /// 这期间，必须防止关闭文件，关闭文件将清空剪切板。
        /// </summary>
        public void CopyPicture()
        {
            // The picture is taken as the shape appears on screen.
            XlPictureAppearance xlPictureAppearance = XlPictureAppearance.xlScreen;
            // Bitmap is chosen over the picture (vector) format.
            XlCopyPictureFormat xlCopyPictureFormat = XlCopyPictureFormat.xlBitmap;

            // The image goes to the clipboard, so anything that later replaces or clears the
            // clipboard loses it.
            ComInvoker.InvokeMethodWithRetry(_objectRef, "CopyPicture", new object[] { xlPictureAppearance, xlCopyPictureFormat });
        }

        #endregion

        #region 取得隐藏对象
        /// <summary>
        /// （内部类）未处理类型 UnderlyingObjectRef
        /// 封装函数中的形状对象
        /// </summary>
        private object _objectRef;
        #endregion
    }
}
