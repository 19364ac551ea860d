/*
 * Connects horizontal branch pipes to a vertical trunk with tee fittings, one branch–trunk pair
 * per pass, all inside a single manual transaction. A modeless SetTeeFittingForm stays open during
 * picking, and its tee name, connection style and diameter are read again on every pass. For each
 * pair, the trunk's connected tree is searched for risers that share the picked riser's plan
 * position. They are sorted from top to bottom, and the one whose line holds the point from
 * BradaDor.GetDLineP is chosen. Esc commits all connections and closes the form; any other
 * exception rolls back every connection.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WelviVio.Revit;
using WelviVio.LIB;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    [Autodesk.Revit.Attributes.TransactionAttribute(TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.RegenerationAttribute(RegenerationOption.Manual)]
    public class HengLianLiPipeNew : IExternalCommand
    {
        /// <summary>
        /// Static, so the main window handle is captured on the first run and reused by later runs
        /// in the same session.
        /// </summary>
        public static HYWindowHandle hWndRevit = null;

        /// <summary>
        /// The riser picked on the current pass; its plan position is the one risers are matched to.
        /// </summary>
        private Autodesk.Revit.DB.Plumbing.Pipe m_pickedRiser = null;

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(
            IntPtr hwnd,             // handle to destination window 
            int wMsg,                 // message 
            IntPtr wParam,         // first message parameter 
            IntPtr lParam          // second message parameter 
        );

        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Transaction tran = null;
            if (hWndRevit == null)
            {
                hWndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }
            UIApplication uiapp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application doc_app = uiapp.Application;
            Document doc = uiapp.ActiveUIDocument.Document;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;

            //可用的3D视图
            List<ViewType> viewTypeList = BradaDor.ListViewNeed(2);
            //无权使用时，会返回FALSE
            if (!BradaDor.ViewCheck(uidoc, viewTypeList))
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            SetTeeFittingForm stff = new SetTeeFittingForm();
            // With a valid handle the form is shown owned by the Revit window; otherwise it is
            // shown without an owner.
            if (hWndRevit.Handle != IntPtr.Zero) stff.Show(hWndRevit); else stff.Show();

            try
            {
                // Start transcation
                tran = new Autodesk.Revit.DB.Transaction(doc, "支线放水");
                // One transaction spans every pass, so a failure on a later pair also undoes
                // connections from earlier pairs.
                tran.Start();
                ISelectionFilter riser = new RiserPipeFilter();
                ISelectionFilter hori = new HoriPipeFilter();
                Selection selection = uidoc.Selection;
                ConnectPipeManage connectManage = new ConnectPipeManage();
                while (true)
                {
                    try
                    {
                        Reference rs1 = selection.PickObject(ObjectType.Element, hori, "选择水平支管");
                        Reference rs2 = selection.PickObject(ObjectType.Element, riser, "选择干线");
                        Autodesk.Revit.DB.Plumbing.Pipe pipe1 = doc.GetElement(rs1) as Autodesk.Revit.DB.Plumbing.Pipe;
                        Autodesk.Revit.DB.Plumbing.Pipe trunkPipe = doc.GetElement(rs2) as Autodesk.Revit.DB.Plumbing.Pipe;
                        // The search starts from the picked riser and builds a tree of connected
                        // elements, which recursiveFindTrunk walks from its root.
                        SearchBranch searchCM = new SearchBranch(trunkPipe);
                        searchCM.DoSearch();
                        ElementNode rootFemi = searchCM.GetListRoot();
                        List<ElementNode> elementNodeList = new List<ElementNode>();
                        // Must be set before recursiveFindTrunk runs, since that method compares
                        // every node's plan midpoint against this riser's.
                        m_pickedRiser = trunkPipe;
                        recursiveFindTrunk(rootFemi, ref elementNodeList);
                        List<Autodesk.Revit.DB.Plumbing.Pipe> trunks = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
                        Dictionary<Autodesk.Revit.DB.Plumbing.Pipe, double> dicTrunks = new Dictionary<Autodesk.Revit.DB.Plumbing.Pipe, double>();
                        foreach (ElementNode pipeNode in elementNodeList)
                        {
                            Autodesk.Revit.DB.Plumbing.Pipe pipeTrunok = pipeNode.Element as Autodesk.Revit.DB.Plumbing.Pipe;
                            Line pipeTrunokLine = (pipeTrunok.Location as LocationCurve).Curve as Line;
                            //获取中点
                            double sumZ = ((pipeTrunokLine.GetHYEndPoint(0) + pipeTrunokLine.GetHYEndPoint(1)) / 2).Z;
                            dicTrunks.Add(pipeTrunok, sumZ);
                        }
                        //降序排序
                        foreach (var item in dicTrunks.OrderByDescending(o => o.Value))
                        {
                            trunks.Add(item.Key);
                        }
                        //循环所有的管道，找到支线的延伸线交点对应的干线
                        bool isFind = false;
                        Line pipe1Line = (pipe1.Location as LocationCurve).Curve as Line;
                        XYZ p1Head = pipe1Line.GetHYEndPoint(0);
                        XYZ p1End = pipe1Line.GetHYEndPoint(1);
                        // Risers are tried from the highest down, and the first one whose line
                        // contains the point from GetDLineP becomes the trunk, so the higher of
                        // two matching risers wins.
                        foreach (var item in trunks)
                        {
                            Line itemLine = (item.Location as LocationCurve).Curve as Line;
                            XYZ pTunkHead = itemLine.GetHYEndPoint(0);
                            XYZ pTunkEnd = itemLine.GetHYEndPoint(1);
                            XYZ dPoint = BradaDor.GetDLineP(p1Head, p1End, pTunkHead, pTunkEnd);
                            ObmeMex dlItem = new ObmeMex(itemLine);
                            if (dlItem.IsPointOnLine(dPoint))
                            {
                                trunkPipe = item;
                                isFind = true;
                                break;
                            }
                        }
                        // When no riser line contains the point, trunkPipe remains the riser the
                        // user picked, unless the check below replaces it. If no riser was
                        // collected at all, ElementAt(0) throws and the outer catch rolls back the
                        // whole transaction.
                        if (!isFind)
                        {
                            Line trunkLine = (trunks.ElementAt(0).Location as LocationCurve).Curve as Line;
                            //第一根管子就是最大，则认为选择的干线在支线上方
                            if ((trunkLine.GetHYEndPoint(0).Z - trunkLine.GetHYEndPoint(1).Z > 0 ? trunkLine.GetHYEndPoint(0) : trunkLine.GetHYEndPoint(1)).Z > p1Head.Z)
                            {
                                int index = trunks.Count - 1;
                                trunkPipe = trunks.ElementAt(index);
                            }
                        }
                        SoldeDexorHelper helper = new SoldeDexorHelper();
                        string mess = "";
                        string tName = stff.GetTeeName();
                        // Reading the form here, inside the loop, means any change the user makes
                        // while picking applies to the next pair.
                        FamilySymbol teeFamilyType = connectManage.GetFamilySymbolByName(tName, doc, ref mess);
                        if (mess != "")
                        {
                            BelbeTec.Show(mess);
                            // If the tee family type can't be resolved, the message is shown and
                            // the loop goes back to picking without connecting this pair.
                            continue;
                        }
                        int type = stff.GetConnStyle();
                        int diameter = stff.GetConnDiameter();
                        // Styles 1, 2 and 3 use the helper overload that takes the style number;
                        // any other value uses the overload that takes the document, and neither
                        // passes the clicked points.
                        if (type == 1 || type == 2 || type == 3)
                        {

                            helper.TPipeConnectRPipe(trunkPipe, pipe1, teeFamilyType, type, ref mess, true, diameter);
                        }
                        else
                        {

                            helper.TPipeConnectRPipe(trunkPipe, pipe1, doc, teeFamilyType, true, ref mess, true, diameter);
                        }
                        if (mess != "")
                        {
                            BelbeTec.Show(mess);
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Esc during either pick closes the form and leaves the loop, and the
                        // commit below keeps everything connected so far.
                        stff.Close();
                        break;
                    }
                }
                // Commit the current transcation
                tran.Commit();
                return Autodesk.Revit.UI.Result.Succeeded;

            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                stff.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.Message, "连接失败", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                CommitTransaction(tran, false);
                stff.Close();
                return Autodesk.Revit.UI.Result.Failed;
            }
            finally
            {
                // Runs after every exit path; it changes nothing when the transaction was already
                // committed or rolled back above.
                CommitTransaction(tran);
            }
        }

        /// <summary>
        /// Collects risers in the tree, reached through Next and SubElementNode, that share the X
        /// and Y of the picked riser's midpoint, within 0.001.
        /// </summary>
        private List<ElementNode> recursiveFindTrunk(ElementNode node, ref List<ElementNode> nodes)
        {
            if (node == null)
            {
                return nodes;
            }
            if (node.Element is Autodesk.Revit.DB.Plumbing.Pipe)
            {
                Line pline1 = ((node.Element as Autodesk.Revit.DB.Plumbing.Pipe).Location as LocationCurve).Curve as Line;
                XYZ center1 = (pline1.GetHYEndPoint(0) + pline1.GetHYEndPoint(1)) / 2;
                Autodesk.Revit.DB.Plumbing.Pipe nodepipe = node.Element as Autodesk.Revit.DB.Plumbing.Pipe;
                Line pline = (nodepipe.Location as LocationCurve).Curve as Line;
                XYZ center2 = (pline.GetHYEndPoint(0) + pline.GetHYEndPoint(1)) / 2;
                // With no picked riser set, the node's own line is the reference, so every riser
                // in the tree would pass the plan-position test.
                Line pline0 = m_pickedRiser != null ? (m_pickedRiser.Location as LocationCurve).Curve as Line : pline1;
                XYZ center0 = (pline0.GetHYEndPoint(0) + pline0.GetHYEndPoint(1)) / 2;
                if (BradaDor.isRiserPipe(nodepipe) && Math.Abs(center2.X - center0.X) < 0.001 && Math.Abs(center2.Y - center0.Y) < 0.001)
                {
                    if (center2.Z < center1.Z || center2.IsAlmostEqualTo(center1))
                    {
                        nodes.Add(node);
                    }
                }
            }
            // Next is followed before the children in SubElementNode, which fixes the order nodes
            // are appended; the caller later re-sorts by height, so that order is not relied on.
            if (node.Next != null)
            {
                recursiveFindTrunk(node.Next, ref nodes);
            }
            if (node.SubElementNode != null)
            {
                foreach (ElementNode subnode in node.SubElementNode)
                {
                    recursiveFindTrunk(subnode, ref nodes);
                }
            }
            return nodes;
        }

        /// <summary>
        /// Ends the transaction only while it is still open: a Started one is committed or rolled
        /// back according to commit, one in Error is always rolled back, and any other status is
        /// left as it is.
        /// </summary>
        private void CommitTransaction(Transaction tran, bool commit = true)
        {
            if (tran == null)
            {
                return;
            }
            TransactionStatus status = TransactionStatus.Uninitialized;
            status = tran.GetStatus();
            if (status == TransactionStatus.Started)
            {
                if (commit)
                {
                    tran.Commit();
                }
                else
                {
                    tran.RollBack();
                }
            }
            else if (status == TransactionStatus.Error)
            {
                tran.RollBack();
            }
        }
    }
}
