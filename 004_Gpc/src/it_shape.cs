/*
 * Reserves 40 bytes for a native struct, declaring only its leading 8-byte field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 40)]
[NativeCppClass]
[DebugInfoInPDB]
[MiscellaneousBits(65)]
internal struct it_shape
{
    private long y_top;
}
