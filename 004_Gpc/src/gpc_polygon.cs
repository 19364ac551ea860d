/*
 * Reserves 24 bytes, the size Polygon.ClipPolygon allocates for each native result polygon.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

[StructLayout(LayoutKind.Sequential, Size = 24)]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct gpc_polygon
{
    private long num_contours;
}
