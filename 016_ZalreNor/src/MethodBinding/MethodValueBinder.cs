/*
 * Writes a stored string into a control property. It finds a static method, with a looked-up name,
 * on the property's type, calls it with the string and assigns what it returns.
 */
using ControlValueModels;
using ConverterContracts;
using ZalreNor.WinForm.WinFormRemindSuit;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MethodBinding
{
    /// <summary>
    /// 以静态方式来设置值
    /// </summary>
    internal class MethodValueBinder : IAttributeApplier
    {
        /// <summary>
        /// 用于转换值的静态方法名称
        /// </summary>
        private string convertMethodName = MessageTable.MessageLookup.YmmZ9lwmf4(190);

        /// <summary>
        /// 设置值
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryApply(ref Control control, ControlValueItem item)
        {
            // The property is named by the item's control name. Any of these ends in the catch and
            // returns false, with the property left unset: a missing property, an overloaded or
            // instance method, or a conversion that throws.
            try
            {
                var pic = control.GetType().GetProperty(item.GetControlName());
                var meddd = pic.PropertyType.GetMethod(convertMethodName);

                if (null == meddd)
                {
                    return false;
                }

                var vlu = meddd.Invoke(null, new object[] { item.GetControlValue() });
                pic.SetValue(control, vlu);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
