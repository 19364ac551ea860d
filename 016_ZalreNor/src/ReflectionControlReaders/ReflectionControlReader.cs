/*
 * Shared reader that fetches a named public property from a control by reflection and returns its
 * text form as a ControlValueItem, or null when that fails.
 */
using System;
using System.Windows.Forms;
using ControlValueFactories;
using ControlValueModels;

namespace ReflectionControlReaders
{
    /// <summary>
    /// 普通控件直接用UIName获取属性
    /// </summary>
    internal class ReflectionControlReader : IAttributeProvider
    {
        private static ReflectionControlReader s_instance = null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ReflectionControlReader()
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ReflectionControlReader GetInstance()
        {
            // Created lazily on first use and reused afterwards.
            if (s_instance == null)
            {
                s_instance = new ReflectionControlReader();
            }
            return s_instance;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ControlValueItem GetAttribute(Control inputControl, string featureName)
        {
            ControlValueItem outputValue = null;
            string outputObject = null;
            try
            {
                // Uses the runtime type, so properties declared on derived control types are
                // found. A missing property (GetProperty returns null), a null value or an
                // ambiguous match all throw here and lead to the null result.
                outputObject = inputControl.GetType().GetProperty(featureName).GetValue(inputControl).ToString();
                outputValue = new ControlValueItem(featureName, outputObject);
            }
            catch (Exception)
            {
            }
            // A null result makes BuildRemindInfo skip this name.
            return outputValue;
        }
    }
}
