#region Namespaces
using Autodesk.Revit.DB;
using ZalreNor.CommonUtility.CompareUtility;
using System.Collections.Generic;
#endregion // Namespaces

namespace VelbeNex.RevitObjectCompareUtility
{
    public class XYZEqualityComparer : IEqualityComparer<XYZ>
    {
        private DoubleEqualityComparer dec;
        public void SetPrecision(uint input)
        {
            dec.SetPrecision(input);
        }

        /// <summary>
        /// Equality uses the tolerance, but GetHashCode rounds to strings, so two points within
        /// tolerance that round differently get different hashes.
        /// </summary>
        public bool Equals(XYZ p, XYZ q)
        {
            return p.IsAlmostEqualTo(q, dec.UseTolerance);
        }

        /// <summary>
        /// The hash comes from each coordinate formatted at the set precision, so points that
        /// format the same land in the same bucket.
        /// </summary>
        public int GetHashCode(XYZ p)
        {
            string x = dec.GetDoubleString(p.X);
            string y = dec.GetDoubleString(p.Y);
            string z = dec.GetDoubleString(p.Z);

            return ("{" + x + ", " + y + ", " + z + "}").GetHashCode();
        }
        public XYZEqualityComparer()
        {
            dec = new DoubleEqualityComparer();
        }
    }
}
