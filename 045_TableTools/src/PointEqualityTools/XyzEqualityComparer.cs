using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace PointEqualityTools
{
    /// <summary>
    /// Treats points within 0.0001 of each other as the same point.
    /// </summary>
    class XYZEqualityComparer : IEqualityComparer<XYZ>
    {
        public bool Equals( XYZ a, XYZ b )
        {
            return a.IsAlmostEqualTo( b, 0.0001 );
        }

        public int GetHashCode( XYZ a )
        {
            // Points within the tolerance must share a hash, and tolerance equality is not
            // transitive, so every point gets the same hash.
            return 0;
        }
    }
}
