/*
 * Models a wall's or curve's baseline, flattened to Z = 0, as either a straight segment or an arc
 * given by a bulge value, along with two offset edges called positive and negative, each stored as
 * a start and end point. The NewPole and TransformWallToPole factories build these from Revit
 * walls or curves: straight edges are offset sideways from the ends, and arc edges are offset
 * along the radius from the center. Every node-based query first calls GetWhichLine, which picks
 * the nearer end. If the node is nearer the start, values are reported along start to end. If it
 * is nearer the end, values are reported reversed, with the positive and negative edges swapped.
 * The two setters move one edge end after checking that the new point stays on that edge's line or
 * arc span.
 */
using NorvaDor;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace AlnoVia.Utils
{
    public partial class Pole
    {
        /// <summary>
        /// Id of the source element. The Element-based constructor sets it only when the element is
        /// not null, so it can stay null.
        /// </summary>
        private ElementId _ElementId;
        private XYZ _StartPoint;
        private XYZ _EndPoint;
        /// <summary>
        /// A value equal to zero (by Geometry.IsEqual) means a straight pole. For an arc, the sign
        /// chooses the orientation: a negative bulge flips the ToCurve normal to -Z and swaps the
        /// angle order in Length.
        /// </summary>
        private double _Bulge;
        /// <summary>
        /// Positive edge ends. For arcs built by NewPole these lie at radius plus the positive half
        /// width, so on the outer side of the baseline.
        /// </summary>
        private XYZ _PositiveStartPoint;
        private XYZ _PositiveEndPoint;
        /// <summary>
        /// Negative edge ends. For arcs built by NewPole these lie at radius minus the negative
        /// half width, so on the inner side.
        /// </summary>
        private XYZ _NegativeStartPoint;
        private XYZ _NegativeEndPoint;
        /// <summary>
        /// Set from the constructor argument (every factory passes true) and later by
        /// SetIsPositiveDirection.
        /// </summary>
        private bool _IsPositiveDirection;
        private Element _Element;
        /// <summary>
        /// Null unless an Element-based constructor received a link instance.
        /// </summary>
        private RevitLinkInstance _RevitLinkInstance = null;
    }

    public partial class Pole
    {
        public ElementId ComponentId
        {
            get { return _ElementId; }
        }

        public bool IsPositiveDirection
        {
            get { return _IsPositiveDirection; }
        }

        public bool IsArcPole
        {
            get
            {
                // The value counts as an arc whenever the bulge differs from zero by
                // Geometry.IsEqual. Center, Radius and the width properties all branch on this
                // same test.
                bool isArc = false;
                if (!Geometry.IsEqual(_Bulge, 0.0))
                {
                    isArc = true;
                }
                return isArc;
            }
        }

        public XYZ StartPoint
        {
            get { return _StartPoint; }
            set
            {
                // Only the Z is dropped. The four edge points are not recomputed, so moving an end
                // leaves the edges where they were.
                _StartPoint = TransformZ0(value);
            }
        }

        public XYZ EndPoint
        {
            get { return _EndPoint; }
            set
            {
                _EndPoint = TransformZ0(value);
            }
        }

        public XYZ PositiveStartPoint
        {
            get { return _PositiveStartPoint; }
        }

        public XYZ PositiveEndPoint
        {
            get { return _PositiveEndPoint; }
        }

        public XYZ NegativeStartPoint
        {
            get { return _NegativeStartPoint; }
        }

        public XYZ NegativeEndPoint
        {
            get { return _NegativeEndPoint; }
        }

        public double Bulge
        {
            get { return _Bulge; }
        }

        /// <summary>
        /// 带中心的基线宽度部分
        /// </summary>
        public double PositiveHalfWidth
        {
            get
            {
                // The width is measured at the positive start point only. For an arc it is the
                // radial distance past the baseline radius: a center at (0,0), radius 5 and a
                // positive start at (6,0) gives 1. For a line it is the distance from the start
                // point to the point that Geometry.CalculateFootPoint returns on the baseline.
                double width = 0.0;
                if (IsArcPole)
                {
                    XYZ center = null;
                    Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref center);
                    width = _PositiveStartPoint.DistanceTo(center) - Radius;
                }
                else
                {
                    width = Geometry.CalculateFootPoint(_StartPoint, _EndPoint, _PositiveStartPoint).DistanceTo(_PositiveStartPoint);
                }
                return width;
            }
        }

        /// <summary>
        /// 带中心的基线宽度部分
        /// </summary>
        public double NegativeHalfWidth
        {
            get
            {
                // This mirrors PositiveHalfWidth, but for an arc the result is radius minus the
                // distance to the negative start. An inner edge at radius 4 on a radius-5 arc
                // therefore gives 1, not -1.
                double width = 0.0;
                if (IsArcPole)
                {
                    XYZ center = null;
                    Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref center);
                    width = Radius - _NegativeStartPoint.DistanceTo(center);
                }
                else
                {
                    width = Geometry.CalculateFootPoint(_StartPoint, _EndPoint, _NegativeStartPoint).DistanceTo(_NegativeStartPoint);
                }
                return width;
            }
        }


        public XYZ Center
        {
            get
            {
                if (Geometry.IsEqual(_Bulge, 0.0))
                {
                    // Callers must handle null for straight poles. Bounded ToCurve and the setters
                    // only read Center on the arc branch.
                    return null;    // 为null，说明可能不是弧形属性
                }

                XYZ center = null;
                Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref center);
                return center;
            }
        }

        public double Radius
        {
            get
            {
                if (Geometry.IsEqual(_Bulge, 0.0))
                {
                    // A straight pole reports an infinite-like radius. Any arithmetic on this
                    // value must first check IsArcPole.
                    return double.MaxValue;
                }
                double radius = 0;
                Geometry.GetRadiusWithBulge(_StartPoint, _EndPoint, _Bulge, ref radius);
                return radius;
            }
        }

        public Element Element
        {
            get { return _Element; }
            // Only the Element-based constructor assigns this. The ElementId-based paths leave it
            // null.
            private set { _Element = value; }
        }

        public RevitLinkInstance UseRevitLinkInstance
        {
            get { return _RevitLinkInstance; }
            private set { _RevitLinkInstance = value; }
        }
    }

    public partial class Pole
    {
        /// <summary>
        /// 基线的长度
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            // For an arc, the length is the swept angle times the distance from the center to the
            // start. For a negative bulge the angle arguments are swapped, so the sweep is
            // measured in the other rotational sense. For a line it is the chord length: (0,0) to
            // (3,4) gives 5.
            if (IsArcPole == true)
            {
                XYZ ptCenter = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref ptCenter);
                double curRadius = ptCenter.DistanceTo(StartPoint);
                double startAngle = Geometry.getAngle(ptCenter, StartPoint);
                double endAngle = Geometry.getAngle(ptCenter, EndPoint);
                double curAngle = Geometry.BetweenTheAngles(startAngle, endAngle, true);
                if (Geometry.LessThan(Bulge, 0))
                {
                    curAngle = Geometry.BetweenTheAngles(endAngle, startAngle, true);
                }
                return curAngle * curRadius;
            }
            return StartPoint.DistanceTo(EndPoint);
        }

        public Curve ToCurve(Document doc, bool isBound)
        {
            // An arc uses a normal of +Z, or -Z when the bulge is negative. This matches the bulge
            // sign to the side on which the midpoint is computed.
            if (IsArcPole == true)
            {
                XYZ normal = XYZ.BasisZ;
                if (Geometry.LessThan(Bulge, 0))
                {
                    normal = -normal;
                }
                if (isBound)
                {
                    // 方法一： 有界弧
                    XYZ pmid = Geometry.CalculatMidPoint(StartPoint, EndPoint, Center, normal);
                    return doc.CreatHYArc(StartPoint, EndPoint, pmid);
                }
                else
                {
                    // 方法二： 无界弧
                    XYZ sourcePt = Center;
                    double curRadius = Radius;
                    XYZ ptLeft = sourcePt - XYZ.BasisX * curRadius;
                    XYZ ptMiddle = sourcePt + Geometry.RotateTo(XYZ.BasisX, Math.PI - Math.PI / 180, normal) * curRadius;
                    XYZ ptRight = sourcePt + XYZ.BasisX * curRadius;
                    return doc.CreatHYArc(ptLeft, ptMiddle, ptRight);
                }
            }

            if (isBound)
            {
                // A straight pole is passed as its two ends when bounded, or as its start and the
                // start-to-end vector when unbounded.
                return ObmeMexEx.HYGetBound(StartPoint, EndPoint);
            }
            return ObmeMexEx.HYGetUnBound(StartPoint, EndPoint - StartPoint);
        }

        public void GetEndsLine(ref List<Pole> endsLineList)
        {
            // If the two half widths sum to zero, the list gets nothing. Otherwise exactly four
            // poles are appended in a fixed order: negative start, positive start, negative end,
            // positive end.
            if (Geometry.IsEqual(PositiveHalfWidth + NegativeHalfWidth, 0.0))
            {
                return;
            }
            // Each cap pole runs from an edge end to the matching baseline end, with bulge 0 and
            // zero widths. Its own edge points therefore equal its ends. These poles carry only
            // the ComponentId, not the Element or the link instance.
            Pole p1 = Pole.NewPole(ComponentId, NegativeStartPoint, StartPoint, 0, 0);
            endsLineList.Add(p1);
            Pole p2 = Pole.NewPole(ComponentId, PositiveStartPoint, StartPoint, 0, 0);
            endsLineList.Add(p2);
            Pole p3 = Pole.NewPole(ComponentId, NegativeEndPoint, EndPoint, 0, 0);
            endsLineList.Add(p3);
            Pole p4 = Pole.NewPole(ComponentId, PositiveEndPoint, EndPoint, 0, 0);
            endsLineList.Add(p4);
        }

        /// <summary>
        /// 判断当前多段线的基线元素信息 是否与 要比较的元素相同
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public bool SameAs(Pole rhs)
        {
            // Only the baseline is compared. The edge points, ids and direction flag are ignored,
            // so two walls of different thickness on one axis match.
            if (_StartPoint.IsAlmostEqualTo(rhs._StartPoint) && _EndPoint.IsAlmostEqualTo(rhs._EndPoint)
                && Geometry.IsEqual(_Bulge, rhs._Bulge))
            {
                return true;
            }

            // 判断是否与基线方向相反
            if (_StartPoint.IsAlmostEqualTo(rhs._EndPoint) && _EndPoint.IsAlmostEqualTo(rhs._StartPoint)
                && Geometry.IsEqual(-_Bulge, rhs._Bulge))
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// 获取点位和基线相关属性信息
    /// </summary>
    public partial class Pole
    {
        /// <summary>
        /// This is the end that a node position sits at. SelectionPositive means the node is at the
        /// start, and SelectionNegative means it is at the end.
        /// </summary>
        enum LineSelection { isNull = -1, SelectionPositive = 0, SelectionNegative = 1 };


        private LineSelection GetWhichLine(XYZ ptCurNodePos)
        {
            // The comparison is by distance only. With a start of (0,0), an end of (10,0) and a
            // node at (9,1), dis1 is about 9.06 and dis2 about 1.41, so the result is
            // SelectionNegative.
            double dis1 = _StartPoint.DistanceTo(ptCurNodePos);
            double dis2 = _EndPoint.DistanceTo(ptCurNodePos);
            if (Geometry.LessThan(dis1, dis2))
            {
                return LineSelection.SelectionPositive;
            }
            if (Geometry.GreaterThan(dis1, dis2))
            {
                return LineSelection.SelectionNegative;
            }
            // A node equally far from both ends, such as a midpoint, falls back to
            // SelectionPositive.
            return LineSelection.SelectionPositive;
        }
        /// <summary>
        /// Gives the heading that leaves the node along the pole. For a line this is the angle from
        /// the node's end toward the other end. For an arc it is the tangent at the node's end,
        /// found as the center-to-end angle plus or minus a quarter turn.
        /// </summary>
        public bool GetAngle(XYZ ptCurNodePos, ref double curAngle)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                if (!IsArcPole)
                {
                    curAngle = Geometry.getAngle(_StartPoint, _EndPoint);
                }
                else
                {
                    // 计算垂线
                    if (Geometry.LessThan(_Bulge, 0))
                    {
                        // 沿着逆时针方向
                        XYZ ptCenter = new XYZ(0, 0, 0);
                        Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref ptCenter);
                        // For a negative bulge, the tangent at the start is the radial angle minus
                        // pi/2, the opposite sense to the positive-bulge branch below.
                        curAngle = Geometry.getAngle(ptCenter, _StartPoint);
                        curAngle = Geometry.formatAngle(curAngle - Math.PI / 2);

                    }
                    else
                    {
                        // 沿着顺时针方向，逆时针
                        XYZ ptCenter = new XYZ(0, 0, 0);
                        Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref ptCenter);
                        curAngle = Geometry.getAngle(ptCenter, _StartPoint);
                        // Example: for a center at (0,0), a start at (5,0) and a positive bulge,
                        // the radial angle 0 becomes pi/2 before formatAngle, so the tangent
                        // points toward +Y.
                        curAngle = Geometry.formatAngle(curAngle + Math.PI / 2);
                    }
                }
                return true;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                if (!IsArcPole)
                {
                    // Leaving from the end node reverses the straight heading, from end toward
                    // start.
                    curAngle = Geometry.getAngle(_EndPoint, _StartPoint);
                }
                else
                {
                    // 计算垂线
                    if (Geometry.LessThan(_Bulge, 0))
                    {
                        // 沿着逆时针方向
                        XYZ ptCenter = new XYZ(0, 0, 0);
                        Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref ptCenter);
                        // When leaving from the end, the quarter-turn signs are the opposite of
                        // the start-end case, because the traversal runs the arc backwards.
                        curAngle = Geometry.getAngle(ptCenter, _EndPoint);
                        curAngle = Geometry.formatAngle(curAngle + Math.PI / 2);

                    }
                    else
                    {
                        // 沿着顺时针方向，逆时针
                        XYZ ptCenter = new XYZ(0, 0, 0);
                        Geometry.GetCenterWithBulge(_StartPoint, _EndPoint, _Bulge, ref ptCenter);
                        curAngle = Geometry.getAngle(ptCenter, _EndPoint);
                        curAngle = Geometry.formatAngle(curAngle - Math.PI / 2);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The winding is 0 for a straight pole, +1 or -1 for an arc, and flipped when the node is
        /// at the end. Straight poles from the factories have bulge 0, so they end with 0 here.
        /// </summary>
        public bool GetWinding(XYZ ptCurNodePos, ref int winding)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                winding = 1;
                if (!IsArcPole)
                {
                    winding = 0;
                }
                // A negative bulge overrides the default +1 for a start-end node.
                if (Geometry.LessThan(_Bulge, 0))
                {
                    winding = -1;
                }
                return true;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                winding = -1;
                if (!IsArcPole)
                {
                    winding = 0;
                }
                // At the end node the signs are mirrored, so a negative bulge gives +1.
                if (Geometry.LessThan(_Bulge, 0))
                {
                    winding = 1;
                }
                return true;
            }
            return false;
        }

        // 核心算法： 如果定位线是正方向，那么方向是正数
        public void SetIsPositiveDirection(XYZ ptCurNodePos)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                _IsPositiveDirection = true;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                _IsPositiveDirection = false;
            }
        }
    }

    /// <summary>
    /// 点位相关的获取方法
    /// </summary>
    public partial class Pole
    {
        /// <summary>
        /// 传入选取点获取当前线的开始点
        /// </summary>
        /// <param name="ptCurNodePos"></param>
        /// <returns></returns>
        public XYZ CurStartPoint(XYZ ptCurNodePos)
        {
            // When the node is at the end, the traversal is reversed, so the stored end becomes
            // the current start. Null would come only from a selection other than the two values
            // GetWhichLine returns.
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                return _StartPoint;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                return _EndPoint;
            }
            return null;
        }

        public XYZ CurEndPoint(XYZ ptCurNodePos)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                return _EndPoint;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                return _StartPoint;
            }
            return null;
        }

        /// <summary>
        /// Returns 0 for a straight pole whatever the node. For an arc, the sign is flipped when
        /// traversing from the end, the same reversal rule that SameAs accepts.
        /// </summary>
        public double CurBulge(XYZ ptCurNodePos)
        {
            double curBulge = 0;
            if (!IsArcPole)
            {
                return curBulge;
            }

            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                curBulge = Bulge;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                curBulge = -Bulge;
            }
            return curBulge;
        }

        public XYZ CurPositiveStartPoint(XYZ ptCurNodePos)
        {
            // Reversing the traversal swaps sides as well as ends. The current positive start is
            // then the stored negative end, because the left and right of the path trade places.
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                return _PositiveStartPoint;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                return _NegativeEndPoint;
            }
            return null;
        }

        public XYZ CurPositiveEndPoint(XYZ ptCurNodePos)
        {
            // From the end node, the current positive edge is the stored negative edge, walked
            // from its end back to its start.
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                return _PositiveEndPoint;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                return _NegativeStartPoint;
            }
            return null;
        }

        /// <summary>
        /// Moves the point that CurPositiveStartPoint returns for the same node. It returns false
        /// and changes nothing if the new point fails the check. From the start node it replaces
        /// _PositiveStartPoint, and from the end node it replaces _NegativeEndPoint.
        /// </summary>
        public bool SetCurPositiveStartPoint(XYZ ptCurNodePos, XYZ ptNewPos)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                if (IsArcPole)
                {
                    XYZ ptCenter = Center;
                    // For an arc, the swept angle from the new point to the fixed end is compared
                    // with the current sweep. A change larger than pi rejects the point.
                    double angle = GetAngle(ptCenter, _PositiveStartPoint, _PositiveEndPoint);
                    double tempAngle = GetAngle(ptCenter, ptNewPos, _PositiveEndPoint);

                    if (Geometry.GreaterThan(Math.Abs(tempAngle - angle), Math.PI))
                    {
                        return false;
                    }
                }
                else
                {
                    // For a line, the new point is accepted only if the direction from it to the
                    // fixed edge end equals the edge direction. For an edge from (0,1) to (10,1),
                    // the point (3,1) gives (1,0) and passes, while (12,1) gives (-1,0) and fails.
                    XYZ dirLine1 = (_PositiveEndPoint - _PositiveStartPoint).Normalize();
                    XYZ dirLine2 = (_PositiveEndPoint - ptNewPos).Normalize();
                    if (!dirLine1.IsAlmostEqualTo(dirLine2))
                    {
                        return false;
                    }
                }

                _PositiveStartPoint = ptNewPos;
                return true;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                if (IsArcPole)
                {
                    XYZ ptCenter = Center;
                    // The arc check keeps the fixed negative start and sweeps to the new point,
                    // because here the moved point is the stored end.
                    double angle = GetAngle(ptCenter, _NegativeStartPoint, _NegativeEndPoint);
                    double tempAngle = GetAngle(ptCenter, _NegativeStartPoint, ptNewPos);

                    if (Geometry.GreaterThan(Math.Abs(tempAngle - angle), Math.PI))
                    {
                        return false;
                    }
                }
                else
                {
                    XYZ dirLine1 = (_NegativeEndPoint - _NegativeStartPoint).Normalize();
                    // Here the direction is measured from the fixed negative start to the new
                    // point, so that point must lie ahead of the start along the edge.
                    XYZ dirLine2 = (ptNewPos - _NegativeStartPoint).Normalize();
                    if (!dirLine1.IsAlmostEqualTo(dirLine2))
                    {
                        return false;
                    }
                }
                _NegativeEndPoint = ptNewPos;
                return true;
            }
            return false;
        }

        public XYZ CurNegativeStartPoint(XYZ ptCurNodePos)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                return _NegativeStartPoint;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                return _PositiveEndPoint;
            }
            return null;
        }

        public XYZ CurNegativeEndPoint(XYZ ptCurNodePos)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                return _NegativeEndPoint;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                return _PositiveStartPoint;
            }
            return null;
        }

        /// <summary>
        /// Mirrors SetCurPositiveStartPoint for the point that CurNegativeStartPoint returns. From
        /// the start node it replaces _NegativeStartPoint, and from the end node it replaces
        /// _PositiveEndPoint. The same arc-sweep and line-direction checks apply.
        /// </summary>
        public bool SetCurNegativeStartPoint(XYZ ptCurNodePos, XYZ ptNewPos)
        {
            LineSelection type = GetWhichLine(ptCurNodePos);
            if (LineSelection.SelectionPositive == type)
            {
                if (IsArcPole)
                {
                    XYZ ptCenter = Center;
                    double angle = GetAngle(ptCenter, _NegativeStartPoint, _NegativeEndPoint);
                    double tempAngle = GetAngle(ptCenter, ptNewPos, _NegativeEndPoint);

                    if (Geometry.GreaterThan(Math.Abs(tempAngle - angle), Math.PI))
                    {
                        return false;
                    }
                }
                else
                {
                    XYZ dirLine1 = (_NegativeEndPoint - _NegativeStartPoint).Normalize();
                    XYZ dirLine2 = (_NegativeEndPoint - ptNewPos).Normalize();
                    if (!dirLine1.IsAlmostEqualTo(dirLine2))
                    {
                        return false;
                    }
                }
                _NegativeStartPoint = ptNewPos;
                return true;
            }
            else if (LineSelection.SelectionNegative == type)
            {
                if (IsArcPole)
                {
                    XYZ ptCenter = Center;
                    // From the end node, the current negative start is the stored positive end.
                    // The sweep is therefore measured from the fixed positive start.
                    double angle = GetAngle(ptCenter, _PositiveStartPoint, _PositiveEndPoint);
                    double tempAngle = GetAngle(ptCenter, _PositiveStartPoint, ptNewPos);

                    if (Geometry.GreaterThan(Math.Abs(tempAngle - angle), Math.PI))
                    {
                        return false;
                    }
                }
                else
                {
                    XYZ dirLine1 = (_PositiveEndPoint - _PositiveStartPoint).Normalize();
                    XYZ dirLine2 = (ptNewPos - _PositiveStartPoint).Normalize();
                    if (!dirLine1.IsAlmostEqualTo(dirLine2))
                    {
                        return false;
                    }
                }
                _PositiveEndPoint = ptNewPos;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The sweep about the center from the first point to the second, using BetweenTheAngles in
        /// the same mode that Length uses.
        /// </summary>
        private double GetAngle(XYZ ptCenter, XYZ ptCurOne, XYZ ptCurTwo)
        {
            var angleOne = Geometry.getAngle(ptCenter, ptCurOne);
            var angleTwo = Geometry.getAngle(ptCenter, ptCurTwo);
            return Geometry.BetweenTheAngles(angleOne, angleTwo, true);
        }
    }

    public partial class Pole
    {
        private static XYZ TransformZ0(XYZ pt)
        {
            // Every stored baseline point passes through here. The edge points are not flattened
            // in the constructors, so callers that pass them in directly must supply them at Z =
            // 0.
            return new XYZ(pt.X, pt.Y, 0);
        }

        /// <summary>
        /// 拷贝构造
        /// </summary>
        /// <param name="rhs">基线</param>
        public Pole(Pole rhs)
        {
            // This default is overwritten below by the copied flag. All fields are copied, so the
            // Element and link instance references are shared with rhs.
            _IsPositiveDirection = true;

            _ElementId = rhs._ElementId;
            _StartPoint = rhs._StartPoint;
            _EndPoint = rhs._EndPoint;
            _Bulge = rhs._Bulge;
            _PositiveStartPoint = rhs._PositiveStartPoint;
            _PositiveEndPoint = rhs._PositiveEndPoint;
            _NegativeStartPoint = rhs._NegativeStartPoint;
            _NegativeEndPoint = rhs._NegativeEndPoint;
            _IsPositiveDirection = rhs._IsPositiveDirection;
            _Element = rhs._Element;
            _RevitLinkInstance = rhs._RevitLinkInstance;
        }

        /// <summary>
        /// 构造函数 main
        /// </summary>
        /// <param name="ptStart">开始点</param>
        /// <param name="ptEnd">结束点</param>
        /// <param name="bulge">bulge值</param>
        /// <param name="ptPositiveStart">正全宽的开始点</param>
        /// <param name="ptPositiveEnd">正全宽的结束点</param>
        /// <param name="ptNegativeStart">负全宽的开始点</param>
        /// <param name="ptNegativeEnd">负全宽的结束点</param>
        /// <param name="positiveDirection">构建方向是否是正向的</param>

        public Pole(ElementId componentId, XYZ ptStart, XYZ ptEnd, double bulge,
                                XYZ ptPositiveStart, XYZ ptPositiveEnd, XYZ ptNegativeStart, XYZ ptNegativeEnd, bool positiveDirection)
        {
            // The ends are flattened, but the four edge points are stored exactly as passed. The
            // default true for the direction is replaced by positiveDirection.
            _IsPositiveDirection = true;
            ptStart = TransformZ0(ptStart);
            ptEnd = TransformZ0(ptEnd);

            _ElementId = componentId;
            _StartPoint = ptStart;
            _EndPoint = ptEnd;
            _Bulge = bulge;

            _PositiveStartPoint = ptPositiveStart;
            _PositiveEndPoint = ptPositiveEnd;
            _NegativeStartPoint = ptNegativeStart;
            _NegativeEndPoint = ptNegativeEnd;
            _IsPositiveDirection = positiveDirection;
        }

        public static Pole NewPole(ElementId id, XYZ ptStart, XYZ ptEnd, double posiHalfWidth, double negaHalfWidth)
        {
            // Builds a straight pole. The unit start-to-end direction is rotated -pi/2 about Z to
            // get the positive side, and its negation gives the negative side. Each side is then
            // scaled by its half width and added to both ends.
            ptStart = TransformZ0(ptStart);
            ptEnd = TransformZ0(ptEnd);

            XYZ ptTempPosi = Geometry.RotateTo((ptEnd - ptStart).Normalize(), -Math.PI / 2, XYZ.BasisZ);
            XYZ ptTempNega = ptTempPosi.Negate();

            ptTempPosi = ptTempPosi * posiHalfWidth;
            ptTempNega = ptTempNega * negaHalfWidth;

            XYZ ptTempPosiStart = ptStart + ptTempPosi;
            XYZ ptTempPosiEnd = ptEnd + ptTempPosi;
            XYZ ptTempNegaStart = ptStart + ptTempNega;
            XYZ ptTempNegaEnd = ptEnd + ptTempNega;

            return new Pole(id, ptStart, ptEnd, 0, ptTempPosiStart, ptTempPosiEnd, ptTempNegaStart, ptTempNegaEnd, true);
        }

        public static Pole NewPole(ElementId id, XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal, double posiHalfWidth, double negaHalfWidth)
        {
            // Builds an arc pole. The center is flattened with the ends, so the radial offsets
            // below stay in the XY plane.
            ptStart = TransformZ0(ptStart);
            ptEnd = TransformZ0(ptEnd);
            ptCenter = TransformZ0(ptCenter);

            // A Revit arc runs counterclockwise about its normal. When the normal is not +Z,
            // swapping the ends makes start to end run counterclockwise seen from +Z, which is
            // what GetBulge receives.
            if (!normal.IsAlmostEqualTo(XYZ.BasisZ))
            {
                // 兼容弧形墙的逆时针和顺时针
                XYZ ptTemp = ptStart;
                ptStart = ptEnd;
                ptEnd = ptTemp;
            }

            double bulge = Geometry.GetBulge(ptStart, ptEnd, ptCenter, true);
            // This is the baseline radius, taken from the center to the start. Example: for a
            // center (0,0), a start (5,0), an end (0,5) and half widths of 1, the positive edge
            // runs (6,0) to (0,6) and the negative edge (4,0) to (0,4).
            double centerPoleWidth = ptCenter.DistanceTo(ptStart);

            XYZ ptTempPosiStart = (ptStart - ptCenter).Normalize() * (centerPoleWidth + posiHalfWidth);
            XYZ ptTempPosiEnd = (ptEnd - ptCenter).Normalize() * (centerPoleWidth + posiHalfWidth);
            XYZ ptTempNegaStart = (ptStart - ptCenter).Normalize() * (centerPoleWidth - negaHalfWidth);
            XYZ ptTempNegaEnd = (ptEnd - ptCenter).Normalize() * (centerPoleWidth - negaHalfWidth);

            XYZ ptPositiveStart = ptCenter + ptTempPosiStart;
            XYZ ptPositiveEnd = ptCenter + ptTempPosiEnd;
            XYZ ptNegativeStart = ptCenter + ptTempNegaStart;
            XYZ ptNegativeEnd = ptCenter + ptTempNegaEnd;
            return new Pole(id, ptStart, ptEnd, bulge, ptPositiveStart, ptPositiveEnd, ptNegativeStart, ptNegativeEnd, true);
        }

        public static Pole TransformWallToPole(Wall wall)
        {
            // A thickness of wall.Width is split evenly on both sides. Only Line and Arc locations
            // give a pole, and any other curve type returns null. This overload ignores links and
            // keeps only the wall Id, not the Element.
            double width = wall.Width;
            Pole p = null;
            Curve curve = (wall.Location as LocationCurve).Curve;
            XYZ ptWallStart = TransformZ0(curve.GetHYEndPoint(0));
            XYZ ptWallEnd = TransformZ0(curve.GetHYEndPoint(1));
            var lineCurve = curve as Line;
            if (null != lineCurve)
            {
                p = NewPole(wall.Id, ptWallStart, ptWallEnd, width / 2.0, width / 2.0);
            }

            var arcCurve = curve as Arc;
            if (null != arcCurve)
            {
                p = NewPole(wall.Id, ptWallStart, ptWallEnd, TransformZ0(arcCurve.Center),
                                 arcCurve.Normal, width / 2.0, width / 2.0);
            }
            return p;
        }

        public static Pole TransformWallToPole(Curve curve, ElementId id, double posiWidth, double negaWidth)
        {
            // Same as the wall overload, but the caller gives the curve, the id and each side's
            // half width, which may differ.
            Pole p = null;
            XYZ ptWallStart = TransformZ0(curve.GetHYEndPoint(0));
            XYZ ptWallEnd = TransformZ0(curve.GetHYEndPoint(1));
            var lineCurve = curve as Line;
            if (null != lineCurve)
            {
                p = NewPole(id, ptWallStart, ptWallEnd, posiWidth, negaWidth);
            }

            var arcCurve = curve as Arc;
            if (null != arcCurve)
            {
                p = NewPole(id, ptWallStart, ptWallEnd, TransformZ0(arcCurve.Center),
                                 arcCurve.Normal, posiWidth, negaWidth);
            }
            return p;
        }
    }

    public partial class Pole
    {
        /// <summary>
        /// 转换墙的类
        /// </summary>
        /// <param name="wall">墙体</param>
        /// <param name="inputRevitLinkInstance">链接实例</param>
        /// <returns></returns>
        public static Pole TransformWallToPole(Wall wall, RevitLinkInstance inputRevitLinkInstance)
        {
            // Wall from a possibly linked document. When a link instance is given, the curve is
            // moved by its total transform into host coordinates before flattening. The
            // Element-based NewPole then keeps the wall and the link on the pole.
            double width = wall.Width;
            Pole p = null;
            Curve curve = (wall.Location as LocationCurve).Curve;
            if (null != inputRevitLinkInstance)
            {
                curve = curve.CreateTransformed(inputRevitLinkInstance.GetTotalTransform());
            }

            XYZ ptWallStart = TransformZ0(curve.GetHYEndPoint(0));
            XYZ ptWallEnd = TransformZ0(curve.GetHYEndPoint(1));

            var lineCurve = curve as Line;
            if (null != lineCurve)
            {
                p = NewPole(wall, inputRevitLinkInstance, ptWallStart, ptWallEnd, width / 2.0, width / 2.0);
            }

            var arcCurve = curve as Arc;
            if (null != arcCurve)
            {
                p = NewPole(wall, inputRevitLinkInstance, ptWallStart, ptWallEnd, TransformZ0(arcCurve.Center),
                                 arcCurve.Normal, width / 2.0, width / 2.0); ;
            }
            return p;
        }

        /// <summary>
        /// 基于修正厚度的信息
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="inputElement"></param>
        /// <param name="inputRevitLinkInstance"></param>
        /// <param name="posiWidth"></param>
        /// <param name="negaWidth"></param>
        /// <returns></returns>
        public static Pole TransformWallToPole(Curve curve, Element inputElement, RevitLinkInstance inputRevitLinkInstance, double posiWidth, double negaWidth)
        {
            // Unlike the wall overload, this does not apply the link transform. The curve must
            // already be in the coordinates wanted, and the link is only stored on the pole.
            Pole p = null;
            XYZ ptWallStart = TransformZ0(curve.GetHYEndPoint(0));
            XYZ ptWallEnd = TransformZ0(curve.GetHYEndPoint(1));
            var lineCurve = curve as Line;
            if (null != lineCurve)
            {
                p = NewPole(inputElement, inputRevitLinkInstance, ptWallStart, ptWallEnd, posiWidth, negaWidth);
            }

            var arcCurve = curve as Arc;
            if (null != arcCurve)
            {
                p = NewPole(inputElement, inputRevitLinkInstance, ptWallStart, ptWallEnd, TransformZ0(arcCurve.Center),
                                 arcCurve.Normal, posiWidth, negaWidth);
            }
            return p;
        }

        // 需要传入显示参数的构造函数
        public Pole(Element inputElement, RevitLinkInstance inputRevitLinkInstance, XYZ ptStart, XYZ ptEnd, double bulge,
                              XYZ ptPositiveStart, XYZ ptPositiveEnd, XYZ ptNegativeStart, XYZ ptNegativeEnd, bool positiveDirection)
        {
            // The Element and link are stored first. _ElementId is filled only when an element is
            // given, so a null element leaves ComponentId null.
            _IsPositiveDirection = true;
            Element = inputElement;
            UseRevitLinkInstance = inputRevitLinkInstance;

            if (inputElement != null)
            {
                _ElementId = inputElement.Id;
            }

            ptStart = TransformZ0(ptStart);
            ptEnd = TransformZ0(ptEnd);
            _StartPoint = ptStart;
            _EndPoint = ptEnd;
            _Bulge = bulge;

            _PositiveStartPoint = ptPositiveStart;
            _PositiveEndPoint = ptPositiveEnd;
            _NegativeStartPoint = ptNegativeStart;
            _NegativeEndPoint = ptNegativeEnd;
            _IsPositiveDirection = positiveDirection;
        }

        // 需要传入显示信息的对外方法
        public static Pole NewPole(Element inputElement, RevitLinkInstance inputRevitLinkInstance, XYZ ptStart, XYZ ptEnd,
                                         double posiHalfWidth, double negaHalfWidth)
        {
            // Same offset construction as the ElementId-based straight NewPole, but the result
            // keeps the Element and the link instance.
            ptStart = TransformZ0(ptStart);
            ptEnd = TransformZ0(ptEnd);

            XYZ ptTempPosi = Geometry.RotateTo((ptEnd - ptStart).Normalize(), -Math.PI / 2, XYZ.BasisZ);
            XYZ ptTempNega = ptTempPosi.Negate();

            ptTempPosi = ptTempPosi * posiHalfWidth;
            ptTempNega = ptTempNega * negaHalfWidth;

            XYZ ptTempPosiStart = ptStart + ptTempPosi;
            XYZ ptTempPosiEnd = ptEnd + ptTempPosi;
            XYZ ptTempNegaStart = ptStart + ptTempNega;
            XYZ ptTempNegaEnd = ptEnd + ptTempNega;

            return new Pole(inputElement, inputRevitLinkInstance, ptStart, ptEnd, 0, ptTempPosiStart, ptTempPosiEnd, ptTempNegaStart, ptTempNegaEnd, true);
        }

        public static Pole NewPole(Element inputElement, RevitLinkInstance inputRevitLinkInstance, XYZ ptStart, XYZ ptEnd,
                                        XYZ ptCenter, XYZ normal, double posiHalfWidth, double negaHalfWidth)
        {
            // Same as the ElementId-based arc NewPole: the ends are swapped for a non-+Z normal
            // and edges are offset along the radius. The result keeps the Element and the link
            // instance.
            ptStart = TransformZ0(ptStart);
            ptEnd = TransformZ0(ptEnd);
            ptCenter = TransformZ0(ptCenter);

            if (!normal.IsAlmostEqualTo(XYZ.BasisZ))
            {
                // 兼容弧形墙的逆时针和顺时针
                XYZ ptTemp = ptStart;
                ptStart = ptEnd;
                ptEnd = ptTemp;
            }

            double bulge = Geometry.GetBulge(ptStart, ptEnd, ptCenter, true);
            double centerPoleWidth = ptCenter.DistanceTo(ptStart);

            XYZ ptTempPosiStart = (ptStart - ptCenter).Normalize() * (centerPoleWidth + posiHalfWidth);
            XYZ ptTempPosiEnd = (ptEnd - ptCenter).Normalize() * (centerPoleWidth + posiHalfWidth);
            XYZ ptTempNegaStart = (ptStart - ptCenter).Normalize() * (centerPoleWidth - negaHalfWidth);
            XYZ ptTempNegaEnd = (ptEnd - ptCenter).Normalize() * (centerPoleWidth - negaHalfWidth);

            XYZ ptPositiveStart = ptCenter + ptTempPosiStart;
            XYZ ptPositiveEnd = ptCenter + ptTempPosiEnd;
            XYZ ptNegativeStart = ptCenter + ptTempNegaStart;
            XYZ ptNegativeEnd = ptCenter + ptTempNegaEnd;
            return new Pole(inputElement, inputRevitLinkInstance, ptStart, ptEnd, bulge, ptPositiveStart, ptPositiveEnd,
                    ptNegativeStart, ptNegativeEnd, true);
        }
    }
}
