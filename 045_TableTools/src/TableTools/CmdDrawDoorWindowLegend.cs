/*
 * Three Revit commands for door and window legend tables: drawing a full legend, refreshing legend
 * groups already placed in the active view, and drawing a single legend. Each command attaches a
 * failure handler to the application's FailuresProcessing event and then hands the work to a
 * TableInterface routine. The first two pass a cached Revit main-window handle for dialogs. The
 * refresh command first collects the groups in the active view that carry the legend marker. Each
 * handler deletes warnings from one named transaction and asks Revit to commit.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ExtensibleStorageData;
using ZalreNor.WinForm;
using TableTools.DataDefine;
using TableTools.Forms;

namespace TableTools
{
    /// <summary>
    ///     绘制门窗图例表格
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdDrawDoorWindowLegend : HYCommandManual
    {
        /// <summary>
        /// Main Revit window handle, created on the first run and kept for later runs in this
        /// process, used as the owner for dialogs opened by the draw routine.
        /// </summary>
        public static WindowHandle _hWndRevit;

        /// <summary>
        ///     Impl
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {

            // The handle is built only once; later runs reuse the same wrapper.
            if (_hWndRevit == null)
            {
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }

            // FailuresProcessing is raised for transactions committed anywhere in the application,
            // not only this command's, so the handler checks the transaction name before changing
            // anything.
            cmdData.Application.Application.FailuresProcessing += OnFailuresProcessing;

            return TableInterface.DrawDoorWindowLegend(cmdData, _hWndRevit, ref message);
        }

        /// <summary>
        /// For a transaction named ImportGroup, deletes every warning and asks Revit to go on with
        /// the commit. Errors stay in place, and any other transaction is passed on unchanged.
        /// </summary>
        void OnFailuresProcessing(object o, FailuresProcessingEventArgs data)
        {
            FailuresAccessor Failures = data.GetFailuresAccessor();
            string transactionName = Failures.GetTransactionName();
            IList<FailureMessageAccessor> failList = Failures.GetFailureMessages();
            // With no failures there is nothing to resolve, so processing simply continues.
            if (failList.Count == 0)
            {
                data.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            if (transactionName.Equals("ImportGroup"))
            {
                foreach (FailureMessageAccessor item in failList)
                {
                    if (item.GetSeverity() == FailureSeverity.Warning)
                        Failures.DeleteWarning(item);
                }
                // After the warnings are deleted, ProceedWithCommit asks Revit to finish
                // committing rather than show the warning dialog.
                data.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
            }
            else
            {
                // Failures from any other transaction are left for Revit's normal handling.
                data.SetProcessingResult(FailureProcessingResult.Continue);
            }


        }
    }
    /// <summary>
    ///     刷新门窗图例表格
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdRefreshDoorWindowLegend : HYCommandManual
    {
        /// <summary>
        /// Cached main Revit window handle for this command, kept separately from the one used by
        /// the draw command.
        /// </summary>
        public static WindowHandle _hWndRevit;
        /// <summary>
        /// Set to the active document at the start of each run, before the groups are collected.
        /// </summary>
        static Document doc;

        /// <summary>
        ///     Impl
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            List<Group> groups = new List<Group>();
            doc = cmdData.Application.ActiveUIDocument.Document;
            if (_hWndRevit == null)
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            var hasGroup = false;
            // Passing the active view's id limits the collector to elements visible in that view,
            // so only groups shown there can be refreshed.
            var collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            foreach (Group group in collector.OfClass(typeof(Group)).ToElements())
            {
                // A group is kept only if the value stored under this key is a bool; the value
                // itself is not checked, so a stored false still counts.
                var objSchema = SchemaStorage.ReadElementValue(doc, group, Constant_TABLE.ModelGroupHasHyLibData);
                if (objSchema != null && objSchema is bool)
                {
                    hasGroup = true;
                    groups.Add(group);
                }
            }
            //没有图例组
            if (!hasGroup)
            {
                // With no marked group, the command shows a notice and fails before the failure
                // handler is attached, so nothing is changed.
                WelviVio.Controls.BelbeTec.Show("没有可刷新的图例组");
                return Result.Failed;
            }
            // The handler is attached only after at least one legend group has been found.
            cmdData.Application.Application.FailuresProcessing += OnFailuresProcessing;

            // The collected groups are passed on, so the refresh routine works only on those
            // marked groups.
            return TableInterface.RefreshDoorWindowLegend(cmdData, _hWndRevit, groups, ref message);
        }

        void OnFailuresProcessing(object o, FailuresProcessingEventArgs data)
        {
            FailuresAccessor Failures = data.GetFailuresAccessor();
            string transactionName = Failures.GetTransactionName();
            IList<FailureMessageAccessor> failList = Failures.GetFailureMessages();
            if (failList.Count == 0)
            {
                data.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            // Works like the draw command's handler, but acts only on the transaction with this
            // refresh name, so its name must match the one the refresh routine commits.
            if (transactionName.Equals("刷新当前视图范围内的所有组"))
            {
                foreach (FailureMessageAccessor item in failList)
                {
                    if (item.GetSeverity() == FailureSeverity.Warning)
                        Failures.DeleteWarning(item);
                }
                data.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
            }
            else
            {
                data.SetProcessingResult(FailureProcessingResult.Continue);
            }


        }
    }

    /// <summary>
    ///     绘制单个门窗图例表格
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdDrawSingleDoorWindowLegend : HYCommandManual
    {
        /// <summary>
        ///     Impl
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // No window handle is passed here; the single-legend routine gets only the command
            // data and the message.
            cmdData.Application.Application.FailuresProcessing += OnFailuresProcessing;

            return TableInterface.DrawSingleDoorWindowLegend(cmdData, ref message);
        }

        void OnFailuresProcessing(object o, FailuresProcessingEventArgs data)
        {
            FailuresAccessor failures = data.GetFailuresAccessor();
            string transactionName = failures.GetTransactionName();
            IList<FailureMessageAccessor> failList = failures.GetFailureMessages();
            if (failList.Count == 0)
            {
                data.SetProcessingResult(FailureProcessingResult.Continue);
                return;
            }

            // Only the transaction with this name has its warnings deleted and is committed; any
            // other transaction continues unchanged.
            if (transactionName.Equals("打散"))
            {
                foreach (FailureMessageAccessor item in failList)
                {
                    if (item.GetSeverity() == FailureSeverity.Warning)
                        failures.DeleteWarning(item);
                }

                data.SetProcessingResult(FailureProcessingResult.ProceedWithCommit);
            }
            else
            {
                data.SetProcessingResult(FailureProcessingResult.Continue);
            }
        }
    }
}
