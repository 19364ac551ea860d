using System.IO;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 011 (WelviVio.HVAC): the commands through the host on tests/models/hvac011-mep.xml (pipes crossing, parallel
    /// ducts, a conduit, a cable tray and a wall on a floor plan).
    /// </summary>
    public class HVAC011Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac011-mep.xml");

        /// <summary>
        /// The seven commands that check their licence first (EMIAutorizeCheck.IsEmiAuthorizeOk, whose code shows WPF
        /// message boxes): under Mono each stops there, before it shows a form or asks for a pick.
        /// </summary>
        [Theory]
        [InlineData("WelviVio.HVAC.AutoRoundBeamSpider")]
        [InlineData("WelviVio.HVAC.BranchUpHillCommand")]
        [InlineData("WelviVio.HVAC.BreakPipe")]
        [InlineData("WelviVio.HVAC.DuctAlignmentAndRoungBeam")]
        [InlineData("WelviVio.HVAC.OrderPipesBySpacingSpider")]
        [InlineData("WelviVio.HVAC.PipeAlign")]
        [InlineData("WelviVio.HVAC.PipingSJAndPYALLSpider")]
        public void LicensedCommandStopsAtItsLicenceCheck(string command)
        {
            string output = StartTests.RunThroughHost(command, Model, "<picks><pick ids=\"101\"/></picks>");
            Assert.Contains("command " + command + " stopped", output);
            Assert.Contains("WPF does not run under Mono", output);
            Assert.DoesNotContain("closed by the host", output);
            Assert.DoesNotContain("[Pick]", output);
        }
    }
}
