/*
 * Checks how two rectangular ducts line up and how duct runs are split and joined. Models are
 * either loaded from tests/models or parsed from inline XML in millimetres. Alignment builds a
 * model with two ducts laid end to end, from the sizes and offsets given, and aims
 * DetermineTwoDuctsAlignment along the joining connector. Run builds a four-duct layout, used to
 * test Separate and the round-angle tee check.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.Public;
using WelviVio.Revit;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>Part 017 (WelviVio.Public): how two ducts line up, through its command and through DetermineTwoDuctsAlignment.</summary>
    public class WelviVioPublicTests
    {
        /// <summary>
        /// Two directory levels above the test binaries, then tests/models.
        /// </summary>
        private static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models");

        [Fact]
        public void TestDetermineTwoDuctsAlignmentCommandShowsEachAlignmentOfTwoDuctsEndToEnd()
        {
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(Path.Combine(Models, "public-DetermineTwoDuctsAlignment.xml"))));
            List<string> dialogs = new List<string>();
            // RunClosingDialogs closes each dialog the command shows and collects its text in
            // order.
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new TestDetermineTwoDuctsAlignmentCommand(), data, dialogs));
            string[] keys = { "1020", "1030", "1040", "1054", "1064", "1074", "1088" };
            // The counts are compared first, so the loop below never indexes past the list of
            // dialogs.
            Assert.Equal(keys.Length, dialogs.Count);
            for (int i = 0; i < keys.Length; i++) Assert.Contains(keys[i], dialogs[i]);
        }

        /// <summary>Duct 101 (400 x 200 at 3 m) and duct 102 (given size and centre height), end to end along X.</summary>
        private static DetermineTwoDuctsAlignment Alignment(int width, int height, int z, int y = 0)
        {
            // Duct 102 starts at x = 2000 mm, exactly where 101 ends. Its y and z move its
            // centreline off 101's, which sits at y 0 and z 3000.
            Document document = ModelFile.Parse(
                "<model units=\"mm\"><element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"21\" class=\"DuctType\" name=\"Rectangular\" shape=\"Rectangular\"/>" +
                "<element id=\"101\" class=\"Duct\" type=\"21\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"0\" y1=\"0\" z1=\"3000\" x2=\"2000\" y2=\"0\" z2=\"3000\"/></element>" +
                "<element id=\"102\" class=\"Duct\" type=\"21\" level=\"11\" width=\"" + width + "\" height=\"" + height + "\"><curve x1=\"2000\" y1=\"" + y + "\" z1=\"" + z + "\" x2=\"4000\" y2=\"" + y + "\" z2=\"" + z + "\"/></element></model>");
            Duct a = (Duct)document.GetElement(new ElementId(101));
            Duct b = (Duct)document.GetElement(new ElementId(102));
            // The connector of 101 nearest the start of 102, which is its end at x = 2000 mm.
            Connector close = new HYPiping<Duct>(a).GetCloseConnector(new HYPiping<Duct>(b).StartConnector.Origin, false);
            // The reversed Z axis of that connector's coordinate system is passed as the direction
            // for comparing the two ducts.
            return new DetermineTwoDuctsAlignment(-close.CoordinateSystem.BasisZ, a, b);
        }

        [Fact]
        public void DuctsOfOneLevelOffsetSidewaysAlignVerticallyOnly()
        {
            // Both ducts are 400 x 200 at z 3000, so top, bottom and middle all match. Across, 101
            // spans y −200..200 and 102 spans −100..300, so neither side lines up.
            DetermineTwoDuctsAlignment alignment = Alignment(400, 200, 3000, 100);
            Assert.Equal(new[] { Alignments.Top, Alignments.Bottom, Alignments.VerticalMiddle }, alignment.GetVerticalAlignmentsByTwoDucts().ToArray());
            Assert.Empty(alignment.GetHorizontalAlignmentsByTwoDucts());
        }

        [Fact]
        public void DuctsOfTwoHeightsWithOneEdgeFlushAlignAtThatEdgeOnly()
        {
            // 101 spans z 2900..3100 and 102, 100 high at 2950, spans 2900..3000. Only the bottoms
            // meet, at 2900; the middles, 3000 and 2950, differ.
            Alignments edge = Assert.Single(Alignment(400, 100, 2950).GetVerticalAlignmentsByTwoDucts());
            Assert.NotEqual(Alignments.VerticalMiddle, edge);
        }

        [Fact]
        public void DuctsOffsetBothWaysHaveNoAlignment()
        {
            // Vertically 101 spans z 2900..3100 and 102 spans 3000..3200; across 101 spans y
            // −200..200 and 102 spans −50..350. No edge or middle matches.
            DetermineTwoDuctsAlignment alignment = Alignment(400, 200, 3100, 150);
            Assert.Empty(alignment.GetVerticalAlignmentsByTwoDucts());
            Assert.Empty(alignment.GetHorizontalAlignmentsByTwoDucts());
        }

        /// <summary>Ducts 101 and 102 joined end to end along X at 3 m, 103 square off 101's middle, 104 at 45° off it.</summary>
        private static Document Run()
        {
            // Only 101 and 102 are connected. 103 and 104 start at y 300, clear of 101's side at y
            // 200. 104 rises 1700 mm in y over 1700 mm in x, which is 45°.
            return ModelFile.Parse(
                "<model units=\"mm\"><element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"21\" class=\"DuctType\" name=\"Rectangular\" shape=\"Rectangular\"/>" +
                "<element id=\"101\" class=\"Duct\" type=\"21\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"0\" y1=\"0\" z1=\"3000\" x2=\"2000\" y2=\"0\" z2=\"3000\"/></element>" +
                "<element id=\"102\" class=\"Duct\" type=\"21\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"2000\" y1=\"0\" z1=\"3000\" x2=\"4000\" y2=\"0\" z2=\"3000\"/></element>" +
                "<element id=\"103\" class=\"Duct\" type=\"21\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"1000\" y1=\"300\" z1=\"3000\" x2=\"1000\" y2=\"2000\" z2=\"3000\"/></element>" +
                "<element id=\"104\" class=\"Duct\" type=\"21\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"1000\" y1=\"300\" z1=\"3000\" x2=\"2700\" y2=\"2000\" z2=\"3000\"/></element>" +
                "<connect from=\"101:1\" to=\"102:0\"/></model>");
        }

        private static Duct D(Document document, int id) => (Duct)document.GetElement(new ElementId(id));

        [Fact]
        public void SeparateSplitsADuctAtAPointAndTheFarHalfKeepsItsJoint()
        {
            Document document = Run();
            // y is 0.5 internal feet, about 152 mm off the axis, yet both halves come out 1000 mm
            // long. The cut falls at x = 1000 mm.
            List<Duct> halves = new HYPiping<Duct>(D(document, 101)).Separate(new XYZ(1000 / 304.8, 0.5, 3000 / 304.8));
            Assert.Equal(2, halves.Count);
            Assert.Equal(1000 / 304.8, ((LocationCurve)halves[0].Location).Curve.Length, 6);
            Assert.Equal(1000 / 304.8, ((LocationCurve)halves[1].Location).Curve.Length, 6);
            // halves[1] is the far half; its connector at x = 2000 mm must still be joined to 102.
            Connector joint = new HYPiping<Duct>(halves[1]).GetCloseConnector(new XYZ(2000 / 304.8, 0, 3000 / 304.8));
            Assert.Equal(102, joint.AllRefs.Cast<Connector>().Single(c => c.Owner.Id != halves[1].Id).Owner.Id.IntegerValue);
        }

        [Theory]
        [InlineData(101, 102, 101, "156")]
        [InlineData(101, 102, 104, "240")]
        public void RoundAngleTeeRefusesDuctsThatMakeNoTee(int first, int second, int branch, string message)
        {
            Document document = Run();
            List<Duct> ducts = new List<Duct> { D(document, first), D(document, second), D(document, branch) };
            // Evaluate with normalized parameter 0.5 takes each duct's midpoint as its point.
            List<XYZ> points = ducts.Select(d => ((LocationCurve)d.Location).Curve.Evaluate(0.5, true)).ToList();
            string connMsg = "";
            Assert.False(new ConnectDuctsByFitting().IsConnecteddByRoundAngleTee(ducts, points, new List<string>(), ref connMsg));
            // The message must match exactly. The first case passes duct 101 as both first duct
            // and branch; the second passes 104, which leaves at 45°.
            Assert.Equal(message, connMsg);
        }
    }
}
