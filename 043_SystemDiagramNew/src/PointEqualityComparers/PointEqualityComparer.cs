using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace PointEqualityComparers
{
    internal class PointEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals(XYZ a, XYZ b)
        {
            // Points match within 0.0001 per coordinate.
            return a.IsAlmostEqualTo(b, 0.0001);
        }

        public int GetHashCode(XYZ a)
        {
            // Equality uses a tolerance, so every point shares one hash
            // and matching is left to Equals.
            return 0;
        }
    }
}
