/*
 * Lets hashed collections treat Revit points that are almost equal as the same point.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace RevitPointComparers
{
    internal class XyzEqualityComparer : IEqualityComparer<XYZ>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(XYZ o, XYZ s)
        {
            // Uses Revit's tolerance check, not exact coordinates.
            return o.IsAlmostEqualTo(s);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public int GetHashCode(XYZ o)
        {
            // Every point gets the same hash, so each lookup falls to Equals, since nearby points
            // could otherwise hash apart.
            return -1;
        }
    }
}
