/*
 * Reserves 48 bytes for a native struct returned by Module1.__iob_func, declaring one field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 48)]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
[NativeCppClass]
internal struct _iobuf
{
    private long _ptr;
}
