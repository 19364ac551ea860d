/*
 * Fills the public static fields of a type, found by its TypeDef row number in this assembly's
 * manifest module, with delegates of that same type. Each delegate is bound to a method whose
 * token comes from the field's own metadata token plus a fixed offset.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DelegateBinding
{
    internal class DelegateFieldBinder
    {
    internal delegate void VoidDelegate(object o);

    internal static Module AssemblyModule;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void BindDelegateFields(int typemdt)
    {
      Type enclosingType = AssemblyModule.ResolveType(0x2000000 + typemdt);
      MethodInfo methodInfo;
      foreach (FieldInfo field in enclosingType.GetFields())
      {
        methodInfo = (MethodInfo)AssemblyModule.ResolveMethod(field.MetadataToken + 100663296);
        field.SetValue(null, (MulticastDelegate)Delegate.CreateDelegate(enclosingType, methodInfo));
      }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DelegateFieldBinder()
    {
        global::Bootstrap.Startup.Initialize();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    static DelegateFieldBinder()
    {
        global::Bootstrap.Startup.Initialize();
        // BindDelegateFields resolves its tokens against this module, so this static constructor
        // must run before any binding.
        AssemblyModule = (typeof(DelegateFieldBinder).Assembly).ManifestModule;
    }
    }
}
