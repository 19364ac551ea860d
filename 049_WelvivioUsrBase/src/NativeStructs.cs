/// <summary>
/// Mirrors native C++ types as opaque managed value types whose total byte size is fixed by
/// StructLayout Size, so pointers to them can be passed and their memory reserved without exposing
/// any field. Each struct declares one private long or int that covers only its first bytes; the
/// rest of the declared size is untyped padding. GcHandleRef is the only type with behaviour: it
/// stores a GCHandle as a raw 64-bit integer. CopyHandle gives a second slot its own handle to the
/// same object, and ReleaseHandle frees a slot and zeroes it. Each copied slot therefore needs its
/// own release.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct GcHandleRef
{
    /// <summary>
    /// Holds the GCHandle's IntPtr value widened to 64 bits; zero means the slot holds no handle.
    /// </summary>
    private long value;

    /// <summary>
    /// Reads the source slot's raw value, turns it back into a GCHandle and allocates a new strong
    /// handle to the same target object. The two slots then hold different handle values that keep
    /// one object alive. Whatever the target slot held before is overwritten without being freed. A
    /// zero source makes the IntPtr-to-GCHandle conversion throw InvalidOperationException, so the
    /// source must hold a live handle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void CopyHandle(GcHandleRef* target, GcHandleRef* source)
    {
        System.IntPtr sourcePtr = new System.IntPtr(*(long*)source);
        System.IntPtr copyPtr;
        System.Runtime.InteropServices.GCHandle sourceHandle = (System.Runtime.InteropServices.GCHandle) sourcePtr;
        // GCHandle.Alloc with no type argument creates a Normal handle, so the object stays
        // reachable until this new handle is freed.
        copyPtr = (System.IntPtr) System.Runtime.InteropServices.GCHandle.Alloc(sourceHandle.Target);
        *(long*)target = (long)copyPtr.ToPointer();
    }

    /// <summary>
    /// Frees the handle stored in the slot and then writes zero. A second call on the same slot
    /// therefore converts IntPtr.Zero, which throws InvalidOperationException rather than freeing a
    /// handle value that has already been released.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe void ReleaseHandle(GcHandleRef* target)
    {
        System.IntPtr handlePtr = new System.IntPtr(*(long*)target);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle) handlePtr;

        // Free must come before the slot is cleared, because the slot's value is the only record
        // of which handle to release.
        handle.Free();
        *(long*)target = 0;
    }
}

/// <summary>
/// The declared size is 39 bytes, not a multiple of 8, so the long field covers bytes 0 to 7 and
/// the remaining 31 bytes are reserved but not typed.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 39)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.CompilerServices.UnsafeValueType]
internal struct NativeBlock39
{
    private long value;
}

/// <summary>
/// 20 bytes in total, of which the int field names only the first 4.
/// </summary>
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
internal struct NativeBlock20
{
    private int value;
}

[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 12)]
internal struct NativeBlock12
{
    private int value;
}

/// <summary>
/// 16 bytes, twice the width of its single long field, so the upper 8 bytes are reachable only
/// through pointer arithmetic on the whole struct.
/// </summary>
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
internal struct CBrowserDelegate
{
    private long value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct CCefBrowser
{
    private long value;
}

[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct CHttpBase
{
    private long value;
}

/// <summary>
/// 24 bytes reserved; only the first 8 are declared as a field.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct CUsrHelper
{
    private long value;
}

/// <summary>
/// Only 4 bytes, so a value stored here would be truncated if the native side used 8-byte pointers.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct HINSTANCE__
{
    private int value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct HWND__
{
    private int value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[Microsoft.VisualC.MiscellaneousBits(64)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct IBrowserDelegate
{
    private long value;
}

[Microsoft.VisualC.MiscellaneousBits(64)]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[Microsoft.VisualC.DebugInfoInPDB]
internal struct PostDllMain
{
    private long value;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
[Microsoft.VisualC.DebugInfoInPDB]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
    private long value;
}

/// <summary>
/// 40 bytes reserved behind one long field; the struct only gives the native data a place in memory
/// with the right size.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
    private long value;
}

/// <summary>
/// 36 bytes reserved; the int field names only the first 4.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
internal struct _s__RTTIBaseClassDescriptor2
{
    private int value;
}

[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 20)]
internal struct _s__RTTIClassHierarchyDescriptor
{
    private int value;
}

/// <summary>
/// Same 36-byte size as _s__RTTIBaseClassDescriptor2, but a separate type, so pointers to the two
/// cannot be mixed without a cast.
/// </summary>
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 36)]
internal struct _s__RTTICompleteObjectLocator2
{
    private int value;
}

[Microsoft.VisualC.MiscellaneousBits(65)]
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock8
{
    private long value;
}

/// <summary>
/// 16 bytes, four times its int field.
/// </summary>
[Microsoft.VisualC.DebugInfoInPDB]
[System.Runtime.CompilerServices.NativeCppClass]
[Microsoft.VisualC.MiscellaneousBits(65)]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
internal struct tagRECT
{
    private int value;
}

namespace Welvivio.UsrBase
{
    /// <summary>
    /// Managed callback contract with a single notification method that takes no arguments and
    /// returns nothing.
    /// </summary>
    public interface IBrowserDelegateMgd
    {
        void OnBrowserCreated();
    }
}


namespace std
{
    /// <summary>
    /// 16 bytes reserved behind one long field, declared inside the std namespace.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(65)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct _Fac_node
    {
        private long value;
    }
}

namespace Localization
{
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct LanguageSupport
    {
        private long value;
    }
}

namespace ATL
{
    /// <summary>
    /// 72 bytes in total; only 8 are covered by the declared field.
    /// </summary>
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
    internal struct CAtlComModule
    {
        private long value;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.CompilerServices.NativeCppClass]
    internal struct AtlCookie
    {
        private long value;
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(64)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    internal struct AtlSlot
    {
        private long value;
    }

    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.DebugInfoInPDB]
    [Microsoft.VisualC.MiscellaneousBits(65)]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
    internal struct IAtlStringMgr
    {
        private long value;
    }

    /// <summary>
    /// Also 72 bytes, the same size as CAtlComModule, but declared as a distinct type.
    /// </summary>
    [System.Runtime.CompilerServices.NativeCppClass]
    [Microsoft.VisualC.MiscellaneousBits(65)]
    [Microsoft.VisualC.DebugInfoInPDB]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 72)]
    internal struct _ATL_OBJMAP_ENTRY30
    {
        private long value;
    }
}
