/*
 * Joins two ducts with a sloped connection over repeated pick rounds inside one outer transaction,
 * after the active view passes a check against view types from BradaDor. Each round needs exactly
 * two Pipe elements. It asks SoldeDex.GetSlopConnStyle for a style text and the intersection
 * point, then rejects pairs that are too short or whose connectors are all in use. It then places
 * the intersection on each duct. A height gap above twice the largest diameter builds a vertical
 * pipe joined by two fittings; otherwise the style text picks an elbow, tee or cross. A failed
 * round rolls back its own sub-transaction, and cancelling a pick ends the command as Succeeded
 * with the outer transaction committed.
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
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class HYConnectSlop : IExternalCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Transaction trans = null;
            try
            {
                if (commandData == null)
                {
                    throw new ArgumentNullException("ExecuteCommand", "ExternalCommandData为空");
                }
                UIDocument uiDoc = commandData.Application.ActiveUIDocument;
                Document doc = uiDoc.Document;
                Selection Sel = uiDoc.Selection;
                IList<Pipe> pipes = new List<Pipe>();
                ISelectionFilter filter = new PipeFilter();
                SoldeDex soldeDex = new SoldeDex();
                IList<Element> elements2 = new List<Element>();
                List<ViewType> viewTypes = BradaDor.ListViewNeed(2);
                // The view check runs before any transaction starts, so an unsuitable view ends
                // the command as Cancelled with nothing changed.
                if (!BradaDor.ViewCheck(uiDoc, viewTypes, false, ""))
                {
                    return Result.Cancelled;
                }
                trans = new Transaction(doc, "风管斜接");
                trans.Start();
                // Filled through ref only by NewElbowFitting; when it is empty on failure, a
                // default text is shown instead.
                string errorMessage = "";
                int i = 0;
                while (true)
                {
                    SubTransaction strans = new SubTransaction(doc);
                    // Recreated every round, unlike pipes and elements2, which are cleared from
                    // the second round on.
                    IList<Pipe> selectedPipes = new List<Pipe>();
                    try
                    {
                        // From the second round the selection is cleared so the rectangle pick is
                        // shown; only the first round can use a preselection.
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
                                // A preselected element that is not a Pipe is skipped here, so
                                // the count check below sees only ducts.
                                Pipe preselected = doc.GetElementById(id) as Pipe;
                                if (preselected != null)
                                {
                                    selectedPipes.Add(preselected);
                                }
                            }
                        }
                        else
                        {
                            // Cancelling this pick throws OperationCanceledException, which ends
                            // the command as Succeeded.
                            elements2 = Sel.PickElementsByRectangle(filter, "请选择风管");
                        }
                        // When a preselection was used, elements2 is still empty here, so no duct
                        // is added twice.
                        foreach (Element element in elements2)
                        {
                            if (element is Pipe)
                            {
                                selectedPipes.Add(element as Pipe);
                            }
                        }
                        bool succeeded = false;
                        // Any other count, such as one duct or three, starts a new round at once;
                        // the sub-transaction was never started, so the finally does nothing.
                        if (selectedPipes.Count != 2)
                        {
                            continue;
                        }
                        XYZ intersectionPoint = null;
                        // The intersection point comes back through ref and is used below to place
                        // the vertical pipe and to find a point on each duct.
                        string slopConnStyle = soldeDex.GetSlopConnStyle(selectedPipes, ref intersectionPoint);
                        if (slopConnStyle == "连接处入口太短" || slopConnStyle == "连接处出口太短")
                        {
                            BelbeTec.Show("管道距斜接点太近或水平偏移量太小！");
                            continue;
                        }
                        // A duct counts as connected only when all its connectors are in use, so a
                        // duct with one free end still passes.
                        if (CheckIfPipeConnected(selectedPipes[0]) || CheckIfPipeConnected(selectedPipes[1]))
                        {
                            BelbeTec.Show("存在一定数量的相连风管，无法进行风管连接操作！请尝试使用修改工具进行斜接点移动等操作。");
                            continue;
                        }
                        // Points for the first and second duct at the intersection; their height
                        // difference chooses the route below.
                        XYZ oldPoint = soldeDex.OnPipeIntersectionPoint(selectedPipes[0], intersectionPoint);
                        XYZ newPoint = soldeDex.OnPipeIntersectionPoint(selectedPipes[1], intersectionPoint);
                        // Example: a largest diameter of 0.5 gives a margin of 1.0, so points 1.5
                        // apart in Z take the vertical route and points 0.8 apart take a direct
                        // fitting.
                        double margin = 2.0 * soldeDex.GetMaxDiameter(selectedPipes);
                        // Started only after every check has passed, so a rejected round leaves no
                        // sub-transaction open.
                        strans.Start();
                        IList<Connector> slopConnectors = new List<Connector>();
                        if (Math.Abs(newPoint.Z - oldPoint.Z) > margin)
                        {
                            // Vertical route: the new vertical pipe is paired with a piece of each
                            // duct from GetNewPipe, each pair gets a fitting, and CreatConnPipe
                            // runs after each attempt with the connectors from CreatSlopPipe.
                            slopConnectors = soldeDex.CreatSlopPipe(selectedPipes);
                            Pipe pipe = soldeDex.CreatVertailPipe(selectedPipes, intersectionPoint);
                            IList<Pipe> firstPair = new List<Pipe>();
                            firstPair.Add(pipe);
                            firstPair.Add(soldeDex.GetNewPipe(selectedPipes[0], oldPoint));
                            IList<Pipe> secondPair = new List<Pipe>();
                            secondPair.Add(pipe);
                            secondPair.Add(soldeDex.GetNewPipe(selectedPipes[1], newPoint));
                            succeeded = soldeDex.NewBeatchFitting(ref firstPair);
                            soldeDex.CreatConnPipe(slopConnectors, firstPair);
                            // The second vertical fitting is tried only if the first succeeded, so
                            // succeeded reports the first failure.
                            if (succeeded)
                            {
                                succeeded = soldeDex.NewBeatchFitting(ref secondPair);
                                soldeDex.CreatConnPipe(slopConnectors, secondPair);
                            }
                        }
                        else
                        {
                            // The index is passed to the elbow and cross builders below; the tee
                            // builder does not take it.
                            int benchPipeIndex = GetBenchPipeIndex(oldPoint, newPoint);
                            // Cleared so that, in this branch, only an elbow failure from this
                            // round can supply the text shown below.
                            errorMessage = "";
                            string text = slopConnStyle;
                            // The style text from GetSlopConnStyle picks the fitting: elbow for
                            // equal size, tee for a size change, cross for a size change at a
                            // crossing. Any other text leaves succeeded false and the round is reported
                            // as failed.
                            if (!(text == "等径斜接"))
                            {
                                if (text == "变径斜接")
                                {
                                    // The tee and cross routes replace pipes with the list
                                    // SoldeDex builds, and that same list goes to CreatSlopPipe,
                                    // the fitting call and CreatConnPipe.
                                    pipes = soldeDex.GetSlopTeePipe(selectedPipes);
                                    slopConnectors = soldeDex.CreatSlopPipe(pipes);
                                    succeeded = soldeDex.NewTeeFitting(ref pipes, true);
                                    soldeDex.CreatConnPipe(slopConnectors, pipes);
                                }
                                else if (text == "变径交叉")
                                {
                                    pipes = soldeDex.GetSlopFourPipe(selectedPipes, benchPipeIndex);
                                    slopConnectors = soldeDex.CreatSlopPipe(pipes);
                                    succeeded = soldeDex.NewCrossFitting(ref pipes, true);
                                    soldeDex.CreatConnPipe(slopConnectors, pipes);
                                }
                            }
                            else
                            {
                                // The elbow call gets one centre point per duct, in the same order
                                // as pipes; a null fitting counts as failure and may set
                                // errorMessage.
                                pipes = soldeDex.GetSlopElbowPipe(selectedPipes, benchPipeIndex);
                                slopConnectors = soldeDex.CreatSlopPipe(pipes);
                                if (soldeDex.NewElbowFitting(pipes, GetCenterPointList(pipes), ref errorMessage) != null)
                                {
                                    succeeded = true;
                                }
                                else
                                {
                                    succeeded = false;
                                }
                                soldeDex.CreatConnPipe(slopConnectors, pipes);
                            }
                        }
                        // A failed round shows the message and rolls back only its own
                        // sub-transaction; rounds already committed stay in the outer transaction.
                        if (!succeeded)
                        {
                            if (string.IsNullOrEmpty(errorMessage))
                            {
                                errorMessage = "斜接失败，请检查连接参数！";
                            }
                            MessageBox.Show(errorMessage, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            strans.RollBack();
                            continue;
                        }
                        // The model is regenerated before the commit, so this round's fittings are
                        // in place before the next pick.
                        doc.Regenerate();
                        strans.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        return Result.Succeeded;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // A round that threw after Start is rolled back here, dropping its partial
                        // edits; the finally then finds it no longer started.
                        if (strans.GetStatus() == TransactionStatus.Started)
                            strans.RollBack();
                    }
                    finally
                    {
                        // Handles any status the paths above left: a still-started sub-transaction
                        // is committed, and one in error is rolled back.
                        if (strans != null)
                        {
                            TransactionStatus status = strans.GetStatus();
                            switch (status)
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
                // On every exit a still-started outer transaction is committed, so rounds
                // committed before a cancel stay in the model as one change.
                if (trans != null)
                {
                    TransactionStatus status2 = trans.GetStatus();
                    switch (status2)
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

        /// <summary>
        /// Returns 0 when the first point lies strictly below the second and 1 otherwise; for
        /// example Z values 3 and 5 give 0, while equal heights or 5 and 3 give 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetBenchPipeIndex(XYZ onPoint, XYZ downPoint)
        {
            int result = 0;
            if (onPoint.Z < downPoint.Z)
            {
                result = 0;
            }
            else
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Takes the midpoint of each duct's start and end connector origins, one point per pipe in
        /// list order; ends at (0,0,0) and (10,0,2) give (5,0,1).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<XYZ> GetCenterPointList(IList<Pipe> pipes)
        {
            IList<XYZ> centerPoints = new List<XYZ>();
            foreach (Pipe pipe in pipes)
            {
                HYPiping<Pipe> hYPipe = new HYPiping<Pipe>(pipe);
                centerPoints.Add(hYPipe.StartConnector.Origin.Add(hYPipe.EndConnector.Origin) / 2.0);
            }
            return centerPoints;
        }

        /// <summary>
        /// True only when every connector reports IsConnected, so one free end makes it false; a
        /// pipe with no connectors gives true, since both counts are 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckIfPipeConnected(Pipe pipe)
        {
            bool result = false;
            int size = pipe.ConnectorManager.Connectors.Size;
            int connectedCount = 0;
            foreach (Connector connector in pipe.ConnectorManager.Connectors)
            {
                if (connector.IsConnected)
                {
                    connectedCount++;
                }
            }
            if (connectedCount == size)
            {
                result = true;
            }
            return result;
        }
    }
}
