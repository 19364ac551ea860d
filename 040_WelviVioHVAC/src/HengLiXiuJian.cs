/*
 * Runs a loop in which the user picks two pipes at a time, and each pair is joined through
 * SoldeDexorHelper.TPipeConnectRPipe inside one manual transaction that is opened after a view
 * check. A parallel pair is refused with a message and ends the loop. Otherwise the isRiserPipe
 * test on both pipes decides which pipe goes first in the call, and any log text the helper
 * returns is shown. Pressing Esc during a pick ends the loop and commits everything connected so
 * far, while any other exception rolls back and shows its message. EndTransaction is the cleanup
 * shared by the error path and the finally block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using WelviVio.DataModel;
using WelviVio.Revit;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 横梁修建：把一个管段横着连到另外一个竖着的管段上
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HengLiXiuJian : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Transaction tr = null;
            try
            {
                UIApplication uiapp = commandData.Application;
                Autodesk.Revit.ApplicationServices.Application app = uiapp.Application;
                Document doc = uiapp.ActiveUIDocument.Document;
                UIDocument uidoc = commandData.Application.ActiveUIDocument;
                List<ViewType> listViewNeed = BradaDor.ListViewNeed(1);
                if (false == BradaDor.ViewCheck(uidoc, listViewNeed, false, ""))
                {
                    // Returns before any transaction exists, so the finally block sees a null
                    // transaction and does nothing.
                    return Result.Cancelled;
                }
                // One transaction covers every pair picked in the loop, so all connections are
                // kept or discarded together.
                tr = new Transaction(doc, "PipeShuHengRound");
                tr.Start();
                ISelectionFilter filter = new PipeFilter();
                Selection sel = uidoc.Selection;
                // Repeats until a pick is cancelled or a parallel pair is met; both exits fall
                // through to the commit below.
                while (true)
                {
                    try
                    {
                        Reference r = sel.PickObject(ObjectType.Element, filter, Resources.MessageHelper.SelectConnect.toStr());
                        Reference r1 = sel.PickObject(ObjectType.Element, filter, Resources.MessageHelper.SelectConnectForConnect.toStr());

                        // The clicked points travel with their pipes into the helper call, so
                        // where the user clicks on each pipe feeds the connection.
                        XYZ p = r.GlobalPoint;
                        XYZ p1 = r1.GlobalPoint;

                        Pipe pipe = doc.GetElement(r) as Pipe;
                        Pipe pipe1 = doc.GetElement(r1) as Pipe;
                        // A parallel pair ends the whole loop, not just this pair, but connections
                        // made earlier are still committed.
                        if (new HYPiping<Pipe>(pipe1).IsParallel(pipe))
                        {
                            BelbeTec.Show(Resources.MessageHelper.ParallelNoConnect.toStr());
                            break;
                        }
                        SoldeDexorHelper hyPipeHelper = new SoldeDexorHelper();
                        string logStr = "";

                        // A pipe that passes the isRiserPipe check is passed first; when neither
                        // passes, the first picked pipe goes first. If both pass, no branch runs
                        // and the pair is skipped without a message.
                        if (BradaDor.isRiserPipe(pipe1) && !BradaDor.isRiserPipe(pipe))
                        {
                            hyPipeHelper.TPipeConnectRPipe(pipe1, p1, pipe, p, doc, ref logStr, false);
                        }
                        else if (BradaDor.isRiserPipe(pipe) && !BradaDor.isRiserPipe(pipe1))
                        {
                            hyPipeHelper.TPipeConnectRPipe(pipe, p, pipe1, p1, doc, ref logStr, false);
                        }
                        else if (!BradaDor.isRiserPipe(pipe) && !BradaDor.isRiserPipe(pipe1))
                        {
                            hyPipeHelper.TPipeConnectRPipe(pipe, p, pipe1, p1, doc, ref logStr, false);
                        }

                        // Regenerates so that the next pick in the loop sees the geometry produced
                        // by this connection.
                        doc.Regenerate();
                        if (logStr != "")
                        {
                            BelbeTec.Show(logStr);
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Esc on either pick lands here, so a cancel after the first pick drops
                        // only that unfinished pair.
                        break;
                    }
                }
                tr.Commit();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A cancel raised outside the picking loop still counts as success, and finally
                // then commits whatever the transaction holds.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Rolls back first, so the finally call finds the transaction no longer Started
                // and does not commit it.
                EndTransaction(tr, false);
                return Result.Failed;
            }
            finally
            {
                // Runs after every return above; after the normal Commit the status is no longer
                // Started, so this call does nothing on that path.
                EndTransaction(tr, true);
            }
        }


        /// <summary>
        /// Finishes a transaction only if it is still open: Started is committed or rolled back
        /// according to commit, Error is always rolled back, and null or any other status is left
        /// alone.
        /// </summary>
        private void EndTransaction(Transaction transaction, bool commit)
        {
            if (transaction != null)
            {
                TransactionStatus status = new TransactionStatus();
                status = transaction.GetStatus();
                if (status == TransactionStatus.Started)
                {
                    if (commit)
                    {
                        transaction.Commit();
                        return;
                    }
                    transaction.RollBack();
                    return;
                }
                else if (status == TransactionStatus.Error)
                {
                    transaction.RollBack();
                }
            }
        }

    }
}
