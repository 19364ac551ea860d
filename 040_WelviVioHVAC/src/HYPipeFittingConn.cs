/*
 * Runs as a Revit external command that keeps letting the user pick horizontal pipes and joins
 * them with a fitting whose kind is chosen on a modeless form: elbow, tee, cross, transition or a
 * Back fitting. Execute clears the selection, checks the active view and shows the form over
 * Revit's main window. It then loops: each pass opens a transaction, reads the style from the
 * form, asks for the picks that style needs and gets a fitting type either from the first pipe's
 * routing preferences or by name from ConnectPipeManage. It passes the pipes and pick points to
 * SoldeDex to build the fitting. Pressing Escape during a pick ends the loop with Succeeded, while
 * any other exception ends it with Failed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道连接类
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class HYPipeFittingConn : IExternalCommand
    {
        #region 声明区
        /// <summary>
        /// Set once per run from the command data; the helper methods below read m_doc, so they
        /// only work after Execute has assigned it.
        /// </summary>
        private UIApplication m_app;
        private Document m_doc;
        private Selection m_sel;
        /// <summary>
        /// Static, so the wrapper around Revit's main window handle is created on the first run and
        /// reused by later runs of the command.
        /// </summary>
        public static WelviVio.LIB.HYWindowHandle hWndRevit = null;
        /// <summary>
        /// Binds to the ANSI SendMessage entry point in user32; it is used once, to send a window
        /// message to Revit's main window.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA", SetLastError = false)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (commandData == null)
            {
                throw new ArgumentNullException("commandData", "commandData is null!");
            }

            m_app = commandData.Application;
            m_doc = m_app.ActiveUIDocument.Document;
            m_sel = m_app.ActiveUIDocument.Selection;
            // Each run starts with an empty selection, and every pass of the loop below clears it
            // again before picking.
            Assist.RevitVersionFuncs.ClearSelection(m_sel);

            List<ViewType> viewTypes = WelviVio.Revit.BradaDor.ListViewNeed(2);
            // If ViewCheck rejects the active view, the command returns Cancelled before any form
            // is shown or any transaction is opened.
            if (!WelviVio.Revit.BradaDor.ViewCheck(m_app.ActiveUIDocument, viewTypes, false, ""))
            {
                return Result.Cancelled;
            }

            if (hWndRevit == null)
            {
                hWndRevit = new WelviVio.LIB.HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }

            ConnPipeFrom conn = new ConnPipeFrom();
            // Show is modeless, so the form stays open while the loop picks in Revit; it is owned
            // by Revit's window only when the handle is non-zero.
            if (hWndRevit.Handle != IntPtr.Zero) conn.Show(hWndRevit); else conn.Show();


            // 7 is the Win32 WM_ACTIVATE message; both parameters are sent as zero, to Revit's
            // window, after the form appears and before the first pick.
            int WM_ACTIVATE = 7;
            IntPtr ipZero = IntPtr.Zero;
            SendMessage(hWndRevit.Handle, WM_ACTIVATE, ipZero, ipZero);

            // These objects live outside the loop, so family, familySymbol and element keep
            // whatever an earlier pass left in them.
            SoldeDex hfj = new SoldeDex();
            ConnectPipeManage cpms = new ConnectPipeManage();
            FamilyInstance family = null;
            FamilySymbol familySymbol = null;
            Element element = null;

            // There is no normal exit. The loop ends only through the catch blocks, either by the
            // user cancelling a pick or by an error.
            while (true)
            {
                // One transaction per pass, so each fitting that is created is committed on its
                // own before the next set of picks begins.
                Transaction tran = new Transaction(m_doc, "通用管道连接处理");
                tran.Start();
                try
                {
                    Reference r = null;
                    IList<Pipe> ListPipe = new List<Pipe>();
                    IList<XYZ> Conns = new List<XYZ>();

                    ListPipe.Clear();
                    Conns.Clear();
                    Assist.RevitVersionFuncs.ClearSelection(m_sel);
                    string mess = "";
                    // The first pick is always the main pipe. ListPipe and Conns are filled in
                    // step, so index 0 of each is that pipe and its pick point.
                    r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平主风管");
                    ListPipe.Add(m_doc.GetElement(r) as Pipe);
                    Conns.Add(r.GlobalPoint);

                    // The style is read fresh on every pass, so a change made on the form applies
                    // to the next set of picks.
                    ConnectPipeStyle connPipeStyle = conn.PipeConn;

                    switch (connPipeStyle)
                    {
                        case ConnectPipeStyle.Elbow:
                            {
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平支管");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);
                                Conns.Add(r.GlobalPoint);
                                string typeName = "";
                                // When Flag is set, the fitting type comes from the first pipe's
                                // routing preferences and typeName stays empty; otherwise a name
                                // is looked up for the chosen style.
                                if (conn.Flag)
                                {
                                    // Takes rule 0, the first rule in the Elbows group.
                                    // GetElementById on its part id gives null when the element is
                                    // missing or is not a FamilySymbol.
                                    RoutingPreferenceRule rule = ListPipe[0].PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0);

                                    familySymbol = m_doc.GetElementById(rule.MEPPartId) as FamilySymbol;
                                    if (familySymbol == null)
                                    {
                                        WelviVio.Controls.BelbeTec.Error("不存在立体弯管族！");
                                        // This break leaves the switch, so no elbow is created;
                                        // the transaction is still committed at the end of the
                                        // pass.
                                        break;
                                    }

                                    typeName = "";
                                }
                                else
                                {
                                    typeName = cpms.GetFamilySymbolName(ConnectPipeStyle.Elbow);
                                }
                                    

                                family = hfj.NewElbowFitting(ListPipe, Conns, typeName, ref mess);
                                // With Flag set, typeName is empty, so a null result is not
                                // reported here; the message is shown only for a named type that
                                // failed.
                                if (family == null && !string.IsNullOrEmpty(typeName))
                                {
                                    WelviVio.Controls.BelbeTec.Error(mess);
                                }
                            }
                            break;
                        case ConnectPipeStyle.Tee:
                            {
                                // For a tee, ListPipe ends up holding the main pipe and then the
                                // two picked branch pipes. Only ListPipe, not Conns, is passed to
                                // TeeFittingConnPipe.
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平侧支风管");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);
                                Conns.Add(r.GlobalPoint);
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平旁支风管");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);  
                                Conns.Add(r.GlobalPoint);
                                string typeName = "";
                                if (conn.Flag)
                                {
                                    // Walks the Junctions rules in order. Each rule's part is
                                    // placed as a temporary instance at the origin to read its
                                    // PartType, and the first one that is a Tee is kept.
                                    int num = ListPipe[0].PipeType.RoutingPreferenceManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Junctions);
                                    for (int i = 0; i < num; i++)
                                    {
                                        if (ListPipe[0].PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId != null)
                                        {
                                            element = m_doc.GetElementById(ListPipe[0].PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Junctions, i).MEPPartId);
                                        }
                                        if (element != null)
                                        {
                                            // The symbol must be activated before
                                            // NewFamilyInstance can place it; the probe instance
                                            // is deleted whether or not it is a tee.
                                            UnifiedModified.ActivateFamilySymbol(element as FamilySymbol);
                                            FamilyInstance FInstance = m_doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), element as FamilySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                                            if ((FInstance.MEPModel as MechanicalFitting).PartType == PartType.Tee)
                                            {
                                                familySymbol = element as FamilySymbol;
                                                m_doc.Delete(FInstance.Id);
                                                break;
                                            }
                                            else
                                            {
                                                m_doc.Delete(FInstance.Id);
                                            }
                                        }
                                    }

                                    
                                    // The error is only reported; the code goes on and still calls
                                    // TeeFittingConnPipe with an empty typeName.
                                    if (familySymbol == null)
                                    {
                                        WelviVio.Controls.BelbeTec.Error("不存在立体弯管族！");
                                    }
                                    typeName = "";
                                }
                                else
                                {
                                    typeName = cpms.GetFamilySymbolName(ConnectPipeStyle.Tee);
                                }
                                family = hfj.TeeFittingConnPipe(ListPipe, typeName, ref mess);
                                if (family == null && !string.IsNullOrEmpty(typeName))
                                {
                                    WelviVio.Controls.BelbeTec.Error(mess);
                                }
                                else
                                {
                                    // Regenerate runs whenever the failure message is not shown,
                                    // which includes the case where family is null and typeName is
                                    // empty.
                                    m_doc.Regenerate();
                                }
                                
                            }
                            break;
                        case ConnectPipeStyle.Cross:
                            {
                                // A cross needs four pipes in this order: main 1 (the first pick),
                                // branch 1, main 2, branch 2. Conns holds the four pick points in
                                // the same order.
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平支风管1");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);
                                Conns.Add(r.GlobalPoint);
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平主风管2");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);
                                Conns.Add(r.GlobalPoint);
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取水平支风管2");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);
                                Conns.Add(r.GlobalPoint);
                                string typeName = "";
                                if (conn.Flag)
                                {
                                    // Takes the first rule of the Crosses group, in the same way
                                    // the elbow case uses Elbows.
                                    RoutingPreferenceRule rule = ListPipe[0].PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Crosses, 0);

                                    familySymbol = m_doc.GetElementById(rule.MEPPartId) as FamilySymbol;
                                    if (familySymbol == null)
                                    {
                                        WelviVio.Controls.BelbeTec.Error("不存在立体弯管族！");
                                        // Leaves the switch without calling NewCrossFitting; the
                                        // pass still commits.
                                        break;
                                    }

                                    typeName = "";
                                }
                                else
                                {
                                    typeName = cpms.GetFamilySymbolName(ConnectPipeStyle.Cross);
                                }

                                family = hfj.NewCrossFitting(ListPipe, Conns, typeName, ref mess);
                                if (family == null && !string.IsNullOrEmpty(typeName))
                                {
                                    WelviVio.Controls.BelbeTec.Error(mess);
                                }
                            }
                            break;
                        case ConnectPipeStyle.Reduce:
                            {
                                // The transition takes the main pipe and this straight pipe; no
                                // second pick point is recorded, because NewTransitionFitting
                                // takes no points.
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取直管");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);

                                string typeName = "";
                                if (conn.Flag)
                                {
                                    // Takes the first rule of the Transitions group.
                                    RoutingPreferenceRule rule = ListPipe[0].PipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Transitions, 0);

                                    familySymbol = m_doc.GetElementById(rule.MEPPartId) as FamilySymbol;
                                    if (familySymbol == null)
                                    {
                                        WelviVio.Controls.BelbeTec.Error("不存在立体弯管族！");
                                        break;
                                    }
                                    typeName = "";
                                }
                                else
                                {
                                    typeName = cpms.GetFamilySymbolName(ConnectPipeStyle.Reduce);
                                }
                                family = hfj.NewTransitionFitting(ListPipe, typeName, ref mess);
                                if (family == null && !string.IsNullOrEmpty(typeName))
                                {
                                    WelviVio.Controls.BelbeTec.Error(mess);
                                }
                            }
                            break;
                        case ConnectPipeStyle.Back:
                            {
                                // The Back style needs just one extra pipe pick and returns a list
                                // of instances rather than a single fitting.
                                r = m_sel.PickObject(ObjectType.Element, new HoriPipeFilter(), "请拾取管道");
                                ListPipe.Add(m_doc.GetElement(r) as Pipe);
                                Conns.Add(r.GlobalPoint);
                                IList<FamilyInstance> familyIns = new List<FamilyInstance>();
                                familyIns = hfj.NewBackFitting(ListPipe, ref mess);
                                // A null or empty list counts as failure, and mess is shown no
                                // matter which type was used.
                                if (familyIns == null || familyIns.Count < 1)
                                {
                                    WelviVio.Controls.BelbeTec.Error(mess);
                                }
                            }
                            break;
                    }

                    // Commits even when nothing was created, such as after a break or a reported
                    // error, so every pass ends with a closed transaction.
                    tran.Commit();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // Reached when PickObject is cancelled, usually with Escape. The open
                    // transaction is rolled back if it is still Started or in Error, and the form
                    // is closed.
                    if (tran != null)
                    {
                        TransactionStatus status = TransactionStatus.Uninitialized;
                        status = tran.GetStatus();
                        if (status == TransactionStatus.Started)
                        {
                            tran.RollBack();
                        }
                        else if (status == TransactionStatus.Error)
                        {
                            tran.RollBack();
                        }
                    }
                    conn.Close();
                    // Cancelling a pick is the normal way to finish, so the result is Succeeded;
                    // fittings committed on earlier passes stay in the model.
                    return Result.Succeeded;
                }
                catch (Exception ex)
                {
                    // Any other exception is shown first, then the open pass is rolled back in the
                    // same way as a cancel, the form is closed and Failed is returned.
                    WelviVio.Controls.BelbeTec.Error(ex.Message);
                    if (tran != null)
                    {
                        TransactionStatus status = TransactionStatus.Uninitialized;
                        status = tran.GetStatus();
                        if (status == TransactionStatus.Started)
                        {
                            tran.RollBack();
                        }
                        else if (status == TransactionStatus.Error)
                        {
                            tran.RollBack();
                        }
                    }
                    conn.Close();
                    return Result.Failed;
                }
            }
        }
        #region 函数区
        /// <summary>
        /// Returns a FamilySymbol whose family name matches. When none is found, it loads the
        /// family file inside a SubTransaction and searches again.
        /// </summary>
        private FamilySymbol GetFamilySymbol(string familyTypeName, string filePath)
        {
            FamilySymbol fs = GetFamilySymbolByTypeName(familyTypeName);
            if (fs == null)
            {
                // A SubTransaction can only be started while an outer transaction is open, so this
                // helper must be called inside one, such as a pass of the loop.
                SubTransaction sub = new SubTransaction(m_doc);
                sub.Start();
                Family family = null;
                m_doc.LoadFamily(filePath, out family);
                // If LoadFamily does not return a family, the subtransaction is rolled back and
                // null is returned, which leaves the document unchanged.
                if (family == null)
                {
                    sub.RollBack();
                    return null;
                }
                // After a load the search is repeated; it can still return null if the loaded
                // family's name differs from the argument.
                fs = GetFamilySymbolByTypeName(familyTypeName);
                sub.Commit();
            }
            return fs;
        }
        /// <summary>
        /// Scans every FamilySymbol in the document and returns the first one whose owning
        /// Family.Name equals the argument, in collector order. It returns null for an empty
        /// collection or when nothing matches.
        /// </summary>
        private FamilySymbol GetFamilySymbolByTypeName(string familyTypeName)
        {
            List<Element> listFamilySymbol = WelviVio.Revit.HYElementFilter.GetElementByClass(typeof(FamilySymbol), m_doc);
            FamilySymbol fs = null;
            if (listFamilySymbol.Count > 0)
            {
                foreach (Element e in listFamilySymbol)
                {
                    FamilySymbol temp = e as FamilySymbol;
                    // The match is an exact, case-sensitive string comparison on the family name,
                    // not on the symbol's own type name.
                    if (temp != null && temp.Family.Name == familyTypeName)
                    {
                        fs = temp;
                        break;
                    }
                }
            }
            return fs;
        }

        #endregion
    }

}
