using System;
using System.IO;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 011 (WelviVio.HVAC): the commands through the host on tests/models/hvac011-mep.xml (pipes crossing, parallel
    /// ducts, a conduit, a cable tray and a wall on a floor plan); picks stand for the clicks, an empty queue is Esc, and
    /// the host closes each dialog unanswered.
    /// </summary>
    public class HVAC011Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac011-mep.xml");

        private static int Count(string output, string text) => output.Split(new[] { text }, StringSplitOptions.None).Length - 1;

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
            Assert.DoesNotContain("[Pick]", output);
        }

        /// <summary>Two ducts picked: the way they line up is shown in a message; nothing is changed.</summary>
        [Fact]
        public void DuctAlignModelShowsHowTwoDuctsLineUp()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.DuctAlignModel", Model, "<picks><pick ids=\"111\"/><pick ids=\"112\"/></picks>");
            Assert.Equal(2, Count(output, "[Pick]"));
            Assert.Contains("MessageBoxForm) closed by the host", output);
            Assert.Contains("command WelviVio.HVAC.DuctAlignModel: Succeeded", output);
            Assert.Contains("  Duct: 2", output);
        }

        /// <summary>
        /// The raise/lower and offset commands open 030's raise/lower form first; closed unanswered, they ask for no
        /// pick and change nothing (the form, given no window, sends its closing Esc to Revit's).
        /// </summary>
        [Theory]
        [InlineData("WelviVio.HVAC.PipingSJAndPYNew")]
        [InlineData("WelviVio.HVAC.DuctSJAndPYNew")]
        [InlineData("WelviVio.HVAC.ConduitSJAndPYNew")]
        [InlineData("WelviVio.HVAC.CableTraySJAndPYNew")]
        [InlineData("WelviVio.HVAC.PipingSJAndPYALL")]
        public void RaiseLowerCommandEndsWhenItsFormIsClosed(string command)
        {
            string output = StartTests.RunThroughHost(command, Model, "<picks><pick ids=\"101\"/></picks>");
            Assert.Contains("(WelviVio.HVAC.FormRoundBeamUseHand) closed by the host", output);
            Assert.DoesNotContain("[Pick]", output);
            Assert.Contains("command " + command + ": Succeeded", output);
            Assert.Contains("  Pipe: 3", output);
        }

        /// <summary>
        /// The two crossing pipes boxed: the bend-around form opens for them; closed unanswered, the next box is Esc
        /// and nothing is changed.
        /// </summary>
        [Fact]
        public void AutoRoundBeamAsksHowToBendAroundTheCrossingPipe()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.AutoRoundBeam", Model, "<picks><pick ids=\"101 102\"/></picks>");
            Assert.Equal(2, Count(output, "[Pick]"));
            Assert.Contains("(WelviVio.HVAC.FormAutoRoungBeam) closed by the host", output);
            Assert.Contains("command WelviVio.HVAC.AutoRoundBeam: Succeeded", output);
            Assert.Contains("  Pipe: 3", output);
        }

        /// <summary>Two crossing pipes (or the conduit and pipe 102) boxed: the jog fails (its mode is a hidden string), and its rollback leaves the run as it was, the piece its split made gone too.</summary>
        [Theory]
        [InlineData("101 102", "Pipe")]
        [InlineData("121 102", "Conduit")]
        public void DirectAutoRoundBeamLeavesTheRunAsItWasWhenTheJogFails(string ids, string kind)
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.DirectAutoRoundBeam", Model, "<picks><pick ids=\"" + ids + "\"/></picks>");
            Assert.Contains("command WelviVio.HVAC.DirectAutoRoundBeam: Succeeded", output);
            Assert.DoesNotContain("changed " + kind, output);
            Assert.DoesNotContain("added " + kind, output);
        }

        /// <summary>Its length form shown unowned beside the picks; one pipe picked alone is refused with a message.</summary>
        [Fact]
        public void DirectAutoRoundBeamRefusesASinglePipe()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.DirectAutoRoundBeam", Model, "<picks><pick ids=\"101\"/></picks>");
            Assert.Contains("(WelviVio.HVAC.FormAllLineLength) closed by the host", output);
            Assert.Contains("MessageBoxForm) closed by the host", output);
            Assert.Contains("command WelviVio.HVAC.DirectAutoRoundBeam: Succeeded", output);
            Assert.Contains("  Pipe: 3", output);
        }
    }
}
