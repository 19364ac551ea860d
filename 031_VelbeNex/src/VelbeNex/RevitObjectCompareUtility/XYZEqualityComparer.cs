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
        /// Equality uses the tolerance.
        /// </summary>
        public bool Equals(XYZ p, XYZ q)
        {
            return p.IsAlmostEqualTo(q, dec.UseTolerance);
        }

        /// <summary>
        /// Equality uses a tolerance, so every point shares one hash and matching is left to
        /// Equals.
        /// </summary>
        public int GetHashCode(XYZ p)
        {
            return 0;
        }
        public XYZEqualityComparer()
        {
            dec = new DoubleEqualityComparer();
        }
    }
}
