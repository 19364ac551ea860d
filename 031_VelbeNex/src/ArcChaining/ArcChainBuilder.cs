/*
 * Gathers points that run along one base arc and rebuilds them as a single arc through the first
 * point, a middle point and the last point. IsOnBaseArc only tests a point against the base arc
 * and does not store it. CreateArc reads the first and last stored points, so it expects at least
 * two.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using VelbeNex.CurveUtility;

namespace ArcChaining
{
    /// <summary>
    /// 将沿同一圆弧的连续点收集起来，最后还原为一段圆弧
    /// </summary>
    internal class CurveChainBuilder
    {
        private Arc m_BaseArc;

        private List<XYZ> m_Points = new List<XYZ>();

        internal CurveChainBuilder(Arc baseArc)
        {
            m_BaseArc = baseArc;
        }

        /// <summary> 加入下一个点 </summary>
        internal void AddPoint(XYZ point)
        {
            m_Points.Add(point);
        }

        /// <summary> 点是否仍在基准圆弧上（可继续延长） </summary>
        internal bool IsOnBaseArc(XYZ point)
        {
            return CurveUtilityMethod.IfPointOnCurve(m_BaseArc, point, true);
        }

        /// <summary>
        /// 由首尾点及中间一点生成圆弧；只有两点时，取基准圆弧上两点之间的中点
        /// </summary>
        internal Curve CreateArc()
        {
            XYZ start = m_Points[0];
            XYZ end = m_Points[m_Points.Count - 1];
            XYZ middle;
            if (m_Points.Count > 2)
            {
                // With more than two points, the middle point is picked by index; for five points
                // that is index 2.
                middle = m_Points[m_Points.Count / 2];
            }
            else
            {
                XYZ center = m_BaseArc.Center;
                // The chord's midpoint is pushed out along the radius onto the base circle, so the
                // arc keeps the base centre and radius.
                middle = center + ((start + end) / 2.0 - center).Normalize() * m_BaseArc.Radius;
            }
            return Arc.Create(start, end, middle);
        }
    }
}
