using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelviVio.HVAC;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 008 (WelviVio.HVAC marks): its four commands on tests/models/hvac008-pipes.xml, and how the
    /// quick-locate marks split a section at its boundaries.
    /// </summary>
    public class HVAC008Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac008-pipes.xml");

        [Theory]
        [InlineData("CmdMultipePipeDim")]
        [InlineData("CmdQuickLocate")]
        [InlineData("PipeDiameterMark")]
        [InlineData("PipeIndepententTag")]
        public void MarkCommandStopsAtItsLicenceCheck(string command)
        {
            string output = StartTests.RunThroughHost(command, Model);
            // The check's code shows WPF message boxes, so under Mono the command stops there.
            Assert.Contains("command WelviVio.HVAC." + command + " stopped", output);
            Assert.Contains("WPF does not run under Mono", output);
        }

        [Fact]
        public void QuickLocateSectionsSplitAtBoundariesWhichEndOneRunAndStartTheNext()
        {
            OperatorType[] types = { OperatorType.Axis, OperatorType.Pipe, OperatorType.Pipe, OperatorType.Grid, OperatorType.Duct };
            List<SectionDimData> datas = types.Select(t => new SectionDimData { Type = t }).ToList();
            // SectionDimHelper is internal to the add-in.
            var split = typeof(SectionDimData).Assembly.GetType("SectionDimensioning.SectionDimHelper").GetMethod("SplitSectionsByBoundary");
            var runs = (List<List<SectionDimData>>)split.Invoke(null, new object[] { datas });
            Assert.Equal(new[] { "Axis Pipe Pipe Grid", "Grid Duct" }, runs.Select(r => string.Join(" ", r.Select(d => d.Type))));
            Assert.Empty((List<List<SectionDimData>>)split.Invoke(null, new object[] { datas.Take(1).ToList() }));
        }
    }
}
