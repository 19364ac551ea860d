/*
 * Supplies equality comparers for points: an empty subclass of the VelbeNex XYZ comparer, one for
 * KeyPoint with a 0.032 tolerance, and one for XYZ that treats points less than 0.0001 apart as
 * equal.
 */
using NorvaDor;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils.Generics
{
    /// <summary>
    /// 点比较器。
    /// </summary>
    public class XYZEqualityComparer : VelbeNex.RevitObjectCompareUtility.XYZEqualityComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZEqualityComparer()
        {

        }
    }

    /// <summary>
    /// 关键点比较器，坐标偏差在0.032内的点均被视为同一个keypoint。
    /// </summary>
    public class KeyPointComparer : IEqualityComparer<KeyPoint>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(KeyPoint p, KeyPoint q)
        {
            return p.IsAlmostEqualTo(q, 0.032);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(KeyPoint p)
        {
            // Equals allows a tolerance, so every key point shares one hash and Equals decides
            // equality.
            return 0;
        }
    }

    public class XYZComparer : IEqualityComparer<XYZ>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(XYZ p, XYZ q)
        {
            return Geometry.IsEqual(p.DistanceTo(q), 0.0, 0.0001);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetHashCode(XYZ p)
        {
            // Each coordinate is written with at least seven integer digits and rounded to five
            // decimals, so X 1.234564 becomes 0000001.23456, and the joined text is hashed.
            var strX = p.X.ToString("#0000000.00000");
            var strY = p.Y.ToString("#0000000.00000");
            var strZ = p.Z.ToString("#0000000.00000");
            return ("(" + strX + "," + strY + "," + strZ + ")").GetHashCode();
        }
    }
}
