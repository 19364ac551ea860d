/*
 * Given a ControlPacker and a tag name, this resolver returns the matching attribute provider and
 * attribute applier, so both sides are chosen by the same tag.
 */
using System.Runtime.CompilerServices;
using ZalreNor.WinForm.WinFormRemindSuit;

namespace RuleProviderContracts
{
    using ConverterContracts;
    using ControlValueFactories;
    #pragma warning disable 1591
    internal interface IPackerResolver
    {
        global::ControlValueFactories.IAttributeProvider ResolveProvider(ZalreNor.WinForm.WinFormRemindSuit.ControlPacker packer, string tagName);
        global::ConverterContracts.IAttributeApplier ResolveApplier(ZalreNor.WinForm.WinFormRemindSuit.ControlPacker packer, string tagName);
    }
    #pragma warning restore 1591
} // ns:RuleProviderContracts
