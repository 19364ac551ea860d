/*
 * Holds one beam or wall footprint in plan: a centreline from start to end with a bulge (zero for
 * straight, signed for arcs) plus two offset edge lines, with every point flattened to Z = 0 by
 * the main constructor. The static factories turn a Revit wall, line or arc and two half widths
 * into such a pole, and MergeTwoPole joins two poles that share an endpoint and have matching
 * widths and geometry. Traversal code passes a node position to the Cur*, GetAngle and GetWinding
 * members; GetPointSide picks whichever end the node is nearer, and from the end side the start
 * and end, the bulge sign and the two edges swap roles. The m_isPositiveDirection flag, set by
 * SetIsPositiveDirection, decides the order in which CenterCurve and the edge-curve builders emit
 * points, and SetCurvePointByTransform uses those builders to move every stored point through a
 * Revit Transform.
 */
using System;
using System.Windows;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using RBim = Autodesk.Revit.UI;
using SBim = System.Windows.Forms;
using GBim = System.Drawing;
using ABim = System.Diagnostics;
using NorvaDor;
using WelviVio.Revit;
using System.Runtime.CompilerServices;

namespace TopologySearch
{
    /// <summary>
    /// 扩展梁的数据结构
    /// </summary>
    public partial class Pole2D
    {
        #region 对外属性

