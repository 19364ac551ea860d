/*
 * Runs as a Revit command that, after a module license check, keeps a tee-fitting settings form
 * open and repeatedly asks the user for a horizontal pipe and then a riser. For each pair, it
 * walks the riser's connected system and collects risers at the picked riser's plan position,
 * ordered from the highest midpoint down. It chooses the riser whose line holds the point computed
 * from both pipe lines, or a fallback riser. It then connects the horizontal pipe to that riser
 * with the tee symbol, style and diameter read from the form. All passes share one manual
 * transaction, which is committed once the user cancels a pick. The field m_pickedRiser carries
 * the picked riser into the recursive walk, so it must be set before that walk starts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using WelviVio.LIB;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HengLianLiPipeNewSpider : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // A failed license check returns before any form or transaction is created.
            if (!EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.HVAC))
            {
                return Result.Failed;
            }

            // The handle lives in a static field, so it is built on the first run and reused by
            // later runs.
            if (hWndRevit == null)
            {
                IntPtr hanlde = Process.GetCurrentProcess().MainWindowHandle;
                hWndRevit = new WelviVio.LIB.HYWindowHandle(hanlde);
            }

            UIApplication uiApp = commandData.Application;
            Document doc = uiApp.ActiveUIDocument.Document;

            UIDocument uiDoc = commandData.Application.ActiveUIDocument;

            SetTeeFittingForm form = new SetTeeFittingForm(hWndRevit);
            // The form is shown modelessly, with Revit as its owner when a handle exists, so its
            // settings are read again on every pass.
            if (hWndRevit.Handle != IntPtr.Zero) form.Show(hWndRevit); else form.Show();

            Transaction ts = null;
            try
            {
                // One transaction spans every pass, so all connections are kept or discarded
                // together.
                ts = new Transaction(doc,"放弯头后");
                ts.Start();

                ISelectionFilter pipeRiser = new RiserPipeFilter();
                ISelectionFilter pipeHori = new HoriPipeFilter();
                Selection sel = uiDoc.Selection;
                ConnectPipeManage manage = new ConnectPipeManage();

                // The loop has no normal exit; a cancelled pick ends it, and any other exception
                // escapes to the outer catch.
                while (true)
                {
                    try
                    {
                        Reference pipeHoriRef = sel.PickObject(ObjectType.Element, pipeHori, "选择水平管道");
                        Reference pipeRiserRef = sel.PickObject(ObjectType.Element, pipeRiser, "选择立管");

                        Pipe horiPipe = doc.GetElement(pipeHoriRef) as Pipe;
                        Pipe riserPipeTemp = doc.GetElement(pipeRiserRef) as Pipe;
                        //先判断并获取根管道
                        SearchBranch search = new SearchBranch(riserPipeTemp);
                        search.DoSearch();
                        ElementNode eleRoot = search.GetListRoot();
                        List<ElementNode> root = new List<ElementNode>();
                        // GetRootNil reads this field as the reference position, so it is assigned
                        // right before the walk.
                        m_pickedRiser = riserPipeTemp;
                        // The walk follows both Next and every SubElementNode, so risers in line
                        // with the picked one on all branches of the connected system are collected.
                        GetRootNil(eleRoot, ref root);

                        List<Pipe> Rootpipes = new List<Pipe>();
                        // Keyed by pipe, so Add throws if the walk reaches the same pipe twice;
                        // the general catch then reports the error and rolls back.
                        Dictionary<Pipe, double> DRootpipes = new Dictionary<Pipe, double>();
                        foreach (ElementNode node in root)
                        {
                            Pipe pipe = node.Element as Pipe;
                            Line line = (pipe.Location as LocationCurve).Curve as Line;
                            double Pz = ((line.GetHYEndPoint(0) + line.GetHYEndPoint(1)) / 2).Z;
                            DRootpipes.Add(pipe, Pz);
                        }
                        // Sorts by descending midpoint Z; for midpoints at 9, 3 and 6 the order
                        // becomes 9, 6, 3, so index 0 is the top riser.
                        foreach (var item in DRootpipes.OrderByDescending(x => x.Value))
                        {
                            Rootpipes.Add(item.Key);
                        }

                        bool isFind = false;
                        Line pipeHoriLine = (horiPipe.Location as LocationCurve).Curve as Line;
                        XYZ pStart = pipeHoriLine.GetHYEndPoint(0);
                        XYZ pEND = pipeHoriLine.GetHYEndPoint(1);

                        foreach (Pipe pipeTemp in Rootpipes)
                        {
                            Line pipeLine = (pipeTemp.Location as LocationCurve).Curve as Line;
                            XYZ pipeTempStart = pipeLine.GetHYEndPoint(0);
                            XYZ pipeTempEND = pipeLine.GetHYEndPoint(1);
                            XYZ interPoint = BradaDor.GetDLineP(pStart, pEND, pipeTempStart, pipeTempEND); //根据三维两两空线求立管的锚点
                            bool r = false;

                            ObmeMex tempLine = new ObmeMex(pipeLine);
                            // The first riser, going top-down, whose line contains the point
                            // replaces the picked riser.
                            r = tempLine.IsPointOnLine(interPoint);
                            if (r)
                            {
                                riserPipeTemp = pipeTemp;
                                isFind = true;
                                break;
                            }
                        }
                        //则所有的根管道标高都不包含立管标高
                        if (!isFind)
                        {
                            // With no match, the top riser's higher endpoint is compared with the
                            // horizontal pipe's start Z. For example, a top end at 10 and a start
                            // at 4 selects the last, lowest riser; otherwise the picked riser
                            // stays. An empty list throws here and reaches the general catch.
                            Line riserPipeLine1 = (Rootpipes.ElementAt(0).Location as LocationCurve).Curve as Line;
                            if ((riserPipeLine1.GetHYEndPoint(0).Z > riserPipeLine1.GetHYEndPoint(1).Z ? riserPipeLine1.GetHYEndPoint(0) : riserPipeLine1.GetHYEndPoint(1)).Z > pStart.Z)
                            {
                                int Rootpipessum = Rootpipes.Count - 1;
                                riserPipeTemp = Rootpipes.ElementAt(Rootpipessum);
                            }
                        }

                        SoldeDexorHelper spider = new SoldeDexorHelper();
                        string strError = "";
                        string TeesFittingName = form.GetTeeName();
                        FamilySymbol teeFamilySymbol = manage.GetFamilySymbolByName(TeesFittingName, doc, ref strError);
                        // A lookup error is shown and the pass is skipped; strError is reset at
                        // the start of each pass.
                        if (strError != "")
                        {
                            BelbeTec.Show(strError);
                            continue;
                        }
                        int cStyle = form.GetConnStyle();
                        int cDiameter = form.GetConnDiameter();
                        // Styles 1 to 3 use the overload without the document; any other value
                        // uses the document overload with an extra true flag.
                        if (cStyle == 1 || cStyle == 2 || cStyle == 3)
                        {
                            spider.TPipeConnectRPipe(riserPipeTemp, horiPipe, teeFamilySymbol, cStyle, ref strError, true, cDiameter);
                        }
                        else
                        {
                            spider.TPipeConnectRPipe(riserPipeTemp, horiPipe, doc, teeFamilySymbol, true, ref strError, true, cDiameter);
                        }

                        // Connection errors are only shown; the loop goes on, and earlier changes
                        // stay in the open transaction.
                        if (strError != "")
                        {
                            BelbeTec.Show(strError);
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Cancelling either pick closes the form and leaves the loop, which leads
                        // to the commit below.
                        form.Close();
                        break;
                    }
                }
                ts.Commit();
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // The rollback runs before the finally block, so that block finds the transaction
                // no longer started and does not commit it.
                MessageBox.Show(ex.Message, "转换失败", MessageBoxButtons.OK, MessageBoxIcon.Information);
                RollBackTransaction(ts);
                form.Close();

                return Result.Failed;
            }
            finally
            {
                // Runs on every exit; it commits only a transaction that is still started, so
                // after the normal commit it does nothing.
                RollBackTransaction(ts, true);
            }
        }
        /// <summary>
        /// Static, so the handle is shared by every instance and every run of the command.
        /// </summary>
        public static HYWindowHandle hWndRevit;

        /// <summary>
        /// The riser picked on the current pass; its plan position is the one risers are matched to.
        /// </summary>
        private Pipe m_pickedRiser = null;

        #region hwndsource
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion


        /// <summary>
        /// 筛选根管道
        /// </summary>
        List<ElementNode> GetRootNil(ElementNode riserPipe, ref List<ElementNode> EleRisers)
        {
            // A null node ends that branch and returns the shared list unchanged.
            if (riserPipe == null)
            {
                return EleRisers;
            }
            if (riserPipe.Element is Pipe)
            {
                Line line = ((riserPipe.Element as Pipe).Location as LocationCurve).Curve as Line;
                XYZ pStart = line.GetHYEndPoint(0);
                XYZ p = (pStart + line.GetHYEndPoint(1)) / 2;
                Pipe temp = riserPipe.Element as Pipe;
                Line t = (temp.Location as LocationCurve).Curve as Line;
                XYZ tp = (t.GetHYEndPoint(0) + t.GetHYEndPoint(1)) / 2;
                // Without a picked riser, the node's own midpoint is used, so every riser node
                // passes the X and Y test. The 0.001 tolerance is in Revit's internal feet.
                Line line0 = m_pickedRiser != null ? (m_pickedRiser.Location as LocationCurve).Curve as Line : line;
                XYZ p0 = (line0.GetHYEndPoint(0) + line0.GetHYEndPoint(1)) / 2;
                // Risers that share the picked riser's X and Y are collected. p and tp both come
                // from the same pipe, so the Z test always holds.
                if (BradaDor.isRiserPipe(temp) && Math.Abs(tp.X - p0.X) < 0.001 && Math.Abs(tp.Y - p0.Y) < 0.001)
                {
                    if (tp.Z < p.Z || tp.IsAlmostEqualTo(p))
                    {
                        // The same list object is appended across all recursion levels, so the
                        // results build up in walk order.
                        EleRisers.Add(riserPipe);
                    }
                }
            }
            if (riserPipe.Next != null)
            {
                GetRootNil(riserPipe.Next, ref EleRisers);
            }
            if (riserPipe.SubElementNode != null)
            {
                foreach (ElementNode node in riserPipe.SubElementNode)
                {
                    GetRootNil(node, ref EleRisers);
                }
            }
            return EleRisers;
        }

        /// <summary>
        /// Finishes a transaction by status: a started one is committed or rolled back according to
        /// IsCommit, an errored one is always rolled back, other statuses are left alone, and null
        /// is ignored.
        /// </summary>
        void RollBackTransaction(Autodesk.Revit.DB.Transaction ts, bool IsCommit = false)
        {
            if (ts != null)
            {
                TransactionStatus transactionStatus = TransactionStatus.Uninitialized;
                transactionStatus = ts.GetStatus();
                if (transactionStatus == TransactionStatus.Started)
                {
                    if (IsCommit)
                    {
                       ts.Commit();
                    }
                    else
                    {
                        ts.RollBack();
                    }
                }
                else
                {
                    // Error status is rolled back even when IsCommit is true, because a
                    // transaction in that state cannot be committed.
                    if (transactionStatus == TransactionStatus.Error)
                    {
                        ts.RollBack();
                    }
                }
            }
        }

    }
}
