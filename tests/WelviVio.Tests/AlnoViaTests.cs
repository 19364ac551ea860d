using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorvaDor;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZallaNo.OutWallSearch;

namespace WelviVio.Tests
{
    /// <summary>014_AlnoVia: the outer-wall search commands on a closed outline of walls, and the rules they rest on.</summary>
    public class AlnoViaTests
    {
        /// <summary>
        /// Two directory levels up from the test binaries, then tests/models; every command test
        /// uses this file unless it passes a model of its own.
        /// </summary>
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "alnovia-walls.xml");

        /// <summary>
        /// A null picks argument hands the host no picks script; a null model falls back to the
        /// shared outline of walls.
        /// </summary>
        private static string Run(string command, string picks = null, string model = null) => StartTests.RunThroughHost(command, model ?? Model, picks);

        [Fact]
        public void CmdOutWallSearchTest2DrawsTheCentreLinesOfTheFourOuterWalls()
        {
            string output = Run("CmdOutWallSearchTest2");
            Assert.Contains("CmdOutWallSearchTest2: Succeeded", output);
            // The model's one detail line and one for each outer wall; the free wall inside draws none.
            Assert.Contains("DetailLine: 5", output);
            // Walls of Level 1 reaching up through Level 2 bound its areas too (Level 2's search found none).
            Assert.Contains("added DetailLine 100001 (100, 0, 0) - (5900, 0, 0)", Run("CmdOutWallSearchTest2", model: Path.Combine(Path.GetDirectoryName(Model), "alnovia-tall.xml")));
        }

        [Fact]
        public void CmdOutWallSearchTest1TellsWhetherThePickedWallIsAnOuterWall()
        {
            // The dialog's title is the picked wall's id and its instruction the verdict, so the
            // check covers both which wall was judged and the answer.
            Assert.Contains("[TaskDialog] 121: 是外墙", Run("CmdOutWallSearchTest1"));
            // The wall standing free inside the outline has the room on both faces.
            Assert.Contains("[TaskDialog] 125: 不是外墙", Run("CmdOutWallSearchTest1", "<picks><pick ids=\"125\"/><pick ids=\"401\"/></picks>"));
        }

        [Fact]
        public void CmdOutWallSearchTest1SaysAWallNoRoomMeetsIsNoOuterWall()
        {
            // A wall standing alone outside the outline, with a detail line on its centre line: no room meets either face.
            string model = Path.Combine(Path.GetTempPath(), "alnovia-" + Guid.NewGuid().ToString("N") + ".xml");
            // The wall (126, from x 8000 to 10000) and its detail line (402) are spliced in just
            // before the activeView element, leaving the rest of the model untouched.
            File.WriteAllText(model, File.ReadAllText(Model).Replace("<activeView", "<element id=\"126\" class=\"Wall\" type=\"25\" level=\"11\" height=\"3000\"><curve x1=\"8000\" y1=\"0\" z1=\"0\" x2=\"10000\" y2=\"0\" z2=\"0\"/>"
                + "<param name=\"Structural\" storage=\"Integer\" value=\"0\"/></element><element id=\"402\" class=\"DetailLine\" view=\"301\"><curve x1=\"8000\" y1=\"0\" z1=\"0\" x2=\"10000\" y2=\"0\" z2=\"0\"/></element><activeView"));
            Assert.Contains("[TaskDialog] 126: 不是外墙", Run("CmdOutWallSearchTest1", "<picks><pick ids=\"126\"/><pick ids=\"402\"/></picks>", model));
        }

        [Fact]
        public void CmdOutWallSearchTest1EndsQuietlyWhenThePickIsCancelled()
        {
            // An empty picks element gives the command no answer to its pick. The command must
            // treat that as a cancel: it ends Succeeded and shows no dialog.
            string output = Run("CmdOutWallSearchTest1", "<picks/>");
            Assert.Contains("CmdOutWallSearchTest1: Succeeded", output);
            Assert.DoesNotContain("[TaskDialog]", output);
        }

