/*
 * Holds one planar edge as a start point, an end point and a bulge value: a bulge of zero means a
 * straight segment, and any other value means an arc. Edges are built from a Revit Line or Arc, or
 * from raw values. They can be moved by a Transform, either in place or as a new copy, and
 * ConvertTo turns them back into a Revit curve flattened to Z = 0. A null start or end point marks
 * an edge that could not be read, and callers test this with IsNull before using it.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Visual;
using JigGeometry = NorvaDor.Geometry;
using WelviVio.Revit;
namespace TalreTor
{
    /// <summary>
    /// 边信息
    /// </summary>
    public class JigEdgeInfo
    {
        public JigEdgeInfo(JigEdgeInfo rhs)
        {
            m_pntStart = rhs.m_pntStart;
            m_pntEnd = rhs.m_pntEnd;
            m_dBulge = rhs.m_dBulge;
        }
        public JigEdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
        {
            m_pntStart = startPoint;
            m_pntEnd = endPoint;
            m_dBulge = bulge;
        }
        public JigEdgeInfo(Curve curve)
        {
            // Only the exact types Line and Arc are read. Any other curve type, such as a spline,
            // leaves both points null, so IsNull returns true for it.
            if (curve.GetType() == typeof(Autodesk.Revit.DB.Line))
            {
                m_pntStart = curve.GetHYEndPoint(0);
                m_pntEnd = curve.GetHYEndPoint(1);
                m_dBulge = 0;
            }
            else if (curve.GetType() == typeof(Autodesk.Revit.DB.Arc))
            {
                Arc arc = curve as Arc;
                m_pntStart = curve.GetHYEndPoint(0);
                m_pntEnd = curve.GetHYEndPoint(1);
                // An arc whose normal is not +Z, such as one with normal -Z, has its endpoints
                // swapped before the bulge is computed, so StartPoint and EndPoint can be the
                // reverse of the curve's own parameter order.
                if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                {
                    m_pntStart = curve.GetHYEndPoint(1);
                    m_pntEnd = curve.GetHYEndPoint(0);
                }
                m_dBulge = JigGeometry.GetBulge(m_pntStart, m_pntEnd, arc.Center, true);
            }
        }

        public XYZ StartPoint { get { return m_pntStart; } set { m_pntStart = value; } }
        public XYZ EndPoint { get { return m_pntEnd; } set { m_pntEnd = value; } }
        public double Bulge { get { return m_dBulge; } set { m_dBulge = value; } }
        /// <summary>
        /// Uses JigGeometry.IsEqual rather than ==, so a bulge within that helper's tolerance of
        /// zero counts as a straight line.
        /// </summary>
        public bool IsArc { get { return !JigGeometry.IsEqual(m_dBulge, 0); } }
        public bool IsNull()
        {
            if (null == m_pntStart || null == m_pntEnd)
            {
                return true;
            }
            return false;
        }
        public JigEdgeInfo TransformTo(Transform matrix)
        {
            XYZ ptStart = JigGeometry.TransformPoint(StartPoint, matrix);
            XYZ ptEnd = JigGeometry.TransformPoint(EndPoint, matrix);
            // Returns a new edge and leaves this one untouched; the bulge is carried over
            // unchanged.
            return new JigEdgeInfo(ptStart, ptEnd, m_dBulge);
        }
        public void TransformSelf(Transform matrix)
        {
            // Moves this edge in place; the bulge is kept as it is.
            StartPoint = JigGeometry.TransformPoint(StartPoint, matrix);
            EndPoint = JigGeometry.TransformPoint(EndPoint, matrix);
        }
        public Curve ConvertTo(Autodesk.Revit.ApplicationServices.Application app)
        {
            Curve curve = null;
            if (IsNull())
            {
                return curve;
            }

            // 删除重复的点，否则会出现创建失败的情况
            XYZ ptStart = Plane(StartPoint);
            XYZ ptEnd = Plane(EndPoint);
            // Both points are first dropped to Z = 0. If they then coincide, no curve can be built
            // and null is returned, just as for a null edge.
            if (ptStart.IsAlmostEqualTo(ptEnd))
            {
                return curve;
            }

            if (IsArc)
            {
                XYZ pntCenter = null;
                double dRadius = 0, dStartAngle = 0, dEndAngle = 0;
                JigGeometry.GetArcInfoWithBulge(ptStart, ptEnd, Bulge, ref pntCenter, ref dRadius, ref dStartAngle, ref dEndAngle);
                // The midpoint comes from turning the centre-to-start vector about +Z by half the
                // angle BetweenTheAngles returns. For example, if that angle is π/2, the vector is
                // turned by π/4, and start, end and midpoint then define the arc passed to
                // CreatHYArc.
                double diffAngle = JigGeometry.BetweenTheAngles(dStartAngle, dEndAngle, true) / 2;
                XYZ direction = ptStart - pntCenter;
                XYZ pntMid = pntCenter + JigGeometry.RotateTo(direction, diffAngle, XYZ.BasisZ);
                return app.CreatHYArc( ptStart,  ptEnd, pntMid);
            }
            return Line.CreateBound(ptStart, ptEnd);
        }

        /// <summary>
        /// Keeps X and Y and sets Z to 0; no other projection is made.
        /// </summary>
        private XYZ Plane(XYZ pt)
        {
            return new XYZ(pt.X, pt.Y, 0);
        }

        /// <summary>
        /// Null until set; a null start or end point is what IsNull reports.
        /// </summary>
        private XYZ m_pntStart = null;
        private XYZ m_pntEnd = null;
        private double m_dBulge = 0;
    }
}
