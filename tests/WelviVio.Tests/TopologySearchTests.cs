using System.IO;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>046_TopologySearch: its three test commands on four walls in a square, through the host.</summary>
    public class TopologySearchTests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "topologysearch-square.xml");

        [Theory]
        // The walls' centre loop offset by the form's 100 mm, outwards.
        [InlineData("CmdTestLoopOffset", "(-100, -100, 0) - (6100, -100, 0)")]
        // The walls' inner faces, each its wall's full length.
        [InlineData("CmdTestGetCells", "(0, 100, 0) - (6000, 100, 0)")]
        // The cells' loop along the walls' centre lines.
        [InlineData("CmdTestGetSplitCurveWithOutsetFloor", "(0, 0, 0) - (6000, 0, 0)")]
        public void EachTestCommandDrawsItsFourLinesRoundTheSquare(string command, string firstLine)
        {
            string output = StartTests.RunThroughHost(command, Model, button: System.Windows.Forms.DialogResult.OK);
            Assert.Contains("TopologySearch." + command + ": Succeeded", output);
            Assert.Contains("added DetailLine 100000 " + firstLine, output);
            Assert.Contains("added DetailLine 100003", output);
        }

        private static readonly string LModel = Path.Combine(Path.GetDirectoryName(Model), "topologysearch-l.xml");

        /// <summary>An L whose east wall is drawn in two pieces: the loop offset runs round the whole L (it was cut off at the joint).</summary>
        [Fact]
        public void CmdTestLoopOffsetGoesRoundAnLWithAWallInTwoPieces()
        {
            string output = StartTests.RunThroughHost("CmdTestLoopOffset", LModel, button: System.Windows.Forms.DialogResult.OK);
            Assert.Contains("added DetailLine 100001 (8100, -100, 0) - (8100, 4100, 0)", output);
        }

        /// <summary>The L cut in two by a wall meeting the inner corner in line with another: a loop round each cell (the second was lost there).</summary>
        [Fact]
        public void CmdTestGetSplitCurveWithOutsetFloorFindsBothCellsOfTheCutL()
        {
            string output = StartTests.RunThroughHost("CmdTestGetSplitCurveWithOutsetFloor", LModel);
            Assert.Contains("added DetailLine 100008 (0, 8000, 0) - (0, 4000, 0)", output);
        }
    }
}
