/*
 * Represents one edge of a flattened planar outline as a start point, an end point and a bulge,
 * where a zero bulge means a straight segment and a non-zero bulge means an arc. The sign of the
 * bulge sets the arc's turning side, so Normal and ConvertTo pick +Z or -Z from it. Revit lines
 * and arcs are read in by dropping Z, and edges are written back out as Revit curves. Derived
 * values such as the centre, radius and length are computed from the three stored values on each
 * call, so nothing goes stale when the edge is reversed, transformed or offset.
 */
namespace LanviLia
{
    using ZalreNor.Math;
    using VelbeNex.XYZUtility;
    using NorvaDor;
    using System;
    using WelviVio.Revit;
    using WelviVio.Revit.RevitExtension;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.ApplicationServices;

    public class SelAreaEdgeInfo
    {
        public XYZ StartPoint { get; set; }
        public XYZ EndPoint { get; set; }
        /// <summary>
        /// Zero marks a straight segment; the sign tells which way an arc turns, and ReverseTo and
        /// ReverseSelf negate it so the same arc is traced backward.
        /// </summary>
        public double Bulge { get; set; }
        public bool IsArc => Bulge.IsEqual(0) == false;
        /// <summary>
        /// Worked out from the two end points and the bulge on every read; null for a straight
        /// edge.
        /// </summary>
        public XYZ Center
        {
            get
            {
                if (Bulge.IsEqual(0))
                {
                    return null;
                }

                XYZ c = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref c);
                return c;
            }
        }
        public bool IsPoint => StartPoint.IsAlmostEqualTo(EndPoint);
        /// <summary>
        /// Uses Center, so it is meaningful only when IsArc is true.
        /// </summary>
        public double Radius => StartPoint.DistanceTo(Center);

        /// <summary>
        /// For an arc this is +Z or -Z by the bulge sign; for a segment it is the unit direction
        /// from start to end instead.
        /// </summary>
        public XYZ Normal
        {
            get
            {
                XYZ normal = null;
                if (IsArc)
                {
                    normal = XYZ.BasisZ;
                    if (Bulge.LessThan(0))
                    {
                        normal = -normal;
                    }
                }
                else
                {
                    normal = (EndPoint - StartPoint).Normalize();
                }
                return normal;
            }
        }

        /// <summary>
        /// True when either end point is unset, as happens when the Curve constructor receives a
        /// curve that is neither a Line nor an Arc.
        /// </summary>
        public bool IsNull()
        {
            if (StartPoint == null || EndPoint == null)
            {
                return true;
            }
            return false;
        }

        public SelAreaEdgeInfo(SelAreaEdgeInfo rhs)
        {
            StartPoint = rhs.StartPoint;
            EndPoint = rhs.EndPoint;
            Bulge = rhs.Bulge;
        }

