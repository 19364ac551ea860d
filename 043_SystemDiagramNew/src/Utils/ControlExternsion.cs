using System.ComponentModel;
using System.Windows.Forms;

namespace SystemDiagramNew.Utils
{
    /// <summary>
    /// 窗体控件扩展方法
    /// </summary>
    public static class ControlExternsion
    {
        /// <summary>
        /// 简化控件的赋值方法
        /// </summary>
        /// <typeparam name="T">可包装为字符串的类型</typeparam>
        /// <param name="ctrl">控件</param>
        /// <param name="value">可包装为字符串的值</param>
        public static void SetValue<T>(this Control ctrl, T value)
            where T : System.IFormattable
        {
            ctrl.Text = value.ToString();
        }

        /// <summary>
        /// 简化控件的赋值方法
        /// </summary>
        /// <typeparam name="T">可拆包字符串的类型</typeparam>
        /// <param name="ctrl">控件</param>
        /// <param name="defValue">默认值</param>
        public static T GetValue<T>(this Control ctrl, T defValue)
        {
            // Whitespace-only text counts as empty and yields the default.
            var val = ctrl.Text.Trim();
            if (string.IsNullOrEmpty(val))
            {
                return defValue;
            }
            // Text the type converter cannot parse throws instead of falling back to defValue.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(val);
        }
    }
}
