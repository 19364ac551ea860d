/*
 * Orders points by their counterclockwise turn about Z from a reference direction, so an ascending
 * sort walks once around the center starting at the reference point; the base vector is recomputed
 * on every call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace AlnoVia.Utils.Generics
{
    /// <summary>
    /// 角度比较器。
    /// 以中心点到参考点的矢量为起始方向，按各点相对中心点在XY平面内逆时针转过的角度比较。
    /// </summary>
    public class AngleComparer : IComparer<XYZ>
    {
        /// <summary>
        /// 参考点。
        /// </summary>
        private XYZ _refPoint;

        /// <summary>
        /// 中心点。
        /// </summary>
        private XYZ _center;

        /// <summary>
        /// 构造器。
        /// </summary>
        /// <param name="refPoint">参考点。</param>
        /// <param name="center">中心点。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AngleComparer(XYZ refPoint, XYZ center)
        {
            _refPoint = refPoint;
            _center = center;
        }

        /// <summary>
        /// 比较逻辑。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Compare(XYZ pt1, XYZ pt2)
        {
            var vecRefPoint = _refPoint - _center;
            var vecPt1 = pt1 - _center;
            var vecPt2 = pt2 - _center;

            var angle1 = vecRefPoint.AngleOnPlaneTo(vecPt1, XYZ.BasisZ);
            // AngleOnPlaneTo gives values from 0 to 2π, and a point on the reference direction can
            // come out as nearly 2π; folding anything within 0.000001 of 2π to 0 puts such a point
            // first rather than last.
            if (Math.Abs(angle1 - 2 * Math.PI) < 0.000001)
            {
                angle1 = 0;
            }
            var angle2 = vecRefPoint.AngleOnPlaneTo(vecPt2, XYZ.BasisZ);
            if (Math.Abs(angle2 - 2 * Math.PI) < 0.000001)
            {
                angle2 = 0;
            }
            return angle1.CompareTo(angle2);
        }
    }
}
