using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.UI;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>The start: Revit loads the add-in through its manifest and calls OnStartup.</summary>
    public class StartTests
    {
        internal static readonly string BinDir = Path.GetDirectoryName(typeof(WelviVio.Public.Application).Assembly.Location);
        internal static readonly string Manifest = Path.Combine(Path.GetDirectoryName(BinDir), "WelviVio.addin");

        [Fact]
        public void OnStartupThroughTheHostReturnsItsResult()
        {
            var host = new RevitHost.AddInHost();
            var output = new StringWriter();
            host.Start(Manifest, output);
            host.Shutdown(output);
            Assert.Contains("OnStartup WelviVio.Public.Application: ", output.ToString());
            Assert.Contains("OnShutdown WelviVio.Public.Application: Succeeded", output.ToString());
        }

        [Fact]
        public void CmdUpdataReportsTheFailedUpdateCheckAndSucceeds()
        {
            var host = new RevitHost.AddInHost { CloseDialogsAfter = 500 };
            var output = new StringWriter();
            host.Start(Manifest, output);
            var result = host.RunCommand("CmdUpdata", null, output);
            host.Shutdown(output);
            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("MessageBoxForm) closed by the host", output.ToString());
        }

        [Fact]
        public void EveryCommandInTheMenuDataIsAnExternalCommandOfTheAddIn()
        {
            var menu = new WelviVio.Public.Application().GetHYMenuInfos();
            var commands = menu.TableInofList.SelectMany(t => t.CommandInfoList).ToList();
            Assert.NotEmpty(commands);
            var assembly = typeof(WelviVio.Public.Application).Assembly;
            foreach (var command in commands)
            {
                Assert.EndsWith("WelviVio.dll", command.DllName);
                var type = assembly.GetType(command.ClassName);
                Assert.True(type != null, command.ClassName + " is not in the add-in");
                Assert.True(typeof(IExternalCommand).IsAssignableFrom(type), command.ClassName + " is no IExternalCommand");
            }
        }
    }
}
