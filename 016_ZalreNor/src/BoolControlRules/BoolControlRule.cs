/*
 * Provides one shared instance that turns a text value into a bool and applies it to a control
 * through the inherited PropertyBinder<bool> logic. TryApply forwards the item to TrySetProperty
 * with a null third argument, and ParseValue is the override that supplies the text-to-bool step.
 */
using System.Windows.Forms;
using PropertyBinding;
using ControlValueFactories;
using ControlValueModels;
using ConverterContracts;

namespace BoolControlRules
{
    /// <summary>
    /// 读取布尔类型的处理类
    /// </summary>
    internal class BoolControlRule : PropertyBinder<bool>, IAttributeApplier
    {
        private static BoolControlRule s_instance = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BoolControlRule()
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static BoolControlRule GetInstance()
        {
            // Created lazily on the first call; every later call returns the same instance.
            if (s_instance == null)
            {
                s_instance = new BoolControlRule();
            }
            return s_instance;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool TryApply(ref Control inputControl, ControlValueItem kvPair)
        {
            return TrySetProperty(ref inputControl, kvPair, null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool ParseValue(string dataValue)
        {
            // bool.Parse accepts "True" or "False" in any letter case with surrounding whitespace;
            // any other text throws FormatException and null throws ArgumentNullException.
            return bool.Parse(dataValue);
        }
    }
}
