/*
 * Reserves 16 bytes for a native struct, declaring only its leading 8-byte field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
internal struct gpc_vertex_list
{
    private long num_vertices;
}
