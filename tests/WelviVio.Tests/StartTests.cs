/*
 * Drives the add-in the way Revit does. The example host loads it from its manifest, runs commands
 * and shuts it down, and the tests check the printed log. Other tests check the menu data against
 * the built assemblies, the one-based discipline bit, and how the ribbon parses menu files,
 * including bad ones. RunThroughHost is shared with the system diagram tests.
 */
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
        /// <summary>
        /// This is the folder of the built add-in assembly. The menu's DLL names are resolved
        /// against it.
        /// </summary>
        internal static readonly string BinDir = Path.GetDirectoryName(typeof(WelviVio.Public.Application).Assembly.Location);
        /// <summary>
        /// The manifest is expected one folder above the build output.
        /// </summary>
        internal static readonly string Manifest = Path.Combine(Path.GetDirectoryName(BinDir), "WelviVio.addin");

        /// <summary>
        /// Runs commands (names split by spaces, in one session) through the example host on a model (its picks
        /// replaced when given), with what it prints and shows; dialogs are closed by the host, or answered by the button given.
        /// </summary>
        internal static string RunThroughHost(string command, string model, string picks = null, System.Windows.Forms.DialogResult button = System.Windows.Forms.DialogResult.None)
        {
            // Copies the model to a temp file with its whole <picks> section replaced by the given
            // text, so the original model is left unchanged.
            if (picks != null)
            {
                string text = File.ReadAllText(model);
                int start = text.IndexOf("<picks>"), end = text.IndexOf("</picks>") + "</picks>".Length;
                model = Path.Combine(Path.GetTempPath(), "model-" + Guid.NewGuid().ToString("N") + ".xml");
                File.WriteAllText(model, text.Substring(0, start) + picks + text.Substring(end));
            }
            var host = new RevitHost.AddInHost { CloseDialogsAfter = 500, DialogButton = button };
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output is redirected into the same writer as the host's log so that what
            // commands print can be asserted. The finally block restores it even if a command
            // throws.
            Console.SetOut(output);
            try
            {
                host.Start(Manifest, output);
                // The commands run in order within one host session, between Start and Shutdown. A
                // later command therefore sees what an earlier one left, such as a used-up pick
                // queue.
                foreach (string name in command.Split(' ')) host.RunCommand(name, model, output);
                host.Shutdown(output);
            }
            finally
            {
                Console.SetOut(console);
                // The host's process ends here, closing what a command left open (a modeless window): so do the tests.
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList()) form.Dispose();
            }
            return output.ToString();
        }

        [Fact]
        public void OnStartupThroughTheHostReturnsItsResult()
        {
            var host = new RevitHost.AddInHost();
            var output = new StringWriter();
            host.Start(Manifest, output);
            host.Shutdown(output);
            Assert.Contains("OnStartup WelviVio.Public.Application: Succeeded", output.ToString());
            // The tabs come from OnStartup building the ribbon.
            Assert.NotEmpty(UIControlledApplication.Tabs);
            Assert.Contains("OnShutdown WelviVio.Public.Application: Succeeded", output.ToString());
        }

        [Fact]
        public void CmdUpdataReportsTheFailedUpdateCheckAndSucceeds()
        {
            var host = new RevitHost.AddInHost { CloseDialogsAfter = 500 };
            var output = new StringWriter();
            host.Start(Manifest, output);
            // No model is given, so the command runs without a document.
            var result = host.RunCommand("CmdUpdata", null, output);
            host.Shutdown(output);
            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("MessageBoxForm) closed by the host", output.ToString());
        }

        [Fact]
        public void EveryCommandInTheMenuDataIsAnExternalCommandOfTheAddIn()
        {
            // Called with no arguments, this reads the add-in's own configured menu data.
            var menu = new WelviVio.Public.Application().GetHYMenuInfos();
            var commands = menu.TableInofList.SelectMany(t => t.CommandInfoList).ToList();
            Assert.NotEmpty(commands);
            foreach (var command in commands)
            {
                // The add-in, or 012's duct joins beside it (WelviVioHVACDuct.dll).
                string dll = Path.GetFileName(command.DllName.Replace('\\', '/'));
                Assert.Contains(dll, new[] { "WelviVio.dll", "WelviVioHVACDuct.dll" });
                var type = System.Reflection.Assembly.LoadFrom(Path.Combine(BinDir, dll)).GetType(command.ClassName);
                Assert.True(type != null, command.ClassName + " is not in the add-in");
                Assert.True(typeof(IExternalCommand).IsAssignableFrom(type), command.ClassName + " is no IExternalCommand");
            }
        }
    
        [Fact]
        public void DisciplineIsAOneBasedBitOfTheConfiguredValue()
        {
            // 5 is binary 101. With bits numbered from 1, bit 3 (value 4) and bit 1 (value 1) are
            // set, and bit 2 (value 2) is clear.
            Assert.True(WelviVio.Public.Application.HasDiscipline(5, 3));
            Assert.True(WelviVio.Public.Application.HasDiscipline(5, 1));
            Assert.False(WelviVio.Public.Application.HasDiscipline(5, 2));
            // Bit 0 does not exist in one-based numbering, so this is false even though -1 has
            // every bit set.
            Assert.False(WelviVio.Public.Application.HasDiscipline(-1, 0));
        }

        [Fact]
        public void MenuDataListsButtonsOfPanelsSplitsAndStacksAndSkipsBadFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "menu" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string good = Path.Combine(dir, "good.xml"), bad = Path.Combine(dir, "bad.xml");
            // This is truncated XML. It is parsed first and must be skipped without stopping the
            // later files.
            File.WriteAllText(bad, "<Root><Tab>");
            File.WriteAllText(good, @"<Root><Tab><Panel name='P'>
  <WelviVioButton name='a' class='A.dll' assembly='N.A' />
  <SplitButton name='s'><WelviVioButton name='b' class='A.dll' assembly='N.B' /><textBox name='t' /></SplitButton>
  <StackedControl name='k'><WelviVioButton name='c' class='A.dll' assembly='N.C' /><ComboBox name='x' /></StackedControl>
  <textBox name='u' />
</Panel></Tab></Root>");
            // The list of files holds a bad file, a missing file and a good file. Only the good
            // file's single tab should come back.
            var menu = new WelviVio.Public.Ribbon().GetHYMenuInfos(new[] { bad, Path.Combine(dir, "missing.xml"), good }, "bin", "res");
            var commands = menu.TableInofList.Single().CommandInfoList;
            // The split's text box t is listed, but the stacked combo box x and the panel-level
            // text box u are not.
            Assert.Equal(new[] { "a", "b", "t", "c" }, commands.Select(c => c.CmdName));
            Assert.Equal("N.B", commands[1].ClassName);
            // The class attribute holds the DLL, which is joined to the bin folder. The assembly
            // attribute becomes ClassName.
            Assert.Equal("bin\\A.dll", commands[0].DllName);
            // A button inside a stacked control takes the control's name as its panel name.
            Assert.Equal("k", commands[3].PanelName);
        }
    }
}
