/*
 * Revit command that finds the loaded AutoSaveApp, shows AutoSaveForm and, on OK, passes the
 * chosen settings to that app. The form has already written them to its XML file while closing, so
 * this command only updates the running app.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MelsaNor
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdAutoSave : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            try
            {
                if (cmdData == null)
                {
                    throw new ArgumentNullException();
                }

                var myApp = (AutoSaveApp) null;

                // Each loaded application is cast to AutoSaveApp. A cast that does not match
                // throws, the exception is caught, and the loop moves on to the next application.
                var revitApps = cmdData.Application.LoadedApplications;

                for (var i = 0; i < revitApps.Size; ++i)
                {
                    var revitApp = revitApps[i];

                    try
                    {
                        var myRevitApp = (AutoSaveApp) revitApp;
                        if (myRevitApp != null)
                        {
                            myApp = myRevitApp;
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        var result = e.Message;
                    }
                }

                if (myApp == null)
                {
                    // Without a loaded AutoSaveApp the settings cannot be applied, so the command
                    // fails and returns this message.
                    msg = "未加载自定义应用程序，请重新启动软件并重试！";
                    return Result.Failed;
                }

                var form = new AutoSaveForm();

                if (form.ShowDialog() == DialogResult.OK)
                {
                    var autoSave = form.AutoSave;
                    // Interval is already in milliseconds, e.g. 30 minutes gives 1800000.
                    var interval = form.Interval;
                    var fileCount = form.FileCount;

                    myApp.SetAutoSaveMark(autoSave);

                    myApp.SetTimerInterval(interval);

                    myApp.SetFileCount(fileCount);
                }

                // The command also returns Succeeded when the dialog is cancelled.
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                msg = e.Message;
                return Result.Failed;
            }
        }
    }
}
