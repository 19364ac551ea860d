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
        private static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models");

        [Fact]
        public void TestDetermineTwoDuctsAlignmentCommandShowsEachAlignmentOfTwoDuctsEndToEnd()
        {
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(Path.Combine(Models, "public-DetermineTwoDuctsAlignment.xml"))));
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new TestDetermineTwoDuctsAlignmentCommand(), data, dialogs));
            string[] keys = { "1020", "1030", "1040", "1054", "1064", "1074", "1088" };
            Assert.Equal(keys.Length, dialogs.Count);
            for (int i = 0; i < keys.Length; i++) Assert.Contains(keys[i], dialogs[i]);
        }

        /// <summary>Duct 101 (400 x 200 at 3 m) and duct 102 (given size and centre height), end to end along X.</summary>
        private static DetermineTwoDuctsAlignment Alignment(int width, int height, int z, int y = 0)
        {
            Document document = ModelFile.Parse(
                "<model units=\"mm\"><element id=\"11\" class=\"Level\" name=\"Level 1\" elevation=\"0\"/>" +
                "<element id=\"21\" class=\"DuctType\" name=\"Rectangular\" shape=\"Rectangular\"/>" +
                "<element id=\"101\" class=\"Duct\" type=\"21\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"0\" y1=\"0\" z1=\"3000\" x2=\"2000\" y2=\"0\" z2=\"3000\"/></element>" +
                "<element id=\"102\" class=\"Duct\" type=\"21\" level=\"11\" width=\"" + width + "\" height=\"" + height + "\"><curve x1=\"2000\" y1=\"" + y + "\" z1=\"" + z + "\" x2=\"4000\" y2=\"" + y + "\" z2=\"" + z + "\"/></element></model>");
            Duct a = (Duct)document.GetElement(new ElementId(101));
            Duct b = (Duct)document.GetElement(new ElementId(102));
            Connector close = new HYPiping<Duct>(a).GetCloseConnector(new HYPiping<Duct>(b).StartConnector.Origin, false);
            return new DetermineTwoDuctsAlignment(-close.CoordinateSystem.BasisZ, a, b);
        }

        [Fact]
        public void DuctsOfOneLevelOffsetSidewaysAlignVerticallyOnly()
        {
            DetermineTwoDuctsAlignment alignment = Alignment(400, 200, 3000, 100);
            Assert.Equal(new[] { Alignments.Top, Alignments.Bottom, Alignments.VerticalMiddle }, alignment.GetVerticalAlignmentsByTwoDucts().ToArray());
            Assert.Empty(alignment.GetHorizontalAlignmentsByTwoDucts());
        }

        [Fact]
        public void DuctsOfTwoHeightsWithOneEdgeFlushAlignAtThatEdgeOnly()
        {
            Alignments edge = Assert.Single(Alignment(400, 100, 2950).GetVerticalAlignmentsByTwoDucts());
            Assert.NotEqual(Alignments.VerticalMiddle, edge);
        }

        [Fact]
        public void DuctsOffsetBothWaysHaveNoAlignment()
        {
            DetermineTwoDuctsAlignment alignment = Alignment(400, 200, 3100, 150);
            Assert.Empty(alignment.GetVerticalAlignmentsByTwoDucts());
            Assert.Empty(alignment.GetHorizontalAlignmentsByTwoDucts());
        }
    }
}
