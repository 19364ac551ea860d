/*
 * Holds the control a rule works on and the formatter used to read and write its text.
 * RemindRuleBase reads UseControl, and ControlStringConverter reads UseCustomFormatter, once in
 * their constructors. Both properties must therefore be set before those objects are built.
 */
using System.Windows.Forms;

namespace ZalreNor.WinForm.WinFormRemindSuit
{
    public class ControlPacker
    {
        private Control m_useControl;
        private ICustomControlInfoTransform m_useCustomFormatter;

        public Control UseControl { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => m_useControl; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => m_useControl = value; }
        public ICustomControlInfoTransform UseCustomFormatter { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get => m_useCustomFormatter; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set => m_useCustomFormatter = value; }

        /// <summary>
        /// Leaves both properties null until they are assigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ControlPacker()
        {

        }
    }
}
