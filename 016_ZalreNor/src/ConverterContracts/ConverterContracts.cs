/*
 * Pairs two contracts around ControlValueItem: a provider builds one from a control and a string,
 * and an applier pushes one onto a control.
 */
using System.Runtime.CompilerServices;
using ZalreNor.ObjectPersistentSuit;
using ZalreNor.WinForm.WinFormRemindSuit;
namespace ConverterContracts
{
    using ControlValueHandlers;
    using ControlValueFactories;
    #pragma warning disable 1591
    internal interface IAttributeApplier
    {
        /// <summary>
        /// The ref parameter lets an implementation replace the caller's control reference; the
        /// bool reports whether it applied the attribute.
        /// </summary>
        bool TryApply(ref global::System.Windows.Forms.Control ctrl, global::ControlValueModels.ControlValueItem attribute);
    }
    #pragma warning restore 1591
} // ns:ConverterContracts
namespace ControlValueFactories
{
    #pragma warning disable 1591
    internal interface IAttributeProvider
    {
        global::ControlValueModels.ControlValueItem GetAttribute(global::System.Windows.Forms.Control inputControl, string inputStr);
    }
    #pragma warning restore 1591
} // ns:ControlValueFactories
