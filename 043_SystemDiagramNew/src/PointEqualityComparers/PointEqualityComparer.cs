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
            // The hash uses each coordinate rounded to five decimals.
            var rt = a.X.ToString("F5");
            var rt2 = a.Y.ToString("F5");
            var rt3 = a.Z.ToString("F5");
            return ("{X" + rt + ",Y" + rt2 + ",Z" + rt3 + "}"
                ).GetHashCode();
        }
    }
}
