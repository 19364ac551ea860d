/*
 * Builds the closed outline of curves that fills the corner where two panels meet, rounding it
 * with an inner arc and an outer arc. One shared instance is handed out by the static getter.
 * GetCornerBoundryCurves reads each panel's edge curves and four corner points, and passes the
 * whole job to GetCornerBoundryCurvesForIL when the point helper returns true. Otherwise it places
 * tangent points along each panel direction, derived from that direction's angle to the bisector,
 * and then chooses a four- or five-curve loop by comparing the two panel widths. Both methods
 * return, through out parameters, the midpoints of the two edges where the outline meets the
 * panels. They throw CornerMakerException when the loop crosses itself or a construction step
 * fails.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace ValteNia
{
    /// <summary>
    /// Holds no per-call state: every result is computed only from the ThreeInputDataPacker passed
    /// in, so the shared instance can be reused across corners.
    /// </summary>
    public class ArcAngleCornerCurveMaker : IMakeCornerCurves
    {
        /// <summary>
        /// Created on the first request by the static getter and returned unchanged on every later
        /// request.
        /// </summary>
        private static ArcAngleCornerCurveMaker _instance;
        /// <summary>
        /// Private so that instances come only from the static getter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArcAngleCornerCurveMaker()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArcAngleCornerCurveMaker GetSingleChamferCornerCurveMaker()
        {
            if (ArcAngleCornerCurveMaker._instance == null)
            {
                ArcAngleCornerCurveMaker._instance = new ArcAngleCornerCurveMaker();
            }
            return ArcAngleCornerCurveMaker._instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<Curve> GetCornerBoundryCurves(ThreeInputDataPacker input, out XYZ startPoint_Mid, out XYZ endPoint_Mind)
        {
            List<Curve> curves = new List<Curve>();
            List<Curve> firstPanelCurves;
            List<Curve> secondPanelCurves;
            // firstPanelCurves and secondPanelCurves hold each panel's edge curves; the curve at
            // index 1 of each is the edge that the tangent points are projected onto below.
            Utiltiy.GetCornerPoint(input.GetTwoInputData(0), input.GetTwoInputData(1), out firstPanelCurves, out secondPanelCurves);
            XYZ p;
            XYZ p2;
            XYZ p3;
            XYZ p4;
            // p is the point the inner tangents are measured from and p2 the point the outer ones
            // are measured from; p3 and p4 are overwritten below before they are used.
            bool simpleIsLDraftBoard = Utiltiy.GetFourPointWithAssitePoint(input, out p, out p2, out p3, out p4);
            // On true, GetCornerBoundryCurvesForIL recomputes the corner curves and points itself,
            // so the values gathered above are not passed on.
            if (simpleIsLDraftBoard)
            {
                return this.GetCornerBoundryCurvesForIL(input, out startPoint_Mid, out endPoint_Mind);
            }
            // firstAngle and secondAngle are each panel direction's angle to the bisector, folded into
            // [0, π/2] so the tangents below stay positive. For panels at 90° both are π/4.
            XYZ normalize = Utiltiy.GetMidPoint(input.GetDriection(0), input.GetDriection(1)).Normalize();
            double firstAngle = input.GetDriection(0).AngleTo(normalize);
            double secondAngle = input.GetDriection(1).AngleTo(normalize);
            if (firstAngle > Math.PI / 2)
            {
                firstAngle = Math.PI - firstAngle;
            }
            if (secondAngle > Math.PI / 2)
            {
                secondAngle = Math.PI - secondAngle;
            }
            // Only the first panel's Radius is read, and it sets the inner arc on both sides.
            double innerRadius = input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Radius];
            XYZ innerTangent1 = null;
            XYZ innerTangent2 = null;
            
            // The tangent distance from p is tan(π/2 − angle) × radius. With panels at 90° the
            // angle is π/4 and tan(π/4) is 1, so with a radius of 100 each tangent point lies 100
            // from p along its panel direction.
            innerTangent1 = p.Add(Utiltiy.GetUnitXYZ(input.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * innerRadius));
            innerTangent2 = p.Add(Utiltiy.GetUnitXYZ(input.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * innerRadius));
            // p3 and p4 are the feet of the tangent points on each panel's opposite edge; they are
            // the far ends of the straight edges that close the outline against the panels.
            p3 = firstPanelCurves[1].Project(innerTangent1).XYZPoint;
            p4 = secondPanelCurves[1].Project(innerTangent2).XYZPoint;
            XYZ arcMidPoint = Utiltiy.GetLShapeToStylePoint(innerTangent1, innerTangent2, innerRadius, input.GetDriection(0), null, null);
            // Add, Normalize and the unary minus return new XYZ objects here, so this statement
            // leaves innerTangent1 unchanged.
            innerTangent1.Add(-p).Normalize();
            double outerRadius;
            XYZ driection3 = input.GetDriection(0);
            XYZ driection4 = input.GetDriection(1);
            // At 90° tan(π/4) is 1, so the outer radius equals the distance from p3 to p2; a
            // distance of 150 gives an outer radius of 150.
            double farSideOffset = p3.DistanceTo(p2);
            outerRadius = Math.Tan(firstAngle) * farSideOffset;
            XYZ arcMidPoint2 = Utiltiy.GetLShapeToStylePoint(p3, p4, outerRadius, driection3, driection4, null);
            // These out values are the midpoints of the two panel-joining edges, innerTangent1–p3
            // and innerTangent2–p4; no later branch reassigns them.
            startPoint_Mid = innerTangent1.Add(p3).Divide(2.0);
            endPoint_Mind = innerTangent2.Add(p4).Divide(2.0);
            
            // The widths are compared for exact equality, so any difference, however small, takes
            // the five-curve path below.
            if (input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] == input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
            {
                // Loop order: inner arc, side edge to p4, outer arc back to p3, then the side edge
                // to innerTangent1, which closes the loop at its start.
                curves.Add(Arc.Create(innerTangent1, innerTangent2, arcMidPoint));
                curves.Add(Line.CreateBound(innerTangent2, p4));
                curves.Add(Arc.Create(p4, p3, arcMidPoint2));
                curves.Add(Line.CreateBound(p3, innerTangent1));
                // A loop that crosses itself is reported as an error instead of being returned.
                if (Utiltiy.IfIntersect(curves))
                {
                    throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
                }
                return curves;
            }

            XYZ outerTangent1;
            XYZ outerTangent2;
            // line1 is the unbounded bisector through p2. The outer radius on the wider side is
            // measured from that panel's fixed tangent point to where line1 crosses that panel's
            // extended closing edge.
            var dir = Utiltiy.GetUnitXYZ(Utiltiy.GetMidPoint(input.GetDriection(0), input.GetDriection(1)).Normalize());
            Line line1 = Line.CreateUnbound(p2, dir);
            IntersectionResultArray intersectionResultArray;

            // First panel wider: p3 is kept as the first outer tangent point, and the second one
            // is placed from p2 using the radius found at the crossing.
            if(input.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] > input.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
            {
                Line line2 = Line.CreateBound(innerTangent1, p3);
                outerTangent1 = p3;

                line2.MakeUnbound();
                // The crossing must be a single point, reported as Overlap; parallel lines or any
                // other result make the construction fail with StrNonIntersection.
                SetComparisonResult setComparisonResult2 = line1.Intersect(line2, out intersectionResultArray);
                if (SetComparisonResult.Overlap != setComparisonResult2)
                {
                    throw new CornerMakerException(StaticRescource.StrNonIntersection);
                }
                XYZ firstEdgeCrossing = intersectionResultArray[0].XYZPoint;
                outerRadius = outerTangent1.DistanceTo(firstEdgeCrossing);
                // Uses the same tan(π/2 − angle) × radius rule as the inner tangents, but measured
                // from p2 with the outer radius.
                outerTangent2 = p2.Add(Utiltiy.GetUnitXYZ(input.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * outerRadius));

                XYZ arcMidPoint3 = Utiltiy.GetLShapeToStylePoint(outerTangent1, outerTangent2, outerRadius, input.GetDriection(0), input.GetDriection(1), null);
                curves.Add(Arc.Create(innerTangent1, innerTangent2, arcMidPoint));
                curves.Add(Line.CreateBound(innerTangent2, p4));
                // The extra straight segment p4→outerTangent2 takes up the width difference on the
                // narrower panel's side.
                curves.Add(Line.CreateBound(p4, outerTangent2));
                curves.Add(Arc.Create(outerTangent2, outerTangent1, arcMidPoint3));
                curves.Add(Line.CreateBound(outerTangent1, innerTangent1));
                if (Utiltiy.IfIntersect(curves))
                {
                    throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
                }
                return curves;
            }
            // Second panel wider: this mirrors the branch above, with p4 kept as the second outer
            // tangent point and the first one placed from p2.
            Line line3 = Line.CreateBound(innerTangent2, p4);
            outerTangent2= p4;
            line3.MakeUnbound();
            SetComparisonResult setComparisonResult = line1.Intersect(line3, out intersectionResultArray);
            if (SetComparisonResult.Overlap != setComparisonResult)
            {
                throw new CornerMakerException(StaticRescource.StrNonIntersection);
            }
            XYZ secondEdgeCrossing = intersectionResultArray[0].XYZPoint;
            outerRadius = outerTangent2.DistanceTo(secondEdgeCrossing);
            outerTangent1= p2.Add(Utiltiy.GetUnitXYZ(input.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * outerRadius));
            XYZ arcMidPoint4 = Utiltiy.GetLShapeToStylePoint(outerTangent1, outerTangent2, outerRadius, input.GetDriection(0), input.GetDriection(1), null);
            // This branch lists the inner arc reversed (innerTangent2→innerTangent1), so the
            // outline runs the other way round from the branch above.
            curves.Add(Arc.Create(innerTangent2, innerTangent1, arcMidPoint));
            curves.Add(Line.CreateBound(innerTangent1, p3));
            curves.Add(Line.CreateBound(p3, outerTangent1));
            curves.Add(Arc.Create(outerTangent1, outerTangent2, arcMidPoint4));
            // This closes the loop from p4 to innerTangent2; because outerTangent2 is p4, it joins
            // directly to the end of the outer arc.
            curves.Add(Line.CreateBound(p4, innerTangent2));
            if (Utiltiy.IfIntersect(curves))
            {
                throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
            }
            return curves;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Curve> GetCornerBoundryCurvesForIL(ThreeInputDataPacker m, out XYZ o, out XYZ ab)
        {
            var curves = new List<Curve>();
            var list_LineExProj1 = new List<Curve>();
            var list_LineExProj2 = new List<Curve>();
            Utiltiy.GetCornerPoint(m.GetTwoInputData(0), m.GetTwoInputData(1), out list_LineExProj1, out list_LineExProj2);
            XYZ startPoint;
            XYZ endPoint;
            XYZ p;
            XYZ p2;
            Utiltiy.GetFourPointWithAssitePoint(m, out startPoint, out endPoint, out p, out p2);
            XYZ normalize = Utiltiy.GetMidPoint(m.GetDriection(0), m.GetDriection(1)).Normalize();
            double firstAngle = m.GetDriection(0).AngleTo(normalize);
            double secondAngle = m.GetDriection(1).AngleTo(normalize);
            if (firstAngle > Math.PI / 2)
            {
                firstAngle = Math.PI - firstAngle;
            }
            if (secondAngle > Math.PI / 2)
            {
                secondAngle = Math.PI - secondAngle;
            }
            double radius = m.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Radius];
            XYZ innerTangent1 = null;
            XYZ innerTangent2 = null;

            // The same tan(π/2 − angle) × radius rule as the main method, but measured from
            // startPoint.
            innerTangent1 = startPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * radius));
            innerTangent2 = startPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * radius));

            // The edges are extended to unbounded lines, so the projections of the tangent points
            // are not limited to the segments' ends.
            var lineBase = Line.CreateBound(list_LineExProj1[1].GetEndPoint(0), list_LineExProj1[1].GetEndPoint(1));
            lineBase.MakeUnbound();
            var lineBase2 = Line.CreateBound(list_LineExProj2[1].GetEndPoint(0), list_LineExProj2[1].GetEndPoint(1));
            lineBase2.MakeUnbound();
            var point1 = lineBase.Project(innerTangent1);

            p = point1.XYZPoint;
            p2 = lineBase2.Project(innerTangent2).XYZPoint;
            XYZ arcMidPoint = Utiltiy.GetLShapeToStylePoint(innerTangent1, innerTangent2, radius, m.GetDriection(0), null, null);

            // These are the initial midpoints; each branch below replaces the one on the side
            // where the outline's closing edge moves to the outer tangent point.
            o = innerTangent1.Add(p).Divide(2.0);
            ab = innerTangent2.Add(p2).Divide(2.0);
            XYZ outerArcMidPoint;
            bool IsWidth1_Gt_Width2 = m.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] > m.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width];
            if (IsWidth1_Gt_Width2)
            {
                XYZ outerTangent1;
                XYZ outerTangent2;
                // Tests whether endPoint lies ahead of p along the first panel's direction. This
                // only decides which panel's width is added to the radius; the rest of the
                // construction is identical in both cases.
                if (Line.CreateBound(p, endPoint).Direction.Normalize().IsAlmostEqualTo(Utiltiy.GetUnitXYZ(m.GetDriection(0))))
                {
                    // Example at 90°: a radius of 100 plus a width of 50 gives 150, so both outer
                    // tangent points lie 150 from endPoint along the panel directions.
                    radius += m.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width];
                    outerTangent1 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * radius));
                    outerTangent2 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * radius));
                    
                    outerArcMidPoint = Utiltiy.GetLShapeToStylePoint(outerTangent1, outerTangent2, radius, m.GetDriection(0), m.GetDriection(1), null);
                    // point2 is the foot of outerTangent1 on the first panel's other edge (index
                    // 0), which closes that side of the outline.
                    XYZ point2 = list_LineExProj1[0].Project(outerTangent1).XYZPoint;
                    // Six curves: inner arc, second side edge to p2, a step to outerTangent2,
                    // outer arc, the first-panel edge to point2, and back to innerTangent1.
                    curves.Add(Arc.Create(innerTangent1, innerTangent2, arcMidPoint));
                    curves.Add(Line.CreateBound(innerTangent2, p2));
                    curves.Add(Line.CreateBound(p2, outerTangent2));
                    curves.Add(Arc.Create(outerTangent2, outerTangent1, outerArcMidPoint));
                    curves.Add(Line.CreateBound(outerTangent1, point2));
                    curves.Add(Line.CreateBound(point2, innerTangent1));
                    // Recomputed because the first panel's closing edge now runs from outerTangent1
                    // to point2 instead of from innerTangent1 to p.
                    o = point2.Add(outerTangent1).Divide(2.0);
                    ab = innerTangent2.Add(p2).Divide(2.0);
                    if (Utiltiy.IfIntersect(curves))
                    {
                        throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
                    }
                    return curves;
                }
                // endPoint is not ahead of p along the first direction, so the second panel's
                // width is added instead.
                radius += m.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width];
                outerTangent1 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * radius));
                outerTangent2 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * radius));
                
                outerArcMidPoint = Utiltiy.GetLShapeToStylePoint(outerTangent1, outerTangent2, radius, m.GetDriection(0), m.GetDriection(1), null);
                XYZ point3 = list_LineExProj1[0].Project(outerTangent1).XYZPoint;
                curves.Add(Arc.Create(innerTangent1, innerTangent2, arcMidPoint));
                curves.Add(Line.CreateBound(innerTangent2, p2));
                curves.Add(Line.CreateBound(p2, outerTangent2));
                curves.Add(Arc.Create(outerTangent2, outerTangent1, outerArcMidPoint));
                curves.Add(Line.CreateBound(outerTangent1, point3));
                curves.Add(Line.CreateBound(point3, innerTangent1));
                o = point3.Add(outerTangent1).Divide(2.0);
                ab = innerTangent2.Add(p2).Divide(2.0);
                if (Utiltiy.IfIntersect(curves))
                {
                    throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
                }
                return curves;




            }
            else if(m.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width] < m.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width])
            {
                XYZ outerTangent1;
                XYZ outerTangent2;
                // Second panel wider: the same test is made on p2 against the second panel's
                // direction, and the outline is listed in reverse, with its closing point
                // projected onto the second panel's index-0 edge.
                if (Line.CreateBound(p2, endPoint).Direction.Normalize().IsAlmostEqualTo(Utiltiy.GetUnitXYZ(m.GetDriection(1))))
                {
                    radius += m.GetTwoInputData(1).GetParameters(1)[UseParameterEnum.Width];
                    outerTangent1 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * radius));
                    outerTangent2 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * radius));
                    
                    outerArcMidPoint = Utiltiy.GetLShapeToStylePoint(outerTangent1, outerTangent2, radius, m.GetDriection(0), m.GetDriection(1), null);
                    XYZ point4 = list_LineExProj2[0].Project(outerTangent2).XYZPoint;
                    // When the second panel is wider, the outline starts from innerTangent2 so it
                    // stays consistent with the reversed order of the side edges.
                    curves.Add(Arc.Create(innerTangent2, innerTangent1, arcMidPoint));
                    curves.Add(Line.CreateBound(innerTangent1, p));
                    curves.Add(Line.CreateBound(p, outerTangent1));
                    curves.Add(Arc.Create(outerTangent1, outerTangent2, outerArcMidPoint));
                    curves.Add(Line.CreateBound(outerTangent2, point4));
                    curves.Add(Line.CreateBound(point4, innerTangent2));
                    o = innerTangent1.Add(p).Divide(2.0);
                    // ab moves to the second panel's new closing edge, while o keeps the initial
                    // inner-edge midpoint.
                    ab = point4.Add(outerTangent2).Divide(2.0);
                    if (Utiltiy.IfIntersect(curves))
                    {
                        throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
                    }
                    return curves;
                }
                radius += m.GetTwoInputData(0).GetParameters(1)[UseParameterEnum.Width];
                outerTangent1 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(0)).Multiply(Math.Tan(Math.PI / 2 - firstAngle) * radius));
                outerTangent2 = endPoint.Add(Utiltiy.GetUnitXYZ(m.GetDriection(1)).Multiply(Math.Tan(Math.PI / 2 - secondAngle) * radius));
                
                outerArcMidPoint = Utiltiy.GetLShapeToStylePoint(outerTangent1, outerTangent2, radius, m.GetDriection(0), m.GetDriection(1), null);
                XYZ point5 = list_LineExProj2[0].Project(outerTangent2).XYZPoint;
                curves.Add(Arc.Create(innerTangent2, innerTangent1, arcMidPoint));
                curves.Add(Line.CreateBound(innerTangent1, p));
                curves.Add(Line.CreateBound(p, outerTangent1));
                curves.Add(Arc.Create(outerTangent1, outerTangent2, outerArcMidPoint));
                curves.Add(Line.CreateBound(outerTangent2, point5));
                curves.Add(Line.CreateBound(point5, innerTangent2));
                o = innerTangent1.Add(p).Divide(2.0);
                ab = point5.Add(outerTangent2).Divide(2.0);
                if (Utiltiy.IfIntersect(curves))
                {
                    throw new CornerMakerException(StaticRescource.StrError_cornerLineIntersection);
                }
                return curves;
            }
            // Reached only when neither width is greater, that is when they are equal or when a
            // comparison involves NaN.
            throw new CornerMakerException(StaticRescource.StrDontWantIf);
        }
    }
}
