/*
 * Connects ducts in the active document over repeated rounds inside one outer transaction, after a
 * module check passes. Each round takes Pipe elements either from the selection made before the
 * command started or from a rectangle pick. It hands them to SoldeDex.NewBeatchFitting inside a
 * sub-transaction. Rounds repeat until a pick is cancelled; the resulting
 * OperationCanceledException ends the command as Succeeded, and the outer finally commits all
 * rounds as one change. An error in one round is shown in a message box, and the loop goes on to
 * the next pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYConnectBatchSpider : IExternalCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The module check runs before any transaction exists, so a failed check returns
            // Failed with the document untouched.
            if (!EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.MOD_001))
            {
                return Result.Failed;
            }
            // Declared outside the try so the outer finally can commit or roll it back however the
            // method exits.
            Transaction trans = null;
            try
            {
                if (commandData == null)
                {
                    throw new ArgumentNullException("ExecuteCommand", "ExternalCommandData null");
                }
                UIDocument uiDoc = commandData.Application.ActiveUIDocument;
                Document doc = uiDoc.Document;
                Selection Sel = uiDoc.Selection;
                IList<Pipe> pipes = new List<Pipe>();
                ISelectionFilter filter = new PipeFilter();
                SoldeDex soldeDex = new SoldeDex();
                IList<Element> elements2 = new List<Element>();
                trans = new Transaction(doc, "批量连接");
                trans.Start();
                // Round counter. Only the first round can use a preselection, because every later
                // round clears the selection first, so the Any() check is false and the rectangle
                // pick is shown again.
                int i = 0;
                while (true)
                {
                    // A fresh sub-transaction per round keeps each round's edits separate inside
                    // the single outer transaction.
                    SubTransaction strans = new SubTransaction(doc);
                    try
                    {
                        if (i != 0)
                        {
                            RevitVersionFuncs.ClearSelection(Sel);
                            elements2.Clear();
                            pipes.Clear();
                        }
                        i++;
                        if (Sel.GetElementIds().Any())
                        {
                            foreach (ElementId id in Sel.GetElementIds())
                            {
                                elements2.Add(doc.GetElementById(id));
                            }
                        }
                        else
                        {
                            // Cancelling this pick throws OperationCanceledException, which ends
                            // the command as Succeeded.
                            elements2 = Sel.PickElementsByRectangle(filter, "请选择风管");
                        }
                        // The rectangle pick is filtered, but a preselection may hold any element,
                        // so only Pipe instances are kept.
                        foreach (Element element in elements2)
                        {
                            if (element is Pipe)
                            {
                                pipes.Add(element as Pipe);
                            }
                        }
                        strans.Start();
                        // With fewer than two pipes nothing is connected, but the sub-transaction
                        // is still started and committed empty.
                        if (pipes != null && pipes.Count >= 2)
                        {
                            // NewBeatchFitting takes the list by ref; a false result is only
                            // reported, and the sub-transaction is still committed below.
                            if (!soldeDex.NewBeatchFitting(ref pipes))
                            {
                                MessageBox.Show("有风管连接失败，请检查连接参数！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                // Under manual regeneration the model is brought up to date here,
                                // only after a successful connection.
                                doc.Regenerate();
                            }
                        }
                        strans.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return Result.Succeeded;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        // A sub-transaction still started, for example after an exception thrown
                        // past Start, is committed; one in error is rolled back; other states are
                        // left as they are.
                        if (strans != null)
                        {
                            TransactionStatus tranStatus = strans.GetStatus();
                            switch (tranStatus)
                            {
                                case TransactionStatus.Started:
                                    strans.Commit();
                                    break;
                                case TransactionStatus.Error:
                                    strans.RollBack();
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex2)
            {
                message = ex2.Message;
                return Result.Failed;
            }
            finally
            {
                // On every exit, including the cancel that ends the loop, a still-started outer
                // transaction is committed, keeping all rounds' changes.
                if (trans != null)
                {
                    TransactionStatus tranStatus2 = trans.GetStatus();
                    switch (tranStatus2)
                    {
                        case TransactionStatus.Started:
                            trans.Commit();
                            break;
                        case TransactionStatus.Error:
                            trans.RollBack();
                            break;
                    }
                }
            }
        }
    }
}
