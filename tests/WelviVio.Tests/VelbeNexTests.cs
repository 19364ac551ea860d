/*
 * Tests a set of Revit external commands and their helper classes by running each command against
 * small XML models loaded into a UIApplication, then checking the resulting document, the console
 * text or the dialogs it opened. VelbeNexJobs prepares each run: Open reads a model file,
 * optionally swaps in new picks and loads it. Run executes a command with Console.Out captured,
 * and RunClosingDialogs also closes every new form and records its text. Later tests call Doc,
 * All, Mm and Area to read back elements and convert Revit's internal feet into millimetres or
 * square metres. The remaining tests call geometry, graph, transaction, document and
 * polygon-clipping helpers directly, with hand-built inputs whose expected results are worked out
 * in the comments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Gpc;
using VelbeNex.CurveUtility.CurveGroupSuite;
using VelbeNex.DocumentUtiltiy;
using VelbeNex.ElementSearchUtility.LinkDocumentSuite;
using VelbeNex.RevitTopologySuite;
using VelbeNex.SampleAndTest;
using VelbeNex.SampleAndTest.HalfNSquareSupportTest;
using VelbeNex.SampleAndTest.MultilineTextTest;
using VelbeNex.SampleAndTest.ROMSuitTest;
using VelbeNex.TransactionUtility;
using Xunit;
using ZalreNor.TopologySuite;

namespace WelviVio.Tests
{
    /// <summary>
    /// Runs 031_VelbeNex's commands as the example host does (a model file opened into a UIApplication), and
    /// whatever a job needs to be seen: dialogs closed and their text kept, TaskDialog's console text.
    /// </summary>
    internal static class VelbeNexJobs
    {
        /// <summary>
        /// Resolves two GetDirectoryName steps above StartTests.BinDir, then down into
        /// tests/WelviVio.Tests/Models. Open and a few tests read their model files from here.
        /// </summary>
        internal static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "WelviVio.Tests", "Models");

        /// <summary>The model as the host opens it; picks, when given, replace the file's.</summary>
        internal static ExternalCommandData Open(string model, string picks = null)
        {
            // The model file itself is only read. Any edit goes to a temporary copy, so the shared
            // model stays the same for every test.
            string xml = File.ReadAllText(Path.Combine(Models, model));
            if (picks != null)
            {
                // The lazy .*? with Singleline matches a picks block across line breaks and
                // removes each such block, so the file's own picks never mix with the new ones.
                xml = Regex.Replace(xml, "<picks>.*?</picks>", string.Empty, RegexOptions.Singleline);
                // The new picks go in just before the closing model tag, so they stay inside the
                // root element.
                xml = xml.Replace("</model>", "<picks>" + picks + "</picks></model>");
            }
            // A fresh GUID in the name keeps parallel or repeated runs from writing to the same
            // temporary file.
            string path = Path.Combine(Path.GetTempPath(), "velbenex-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            try
            {
                // The command data wraps a UIApplication built over the loaded document. That
                // document is what Doc later returns through ActiveUIDocument.
                return new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
            }
            finally
            {
                // Runs in finally, so the temporary copy is removed whether or not ModelFile.Load
                // throws. Any document that needs a saved path must load from Models directly, as
                // CmdGetDocumentGuidReadsTheSavedFile does.
                File.Delete(path);
            }
        }

        /// <summary>Runs the command; what it writes to the console (TaskDialog, picks) comes back in output.</summary>
        internal static Result Run(IExternalCommand command, ExternalCommandData data, out string output)
        {
            // The command's message is passed by ref but never returned. Tests judge a command
            // only by its Result, the console text and the document.
            string message = string.Empty;
            // The current writer is kept so it can be restored. Without that, every later test's
            // console output would go into this run's StringWriter.
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                // The element set passed in is always new and empty, so commands get no
                // preselected elements this way.
                return command.Execute(data, ref message, new ElementSet());
            }
            finally
            {
                // Restoring in finally puts the console back even when Execute throws. Tests that
                // expect an exception to escape Run rely on this so they leave the console clean.
                Console.SetOut(console);
                output = writer.ToString();
            }
        }

        /// <summary>Runs the command and closes each dialog it opens, keeping the dialogs' text.</summary>
        internal static Result RunClosingDialogs(IExternalCommand command, ExternalCommandData data, List<string> dialogText)
        {
            // Forms an earlier test left open are not this command's.
            HashSet<System.Windows.Forms.Form> closed = new HashSet<System.Windows.Forms.Form>(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>());
            // A Windows Forms timer ticks on the UI thread only while a message loop is pumping.
            // So the tick handler runs while the command shows a form, and not while it is only
            // computing.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                    {
                        // HashSet.Add returns false for a form already seen, which covers both
                        // forms open before the run and forms handled on an earlier tick. Each
                        // dialog is therefore recorded and closed once.
                        if (!closed.Add(form)) continue;
                        // Each entry starts with the form's title, then ": ", then the control
                        // texts and the private string fields, joined by spaces. Tests can
                        // therefore match the title with StartsWith and the body with Contains.
                        dialogText.Add(form.Text + ": " + string.Join(" ", AllText(form).Concat(FieldText(form))));
                        // As the host does: a modal dialog ends as by its Cancel button (its fields unvalidated), after the tick.
                        form.BeginInvoke((Action)(() => { if (form.Modal) form.DialogResult = System.Windows.Forms.DialogResult.Cancel; else form.Close(); }));
                    }
                };
                // Run is called inside the using block, so the timer is disposed and stops once
                // the command returns. Its own console output is dropped here.
                timer.Start();
                return Run(command, data, out string output);
            }
        }

        /// <summary>
        /// Walks the control tree depth first. A child's text comes before the text of its own
        /// descendants, and a form with no controls yields nothing.
        /// </summary>
        private static IEnumerable<string> AllText(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                yield return child.Text;
                foreach (string text in AllText(child)) yield return text;
            }
        }

        /// <summary>Text a dialog paints itself (Mono's message box keeps its message in a field).</summary>
        private static IEnumerable<string> FieldText(System.Windows.Forms.Form form) =>
            form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form)).Where(t => t != null);

        /// <summary>
        /// Every inspection below reads the active UI document of the same command data, so it sees
        /// the changes the command made.
        /// </summary>
        internal static Document Doc(ExternalCommandData data) => data.Application.ActiveUIDocument.Document;

        /// <summary>
        /// Element types are excluded, and OfType keeps subclasses of T too. So
        /// All&lt;DetailCurve&gt; also counts detail lines.
        /// </summary>
        internal static List<T> All<T>(Document document) where T : Element =>
            new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements().OfType<T>().ToList();

        /// <summary>
        /// Converts feet to millimetres and rounds to three decimals, so equality checks on lengths
        /// are exact. For example, 19.685039370 ft × 304.8 = 6000.000 mm.
        /// </summary>
        internal static double Mm(double feet) => Math.Round(feet * 304.8, 3);

        /// <summary>
        /// Applies the shoelace formula to the start points of the first boundary loop's curves.
        /// Arcs therefore count only as their chords, and inner loops are ignored.
        /// </summary>
        internal static double Area(FilledRegion region)
        {
            List<XYZ> points = region.GetBoundaries()[0].Select(c => c.GetEndPoint(0)).ToList();
            double area = 0.0;
            // The index (i + 1) % Count wraps the last point back to the first, which closes the
            // polygon.
            for (int i = 0; i < points.Count; i++) area += points[i].X * points[(i + 1) % points.Count].Y - points[(i + 1) % points.Count].X * points[i].Y;
            // Abs makes the loop's direction irrelevant. Multiplying by 304.8² turns ft² into mm²,
            // and dividing by 1e6 turns that into m². A 2000 mm square gives 43.056 ft² × 92903.04
            // / 1e6 = 4.0.
            return Math.Round(Math.Abs(area) / 2.0 * 304.8 * 304.8 / 1e6, 3);
        }
    }

    /// <summary>031_VelbeNex: the commands the ribbon registers, run on small models, and the rules they rest on.</summary>
    public class VelbeNexTests
    {
        /// <summary>Its window is WPF, which does not run under Mono: the run stops there, as the README says.</summary>
        [Fact]
        public void CmdProjectGroupLineTestStopsAtItsWpfWindow()
        {
            // The command runs through the example host, not through VelbeNexJobs. The asserts
            // check only the host's stop message.
            string output = StartTests.RunThroughHost("CmdProjectGroupLineTest", null);
            Assert.Contains("CmdProjectGroupLineTest stopped", output);
            Assert.Contains("WPF does not run under Mono", output);
        }

        // Curve commands on model lines: two collinear pieces, one line crossing them, one apart.

        [Fact]
        public void CmdColinearGroupMergesTheCollinearModelLines()
        {
            // The model holds four model lines, as described above. Merging the two collinear
            // pieces leaves three.
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-lines.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdColinearGroup(), data, out string output));
            List<Curve> curves = VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(data)).Select(c => c.GeometryCurve).ToList();
            Assert.Equal(3, curves.Count);
            // One remaining curve must be 6000 mm long, which is the merged pair. Mm rounds the
            // length so the comparison is exact.
            Assert.Contains(curves, c => VelbeNexJobs.Mm(c.Length) == 6000.0);
            // The command prints this line to the console, where Run captures it.
            Assert.Contains("Test: Done", output);
            // Two lines crossing at the origin, one along each diagonal, are no collinear pair: both stay.
            ExternalCommandData cross = VelbeNexJobs.Open(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "velbenex-cross.xml"));
            VelbeNexJobs.Run(new CmdColinearGroup(), cross, out _);
            Assert.Equal(2, VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(cross)).Count);
            // Detail lines are no model curves: they are not grouped, and stay.
            ExternalCommandData annotation = VelbeNexJobs.Open("velbenex-annotation.xml");
            VelbeNexJobs.Run(new CmdColinearGroup(), annotation, out _);
            // Counts DetailLine elements, not ModelCurve, to show that the four annotation lines
            // are left alone.
            Assert.Equal(4, VelbeNexJobs.All<DetailLine>(VelbeNexJobs.Doc(annotation)).Count);
        }

        [Fact]
        public void CmdCurveGroupTestReportsTheIntersectionGroupsInItsDialog()
        {
            List<string> dialogs = new List<string>();
            // A fresh list collects the text of each dialog the command opens. RunClosingDialogs
            // closes each dialog so the command can run through to its Result.
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new CmdCurveGroupTest(), VelbeNexJobs.Open("velbenex-lines.xml"), dialogs));
            // Both fixed phrases must appear in the same dialog entry. The numbers in them match
            // the four model lines and the two groups they form when lines that touch or cross
            // count as one group.
            Assert.Contains(dialogs, d => d.Contains("选择对象4个") && d.Contains("分组个数为2"));
        }

        [Fact]
        public void CmdSampleOneShowsItsModelessFormAndSucceeds()
        {
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new SampleAndTest.ModelessFormControlSuite.CmdSampleOne(), VelbeNexJobs.Open("velbenex-lines.xml"), dialogs));
            // StartsWith matches the form's title, because each recorded entry begins with the
            // title.
            Assert.Contains(dialogs, d => d.StartsWith("442"));
        }

        [Fact]
        public void IsAntiClockwiseGoesByTheLoopsAreaNotByItsTurns()
        {
            // A clockwise square with two points on each side: four right turns, eight straight on.
            List<XYZ> loop = new[] { 0, 1, 2, 3 }.Select(y => new XYZ(0, y, 0)).Concat(new[] { 1, 2, 3 }.Select(x => new XYZ(x, 3, 0)))
                .Concat(new[] { 2, 1, 0 }.Select(y => new XYZ(3, y, 0))).Concat(new[] { 2, 1 }.Select(x => new XYZ(x, 0, 0))).ToList();
            // The shoelace signed area of this 12-point ring is -9, a clockwise 3 × 3 square, so
            // the expected answer is false even though the turns alone, four corners and eight
            // straight points, decide nothing.
            Assert.False(VelbeNex.CurveUtility.CurveUtilityMethod.IsAntiClockwise(loop));
        }

        [Fact]
        public void OffsettingALoopOfLinesAndAnArcKeepsItsEdgesJoined()
        {
            // Counter-clockwise: a bottom side, a half circle round (2,1) and the top side, offset 0.5 to the left (inward).
            var bottom = VelbeNex.CurveUtility.EdgeInfo.Offset(new VelbeNex.CurveUtility.EdgeInfo(XYZ.Zero, new XYZ(2, 0, 0), 0.0), 0.5);
            // Offsetting inward by 0.5 moves the bottom side to y = 0.5, ending at (2, 0.5). It
            // shrinks the half circle round (2,1) from radius 1 to 0.5, so the arc runs from (2,
            // 0.5) to (2, 1.5). It moves the top side to y = 1.5, starting at (2, 1.5).
            var arc = VelbeNex.CurveUtility.EdgeInfo.Offset(new VelbeNex.CurveUtility.EdgeInfo(new XYZ(2, 0, 0), new XYZ(2, 2, 0), 1.0), 0.5);
            var top = VelbeNex.CurveUtility.EdgeInfo.Offset(new VelbeNex.CurveUtility.EdgeInfo(new XYZ(2, 2, 0), new XYZ(0, 2, 0), 0.0), 0.5);
            // IsAlmostEqualTo compares within Revit's tolerance, so tiny floating error at the
            // shared corners does not fail the check.
            Assert.True(arc.StartPoint.IsAlmostEqualTo(bottom.EndPoint));
            Assert.True(arc.EndPoint.IsAlmostEqualTo(top.StartPoint));
        }

        [Fact]
        public void OffsetLinesWithLinkShiftsASlopedLineSidewaysInPlan()
        {
            Line sloped = Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 10));
            // Single both takes the one result and asserts that one line in gives exactly one line
            // out.
            Line copy = VelbeNex.CurveUtility.LineGroupSuite.LineGroupManger.OffsetLinesWithLink(new List<Line> { sloped }, 1.0).Single();
            // The line runs along (1,0,1), whose direction in plan is +X, and its left side in
            // plan is +Y. A distance of 1.0 therefore moves both ends by +1 in Y and leaves X and
            // Z as they were.
            Assert.True(copy.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 1, 0)) && copy.GetEndPoint(1).IsAlmostEqualTo(new XYZ(10, 1, 10)));
        }

        [Fact]
        public void RotateToTurnsAPointAtTheOriginAboutTheGivenCentre()
        {
            // Rotating the origin +90° about Z round the centre (10,0,0): the offset (-10,0) turns
            // to (0,-10), and adding the centre back gives (10,-10,0).
            XYZ turned = VelbeNex.XYZUtility.XYZUtilityMethod.RotateTo(XYZ.Zero, new XYZ(10, 0, 0), Math.PI / 2, XYZ.BasisZ);
            Assert.True(turned.IsAlmostEqualTo(new XYZ(10, -10, 0)));
        }

        [Fact]
        public void CurveGroupsJoinCurvesThatTouchOrCross()
        {
            List<Curve> curves = new List<Curve>
            {
                Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)),
                Line.CreateBound(new XYZ(5, -5, 0), new XYZ(5, 5, 0)),
                Line.CreateBound(new XYZ(20, 0, 0), new XYZ(30, 0, 0))
            };
            // The first two lines cross at (5,0). The third starts at x = 20 and touches neither.
            List<List<Curve>> groups = CurveGroupManger.GroupCurvesByIntersection(curves);
            // Sorting the group sizes makes the check independent of the order the groups come
            // back in: one group of two and one of one.
            Assert.Equal(new[] { 1, 2 }, groups.Select(g => g.Count).OrderBy(n => n));
        }

        [Fact]
        public void CmdNotAsyncSupportTestChecksEveryPairAndCountsTheCurves()
        {
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdNotAsyncSupportTest(), VelbeNexJobs.Open("velbenex-lines.xml"), out string output));
            // The console text must contain the command's fixed phrase with the count 4 in it.
            Assert.Contains("被分了4类", output);
        }

        [Fact]
        public void CmdAsyncSupportTestRunsThePairsThroughTheAdapters()
        {
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdAsyncSupportTest(), VelbeNexJobs.Open("velbenex-lines.xml"), out string output));
            // Only the presence of the command's fixed timing phrase is checked, not the time it
            // reports.
            Assert.Contains("经过清理完成共花费时间", output);
        }

        [Fact]
        public void CmdCreateRandomCurveAddsAThousandModelLinesInTheGivenRange()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-lines.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdCreateRandomCurve(), data, out _));
            List<ModelCurve> curves = VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(data));
            // 1000 new model lines plus the model's four existing lines gives 1004. The range the
            // lines fall in is not checked.
            Assert.Equal(1004, curves.Count);
        }

        [Fact]
        public void CmdLineGroupTestOnAModelWithoutLinesSaysSoAndEnds()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-room.xml");
            // Even with no model lines to work on, the command ends with Succeeded and only prints
            // its message.
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdLineGroupTest(), data, out string output));
            Assert.Contains("文档中没有线条,不进行处理!", output);
        }

        [Fact]
        public void CmdLineGroupTestChecksTheOrderOfTheModelLines()
        {
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdLineGroupTest(), VelbeNexJobs.Open("velbenex-lines.xml"), out string output));
            // For a model that has lines, the test passes when the empty-model message is absent.
            Assert.DoesNotContain("文档中没有线条", output);
        }

        // Topology commands on detail lines and filled regions.

        [Fact]
        public void CmdRevitFilledRegionTopologyReplacesTwoRegionsByTheirIntersection()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-annotation.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdRevitFilledRegionTopology(), data, out _));
            // Assert.Single both checks that exactly one filled region is left and returns it.
            FilledRegion region = Assert.Single(VelbeNexJobs.All<FilledRegion>(VelbeNexJobs.Doc(data)));
            // Area works in m² rounded to three decimals, so 4.0 is the intersection's area.
            Assert.Equal(4.0, VelbeNexJobs.Area(region));
        }

        [Fact]
        public void CmdRevitFilledRegionTopologyStopsWhenThePickIsNoFilledRegion()
        {
            // The first pick is 601, the text note that later tests cast to TextNote, so it is not
            // a filled region.
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-annotation.xml", "<pick ids=\"601\"/><pick ids=\"502\"/>");
            Assert.Equal(Result.Cancelled, VelbeNexJobs.Run(new CmdRevitFilledRegionTopology(), data, out _));
            // Both filled regions remain, so the cancelled run made no change to the document.
            Assert.Equal(2, VelbeNexJobs.All<FilledRegion>(VelbeNexJobs.Doc(data)).Count);
        }

        [Theory]
        [InlineData(typeof(CmdRevitDetailCurvePolygonFind))]
        [InlineData(typeof(CmdRevitDetailCurveConvexHullPolygonFind))]
        [InlineData(typeof(CmdRevitDetailCurvePolygonMergedFind))]
        public void DetailCurvePolygonCommandsTurnTheClosedDetailLinesIntoAFilledRegion(Type command)
        {
            // The text note caught in the rectangle is no detail curve: it stays.
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-annotation.xml", "<pick ids=\"401 402 403 404 601\"/>");
            // Activator builds each command type through its parameterless constructor, so all
            // three commands run on the same inputs.
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run((IExternalCommand)Activator.CreateInstance(command), data, out _));
            Document document = VelbeNexJobs.Doc(data);
            Assert.Empty(VelbeNexJobs.All<DetailCurve>(document));
            // The text note, element 601, was among the picks but is not a detail curve, so it
            // must survive.
            Assert.Single(VelbeNexJobs.All<TextNote>(document));
            Assert.Contains(VelbeNexJobs.All<FilledRegion>(document), r => VelbeNexJobs.Area(r) == 12.0);
        }

        [Fact]
        public void PolygonFinderRefusesCurvesOnDifferentLevels()
        {
            List<Curve> curves = new List<Curve>
            {
                Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)),
                Line.CreateBound(new XYZ(10, 0, 5), new XYZ(10, 10, 5))
            };
            // One line lies at z = 0 and the other at z = 5, so the curves are not on one level
            // and the finder must throw.
            Assert.Throws<ArgumentException>(() => new RevitPolygonFinder().TryGetPolygon(curves, out _, out _));
        }

        [Fact]
        public void PolygonBooleanOfTwoSquaresGivesTheirOverlap()
        {
            RevitPolygonDataBean one = new RevitPolygonDataBean(Square(0, 0, 10));
            RevitPolygonDataBean two = new RevitPolygonDataBean(Square(5, 5, 10));
            // The squares cover 0..10 and 5..15 on each axis, so their overlap is the 5 × 5 square
            // from (5,5) to (10,10).
            Assert.True(new RevitPolygonBooleanOperater().TryGetBooleanResult(one, two, BooleanOperatorKindEnum.Intersection, out List<RevitPolygonDataBean> result));
            RevitPolygonDataBean overlap = Assert.Single(result);
            // That overlap's four sides total 20. Rounding to six places absorbs floating error in
            // the curve lengths.
            Assert.Equal(20.0, Math.Round(overlap.LstRevitCurve.Sum(c => c.Length), 6));
        }

        /// <summary>
        /// Builds four bound lines going counter-clockwise, in feet, from the corner (x, y).
        /// </summary>
        private static List<Curve> Square(double x, double y, double size)
        {
            XYZ[] p = { new XYZ(x, y, 0), new XYZ(x + size, y, 0), new XYZ(x + size, y + size, 0), new XYZ(x, y + size, 0) };
            // Taking (i + 1) % 4 makes the last edge end at the first corner, so the loop is
            // closed.
            return Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList();
        }

        // Text.

        [Fact]
        public void CmdTextNoteRoateTurnsThePickedNoteBy135Degrees()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-annotation.xml", "<pick ids=\"601\"/>");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdTextNoteRoate(), data, out _));
            TextNote note = (TextNote)VelbeNexJobs.Doc(data).GetElement(new ElementId(601));
            // AngleTo returns an unsigned angle between 0 and π, so this checks how far the note
            // turned, not which way.
            Assert.Equal(135.0, Math.Round(XYZ.BasisX.AngleTo(note.BaseDirection) * 180.0 / Math.PI, 6));
            // The left-aligned note (2000 x 350 mm at 1:100, from (1000, 20000)) turns about the middle of its foot.
            XYZ middle = note.Coord + note.BaseDirection * (note.Width * 100 / 2);
            Assert.Equal(new[] { 2000.0, 19650.0 }, new[] { VelbeNexJobs.Mm(middle.X), VelbeNexJobs.Mm(middle.Y) });
        }

        [Fact]
        public void AFailedTransactionWorkIsRolledBackAndReported()
        {
            Document document = VelbeNexJobs.Doc(VelbeNexJobs.Open("velbenex-annotation.xml"));
            // The work deletes element 601 and then throws. The transaction must undo the delete,
            // not keep it.
            bool done = RevitTransactionManger.DoTransaction(document, value =>
            {
                document.Delete(new ElementId(601));
                // The value "no" passed to DoTransaction reaches the work as an object and becomes
                // the exception message, so the assert can tell this failure apart.
                throw new InvalidOperationException((string)value);
            }, "no", out Exception failure);
            Assert.False(done);
            Assert.Equal("no", failure.Message);
            // Element 601 still exists, so the delete inside the failed work was rolled back.
            Assert.NotNull(document.GetElement(new ElementId(601)));
        }

        [Fact]
        public void CmdMultilintTextTestPlacesThreeNotesOfTheFourthTextType()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-annotation.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdMultilintTextTest(), data, out _));
            // Element 601 is the model's own note and is left out, so only the notes the command
            // created are counted.
            List<TextNote> created = VelbeNexJobs.All<TextNote>(VelbeNexJobs.Doc(data)).Where(n => n.Id.IntegerValue != 601).ToList();
            Assert.Equal(3, created.Count);
            // Each created note must use text type id 30.
            Assert.All(created, n => Assert.Equal(30, n.GetTypeId().IntegerValue));
        }

        [Fact]
        public void CmdMultilintTextTestNeedsFourTextTypes()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-lines.xml");
            // The lines model has fewer text types than the command uses, so the exception escapes
            // Run. Run's finally still restores the console.
            Assert.Throws<ArgumentOutOfRangeException>(() => VelbeNexJobs.Run(new CmdMultilintTextTest(), data, out _));
        }

        // Rooms, walls and links.

        [Fact]
        public void CmdShortPathTestSaysSoWhenThePickIsNoRoom()
        {
            // Element 121 is a wall, as a later test casts it to Wall, so the pick is not a room.
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-room.xml", "<pick ids=\"121\"/>");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdShortPathTest(), data, out string output));
            Assert.Contains("您选择的对象不是房间!", output);
            // No model curve was drawn, so the refusal happened before any path was made.
            Assert.Empty(VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(data)));
        }

        [Fact]
        public void CmdShortPathTestDrawsTheWayBetweenThePickedPoints()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-room.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdShortPathTest(), data, out _));
            Curve way = Assert.Single(VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(data))).GeometryCurve;
            // sqrt(7000² + 4000²) = 8062.258 mm after rounding. Both sides are rounded to three
            // places, so the comparison is exact.
            Assert.Equal(Math.Round(Math.Sqrt(7000.0 * 7000.0 + 4000.0 * 4000.0), 3), VelbeNexJobs.Mm(way.Length));
            // On the room's level (3000 mm), whatever the picks' height.
            Assert.Equal(3000.0, VelbeNexJobs.Mm(way.GetEndPoint(0).Z));
            // A room bounded by room separation lines only (no wall to keep clear of): the way is drawn all the same.
            ExternalCommandData separated = VelbeNexJobs.Open(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "velbenex-separated-room.xml"));
            VelbeNexJobs.Run(new CmdShortPathTest(), separated, out _);
            // sqrt(4000² + 2000²) = 4472.136 mm. Contains is used because only one drawn curve
            // needs to have that length.
            Assert.Contains(VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(separated)), c => VelbeNexJobs.Mm(c.GeometryCurve.Length) == Math.Round(Math.Sqrt(4000.0 * 4000.0 + 2000.0 * 2000.0), 3));
        }

        [Fact]
        public void ShortestPathGoesRoundAndReportsUnconnectedPoints()
        {
            VelbeNex.ShortPathSuite.UndirectGraph graph = new VelbeNex.ShortPathSuite.UndirectGraph();
            // The way through (10,0,0) is 10 + 10 = 20 long. The way through (0,30,0) is 30 +
            // sqrt(10² + 20²) ≈ 52.4, so the shortest path goes through (10,0,0).
            graph.AddEdge(XYZ.Zero, new XYZ(10, 0, 0), null);
            graph.AddEdge(new XYZ(10, 0, 0), new XYZ(10, 10, 0), null);
            graph.AddEdge(XYZ.Zero, new XYZ(0, 30, 0), null);
            graph.AddEdge(new XYZ(0, 30, 0), new XYZ(10, 10, 0), null);
            // This edge forms a separate component that no other edge reaches.
            graph.AddEdge(new XYZ(50, 50, 0), new XYZ(60, 50, 0), null);
            VelbeNex.ShortPathSuite.ShortestPath path = new VelbeNex.ShortPathSuite.ShortestPath(graph);
            Assert.Equal(VelbeNex.ShortPathSuite.RouteResult.eOK, path.RouteShortestPath(XYZ.Zero, new XYZ(10, 10, 0), out _, out List<XYZ> points));
            // Three points, the start, (10,0,0) and the end, confirm that the shorter route was
            // chosen.
            Assert.Equal(3, points.Count);
            // (60,50,0) is a vertex of the graph but lies in the separate component.
            Assert.Equal(VelbeNex.ShortPathSuite.RouteResult.eUnconnected, new VelbeNex.ShortPathSuite.ShortestPath(graph).RouteShortestPath(XYZ.Zero, new XYZ(60, 50, 0), out _, out _));
            // (99,0,0) is not a vertex of the graph at all, which gives a different result from an
            // unreachable vertex.
            Assert.Equal(VelbeNex.ShortPathSuite.RouteResult.eInvalidVertex, path.RouteShortestPath(XYZ.Zero, new XYZ(99, 0, 0), out _, out _));
        }

        [Fact]
        public void CmdOfClassAndCmdOfViewLimitSearchTheWalls()
        {
            // Each command gets its own freshly loaded model, and only Succeeded is checked.
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdOfClass(), VelbeNexJobs.Open("velbenex-room.xml"), out _));
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdOfViewLimit(), VelbeNexJobs.Open("velbenex-room.xml"), out _));
        }

        [Fact]
        public void FaceCalculateTestDrawsTheOutlineOfEachWallFace()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-room.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new FaceCalculateTest(), data, out _));
            Document document = VelbeNexJobs.Doc(data);
            // 4 walls of 6 faces, once by element and once by solid; 4 edges to each face.
            Assert.Equal(48, VelbeNexJobs.All<SketchPlane>(document).Count);
            // 48 faces × 4 edges each gives 192 model curves.
            Assert.Equal(192, VelbeNexJobs.All<ModelCurve>(document).Count);
        }

        [Fact]
        public void LinkCollectorFindsTheWallsOfHostAndLinkAndTheViewLimitKeepsThoseInside()
        {
            Document document = VelbeNexJobs.Doc(VelbeNexJobs.Open("velbenex-room.xml"));
            FilteredElementCollectorLinkDocument all = new FilteredElementCollectorLinkDocument(document);
            all.OfCalss(typeof(Wall));
            // Five walls in all are found, counting both the host document and its link.
            Assert.Equal(5, all.ToBeans().Count);
            FilteredElementCollectorLinkDocument limited = new FilteredElementCollectorLinkDocument(document);
            limited.OfCalss(typeof(Wall));
            // The box spans -1..31 in X, -1..1 in Y and -1..20 in Z, in feet. Only one wall lies
            // fully inside it.
            limited.AddViewLimit(new BoundingBoxIsInsideFilter(new Outline(new XYZ(-1, -1, -1), new XYZ(31, 1, 20))));
            Assert.Single(limited.ToBeans());
            // CmdOfViewLimit's box on a link turned 90° and a link nested in it: each one's wall lies inside.
            FilteredElementCollectorLinkDocument turned = new FilteredElementCollectorLinkDocument(ModelFile.Load(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "velbenex-turned-link.xml")));
            turned.OfCalss(typeof(Wall));
            turned.AddViewLimit(new BoundingBoxIsInsideFilter(new Outline(new XYZ(-119.122586321865, -66.0759824410856, 0), new XYZ(123.659565909106, 68.4384532544525, 13.3))));
            // ToBeans is called again for each check. The two walls, 131 and 141, may come from
            // different documents.
            Assert.Contains(turned.ToBeans(), b => b.ElementId == 131);
            Assert.Contains(turned.ToBeans(), b => b.ElementId == 141);
        }

        [Fact]
        public void TestCmdLindDocDrawsABoxAroundTheLinkedWall()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-room.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new TestCmdLindDoc(), data, out _));
            List<ModelCurve> box = VelbeNexJobs.All<ModelCurve>(VelbeNexJobs.Doc(data));
            // A box has 12 edges, so there are 12 model lines.
            Assert.Equal(12, box.Count);
            // Sorting both sides by integer id compares the new curves and the selection as sets,
            // ignoring order.
            Assert.Equal(box.Select(c => c.Id).OrderBy(i => i.IntegerValue), data.Application.ActiveUIDocument.Selection.GetElementIds().OrderBy(i => i.IntegerValue));
            // The box takes the linked wall's 300 mm thickness, 10 mm out on either side.
            List<double> ys = box.SelectMany(c => new[] { c.GeometryCurve.GetEndPoint(0).Y, c.GeometryCurve.GetEndPoint(1).Y }).ToList();
            // 300 mm of wall plus 10 mm on each side gives 320 mm, divided by 304.8 to get feet.
            // The check holds to six decimal places.
            Assert.Equal(320 / 304.8, ys.Max() - ys.Min(), 6);
        }

        [Fact]
        public void TestCmdLindDocStopsWithoutALinkedModel()
        {
            // The lines model has no linked model, so the command throws. The exception escapes
            // Run after the console is restored.
            Assert.Throws<InvalidOperationException>(() => VelbeNexJobs.Run(new TestCmdLindDoc(), VelbeNexJobs.Open("velbenex-lines.xml"), out _));
        }

        [Fact]
        public void TestCmdCurrentDocSelectsThePickedElement()
        {
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-annotation.xml", "<pick ids=\"601\"/>");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new TestCmdCurrentDoc(), data, out _));
            // The selection holds only the picked element, 601.
            Assert.Equal(new[] { 601 }, data.Application.ActiveUIDocument.Selection.GetElementIds().Select(i => i.IntegerValue));
        }

        [Fact]
        public void TestCmdCurrentDocInA3DViewFitsTheSectionBoxToThePickedWallAcross()
        {
            // Adds a View3D element with id 202 and makes it the active view in place of view 201,
            // so the command sees a 3D view.
            string xml = File.ReadAllText(Path.Combine(VelbeNexJobs.Models, "velbenex-room.xml")).Replace("<activeView id=\"201\"/>", "<element id=\"202\" class=\"View3D\" name=\"{3D}\"/><activeView id=\"202\"/>");
            string path = Path.Combine(Path.GetTempPath(), "velbenex-" + Guid.NewGuid().ToString("N") + ".xml");
            // The picks block is replaced with a single pick of wall 121. Open is not used because
            // the file also needs the view edit made above.
            File.WriteAllText(path, Regex.Replace(xml, "<picks>.*?</picks>", "<picks><pick ids=\"121\"/></picks>", RegexOptions.Singleline));
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
            // The temporary copy is removed as soon as the document is loaded, because the test
            // reads only the document from here on.
            File.Delete(path);
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new TestCmdCurrentDoc(), data, out _));
            // The wall along X is 200 mm thick about y = 0; the box keeps its other sides.
            BoundingBoxXYZ box = ((View3D)VelbeNexJobs.Doc(data).ActiveView).GetSectionBox();
            // Only Y is fitted to the wall, to ±100 mm, which is ±0.328084 ft. The X sides stay at
            // ±50 ft. Both sides are rounded to six places before comparing.
            Assert.Equal(new[] { -50, -100 / 304.8, 50, 100 / 304.8 }.Select(v => Math.Round(v, 6)), new[] { box.Min.X, box.Min.Y, box.Max.X, box.Max.Y }.Select(v => Math.Round(v, 6)));
        }

        // The document's GUID, shared parameters, the ORM suite.

        [Fact]
        public void CmdGetDocumentGuidReadsTheSavedFile()
        {
            string path = Path.Combine(VelbeNexJobs.Models, "velbenex-lines.xml");
            // Loads the model file in place rather than through Open, whose temporary copy is
            // deleted right after loading.
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdGetDocumentGuid(), data, out _));
            Assert.True(DocumentUtilityMethod.TryGetDocumentGuid(VelbeNexJobs.Doc(data), out string guid));
            // The GUID read from the saved file must parse as a Guid.
            Assert.True(Guid.TryParse(guid, out _));
        }

        [Fact]
        public void ADocumentNeverSavedHasNoGuid()
        {
            // A Document made with new has never been loaded or saved, so there is no GUID to
            // read.
            Assert.False(DocumentUtilityMethod.TryGetDocumentGuid(new Document(), out string guid));
            Assert.Null(guid);
        }

        [Fact]
        public void SharedParameterEditorTestAddsNothingWithoutItsSharedParameterFile()
        {
            // The command's fixed path D:\TestCache\temp names no file here, so no definition file opens:
            // nothing is bound, and the user's shared-parameter file setting is put back.
            ExternalCommandData data = VelbeNexJobs.Open("velbenex-room.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new SharedParameterEditorTest(), data, out _));
            // An empty string must be restored as the shared-parameter file setting after the
            // command runs.
            Assert.Equal(string.Empty, data.Application.Application.SharedParametersFilename);
            Wall wall = (Wall)VelbeNexJobs.Doc(data).GetElement(new ElementId(121));
            // Wall 121 carries no parameter of that name, so nothing was bound.
            Assert.Empty(wall.GetParameters("YHPara01"));
        }

        [Fact]
        public void CmdORMSuitTestSavesItsEntitiesInTheSqliteFile()
        {
            // File.Delete does not throw when the file is missing. Removing an earlier run's
            // Test.db first means the size check below sees only this run's file.
            File.Delete("Test.db");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdORMSuitTest(), VelbeNexJobs.Open("velbenex-lines.xml"), out _));
            // The database file must exist and be non-empty, which shows the command wrote to it.
            Assert.True(new FileInfo("Test.db").Length > 0);
        }

        // 004_Gpc: the polygon clipper 031 joins through GpcPolygonController.

        [Fact]
        public void GpcPolygonClipIntersectsTwoSquares()
        {
            using (Polygon one = new Polygon())
            using (Polygon two = new Polygon())
            {
                one.AddContour(new[] { new XPoint2D(0, 0), new XPoint2D(10, 0), new XPoint2D(10, 10), new XPoint2D(0, 10) }, false);
                two.AddContour(new[] { new XPoint2D(5, 5), new XPoint2D(15, 5), new XPoint2D(15, 15), new XPoint2D(5, 15) }, false);
                // Intersecting the squares 0..10 and 5..15 leaves the square from (5,5) to
                // (10,10). Each using disposes its polygon after the checks.
                using (Polygon overlap = (Polygon)one.ClipPolygon(two, ClipOp.Intersection))
                {
                    Assert.Equal(1, overlap.Count());
                    // Only shell contours are taken, and the first one's vertices are read.
                    XPoint2D[] points = overlap.ToXPolygon(ContourType.Shell)[0].Vertex;
                    Assert.Equal(4, points.Length);
                    // The overlap's lowest X is 5 and its highest Y is 10, checked to six
                    // decimals.
                    Assert.Equal(5.0, points.Min(p => p.X), 6);
                    Assert.Equal(10.0, points.Max(p => p.Y), 6);
                }
            }
        }

        [Fact]
        public void GpcDifferenceWithAnInnerSquareLeavesAHole()
        {
            using (Polygon outer = new Polygon())
            using (Polygon inner = new Polygon())
            {
                outer.AddContour(new[] { new XPoint2D(0, 0), new XPoint2D(10, 0), new XPoint2D(10, 10), new XPoint2D(0, 10) }, false);
                inner.AddContour(new[] { new XPoint2D(4, 4), new XPoint2D(6, 4), new XPoint2D(6, 6), new XPoint2D(4, 6) }, false);
                // The inner square 4..6 lies wholly inside the outer square, so the difference
                // keeps the outer boundary and cuts the inner square out as a hole.
                using (Polygon ring = (Polygon)outer.ClipPolygon(inner, ClipOp.Difference))
                {
                    Assert.Single(ring.ToXPolygon(ContourType.Shell));
                    // Exactly one shell and exactly one hole must come back.
                    Assert.Single(ring.ToXPolygon(ContourType.Hole));
                }
            }
        }

        [Fact]
        public void ADisposedGpcPolygonRefusesToClip()
        {
            Polygon one = new Polygon();
            one.Dispose();
            // Clipping after Dispose must throw ObjectDisposedException rather than go on with a
            // released polygon.
            Assert.Throws<ObjectDisposedException>(() => one.ClipPolygon(new Polygon(), ClipOp.Union));
        }

        [Fact]
        public void GpcControllerTurnsAPointRingIntoOneClosedLoop()
        {
            List<XPoint2D> ring = new List<XPoint2D> { new XPoint2D(0, 0), new XPoint2D(10, 0), new XPoint2D(10, 10), new XPoint2D(0, 10) };
            // Four points yield four curves, so the last point is joined back to the first to
            // close the loop.
            List<List<Curve>> loops = VelbeNex.RevitTopologySuite.GPCAdapter.GpcPolygonController.ConvertPointToAreaCurves(ring);
            // Assert.Single checks that exactly one loop was made and returns it for the count of
            // four edges.
            Assert.Equal(4, Assert.Single(loops).Count);
        }
    }
}
