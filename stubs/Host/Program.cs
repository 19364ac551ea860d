// The example host: stands in for Revit in starting the add-in. It reads the .addin manifest,
// loads the add-in, calls OnStartup, prints the ribbon the add-in registered, runs the commands
// named on its command line on the model file it is given, then calls OnShutdown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.UI;

namespace RevitHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: RevitHost <manifest.addin> [--model <model.xml>] [--command <CommandClass>]... [--close-dialogs <ms>] [--dialog-button OK]");
                return 2;
            }
            string manifest = Path.GetFullPath(args[0]);
            string model = null;
            var commands = new List<string>();
            int closeDialogsAfter = 0;
            var dialogButton = System.Windows.Forms.DialogResult.None;
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--model") model = args[i + 1];
                else if (args[i] == "--command") commands.Add(args[i + 1]);
                else if (args[i] == "--close-dialogs") closeDialogsAfter = int.Parse(args[i + 1]);
                else if (args[i] == "--dialog-button") dialogButton = (System.Windows.Forms.DialogResult)Enum.Parse(typeof(System.Windows.Forms.DialogResult), args[i + 1]);
            }

            var host = new AddInHost { CloseDialogsAfter = closeDialogsAfter, DialogButton = dialogButton };
            var applications = host.Start(manifest, Console.Out);
            int failed = 0;
            foreach (var command in commands)
            {
                var result = host.RunCommand(command, model, Console.Out);
                if (result != Result.Succeeded && result != Result.Cancelled) failed++;
            }
            host.Shutdown(Console.Out);
            // Revit's process ends here even when an add-in leaves a window open (such as a jig's
            // overlay); under Mono an open form keeps the process running, so the host exits.
            int exitCode = applications == 0 ? 1 : failed;
            Environment.Exit(exitCode);
            return exitCode;
        }
    }

    /// <summary>What Revit does with an add-in: load it, start it, run its commands, shut it down.</summary>
    public class AddInHost
    {
        private readonly List<IExternalApplication> applications = new List<IExternalApplication>();
        private readonly List<Assembly> assemblies = new List<Assembly>();
        public UIControlledApplication ControlledApplication { get; } = new UIControlledApplication();

        /// <summary>When above zero, a dialog a command opens is closed after this many milliseconds, as a user would.</summary>
        public int CloseDialogsAfter { get; set; }

        /// <summary>Loads each application the manifest names and calls its OnStartup; returns how many started.</summary>
        public int Start(string manifest, TextWriter output)
        {
            int started = 0;
            var root = XElement.Load(manifest);
            foreach (var addIn in root.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Application"))
            {
                string assemblyPath = Path.Combine(Path.GetDirectoryName(manifest), ((string)addIn.Element("Assembly")).Replace('\\', '/'));
                string className = (string)addIn.Element("FullClassName");
                var assembly = Assembly.LoadFrom(assemblyPath);
                assemblies.Add(assembly);
                var application = (IExternalApplication)Activator.CreateInstance(assembly.GetType(className, true));
                applications.Add(application);
                Result result;
                try
                {
                    result = application.OnStartup(ControlledApplication);
                }
                catch (Exception ex)
                {
                    output.WriteLine("OnStartup of " + className + " stopped: " + Describe(ex));
                    continue;
                }
                output.WriteLine("OnStartup " + className + ": " + result);
                if (result != Result.Succeeded) continue;
                UIControlledApplication.ExternalApplications.Add(application);
                started++;
            }
            PrintRibbon(output);
            if (Type.GetType("System.Windows.Media.Imaging.BitmapImage, PresentationCore") == null)
                output.WriteLine("WPF (PresentationCore) does not run under Mono: ribbon code that makes button images stopped there, so the panels and buttons it would add are missing above");
            return started;
        }

        public static void PrintRibbon(TextWriter output)
        {
            foreach (var tab in UIControlledApplication.Tabs)
            {
                output.WriteLine("tab \"" + tab.Key + "\"");
                foreach (var panel in tab.Value)
                {
                    output.WriteLine("  panel \"" + panel.Name + "\"");
                    foreach (var item in panel.GetItems())
                    {
                        output.WriteLine("    " + item);
                        if (item is SplitButton split)
                            foreach (var button in split.GetItems()) output.WriteLine("      " + button);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a command class: "Other.dll:Full.Class.Name" takes it from that assembly beside the add-in, as a menu
        /// button whose class attribute names another DLL runs it; else by its full or short name in the loaded add-ins.
        /// </summary>
        public Type FindCommand(string name)
        {
            int dll = name.IndexOf(".dll:", StringComparison.OrdinalIgnoreCase);
            if (dll > 0 && assemblies.Count > 0)
                return Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(assemblies[0].Location), name.Substring(0, dll + 4))).GetType(name.Substring(dll + 5));
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
                var type = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
                if (type != null) return type;
            }
            return null;
        }

        private ExternalCommandData session;
        private string sessionModel;

        /// <summary>Runs a command; the commands of one run share one document and one pick queue, as in one Revit session.</summary>
        public Result RunCommand(string name, string model, TextWriter output)
        {
            var type = FindCommand(name);
            if (type == null || !typeof(IExternalCommand).IsAssignableFrom(type))
            {
                output.WriteLine("command " + name + ": no such IExternalCommand");
                return Result.Failed;
            }
            if (session == null || sessionModel != model)
            {
                session = CommandDataFactory.Create(model);
                sessionModel = model;
            }
            var commandData = session;
            var before = CommandDataFactory.Snapshot(commandData);
            string message = string.Empty;
            var elements = new Autodesk.Revit.DB.ElementSet();
            Result result;
            var timer = new System.Windows.Forms.Timer { Interval = Math.Max(CloseDialogsAfter, 1) };
            var answered = new Dictionary<System.Windows.Forms.Form, int>();
            var pending = new HashSet<System.Windows.Forms.Form>();
            timer.Tick += (sender, e) =>
            {
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                {
                    if (!pending.Add(form)) continue;
                    answered.TryGetValue(form, out int times);
                    answered[form] = times + 1;
                    // Answered after the tick returns, so a message box the answer opens is answered at a later tick;
                    // a dialog its button leaves open (a field it refuses) is closed at the next.
                    // An exception in a handler the answer runs opens Windows Forms' exception dialog, as a click does on Windows
                    // (Mono, not interactive, would print it and close every form).
                    form.BeginInvoke((Action)(() =>
                    {
                        try { Answer(form, times > 0, output); }
                        catch (Exception ex) { new System.Windows.Forms.ThreadExceptionDialog(ex).ShowDialog(); }
                        pending.Remove(form);
                    }));
                }
            };
            if (CloseDialogsAfter > 0) timer.Start();
            try
            {
                var command = (IExternalCommand)Activator.CreateInstance(type);
                result = command.Execute(commandData, ref message, elements);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // As Revit: Esc the command leaves uncaught cancels it.
                result = Result.Cancelled;
            }
            catch (Exception ex)
            {
                output.WriteLine("command " + type.FullName + " stopped: " + Describe(ex));
                timer.Dispose();
                return Result.Failed;
            }
            output.WriteLine("command " + type.FullName + ": " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
            // As Revit when idle: Idling is raised after the command and while the windows it left open are (answered as any
            // dialog; one still open after its third answer is left).
            try
            {
                do
                {
                    System.Windows.Forms.Application.DoEvents();
                    commandData.Application.RaiseIdling();
                    ControlledApplication.RaiseIdling(commandData.Application);
                    System.Threading.Thread.Sleep(10);
                }
                while (System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Any(f => f.Visible && !(answered.TryGetValue(f, out int times) && times > 2)));
            }
            catch (Exception ex)
            {
                output.WriteLine("Idling stopped: " + Describe(ex));
            }
            timer.Dispose();
            CommandDataFactory.PrintDocument(commandData, before, output);
            return result;
        }

        /// <summary>When set, a dialog is answered with the visible, enabled button a user presses for this result (for OK its accept
        /// button or the one reading 确定/OK, else one of that result; the first in tab order), as a user would; else it is closed.</summary>
        public System.Windows.Forms.DialogResult DialogButton { get; set; }

        private void Answer(System.Windows.Forms.Form form, bool again, TextWriter output)
        {
            if (form.IsDisposed) return;
            var buttons = Controls(form).OfType<System.Windows.Forms.Button>().Where(b => b.Visible && b.Enabled).OrderBy(b => b.TabIndex).ToList();
            var button = DialogButton == System.Windows.Forms.DialogResult.None || again ? null
                : (DialogButton == System.Windows.Forms.DialogResult.OK ? buttons.FirstOrDefault(b => b == form.AcceptButton) ?? buttons.FirstOrDefault(b => b.Text == "确定" || b.Text == "OK") : null)
                  ?? buttons.FirstOrDefault(b => b.DialogResult == DialogButton);
            output.WriteLine("dialog \"" + form.Text + "\" (" + form.GetType().FullName + ") " + (button != null ? "answered " + DialogButton : "closed")
                + (button == null && DialogButton != System.Windows.Forms.DialogResult.None && !again ? " (no visible, enabled " + DialogButton + " button)" : "") + " by the host" + MessageText(form));
            if (button != null) button.PerformClick();
            // A modal dialog ends as by its Cancel button (no validation of its fields), another form is closed.
            else if (form.Modal) form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            else form.Close();
        }

        private static IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent) =>
            parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        /// <summary>A message box's text, or the exception an exception dialog tells of (Mono's forms keep them in fields of their own).</summary>
        private static string MessageText(System.Windows.Forms.Form form)
        {
            var field = form.GetType().GetField(form is System.Windows.Forms.ThreadExceptionDialog ? "e" : "msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            var value = field?.GetValue(form);
            return field == null ? "" : ": " + (value is Exception ex ? Describe(ex) : value);
        }

        public void Shutdown(TextWriter output)
        {
            foreach (var application in applications)
            {
                try
                {
                    output.WriteLine("OnShutdown " + application.GetType().FullName + ": " + application.OnShutdown(ControlledApplication));
                }
                catch (Exception ex)
                {
                    output.WriteLine("OnShutdown of " + application.GetType().FullName + " stopped: " + Describe(ex));
                }
            }
        }

        /// <summary>Names the innermost cause; WPF, which Mono lacks, is reported as such.</summary>
        public static string Describe(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is TypeInitializationException) && ex.InnerException != null) ex = ex.InnerException;
            string text = ex.GetType().Name + ": " + ex.Message;
            if (text.Contains("PresentationCore") || text.Contains("PresentationFramework") || text.Contains("System.Windows.Media"))
                text += " (WPF does not run under Mono)";
            return text;
        }
    }
}
