/*
 * Revit command that places slope tags in a 3D view, one per pass of a loop. It checks the
 * licence, loads the shared parameters, calls SetActiveDocAllLoadedTags and requires the 3D view
 * to be locked. It then shows FrmSlopeIndependent, owned by the Revit main window. Each pass
 * starts the same transaction object, lets a new SlopeIndependent run SetJigAndLayTag, and
 * commits. A user cancel rolls back the open pass and ends with success, while any other error
 * rolls back, reports the message and ends as failed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using WelviVio.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.LIB;

namespace WelviVio.HVAC
{/// <summary>
/// 坡度标注类
/// </summary>
    [RegenerationAttribute(RegenerationOption.Manual)]
    [TransactionAttribute(TransactionMode.Manual)]
    public class SlopeIndependentCommond : Revit.HYNoTranExternalCommand
    {
        /// <summary>
        /// 定义标注窗口对象
        /// </summary>
        private FrmSlopeIndependent ofrmSlopeIndependent;
        /// <summary>
        /// Static, so it is created once per session and also handed to the form's constructor.
        /// </summary>
        public static HYWindowHandle hWndRevit;
        /// <summary>
        /// Passed as it stands into each SlopeIndependent created in the loop.
        /// </summary>
        private XArrowJig arrowJig;
        /// <summary>
        /// 实现类的过滤函数
        /// </summary>

        public override void FilterProcess()
        {
            // Registers only the 3D view type before the base filtering runs.
            FilterViewType.Add(ViewType.ThreeD);
            base.FilterProcess();
        }
        /// <summary>
        /// 功能：标注核心实施
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            //EMI授权通过判断
            if (EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.Mep) == false)
            {
                return Result.Failed;
            }
            Transaction t = new Transaction(Doc, "HY-LoadParametes");
            t.Start();
            MarkOperation op = new MarkOperation();
            op.AddAllShareParametes(UiApp);
            t.Commit();
            // Runs right after the parameter transaction commits and before the view check, so it
            // takes effect even if the view later turns out to be unlocked.
            op.SetActiveDocAllLoadedTags(Doc, false);
            // Created once, outside the loop, and started afresh at the top of every pass.
            Transaction tempTransaction = new Transaction(Doc, "LoadfamilyType");
            if (Doc.ActiveView is View3D)
            {
                View3D view3d = Doc.ActiveView as View3D;
                if (!view3d.IsLocked)
                {
                    MessageBox.Show("请先锁定您要标注的三维视图！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return Result.Failed;
                }
            }
            if (hWndRevit == null)
            {
                Process curProcess = Process.GetCurrentProcess();
                hWndRevit = new HYWindowHandle(curProcess.MainWindowHandle);
            }
            ofrmSlopeIndependent = new FrmSlopeIndependent(hWndRevit);
            if (hWndRevit.Handle != IntPtr.Zero) ofrmSlopeIndependent.Show(hWndRevit); else ofrmSlopeIndependent.Show();
            while (true)
            {
                try
                {
                    tempTransaction.Start();
                    // A new SlopeIndependent is built for every pass, with the same form, document
                    // and selection objects.
                    SlopeIndependent ductIndependent = new SlopeIndependent(arrowJig, ofrmSlopeIndependent, Doc, Sel, UiApp, UiDoc);
                    ductIndependent.SetJigAndLayTag();
                    // A commit per pass keeps each tag placed before a later cancel.
                    tempTransaction.Commit();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
                {
                    // Only a pass that is still open is rolled back. Passes already committed are
                    // kept.
                    if (tempTransaction != null && tempTransaction.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started)
                    {
                        tempTransaction.RollBack();
                    }
                    ofrmSlopeIndependent.Close();
                    ofrmSlopeIndependent.Dispose();
                    // Cancelling is the normal way to leave the loop, so it reports success.
                    return Result.Succeeded;
                }
                catch (Exception ex)
                {
                    // Here the rollback runs whenever the transaction is not committed, unlike the
                    // cancel branch, which checks for the started state.
                    if (tempTransaction != null && tempTransaction.GetStatus() != Autodesk.Revit.DB.TransactionStatus.Committed)
                    {
                        tempTransaction.RollBack();
                    }
                    // Unlike the cancel branch, this path closes the form without disposing it.
                    ofrmSlopeIndependent.Close();
                    MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return Result.Failed;
                }
            }
        }
    }
}