        public SelAreaEdgeInfo(XYZ startPoint, XYZ endPoint, double bulge)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Bulge = bulge;
        }

        /// <summary>
        /// Only exact Line and Arc types are handled; any other curve leaves both points null and
        /// the bulge zero. Every point is projected to Z = 0.
        /// </summary>
        public SelAreaEdgeInfo(Curve curve, bool isKeepClockwiseDirectionWithArc = false)
        {
            if (curve.GetType() == typeof(Line))
            {
                this.StartPoint = Get2DXYZ(curve.GetHYEndPoint(0));
                this.EndPoint = Get2DXYZ(curve.GetHYEndPoint(1));
                this.Bulge = 0;
            }
            else if (curve.GetType() == typeof(Arc))
            {
                var arc = curve as Arc;
                this.StartPoint = Get2DXYZ(curve.GetHYEndPoint(0));
                this.EndPoint = Get2DXYZ(curve.GetHYEndPoint(1));

                // Here the curve's point order is kept, and the clockwise flag passed to GetBulge
                // is true only when the arc's normal is +Z.
                if (isKeepClockwiseDirectionWithArc)
                {
                    bool isClockwise = true;
                    if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        isClockwise = false;
                    }
                    this.Bulge = Geometry.GetBulge(
                        this.StartPoint,
                        this.EndPoint,
                        Get2DXYZ(arc.Center),
                        isClockwise);
                }
                else
                {
                    // Otherwise an arc whose normal is not +Z has its ends swapped, so the bulge
                    // is always computed with the clockwise flag set.
                    if (!arc.Normal.IsAlmostEqualTo(XYZ.BasisZ))
                    {
                        this.StartPoint = Get2DXYZ(curve.GetHYEndPoint(1));
                        this.EndPoint = Get2DXYZ(curve.GetHYEndPoint(0));
                    }
                    this.Bulge = Geometry.GetBulge(
                        this.StartPoint,
                        this.EndPoint,
                        Get2DXYZ(arc.Center),
                        true);
                }
            }
        }

        /// <summary>
        /// The bulge is copied unchanged, so only the end points move.
        /// </summary>
        public SelAreaEdgeInfo TransformTo(Transform matrix)
        {
            var tStartPoint = StartPoint.TransformPoint(matrix);
            var tEndPoint = EndPoint.TransformPoint(matrix);
            return new SelAreaEdgeInfo(tStartPoint, tEndPoint, Bulge);
        }

        /// <summary>
        /// Mutates this edge in place; the bulge is left as it is.
        /// </summary>
        public void TransformSelf(Transform matrix)
        {
            this.StartPoint = this.StartPoint.TransformPoint(matrix);
            this.EndPoint = this.EndPoint.TransformPoint(matrix);
        }

        public SelAreaEdgeInfo ReverseTo()
        {
            return new SelAreaEdgeInfo(EndPoint, StartPoint, -Bulge);
        }

        public void ReverseSelf()
        {
            var tempPoint = this.StartPoint;
            this.StartPoint = this.EndPoint;
            this.EndPoint = tempPoint;
            this.Bulge = -Bulge;
        }

        /// <summary>
        /// Returns null when an end point is unset or when both ends meet after flattening, because
        /// no Revit curve can be built between them.
        /// </summary>
        public Curve ConvertTo(Application app)
        {
            Curve result = null;

            if (IsNull())
            {
                return result;
            }

            var p1 = Get2DXYZ(StartPoint);
            var p2 = Get2DXYZ(EndPoint);

            if (p1.IsAlmostEqualTo(p2))
            {
                return result;
            }

            if (IsArc)
            {
                XYZ center = null;
                double radius = 0;
                double startAngle = 0;
                double endAngle = 0;
                Geometry.GetArcInfoWithBulge(p1, 
                    p2,
                    Bulge,
                    ref center,
                    ref radius,
                    ref startAngle,
                    ref endAngle);

                // Half of the swept angle; rotating the start radius by it lands on the point
                // halfway along the arc.
                double midAngle = NorvaDor.Geometry.BetweenTheAngles(startAngle, endAngle, true) / 2;

                XYZ normal = XYZ.BasisZ;
                if (Bulge.LessThan(0))
                {
                    normal = -normal;
                }

                // Rotation is about +Z or -Z by the bulge sign, matching the arc's turning
                // direction, so the midpoint falls on the arc itself and not on its complement.
                XYZ arcStartPoint = p1 - center;
                XYZ arcMidPoint = center + arcStartPoint.RotateTo(midAngle, normal);

                return app.CreatHYArc(p1, p2, arcMidPoint);
            }
            else
            {
                // A zero bulge gives a bounded line between the flattened points.
                return p1.HYGetBound(p2);
            }
        }

        /// <summary>
        /// 计算长度
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                var radius = center.DistanceTo(StartPoint);

                // For a segment the result is the plain chord; for an arc it is the swept angle
                // times the radius, e.g. a swept angle of π/2 on radius 2 gives π ≈ 3.14.
                var startAngle = Geometry.getAngle(center, StartPoint);
                var endAngle = Geometry.getAngle(center, EndPoint);
                double angle = NorvaDor.Geometry.BetweenTheAngles(startAngle, endAngle, true);
                // For a negative bulge the arc runs the other way round, so the angles are
                // measured from end to start.
                if (Bulge.LessThan(0))
                {
                    angle = NorvaDor.Geometry.BetweenTheAngles(endAngle, startAngle, true);
                }
                return angle * radius;
            }
            else
            {
                return StartPoint.DistanceTo(EndPoint);
            }
        }

        /// <summary>
        /// 另一个点到这条线起点的距离
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public double DistanceToStart(XYZ pt)
        {
            if (IsArc)
            {
                XYZ center = null;
                Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref center);
                var radius = center.DistanceTo(StartPoint);

                var startAngle = Geometry.getAngle(center, StartPoint);
                // Only the angle of pt about the centre counts; its own distance from the centre
                // is ignored, so the result is the arc length from the start to pt's radial
                // position.
                var endAngle = Geometry.getAngle(center, pt);
                double angle = NorvaDor.Geometry.BetweenTheAngles(startAngle, endAngle, true);
                if (Bulge.LessThan(0))
                {
                    angle = NorvaDor.Geometry.BetweenTheAngles(endAngle, startAngle, true);
                }
                return angle * radius;
            }
            else
            {
                // On a segment this is the straight distance, and pt is not projected onto the
                // line.
                return StartPoint.DistanceTo(pt);
            }
        }

        /// <summary>
        /// Drops Z and keeps X and Y, so all geometry is compared and built in the Z = 0 plane.
        /// </summary>
        protected static XYZ Get2DXYZ(XYZ point3d)
        {
            return new XYZ(point3d.X, point3d.Y, 0);
        }

        /// <summary>
        /// 获取偏移后的edge
        /// </summary>
        /// <param name="edgeInfo">要偏移的edgeInfo</param>
        /// <param name="offset">偏移距离，正数为外偏移，负数为内偏移</param>
        /// <returns></returns>
        public static SelAreaEdgeInfo Offset(SelAreaEdgeInfo edgeInfo, double offset)
        {
            var sp = edgeInfo.StartPoint;
            var ep = edgeInfo.EndPoint;
            
            if (edgeInfo.IsArc)
            {
                var center = edgeInfo.Center;
                // A positive offset moves the arc to the left of start→end, as for a segment: toward
                // the centre for a positive bulge, away from it for a negative one. The end points
                // move along their radii, and the bulge is kept because the swept angle is unchanged.
                var newRadius = edgeInfo.Radius + (edgeInfo.Bulge.LessThan(0) ? offset : -offset);
                var s = (sp - center).Normalize() * newRadius;
                var e = (ep - center).Normalize() * newRadius;
                var s1 = center + s;
                var e1 = center + e;
                return new SelAreaEdgeInfo(s1, e1, edgeInfo.Bulge);
            }
            else
            {
                // The unit direction is turned a quarter turn about +Z and scaled by the offset,
                // and both ends shift by that same vector, so the new segment is parallel and
                // keeps its length.
                var target = (ep - sp).Normalize().RotateTo(Math.PI / 2, XYZ.BasisZ) * offset;
                var s1 = sp + target;
                var e1 = ep + target;
                return new SelAreaEdgeInfo(s1, e1, 0);
            }
        }
    }
}
