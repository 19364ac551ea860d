/*
 * Declares a factory contract that builds a RemindRuleBase from a ControlPacker.
 */
using System.Runtime.CompilerServices;
using ZalreNor.WinForm.WinFormRemindSuit;

namespace ControlPacking
{
    using RemindRuleBases;
    #pragma warning disable 1591
    internal interface IPackedControlFactory
    {
        /// <summary>
        /// The boolean option is passed through as given; its meaning rests with each
        /// implementation.
        /// </summary>
        global::RemindRuleBases.RemindRuleBase Pack(ZalreNor.WinForm.WinFormRemindSuit.ControlPacker packer, bool option);
    }
    #pragma warning restore 1591
} // ns:ControlPacking
