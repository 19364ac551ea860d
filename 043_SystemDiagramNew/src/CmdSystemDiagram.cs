/*
 * Runs a Revit external command that hands the command data to a SystemDiagramCommand solver and
 * calls its Run method. A BelbeTec message reports the outcome: the solver's error text, the
 * piping system name plus a fixed notice, or an exception's message. In every case the solver then
 * re-enables ribbon items and closes its loading form.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace SystemDiagramNew
{
    /// <summary>
    /// 系统图
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdSystemDiagram : Autodesk.Revit.UI.IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // The UIApplication, UIDocument and Document properties all derive from this value, so
            // reading them before Execute runs throws a NullReferenceException.
            this.CommandData = cmdData;
            SystemDiagramCommands.SystemDiagramCommand solver = new SystemDiagramCommands.SystemDiagramCommand(cmdData);
            try
            {
                if (!solver.Run())
                {
                    WelviVio.Controls.BelbeTec.Show(solver.GetErrorMessage());
                    // A failed Run still returns Succeeded to Revit, after the solver's error text
                    // has been shown.
                    return Autodesk.Revit.UI.Result.Succeeded;
                }
                WelviVio.Controls.BelbeTec.Show(solver.GetPipingSystemInfo().SysName + "是一家提供BIM技术解决方案以及高性价比BIM软件的公司,更多BIM工具请访问公司主页www.welvivio.com.cn");

                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (OperationCanceledException)
            {
                // A cancellation ends the command as Cancelled without showing any message, unlike
                // other exceptions.
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            catch (Exception ex)
            {
                WelviVio.Controls.BelbeTec.Show(ex.Message);
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            finally
            {
                // The finally block runs on success, failure and cancellation alike, so ribbon
                // items come back and the loading form closes even when Run throws.
                solver.EnableRibbonItems();
                solver.CloseLoadingForm();
            }
        }

        /// <summary>
        /// 命令数据
        /// </summary>
        public Autodesk.Revit.UI.ExternalCommandData CommandData { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 元素集
        /// </summary>
        public ElementSet Elements { get; set; }

        /// <summary>
        /// UIApp
        /// </summary>
        public Autodesk.Revit.UI.UIApplication UIApplication { get { return this.CommandData.Application; } }

        /// <summary>
        /// UIDoc
        /// </summary>
        public Autodesk.Revit.UI.UIDocument UIDocument { get { return this.UIApplication.ActiveUIDocument; } }

        /// <summary>
        /// Doc
        /// </summary>
        public Autodesk.Revit.DB.Document Document { get { return this.UIDocument.Document; } }
    }
}
