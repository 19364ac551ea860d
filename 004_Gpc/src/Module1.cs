/*
 * Declares C runtime imports from msvcrt.dll and a routine that frees a pointer-linked tree. The
 * @new and delete imports reuse the malloc and free entry points, so a block from @new or malloc
 * can be released by either delete or free.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "exit", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void exit(int p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "__iob_func", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static _iobuf* __iob_func();

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void* malloc(ulong p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void free(void* p0);

    /// <summary>
    /// Bound to malloc, so the returned block is uninitialised until the native code fills it.
    /// </summary>
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void* @new(ulong p0);

    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public unsafe extern static void delete(void* p0);

    /// <summary>
    /// Frees the tree whose root pointer is stored at sbtree in post-order: both child subtrees
    /// first, then the node itself. An empty slot (0) returns at once.
    /// </summary>
    internal unsafe static void FreeSbtree(sbt_t_shape** sbtree)
    {
        ulong node = *(ulong*)sbtree;
        if (node != 0)
        {
            // Each node holds two child pointer slots at byte offsets 8 and 16; this recurses into
            // the first.
            FreeSbtree((sbt_t_shape**)(node + 8uL));
            // The slot is reread instead of reusing node, since the left-child call only touches
            // memory reached through that child.
            FreeSbtree((sbt_t_shape**)(*(ulong*)sbtree + 16uL));
            node = *(ulong*)sbtree;
            if (node != 0)
            {
                // After the free, the caller's slot is set to 0, so a repeated call on it does
                // nothing.
                free((void*)node);
                *(long*)sbtree = 0L;
            }
        }
    }
}
