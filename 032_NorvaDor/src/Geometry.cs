/*
 * Static planar geometry helpers for Revit points and curves, held in a partial Geometry class.
 * Most members pass straight through to VelbeNex and ZalreNor utility methods or to Revit
 * extension methods, so tolerance and angle conventions come from those libraries. The logic
 * written out here does five main jobs: it sorts out how two collinear segments or two concentric
 * arcs overlap, reporting an OverlapType and writing endpoints through ref parameters; it
 * intersects curves after optionally extending them; it offsets lines and arcs; it recursively
 * splits a bulge polyline into simple loops and retraced edges; and it fits bulged edges with
 * straight segments. The methods share no state beyond constant tolerances, and each is marked
 * NoInlining.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;

using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using VelbeNex;
using System.Runtime.CompilerServices;
using static WelviVio.Revit.BradaDor;
using WelviVio.Revit.RevitExtension;
using static WelviVio.Revit.RevitDocumentExtension;
using ZalreNor.Math;
using static ZalreNor.Math.MathUtility;
using VelbeNex.XYZUtility;
using XYZUtility = VelbeNex.XYZUtility;
using BoundingBoxUtility = VelbeNex.BoundingBoxUtility;

namespace NorvaDor
{
    public partial class Geometry
    {
        /// <summary>
        /// Result kind returned by the overlap and merge methods below. The values are sequential
        /// codes, not bit flags: _OT_SecondIncludeFirst (3) equals _OT_Equality |
        /// _OT_FirstIncludeSecond, so test results with equality, never with bit masks.
        /// </summary>
        public enum OverlapType
        {
            _OT_None = 0X0, //无重合
            _OT_Equality = 0x01, //等价
            _OT_FirstIncludeSecond = 0X02, //包含
            _OT_SecondIncludeFirst = 0X03, //逆向包含
            _OT_Part = 0x04,  //部分重合
            _OT_Linked = 0x05,    // 头尾相连
        }
        /// <summary>
        /// Collinearity tolerance used by MergerOfTwoLine for its on-segment tests; the other
        /// overlap methods take their tolerance as a parameter whose default has the same value.
        /// </summary>
        public const double _epsDouble = 1e-9;
        /// <summary>
        /// Distance below which two points count as the same vertex in IsReverseCoincident,
        /// ConvertToSimpleClosedPolylineAndSimpleCurve and GetFittingPolyline, where zero-length
        /// edges are skipped.
        /// </summary>
        public const double _epsPoint = 0.0001;
        public const double _epsAngle = 1e-4;



        /// <summary>
        /// The scalar comparison overloads without eps use MathUtility's own default tolerance; the
        /// eps overloads pass the caller's tolerance through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LessThan(double val1,double val2)
        {
            return MathUtility.LessThan(val1,val2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool LessThan(double val1,double val2,double eps)
        {
            return MathUtility.LessThan(val1,val2,eps);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GreaterThan (double val1, double val2)
        {
            return MathUtility.GreaterThan(val1,val2);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GreaterThan (double val1, double val2, double eps)
        {
            return MathUtility.GreaterThan(val1,val2,eps);
        }

        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEqual(double val1, double val2)
        {
            return (MathUtility.IsEqual(val1,val2));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEqual(double val1, double val2, double eps)
        {
            return (MathUtility.IsEqual (val2, val1,eps));
        }

        
        /// <summary>
        /// Point equality uses the XYZ extension IsEqual, so its default tolerance comes from that
        /// extension and not from _epsPoint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEqual(XYZ pt1, XYZ pt2)
        {
            return pt1.IsEqual(pt2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEqual(XYZ pt1, XYZ pt2, double eps)
        {
            return pt1.IsEqual(pt2,eps);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Lessthan_Or_Equal(double val1, double val2)
        {
            return MathUtility.Lessthan_Or_Equal (val1,val2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Lessthan_Or_Equal(double val1, double val2,double eps)
        {
            return MathUtility.Lessthan_Or_Equal(val1, val2, eps);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Greaterthan_Or_Equal(double val1, double val2)
        {
            return MathUtility.Greaterthan_Or_Equal(val1,val2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Greaterthan_Or_Equal(double val1, double val2, double eps)
        {
            return MathUtility.Greaterthan_Or_Equal(val1,val2,eps);
        }

       
        /// <summary>
        /// Direction tests are delegated; no normalization happens here, so the XYZUtilityMethod
        /// routines receive the vectors exactly as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsParallel(XYZ a, XYZ b)
        {
            return XYZUtility.XYZUtilityMethod.IsParallel(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsVertical(XYZ a, XYZ b)
        {
            return XYZUtility.XYZUtilityMethod.IsVertical(a,b);
        }

       
        /// <summary>
        /// Rotates vt as a free vector about an axis through the origin. The angle is in radians,
        /// as the callers below show by passing Math.PI / 2.0 and arc length divided by radius.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ RotateTo(XYZ vt, double angle, XYZ axis)
        {
            return vt.RotateTo(XYZ.Zero, angle, axis);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ RotateTo(XYZ vt, XYZ origin,double angle, XYZ axis)
        {
            return vt.RotateTo(origin,angle, axis);
        }
        /// <summary>
        /// Reads the line's two endpoints and projects the point onto the line through them,
        /// delegating the projection to the point-based overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculateFootPoint(Line line, XYZ point)
        {
            XYZ ptStart = line.GetHYEndPoint(0);
            XYZ ptEnd = line.GetHYEndPoint(1);

            return CalculateFootPoint(ptStart, ptEnd, point);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculateFootPoint(XYZ ptStart, XYZ ptEnd, XYZ point)
        {
            return XYZUtility.XYZUtilityMethod.CalculateFootPoint(ptStart, ptEnd, point);
        }
        /// <summary>
        /// For an arc, the center is passed along with both endpoints so the delegated routine can
        /// compute the foot point on the circle rather than on a chord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculateFootPoint(Arc arc, XYZ point)
        {
            XYZ ptCenter = arc.Center;
            XYZ ptStart = arc.GetHYEndPoint(0);
            XYZ ptEnd = arc.GetHYEndPoint(1);

            return CalculateFootPoint(ptStart, ptEnd, ptCenter, point);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculateFootPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ point)
        {
            return XYZUtility.XYZUtilityMethod.CalculateFootPoint(ptStart, ptEnd, ptCenter, point);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool PointAtLineLeft(XYZ pt,XYZ ptStart,XYZ ptEnd)
        {
            return XYZUtility.XYZUtilityMethod.PointAtLineLeft(pt, ptStart, ptEnd);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            return XYZUtility.XYZUtilityMethod.TransformPoint(point, transform);
        }

        /// <summary>
        /// Maps a point with an angle given in degrees: x = X + Y·cos(a) and y = Y·sin(a) + Z,
        /// while Z is kept. For example, (1, 2, 3) at 90° gives x ≈ 1 and y = 2 + 3 = 5, so the
        /// result is (1, 5, 3); at 0° the same point gives (3, 3, 3).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ TransformPointToShaftSide(XYZ point, double angle)
        {
            double x = point.X + point.Y * Math.Cos(angle / 180.0 * Math.PI);
            double y = point.Y * Math.Sin(angle / 180.0 * Math.PI) + point.Z;
            return new XYZ(x, y, point.Z);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BoundingBoxUV CalculateBoundingBox2D(XYZ ptStart, XYZ ptEnd)
        {
            return BoundingBoxUtility.BoundingBoxUtilityMethod.CalculateBoundingBox2D(ptStart, ptEnd);
        }

        /// <summary>
        /// The 2D box of a line is the box of its two endpoints, taken from the XY coordinates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BoundingBoxUV CalculateBoundingBox2D(Line line)
        {
            XYZ ptStart = line.GetHYEndPoint(0);
            XYZ ptEnd = line.GetHYEndPoint(1);

            return CalculateBoundingBox2D(ptStart, ptEnd);
        }
        /// <summary>
        /// Returns the arc's start and end angles measured from +X about +Z. AngleOnPlaneTo yields
        /// values in [0, 2π), and after the adjustments below startAngle ≤ endAngle, so endAngle −
        /// startAngle is the counter-clockwise sweep.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetArcAngles(Arc arc, ref double startAngle, ref double endAngle)
        {
            //圆弧的起始点与终点
            XYZ ptStart = arc.GetHYEndPoint(0);
            XYZ ptEnd = arc.GetHYEndPoint(1);

            //圆心
            XYZ ptCenter = arc.Center;

            startAngle = XYZ.BasisX.AngleOnPlaneTo(ptStart - ptCenter, XYZ.BasisZ);
            endAngle = XYZ.BasisX.AngleOnPlaneTo(ptEnd - ptCenter, XYZ.BasisZ);

            // An arc whose normal is −Z runs clockwise in plan, so its endpoints are read in
            // swapped order to describe the same sweep counter-clockwise.
            if (IsEqual(arc.Normal.Z, -1.0))
            {
                endAngle = (float)(XYZ.BasisX.AngleOnPlaneTo(ptStart - ptCenter, XYZ.BasisZ));
                startAngle = (float)(XYZ.BasisX.AngleOnPlaneTo(ptEnd - ptCenter, XYZ.BasisZ));
            }
            // When the sweep crosses the +X axis, the start is moved back by a full turn. For
            // example, start 3π/2 and end π/2 become start −π/2 and end π/2, a sweep of π.
            if (startAngle > endAngle)
            {
                startAngle = startAngle - 2.0 * Math.PI;
            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BoundingBoxUV CalculateBoundingBox2D(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal, double radius)
        {
            return BoundingBoxUtility.BoundingBoxUtilityMethod.CalculateBoundingBox2D(ptStart, ptEnd,ptCenter,normal,radius);
        }
      

        /// <summary>
        /// Computes an arc's XY extent, since only U/V bounds are built from the X and Y
        /// coordinates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BoundingBoxUV CalculateBoundingBox2D(Arc arc)
        {
            XYZ ptCenter = arc.Center;
            XYZ normal = arc.Normal;
            double radius = arc.Radius;
            // An unbound arc is a full circle, so its box is simply the square of side 2·radius
            // around the center; only bound arcs have endpoints to pass on.
            if (!arc.IsBound)
            {
                return new BoundingBoxUV(ptCenter.X - radius,ptCenter.Y - radius, ptCenter.X + radius,ptCenter.Y + radius);
            }
            XYZ ptStart = arc.GetHYEndPoint(0);
            XYZ ptEnd = arc.GetHYEndPoint(1);
            return CalculateBoundingBox2D(ptStart, ptEnd, ptCenter, normal, radius);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BoundingBoxUV BoundingBoxesMerge(BoundingBoxUV box1, BoundingBoxUV box2)
        {
            return BoundingBoxUtility.BoundingBoxUtilityMethod.BoundingBoxesMerge(box1,box2);
        } 

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BoundingBoxXYZ BoundingBoxesMerge(BoundingBoxXYZ box1,BoundingBoxXYZ box2)
        {
            return  BoundingBoxUtility.BoundingBoxUtilityMethod.BoundingBoxesMerge(box1,box2);
        }

        /// <summary>
        /// The point overloads delegate; the Line overload only extracts endpoints first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculatMidPoint(XYZ ptStart, XYZ ptEnd)
        {
            return XYZUtility.XYZUtilityMethod.CalculatMidPoint(ptStart, ptEnd);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculatMidPoint(Line line)
        {
            XYZ ptStart = line.GetHYEndPoint(0);
            XYZ ptEnd = line.GetHYEndPoint(1);

            return CalculatMidPoint(ptStart, ptEnd);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculatMidPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter,XYZ normal)
        {
            return XYZUtility.XYZUtilityMethod.CalculatMidPoint(ptStart, ptEnd, ptCenter, normal);
        }


        /// <summary>
        /// Finds the arc midpoint by rotation instead of from the chord. Half the swept angle is
        /// length / radius / 2, and the radial unit vector at the start is rotated by that angle
        /// about +Z. For example, radius 2 and length π give a sweep of π/2 and a half-angle of
        /// π/4, so a start direction (1,0,0) turns to (0.707,0.707,0) and the midpoint is center +
        /// (1.414,1.414,0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalculatMidPoint(Arc arc)
        {
            XYZ ptStart = arc.GetHYEndPoint(0);
            XYZ ptCenter = arc.Center;
            XYZ vectorStart = (ptStart - ptCenter).Normalize();

            double radius = arc.Radius;               //半径
            double angle = arc.Length / radius / 2.0; //弧度

            XYZ vector = RotateTo(vectorStart, angle, XYZ.BasisZ).Normalize();

            // Clockwise arcs (normal −Z) run the other way in plan, so the rotation is made with
            // the negated angle.
            if (IsEqual(arc.Normal.Z, -1.0))
            {
                vector = RotateTo(vectorStart, -angle, XYZ.BasisZ).Normalize();
            }
            return ptCenter + vector * radius;
        }

       
        /// <summary>
        /// Rotating the direction 90° counter-clockwise about Z gives the left-hand normal, so a
        /// positive offset moves the line to the left of its direction. For example, direction
        /// (1,0,0) with offset 2 shifts both endpoints by (0,2,0). The result is a new bound line
        /// between the moved endpoints.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line OffsetLine(Line line, double offset)
        {
            XYZ ptStart = line.GetHYEndPoint(0);
            XYZ ptEnd = line.GetHYEndPoint(1);

            XYZ direction = Geometry.RotateTo(line.Direction, Math.PI / 2.0, XYZ.BasisZ) * offset;
            XYZ linestart = ptStart + direction;
            XYZ lineend = ptEnd + direction;
            return linestart.HYGetBound(lineend);
        }
        /// <summary>
        /// Offsets an arc concentrically with the same sign convention as OffsetLine: a positive
        /// offset moves toward the left of the travel direction. For a counter-clockwise arc
        /// (normal +Z) left is toward the center, so the offset is negated. Radius 5 with offset 1
        /// therefore becomes radius 4, while the clockwise arc of the same radius becomes 6.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Arc OffsetArc(Arc arc, double offset, Application app = null)
        {
            if (arc.Normal.Z > 0)
            {
                offset = -offset;
            }
            XYZ vectorStart = arc.GetHYEndPoint(0);
            XYZ vectorEnd = arc.GetHYEndPoint(1);
            XYZ ptCenter = arc.Center;
            // The midpoint is taken before scaling so that the three points passed to the arc
            // builder fix which side of the chord the new arc bulges to.
            XYZ midpoint = CalculatMidPoint(arc);

           
            //新的半径
            double redius = arc.Radius + offset;

            // Each point is rescaled along its own radial direction to the new radius. If the
            // offset makes the radius zero or negative, the points collapse onto the center or
            // flip through it.
            XYZ vec1 = (vectorStart - ptCenter).Normalize() * redius;
            XYZ vec2 = (vectorEnd - ptCenter).Normalize() * redius;
            XYZ vec3 = (midpoint - ptCenter).Normalize() * redius;
            XYZ start = ptCenter + vec1;
            XYZ end = ptCenter + vec2;
            XYZ mid = ptCenter + vec3;
            return app.CreatHYArc(start, end, mid);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double formatAngle(double angle)
        {
            return MathUtility.formatAngle(angle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double getAngle(XYZ ptCenter, XYZ ptOut)
        {
            return XYZUtility.XYZUtilityMethod.GetAngle(ptCenter, ptOut);
        }

        /// <summary>
        /// Delegates the span between two angles; range2PI selects MathUtility's full-turn range,
        /// and IsAngleBetween and GetFittingPolyline call it with true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double BetweenTheAngles(double dSAngle, double dEAngle,bool range2PI)
        {
            return MathUtility.BetweenTheAngles(dSAngle, dEAngle, range2PI);
        }

        /// <summary>
        /// The bulge helpers convert between a bulged polyline edge (start, end, bulge) and its arc
        /// data. Results come back through ref parameters, which are overwritten by the delegated
        /// routines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetBulge(XYZ SP, XYZ EP, XYZ CenterPt,bool isAnticlockwise)
        {
            return VelbeNex.CurveUtility.CurveUtilityMethod.GetBulge(SP,EP,CenterPt,isAnticlockwise);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetRadiusWithBulge(XYZ SP,XYZ EP,double dBulge,ref double dRadius)
        {
            VelbeNex.CurveUtility.CurveUtilityMethod.GetRadiusWithBulge(SP,EP,dBulge,ref dRadius);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetCenterWithBulge(XYZ SP,XYZ EP,double dBulge,ref XYZ ptCenter)
        {
            VelbeNex.CurveUtility.CurveUtilityMethod.GetCenterWithBulge(SP,EP, dBulge, ref  ptCenter);
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetArcInfoWithBulge(XYZ SP,XYZ EP,double dBulge,ref XYZ ptCenter,ref double dRadius,ref double dSAngle,ref double dEAngle)
        {
            
            VelbeNex.CurveUtility.CurveUtilityMethod.GetArcInfoWithBulge(SP, EP, dBulge,ref  ptCenter, ref dRadius, ref dSAngle, ref dEAngle);
        }
        /// <summary>
        /// The line overload tests the point against the segment from ptSOfLine to ptEOfLine; the
        /// arc overload also needs the center and normal to know which way the arc runs between its
        /// ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Is_Point_OnSegment(XYZ ptSOfLine, XYZ ptEOfLine, XYZ pt, double tolerance = 1e-9)
        {
            return XYZUtility.XYZUtilityMethod.Is_Point_OnSegment(ptSOfLine, ptEOfLine, pt, tolerance);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Is_Point_OnSegment(XYZ ptSOfArc, XYZ ptEOfArc, XYZ ptCenterOfArc, XYZ normal, XYZ pt, double tolerance = 1e-9)
        {
            return XYZUtility.XYZUtilityMethod.Is_Point_OnSegment(ptSOfArc, ptEOfArc, ptCenterOfArc, normal, pt, tolerance);
        }
        

        /// <summary>
        /// Replaces a bound curve with an unbounded version for intersection tests. An unbound
        /// curve is returned unchanged. A line becomes an unbounded line from its start along its
        /// direction. An arc becomes its whole circle as two half-arcs. Any other curve type gives
        /// an empty list, so intersections against it find nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static List<Curve> ExtendEndsWithCurve(Curve curve, Application revitApp)
        {
            List<Curve> lstExtendCurves = new List<Curve>();
            // 无限长线
            if (!curve.IsBound)
            {
                lstExtendCurves.Add(curve);
                return lstExtendCurves;
            }
            
            //建立线条构件
            Line lineCurve = curve as Line;
            if (null != lineCurve)
            {
                XYZ ptStart = lineCurve.GetHYEndPoint(0);
                XYZ ptEnd = lineCurve.GetHYEndPoint(1);
                Line line = ptStart.HYGetUnBound(ptEnd - ptStart);
                lstExtendCurves.Add(line);
                return lstExtendCurves;
            }
            //建立弧线构件
            Arc arcCurve = curve as Arc;
            if (null != arcCurve)
            {
                //圆心
                XYZ ptCenter = arcCurve.Center;
                double radius = arcCurve.Radius;
                // The four points lie on the circle at +X, +Y, −X and −Y from the center. They are
                // built from the world X and Y axes, so the half-circles lie in the horizontal
                // plane through the center whatever the source arc's normal.
                XYZ ptStart = ptCenter + XYZ.BasisX * radius;
                XYZ ptEnd = ptCenter + XYZ.BasisY * radius;
                XYZ ptStart1 = ptCenter + (-XYZ.BasisX) * radius;
                XYZ ptEnd1 = ptCenter + (-XYZ.BasisY) * radius;
                // The circle is built from two halves, +X to −X through +Y and then −X to +X
                // through −Y. An arc through three points cannot by itself close into a full loop.
                Arc arc = revitApp.CreatHYArc(ptStart, ptStart1, ptEnd);
                lstExtendCurves.Add(arc);
                Arc arc1 = revitApp.CreatHYArc(ptStart1, ptStart, ptEnd1);
                lstExtendCurves.Add(arc1);
                return lstExtendCurves;
            }
            return lstExtendCurves;
        }
        /// <summary>
        /// Intersects two curves and returns the intersection point nearest to curNode, or null
        /// when there is none. Each flag chooses between the curve as given and its extended form
        /// from ExtendEndsWithCurve, which may be two half-circles. Every pairing of candidate
        /// pieces is intersected. revitApp is only used when an arc is being extended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ IntersectWithTwoCurves(Curve curve1, Curve curve2, XYZ curNode, bool extendCurve1, bool extendCurve2, Application revitApp =null)
        {
            List<Curve> lstExtendCurves1 = new List<Curve>();
            if (extendCurve1)
            {
                lstExtendCurves1 = ExtendEndsWithCurve(curve1, revitApp);
            }
            else
            {
                lstExtendCurves1.Add(curve1);
            }
            List<Curve> lstExtendCurves2 = new List<Curve>();
            if (extendCurve2)
            {
                lstExtendCurves2 = ExtendEndsWithCurve(curve2, revitApp);
            }
            else
            {
                lstExtendCurves2.Add(curve2);
            }
            List<XYZ> vecPts = new List<XYZ>();
            foreach (Curve item1 in lstExtendCurves1)
            {
                foreach (Curve item2 in lstExtendCurves2)
                {
                    IntersectionResultArray results;
                    // Only results reported as SetComparisonResult.Overlap add points. Other
                    // outcomes, such as coincident or disjoint curves, contribute nothing.
                    if (item1.Intersect(item2, out results) == SetComparisonResult.Overlap)
                    {
                        foreach (IntersectionResult result1 in results)
                        {
                            vecPts.Add(result1.XYZPoint);
                        }
                    }
                }
            }

            // Picks the candidate closest to curNode. On equal distances the first one found wins,
            // because the comparison is strict.
            double minDistance = double.MaxValue;
            XYZ curFeaturePt = null;
            foreach (XYZ pt in vecPts)
            {
                double distance = curNode.DistanceTo(pt);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    curFeaturePt = pt;
                }
            }
            return curFeaturePt;
        }
        /// <summary>
        /// Sorts out how segment 1 (ptS1→ptE1) and segment 2 (ptS2→ptE2) relate, testing in this
        /// order: identical endpoints, one containing the other, then partial overlap or end-to-end
        /// contact. With returnOverLapPoints true, ptS/ptE receive the shared portion; with false
        /// they receive the combined extent of both segments. On _OT_None the ref values are not
        /// assigned and keep the caller's values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OverlapType IsOverlapOfTwoLine(XYZ ptS1, XYZ ptE1, XYZ ptS2, XYZ ptE2, ref XYZ ptS, ref XYZ ptE, bool returnOverLapPoints = true, double distanceTolerance = 1e-9, double collinearTolerance = 1e-9)
        {
            //判断两个方向和位置全相等
            if ((ptS1.DistanceTo(ptS2).IsEqual(0, distanceTolerance) && ptE1.DistanceTo(ptE2).IsEqual(0,distanceTolerance) ) ||
                (ptS1.DistanceTo(ptE2).IsEqual(0,distanceTolerance) && ptE1.DistanceTo(ptS2).IsEqual(0,distanceTolerance)))
            {
                // Identical segments in either direction report segment 1's own endpoints.
                ptS = ptS1;
                ptE = ptE1;
                return OverlapType._OT_Equality;
            }

            // Both ends of segment 2 lie on segment 1, so segment 1 contains segment 2. The shared
            // portion is segment 2 and the combined extent is segment 1.
            if (ptS1.Is_Point_OnSegment(ptE1, ptS2,collinearTolerance) && ptS1.Is_Point_OnSegment(ptE1, ptE2, collinearTolerance))
            {
                if (returnOverLapPoints)
                {
                    ptS = ptS2;
                    ptE = ptE2;
                }
                else
                {
                    ptS = ptS1;
                    ptE = ptE1;
                }

                return OverlapType._OT_FirstIncludeSecond;
            }
            if (ptS2.Is_Point_OnSegment(ptE2, ptS1, collinearTolerance) && ptS2.Is_Point_OnSegment(ptE2, ptE1, collinearTolerance))
            {
                if (returnOverLapPoints)
                {
                    ptS = ptS1;
                    ptE = ptE1;
                }
                else
                {

                    ptS = ptS2;
                    ptE = ptE2;
                }
                return OverlapType._OT_SecondIncludeFirst;
            }

            // In the remaining cases one end of each segment lies on the other. For example, 0→10
            // with 5→15 shares 5→10 and merges to 0→15. 0→10 with 10→20 shares only the point 10
            // and is reported as _OT_Linked. The four sub-cases differ only in which end lies on
            // which segment.
            if (ptS1.Is_Point_OnSegment(ptE1, ptS2,collinearTolerance))
            {
                if (ptS2.Is_Point_OnSegment(ptE2, ptS1, collinearTolerance))
                {
                    // This sub-case arises when the segments point opposite ways, both starts
                    // lying inside the other segment. For example, 0→10 with 5→−5 shares 5→0 and
                    // spans 10→−5.
                    if (returnOverLapPoints)
                    {
                        ptS = ptS2;
                        ptE = ptS1;
                    }
                    else
                    {
                        ptS = ptE1;
                        ptE = ptE2;
                    }
                    // A zero distance between the two touching ends means the segments only meet
                    // at a point. This sub-case compares with MathUtility's default tolerance; the
                    // others use distanceTolerance.
                    if (!ptS2.DistanceTo(ptS1).IsEqual(0)) 
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;
                }
                if (ptS2.Is_Point_OnSegment(ptE2, ptE1, collinearTolerance))
                {
                    if (returnOverLapPoints)
                    {
                        ptS = ptS2;
                        ptE = ptE1;
                    }
                    else
                    {
                        ptS = ptS1;
                        ptE = ptE2;
                    }
                    if (!ptS2.DistanceTo(ptE1).IsEqual(0,distanceTolerance) )
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;

                }
            }
            else if (ptS1.Is_Point_OnSegment(ptE1, ptE2,collinearTolerance))
            {
                if (ptS2.Is_Point_OnSegment(ptE2, ptS1, collinearTolerance))
                {
                    if (returnOverLapPoints)
                    {
                        ptS = ptE2;
                        ptE = ptS1;
                    }
                    else
                    {
                        ptS = ptE1;
                        ptE = ptS2;
                    }
                    if (!ptE2.DistanceTo(ptS1).IsEqual(0,distanceTolerance) )
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;
                }
                if (ptS2.Is_Point_OnSegment(ptE2, ptE1,collinearTolerance))
                {
                    if (returnOverLapPoints)
                    {
                        ptS = ptE2;
                        ptE = ptE1;
                    }
                    else
                    {
                        ptS = ptS1;
                        ptE = ptS2;
                    }
                    if (!ptE2.DistanceTo(ptE1).IsEqual(0,distanceTolerance))
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;
                }
            }
            return OverlapType._OT_None;
        }
        /// <summary>
        /// Uses the same classification as IsOverlapOfTwoLine but with fixed tolerances (_epsDouble
        /// for collinearity, the default for distances), and always writes the merged result.
        /// Containment yields the enclosing segment. Partial and linked cases yield the combined
        /// extent, whose direction depends on the sub-case: 0→10 with 5→15 gives 15→0, and 0→10
        /// with 5→−5 gives −5→10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OverlapType MergerOfTwoLine(XYZ ptS1, XYZ ptE1, XYZ ptS2, XYZ ptE2, ref XYZ ptS, ref XYZ ptE)
        {
            //判断两个方向和位置全相等
            if ((ptS1.DistanceTo(ptS2).IsEqual(0) && ptE1.DistanceTo(ptE2).IsEqual(0)) ||
                (ptS1.DistanceTo(ptE2).IsEqual(0) && ptE1.DistanceTo(ptS2).IsEqual(0)))
            {
                ptS = ptS1;
                ptE = ptE1;
                return OverlapType._OT_Equality;
            }

            if (ptS1.Is_Point_OnSegment(ptE1, ptS2, _epsDouble) && ptS1.Is_Point_OnSegment(ptE1, ptE2, _epsDouble))
            {
                ptS = ptS1;
                ptE = ptE1;
                return OverlapType._OT_FirstIncludeSecond;
            }
            if (ptS2.Is_Point_OnSegment(ptE2, ptS1, _epsDouble) && ptS2.Is_Point_OnSegment(ptE2, ptE1, _epsDouble))
            {

                ptS = ptS2;
                ptE = ptE2;
                return OverlapType._OT_SecondIncludeFirst;
            }

            if (ptS1.Is_Point_OnSegment(ptE1, ptS2, _epsDouble))
            {
                if (ptS2.Is_Point_OnSegment(ptE2, ptS1, _epsDouble))
                {
                    ptS = ptE2;
                    ptE = ptE1;

                    if (!ptS2.DistanceTo(ptS1).IsEqual(0))
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;
                }
                if (ptS2.Is_Point_OnSegment(ptE2, ptE1, _epsDouble))
                {

                    ptS = ptE2;
                    ptE = ptS1;

                    if (!ptS2.DistanceTo(ptE1).IsEqual(0))
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;

                }
            }
            else if (ptS1.Is_Point_OnSegment(ptE1, ptE2, _epsDouble))
            {
                if (ptS2.Is_Point_OnSegment(ptE2, ptS1, _epsDouble))
                {
                    ptS = ptS2;
                    ptE = ptE1;

                    if (!ptE2.DistanceTo(ptS1).IsEqual(0))
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;
                }
                if (ptS2.Is_Point_OnSegment(ptE2, ptE1, _epsDouble))
                {

                    ptS = ptS2;
                    ptE = ptS1;
                    if (!ptE2.DistanceTo(ptE1).IsEqual(0))
                    {
                        return OverlapType._OT_Part;
                    }
                    return OverlapType._OT_Linked;
                }
            }
            return OverlapType._OT_None;
        }


        /// <summary>
        /// An angle lies on the span from startAngle to endAngle when splitting the span at it
        /// gives two parts that add up to the whole. If spans are measured counter-clockwise within
        /// a full turn, start 0 and end π/2 accept π/4 (π/4 + π/4), but reject π, because π + 3π/2
        /// overshoots π/2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAngleBetween(double startAngle, double endAngle, double angle)
        {
            double angle1 = BetweenTheAngles(startAngle,endAngle,true);
            double angle2 = BetweenTheAngles(startAngle,angle,true);
            double angle3 = BetweenTheAngles(angle,endAngle,true);
            if (angle1.IsEqual(angle2 + angle3))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sorts out how two arcs overlap by angle. Each arc is first turned so it runs
        /// counter-clockwise about +Z, by swapping the local copies of its ends when its normal is
        /// not +Z. The arcs must share a center and radius within tolerance, the radius being
        /// measured from each start point, or the result is _OT_None. Results written to ptS/ptE
        /// are the shared portion and use the reoriented ends. _OT_Linked and _OT_None leave them
        /// unassigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OverlapType IsOverlapOfTwoArc(XYZ ptS1, XYZ ptE1, XYZ ptCenter1,XYZ normal1, XYZ ptS2, XYZ ptE2, XYZ ptCenter2, XYZ normal2, ref XYZ ptS, ref XYZ ptE, double tolerance = 1e-9)
        {
            if (!normal1.Normalize ().IsEqual (XYZ.BasisZ))
            {
                XYZ pt = ptS1;
                ptS1 = ptE1;
                ptE1 = pt;
            }
            if (!normal2.Normalize ().IsEqual (XYZ.BasisZ))
            {
                XYZ pt = ptS2;
                ptS2 = ptE2;
                ptE2 = pt;
            }
            if (!ptCenter1.DistanceTo(ptCenter2).IsEqual(0, tolerance))
            {
                return OverlapType._OT_None;
            }
            //第一段弧的半径
            double radius1 = ptS1.DistanceTo(ptCenter1);
            //第二段弧的半径
            double radius2 = ptS2.DistanceTo(ptCenter2);
            //判断半径是否相等
            if(!radius1.IsEqual(radius2,tolerance))
            {
                return OverlapType._OT_None;
            }
            double sAngle1 = getAngle(ptCenter1,ptS1);
            double eAngle1 = getAngle(ptCenter1,ptE1);

            double sAngle2 = getAngle(ptCenter2, ptS2);
            double eAngle2 = getAngle(ptCenter2, ptE2);

            if(IsEqualAngles(sAngle1,sAngle2) && IsEqualAngles(eAngle1,eAngle2))
            {
                ptS = ptS1;
                ptE = ptE1;
                return OverlapType._OT_Equality;
            }
            // Linked is tested before containment, so arcs that meet end-to-start are reported as
            // linked even if their spans also overlap elsewhere.
            if (IsEqualAngles (sAngle1, eAngle2) || IsEqualAngles (eAngle1, sAngle2))
            {
                return OverlapType._OT_Linked;
            }


            // Both ends of arc 2 inside arc 1 mean arc 1 contains it, and the shared portion is
            // arc 2 itself.
            if (IsAngleBetween(sAngle1, eAngle1, sAngle2) && IsAngleBetween(sAngle1,eAngle1,eAngle2))
            {
                ptS = ptS2;
                ptE = ptE2;
                return OverlapType._OT_FirstIncludeSecond;
            }
            if (IsAngleBetween (sAngle2, eAngle2, sAngle1) && IsAngleBetween (sAngle2, eAngle2, eAngle1))
            {
                ptS = ptS1;
                ptE = ptE1;
                return OverlapType._OT_SecondIncludeFirst;
            }
            // Arc 1 starting inside arc 2 makes the overlap run from arc 1's start to arc 2's end.
            // The next case is the mirror: from arc 2's start to arc 1's end.
            if (IsAngleBetween(sAngle2, eAngle2, sAngle1))
            {
                ptS = ptS1;
                ptE = ptE2;
                return OverlapType._OT_Part;

            }
            if (IsAngleBetween(sAngle1, eAngle1, sAngle2))
            {
                ptS = ptS2;
                ptE = ptE1;
                return OverlapType._OT_Part;
                
            }
            return OverlapType._OT_None;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEqualAngles(double angle1, double angle2)
        {
            return MathUtility.IsEqualAngles (angle1,angle2);
        }
        /// <summary>
        /// Calls IsOverlapOfTwoArc directly, so unlike MergerOfTwoLine its ptS/ptE are the shared
        /// portion of the two arcs, not their union.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OverlapType MergerOfTwoArc(XYZ ptS1, XYZ ptE1, XYZ ptCenter1, XYZ normal1, XYZ ptS2, XYZ ptE2, XYZ ptCenter2, XYZ normal2, ref XYZ ptS, ref XYZ ptE, double tolerance )
        {
            return IsOverlapOfTwoArc(ptS1,ptE1,ptCenter1,normal1, ptS2, ptE2, ptCenter2,normal2, ref ptS, ref ptE,tolerance);
        }



        /// <summary>
        /// Two polyline edges retrace each other when each one's start is the other's end (within
        /// _epsPoint). Straight edges (bulge 0) need nothing more. Curved edges must also have
        /// opposite bulges, since reversing an arc's direction flips its bulge sign. A straight
        /// edge paired with a curved one never matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsReverseCoincident(XYZ start1, XYZ end1, double bulge1, XYZ start2, XYZ end2, double bulge2)
        {
            if (IsEqual(bulge1, 0) && IsEqual(bulge2, 0))
            {
                if (IsEqual(start1.DistanceTo(end2), 0, Geometry._epsPoint) && IsEqual(end1.DistanceTo(start2), 0, Geometry._epsPoint))
                {
                    return true;
                }
            }
            else if (!IsEqual(bulge1, 0) && !IsEqual(bulge2, 0) && IsEqual(start1.DistanceTo(end2), 0, Geometry._epsPoint) && IsEqual(end1.DistanceTo(start2), 0, Geometry._epsPoint) && IsEqual(bulge1, -bulge2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Splits a closed bulge polyline into simple closed loops and stand-alone edges. Edge i
        /// runs from points[i] to points[i+1] with bulges[i], and the last edge closes back to
        /// points[0]. The first pair of edges that retrace each other is emitted once as an
        /// EdgeInfo, the remaining vertices are split into two loops, and both are processed
        /// recursively. A loop with no such pair is appended whole. Results are appended to the ref
        /// lists, which must already exist.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConvertToSimpleClosedPolylineAndSimpleCurve(List<XYZ> points, List<double> bulges,
                                                                        ref List<List<XYZ>> simplePolysPoint, ref List<List<double>> simplePolysBulge, ref List<EdgeInfo> simpleCurves)
        {
            // Mismatched counts leave every output list untouched.
            if(points.Count != bulges.Count)
            {
                return;
            }
            //点少于3个的情况
            if (points.Count < 3)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    XYZ pt1 = points[i];

                    XYZ pt2;
                    if (i == points.Count - 1)
                    {
                        pt2 = points[0];
                    }
                    else
                    {
                        pt2 = points[i + 1];
                    }
                    double bulge = bulges[i];

                    EdgeInfo edge = new EdgeInfo(pt1, pt2, bulge);

                    simpleCurves.Add(edge);
                }
                return;
            }


            //执行到这里，不止存在两个点，切不存在死循环
            bool breakthrough = false;

            for (int i = 0; i < points.Count; i++)
            {
                //获取边线的两端点
                XYZ pt1 = points[i];
                XYZ pt2;
                if (i == points.Count - 1)
                {
                    pt2 = points[0];
                }
                else
                {
                    pt2 = points[i + 1];
                }
                // Zero-length edges are skipped both as the edge being tested and as a comparison
                // partner below.
                if (IsEqual(pt1.DistanceTo(pt2), 0.0,_epsPoint))
                {
                    continue;
                }
                double bulge1 = bulges[i];

                breakthrough = false;
                //与边线其他边线进行比较
                for (int j = i + 1; j < points.Count; j++)
                {
                    //边线的另一个顶点
                    XYZ pt3 = points[j];
                    XYZ pt4;
                    if (j == points.Count - 1)
                    {
                        pt4 = points[0];
                    }
                    else
                    {
                        pt4 = points[j + 1];
                    }
                    if (IsEqual(pt3.DistanceTo(pt4), 0.0, _epsPoint))
                    {
                        continue;
                    }
                    double bulge2 = bulges[j];

                    //判断边线之间重合的情况
                    if (IsReverseCoincident(pt1, pt2, bulge1, pt3, pt4, bulge2))
                    {
                        //重合的部分放入
                        EdgeInfo edgeInfo = new EdgeInfo(pt1, pt2, bulge1);
                        simpleCurves.Add(edgeInfo);

                        //剩余部分
                        List<XYZ> ptList1 = new List<XYZ>();
                        List<XYZ> ptList2 = new List<XYZ>();
                        List<double> bulgeList1 = new List<double>();
                        List<double> bulgeList2 = new List<double>();

                        if (i >= 0)
                        {
                            // Builds the outer loop from the vertices before edge i and after edge
                            // j. Trace for six points, with edges 1 and 3 retracing each other
                            // (P1=P4, P2=P3): this gives points [P0,P1] and bulges [b0]; then P5
                            // is appended with bulges b4 and b5. The result is the loop
                            // P0→P1→P5→P0, where P1→P5 reuses b4 because P1 equals P4.
                            ptList1 = points.GetRange(0, i + 1);
                            bulgeList1 = bulges.GetRange(0, i);

                            //顶点j之后的部分拼接至顶点i的尾部
                            if (j < points.Count - 2)
                            {
                                List<XYZ> pListTmp = points.GetRange(j + 2, points.Count - (j + 2));
                                ptList1.InsertRange(ptList1.Count, pListTmp);
                                List<double> bulgeListTemp = bulges.GetRange(j + 1, bulges.Count - (j + 1));
                                bulgeList1.InsertRange(bulgeList1.Count, bulgeListTemp);
                            }
                            else if (j == points.Count - 1)
                            {
                                ptList1.RemoveAt(ptList1.Count - 1);
                            }
                            else if (j == points.Count - 2)
                            {
                                bulgeList1.Add(bulges[bulges.Count - 1]);
                            }
                        }
                        //顶点i与顶点j之间的部分
                        if (j < points.Count - 1 && j > i + 1)
                        {
                            ptList2 = points.GetRange(i + 1, j - (i + 1));
                            bulgeList2 = bulges.GetRange(i + 1, j - (i + 1));
                        }

                        ConvertToSimpleClosedPolylineAndSimpleCurve(ptList1, bulgeList1, ref simplePolysPoint, ref simplePolysBulge, ref simpleCurves);
                        ConvertToSimpleClosedPolylineAndSimpleCurve(ptList2, bulgeList2, ref simplePolysPoint, ref simplePolysBulge, ref simpleCurves);
                        breakthrough = true;
                        break;
                    }
                }
                if (breakthrough)
                {
                    break;
                }
            }

            // The list instances themselves are stored, not copies. At the top level these are the
            // caller's own points and bulges lists.
            if (!breakthrough && points.Count > 1)
            {
                simplePolysPoint.Add(points);
                simplePolysBulge.Add(bulges);
            }

        }
        //将曲线多段线使用圆弧逼近，再转化为直线段表达
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetFittingPolyline(List<XYZ> polylinePoints, List<double> polylineBulge, ref List<XYZ> fittingPolyline, double fitSpace)
        {
            if (polylinePoints.Count != polylineBulge.Count)
            {
                return false;
            }
            if (polylinePoints.Count < 2)
            {
                return false;
            }

            //添加第一个点
            fittingPolyline.Add(polylinePoints[0]);

            for (int i = 0; i < polylinePoints.Count; i++)
            {
                XYZ SP;
                XYZ EP;
                if (i == polylinePoints.Count - 1)
                {
                    SP = polylinePoints[i];
                    EP = polylinePoints[0];
                }
                else
                {
                    SP = polylinePoints[i];
                    EP = polylinePoints[i + 1];
                }

                // Zero-length edges add nothing.
                if (IsEqual(SP.DistanceTo(EP), 0.0,_epsPoint))
                {
                    continue;
                }
                if (IsEqual(polylineBulge[i], 0.0))
                {
                    //将下一个点添加至fittingPolyline
                    if (i + 1 < polylinePoints.Count)
                    {
                        fittingPolyline.Add(polylinePoints[i + 1]);
                    }
                }
                else
                {
                    XYZ vCenter = null;
                    // Reconstructs the arc from the bulge: the center comes from
                    // GetCenterWithBulge, the radius is the distance to the start, and the sweep
                    // is taken between the start and end angles over a full-turn range.
                    GetCenterWithBulge(SP, EP, polylineBulge[i], ref vCenter);
                    //求半径
                    double dRadius = vCenter.DistanceTo(SP);
                    //求起始角度
                    double sAngle = getAngle(vCenter,SP);
                    //求终止角度
                    double eAngle = getAngle(vCenter,EP); 
                    double totalLength = BetweenTheAngles(sAngle,eAngle,true) * dRadius;
                    //求段数
                    int segCount = (int)(totalLength / fitSpace);
                    double everyLength = totalLength / segCount;
                    //如果弧长比间距小
                    if (segCount == 0)
                    {
                        everyLength = totalLength;
                        segCount = 1;
                    }
                    double everyAngle = everyLength / dRadius;
                    //添加到向量
                    for (int k = 0; k <= segCount; k++)
                    {
                        double dAngle = sAngle + everyAngle * k;
                        XYZ p = new XYZ(1,0,0);
                        p *= dRadius;
                        p = RotateTo(p, dAngle, XYZ.BasisZ);
                        XYZ fitpoint = vCenter + p;
                        fittingPolyline.Add(fitpoint);
                        SP = fitpoint;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Point-in-polygon tests are delegated to list extensions; the meaning of the integer
        /// result is defined there.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PointInPloygon(List<Curve> lstCurves, XYZ pt)
        {
            return lstCurves.PointInPloygon(pt);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int PointInPloygon(List<XYZ> vecPolypt, XYZ pt)
        {
            return vecPolypt.PointInPloygon(pt);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ Centroid (CurveArray closePolyline)
        {
            return BradaDor.Centroid(closePolyline);
        }
        /// <summary>
        /// Approximates the enclosed area from curve endpoints only, so arcs count as straight
        /// chords and Z is ignored. Endpoints are gathered in curve order, and Distinct drops
        /// repeats as judged by XYZ equality. For a square built from four chained lines, the eight
        /// endpoints reduce to four corners if the shared endpoints compare equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double AoArea(List<Curve> arCurve)
        {
            List<XYZ> arPts = new List<XYZ>();
            foreach (Curve curve in arCurve)
            {
                XYZ ptStart = curve.GetEndPoint(0);
                XYZ ptEnd = curve.GetEndPoint(1);
                arPts.Add(ptStart);
                arPts.Add(ptEnd);
            }
            arPts = arPts.Distinct().ToList();
            
            double[] arX = new double[arPts.Count];
            double[] arY = new double[arPts.Count];
            int i = 0;
            int j = 0;
            foreach (XYZ pt in arPts)
            {
                arX[i++] = pt.X;
                arY[j++] = pt.Y;
            }
            return AoArea(arPts.Count, arX, arY);
        }
        /// <summary>
        /// Same as AoArea, except arcs are tessellated so curved sides contribute intermediate
        /// points and the area follows the curve more closely. Curves that are neither lines nor
        /// arcs add no points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double AoArea1(List<Curve> arCurve)
        {
            List<XYZ> arPts = new List<XYZ>();
            foreach (Curve curve in arCurve)
            {
                if (curve is Line)
                {
                    XYZ ptStart = curve.GetEndPoint(0);
                    XYZ ptEnd = curve.GetEndPoint(1);
                    arPts.Add(ptStart);
                    arPts.Add(ptEnd);
                }
                if (curve is Arc)
                {
                    var tp = curve.Tessellate();
                    foreach (var p in tp)
                    {
                        arPts.Add(p);
                    }
                }
            }
            arPts = arPts.Distinct().ToList();
            double[] arX = new double[arPts.Count];
            double[] arY = new double[arPts.Count];
            int i = 0;
            int j = 0;
            foreach (XYZ pt in arPts)
            {
                arX[i++] = pt.X;
                arY[j++] = pt.Y;
            }
            return AoArea(arPts.Count, arX, arY);
        }

        /// <summary>
        /// Area from parallel X and Y coordinate arrays, where count gives how many vertices to
        /// read; delegated to MathUtility.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double AoArea(int count, double[] X, double[] Y)
        {
            return MathUtility.AoArea(count, X, Y);
        }
        /// <summary>
        /// Winding direction of a point loop, delegated to CurveUtilityMethod.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAntiClockwise(List<XYZ> loop)
        {
            return VelbeNex.CurveUtility.CurveUtilityMethod.IsAntiClockwise(loop);
        }
    }
}
