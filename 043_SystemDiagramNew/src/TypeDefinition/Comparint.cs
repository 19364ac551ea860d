/*
 * Provides comparers for Revit data: an equality comparer driven by a caller-supplied delegate,
 * plus ordering comparers. The ordering comparers sort levels by elevation, points by distance
 * from a reference point, and points by the counterclockwise angle they make around a center,
 * measured from a reference direction. Each ordering comparer only reads what its constructor
 * received, so one instance can serve a whole sort.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace SystemDiagramNew.TypeDefinition
{
    /// <summary>
    /// 泛型比较器类
    /// </summary>
    public class Comparint<T> : IEqualityComparer<T>
    {
        private readonly EqualsComparer<T> comparer;
        public Comparint()
        {

        }
        public Comparint(EqualsComparer<T> e)
        {
            comparer = e;
        }
        public bool Equals(T x, T y)
        {
            // With no delegate, as after the parameterless constructor, every pair counts as
            // unequal, even an object compared with itself.
            return comparer == null ? false : comparer(x, y);
        }
        public int GetHashCode(T obj)
        {
            // Hash-based callers only call Equals on items whose ToString hashes match, so the
            // delegate can only merge items whose text is the same; a null obj throws here.
            return obj.ToString().GetHashCode();
        }
    }

    /// <summary>
    /// 给标高做排序
    /// </summary>
    public class LevelComparer : IComparer<Level>
    {
        /// <summary>
        /// 从低到高排序
        /// </summary>
        public int Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }

    /// <summary>
    /// 按距离排序
    /// </summary>
    public class DistanceComparer : IComparer<XYZ>
    {
        private readonly XYZ mainPoint;

        public DistanceComparer(XYZ refPoint)
        {
            mainPoint = refPoint;
        }

        /// <summary>
        /// 使两个点到基准点距离从小到大排序
        /// </summary>
        public int Compare(XYZ pt1, XYZ pt2)
        {
            return pt1.DistanceTo(mainPoint).CompareTo(pt2.DistanceTo(mainPoint));
        }
    }

    /// <summary>
    /// 按向量角度排序
    /// </summary>
    public class AngleComparer : IComparer<XYZ>
    {
        private readonly XYZ mainPoint;
        private readonly XYZ _center;
        public AngleComparer(XYZ refPoint, XYZ center)
        {
            mainPoint = refPoint;
            _center = center;
        }


        /// <summary>
        /// 按照向量角度排序
        /// </summary>
        public int Compare(XYZ pt1, XYZ pt2)
        {
            XYZ v1 = mainPoint - _center;
            XYZ v2 = pt1 - _center;
            XYZ v3 = pt2 - _center;

            // Angles run counterclockwise about BasisZ from the reference direction; with the
            // reference along +X, a point on +Y gives π/2 and one on -Y gives 3π/2.
            double ang1 = v1.AngleOnPlaneTo(v2, XYZ.BasisZ);
            // A result just under 2π means the point lies on the reference direction, so it is
            // snapped to 0 and sorts first instead of last.
            if (Math.Abs(ang1 - 2.0 * Math.PI) < 0.000001)
            {
                ang1 = 0;
            }

            double ang2 = v1.AngleOnPlaneTo(v3, XYZ.BasisZ);
            if (Math.Abs(ang2 - 2.0 * Math.PI) < 0.000001)
            {
                ang2 = 0;
            }

            return ang1.CompareTo(ang2);
        }
    }
}
