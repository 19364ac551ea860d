/*
 * Generic helper that writes a typed value into a control property found by reflection. Subclasses
 * override ParseValue to turn the stored string into T. TrySetProperty parses the string, lets an
 * optional handler adjust the value, then assigns it.
 */
using ControlValueHandlers;
using ControlValueModels;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PropertyBinding
{
    /// <summary>
    /// 具有泛型实例以及具有基础方法的内部类用于方便的进行基础工作
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class PropertyBinder<T>
    {
        /// <summary>
        /// 直接处理
        /// </summary>
        /// <param name="control"></param>
        /// <param name="item"></param>
        /// <param name="handler"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool TrySetProperty(ref Control control, ControlValueItem item, ControlValueHandler<T> handler = null)
        {
            try
            {
                var t = control.GetType().GetProperty(item.GetControlName());

                // Parsing runs before the handler, so the handler works on the typed value, for
                // example a Point it may move before assignment.
                var c = ParseValue(item.GetControlValue());

                if (null != handler)
                {
                    c = handler(control, item, c);
                }

                t.SetValue(control, c);

                return true;
            }
            catch (Exception)
            {
                // A missing property, a parse error or a type mismatch in SetValue all return
                // false instead of throwing.
                return false;
            }
        }

        /// <summary>
        /// 使用泛型经行处理：如果在后续中有基于泛型需要处理的处理，可以重载该方法 < br />
        /// 该方法的存在让一切基于泛型的处理变的非常简便
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual T ParseValue(string value)
        {
            // Without an override, the value written is default(T), such as 0 for int.
            return default;
        }
    }
}
