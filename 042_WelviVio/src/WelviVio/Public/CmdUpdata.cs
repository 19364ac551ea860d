/*
 * Revit command that runs an update check by passing the Revit window handle to OnUpdate, traces
 * the outcome, and on failure shows the text from GetUpdateLastError through
 * Controls.BelbeTec.Information.
 */
using System;
using System.Diagnostics;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Public
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdUpdata : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            try
            {
                // Main window handle of the current process, which is Revit while the command
                // runs.
                var mainHWnd = Process.GetCurrentProcess().MainWindowHandle;
                Trace.WriteLine("CmdBasicInformation002 检查更新未完成");
                var succeed = global::WelviVio.Public.Encrypt.Program.OnUpdate(mainHWnd);
                Trace.WriteLine("CmdUpdata检查更新：" + succeed.ToString());
                if (false == succeed)
                {
                    Trace.WriteLine("OnUpdate[失败]：" + succeed.ToString());
                    var strMsg = global::WelviVio.Public.Encrypt.Program.GetUpdateLastError();
                    Controls.BelbeTec.Information(strMsg);
                }
            }
            catch (Exception error)
            {
                string aa = error.Message;
                // Rethrowing keeps the original stack trace for Revit.
                throw;
            }
            // Succeeded is returned even when the update check failed.
            return Result.Succeeded;
        }
    }
}
