/*
 * Orders points by straight-line distance to one fixed reference point, nearest first in an
 * ascending sort; points at the same distance compare equal, whatever direction they lie in.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils.Generics
{
    /// <summary>
    /// 距离比较器，用于比较每个点到参考点的距离大小。
    /// </summary>
    public class DistanceComparer : IComparer<XYZ>
    {
        /// <summary>
        /// 参考点。
        /// </summary>
        private XYZ _refPoint;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DistanceComparer(XYZ refPoint)
        {
            _refPoint = refPoint;
        }

        /// <summary>
        /// 比较逻辑。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(XYZ pt1, XYZ pt2)
        {
            // Distances are compared exactly, with no tolerance.
            return pt1.DistanceTo(_refPoint).CompareTo(pt2.DistanceTo(_refPoint));
        }
    }
}
