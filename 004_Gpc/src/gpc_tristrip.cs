/*
 * Reserves 16 bytes, the size ClipTristrip and ToTristrip allocate for each native result
 * tristrip.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[MiscellaneousBits(65)]
[NativeCppClass]
[DebugInfoInPDB]
internal struct gpc_tristrip
{
    private long num_strips;
}
