using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TelviNex;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 024 (TelviNex): the jig commands, each run on a small plan-view model whose queued picks
    /// stand for the user's clicks (an empty queue is Esc), and the rules they rest on.
    /// </summary>
    public class TelviNexTests : IDisposable
    {
        private const double Mm = 1.0 / 304.8;

        /// <summary>The jig overlay stays open between commands, as in Revit; its pending window events
        /// (it was just resized) are handled before the next test, or Mono ends that test's next modal
        /// dialog at once.</summary>
        public void Dispose() => System.Windows.Forms.Application.DoEvents();

        /// <summary>A plan view with a text note (151) and a detail line (152), and the picks given (mm).</summary>
        private static ExternalCommandData Open(string picks)
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "telvinex-" + Guid.NewGuid().ToString("N") + ".xml");
            System.IO.File.WriteAllText(path,
                "<model title=\"TelviNex\" units=\"mm\">" +
                "<element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"26\" class=\"TextNoteType\" name=\"3.5mm\"/>" +
                "<element id=\"201\" class=\"ViewPlan\" viewType=\"FloorPlan\" level=\"11\" scale=\"100\" name=\"Level 1\"/>" +
                "<element id=\"151\" class=\"TextNote\" type=\"26\" view=\"201\" text=\"Cold water main\"><point x=\"3000\" y=\"300\" z=\"0\"/></element>" +
                "<element id=\"152\" class=\"DetailLine\" view=\"201\"><curve x1=\"0\" y1=\"-1000\" z1=\"0\" x2=\"6000\" y2=\"-1000\" z2=\"0\"/></element>" +
                "<activeView id=\"201\"/><picks>" + picks + "</picks></model>");
            Document document = ModelFile.Load(path);
            System.IO.File.Delete(path);
            return new ExternalCommandData(new UIApplication(document));
        }

        private static string Pt(double x, double y) => "<pick x=\"" + x + "\" y=\"" + y + "\" z=\"0\"/>";

        private static XYZ P(double x, double y) => new XYZ(x * Mm, y * Mm, 0.0);

        private static Result Run(IExternalCommand command, ExternalCommandData data)
        {
            string message = "";
            return command.Execute(data, ref message, new ElementSet());
        }

        /// <summary>The curves of the detail curves the command added (ids above those of the model).</summary>
        private static List<Curve> NewCurves(ExternalCommandData data)
        {
            return new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(DetailCurve))
                .Where(e => e.Id.IntegerValue > 1000).Select(e => ((DetailCurve)e).GeometryCurve).ToList();
        }

        private static void Same(XYZ expected, XYZ actual) => Assert.True(expected.IsAlmostEqualTo(actual), "expected " + expected + ", got " + actual);

        [Fact]
        public void PickPointDrawsADetailLineBetweenItsTwoPicks()
        {
            var data = Open(Pt(0, 0) + Pt(3000, 0));
            Assert.Equal(Result.Succeeded, Run(new PickPoint(), data));
            Curve line = Assert.Single(NewCurves(data));
            Same(P(0, 0), line.GetEndPoint(0));
            Same(P(3000, 0), line.GetEndPoint(1));
        }

        [Fact]
        public void JigLineChainsSegmentsSkipsACoincidentOneAndStopsAtEsc()
        {
            // The second end repeats the first: that segment is rolled back and the chain goes on.
            var data = Open(Pt(0, 0) + Pt(3000, 0) + Pt(3000, 0) + Pt(3000, 2000));
            Assert.Equal(Result.Succeeded, Run(new JigLine(), data));
            List<Curve> lines = NewCurves(data);
            Assert.Equal(2, lines.Count);
            Same(P(3000, 0), lines[1].GetEndPoint(0));
            Same(P(3000, 2000), lines[1].GetEndPoint(1));
            // Its line form is closed again.
            Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>(), f => f is TelviNex.Jig.LineJigForm);
        }

        [Fact]
        public void Jig3PtArcSnapsTheEndToTheAxisAndDrawsTheArcThroughThePointOnIt()
        {
            // (4000, 20) lies within 1 degree of the X axis through the start, so it snaps to (4000, 0).
            var data = Open(Pt(0, 0) + Pt(4000, 20) + Pt(2000, 2000));
            Assert.Equal(Result.Succeeded, Run(new Jig3PtArc(), data));
            Arc arc = Assert.IsType<Arc>(Assert.Single(NewCurves(data)));
            Same(P(4000, 0), arc.GetEndPoint(1));
            Same(P(2000, 0), arc.Center);
            Assert.Equal(2000 * Mm, arc.Radius, 6);
        }

        [Fact]
        public void Jig3PtArcThroughCollinearPointsFailsAndLeavesNoTransactionOpen()
        {
            var data = Open(Pt(0, 0) + Pt(4000, 0) + Pt(2000, 0));
            Assert.ThrowsAny<Autodesk.Revit.Exceptions.ArgumentException>(() => Run(new Jig3PtArc(), data));
            Assert.False(data.Application.ActiveUIDocument.Document.IsModifiable);
            Assert.Empty(NewCurves(data));
        }

        [Fact]
        public void JigArcSnapsTheEndOntoTheCircleAndTakesTheArcOnTheNearSide()
        {
            var data = Open(Pt(0, 0) + Pt(2000, 0) + Pt(0, 3000));
            Assert.Equal(Result.Succeeded, Run(new JigArc(), data));
            Arc arc = Assert.IsType<Arc>(Assert.Single(NewCurves(data)));
            Same(P(0, 2000), arc.GetEndPoint(1));
            Same(P(0, 0), arc.Center);
            // The quarter arc through 45 degrees, not the three-quarter one.
            Same(P(2000 * Math.Sqrt(0.5), 2000 * Math.Sqrt(0.5)), arc.Evaluate(0.5, true));
        }

        [Fact]
        public void JigCircleDrawsAFullCircleOfThePickedRadius()
        {
            var data = Open(Pt(1000, 1000) + Pt(2500, 1000));
            Assert.Equal(Result.Succeeded, Run(new JigCircle(), data));
            Arc circle = Assert.IsType<Arc>(Assert.Single(NewCurves(data)));
            Same(P(1000, 1000), circle.Center);
            Assert.Equal(1500 * Mm, circle.Radius, 6);
            Assert.Equal(2 * Math.PI * 1500 * Mm, circle.Length, 6);
        }

        [Fact]
        public void JigRectangleBuildsItsCornersAlongThePickedDirection()
        {
            // Direction 45 degrees; the opposite corner (0, 2000) projects onto it at (1000, 1000).
            var data = Open(Pt(0, 0) + Pt(1000, 1000) + Pt(0, 2000));
            Assert.Equal(Result.Succeeded, Run(new JigRectangle(), data));
            List<Curve> edges = NewCurves(data);
            Assert.Equal(4, edges.Count);
            XYZ[] corners = { P(0, 0), P(1000, 1000), P(0, 2000), P(-1000, 1000) };
            for (int i = 0; i < 4; i++)
            {
                Same(corners[i], edges[i].GetEndPoint(0));
                Same(corners[(i + 1) % 4], edges[i].GetEndPoint(1));
            }
        }

        [Fact]
        public void JigCurvesCopiesOnlyTheChosenDetailCurvesByTheDragOffset()
        {
            var data = Open("<pick ids=\"152 151\"/>" + Pt(0, 0) + Pt(500, 2000));
            Assert.Equal(Result.Succeeded, Run(new JigCurves(), data));
            Curve copy = Assert.Single(NewCurves(data));
            Same(P(500, 1000), copy.GetEndPoint(0));
            Same(P(6500, 1000), copy.GetEndPoint(1));
            var original = (DetailCurve)data.Application.ActiveUIDocument.Document.GetElement(new ElementId(152));
            Same(P(0, -1000), original.GeometryCurve.GetEndPoint(0));
        }

        [Fact]
        public void JigTextsCopiesOnlyTheChosenNotesWithTextAndTypeByTheDragOffset()
        {
            var data = Open("<pick ids=\"151 152\"/>" + Pt(0, 0) + Pt(0, 1500));
            Assert.Equal(Result.Succeeded, Run(new JigTexts(), data));
            Document document = data.Application.ActiveUIDocument.Document;
            TextNote copy = (TextNote)Assert.Single(new FilteredElementCollector(document).OfClass(typeof(TextNote)), e => e.Id.IntegerValue > 1000);
            Assert.Equal("Cold water main", copy.Text);
            Assert.Equal(26, copy.TextNoteType.Id.IntegerValue);
            Same(P(3000, 1800), copy.Coord);
            Assert.Empty(NewCurves(data));
        }

        /// <summary>Esc (the picks run out) at a later pick ends each command with success and nothing drawn.</summary>
        [Theory]
        [InlineData("Jig3PtArc", 2)]
        [InlineData("JigArc", 2)]
        [InlineData("JigCircle", 1)]
        [InlineData("JigRectangle", 2)]
        [InlineData("JigLine", 1)]
        [InlineData("PickPoint", 1)]
        [InlineData("JigCurves", 0)]
        public void EscAtALaterPickEndsSucceededWithNothingDrawn(string commandName, int picksGiven)
        {
            string picks = (commandName == "JigCurves" ? "<pick ids=\"152\"/>" : "") + string.Concat(Enumerable.Range(0, picksGiven).Select(i => Pt(1000 * i, 500 * i)));
            var data = Open(picks);
            var command = (IExternalCommand)Activator.CreateInstance(typeof(PickPoint).Assembly.GetType("TelviNex." + commandName));
            Assert.Equal(Result.Succeeded, Run(command, data));
            Assert.Empty(NewCurves(data));
        }

        [Fact]
        public void ViewValidatingGivesAPlanViewASketchPlaneAndRefusesOtherViews()
        {
            var data = Open("");
            UIDocument uiDoc = data.Application.ActiveUIDocument;
            Assert.True(ViewAssist.ViewValidating(uiDoc.Document, uiDoc.ActiveView));
            Plane plane = uiDoc.ActiveView.SketchPlane.GetPlane();
            Same(XYZ.BasisZ, plane.Normal);
            Assert.False(ViewAssist.ViewValidating(uiDoc.Document, new ViewDrafting()));
        }

        /// <summary>From (0,0) in a plan view: snaps to the X axis, the Y axis or a diagonal within 1 degree; else none.</summary>
        [Theory]
        [InlineData(1000, 10, 1000, 0)]
        [InlineData(-10, 2000, 0, 2000)]
        [InlineData(1000, 1010, 1005, 1005)]
        [InlineData(1000, 300, double.NaN, double.NaN)]
        [InlineData(0.5, 0.5, double.NaN, double.NaN)]
        public void GetAxisPointSnapsOnlyNearAnAxis(double x, double y, double snappedX, double snappedY)
        {
            UIDocument uiDoc = Open("").Application.ActiveUIDocument;
            XYZ snapped = JigFuncs.GetAxisPoint(uiDoc, P(x, y), XYZ.Zero);
            if (double.IsNaN(snappedX))
                Assert.Null(snapped);
            else
                Same(P(snappedX, snappedY), snapped);
        }

        /// <summary>Screen angles count from +X anticlockwise with Y down, in all four quadrants (up-left gives
        /// 3/4 pi).</summary>
        [Theory]
        [InlineData(0, 10, 3 * Math.PI / 2)]
        [InlineData(0, -10, Math.PI / 2)]
        [InlineData(10, -10, Math.PI / 4)]
        [InlineData(-10, -10, 3 * Math.PI / 4)]
        public void TwoPointAngleOnScreen(int dx, int dy, double angle)
        {
            var from = new System.Drawing.Point(100, 100);
            Assert.Equal(angle, XUiJigBase.TwoPointAngle(from, new System.Drawing.Point(100 + dx, 100 + dy)), 9);
        }
    }
}
