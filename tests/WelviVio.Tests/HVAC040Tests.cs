using System.IO;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// 040_WelviVioHVAC: its commands through the host on a riser and a horizontal pipe.
    /// </summary>
    public class HVAC040Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac040-riser.xml");

        [Fact]
        public void HengLiXiuJianCutsRiserAndPipeBackToTheirMeetingAndJoinsThemByAnElbow()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HengLiXiuJian", Model);
            Assert.Contains("HengLiXiuJian: Succeeded", output);
            Assert.Contains("Pipe: 2", output);
            Assert.Contains("FamilyInstance: 1", output);
        }

        [Fact]
        public void HengLianLiPipeNewSplitsTheRiserAndJoinsTheBranchByATee()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HengLianLiPipeNew", Model);
            Assert.Contains("HengLianLiPipeNew: Succeeded", output);
            // The riser in two where the branch meets it, and the tee type the window names.
            Assert.Contains("Pipe: 3", output);
            Assert.Contains("FamilyInstance: 1", output);
        }

        [Fact]
        public void HengLiXiuJianSpiderStopsAtItsLicenceCheck()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HengLiXiuJianSpider", Model);
            // Refused (Failed), or stopped by the check's WPF message box under Mono; nothing joined.
            Assert.Matches("HengLiXiuJianSpider( stopped|: Failed)", output);
            Assert.DoesNotContain("FamilyInstance", output);
        }
    

        [Fact]
        public void PumpValveSetOpensThePumpValveSettings()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.PumpValveSet", Model);
            Assert.Contains("(WelviVio.HVAC.PumpCoilSettingForm) closed by the host", output);
            Assert.Contains("PumpValveSet: Succeeded", output);
        }

        [Fact]
        public void CmdMachiningCountStopsAtItsLicenceCheck()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.Prefab.MachiningCount.CmdMachiningCount", Model);
            Assert.Matches("CmdMachiningCount( stopped|: Failed)", output);
        }
    }
}