        /// <summary>
        /// 组件Id元素
        /// </summary>
        public ElementId ComponentId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_componentId;
            }
        }

        /// <summary>
        /// 中轴线和边线的正方向是否一致
        /// </summary>
        public bool IsPositiveDirection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Defaults to true from the field initializer and from both factory methods; only
                // SetIsPositiveDirection changes it afterwards, and only when the node is nearer
                // one end.
                return m_isPositiveDirection;
            }
        }

        /// <summary>
        /// 是否弧形梁
        /// </summary>
        public bool IsArcPole
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The bulge is compared with zero using IsEqual's default tolerance, so a tiny
                // nonzero bulge still counts as straight; every arc/line branch in this class keys
                // off this test.
                return !NorvaDor.Geometry.IsEqual(m_bulge, 0);
            }
        }

        /// <summary>
        /// 中轴线-起点
        /// </summary>
        public XYZ StartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_ptStart;
            }
        }

        /// <summary>
        /// 中轴线-终点
        /// </summary>
        public XYZ EndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_ptEnd;
            }
        }

        /// <summary>
        /// 正向边线-起点
        /// </summary>
        public XYZ PositiveStartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_ptPositiveStart;
            }
        }

        /// <summary>
        /// 正向边线-终点
        /// </summary>
        public XYZ PositiveEndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_ptPositiveEnd;
            }
        }

        /// <summary>
        /// 负向边线-起点
        /// </summary>
        public XYZ NegativeStartPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_ptNegativeStart;
            }
        }

        /// <summary>
        /// 负向边线-终点
        /// </summary>
        public XYZ NegativeEndPoint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_ptNegativeEnd;
            }
        }

        /// <summary>
        /// 弧形中轴线弓高(正值表示正方向，负值表示反方向)
        /// </summary>
        public double Bulge
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Zero for a straight pole; its sign also picks the arc normal (+Z for positive,
                // -Z for negative) in Normal and ToCurve.
                return  m_bulge;
            }
        }

        /// <summary>
        /// 正向边线的中轴线的半幅度
        /// </summary>
        public double PositiveHalfWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Used by MergeTwoPole to check that two poles have the same edge offsets before
                // joining them.
                double halfWidth = 0;
                if (IsArcPole)
                {
                    // For an arc the positive edge lies outside the centreline circle, so the half
                    // width is the edge start's distance from the centre minus the radius: radius
                    // 10 and edge start 10.5 from the centre give 0.5.
                    XYZ ptCenterArc = null;
                    NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenterArc);
                    halfWidth = m_ptPositiveStart.DistanceTo(ptCenterArc) - Radius;
                }
                else
                {
                    // For a straight pole the half width is the perpendicular distance from the
                    // edge start to the centreline, measured via the foot of the perpendicular on
                    // the start-end line.
                    halfWidth = NorvaDor.Geometry.CalculateFootPoint(m_ptStart, m_ptEnd, m_ptPositiveStart).DistanceTo(m_ptPositiveStart);
                }

                return halfWidth;
            }
        }

        /// <summary>
        /// 负向边线的中轴线的半幅度
        /// </summary>
        public double NegativeHalfWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                double halfWidth = 0;
                if (IsArcPole)
                {
                    XYZ ptCenterArc = null;
                    NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenterArc);

                    // The negative edge lies inside the circle, so the order is reversed: radius
                    // 10 and edge start 9.5 from the centre give 0.5, matching how the arc factory
                    // places that edge at radius minus the negative half width.
                    halfWidth = Radius - m_ptNegativeStart.DistanceTo(ptCenterArc);
                }
                else
                {
                    halfWidth = NorvaDor.Geometry.CalculateFootPoint(m_ptStart, m_ptEnd, m_ptNegativeStart).DistanceTo(m_ptNegativeStart);
                }

                return halfWidth;
            }
        }

        /// <summary>
        /// 弧形中轴线的圆心
        /// </summary>
        public XYZ Center
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A straight pole has no centre; callers must check IsArcPole first, as
                // ExtendStartPoint and CreateCurve do, or handle null.
                if (NorvaDor.Geometry.IsEqual(m_bulge, 0))
                {
                    return null;
                }

                XYZ ptCenter = null;
                NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenter);

                return ptCenter;
            }
        }

        /// <summary>
        /// 弧形中轴线的圆半径
        /// </summary>
        public double Radius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Straight poles report double.MaxValue instead of a radius, so code dividing by
                // Radius only does so in its arc branch.
                if (NorvaDor.Geometry.IsEqual(m_bulge, 0))
                {
                    return double.MaxValue;
                }

                double radius = 0;
                NorvaDor.Geometry.GetRadiusWithBulge(m_ptStart, m_ptEnd, m_bulge, ref radius);

                return radius;
            }
        }

        /// <summary>
        /// 法线方向
        /// </summary>
        public XYZ Normal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                XYZ normal = null;
                if (IsArcPole)
                {
                    // For an arc the normal is the rotation axis, +Z for a positive bulge and -Z
                    // for a negative one; MergeTwoPole and the arc factory compare it with
                    // XYZ.BasisZ.
                    normal = XYZ.BasisZ;
                    if (NorvaDor.Geometry.LessThan(Bulge, 0))
                    {
                        normal = normal.Negate();
                    }
                }
                else
                {
                    // For a straight pole this is the unit direction from start to end, not a
                    // perpendicular; MergeTwoPole therefore tests straight poles for parallel
                    // direction with IsParallel.
                    normal = (EndPoint - StartPoint).Normalize();
                }

                return normal;
            }
        }

        #endregion 对外属性

        #region 业务处理

        /// <summary>
        /// 是否和另一个梁相同
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SameAs(Pole2D rhs)
        {
            // 直接相同
            if (IsSamePoint2D(m_ptStart, rhs.m_ptStart)
                && IsSamePoint2D(m_ptEnd, rhs.m_ptEnd)
                && NorvaDor.Geometry.IsEqual(m_bulge, rhs.m_bulge))
            {
                // Same orientation: both ends match in X and Y and the bulges are equal.
                return true;
            }

            // 首尾颠倒
            if (IsSamePoint2D(m_ptStart, rhs.m_ptEnd)
                && IsSamePoint2D(m_ptEnd, rhs.m_ptStart)
                && NorvaDor.Geometry.IsEqual(-m_bulge, rhs.m_bulge))
            {
                // Reversed orientation: running the arc the other way flips the bulge sign, so
                // (0,0)->(10,0) with bulge 2 matches (10,0)->(0,0) with bulge -2.
                return true;
            }

            // Z is ignored throughout, since IsSamePoint2D compares only X and Y.
            return false;
        }

        /// <summary>
        /// 检测两个梁是否有重合部分，如果有重合部分，所在重合部分的两个端点
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NorvaDor.Geometry.OverlapType TestOverlap(Pole2D rhs)
        {
            // A straight pole and an arc pole are never classed as overlapping, whatever their
            // positions.
            if (IsArcPole != rhs.IsArcPole)
            {
                return NorvaDor.Geometry.OverlapType._OT_None;
            }

            NorvaDor.Geometry.OverlapType overlapType = NorvaDor.Geometry.OverlapType._OT_None;
            if (IsArcPole)
            {
                XYZ ptOverlapStart = null;
                XYZ ptOverlapEnd = null;
                // Both arcs pass their centre and normal so the routine can tell whether they lie
                // on the same circle and turn the same way; the result is the overlap
                // classification returned by this call.
                overlapType = NorvaDor.Geometry.IsOverlapOfTwoArc(StartPoint, EndPoint, Center, Normal,
                    rhs.StartPoint, rhs.EndPoint, rhs.Center, rhs.Normal, ref ptOverlapStart, ref ptOverlapEnd);
            }
            else
            {
                XYZ ptOverlapStart = null;
                XYZ ptOverlapEnd = null;
                // For straight poles only the four endpoints are needed.
                overlapType = NorvaDor.Geometry.IsOverlapOfTwoLine(StartPoint, EndPoint, rhs.StartPoint, rhs.EndPoint,
                    ref ptOverlapStart, ref ptOverlapEnd);
            }

            return overlapType;
        }

        #endregion 业务处理

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pole2D()
        {
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="rhs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pole2D(Pole2D rhs)
        {
            // Copies every field, including the direction flag, so the copy answers all queries
            // the same as the source.
            m_componentId = rhs.m_componentId;
            m_ptStart = rhs.m_ptStart;
            m_ptEnd = rhs.m_ptEnd;
            m_bulge = rhs.m_bulge;
            m_ptPositiveStart = rhs.m_ptPositiveStart;
            m_ptPositiveEnd = rhs.m_ptPositiveEnd;
            m_ptNegativeStart = rhs.m_ptNegativeStart;
            m_ptNegativeEnd = rhs.m_ptNegativeEnd;
            m_isPositiveDirection = rhs.m_isPositiveDirection;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="componentId"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="bulge"></param>
        /// <param name="ptPositiveStart"></param>
        /// <param name="ptPositiveEnd"></param>
        /// <param name="ptNegativeStart"></param>
        /// <param name="ptNegativeEnd"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pole2D(ElementId componentId, XYZ ptStart, XYZ ptEnd, double bulge, XYZ ptPositiveStart, 
            XYZ ptPositiveEnd, XYZ ptNegativeStart, XYZ ptNegativeEnd, bool positiveDirection)
        {
            // Every point is flattened to Z = 0 here, so all later distance and equality tests
            // work in plan; the bulge is stored as given.
            m_componentId = componentId;
            m_ptStart = To2D(ptStart);
            m_ptEnd = To2D(ptEnd);
            m_bulge = bulge;
            m_ptPositiveStart = To2D(ptPositiveStart);
            m_ptPositiveEnd = To2D(ptPositiveEnd);
            m_ptNegativeStart = To2D(ptNegativeStart);
            m_ptNegativeEnd = To2D(ptNegativeEnd);
            m_isPositiveDirection = positiveDirection;
        }

        #endregion 构造函数

        #region 辅助函数

        /// <summary>
        /// 是否和另一个点相同
        /// </summary>
        /// <param name="lhs"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSamePoint2D(XYZ lhs, XYZ rhs)
        {
            // Both coordinates must fall within XYZComparer.Epsilon; the Z values play no part.
            if (NorvaDor.Geometry.IsEqual(lhs.X, rhs.X, NorvaDor.XYZComparer.Epsilon)
                && NorvaDor.Geometry.IsEqual(lhs.Y, rhs.Y, NorvaDor.XYZComparer.Epsilon))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断点位于哪个半平面(离起点近为正向，离终点近为反向)
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PointSide GetPointSide(XYZ pt)
        {
            // Classifies the node by which end it is nearer. With start (0,0) and end (10,0), a
            // node at (1,0) gives 1 < 9 and so the start side.
            double distToStart = m_ptStart.DistanceTo(pt);
            double distToEnd = m_ptEnd.DistanceTo(pt);
            // The fixed 1e-09 tolerance means only a node practically equidistant from both ends
            // falls through to PtOnMiddle.
            if (NorvaDor.Geometry.LessThan(distToStart, distToEnd, 1e-09))
            {
                return PointSide.PtOnPositionHalf;
            }

            if (NorvaDor.Geometry.GreaterThan(distToStart, distToEnd, 1e-09))
            {
                return PointSide.PtInOppositeHalf;
            }

            // A node on the perpendicular bisector, such as (5,3) for the pole above, lands here;
            // every Cur* getter then returns null and every setter returns false.
            return PointSide.PtOnMiddle;
        }
        #endregion 辅助函数

        #region 二维化

        /// <summary>
        /// 二维化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void To2D()
        {
            // Rewrites all six stored points with Z = 0; it needs every point to be non-null,
            // which the parameterless constructor does not provide.
            m_ptStart = new XYZ(m_ptStart.X, m_ptStart.Y, 0);
            m_ptEnd = new XYZ(m_ptEnd.X, m_ptEnd.Y, 0);
            m_ptPositiveStart = new XYZ(m_ptPositiveStart.X, m_ptPositiveStart.Y, 0);
            m_ptPositiveEnd = new XYZ(m_ptPositiveEnd.X, m_ptPositiveEnd.Y, 0);
            m_ptNegativeStart = new XYZ(m_ptNegativeStart.X, m_ptNegativeStart.Y, 0);
            m_ptNegativeEnd = new XYZ(m_ptNegativeEnd.X, m_ptNegativeEnd.Y, 0);
        }

        /// <summary>
        /// 二维化
        /// </summary>
        /// <param name="pt">点</param>
        /// <returns>二维化点</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ To2D(XYZ pt)
        {
            // Returns a new point with the same X and Y and Z set to 0.
            return new XYZ(pt.X, pt.Y, 0);
        }

        #endregion 二维化

        #region 属性

        /// <summary>
        /// 长度
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double Length()
        {
            // Arc length is sweep angle times radius; straight length is the chord.
            if (IsArcPole)
            {
                // 先求圆心
                XYZ ptCenter = null;
                // The centre is derived afresh from start, end and bulge rather than stored.
                NorvaDor.Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref ptCenter);

                // 再求弧度
                double radius = ptCenter.DistanceTo(StartPoint);
                // The radius is taken as the centre-to-start distance, and the two polar angles of
                // the ends around the centre feed the sweep.
                double angle0 = NorvaDor.Geometry.getAngle(ptCenter, StartPoint);
                double angle1 = NorvaDor.Geometry.getAngle(ptCenter, EndPoint);
                double between = NorvaDor.Geometry.BetweenTheAngles(angle0, angle1, true);
                // A negative bulge turns the other way, so the angle arguments are swapped to
                // measure the sweep in that direction; with radius 5 and a sweep of π/2 the length
                // is about 7.85.
                if (NorvaDor.Geometry.LessThan(Bulge, 0))
                {
                    between = NorvaDor.Geometry.BetweenTheAngles(angle1, angle0, true);
                }

                return between * radius;
            }
            else
            {
                // For a straight pole the chord from start to end is the length.
                return StartPoint.DistanceTo(EndPoint);
            }
        }

        /// <summary>
        /// 延长起点
        /// </summary>
        /// <param name="offset">起点偏移距离</param>
        /// <returns>起点位置</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ ExtendStartPoint(double offset)
        {
            // Returns a new point without changing the pole; a negative offset moves the point
            // back along the pole instead.
            if (IsArcPole)
            {
                // 已知弧长 圆半径 求角度
                double angle = offset / Radius;
                // Converts the arc-length offset to an angle: offset 1 on radius 10 is 0.1
                // radians, then the radial direction of the start is turned by that angle.
                XYZ dir = (StartPoint - Center).Normalize();

                // Rotating by minus the angle about the arc normal moves the start backwards, away
                // from the end, and the result stays on the same circle.
                dir = NorvaDor.Geometry.RotateTo(dir, -angle, Normal);
                return Center + dir * Radius;
            }
            else
            {
                // The start moves away from the end along the end-to-start direction: start (0,0),
                // end (10,0) and offset 2 give (-2,0).
                return StartPoint + (StartPoint - EndPoint).Normalize() * offset;
            }
        }

        /// <summary>
        /// 延长终点
        /// </summary>
        /// <param name="offset">终点偏移距离</param>
        /// <returns>终点位置</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ ExtendEndPoint(double offset)
        {
            if (IsArcPole)
            {
                // 已知弧长 圆半径 求角度
                double angle = offset / Radius;
                XYZ dir = (EndPoint - Center).Normalize();
                // The end is turned forwards by the positive angle about the normal, the mirror of
                // ExtendStartPoint.
                dir = NorvaDor.Geometry.RotateTo(dir, angle, Normal);
                return Center + dir * Radius;
            }
            else
            {
                // The end moves further from the start: start (0,0), end (10,0) and offset 2 give
                // (12,0).
                return EndPoint + (EndPoint - StartPoint).Normalize() * offset;
            }
        }

        /// <summary>
        /// 从某个点的半平面(另一个点可不在该平面中)处获取角度
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <param name="curAngle"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetAngle(XYZ ptCurNodePos, ref double curAngle)
        {
            // Produces the heading of the pole as it leaves the node's end; returns false without
            // touching curAngle when the node is equidistant from both ends.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                if (!IsArcPole)
                {
                    // From the start side a straight pole heads from start to end.
                    curAngle = NorvaDor.Geometry.getAngle(m_ptStart, m_ptEnd);
                }
                else if (NorvaDor.Geometry.LessThan(m_bulge, 0))
                {
                    XYZ ptCenter = new XYZ(0, 0, 0);
                    NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenter);

                    // For an arc the heading is the tangent, a quarter turn from the radial angle;
                    // with a negative bulge it is the radial angle minus π/2, then normalised by
                    // formatAngle.
                    curAngle = NorvaDor.Geometry.getAngle(ptCenter, m_ptStart);
                    curAngle = NorvaDor.Geometry.formatAngle(curAngle - Math.PI / 2);
                }
                else
                {
                    XYZ ptCenter = new XYZ(0, 0, 0);
                    NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenter);
                    curAngle = NorvaDor.Geometry.getAngle(ptCenter, m_ptStart);
                    // With a positive bulge the tangent at the start is the radial angle plus π/2:
                    // if the centre-to-start angle is 0 the heading is π/2.
                    curAngle = NorvaDor.Geometry.formatAngle(curAngle + Math.PI / 2);
                }

                return true;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                if (!IsArcPole)
                {
                    // From the end side the pole is walked backwards, so a straight pole heads
                    // from end to start.
                    curAngle = NorvaDor.Geometry.getAngle(m_ptEnd, m_ptStart);
                }
                else if (NorvaDor.Geometry.LessThan(m_bulge, 0))
                {
                    XYZ ptCenter = new XYZ(0, 0, 0);
                    NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenter);

                    curAngle = NorvaDor.Geometry.getAngle(ptCenter, m_ptEnd);
                    // Walking backwards flips the turning sense, so at the end a negative bulge
                    // uses plus π/2, the opposite of the start-side case.
                    curAngle = NorvaDor.Geometry.formatAngle(curAngle + Math.PI / 2);
                }
                else
                {
                    XYZ ptCenter = new XYZ(0, 0, 0);
                    NorvaDor.Geometry.GetCenterWithBulge(m_ptStart, m_ptEnd, m_bulge, ref ptCenter);
                    curAngle = NorvaDor.Geometry.getAngle(ptCenter, m_ptEnd);
                    // Likewise a positive bulge uses minus π/2 at the end.
                    curAngle = NorvaDor.Geometry.formatAngle(curAngle - Math.PI / 2);
                }

                return true;
            }

            // PtOnMiddle: no heading can be chosen, and curAngle is left unchanged.
            return false;
        }

        /// <summary>
        /// 从某个点的半平面(另一个点可不在该平面中)处获取缠绕度
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <param name="winding"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetWinding(XYZ ptCurNodePos, ref double winding)
        {
            // Produces the signed turn, in radians, the pole makes when walked away from the
            // node's end; false means the node was equidistant from both ends.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                winding = 1.0;
                if (!IsArcPole)
                {
                    // A straight pole never turns, and returning here also avoids dividing by the
                    // double.MaxValue radius.
                    winding = 0.0;
                    return true;
                }
                else if (NorvaDor.Geometry.LessThan(m_bulge, 0))
                {
                    winding = -1.0;
                }

                // Length over radius is the swept angle, signed +1 for a positive bulge and -1 for
                // a negative one: an arc of length 15.7 on radius 10 gives 1.57.
                winding = winding * (Length() / Radius);
                return true;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // From the end side the signs are reversed, so the same arc walked backwards gives
                // the negated turn.
                winding = -1.0;
                if (!IsArcPole)
                {
                    winding = 0.0;
                    return true;
                }
                else if (NorvaDor.Geometry.LessThan(m_bulge, 0))
                {
                    winding = 1.0;
                }

                // Same magnitude as the start side, opposite sign: the positive-bulge arc above
                // gives -1.57 here.
                winding = winding * (Length() / Radius);
                return true;
            }

            // PtOnMiddle leaves winding unchanged.
            return false;
        }

        /// <summary>
        /// 根据当前点所在半平面设置方向
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsPositiveDirection(XYZ ptCurNodePos)
        {
            // The flag becomes true when the node is nearer the start and false when nearer the
            // end; an equidistant node leaves it as it was.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                m_isPositiveDirection = true;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                m_isPositiveDirection = false;
            }
        }

        /// <summary>
        /// 当前半平面处的起点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ CurStartPoint(XYZ ptCurNodePos)
        {
            // The Cur* getters present the pole as if it began at the node's end: from the end
            // side the stored end is returned as the start.
            PointSide b = GetPointSide(ptCurNodePos);

            if (b == PointSide.PtOnPositionHalf)
            {
                return m_ptStart;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                return m_ptEnd;
            }

            // Null for an equidistant node; callers must handle it.
            return null;
        }

        /// <summary>
        /// 当前半平面处的终点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ CurEndPoint(XYZ ptCurNodePos)
        {
            // Mirror of CurStartPoint: the end away from the node.
            PointSide b = GetPointSide(ptCurNodePos);

            if (b == PointSide.PtOnPositionHalf)
            {
                return m_ptEnd;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                return m_ptStart;
            }

            return null;
        }

        /// <summary>
        /// 当前半平面处的弓高
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double CurBulge(XYZ ptCurNodePos)
        {
            double bulge = 0;
            // Straight poles report zero from either side without classifying the node.
            if (!IsArcPole)
            {
                return bulge;
            }

            PointSide b = GetPointSide(ptCurNodePos);

            if (b == PointSide.PtOnPositionHalf)
            {
                bulge = m_bulge;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // Walking an arc backwards negates its bulge, the same rule SameAs uses for
                // reversed poles.
                bulge = -m_bulge;
            }

            return bulge;
        }

        /// <summary>
        /// 当前半平面处的正向边线起点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ CurPositiveStartPoint(XYZ ptCurNodePos)
        {
            PointSide b = GetPointSide(ptCurNodePos);

            if (b == PointSide.PtOnPositionHalf)
            {
                return m_ptPositiveStart;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // Walking backwards swaps left and right as well as start and end, so the positive
                // edge seen from the end side is the stored negative edge, starting at its stored
                // end.
                return m_ptNegativeEnd;
            }

            return null;
        }

        /// <summary>
        /// 当前半平面处的正向边线终点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ CurPositiveEndPoint(XYZ ptCurNodePos)
        {
            PointSide b = GetPointSide(ptCurNodePos);

            if (b == PointSide.PtOnPositionHalf)
            {
                return m_ptPositiveEnd;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // From the end side the positive edge ends where the stored negative edge starts.
                return m_ptNegativeStart;
            }

            return null;
        }

        /// <summary>
        /// 设置当前半平面处的正向边线起点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetCurPositiveStartPoint(XYZ ptCurNodePos, XYZ ptNewPos)
        {
            // Writes the field that CurPositiveStartPoint reads for the same node, so a set
            // followed by a get from the same node returns ptNewPos; the point is stored as given,
            // without flattening.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                m_ptPositiveStart = ptNewPos;
                return true;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // From the end side the stored negative edge's end is replaced.
                m_ptNegativeEnd = ptNewPos;
                return true;

            }

            return false;
        }

        /// <summary>
        /// 设置当前半平面处的正向边线终点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetCurPositiveEndPoint(XYZ ptCurNodePos, XYZ ptNewPos)
        {
            // Mirror of the getter: the start-side node writes the positive edge end, the end-side
            // node writes the negative edge start.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                m_ptPositiveEnd = ptNewPos;
                return true;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                m_ptNegativeStart = ptNewPos;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 当前半平面处的负向边线起点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ CurNegativeStartPoint(XYZ ptCurNodePos)
        {
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                return m_ptNegativeStart;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // From the end side the negative edge is the stored positive edge, starting at its
                // stored end.
                return m_ptPositiveEnd;
            }

            return null;
        }

        /// <summary>
        /// 当前半平面处的负向边线终点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ CurNegativeEndPoint(XYZ ptCurNodePos)
        {
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                return m_ptNegativeEnd;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                // From the end side the negative edge ends at the stored positive edge's start.
                return m_ptPositiveStart;
            }

            return null;
        }

        /// <summary>
        /// 设置当前半平面处的负向边线起点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetCurNegativeStartPoint(XYZ ptCurNodePos, XYZ ptNewPos)
        {
            // Writes the same field CurNegativeStartPoint reads for this node; returns false,
            // changing nothing, for an equidistant node.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                m_ptNegativeStart = ptNewPos;
                return true;

            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                m_ptPositiveEnd = ptNewPos;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 设置当前半平面处的负向边线终点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SetCurNegativeEndPoint(XYZ ptCurNodePos, XYZ ptNewPos)
        {
            // The start-side node writes the negative edge end; the end-side node writes the
            // positive edge start.
            PointSide b = GetPointSide(ptCurNodePos);
            if (b == PointSide.PtOnPositionHalf)
            {
                m_ptNegativeEnd = ptNewPos;
                return true;
            }
            else if (b == PointSide.PtInOppositeHalf)
            {
                m_ptPositiveStart = ptNewPos;
                return true;
            }

            return false;
        }
        #endregion 属性

        #region 扩展处理

        /// <summary>
        /// 普通线 合并
        /// </summary>
        /// <param name="pole1"></param>
        /// <param name="pole2"></param>
        /// <param name="mergePole"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool MergeTwoPole(Pole2D pole1, Pole2D pole2, ref Pole2D mergePole)
        {
            // 都是弯梁或者都是直梁 才能组合
            if (pole1.IsArcPole != pole2.IsArcPole)
            {
                return false;
            }

            // 获取线
            XYZ ptStart = null;
            XYZ ptEnd = null;
            double posiHalfWidth = 0;
            double negaHalfWidth = 0;
            double posiHalfWidth2 = 0;
            double negaHalfWidth2 = 0;

            // Four cases cover which endpoints are shared; each picks the far ends as the merged
            // start and end. Here pole2 runs into pole1, so the merged pole goes from pole2's
            // start to pole1's end.
            if (NorvaDor.Geometry.IsEqual(pole1.StartPoint, pole2.EndPoint, NorvaDor.XYZComparer.Epsilon))
            {
                ptStart = pole2.StartPoint;
                ptEnd = pole1.EndPoint;
                posiHalfWidth = pole1.PositiveHalfWidth;
                negaHalfWidth = pole1.NegativeHalfWidth;
                posiHalfWidth2 = pole2.PositiveHalfWidth;
                negaHalfWidth2 = pole2.NegativeHalfWidth;
            }
            else if (NorvaDor.Geometry.IsEqual(pole1.StartPoint, pole2.StartPoint, NorvaDor.XYZComparer.Epsilon))
            {
                // Shared starts: pole1 is traversed backwards from its end, so its positive and
                // negative half widths swap to stay on the same sides as pole2's.
                ptStart = pole1.EndPoint;
                ptEnd = pole2.EndPoint;
                posiHalfWidth = pole1.NegativeHalfWidth;
                negaHalfWidth = pole1.PositiveHalfWidth;
                posiHalfWidth2 = pole2.PositiveHalfWidth;
                negaHalfWidth2 = pole2.NegativeHalfWidth;
            }
            else if (NorvaDor.Geometry.IsEqual(pole1.EndPoint, pole2.StartPoint, NorvaDor.XYZComparer.Epsilon))
            {
                // Pole1 runs into pole2: both keep their orientation and their half widths as
                // stored.
                ptStart = pole1.StartPoint;
                ptEnd = pole2.EndPoint;
                posiHalfWidth = pole1.PositiveHalfWidth;
                negaHalfWidth = pole1.NegativeHalfWidth;
                posiHalfWidth2 = pole2.PositiveHalfWidth;
                negaHalfWidth2 = pole2.NegativeHalfWidth;
            }
            else if (NorvaDor.Geometry.IsEqual(pole1.EndPoint, pole2.EndPoint, NorvaDor.XYZComparer.Epsilon))
            {
                // Shared ends: pole2 is traversed backwards to its start, so its half widths are
                // the ones swapped.
                ptStart = pole1.StartPoint;
                ptEnd = pole2.StartPoint;
                posiHalfWidth = pole1.PositiveHalfWidth;
                negaHalfWidth = pole1.NegativeHalfWidth;
                // Cases are tested in order, so when more than one pair of ends coincide the first
                // matching case decides.
                negaHalfWidth2 = pole2.PositiveHalfWidth;
                posiHalfWidth2 = pole2.NegativeHalfWidth;
            }
            else
            {
                // No shared endpoint within XYZComparer.Epsilon; mergePole is left untouched.
                return false;
            }

            // Both sides must have equal widths after the swaps above, otherwise the merged pole
            // could not keep a single offset per side.
            if (!NorvaDor.Geometry.IsEqual(posiHalfWidth, posiHalfWidth2, NorvaDor.XYZComparer.Epsilon) ||
                !NorvaDor.Geometry.IsEqual(negaHalfWidth, negaHalfWidth2, NorvaDor.XYZComparer.Epsilon))
            {
                return false;
            }

            if (pole1.IsArcPole)
            {

                // Arcs must turn the same way; a +Z and a -Z arc are rejected.
                if (!NorvaDor.Geometry.IsEqual(pole1.Normal, pole2.Normal))
                {
                    return false;
                }
                // 如果圆弧起点和终点相同 则无法判断方向 不能合并
                if (NorvaDor.Geometry.IsEqual(ptStart, ptEnd, NorvaDor.XYZComparer.Epsilon))
                {
                    // Coinciding far ends would mean the two arcs close a full circle, and the
                    // factory could not derive an orientation from them.
                    return false;
                }
                // Passed to GetBulge, computed here but not used afterwards.
                bool normalPositive = false;
                if (NorvaDor.Geometry.IsEqual(pole1.Normal, XYZ.BasisZ))
                {
                    normalPositive = true;
                }
                // The arcs must lie on practically the same circle: centres and radii each within
                // the tolerance from MMToFeet(1).
                double actualLenth = pole1.Center.DistanceTo(pole2.Center);
                double dValue = Math.Abs(pole1.Radius - pole2.Radius);

                // Exceeding either tolerance rejects the merge and leaves mergePole untouched.
                if (NorvaDor.Geometry.GreaterThan(actualLenth, LoopSearch.Common.MMToFeet(1)) || NorvaDor.Geometry.GreaterThan(dValue, LoopSearch.Common.MMToFeet(1)))
                {
                    return false;
                }

                double newBulge = NorvaDor.Geometry.GetBulge(ptStart, ptEnd, pole1.Center, normalPositive);

                // 生成线
                mergePole = Pole2D.NewStructure2DPole(pole1.ComponentId, ptStart, ptEnd, pole1.Center,
                    pole1.Normal, posiHalfWidth, negaHalfWidth);
            }
            else
            {
                // Straight poles must run along parallel directions; Normal holds the unit
                // direction for a straight pole.
                if (!NorvaDor.Geometry.IsParallel(pole1.Normal, pole2.Normal))
                {
                    return false;
                }

                // The merged line reuses pole1's component id and the width pair chosen above.
                mergePole = Pole2D.NewStructure2DPole(pole1.ComponentId, ptStart, ptEnd, posiHalfWidth, negaHalfWidth);
            }

            // A zero-length result, for example two poles that exactly cancel, is rejected, but
            // mergePole has already been replaced by then.
            if (NorvaDor.Geometry.IsEqual(mergePole.Length(), 0, NorvaDor.XYZComparer.Epsilon))
            {
                return false;
            }

            return true;
        }
        #endregion 扩展处理

        /// <summary>
        /// 转墙和结构梁
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="posiHalfWidth"></param>
        /// <param name="negaHalfWidth"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pole2D NewStructure2DPole(ElementId id, XYZ ptStart, XYZ ptEnd, double posiHalfWidth, double negaHalfWidth)
        {
            // 计算平移方向
            XYZ ptoffDir = NorvaDor.Geometry.RotateTo((ptEnd - ptStart).Normalize(),-Math.PI / 2, XYZ.BasisZ);
            // The side direction is the unit direction rotated by -π/2 about Z; the positive edge
            // lies along it and the negative edge opposite it.
            XYZ ptoffDir2 = ptoffDir.Negate();
            // Scaled to each side's half width: with start (0,0), end (10,0) and widths 0.5 and
            // 0.3, the positive edge is 0.5 and the negative edge 0.3 from the centreline.
            ptoffDir *= posiHalfWidth;
            ptoffDir2 *= negaHalfWidth;

            // 正负偏移线
            XYZ ptPositiveStart = ptStart + ptoffDir;
            // Each edge is the centreline shifted sideways, so both edges stay parallel to it and
            // just as long.
            XYZ ptPositiveEnd = ptEnd + ptoffDir;
            XYZ ptNegativeStart = ptStart + ptoffDir2;
            XYZ ptNegativeEnd = ptEnd + ptoffDir2;

            // 生成墙的模拟结构梁
            Pole2D pole = new Pole2D(id, ptStart, ptEnd, 0, ptPositiveStart, ptPositiveEnd,
                ptNegativeStart, ptNegativeEnd, true);

            // Bulge 0 marks the result as straight, and the direction flag starts as true.
            return pole;
        }

        /// <summary>
        /// 圆的扩线
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="ptCenter"></param>
        /// <param name="normal"></param>
        /// <param name="posiHalfWidth"></param>
        /// <param name="negaHalfWidth"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pole2D NewStructure2DPole(ElementId id, XYZ ptStart,XYZ ptEnd, XYZ ptCenter,XYZ normal,double posiHalfWidth, double negaHalfWidth)
        {
            // 统一朝向
            if (!NorvaDor.Geometry.IsEqual(normal, XYZ.BasisZ))
            {
                // Arcs with a normal other than +Z are reversed, so the bulge below is always
                // computed for a +Z turn and the stored pole has one orientation.
                XYZ ptTemp = ptStart;
                ptStart = ptEnd;
                ptEnd = ptTemp;
            }
            // The radius comes from the centre-to-start distance, so the start is assumed to lie
            // on the circle around ptCenter.
            double Bulge = NorvaDor.Geometry.GetBulge(ptStart, ptEnd, ptCenter, true);
            double dRadius = ptCenter.DistanceTo(ptStart);
            // The positive edge sits on a circle larger by posiHalfWidth: radius 10 and width 0.5
            // put its ends 10.5 from the centre, along the same radial lines as the centreline
            // ends.
            XYZ posNormal = (ptStart - ptCenter).Normalize() * (dRadius + posiHalfWidth);
            XYZ posNormal2 = (ptEnd - ptCenter).Normalize() * (dRadius + posiHalfWidth);
            // The negative edge sits on the smaller circle, radius minus negaHalfWidth, 9.5 in the
            // same example.
            XYZ posNormal3 = (ptStart - ptCenter).Normalize() * (dRadius - negaHalfWidth);
            XYZ posNormal4 = (ptEnd - ptCenter).Normalize() * (dRadius - negaHalfWidth);

            // 生成偏移点
            XYZ posStart = ptCenter + posNormal;
            XYZ posEnd = ptCenter + posNormal2;
            XYZ posStart2 = ptCenter + posNormal3;
            XYZ posEnd2 = ptCenter + posNormal4;

            // 生成墙的模拟结构梁
            Pole2D pole = new Pole2D(id, ptStart, ptEnd, Bulge, posStart, posEnd,
                posStart2, posEnd2, true);

            return pole;
        }

        /// <summary>
        /// 墙转换为直线结构梁
        /// </summary>
        /// <param name="wall">墙</param>
        /// <returns>结构梁</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pole2D TransformWallToStructure2DPole(Wall wall)
        {
            // 获取半宽度
            double width = wall.Width;
            // Wall thickness is split evenly, so both edges get the same half width.
            double halfWidth = width / 2;

            Pole2D pole = null;

            // 创建墙体的中轴线--line/arc
            LocationCurve mLocationLine = ((Element)wall).Location as LocationCurve;

            // The wall's location is read as a LocationCurve; its two ends are flattened before
            // use.
            Curve locationCurve = mLocationLine.Curve;
            // 获取起点
            XYZ ptStart = To2D(RevitDocumentExtension.GetHYEndPoint(locationCurve, 0));

            // 获取终点
            XYZ ptEnd = To2D(RevitDocumentExtension.GetHYEndPoint(locationCurve, 1));

            // Only a Line or an Arc location produces a pole; any other curve type leaves the
            // result null.
            Line line0 = locationCurve as Line;
            if (null != line0)
            {
                // 生成线
                pole = Pole2D.NewStructure2DPole(((Element)wall).Id, ptStart, ptEnd, halfWidth, halfWidth);
            }

            Arc arc = locationCurve as Arc;
            if (null != arc)
            {
                // The arc centre is flattened like the ends, and the arc normal decides whether
                // the arc factory swaps the ends.
                pole = Pole2D.NewStructure2DPole(((Element)wall).Id, ptStart, ptEnd, To2D(arc.Center), arc.Normal, halfWidth, halfWidth);
            }

            // Null when the location curve is neither a line nor an arc.
            return pole;
        }

        /// <summary>
        /// 曲线转换为结构梁
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <param name="id"></param>
        /// <param name="posiWidth"></param>
        /// <param name="negaWidth"></param>
        /// <returns>结构梁</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Pole2D TransformWallToStructure2DPole(Curve curve, ElementId id,double posiWidth, double negaWidth)
        {
            // A null curve gives a null pole, as does any curve that is neither a Line nor an Arc.
            Pole2D pole = null;
            if (curve != null)
            {
                // 获取起点
                XYZ ptStart = To2D(RevitDocumentExtension.GetHYEndPoint(curve, 0));

                // 获取终点
                XYZ ptEnd = To2D(RevitDocumentExtension.GetHYEndPoint(curve, 1));

                // Unlike the wall overload, the two sides can have different widths.
                Line line0 = curve as Line;
                if (null != line0)
                {
                    // 生成线
                    pole = Pole2D.NewStructure2DPole(id, ptStart, ptEnd, posiWidth, negaWidth);
                }

                Arc arc = curve as Arc;
                if (null != arc)
                {
                    // The centre is flattened to Z = 0 to match the flattened ends.
                    pole = Pole2D.NewStructure2DPole(id, ptStart, ptEnd, To2D(arc.Center), arc.Normal, posiWidth, negaWidth);
                }
            }
            
            return pole;
        }


        /// <summary>
        /// 生成中轴线
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>中轴曲线</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Curve ToCurve(Autodesk.Revit.DB.Document doc, bool isBound)
        {
            if (this.IsArcPole)
            {
                // The arc turns about +Z for a positive bulge and about -Z for a negative one, as
                // in Normal.
                XYZ normal = XYZ.BasisZ;
                if (NorvaDor.Geometry.LessThan(this.Bulge, 0))
                {
                    normal = normal.Negate();
                }

                if (isBound)
                {
                    // A bounded arc is rebuilt from its two ends plus a mid point computed from
                    // the centre and turning sense, so it follows the stored side of the circle.
                    XYZ ptMid = NorvaDor.Geometry.CalculatMidPoint(this.StartPoint, this.EndPoint, this.Center, normal);
                    return RevitDocumentExtension.CreatHYArc(doc, this.StartPoint, this.EndPoint, ptMid);
                }
                else
                {
                    // For the unbounded case the three points sit on the full circle: the point at
                    // -X, a point 179 degrees round from +X about the normal, and the point at +X.
                    XYZ center = this.Center;
                    double radius = this.Radius;
                    XYZ ptStart = center - XYZ.BasisX * radius;
                    // Rotating by π minus one degree keeps the middle point distinct from the -X
                    // point.
                    XYZ ptMid = center + NorvaDor.Geometry.RotateTo(XYZ.BasisX, Math.PI - Math.PI / 180, normal) * radius;
                    XYZ ptEnd = center + XYZ.BasisX * radius;
                    return RevitDocumentExtension.CreatHYArc(doc, ptStart, ptMid, ptEnd);
                }
            }
            else
            {
                if (isBound)
                {
                    // A bounded line takes both endpoints.
                    return WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(this.StartPoint, this.EndPoint);
                }
                else
                {
                    // The unbounded line takes the start and the vector from start to end.
                    return WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetUnBound(this.StartPoint, this.EndPoint - this.StartPoint);
                }
            }
        }

        /// <summary>
        /// 生成中轴线
        /// </summary>
        /// <returns>中轴曲线</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Curve CenterCurve()
        {
            XYZ start = null;
            XYZ end = null;
            XYZ normal = XYZ.BasisZ;
            // With the flag true the curve runs from start to end about +Z; otherwise the ends are
            // swapped and the normal negated, so CreateCurve still finds the mid point on the
            // stored arc.
            if (IsPositiveDirection)
            {
                start = StartPoint;
                end = EndPoint;
            }
            else
            {
                start = EndPoint;
                end = StartPoint;
                normal = -normal;
            }

            // Null when Revit cannot build the curve, for example from coinciding points.
            return CreateCurve(start, end, normal);
        }

        /// <summary>
        /// 生成负向边线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Curve NegativeCurve()
        {
            XYZ start = null;
            XYZ end = null;
            XYZ normal = XYZ.BasisZ;
            // The flag picks which stored edge pair is used and in which order; the normal is
            // flipped together with the order, as in CenterCurve.
            if (IsPositiveDirection)
            {
                start = PositiveStartPoint;
                end = PositiveEndPoint;
            }
            else
            {
                start = NegativeEndPoint;
                end = NegativeStartPoint;
                normal = -normal;
            }

            return CreateCurve(start, end, normal);
        }

        /// <summary>
        /// 生成正向边线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Curve PositiveCurve()
        {
            XYZ start = null;
            XYZ end = null;
            XYZ normal = XYZ.BasisZ;
            // The flag picks which stored edge pair is used and in which order; the normal is
            // flipped together with the order, as in CenterCurve.
            if (IsPositiveDirection)
            {
                start = NegativeStartPoint;
                end = NegativeEndPoint;
            }
            else
            {
                start = PositiveEndPoint;
                end = PositiveStartPoint;
                normal = -normal;
            }

            return CreateCurve(start, end, normal);
        }

        /// <summary>
        /// 生成中轴曲线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.Curve CreateCurve(XYZ start, XYZ end, XYZ normal)
        {
            Curve newCurve = null;
            if (IsArcPole)
            {
                XYZ ptCenter = Center;
                // The mid point comes from the supplied ends, the centreline centre and the
                // normal, so edge curves share the centreline's centre.
                XYZ ptMiddle = NorvaDor.Geometry.CalculatMidPoint(start, end, ptCenter, normal);

                try
                {
                    // Arc.Create takes its two end points then a point on the arc; a negative
                    // bulge passes the ends in reverse order.
                    if (NorvaDor.Geometry.LessThan(Bulge, 0))
                    {
                        newCurve = Autodesk.Revit.DB.Arc.Create(end, start, ptMiddle);
                    }
                    else
                    {
                        newCurve = Arc.Create(start, end, ptMiddle);
                    }
                }
                catch (Exception)
                {
                    // Any exception from Revit, for instance points too close to form an arc, is
                    // turned into a null result.
                    return null;
                }
            }
            else
            {
                try
                {
                    // A line with coinciding or too-close ends throws in Revit and is reported as
                    // null here.
                    newCurve = Line.CreateBound(start, end);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return newCurve;
        }

        /// <summary>
        /// 根据坐标系矩阵设置对应的值
        /// </summary>
        /// <param name="transform"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCurvePointByTransform(Transform transform)
        {
            // 中心线
            Curve curve = CenterCurve();

            // Each curve is rebuilt from the current fields, transformed, and its normalised
            // parameters 0 and 1 give the new end points; a curve that could not be built leaves
            // its points unchanged.
            if (null != curve)
            {
                Curve newCurve = curve.CreateTransformed(transform);
                // The new points are stored as the transform produces them and are not flattened,
                // so a transform with a Z component leaves nonzero Z values.
                m_ptStart = newCurve.Evaluate(0, true);
                m_ptEnd = newCurve.Evaluate(1, true);
            }

            // This runs after the centreline fields have changed, so the centre used to rebuild
            // the edge arcs comes from the transformed start and end.
            curve = PositiveCurve();
            if (null != curve)
            {
                Curve newCurve = curve.CreateTransformed(transform);
                m_ptPositiveStart = newCurve.Evaluate(0, true);
                m_ptPositiveEnd = newCurve.Evaluate(1, true);
            }

            // The bulge itself is never updated by this method; only the points move.
            curve = NegativeCurve();
            if (null != curve)
            {
                Curve newCurve = curve.CreateTransformed(transform);
                m_ptNegativeStart = newCurve.Evaluate(0, true);
                m_ptNegativeEnd = newCurve.Evaluate(1, true);
            }
        }
        //0-基本元素属性变量
        private ElementId m_componentId;
        /// <summary>
        /// Stored with Z = 0 by the main constructor and To2D; SetCurvePointByTransform and the
        /// setters store points as given.
        /// </summary>
        private XYZ m_ptStart;//起点
        private XYZ m_ptEnd;//终点
        /// <summary>
        /// Zero means a straight pole; otherwise its sign gives the turning sense used by Normal,
        /// Length, GetAngle and GetWinding.
        /// </summary>
        private double m_bulge;//弓高
        /// <summary>
        /// Positive edge ends; Cur* accessors swap these with the negative ends when viewed from
        /// the pole's end side.
        /// </summary>
        private XYZ m_ptPositiveStart;//正面起点
        private XYZ m_ptPositiveEnd;//正面终点
        /// <summary>
        /// Negative edge ends; for arcs they lie on the circle radius minus the negative half
        /// width.
        /// </summary>
        private XYZ m_ptNegativeStart;//反面起点
        private XYZ m_ptNegativeEnd;//反面终点
        //1-标志位
        private bool m_isPositiveDirection = true;
    }
}