        [Fact]
        public void WithoutAPlanViewTheSearchSaysSoAndFails()
        {
            string model = Path.Combine(Path.GetTempPath(), "alnovia-" + Guid.NewGuid().ToString("N") + ".xml");
            // A model holding only a level has no plan view. The command reports this through a
            // message box, which the host closes, and it draws nothing.
            File.WriteAllText(model, "<model title='No view'><element id='11' class='Level' name='Level 1' elevation='0'/></model>");
            string output = Run("CmdOutWallSearchTest2", model: model);
            Assert.Contains("MessageBoxForm) closed by the host", output);
            Assert.Contains("CmdOutWallSearchTest2: Failed", output);
            Assert.DoesNotContain("DetailLine", output);
        }

        // The rules the search rests on.

        [Fact]
        public void OverlapFinderComparesFacesInPlanAndNeverALineWithAnArc()
        {
            XYZ start = null, end = null;
            // The third EdgeInfo argument is 0 for a straight edge; the arc case below passes 1.0.
            var face = new EdgeInfo(new XYZ(0, 0, 0), new XYZ(10, 0, 0), 0);
            // The second edge lies 5 above the face but within its x span 0 to 10. Because heights
            // are ignored, the face includes it.
            Assert.Equal(NorvaDor.Geometry.OverlapType._OT_FirstIncludeSecond,
                OverlapFinder.OverlapFind(face, new EdgeInfo(new XYZ(2, 0, 5), new XYZ(8, 0, 5), 0), ref start, ref end));
            // Same endpoints, but one edge is an arc, so there is no overlap.
            Assert.Equal(NorvaDor.Geometry.OverlapType._OT_None,
                OverlapFinder.OverlapFind(face, new EdgeInfo(new XYZ(0, 0, 0), new XYZ(10, 0, 0), 1.0), ref start, ref end));
            Assert.Equal(NorvaDor.Geometry.OverlapType._OT_None,
                OverlapFinder.OverlapFind(face, new EdgeInfo(new XYZ(0, 1, 0), new XYZ(10, 1, 0), 0), ref start, ref end));
        }

        [Fact]
        public void AWallIsOuterUnlessRoomsMeetBothItsFaces()
        {
            // A wall 10 long and 1 thick: its faces run 0.5 either side of the centre line.
            var centre = new EdgeInfo(new XYZ(0, 0, 0), new XYZ(10, 0, 0), 0);
            var positive = new EdgeInfo(new XYZ(0, 0.5, 0), new XYZ(10, 0.5, 0), 0);
            var negative = new EdgeInfo(new XYZ(0, -0.5, 0), new XYZ(10, -0.5, 0), 0);
            // Starts as two-sided so the asserts show that IsOutWall overwrites the orientation
            // rather than keeping it.
            var orientation = WallData.OutWallOrientations.OWO_Two_Sided;

            var wall = new WallData(positive, negative, centre, null, new ElementId(1));
            // A wall no room meets is no outer wall, with no side to face out.
            Assert.False(wall.IsOutWall(ref orientation));
            Assert.Equal(WallData.OutWallOrientations.OWO_None, orientation);
            // A room edge found along the whole positive face leaves only the negative face open,
            // so the wall counts as outer facing positive.
            wall.AddPositiveFindedInfo(new EdgeInfo(new XYZ(0, 0, 0), new XYZ(10, 0, 0), 0));
            Assert.True(wall.IsOutWall(ref orientation));
            Assert.Equal(WallData.OutWallOrientations.OWO_Positive, orientation);
            // Rooms on both faces all along: an inner wall.
            wall.AddNegativeFindedInfo(new EdgeInfo(new XYZ(0, 0, 0), new XYZ(10, 0, 0), 0));
            Assert.False(wall.IsOutWall(ref orientation));
            Assert.Empty(wall.GetOutWallSegmentCenterLine());
        }

