using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

/// <summary>
/// Size 24: a node of the scanbeam tree, its value first, then the less and more child links.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[MiscellaneousBits(65)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct sbt_t_shape
{
    private double y;
}
