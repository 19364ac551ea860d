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
            // Hashing rounds each coordinate to four decimals; two points that pass the tolerance
            // test but round differently, e.g. 0.00004 and 0.00006, get different hashes.
            string s = a.X.ToString( "0.0000" );
            string t = a.Y.ToString( "0.0000" );
            string u = a.Z.ToString( "0.0000" );
            return (s + ";" + t + ";" + u).GetHashCode();
        }
    }
}
