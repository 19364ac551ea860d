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
    }
}
