/*
 * Declares a generic handler that takes a control, its ControlValueItem and a value.
 */
using System.Runtime.CompilerServices;
using ControlValueModels;
namespace ControlValueHandlers
{
    using ConverterContracts;
    #pragma warning disable 1591
    /// <summary>
    /// Returns a T that may differ from the inputValue it receives.
    /// </summary>
    internal delegate T ControlValueHandler<T>(global::System.Windows.Forms.Control inputControl, global::ControlValueModels.ControlValueItem inputAttribute, T inputValue);
    #pragma warning restore 1591
} // ns:ControlValueHandlers