        [Fact]
        public void CurvesThatContinueEachOtherCombineIntoOne()
        {
            Curve line = Assist.CurveAssistFunc.Combine2Curve(null, Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0)), Line.CreateBound(new XYZ(5, 0, 0), new XYZ(9, 0, 0)));
            Assert.Equal(9.0, line.Length, 6);
            // Turning, folding back, or not meeting: no one curve.
            Assert.Null(Assist.CurveAssistFunc.Combine2Curve(null, Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0)), Line.CreateBound(new XYZ(5, 0, 0), new XYZ(5, 4, 0))));
            Assert.Null(Assist.CurveAssistFunc.Combine2Curve(null, Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0)), Line.CreateBound(new XYZ(5, 0, 0), new XYZ(2, 0, 0))));
            Assert.Null(Assist.CurveAssistFunc.Combine2Curve(null, Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0)), Line.CreateBound(new XYZ(6, 0, 0), new XYZ(9, 0, 0))));
            // Two quarters of the unit circle meeting at (0,1) merge into a half circle of length
            // π.
            Curve arc = Assist.CurveAssistFunc.Combine2Curve(null, Arc.Create(new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(Math.Sqrt(0.5), Math.Sqrt(0.5), 0)),
                Arc.Create(new XYZ(0, 1, 0), new XYZ(-1, 0, 0), new XYZ(-Math.Sqrt(0.5), Math.Sqrt(0.5), 0)));
            Assert.Equal(Math.PI, arc.Length, 6);
        }

        [Fact]
        public void OffsettingALoopOfLinesAndAnArcKeepsItsEdgesJoined()
        {
            // Counter-clockwise: a bottom side, a half circle round (2,1) and the top side, offset 0.5 to the left (inward).
            var bottom = AlnoVia.Utils.EdgeInfo.Offset(new AlnoVia.Utils.EdgeInfo(XYZ.Zero, new XYZ(2, 0, 0), 0.0), 0.5);
            // A half circle of radius 1 from (2,0) to (2,2). Offset 0.5 inward, its radius becomes
            // 0.5 and it runs from (2,0.5) to (2,1.5). These are exactly where the offset bottom
            // line (y 0.5) ends and the offset top line (y 1.5) starts.
            var arc = AlnoVia.Utils.EdgeInfo.Offset(new AlnoVia.Utils.EdgeInfo(new XYZ(2, 0, 0), new XYZ(2, 2, 0), 1.0), 0.5);
            var top = AlnoVia.Utils.EdgeInfo.Offset(new AlnoVia.Utils.EdgeInfo(new XYZ(2, 2, 0), new XYZ(0, 2, 0), 0.0), 0.5);
            Assert.True(arc.StartPoint.IsAlmostEqualTo(bottom.EndPoint));
            Assert.True(arc.EndPoint.IsAlmostEqualTo(top.StartPoint));
        }

        [Fact]
        public void APositiveLoopOffsetMovesTheEdgesOutwardEitherWayRound()
        {
            // A 10 × 10 square offset by 1: its first corner moves 1 outside, walked anticlockwise or clockwise.
            var corners = new List<XYZ> { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 10, 0), new XYZ(0, 10, 0) };
            // The same square in both winding directions; an offset must grow the square whichever
            // way the edges run.
            foreach (var loopCorners in new[] { corners, Enumerable.Reverse(corners).ToList() })
            {
                var loop = loopCorners.Select((p, i) => new AlnoVia.Common.LoopEdge(p, loopCorners[(i + 1) % 4], 0.0, null, AlnoVia.Common.LoopEdge.EdgeType.ET_Extensible)).ToList();
                var result = new AlnoVia.Common.EdgeLoopOffsetEditor(null).OffsetEdgeLoop(loop, 1.0);
                Assert.Equal(4, result.Count);
                // For the corner (0,0) this is (0,0) + (-5,-5)/5 = (-1,-1). Reversed, the first
                // corner is (0,10), giving (-1,11). Either way the point lies 1 outside both sides
                // meeting there.
                XYZ outside = loopCorners[0] + (loopCorners[0] - new XYZ(5, 5, 0)) / 5;
                Assert.True(outside.IsAlmostEqualTo(result[0].StartPoint), result[0].StartPoint.ToString());
            }
        }

        [Fact]
        public void ZoomedRepaintsLeaveTheLineWidthsAsSet()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                // A preview area 400 by 300 on the form; the one red curve is drawn 2 wide.
                var previewer = new AlnoVia.Previewer.FormPreviewer(form, 0, 0, 400, 300, 0);
                var curves = new List<AlnoVia.Previewer.FormCurveInfo> { new AlnoVia.Previewer.FormCurveInfo(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), AlnoVia.Previewer.PenColor.PC_Red, 2f, true) };
                previewer.Curves = curves;
                form.Show();
                previewer.PictureBoxView.Focus();
                // Four wheel steps in (scale 1.2), each repainting the view.
                for (int step = 0; step < 4; step++)
                {
                    // Delta 120 is one wheel notch, aimed at (200,150), the preview's centre.
                    previewer.MouseWheel(previewer.PictureBoxView, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 200, 150, 120));
                }
                previewer.PictureBoxView.Refresh();
                previewer.PictureBoxView.Refresh();
                // After the zooms and repaints the caller's width is still 2, so the scaled width
                // must be worked out when drawing rather than written back into the curve.
                Assert.Equal(2f, curves[0].LineWidth);
            }
        }

        [Fact]
        public void APointNearASideIsOnThePolygonNeitherInsideNorOutside()
        {
            var square = new List<XYZ> { XYZ.Zero, new XYZ(10, 0, 0), new XYZ(10, 10, 0), new XYZ(0, 10, 0) };
            // Return values: 1 inside, 0 on an edge within the tolerance, -1 outside.
            Assert.Equal(1, NorvaDor.Geometry.PointInPloygon(square, new XYZ(5, 5, 0), 0.0001, 0.0001));
            // 0.00005 from the bottom side is inside the 0.0001 tolerance, so the point counts as
            // on the side.
            Assert.Equal(0, NorvaDor.Geometry.PointInPloygon(square, new XYZ(5, 0.00005, 0), 0.0001, 0.0001));
            Assert.Equal(-1, NorvaDor.Geometry.PointInPloygon(square, new XYZ(15, 5, 0), 0.0001, 0.0001));
        }

        [Fact]
        public void LoopSearchSortsTheCutPointsAlongTheCurveOnce()
        {
            // Unsorted input with (4,0,0) twice comes back once per point, ordered along the line
            // from its start.
            var points = TopologySearch.LoopSearch.Common.UniqueAndSortIntersectPoints(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)),
                new List<XYZ> { new XYZ(10, 0, 0), new XYZ(4, 0, 0), XYZ.Zero, new XYZ(4, 0, 0) });
            Assert.Equal(new[] { 0.0, 4.0, 10.0 }, points.Select(p => p.X));
            // The loop search's texts were not shipped: each answers with its key.
            Assert.Equal("LOOPSEARCH_TITLE", TopologySearch.LoopSearch.Common.GetDicString(TopologySearch.LoopSearch.Common.GetDictionary(), "LOOPSEARCH_TITLE"));
        }

        [Fact]
        public void TheNodesAngleOrderHoldsAPoleAndItsTwinEqual()
        {
            // The comparer measures angles about the origin, starting from 0.
            var comparer = new AlnoVia.Utils.AngleComparer(XYZ.Zero, 0.0);
            var pole = AlnoVia.Utils.Pole.NewPole(new ElementId(0), XYZ.Zero, new XYZ(10, 0, 0), 0.1, 0.1);
            var twin = AlnoVia.Utils.Pole.NewPole(new ElementId(1), XYZ.Zero, new XYZ(10, 0, 0), 0.1, 0.1);
            Assert.Equal(0, comparer.Compare(pole, pole));
            // Two poles with different ids but the same geometry compare equal, so the ordering
            // ties them rather than telling them apart by id.
            Assert.Equal(0, comparer.Compare(pole, twin));
        }
    }
}
