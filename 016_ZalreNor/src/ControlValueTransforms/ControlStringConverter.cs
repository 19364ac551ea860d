/*
 * Reads and writes a control's text through the custom formatter taken from a ControlPacker, so
 * this class serves as both provider and applier of ControlValueItem values. Reading wraps the
 * formatter's string in an item under the requested name, and writing hands the item's value back
 * to the formatter.
 */
using System;
using System.Windows.Forms;
using ControlValueFactories;
using ControlValueModels;
using ConverterContracts;
using ZalreNor.WinForm.WinFormRemindSuit;
using ItemGroups;
using RemindRuleBases;
using RuleProviderContracts;

namespace ControlValueTransforms
{
    /// <summary>
    /// 读取字符串输入控件的类型
    /// </summary>
    internal class ControlStringConverter : IAttributeProvider, IAttributeApplier
    {
        private ICustomControlInfoTransform m_useFormatter = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal ControlStringConverter(ControlPacker o_cp)
        {
            // Captured once, so a later change to the packer's formatter does not reach this
            // converter. A null formatter makes both methods throw NullReferenceException, and
            // only TryApply turns that into false.
            this.m_useFormatter = o_cp.UseCustomFormatter;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ControlValueItem GetAttribute(Control inputControl, string controlFeatures)
        {
            string outputValue = this.m_useFormatter.GetControlStr(inputControl);
            return new ControlValueItem(controlFeatures, outputValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool TryApply(ref Control inputControl, ControlValueItem kvPair)
        {
            try
            {
                this.m_useFormatter.SetControlStr(ref inputControl, kvPair.GetControlValue());
                return true;
            }
            catch (Exception)
            {
                // Any exception from the formatter, or from a null item, is reported as false
                // instead of propagating.
                return false;
            }
        }
    }
}
