/*
 * Exercises NorvaDor's geometry helpers on Revit's XYZ, Line and Arc types: how two segments
 * overlap, edges built from two points and a bulge, offsetting edges, testing curves against a
 * wall line within a width, the minimum-area box around points, the 2D box of an arc, and points
 * written as text and read back. Each test builds its own inputs from literal coordinates and
 * shares no state with the others. Results that come back through ref or out arguments start as
 * null or zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using NorvaDor;
using NorvaDor.CalculationAnalysis;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>032_NorvaDor: the geometry its callers rest on (it registers no commands of its own).</summary>
    public class NorvaDorTests
    {
        // Overlap of two segments.

        [Fact]
        public void SegmentsWithTheSameEndsAreEqual()
        {
            XYZ start = null, end = null;
            // The second segment runs the other way, from (10,0,0) back to the origin, and still
            // counts as equal, so direction does not matter.
            Geometry.OverlapType type = Geometry.IsOverlapOfTwoLine(XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 0, 0), XYZ.Zero, ref start, ref end);
            Assert.Equal(Geometry.OverlapType._OT_Equality, type);
        }

        [Fact]
        public void ASegmentInsideAnotherIsIncluded()
        {
            XYZ start = null, end = null;
            Geometry.OverlapType type = Geometry.IsOverlapOfTwoLine(XYZ.Zero, new XYZ(10, 0, 0), new XYZ(2, 0, 0), new XYZ(5, 0, 0), ref start, ref end);
            Assert.Equal(Geometry.OverlapType._OT_FirstIncludeSecond, type);
            // The segment 2–5 lies wholly within 0–10, so the returned shared span is the inner
            // segment itself.
            Assert.True(start.IsAlmostEqualTo(new XYZ(2, 0, 0)) && end.IsAlmostEqualTo(new XYZ(5, 0, 0)));
        }

        [Fact]
        public void PartlyOverlappingSegmentsGiveTheSharedSpan()
        {
            XYZ start = null, end = null;
            Geometry.OverlapType type = Geometry.IsOverlapOfTwoLine(XYZ.Zero, new XYZ(10, 0, 0), new XYZ(6, 0, 0), new XYZ(14, 0, 0), ref start, ref end);
            Assert.Equal(Geometry.OverlapType._OT_Part, type);
            // 0–10 and 6–14 share 6–10, a span of 4; only the distance is checked, not which end
            // is start.
            Assert.Equal(4.0, start.DistanceTo(end), 9);
        }

        [Fact]
        public void ParallelSegmentsApartDoNotOverlap()
        {
            XYZ start = null, end = null;
            // The two segments are parallel but one unit apart in Y, so they share no span.
            Assert.Equal(Geometry.OverlapType._OT_None, Geometry.IsOverlapOfTwoLine(XYZ.Zero, new XYZ(10, 0, 0), new XYZ(0, 1, 0), new XYZ(10, 1, 0), ref start, ref end));
        }

        // Edges with a bulge (arcs) and without (lines).

        [Fact]
        public void AHalfCircleEdgeHasItsCentreRadiusAndLength()
        {
            // A bulge of 1.0 between (-5,0,0) and (5,0,0) gives a half circle: centre at the
            // chord's midpoint, radius half the chord (5), length 5π.
            EdgeInfo edge = new EdgeInfo(new XYZ(-5, 0, 0), new XYZ(5, 0, 0), 1.0);
            Assert.True(edge.IsArc);
            Assert.True(edge.Center.IsAlmostEqualTo(XYZ.Zero));
            Assert.Equal(5.0, edge.Radius, 9);
            Assert.Equal(5.0 * Math.PI, edge.Length(), 9);
        }

        [Fact]
        public void AnEdgeBecomesTheCurveItDescribes()
        {
            Assert.IsType<Arc>(new EdgeInfo(new XYZ(-5, 0, 0), new XYZ(5, 0, 0), 1.0).ConvertToCurve());
            // With a bulge of 0.0 the edge becomes a Line; from the origin to (3,4,0) its length
            // is 5.
            Curve line = new EdgeInfo(XYZ.Zero, new XYZ(3, 4, 0), 0.0).ConvertToCurve();
            Assert.IsType<Line>(line);
            Assert.Equal(5.0, line.Length, 9);
        }

        [Fact]
        public void AStraightEdgeHasNoCentre()
        {
            // A straight edge reports a null Center rather than a point.
            Assert.Null(new EdgeInfo(XYZ.Zero, new XYZ(3, 4, 0), 0.0).Center);
        }

        [Fact]
        public void OffsettingALoopOfLinesAndAnArcKeepsItsEdgesJoined()
        {
            // Counter-clockwise: a bottom side, a half circle round (2,1) and the top side, offset 0.5 to the left (inward).
            EdgeInfo bottom = EdgeInfo.Offset(new EdgeInfo(XYZ.Zero, new XYZ(2, 0, 0), 0.0), 0.5);
            // Each edge is offset on its own; the asserts below check that the offset arc's ends
            // still meet the offset lines' ends, so the loop stays closed.
            EdgeInfo arc = EdgeInfo.Offset(new EdgeInfo(new XYZ(2, 0, 0), new XYZ(2, 2, 0), 1.0), 0.5);
            EdgeInfo top = EdgeInfo.Offset(new EdgeInfo(new XYZ(2, 2, 0), new XYZ(0, 2, 0), 0.0), 0.5);
            Assert.True(arc.StartPoint.IsAlmostEqualTo(bottom.EndPoint));
            Assert.True(arc.EndPoint.IsAlmostEqualTo(top.StartPoint));
        }

        // Curves against walls.

        [Fact]
        public void AParallelCurveWithinTheWallWidthCrossesTheWall()
        {
            Curve wall = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));
            Assert.True(NorvaDor.CurveUtility.CurveUtility.IsCurvCrossCurve(Line.CreateBound(new XYZ(2, 0.2, 0), new XYZ(8, 0.2, 0)), wall, 1.0));
            Assert.False(NorvaDor.CurveUtility.CurveUtility.IsCurvCrossCurve(Line.CreateBound(new XYZ(2, 3, 0), new XYZ(8, 3, 0)), wall, 1.0));
        }

        [Fact]
        public void ALineAcrossTheWallIsNotParallelSoDoesNotCount()
        {
            Curve wall = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0));
            // This line passes through the wall at right angles, yet it is rejected because it is
            // not parallel; the arc is rejected as well.
            Assert.False(NorvaDor.CurveUtility.CurveUtility.IsCurvCrossCurve(Line.CreateBound(new XYZ(5, -1, 0), new XYZ(5, 1, 0)), wall, 1.0));
            Assert.False(NorvaDor.CurveUtility.CurveUtility.IsCurvCrossCurve(Arc.Create(new XYZ(-5, 0, 0), new XYZ(5, 0, 0), new XYZ(0, 5, 0)), wall, 1.0));
        }

        [Fact]
        public void ConcentricArcsAreParallel()
        {
            // Arcs one and two share the origin as their centre (radii 5 and 7), while the third
            // arc's centre is (5,0,0), so it is not parallel to the first.
            Arc one = Arc.Create(new XYZ(-5, 0, 0), new XYZ(5, 0, 0), new XYZ(0, 5, 0));
            Arc two = Arc.Create(new XYZ(-7, 0, 0), new XYZ(7, 0, 0), new XYZ(0, 7, 0));
            Arc other = Arc.Create(new XYZ(0, 0, 0), new XYZ(10, 0, 0), new XYZ(5, 5, 0));
            Assert.True(Assist.CurveAssistFunc.IsParallel(one, two));
            Assert.False(Assist.CurveAssistFunc.IsParallel(one, other));
        }

        // The smallest box around a set of points.

        [Fact]
        public void TheMinimumBoxOfATurnedRectangleIsThatRectangle()
        {
            // An 8 by 2 rectangle is turned 30 degrees; the minimum box still gives 8 and 2, in
            // whichever order length and width come back.
            Transform turn = Transform.CreateRotation(XYZ.BasisZ, Math.PI / 6);
            List<XYZ> corners = new List<XYZ> { XYZ.Zero, new XYZ(8, 0, 0), new XYZ(8, 2, 0), new XYZ(0, 2, 0) }.Select(turn.OfPoint).ToList();
            List<XYZ> box = null;
            double length = 0, width = 0;
            Assert.True(MinAreaBoundingBoxCalculator.MinAreaRect(corners, ref box, ref length, ref width));
            Assert.Equal(8.0, Math.Max(length, width), 6);
            Assert.Equal(2.0, Math.Min(length, width), 6);
            Assert.Equal(4, box.Count);
        }

        [Fact]
        public void PointsOnOneLineHaveNoMinimumBox()
        {
            List<XYZ> box = null;
            double length = 0, width = 0;
            // Points on one line enclose no area, so MinAreaRect returns false.
            Assert.False(MinAreaBoundingBoxCalculator.MinAreaRect(new List<XYZ> { XYZ.Zero, new XYZ(1, 0, 0), new XYZ(2, 0, 0) }, ref box, ref length, ref width));
        }

        [Fact]
        public void AClosedLoopRepeatingItsFirstPointHasItsMinimumBox()
        {
            List<XYZ> box = null;
            double length = 0, width = 0;
            // Repeating the first point to close the loop does not stop the result: the area is 8
            // × 2 = 16.
            List<XYZ> loop = new List<XYZ> { XYZ.Zero, new XYZ(8, 0, 0), new XYZ(8, 2, 0), new XYZ(0, 2, 0), XYZ.Zero };
            Assert.True(MinAreaBoundingBoxCalculator.MinAreaRect(loop, ref box, ref length, ref width));
            Assert.Equal(16.0, length * width, 6);
        }

        [Fact]
        public void TheBoxOfAHalfArcIsItsOwnExtent()
        {
            // This arc is the upper half circle of radius 10, so U runs from -10 to 10 and V from
            // 0 to 10; the values are rounded to six places before comparing.
            BoundingBoxUV box = Geometry.CalculateBoundingBox2D(Arc.Create(new XYZ(10, 0, 0), new XYZ(-10, 0, 0), new XYZ(0, 10, 0)));
            Assert.Equal(new[] { -10.0, 0.0, 10.0, 10.0 }, new[] { box.Min.U, box.Min.V, box.Max.U, box.Max.V }.Select(v => Math.Round(v, 6)));
        }

        // Points written as text and read back.

        [Fact]
        public void APointWrittenAsTextIsReadBack()
        {
            // Both calls report success as a bool and pass their result through out; the point
            // read back matches within IsAlmostEqualTo's tolerance.
            Assert.True(DataSerializeDeserialize.PointToString(new XYZ(1.5, -2, 3), out string text));
            Assert.True(DataSerializeDeserialize.StringToPoint(text, out XYZ point));
            Assert.True(point.IsAlmostEqualTo(new XYZ(1.5, -2, 3)));
        }

        [Fact]
        public void TextThatIsNoPointIsRefused()
        {
            // Text that does not parse as a point makes StringToPoint return false.
            Assert.False(DataSerializeDeserialize.StringToPoint("not a point", out XYZ point));
        }
    }
}
