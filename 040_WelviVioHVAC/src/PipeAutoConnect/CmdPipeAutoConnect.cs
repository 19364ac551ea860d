/*
 * Runs a Revit command that joins selected pipes, ducts, conduits and cable trays with fittings.
 * Execute keeps a modeless options form open and loops over pick-and-connect passes. Each pass
 * takes the current selection or a rectangle or click pick, sorts the elements by category, and
 * calls the Deal methods for pipes, ducts and conduits inside one transaction; cable trays follow
 * after the commit, in their own transactions. With more than four elements, or four whose
 * projected lines do not all meet at one point, GetConnectGroups first pairs the elements by
 * direction, size and end-point distance. Each pair is then connected on its own.
 */
namespace WelviVio.HVAC.PipeAutoConnect
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Assist;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Electrical;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.DB.Plumbing;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using WelviVio.Controls;
    using WelviVio.HVAC.PipeAutoConnect.Forms;
    using WelviVio.HVAC.PipeAutoConnect.Utils;
    using WelviVio.HVAC.RiserAutoConnectUtils;
    using WelviVio.LIB;
    using WelviVio.LIB.HYControls;
    using WelviVio.Revit;
    using ZalreNor.TopologySuite;
    using VelbeNex.RevitTopologySuite;

    /// <summary>
    /// 多管连接
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdPipeAutoConnect : IExternalCommand
    {
        /// <summary>
        /// Cached owner window for the options form. It is filled from the current process's main
        /// window handle on the first run and kept in this static field, so later runs parent the
        /// form to the same window.
        /// </summary>
        public static WelviVio.LIB.HYWindowHandle hWndRevit = null;
        /// <summary>
        /// Direction tolerance in degrees, used by JoinGroups and GetRangeGroups. Two lines share a
        /// group when TwoLinesAngle is at most this value, or when the angle is within this value
        /// of 180. Example: angles of 7 and 173 both group (|180 - 173| = 5), while 15 does not.
        /// </summary>
        public static double dAngleState = 10;

        /// <summary>
        /// 得到当前视图平面对几何图形的交.
        /// 两条线判断是否相交.
        /// 对相交线进行排序分类.
        /// 将每个类中 找到 最近的两个线，进行连接.
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Autodesk.Revit.UI.Result Execute(
            ExternalCommandData commandData,
            ref string message,
            ElementSet elements)
        {
            //权限检测
            bool bOk = false;
            // When Product.IsMEIPRO() is true, the HVAC module authorization is not consulted.
            // Otherwise the EMI check for EMIModuleType.HVAC decides, and a failure returns Failed
            // without any message.
            if (WelviVio.LIB.Product.IsMEIPRO())
            {
                bOk = true;
            }
            else 
            {
                bOk = EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.HVAC);
            }
            if (!bOk) 
            {
                return Autodesk.Revit.UI.Result.Failed;
            }
            // The view checks run before the form or the hook exist, so these early returns need
            // no cleanup. The ProjectBrowser case returns Failed, while the DrawingSheet case
            // returns Cancelled.
            if (commandData.Application.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                System.Windows.Forms.MessageBox.Show("不能在面积图中做此操作!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return Autodesk.Revit.UI.Result.Failed;                
            }
            else if (commandData.Application.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.DrawingSheet)
            {
                System.Windows.Forms.MessageBox.Show("不能在明细表中做此操作!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            // Created before the try so that the catch blocks below can reach it and call HookStop
            // on exit.
            VelbeNex.EntQuickSel hook = new VelbeNex.EntQuickSel();
            // Receives the ids that RiserAutoConnectUtil.GetUnionId reports after each successful
            // riser connection. It is passed by reference into DealAutoConnectPipe and grows
            // across all passes.
            List<ElementId> lstDelId = new List<ElementId>();

            Document doc;
            Selection sel;
            try
            {
                if (commandData == null)
                {
                    throw new ArgumentNullException("commandData");
                }
                UIDocument uiDoc = commandData.Application.ActiveUIDocument;
                doc = uiDoc.Document;
                sel = uiDoc.Selection;
                // These four category lists are shared by all passes. They are cleared at the
                // start of every pass after the first, and replaced with fresh lists for each pair
                // in paired mode.
                List<MEPCurve> lstPipes = new List<MEPCurve>();
                List<MEPCurve> lstDucts = new List<MEPCurve>();
                List<MEPCurve> lstCDuits = new List<MEPCurve>();
                List<MEPCurve> lstCTrays = new List<MEPCurve>();
                // The filter and the four connector helpers are created once and reused by every
                // pass. Each Deal method reloads its angle from the form on every call, so a value
                // forced during one pass, such as 90 degrees, does not carry into the next.
                ISelectionFilter selFilter = new LinePipeFilter();
                SoldeDex pipeConnect = new SoldeDex();
                HYDuctConnect ductConnect = new HYDuctConnect();
                HYConduitConnect conduitConnect = new HYConduitConnect();
                HYCableTrayConnect ctrayConnect = new HYCableTrayConnect();
                IList<Element> elementSel = new List<Element>();
                // Pass counter. It is 0 only on the first pass, so a selection that existed before
                // the command started is used once; from the second pass on, the selection is
                // cleared and the user must pick again.
                int nSelState = 0;

                // The window handle is resolved only while the static field is still null.
                if (WelviVio.HVAC.PipeAutoConnect.CmdPipeAutoConnect.hWndRevit == null)
                { 
                    WelviVio.HVAC.PipeAutoConnect.CmdPipeAutoConnect.hWndRevit = new HYWindowHandle(Process.GetCurrentProcess().MainWindowHandle);
                }
                FrmPipeAutoConnect autoConnectForm = new FrmPipeAutoConnect(WelviVio.HVAC.PipeAutoConnect.CmdPipeAutoConnect.hWndRevit);
                // The form is shown modeless and owned by the Revit window when the handle is
                // nonzero, so it stays open while the picking calls below run.
                if (hWndRevit.Handle != IntPtr.Zero) autoConnectForm.Show(hWndRevit); else autoConnectForm.Show();
                //set doc focus
                int st = 0;
                // Each iteration is one pick-and-connect pass. The loop has no exit condition and
                // is left only through the return statements in its branches and handlers.
                while (true)
                {
                    // EscFlag is reset to true before each pick. The OperationCanceledException
                    // handler reads it to choose between ending the command and starting another
                    // pass.
                    autoConnectForm.EscFlag = true;
                    // st makes SetRvtFocus run only on the first pass, giving the Revit view focus
                    // before the first pick prompt.
                    if (st == 0)
                    {
                        autoConnectForm.SetRvtFocus();
                        ++st;
                    }
                    // One transaction per pass. The finally block rolls it back while it is still
                    // Started or in Error, so a pass that throws or returns before Commit leaves
                    // none of its pipe, duct or conduit changes in the model.
                    Transaction tranTran = new Transaction(doc, "多管连接操作");
                    try
                    {
                        if (nSelState != 0)
                        {
                            RevitVersionFuncs.ClearSelection(sel);
                            elementSel.Clear();
                            lstPipes.Clear();
                            lstDucts.Clear();
                            lstCDuits.Clear();
                            lstCTrays.Clear();
                        }
                        nSelState++;
                        //(///选中功能，ele_list中的IList<ElementId>对象)
                        if (sel.GetElementIds().Any())
                        {
                            // Elements already selected in Revit are taken as they are, without
                            // the LinePipeFilter check that the pick calls below apply.
                            foreach (ElementId id in sel.GetElementIds())
                            {
                                elementSel.Add(doc.GetElementById(id));
                            }
                        }
                        else
                        {
                            // With no current selection, the form's ConnectStyle chooses between a
                            // rectangle pick and a click-by-click pick; both use selFilter.
                            // Pressing Esc during either pick raises OperationCanceledException,
                            // which the handler below catches.
                            if (autoConnectForm.ConnectStyle == ConnectStyleEnum.Rect)
                            {
                                elementSel = sel.PickElementsByRectangle(selFilter, "请选择管道...");
                            }
                            else if (autoConnectForm.ConnectStyle == ConnectStyleEnum.Click)
                            {
                                IList<Reference> refList = uiDoc.Selection.PickObjects(ObjectType.Element, selFilter, "请选择管道...");
                                foreach (var pickRef in refList)
                                {
                                    elementSel.Add(doc.GetElement(pickRef));
                                }
                            }
                            // An empty pick shows the usage hint and starts the next pass. The
                            // transaction was never started, so the finally block has nothing to
                            // roll back.
                            if (elementSel.Count == 0)
                            {
                                WelviVio.Controls.BelbeTec.Show("请选择连接元素(默认连接前面三个选择,4个及以上将按照如下顺序样式:左边两个，右边两个)", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                continue;
                            }
                        }
                        // bStyle selects paired mode. More than four elements always use it,
                        // exactly four use it only when GetIntersectResult returns true, and three
                        // or fewer are connected as one batch.
                        bool bStyle = false;
                        if (elementSel.Count > 4)
                        {
                            bStyle = true;
                        }
                        if (elementSel.Count == 4)
                        {
                            bStyle = GetIntersectResult(doc, elementSel);
                        }
                        if (bStyle)
                        {
                            List<Element> lstElemsTwo = new List<Element>();
                            List<Element> lstElemsOne = new List<Element>();
                            // GetConnectGroups fills the two lists index by index: element i of
                            // lstElemsOne is connected to element i of lstElemsTwo. When it fails
                            // it has already shown its own message, and the command ends with
                            // Failed.
                            if (!GetConnectGroups(doc, elementSel, ref lstElemsTwo, ref lstElemsOne))
                            {
                                return Autodesk.Revit.UI.Result.Failed;
                            }
                            //执行操作
                            for (int i = 0; i < lstElemsOne.Count; ++i)
                            {
                                // Each pair goes through the same category split as the batch
                                // path, but into fresh lists that hold only these two elements. If
                                // the two differ in category, each list gets one element, and the
                                // Deal methods, which need at least two, do nothing for them.
                                Element ele1 = lstElemsOne[i];
                                Element ele2 = lstElemsTwo[i];
                                List<Element> lstElemsTemp = new List<Element>();
                                lstElemsTemp.Add(ele1);
                                lstElemsTemp.Add(ele2);
                                //清空一次.
                                lstPipes = new List<MEPCurve>();
                                lstDucts = new List<MEPCurve>();
                                lstCDuits = new List<MEPCurve>();
                                lstCTrays = new List<MEPCurve>();
                                foreach (Element ele in lstElemsTemp)
                                {
                                    if (ele is Pipe)
                                        lstPipes.Add(ele as Pipe);
                                    else if (ele is Duct)
                                        lstDucts.Add(ele as Duct);
                                    else if (ele is Conduit)
                                        lstCDuits.Add(ele as Conduit);
                                    else if (ele is CableTray)
                                        lstCTrays.Add(ele as CableTray);
                                }
                                // The same Transaction object is started for every pair and
                                // committed before the cable tray step of that pair.
                                tranTran.Start();
                                int nMark = 0;
                                //处理管
                                DealAutoConnectPipe(lstPipes, autoConnectForm, pipeConnect, doc, ref lstDelId, out nMark);
                                // A nMark of -1 from any Deal method ends the whole command with
                                // Failed. The finally block then rolls back this pair's
                                // uncommitted changes, while pairs committed earlier in the loop
                                // stay in the model.
                                if ((-1) == nMark)
                                {
                                    System.Windows.Forms.MessageBox.Show("操作失败!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return Autodesk.Revit.UI.Result.Failed;
                                }

                                //处理风管
                                DealAutoConnectDuct(lstDucts, autoConnectForm, ductConnect, doc, out nMark);
                                if ((-1) == nMark)
                                {
                                    System.Windows.Forms.MessageBox.Show("操作失败!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return Autodesk.Revit.UI.Result.Failed;
                                }

                                //处理线管
                                DealAutoConnectConduit(lstCDuits, autoConnectForm, conduitConnect, doc, out nMark);
                                if ((-1) == nMark)
                                {
                                    System.Windows.Forms.MessageBox.Show("操作失败!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return Autodesk.Revit.UI.Result.Failed;
                                }

                                //处理桥架
                                tranTran.Commit();
                                DealAutoConnectCableTray(lstCTrays, autoConnectForm, ctrayConnect, doc);
                            }
                        }
                        else//执行操作
                        {
                            // Batch path: every picked element is sorted by category, elements of
                            // any other kind are ignored, and each Deal method handles only its
                            // own list.
                            foreach (Element ele in elementSel)
                            {
                                if (ele is Pipe)
                                    lstPipes.Add(ele as Pipe);
                                else if (ele is Duct)
                                    lstDucts.Add(ele as Duct);
                                else if (ele is Conduit)
                                    lstCDuits.Add(ele as Conduit);
                                else if (ele is CableTray)
                                    lstCTrays.Add(ele as CableTray);
                            }
                            // Pipes, ducts and conduits are handled inside this one transaction,
                            // in that order. If any of them reports -1, the command ends and the
                            // finally block undoes the work already done in this pass.
                            tranTran.Start();
                            int nMark = 0;
                            //处理管
                            DealAutoConnectPipe(lstPipes, autoConnectForm, pipeConnect, doc,ref lstDelId, out nMark);
                            if ((-1) == nMark)
                            {
                                System.Windows.Forms.MessageBox.Show("操作失败!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return Autodesk.Revit.UI.Result.Failed;
                            }

                            //处理风管
                            DealAutoConnectDuct(lstDucts, autoConnectForm, ductConnect, doc, out nMark);
                            if ((-1) == nMark)
                            {
                                System.Windows.Forms.MessageBox.Show("操作失败!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return Autodesk.Revit.UI.Result.Failed;
                            }

                            //处理线管
                            DealAutoConnectConduit(lstCDuits, autoConnectForm, conduitConnect, doc, out nMark);
                            if ((-1) == nMark)
                            {
                                System.Windows.Forms.MessageBox.Show("操作失败!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return Autodesk.Revit.UI.Result.Failed;
                            }
                            //处理桥架
                            tranTran.Commit();
                            // Cable tray failures inside this call are rolled back in its own
                            // transactions. Only its final NewSomeConnect failure throws, and the
                            // general catch below turns that into a message and the end of the
                            // command.
                            DealAutoConnectCableTray(lstCTrays, autoConnectForm, ctrayConnect, doc);
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        /**
                         * 用户按esc -> 如果没捉取线则EscFlag为false->:继续执行操作:如果捉到线了:EscFlag = true
                         * 如果捉到线了则退出
                         */
                        if (autoConnectForm.EscFlag)
                        {
                            // Ending the command here stops the hook and closes the form before
                            // reporting Succeeded.
                            hook.HookStop();
                            autoConnectForm.Close();
                            return Autodesk.Revit.UI.Result.Succeeded;
                        }
                        else
                        {
                            // When EscFlag is false, the cancel only abandons this pick, and the
                            // loop starts a new pass.
                            continue;
                        }
                    }
                    catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
                    {                        
                        // An InvalidOperationException with nothing selected is treated as an
                        // empty pick: the hint is shown, the form closes and the command ends with
                        // Succeeded. With elements selected, only the message is shown, and the
                        // loop continues with the next pass.
                        if (elementSel.Count() == 0)
                        {
                            WelviVio.Controls.BelbeTec.Show("请选择连接元素(默认连接前面三个选择,4个及以上将按照如下顺序样式:左边两个，右边两个)", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            autoConnectForm.Close();
                            return Autodesk.Revit.UI.Result.Succeeded;
                        }
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                    catch (Exception e)
                    {
                        // Any other exception ends the command with Succeeded. In a ProjectBrowser
                        // view it ends silently; otherwise it shows the exception message and
                        // closes the form first.
                        if (commandData.Application.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.ProjectBrowser)
                        {
                            hook.HookStop();
                            return Autodesk.Revit.UI.Result.Succeeded;
                        }
                        WelviVio.Controls.BelbeTec.Show(e.Message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        autoConnectForm.Close();
                        hook.HookStop();
                        return Autodesk.Revit.UI.Result.Succeeded;
                    }
                    finally
                    {
                        // Runs after every pass, including continue and return. Commit leaves the
                        // transaction Committed, so only a transaction left Started or in Error is
                        // rolled back.
                        if (tranTran != null)
                        {
                            TransactionStatus status = TransactionStatus.Uninitialized;
                            status = tranTran.GetStatus();
                            if (status == TransactionStatus.Started)
                            {
                                tranTran.RollBack();
                            }
                            else if (status == TransactionStatus.Error)
                            {
                                tranTran.RollBack();
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Reached only for cancellations raised outside the per-pass try, because that try
                // handles its own.
                hook.HookStop();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Errors raised outside the per-pass try end the command with Succeeded after a
                // message; the ProjectBrowser view gets its own wording.
                if (commandData.Application.ActiveUIDocument.Document.ActiveView.ViewType == ViewType.ProjectBrowser)
                {
                    BelbeTec.Show("不能在面积图上做此操作!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    hook.HookStop();
                    return Autodesk.Revit.UI.Result.Succeeded;
                }
                System.Windows.Forms.MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);                
                hook.HookStop();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
        }

        /// <summary>
        /// chk the line is cross?
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIntersectResult(
            Document doc, IList<Element> elementSelection)
        {
            // Decides paired mode for exactly four elements. Each location line is moved onto a
            // plane through the view origin that faces the view direction, so lines at different
            // heights are compared as they appear in the view. The method reads indices 0 to 3 and
            // expects each element's location to be a LocationCurve holding a Line.
            Plane spatialElementPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin); // 所有投影平面按照当前视图创建 
            WelviVio.Revit.ObmeMex line1 = new WelviVio.Revit.ObmeMex(CalcProjCurveOnPlane(((elementSelection[0].Location as LocationCurve).Curve as Line), spatialElementPlane)as Line); // 所有管线投影到所创建的平面上 
            WelviVio.Revit.ObmeMex line2 = new WelviVio.Revit.ObmeMex(CalcProjCurveOnPlane(((elementSelection[1].Location as LocationCurve).Curve as Line), spatialElementPlane) as Line); // 所有管线投影到所创建的平面上 
            WelviVio.Revit.ObmeMex line3 = new WelviVio.Revit.ObmeMex(CalcProjCurveOnPlane(((elementSelection[2].Location as LocationCurve).Curve as Line), spatialElementPlane) as Line); // 所有管线投影到所创建的平面上 
            WelviVio.Revit.ObmeMex line4 = new WelviVio.Revit.ObmeMex(CalcProjCurveOnPlane(((elementSelection[3].Location as LocationCurve).Curve as Line), spatialElementPlane) as Line); // 所有管线投影到所创建的平面上 
            //两线求交必须有一方是左延长线或延长线.
            //如果有一方不是延长线则要先将line1改变成延长线再求交
            line1.MakeUnBound();
            line2.MakeUnBound();
            line3.MakeUnBound();
            line4.MakeUnBound();
            List<XYZ> lstIntersect = new List<XYZ>();
            // The six tests cover every pair of the four lines (4 choose 2 = 6). A null entry
            // means that pair has no intersection point.
            lstIntersect.Add(line1.IntersectionPoint(line2.Line));
            lstIntersect.Add(line1.IntersectionPoint(line3.Line));
            lstIntersect.Add(line1.IntersectionPoint(line4.Line));
            lstIntersect.Add(line2.IntersectionPoint(line3.Line));
            lstIntersect.Add(line2.IntersectionPoint(line4.Line));
            lstIntersect.Add(line3.IntersectionPoint(line4.Line));
            // When no pair meets at all, as with four parallel lines, the result is true, which
            // selects paired mode.
            if (lstIntersect[0] == null && lstIntersect[1] == null && lstIntersect[2] == null && lstIntersect[3] == null && lstIntersect[4] == null && lstIntersect[5] == null)
            {
                //不相交
                return true;
            }
            else
            {
                //全相交
                for (int i = 0; i < lstIntersect.Count; ++i)
                {
                    // Otherwise the result is true as soon as two non-null points differ, and
                    // false only when every non-null point is the same. Example: two level and two
                    // upright lines forming a grid meet at four different points, giving true.
                    // Four lines through one point give six equal points, giving false, so Execute
                    // connects them as one batch.
                    for (int j = i + 1; j < lstIntersect.Count; ++j)
                    {
                        if (lstIntersect[i] != null && lstIntersect[j] != null)
                        {
                            //交点不重合
                            if (!lstIntersect[i].IsAlmostEqualTo(lstIntersect[j]))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 处理管的连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DealAutoConnectPipe(
            IList<MEPCurve> pipes, FrmPipeAutoConnect form,
            SoldeDex myPipeConnect, Document doc, ref List<ElementId> lstDelId,out int nMark)
        {
            // nMark stays 0 for success or for nothing to do, and -1 tells Execute to stop. Fewer
            // than two pipes leave it at 0 without touching the model.
            nMark = 0;
            if (pipes != null && pipes.Count >= 2)
            {
                // RiserAutoConnectUtil is tried first, with the form's angle. On success its union
                // ids are recorded and the method returns without running SoldeDex or Regenerate.
                var o = new RiserAutoConnectUtil(pipes.Cast<MEPCurve>().ToList());
                o.m_dAngle = form.GetComboAngle();
                //识别立管-找直接可连接对象.
                if (o.AutoConnectRiser())
                {
                    lstDelId.AddRange(o.GetUnionId());
                    return;
                }
                else
                {
                    //找相交不连接的立管
                    if (o.HasAction)
                    {
                        // A riser attempt that fails after HasAction became true is reported as a
                        // failure at once. SoldeDex is tried only when the riser step did nothing.
                        nMark = -1;
                        return;
                    }
                    else
                    {
                        //有效的角度.
                        myPipeConnect.dAngle = form.GetComboAngle();
                        // The list holds only elements that passed the is-Pipe test in Execute, so
                        // the Cast to Pipe succeeds. A false return maps to -1.
                        if (!myPipeConnect.NewSomeConnect(pipes.Cast<Pipe>().ToList()))
                        {
                            nMark = -1;
                            return;
                        }
                        // Regenerate updates the model inside the open transaction, so the duct
                        // and conduit steps that follow work on current geometry.
                        doc.Regenerate();
                    }
                }
            }
        }

        /// <summary>
        /// 处理风管的连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DealAutoConnectDuct(IList<MEPCurve> ducts, FrmPipeAutoConnect form,
            HYDuctConnect ductConnect, Document doc ,out int nMark)
        {
            // Same nMark contract as the pipe step. The flags are reset on every call because the
            // same HYDuctConnect instance serves all passes. Only the first two ducts are
            // classified, though NewSomeConnect and the fallbacks receive the whole list.
            nMark = 0;
            ductConnect.bIsRect = false;
            ductConnect.bIsYZW = false;
            if (ducts != null && ducts.Count >= 2)
            {
                ductConnect.dAngle = form.GetComboAngle();
                HYPiping<Duct> hyduct1 = new HYPiping<Duct>(ducts[0] as Duct);
                HYPiping<Duct> hyduct2 = new HYPiping<Duct>(ducts[1] as Duct);
                // End faces of the first two ducts, found by GetPlanarFace; the classification
                // methods compare their outlines.
                PlanarFace pFace1 = GetPlanarFace(hyduct1.Piping);
                PlanarFace pFace2 = GetPlanarFace(hyduct2.Piping);

                // Both ducts vertical: their end faces are compared on a plane normal to the first
                // duct, and the resulting relation picks the joining method.
                if (hyduct1.IsZAxis() && hyduct2.IsZAxis())
                {
                    TopologyRelateKindEnum relate = SelectConnectTypeZAxis(pFace1, pFace2, doc, hyduct1.Piping, hyduct2.Piping);
                    // Overlapping or nested sections get a transition fitting. Its result is not
                    // checked, so nMark stays 0.
                    if (relate == TopologyRelateKindEnum.Overlaps || relate == TopologyRelateKindEnum.Contains)//重合包含的连接类型
                    {
                        ductConnect.NewTransitionFitting(ducts.Cast<Duct>().ToList());
                        return;
                    }
                    else if (relate == TopologyRelateKindEnum.Disjoint)//相离
                    {
                        // Sections that do not touch are merged with Combine on the first duct,
                        // and no fitting is made.
                        hyduct1.Combine(hyduct2.Piping);
                    }
                    else//垂直相交
                    {//不考虑风管终点在另一风管内的情况
                        //找出两风管最近的端点
                        //创建管连接至另一管
                        //将创建的管延长至另一管.
                        Connector connTemped1 = null;
                        // Any other relation builds a link. The loops find the connector pair, one
                        // on each duct, with the smallest 3D distance between their origins.
                        Connector connTemped2 = null;
                        double dLength = double.MaxValue;

                        foreach (Connector conn1 in hyduct1.Piping.ConnectorManager.Connectors)
                        {
                            foreach (Connector connSecond in hyduct2.Piping.ConnectorManager.Connectors)
                            {
                                double distance = conn1.Origin.DistanceTo(connSecond.Origin);
                                if (distance < dLength)
                                {
                                    connTemped1 = conn1;
                                    connTemped2 = connSecond;
                                    dLength = distance;
                                }
                            }
                        }
                        // o2 is the second duct's connector point moved to the first connector's
                        // height, so the first link line is level.
                        XYZ o2 = new XYZ(connTemped2.Origin.X, connTemped2.Origin.Y, connTemped1.Origin.Z);
                        Line line = Line.CreateBound(connTemped1.Origin, o2);

                        // The link is a copy of the first duct, placed with a zero offset and then
                        // moved onto the line, so it carries the first duct's type and size.
                        MEPCurve duct = doc.GetElement(
                        ElementTransformUtils.CopyElement(doc,
                            hyduct1.Piping.Id, XYZ.Zero).First()) as MEPCurve;

                        LocationCurve locationCurve = duct.Location as LocationCurve;
                        locationCurve.Curve = line;
                        double dist = connTemped1.Origin.DistanceTo(o2);
                        //如果坡度大于0时,先计算管道深入长度 以同等大小放缩计算长度.
                        double dist2 = 0;
                        // Unless the form angle is exactly pi/2, the link end rises or drops by
                        // dist * tan(angle). Example: dist = 2 and angle = pi/4 give tan = 1, so
                        // dist2 = 2. At pi/2, dist2 stays 0 and the link stays level.
                        if (!ductConnect.dAngle.Equals(Math.PI / 2))
                        {
                            dist2 = dist * Math.Tan(ductConnect.dAngle);
                        }

                        //判断已存在管坐标在斜管的下面还是上面
                        double midZ = (hyduct1.Piping.Location as LocationCurve).Curve.GetEndPoint(0).Z + (hyduct1.Piping.Location as LocationCurve).Curve.GetEndPoint(1).Z;
                        midZ = midZ / 2;

                        // midZ is the mean height of the first duct's two ends. dir is +1 when the
                        // second connector is at or above midZ, and -1 when it is below. Example:
                        // ends at 0 and 10 give midZ = 5, so a connector at 7 gives dir = 1.
                        double dir = connTemped2.Origin.Z >= midZ ? 1 : -1;  //1为同方向

                        if (dir == 1)
                        {
                            //该管在另一竖直线上方
                            if (connTemped2.Origin.Z < midZ)
                            {
                                return;
                            }
                        }
                        else
                        {
                            //该管在另一竖直线下方
                            if (connTemped2.Origin.Z > midZ)
                            {
                                return;
                            }
                        }

                        // o3 lies over the second connector's plan point, at the first connector's
                        // height plus dist2 * dir. The link is moved to end there, and the second
                        // duct is extended to reach o3.
                        XYZ o3 = new XYZ(connTemped2.Origin.X, connTemped2.Origin.Y, connTemped1.Origin.Z + dist2 * dir);
                        locationCurve.Curve = Line.CreateBound(connTemped1.Origin, o3);
                        MEPCurve hyductTemped2 = hyduct2.Piping;
                        HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.ExtendMepToPoint(o3, ref hyductTemped2);
                        double outDistance = 0.0;

                        // The copy's connectors nearest its two ends are looked up by position.
                        // Elbows then join its start to the first duct and its end to the second.
                        Connector conn = HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.GetNearPointConnector(duct,
                                                   connTemped1.Origin,
                                                   out outDistance);

                        Connector conn2 = HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.GetNearPointConnector(duct,
                                                   o3,
                                                   out outDistance);
                        //以上代码根据距离连接上一风管，可以改成根据角度连接上风管.
                        if (connTemped1 != null && connTemped2 != null)
                        {
                            doc.Create.NewElbowFitting(conn, connTemped1);
                            doc.Create.NewElbowFitting(conn2, connTemped2);
                        }
                    }
                }
                else
                {
                    // At least one duct is not vertical. For a rectangular first duct, exactly one
                    // vertical duct with an angle under pi/2 needs the user to accept 90 degrees;
                    // declining returns with nMark 0 and no change. The forced value lives only in
                    // ductConnect, until the next call reloads the angle from the form.
                    if (hyduct1.IsRect())
                    {
                        if ((hyduct1.IsZAxis() && !hyduct2.IsZAxis()) ||
                            (!hyduct1.IsZAxis() && hyduct2.IsZAxis()))
                        {
                            if (ductConnect.dAngle < Math.PI / 2)
                            {
                                if (System.Windows.Forms.MessageBox.Show(
                                      "此操作将导致默认设置修改为90度,是否继续?",
                                      "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                      != System.Windows.Forms.DialogResult.Yes)
                                {
                                    return;
                                }
                                else
                                {
                                    ductConnect.dAngle = Math.PI / 2;
                                }
                            }
                        }
                        else if (ductConnect.dAngle <= Math.PI / 2)  //矩形风管连接
                        {
                            // With neither duct vertical and an angle of at most pi/2, rectangular
                            // handling is switched on for NewSomeConnect.
                            ductConnect.bIsRect = true;
                        }
                    }
                    // Fallback chain. NewSomeConnect runs first. When it fails and bIsYZW is
                    // false, a tee fitting by angle is tried. When bIsYZW is true after that call,
                    // the end faces are classified again and either a transition or an elbow
                    // connection is tried.
                    bool bConnected = ductConnect.NewSomeConnect(ducts.Cast<Duct>().ToList());
                    if (!bConnected)
                    {
                        if (!ductConnect.bIsYZW)
                        {
                            bConnected = HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.ConnectMepTeeFittingForAngle(ducts.Cast<MEPCurve>().ToList(),
                                ductConnect.dAngle, doc, true);
                        }

                        if (!bConnected && ductConnect.bIsYZW)
                        {
                            //检查是否风管平行,垂直等
                            TopologyRelateKindEnum relate = SelectConnectType(pFace1, pFace2, doc, hyduct1.Piping, hyduct2.Piping);
                            // SelectConnectType rotates the projected outlines before comparing
                            // them, unlike SelectConnectTypeZAxis, which is used for two vertical
                            // ducts.
                            if (relate == TopologyRelateKindEnum.Overlaps || relate == TopologyRelateKindEnum.Contains)//重合包含的连接类型
                            {
                                bConnected = ductConnect.NewTransitionFitting(ducts.Cast<Duct>().ToList());
                            }
                            else
                            {
                                //立管连接
                                bConnected = HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.ConnectMepEblowFittingForAngle(ducts.Cast<MEPCurve>().ToList(), ductConnect.dAngle, doc);
                            }
                        }
                    }
                    // The step reports -1 only when every route failed. A success is followed by
                    // Regenerate, as in the pipe step.
                    if (!bConnected)
                    {
                        nMark = -1;
                        return;
                    }
                    doc.Regenerate();
                }
            }
        }
                
        /// <summary>
        /// Returns the first planar face, across all solids in the element's geometry, whose normal
        /// is parallel to the element's location line; for a straight run this is an end face.
        /// Returns null when no solid has such a face. The location must be a LocationCurve holding
        /// a Line, because its Direction is read for every planar face.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PlanarFace GetPlanarFace(Element duct)
        {
            //获取构件的geometry (几何对象)中与走向垂直的面
            Options options = new Options();
            options.ComputeReferences = true;

            foreach (GeometryObject geoObject in duct.get_Geometry(options))
            {
                var solid = geoObject as Solid;

                if (solid != null)
                {
                    foreach (var obj in solid.Faces)
                    {
                        var face = obj as Face;
                        PlanarFace plnrface = face as PlanarFace;
                        Line samllLine = (duct.Location as LocationCurve).Curve as Line;
                        if (plnrface != null)
                        {
                            if (plnrface.FaceNormal.IsParallelTo(samllLine.Direction))
                            {
                                return plnrface;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取两风管的连接类型
        /// </summary>
        /// <param name="planarFaceOne">风管1的截面</param>
        /// <param name="planarFaceTwo">风管2的截面</param>
        /// <param name="doc">当前文档</param>
        /// <param name="hyDuct">风管*</param>
        /// <param name="hyDuct1">风管*</param>
        /// <returns>两风管的连接类型</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TopologyRelateKindEnum SelectConnectType(PlanarFace planarFaceOne, PlanarFace planarFaceTwo, Document doc, Element hyDuct, Element hyDuct1)
        {
            // Classifies how two end faces relate. Both faces are projected onto a plane through
            // the view origin, normal to the first element's direction, turned by one shared
            // rotation, and handed to RevitPolygonRelateOperater as polygons.
            XYZ v = ((hyDuct.Location as LocationCurve).Curve as Line).Direction;
            Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            XYZ projFNormalect = CalcProjPointByPlane(planarFaceOne.FaceNormal, plane);
            // Measures the face normal's slope out of XY, taken as negative (0 for a level pipe),
            // and rotating by (pi/2 - angle) about the cross axis lays both sections flat before
            // comparing polygons.
            double angel = -planarFaceOne.FaceNormal.AngleTo(projFNormalect);
            // The rotation axis is the normal crossed with its plan projection. When the two are
            // parallel, as for a level normal whose projection equals itself, that product would
            // be zero, so the normal is crossed with the Z axis instead.
            XYZ cross;
            //盘查向量是否共线
            if (projFNormalect.IsParallelTo(planarFaceOne.FaceNormal))
            {
                cross = planarFaceOne.FaceNormal.CrossProduct(XYZ.BasisZ);
            }
            else
            {
                cross = planarFaceOne.FaceNormal.CrossProduct(projFNormalect);
            }
            Transform transform = Transform.CreateRotation(cross, Math.PI / 2 - angel);
            //创建旋转平面
            Plane plane2 = RevitVersionFuncs.CreatePlanByNormalAndOrigin(v, doc.ActiveView.Origin);
            // The same transform is applied to both faces, so their positions relative to each
            // other on the plane are kept.
            RevitPolygonDataBean polDataOne = GetPolygonDataFromFilledRegion(planarFaceOne, plane2, transform);
            RevitPolygonDataBean polDataTwo = GetPolygonDataFromFilledRegion(planarFaceTwo, plane2, transform);
            RevitPolygonRelateOperater reOperater = new RevitPolygonRelateOperater();
            TopologyRelateKindEnum relateKindEnum = default(TopologyRelateKindEnum);
            if (!reOperater.TryGetPolygonRelate(polDataOne, polDataTwo, out relateKindEnum))
            {
                // IndependenceRelation is returned when the polygon relation cannot be computed; callers then
                // take the crossing or fallback branch.
                return TopologyRelateKindEnum.IndependenceRelation;
            }
            return relateKindEnum;
        }
        /// <summary>
        /// 处理平行的管线
        /// </summary>
        /// <param name="planarFaceOne">风管1截面</param>
        /// <param name="planarFaceTwo">风管2截面</param>
        /// <param name="doc">当前文档</param>
        /// <param name="hyDuct">风管1</param>
        /// <param name="hyDuct1">风管2</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TopologyRelateKindEnum SelectConnectTypeZAxis(PlanarFace planarFaceOne, PlanarFace planarFaceTwo, Document doc, Element hyDuct, Element hyDuct1)
        {
            // Variant for two vertical elements. The faces are projected onto a plane through the
            // view origin, normal to the first element, with no rotation. If the polygons cannot
            // be related, the result is IndependenceRelation, which callers handle in their
            // crossing branch.
            XYZ v = ((hyDuct.Location as LocationCurve).Curve as Line).Direction;
            Plane minPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(v, doc.ActiveView.Origin);
            RevitPolygonDataBean polDataOne = GetPolygonDataFromFilledRegion(planarFaceOne, minPlane, null);
            RevitPolygonDataBean polDataTwo = GetPolygonDataFromFilledRegion(planarFaceTwo, minPlane, null);
            RevitPolygonRelateOperater reOperater = new RevitPolygonRelateOperater();
            TopologyRelateKindEnum relateKindEnum = default(TopologyRelateKindEnum);
            if (!reOperater.TryGetPolygonRelate(polDataOne, polDataTwo, out relateKindEnum))
            {
                return TopologyRelateKindEnum.IndependenceRelation;
            }
            return relateKindEnum;
        }

        /// <summary>
        /// 获取与构建所在平面平行的面的投影点
        /// </summary>
        /// <param name="planarFaceOne">平面</param>
        /// <param name="pt">投影点</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetPoint(PlanarFace planarFaceOne, XYZ pt)
        {
            // Projects pt onto the z = 0 plane, projects that point onto the face, and drops the
            // face point back to z = 0. Line ad runs from pt to the face point, and bc is its plan
            // shadow, so the two unbounded lines lie in one vertical plane. The single
            // intersection returned is where ad crosses z = 0; null comes back when they do not
            // meet in exactly one point, as when ad is level.
            Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);
            XYZ projectect = CalcProjPointByPlane(pt, plane);
            XYZ face = planarFaceOne.Project(projectect).XYZPoint;
            XYZ project = CalcProjPointByPlane(face, plane);
            Line ad = Line.CreateBound(pt, face);
            Line bc = Line.CreateBound(projectect, project);
            ad.MakeUnbound();
            bc.MakeUnbound();
            IntersectionResultArray pts;
            SetComparisonResult result = ad.Intersect(bc, out pts);
            if (result != SetComparisonResult.Overlap)
            {
                return null;
            }
            if (pts == null || pts.Size != 1)
            {
                return null;
            }
            return pts.get_Item(0).XYZPoint;
        }
        /// <summary>
        /// 获得风管截面多边形二维数据
        /// </summary>
        /// <returns>风管截面多边形二维数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RevitPolygonDataBean GetPolygonDataFromFilledRegion(PlanarFace tempFace, Plane plane, Transform transform)
        {
            // Builds the outline from the face's first edge loop and, when there are more loops, a
            // list of the rest; cll stays null for a face with one loop. Each edge is projected
            // onto the plane with CalcProjCurveOnPlane and then transformed when a transform is
            // given.
            CurveLoop cl = new CurveLoop();
            List<CurveLoop> cll = null;
            foreach (Edge item in tempFace.EdgeLoops.get_Item(0))
            {
                //将当前对象上的线投影到指定的平面上
                Curve curveMid = CalcProjCurveOnPlane(item.AsCurve(), plane);
                //将投影转化为轴投影
                if (transform != null)
                {
                    Curve curve = RevitVersionFuncs.CreateTransformed(transform, curveMid);
                    cl.Append(curve);
                }
                else
                {
                    cl.Append(curveMid);
                }
            }
            // Loops after the first are collected apart from the outer outline and passed as the
            // second constructor argument.
            if (tempFace.EdgeLoops.Size > 1)
            {
                cll = new List<CurveLoop>();
                CurveLoop curveLoopMid = null;
                for (int i = 1; i < tempFace.EdgeLoops.Size; i++)
                {
                    curveLoopMid = new CurveLoop();
                    foreach (Edge item in tempFace.EdgeLoops.get_Item(i))
                    {
                        //将当前对象上的线投影到指定的平面上
                        Curve curveMid = CalcProjCurveOnPlane(item.AsCurve(), plane);
                        //将投影转化为轴投影
                        if (transform != null)
                        {
                            Curve curve = RevitVersionFuncs.CreateTransformed(transform, curveMid);
                            curveLoopMid.Append(curve);
                        }
                        else
                        {
                            curveLoopMid.Append(curveMid);
                        }
                    }
                    cll.Add(curveLoopMid);
                }
            }
            return new RevitPolygonDataBean(cl, cll, 3);
        }
        /// <summary>
        /// The foot of the perpendicular is the midpoint between a point and its mirror image in
        /// the plane. Example: plane z = 0 and point (1, 2, 5) give mirror (1, 2, -5) and result
        /// (1, 2, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalcProjPointByPlane(XYZ ptTest, Plane planeProj)
        {
            Transform transformRevit = Transform.CreateReflection(planeProj); //创建反射
            XYZ ptMirrTest = transformRevit.OfPoint(ptTest); //计算当前点的镜像点
            return (ptMirrTest + ptTest) * 0.5; //计算两点之间的垂直平分点
        }
        /// <summary>
        /// 计算一条线在平面上的投影
        /// </summary>
        /// <param name="cv">要投影的线</param>
        /// <param name="planePrj">被投影的平面</param>
        /// <returns>投影以后的线对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve CalcProjCurveOnPlane(Curve cv, Plane planePrj)
        {
            // The whole curve is moved by the offset that carries its start point onto the plane.
            // The result lies in the plane only when the curve is parallel to it; otherwise only
            // the start point lands on the plane. Example: with plane z = 0, a level line at z = 3
            // moves down by 3.
            XYZ ptStart = cv.GetEndPoint(0);//找到当前线的起点
            XYZ ptXyzMove = CalcProjPointByPlane(ptStart, planePrj) - ptStart; //计算当前起点对被投影平面的投影点之差
            Transform transFormMove = Transform.CreateTranslation(ptXyzMove);//创建按转换
            return cv.CreateTransformed(transFormMove);//转换当前线
        }
        /// <summary>
        /// 处理线管的连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DealAutoConnectConduit(IList<MEPCurve> conduits, FrmPipeAutoConnect form, 
            HYConduitConnect conduitConnect, Document doc ,out int nMark)
        {
            //未成功执行返回错误状态.
            nMark = 0;
            // Needs at least two conduits. The list holds only Conduit elements from Execute's
            // split, so the Cast succeeds, and a false NewSomeConnect result becomes -1. Fewer
            // than two conduits leave nMark 0 and the model unchanged.
            if (conduits != null && conduits.Count >= 2)
            {
                conduitConnect.dAngle = form.GetComboAngle();
                if (!conduitConnect.NewSomeConnect(conduits.Cast<Conduit>().ToList()))
                {
                    nMark = -1;
                    return;
                }
                doc.Regenerate();
            }
        }

        /// <summary>
        /// 桥架的多管连接, 目前选择两个进行连接.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DealAutoConnectCableTray(
            IList<MEPCurve> cableTrays, FrmPipeAutoConnect form, 
            HYCableTrayConnect ctrayConnect, Document doc)
        {
            // Unlike the other steps, this one has no nMark and runs after Execute's transaction
            // has committed. Each branch therefore starts and ends its own transaction and rolls
            // it back on an exception. Only the first two trays are classified, and bIsVertical is
            // reset on each call because the same helper serves all passes.
            ctrayConnect.bIsVertical = false;
            if (cableTrays != null && cableTrays.Count >= 2)
            {
                ctrayConnect.dAngle = form.GetComboAngle();
                HYPiping<MEPCurve> elementFirst = new HYPiping<MEPCurve>(cableTrays[0]);
                HYPiping<MEPCurve> elementSecond = new HYPiping<MEPCurve>(cableTrays[1]);
                PlanarFace pFace1 = GetPlanarFace(elementFirst.Piping);
                PlanarFace pFace2 = GetPlanarFace(elementSecond.Piping);

                // Both trays vertical: the relation from SelectConnectTypeZAxis picks a
                // transition, a Combine, or a link with elbows, as for ducts.
                if (elementFirst.IsZAxis() && elementSecond.IsZAxis())
                {
                    ZalreNor.TopologySuite.TopologyRelateKindEnum relate = SelectConnectTypeZAxis(pFace1, pFace2, doc, elementFirst.Piping, elementSecond.Piping);
                    if (relate == TopologyRelateKindEnum.Overlaps || relate == TopologyRelateKindEnum.Contains)//重合包含的连接类型
                    {
                        Transaction tranTran = new Transaction(doc, "多管连接操作");
                        tranTran.Start();
                        try
                        {
                            HYCableTray<CableTray> cableTray1 = new HYCableTray<CableTray>(cableTrays.Cast<CableTray>().ToList()[0]);
                            new HYCableTray<CableTray>(cableTrays.Cast<CableTray>().ToList()[1]);
                            IList<Connector> connSet1 = new List<Connector>();
                            // GetAppropriateConnector yields the connector pair to join. Because
                            // && binds before ||, the condition reads as: either connector is
                            // null, or both are already connected. Either case shows a message and
                            // undoes the transaction.
                            connSet1 = cableTray1.GetAppropriateConnector(cableTrays.Cast<CableTray>().ToList()[1]);
                            if (connSet1[0] == null || connSet1[1] == null || connSet1[0].IsConnected && connSet1[1].IsConnected)
                            {  //抛出异常形式退出多管连接功能或进行后续操作
                                MessageBox.Show("未选择可用连接桥架.");
                                tranTran.RollBack();
                                return;
                            }

                            // The transition fitting type is applied for cableTray1 before the
                            // fitting is created.
                            doc.ApplyTrayFittingType(CableTrayFittingType.Transition, cableTray1);
                            doc.Create.NewTransitionFitting(connSet1[0], connSet1[1]);
                            tranTran.Commit();
                        }
                        catch
                        {
                            tranTran.RollBack();
                        }
                    }
                    else if (relate == TopologyRelateKindEnum.Disjoint)//相离
                    {
                        // Sections that do not touch are merged with Combine, in a transaction of
                        // their own.
                        Transaction tranTran = new Transaction(doc, "多管连接操作");
                        tranTran.Start();
                        try
                        {
                            elementFirst.Combine(elementSecond.Piping);
                            tranTran.Commit();
                        }
                        catch
                        {
                            tranTran.RollBack();
                        }

                    }
                    else//垂直相交
                    {//不考虑终点在另一桥架内的情况
                        //找出两桥架最近的端点
                        //创建管连接至另一管
                        //将创建的管延长至另一管.
                        Connector connTemped1 = null;
                        // Crossing case: the same link-and-elbows steps as the duct version, using
                        // the closest connector pair and the first tray as the source of the copy.
                        Connector connTemped2 = null;
                        double dLength = double.MaxValue;
                        foreach (Connector conn1 in elementFirst.Piping.ConnectorManager.Connectors)
                        {
                            foreach (Connector conn2 in elementSecond.Piping.ConnectorManager.Connectors)
                            {
                                double distance = conn1.Origin.DistanceTo(conn2.Origin);
                                if (distance < dLength)
                                {
                                    connTemped1 = conn1;
                                    connTemped2 = conn2;
                                    dLength = distance;
                                }
                            }
                        }
                        // Every model change in this branch runs in trastgh, and an exception
                        // anywhere in the block rolls it back.
                        Transaction trastgh = new Transaction(doc, "多管连接操作");
                        trastgh.Start();
                        try
                        {
                            XYZ o2 = new XYZ(connTemped2.Origin.X, connTemped2.Origin.Y, connTemped1.Origin.Z);
                            Line line = Line.CreateBound(connTemped1.Origin, o2);
                            MEPCurve duct = doc.GetElement(
                            ElementTransformUtils.CopyElement(doc,
                                elementFirst.Piping.Id, XYZ.Zero).First()) as MEPCurve;
                            LocationCurve locationCurve = duct.Location as LocationCurve;
                            locationCurve.Curve = line;
                            double dist = connTemped1.Origin.DistanceTo(o2);
                            //如果坡度大于0时,先计算管道深入长度 以同等大小放缩计算长度.
                            double dist2 = 0;
                            // Same rise rule as for ducts: the level length times tan(angle), or 0
                            // when the angle is exactly pi/2.
                            if (!ctrayConnect.dAngle.Equals(Math.PI / 2))
                            {
                                dist2 = dist * Math.Tan(ctrayConnect.dAngle);
                            }

                            //判断已存在管坐标在斜管的下面还是上面
                            double midZ = (elementFirst.Piping.Location as LocationCurve).Curve.GetEndPoint(0).Z + (elementFirst.Piping.Location as LocationCurve).Curve.GetEndPoint(1).Z;
                            midZ = midZ / 2;

                            // 1 for the same dir cross  
                            double dir = connTemped2.Origin.Z >= midZ ? 1 : -1;

                            if (dir == 1)
                            {
                                //该管在另一竖直线上方
                                if (connTemped2.Origin.Z < midZ)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                //该管在另一竖直线下方
                                if (connTemped2.Origin.Z > midZ)
                                {
                                    return;
                                }
                            }

                            // As in the duct version, the link ends above or below the second
                            // tray's connector, and that tray is extended to meet it.
                            XYZ o3 = new XYZ(connTemped2.Origin.X, connTemped2.Origin.Y, connTemped1.Origin.Z + dist2 * dir);
                            locationCurve.Curve = Line.CreateBound(connTemped1.Origin, o3);
                            MEPCurve tempDuct = elementSecond.Piping;
                            WelviVio.HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.ExtendMepToPoint(o3, ref tempDuct);
                            double outDistance = 0.0;
                            Connector conn = HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.GetNearPointConnector(duct,
                                                       connTemped1.Origin,
                                                       out outDistance);
                            Connector conn2 = HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil.GetNearPointConnector(duct,
                                                       o3,
                                                       out outDistance);
                            if (connTemped1 != null && connTemped2 != null)
                            {
                                doc.Create.NewElbowFitting(conn, connTemped1);
                                doc.Create.NewElbowFitting(conn2, connTemped2);
                            }
                            trastgh.Commit();
                        }
                        catch
                        {
                            trastgh.RollBack();
                        }
                    }
                }
                else
                {
                    // With exactly one vertical tray, the user must accept 90 degrees. Declining
                    // returns with no change; accepting sets dAngle to pi/2 and bIsVertical for
                    // NewSomeConnect. Two non-vertical trays skip the prompt.
                    if (elementFirst.IsZAxis() && !elementSecond.IsZAxis() ||
                        !elementFirst.IsZAxis() && elementSecond.IsZAxis())
                    {
                        if (System.Windows.Forms.MessageBox.Show(
                                "此操作将导致默认设置修改为90度,是否继续?",
                                "提示",
                                      MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                      != System.Windows.Forms.DialogResult.Yes)
                        {
                            return;
                        }
                        ctrayConnect.dAngle = Math.PI / 2;
                        ctrayConnect.bIsVertical = true;
                    }

                    // This exception is not caught here. Execute's general catch shows its
                    // message, closes the form and ends the command.
                    if (!ctrayConnect.NewSomeConnect(cableTrays.Cast<CableTray>().ToList()))
                    {
                        throw new Exception("请先配置桥架连接件!");
                    }
                }
            }
        }

        #region  多管元素计算类

        /// <summary>
        /// Pairs elements for paired mode. The steps run in order: GetCurvesTypes, an even-count
        /// check, JoinGroups to keep the elements of at most two direction groups, GetTypesExm to
        /// bucket them by category and size, and GetGroups to produce the index-aligned pairs. Each
        /// failure shows a message and returns false, and several different failures share the
        /// even-count wording.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetConnectGroups(
            Document doc, IList<Element> elementSel,
            ref List<Element> lstElemsTwo, ref List<Element> lstElemsOne)
        {
            try
            {
                //1 先判断管线类型是否统一.
                //2.根据管线的type size 分类
                //3.found the min-leng rel
                //4.do the rel process

                Dictionary<string, Dictionary<string, List<Element>>> dicDDicSlst
                 = new Dictionary<string, Dictionary<string, List<Element>>>();
                List<Element> lstElemsTemp = new List<Element>();
                int nState = 0;
                try
                {
                    //判断是否统一.and size is right.
                    if (!GetCurvesTypes(doc, elementSel))
                    {
                        MessageBox.Show("不是统一的高连接类型!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // An odd total cannot pair up: five or seven picked elements stop here, while
                    // six continue.
                    if (elementSel.Count % 2 != 0)
                    {
                        MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // JoinGroups may drop elements; only the members of at most two direction
                    // groups go on in lstElemsTemp.
                    nState = JoinGroups(doc, elementSel, ref lstElemsTemp);
                }
                catch (Exception)
                {
                    MessageBox.Show("获取系统与荧光数据错误!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (nState < 0)
                {
                    MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Bucketing keeps each pair inside one category and one size or type name.
                nState = GetTypesExm(doc, lstElemsTemp, ref dicDDicSlst);
                if (nState < 0)
                {
                    MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                nState = GetGroups(doc, dicDDicSlst, ref lstElemsOne, ref lstElemsTwo);
                if (nState < 0)
                {
                    MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The two lists must have equal length because Execute reads them by the same
                // index.
                if (lstElemsOne.Count != lstElemsTwo.Count)
                {
                    MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception outside the inner try ends grouping with false and no message.
                return false;
            }
        }

        /// <summary>
        /// get_types_for_match
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTypesExm(
            Document doc, IList<Element> iLstElems,
            ref Dictionary<string, Dictionary<string, List<Element>>> dicDicSlst)
        {
            // Two-level buckets. The outer key is the category name set below. The inner key is
            // the pipe's calculated size text, the duct's free size text, or the element Name for
            // conduits and cable trays. Elements of other kinds are skipped. Returns 1, or -10 on
            // any exception.
            Dictionary<string, List<Element>> dicSlst = new
                Dictionary<string, List<Element>>();
            try
            {
                foreach (Element ele in iLstElems)
                {
                    string strFamilyName = "";
                    dicSlst = new
                Dictionary<string, List<Element>>();
                    string strTypeName = "";
                    if (ele is Pipe)
                    {
                        strTypeName = ele.get_Parameter(BuiltInParameter.RBS_CALCULATED_SIZE).AsValueString();
                        strFamilyName = "Pipe";
                    }
                    else if (ele is Duct)
                    {
                        strTypeName = ele.get_Parameter(BuiltInParameter.RBS_REFERENCE_FREESIZE).AsValueString();
                        strFamilyName = "Duct";
                    }
                    else if (ele is Conduit)
                    {
                        strTypeName = ele.Name;
                        strFamilyName = "Conduit";
                    }
                    else if (ele is CableTray)
                    {
                        strTypeName = ele.Name;
                        strFamilyName = "CableTray";
                    }
                    else
                    {
                        continue;
                    }
                    // The first element of a category creates both its outer entry and its first
                    // inner list; later elements join an existing inner list or start one by size.
                    // Example: pipes of sizes S1, S1, S2, S2 end as {Pipe: {S1: [a, b], S2: [c,
                    // d]}}.
                    if (!dicDicSlst.ContainsKey(strFamilyName))
                    {
                        //新建type 
                        dicDicSlst.Add(strFamilyName, new
                Dictionary<string, List<Element>>());
                        dicDicSlst[strFamilyName].Add(strTypeName, new List<Element>() { ele });
                    }
                    else
                    {
                        dicSlst = dicDicSlst[strFamilyName];
                        if (!dicSlst.ContainsKey(strTypeName))
                        {
                            dicSlst.Add(strTypeName, new List<Element>() { ele });
                        }
                        else
                        {
                            dicSlst[strTypeName].Add(ele);
                        }
                    }
                }
                return 1;
            }
            catch (Exception)
            {
                return -10;
            }
        }

        /// <summary>
        ///((v1,v2),v3) = (v1,(v2,v3))
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetGroups(
            Document doc,
            Dictionary<string, Dictionary<string, List<Element>>> dicDicSlst,
            ref List<Element> lstElems1,
            ref List<Element> lstElems2)
        {
            // Turns each size bucket into pairs appended to lstElems1 and lstElems2. A bucket of
            // two is paired directly: LinesState returns 1, 2 or 3, all positive, so the check
            // passes. Any other count goes to GetRangeGroups; a bucket of one makes it return -2,
            // which fails the whole grouping with -13.
            try
            {
                foreach (KeyValuePair<string, Dictionary<string, List<Element>>> kvpair in dicDicSlst)
                {
                    foreach (KeyValuePair<string, List<Element>> kvpairPair in kvpair.Value)
                    {
                        List<Element> lstElems = kvpairPair.Value;
                        if (lstElems.Count == 2)
                        {
                            if (LinesState(doc, lstElems[0], lstElems[1]) > 0)
                            {
                                lstElems1.Add(kvpairPair.Value[0]);
                                lstElems2.Add(kvpairPair.Value[1]);
                            }
                        }
                        else
                        {
                            //如果count > 2.
                            List<Element> lstElemsOne = new List<Element>();
                            List<Element> lstElemsTwo = new List<Element>();
                            //得到范围
                            int nMark = GetRangeGroups(doc, lstElems, ref lstElemsOne, ref lstElemsTwo);
                            // A GetRangeGroups result of 2 means one direction group was split and
                            // its halves are already sorted. A result of 1 covers its other cases;
                            // both lists are then sorted by distance from the midpoint that
                            // GetOneNode builds from their first elements.
                            if (nMark < 0)
                            {
                                return -13;
                            }
                            else if (nMark != 2)
                            {
                                //计算公共顶点 并找到最大与最小的点.
                                XYZ intersect = GetOneNode(doc, lstElemsOne[0], lstElemsTwo[0]);
                                int nStates = NewRange(doc, intersect, ref lstElemsOne, ref lstElemsTwo);
                                if (nStates < 0)
                                {
                                    return nStates;
                                }
                            }
                            lstElems1.AddRange(lstElemsOne);
                            lstElems2.AddRange(lstElemsTwo);
                        }
                    }
                }
                // No pair at all gives -13; exceptions give -10.
                if (lstElems1.Count == 0)
                {
                    return -13;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                return -10;
            }
        }

        /// <summary>
        /// need to taking consider about the right-polygon.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetRangeGroups(
             Document doc, List<Element> lstElems,
            ref List<Element> lstElems1,
            ref List<Element> lstElems2)
        {
            // Groups the bucket by direction, then hands the groups to GetGroupsReferences. For
            // more than two elements, each index i opens a group with every later j within
            // dAngleState, skipping a pair only when both indices are already grouped. A group is
            // kept once it has a member. Example: A and B level along X, C and D along Y give [A,
            // B] at i = 0, nothing at i = 1, and [C, D] at i = 2.
            List<List<Element>> lstModeLinsGroupins = new List<List<Element>>();
            List<Element> lstModeLinsOneGroupins = new List<Element>();
            List<int> lstHadOneIndex = new List<int>();

            //每个线段分类
            //暂时未分类的作为 单线.
            int count = lstElems.Count;

            try
            {
                if (count > 2)
                {
                    for (int i = 0; i < count - 1; i++)
                    {
                        Line line1 = ToLine(doc, lstElems[i]);
                        lstModeLinsOneGroupins = new List<Element>();
                        //1.判断是否是特征点情况.并记录index
                        for (int j = i + 1; j < count; ++j)
                        {
                            Line line2 = ToLine(doc, lstElems[j]);
                            if ((!lstHadOneIndex.Contains(i)) || (!lstHadOneIndex.Contains(j)))
                            {
                                double angle = TwoLinesAngle(line1, line2);
                                if (angle <= dAngleState || Math.Abs(180 - angle) <= dAngleState)
                                {
                                    if (!lstModeLinsOneGroupins.Contains(lstElems[i]))
                                    {
                                        lstModeLinsOneGroupins.Add(lstElems[i]);
                                        lstHadOneIndex.Add(i);
                                    }
                                    if (!lstModeLinsOneGroupins.Contains(lstElems[j]))
                                    {
                                        lstModeLinsOneGroupins.Add(lstElems[j]);
                                        lstHadOneIndex.Add(j);
                                    }
                                }
                            }
                        }
                        if (lstModeLinsOneGroupins.Count >= 1)
                        {
                            lstModeLinsGroupins.Add(lstModeLinsOneGroupins);
                        }
                    }
                }
                else if (count == 2)
                {
                    // Two elements form one group when they are near-parallel, and one group each
                    // otherwise.
                    Line line1 = ToLine(doc, lstElems[0]);
                    Line line2 = ToLine(doc, lstElems[1]);
                    double dAngle = TwoLinesAngle(line1, line2);
                    if (dAngle <= dAngleState || Math.Abs(180 - dAngle) <= dAngleState)
                    {
                        lstModeLinsGroupins.Add(new List<Element>() { lstElems[0], lstElems[1] });
                    }
                    else
                    {
                        lstModeLinsGroupins.Add(new List<Element>() { lstElems[0] });
                        lstModeLinsGroupins.Add(new List<Element>() { lstElems[1] });
                    }
                }
                else
                {
                    // Fewer than two elements give -2.
                    return -2;
                }
                int nMarkState = 1;
                double dMaxXOY = 0;
                // With a single group, the extents of all end points are measured. An X span at
                // least as large as the Y span gives nMarkState 1 with dMaxXOY set to the largest
                // Y; otherwise nMarkState 2 with the largest X. Several variables named for Y hold
                // X values, so read the GetEndPoint calls, not the names. Example: ends spanning X
                // 0 to 20 and Y 0 to 5 give state 1 and dMaxXOY 5.
                if (lstModeLinsGroupins.Count == 1)
                {
                    //如果多个类中只有一个,那么找到对应的两个线, 把他们分开
                    var lstTemp = lstModeLinsGroupins[0];
                    var lstXTemp = lstTemp.OrderByDescending(o => ToLine(doc, o).GetEndPoint(0).X).ToList();
                    var lstYTemp = lstTemp.OrderByDescending(o => ToLine(doc, o).GetEndPoint(1).X).ToList();
                    var lstX1Temp = lstXTemp[0];
                    var lstX2Temp = lstYTemp[0];
                    double dFristMaxX = ToLine(doc, lstX1Temp).GetEndPoint(0).X;
                    double dSecondMaxX = ToLine(doc, lstX2Temp).GetEndPoint(1).X;
                    double dMaxX = dFristMaxX >= dSecondMaxX ? dFristMaxX : dSecondMaxX;


                    var lstNewTemp = lstTemp.OrderByDescending(o => ToLine(doc, o).GetEndPoint(0).Y).ToList();
                    var lstNewYTemp = lstTemp.OrderByDescending(o => ToLine(doc, o).GetEndPoint(1).Y).ToList();
                    var lstFristNewTemp = lstNewTemp[0];
                    var lstSecondNewTemp = lstNewYTemp[0];
                    double dFristMaxY = ToLine(doc, lstFristNewTemp).GetEndPoint(0).Y;
                    double dSecondMaxY = ToLine(doc, lstSecondNewTemp).GetEndPoint(1).Y;
                    double dMaxY = dFristMaxY >= dSecondMaxY ? dFristMaxY : dSecondMaxY;


                    var lstMinXTemp = lstTemp.OrderBy(o => ToLine(doc, o).GetEndPoint(0).X).ToList();
                    var lstMinYTemp = lstTemp.OrderBy(o => ToLine(doc, o).GetEndPoint(1).X).ToList();
                    var lstMinX1Temp = lstMinXTemp[0];

                    var lstMinX2Temp = lstMinYTemp[0];
                    double dFristMinX = ToLine(doc, lstMinX1Temp).GetEndPoint(0).X;
                    double dSecondMinX = ToLine(doc, lstMinX2Temp).GetEndPoint(1).X;
                    double dMinX = dFristMinX < dSecondMinX ? dFristMinX : dSecondMinX;


                    var lstMinYYTemp = lstTemp.OrderBy(o => ToLine(doc, o).GetEndPoint(0).Y).ToList();
                    var lstMinY1Temp = lstMinYYTemp[0];
                    var lstMinYYYYTemp = lstTemp.OrderBy(o => ToLine(doc, o).GetEndPoint(1).Y).ToList();
                    var lstMinY2Temp = lstMinYYYYTemp[0];
                    double dFristMinY = ToLine(doc, lstMinY1Temp).GetEndPoint(0).Y;
                    double dSecondMinY = ToLine(doc, lstMinY2Temp).GetEndPoint(1).Y;
                    double dMinY = dFristMinY < dSecondMinY ? dFristMinY : dSecondMinY;
                    if ((dMaxX - dMinX) >= (dMaxY - dMinY))
                    {
                        nMarkState = 1;
                        dMaxXOY = dMaxY;
                    }
                    else
                    {
                        nMarkState = 2;
                        dMaxXOY = dMaxX;
                    }
                }
                // A result of 2 passes through, any negative becomes -1, and 1 or 3 become 1;
                // exceptions give -10.
                int nMark = GetGroupsReferences(doc, lstModeLinsGroupins, nMarkState, dMaxXOY, out lstElems1, out lstElems2);
                    
                if (nMark == 2)
                {
                    return 2;//单线阻断情况
                }
                else if (nMark < 0)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                return -10;
            }
        }

        /// <summary>
        /// OneGroupToNGroups.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OneGroupToNGroups(
            Document doc,
            List<Element> lstElemsOne,
            int nMark, ref List<List<Element>> llstElems)
        {
            //先分成两类.
            //根据两类中间点垂直相比较.
            List<Element> lstElemsNewOne = new List<Element>();
            // Splits one group into two using the first element's span: X when nMark is 1, Y
            // otherwise. An element whose midpoint lies inside that span joins the first new list,
            // and the rest join the second; the first element always lands in the first list. Both
            // lists are appended and the original group at index 0 is removed, leaving [inside,
            // outside]. Example: for a first element spanning X 0 to 10, midpoints at 5 and 15 go
            // inside and outside.
            List<Element> lstElemsNewTwo = new List<Element>();
            Line line = null;
            if (nMark == 1)
            {
                double dMax = ToLine(doc, lstElemsOne[0]).GetEndPoint(0).X;
                double dMin = ToLine(doc, lstElemsOne[0]).GetEndPoint(1).X;
                // The span ends are swapped when needed, so dMin <= dMax holds whichever way the
                // line runs.
                if (dMax < dMin)
                {
                    double dMid = dMin;
                    dMin = dMax;
                    dMax = dMid;
                }
                foreach (Element ele in lstElemsOne)
                {
                    line = ToLine(doc, ele);
                    double dMidEle = (line.GetEndPoint(0).X + line.GetEndPoint(1).X) * 0.5;
                    if (dMin <= dMidEle && dMidEle <= dMax)
                    {
                        lstElemsNewOne.Add(ele);
                    }
                    else
                    {
                        lstElemsNewTwo.Add(ele);
                    }
                }
            }
            else
            {
                double dMax = ToLine(doc, lstElemsOne[0]).GetEndPoint(0).Y;
                double dMin = ToLine(doc, lstElemsOne[0]).GetEndPoint(1).Y;
                if (dMax < dMin)
                {
                    double dMid = dMin;
                    dMin = dMax;
                    dMax = dMid;
                }


                foreach (Element ele in lstElemsOne)
                {
                    line = ToLine(doc, ele);
                    double dMidEle = (line.GetEndPoint(0).Y + line.GetEndPoint(1).Y) * 0.5;
                    if (dMin <= dMidEle && dMidEle <= dMax)
                    {
                        lstElemsNewOne.Add(ele);
                    }
                    else
                    {
                        lstElemsNewTwo.Add(ele);
                    }
                }
            }
            llstElems.Add(lstElemsNewOne);
            llstElems.Add(lstElemsNewTwo);
            llstElems.RemoveAt(0);
        }

        /// <summary>
        /// Returns the location line. A location that is not a LocationCurve throws when .Curve is
        /// read, and a curve that is not a Line gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Line ToLine(Document doc, Element elem)
        {
            return
                (elem.Location as LocationCurve).Curve as Line;
        }

        /// <summary>
        /// 得到判断和分类线段.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetGroupsReferences(
            Document doc,
            List<List<Element>> llElems,
            int nMarkState,
            double dMaxXOY,
            out List<Element> lstElems1,
            out List<Element> lstElems2)
        {
            // Produces index-aligned lists from the direction groups, with a return code naming
            // the case: 2 for one group split in two, 1 for two groups, 3 for three or more, and
            // -999 on an exception.
            lstElems1 = new List<Element>();
            lstElems2 = new List<Element>();
            int count = llElems.Count;
            double dMin = 0;
            string strMin = "";
            List<int> lstHasTakeFirst = new List<int>();
            List<int> lstHasTakeSecond = new List<int>();
            //得到最短相交距离.
            Dictionary<string, double> dicNeighbor = new Dictionary<string, double>();
            List<string> lststrHasTake = new List<string>();
            List<Element> lstNewElems1, lstNewElems2;
            try
            {
                lstNewElems1 = new List<Element>();
                lstNewElems2 = new List<Element>();

                // One group: it is split by OneGroupToNGroups, and both halves are sorted by
                // distance to one reference point, so elements of the same rank pair up.
                // nMarkState 1 uses (0, dMaxXOY + 10, 0), 10 beyond the largest Y; otherwise
                // (dMaxXOY, 0, 0).
                if (count < 2)
                {
                    OneGroupToNGroups(doc, llElems[0], nMarkState, ref llElems);
                    lstNewElems1 = llElems[0];
                    lstNewElems2 = llElems[1];
                    //执行一次排序.
                    if (nMarkState == 1)
                    {
                        XYZ XMaxPoint = new XYZ(0, dMaxXOY + 10, 0);
                        lstNewElems1 = lstNewElems1.OrderBy(o => ToLine(doc, o).Distance(XMaxPoint)).ToList();
                        lstNewElems2 = lstNewElems2.OrderBy(o => ToLine(doc, o).Distance(XMaxPoint)).ToList();
                    }
                    else
                    {
                        XYZ YMaxPoint = new XYZ(dMaxXOY, 0, 0);
                        lstNewElems1 = lstNewElems1.OrderBy(o => ToLine(doc, o).Distance(YMaxPoint)).ToList();
                        lstNewElems2 = lstNewElems2.OrderBy(o => ToLine(doc, o).Distance(YMaxPoint)).ToList();
                    }
                    lstElems1 = lstNewElems1;
                    lstElems2 = lstNewElems2;
                    return 2;
                }
                else if (count == 2)
                {
                    // Two groups: every cross pair gets a key "i-j" holding its end-point
                    // distance. The entries are sorted ascending, and pairs are taken greedily,
                    // with each index used at most once. Example: A-C 1, B-C 2, B-D 3, A-D 4 take
                    // A-C, skip B-C because C is used, and take B-D.
                    lstNewElems1 = llElems[0];
                    lstNewElems2 = llElems[1];
                    for (int i = 0; i < lstNewElems1.Count; ++i)
                    {
                        Line oriLine = ToLine(doc, lstNewElems1[i]);
                        for (int j = 0; j < lstNewElems2.Count; ++j)
                        {
                            Line cmpLine = ToLine(doc, lstNewElems2[j]);
                            double dis = DistanceTwoPoints(oriLine, cmpLine);
                            dicNeighbor.Add(i + "" + "-" + j + "", dis);
                        }
                    }
                    dicNeighbor = dicNeighbor.OrderBy(o => o.Value).ToDictionary(o => o.Key, o => o.Value);
                    var lstValue = dicNeighbor.Values.ToList();
                    foreach (KeyValuePair<string, double> kvp in dicNeighbor)
                    {
                        if (!lststrHasTake.Contains(kvp.Key))
                        {
                            // Entries are visited in ascending order, and each visited value is
                            // removed from lstValue. The current entry's value therefore equals
                            // the remaining minimum, so each entry is considered once, in order.
                            dMin = lstValue.Min();
                            if (kvp.Value == dMin)
                            {
                                strMin = kvp.Key;
                                string[] indexs = strMin.Split('-');
                                int nIndex = Convert.ToInt32(indexs[0]);
                                int nIndexs = Convert.ToInt32(indexs[1]);
                                if (!lstHasTakeFirst.Contains(nIndex) && !lstHasTakeSecond.Contains(nIndexs))
                                {
                                    lstHasTakeFirst.Add(nIndex);
                                    lstHasTakeSecond.Add(nIndexs);
                                    lstElems1.Add(lstNewElems1[nIndex]);
                                    lstElems2.Add(lstNewElems2[nIndexs]);
                                }
                                lststrHasTake.Add(strMin);
                                lstValue.Remove(dMin);
                            }
                        }
                    }
                    return 1;
                }
                else
                {
                    // Three or more groups: only the first element of each group is compared, and
                    // a single pair is returned from the two groups whose first elements are
                    // closest.
                    for (int i = 0; i < llElems.Count; ++i)
                    {
                        lstNewElems1 = llElems[i];
                        for (int j = i + 1; j < llElems.Count; ++j)
                        {
                            lstNewElems2 = llElems[j];
                            Line oriLine = ToLine(doc, lstNewElems1[0]);
                            Line cmpLine = ToLine(doc, lstNewElems2[0]);
                            double dis = DistanceTwoPoints(oriLine, cmpLine);
                            dicNeighbor.Add(i + "-" + j, dis);
                        }
                    }
                    //找到最短的那一类.
                    double dMinMark = dicNeighbor.Values.ToList().Min();
                    string[] minString = dicNeighbor.FirstOrDefault(o => o.Value == dMinMark).Key.Split('-');
                    //找到index
                    int nFrist = Convert.ToInt32(minString[0]), nSecond = Convert.ToInt32(minString[1]);
                    lstElems1.Add(llElems[nFrist][0]);
                    lstElems2.Add(llElems[nSecond][0]);
                    return 3;
                }
            }
            catch (Exception)
            {
                return -999;
            }
        }

        /// <summary>
        /// Empty input gives -1. For more than two curves, direction groups are formed as in
        /// GetRangeGroups, except that the outer loop also visits the last index, which opens no
        /// group because it has no later partner. If no two curves are near-parallel, no group
        /// forms; indexing the first group then throws, and the catch reports -10.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int JoinGroups(Document doc, IList<Element> lstCurves, ref List<Element> lstGroupsElems)
        {
            if (lstCurves.Count < 1)
            {
                return -1;
            }
            int count = lstCurves.Count;
            List<List<Element>> lstModeLinsGroupins = new List<List<Element>>();
            List<int> lstHadOneIndex = new List<int>();
            List<Element> lstModeLinsOneGroupins = new List<Element>();
            try
            {
                if (count > 2)
                {
                    for (int i = 0; i < count; i++)
                    {
                        Line line1 = ToLine(doc, lstCurves[i]);
                        lstModeLinsOneGroupins = new List<Element>();
                        for (int j = i + 1; j < count; ++j)
                        {
                            Line line2 = ToLine(doc, lstCurves[j]);
                            if ((!lstHadOneIndex.Contains(i)) || (!lstHadOneIndex.Contains(j)))
                            {
                                double angle = TwoLinesAngle(line1, line2);
                                if (angle <= dAngleState || Math.Abs(180 - angle) <= dAngleState)
                                {
                                    if (!lstModeLinsOneGroupins.Contains(lstCurves[i]))
                                    {
                                        lstModeLinsOneGroupins.Add(lstCurves[i]);
                                        lstHadOneIndex.Add(i);
                                    }
                                    if (!lstModeLinsOneGroupins.Contains(lstCurves[j]))
                                    {
                                        lstModeLinsOneGroupins.Add(lstCurves[j]);
                                        lstHadOneIndex.Add(j);
                                    }
                                }
                            }
                        }
                        if (lstModeLinsOneGroupins.Count >= 1)
                        {
                            lstModeLinsGroupins.Add(lstModeLinsOneGroupins);
                        }
                    }
                }
                else if (count == 2)
                {
                    Line line1 = ToLine(doc, lstModeLinsOneGroupins[0]);
                    Line line2 = ToLine(doc, lstModeLinsOneGroupins[1]);
                    double dAngle = TwoLinesAngle(line1, line2);
                    if (dAngle <= dAngleState || Math.Abs(180 - dAngle) <= dAngleState)
                    {
                        lstModeLinsGroupins.Add(new List<Element>() { lstCurves[0], lstCurves[1] });
                    }
                    else
                    {
                        lstModeLinsGroupins.Add(new List<Element>() { lstCurves[0] });
                        lstModeLinsGroupins.Add(new List<Element>() { lstCurves[1] });
                    }
                }
                else
                {
                    MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -2;
                }
                // After trimming, two groups of equal size pass all their members, unequal sizes
                // pass only the first group, and a single group passes whole. Example: A, B, C
                // level along X and D along Y form only [A, B, C], so three elements go on.
                int nDim = lstModeLinsGroupins.Count;
                if (nDim > 2)
                {
                    // OrderByDescending returns a new list that is discarded here, so the groups
                    // are not reordered; trimming below keeps only the first two groups in their
                    // discovery order, and nDim is then updated to the trimmed count.
                    lstModeLinsGroupins.OrderByDescending(g => g.Count).ToList();
                    for (int i = lstModeLinsGroupins.Count - 1; i > 1; --i)
                    {
                        lstModeLinsGroupins.RemoveAt(i);
                    }
                    nDim = lstModeLinsGroupins.Count;
                }
                if (nDim == 2)
                {
                    if (lstModeLinsGroupins[0].Count != lstModeLinsGroupins[1].Count)
                    {
                        lstGroupsElems.AddRange(lstModeLinsGroupins[0]);
                    }
                    else
                    {
                        lstGroupsElems.AddRange(lstModeLinsGroupins[0]);
                        lstGroupsElems.AddRange(lstModeLinsGroupins[1]);
                    }
                }
                else
                {
                    lstGroupsElems.AddRange(lstModeLinsGroupins[0]);
                }
                return 1;
            }
            catch (Exception)
            {
                MessageBox.Show("线段连接数量必须为偶数!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -10;
            }
        }

        /// <summary>
        /// 计算（p0-p1）*（p0-p2）
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double Multiple(XYZ p0, XYZ p1, XYZ p2)
        {
            // Cross product of (p0 - p1) and (p0 - p2) in the XY plane, with Z ignored; its sign
            // tells which side of a segment a point lies on. Example: p0 (0, 0), p1 (1, 0), p2 (0,
            // 1) give (-1)(-1) - (0)(0) = 1.
            return ((p0.X - p1.X) * (p0.Y - p2.Y) - (p0.Y - p1.Y) * (p0.X - p2.X));
        }

        /// <summary>
        /// Plan-only test of segment xyz1-xyz2 against segment xyz3-xyz4. The first four checks
        /// reject when the bounding boxes do not overlap; then each segment must straddle or touch
        /// the other's line. A product is rejected only when below zero, so touching ends and
        /// collinear overlaps count as intersecting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool JudgeIntersect(XYZ xyz1, XYZ xyz2, XYZ xyz3, XYZ xyz4)
        {
            if (Math.Max(xyz1.X, xyz2.X) < Math.Min(xyz3.X, xyz4.X))
            {
                return false;
            }
            if (Math.Max(xyz1.Y, xyz2.Y) < Math.Min(xyz3.Y, xyz4.Y))
            {
                return false;
            }
            if (Math.Max(xyz3.X, xyz4.X) < Math.Min(xyz1.X, xyz2.X))
            {
                return false;
            }
            if (Math.Max(xyz3.Y, xyz4.Y) < Math.Min(xyz1.Y, xyz2.Y))
            {
                return false;
            }
            if (Multiple(xyz1, xyz3, xyz2) * Multiple(xyz1, xyz2, xyz4) < 0)
            {
                return false;
            }
            if (Multiple(xyz3, xyz1, xyz4) * Multiple(xyz3, xyz4, xyz2) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// check the two line is cross?
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int LinesState(Document doc, Element elem1, Element elem2)
        {
            // Returns 1 when the directions are perpendicular and the plan segments meet, 2 when
            // they are perpendicular but apart, and 3 for any other pair of directions. The
            // perpendicular test needs the dot product to be exactly 0.
            Line line1 = ToLine(doc, elem1);
            Line line2 = ToLine(doc, elem2);
            XYZ pStart = line1.GetEndPoint(0);
            XYZ pEnd = line1.GetEndPoint(1);
            XYZ tStart = line2.GetEndPoint(0);
            XYZ tEnd = line2.GetEndPoint(1);
            XYZ direc = line1.Direction;
            XYZ direc2 = line2.Direction;
            if (direc.X * direc2.X + direc.Y * direc2.Y + direc.Z * direc2.Z == 0)
            {
                return JudgeIntersect(pStart, pEnd, tStart, tEnd) ? 1 : 2;
            }
            return 3;
        }

        /// <summary>
        /// check the base start line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetOneNode(Document doc, Element elem1, Element elem2)
        {
            // Returns the midpoint of the pair of end points, one from each line, that lie
            // farthest apart; IndexOf picks the first index on ties. Example: (0,0)-(10,0) and
            // (0,1)-(0,11) give distances 1, 11, about 10.05 and about 14.87, so index 3 and
            // midpoint (5, 5.5, 0).
            Line line1 = ToLine(doc, elem1);
            Line line2 = ToLine(doc, elem2);
            XYZ p1 = line1.GetEndPoint(0);
            XYZ p2 = line1.GetEndPoint(1);
            XYZ q1 = line2.GetEndPoint(0);
            XYZ q2 = line2.GetEndPoint(1);

            double dP1Q1 = p1.DistanceTo(q1);
            double dP1Q2 = p1.DistanceTo(q2);
            double dP2Q1 = p2.DistanceTo(q1);
            double dP2Q2 = p2.DistanceTo(q2);

            List<double> lstDis = new List<double>() { dP1Q1, dP1Q2, dP2Q1, dP2Q2 };
            //此处采用求最大值
            int nIndex = lstDis.IndexOf(lstDis.Max());
            XYZ midpoint = new XYZ();
            switch (nIndex)
            {
                case 0:
                    {
                        midpoint = new XYZ((p1.X + q1.X) * 0.5, (p1.Y + q1.Y) * 0.5, (p1.Z + q1.Z) * 0.5);
                        break;
                    }
                case 1:
                    {
                        midpoint = new XYZ((p1.X + q2.X) * 0.5, (p1.Y + q2.Y) * 0.5, (p1.Z + q2.Z) * 0.5);
                        break;
                    }
                case 2:
                    {
                        midpoint = new XYZ((p2.X + q1.X) * 0.5, (p2.Y + q1.Y) * 0.5, (p2.Z + q1.Z) * 0.5);
                        break;
                    }
                case 3:
                    {
                        midpoint = new XYZ((p2.X + q2.X) * 0.5, (p2.Y + q2.Y) * 0.5, (p2.Z + q2.Z) * 0.5);
                        break;
                    }
            }
            return midpoint;
        }

        /// <summary>
        ///  before the group check.by none parallel line.
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int NewRange(
            Document doc, XYZ xa,
            ref List<Element> lstElems1,
            ref List<Element> lstElems2)
        {
            //间距最近的.
            try
            {
                // Sorts both lists by distance from xa, so the elements nearest that point come
                // first in each list and pair up by index. Returns -999 on an exception.
                lstElems1 = lstElems1.OrderBy(o => ToLine(doc, o).Distance(xa)).ToList();
                lstElems2 = lstElems2.OrderBy(o => ToLine(doc, o).Distance(xa)).ToList();

                return 1;
            }
            catch (Exception)
            {
                return -999;
            }
        }

        /// <summary>
        /// get_curves_types
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetCurvesTypes(Document doc, IList<Element> iLstElems)
        {
            try
            {
                foreach (Element ele in iLstElems)
                {
                    if (ele is Pipe || ele is Duct || ele is Conduit || ele is CableTray)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 得到两连线的角度.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TwoLinesAngle(Line line1, Line line2)
        {
            // AngleTo gives 0 to pi radians, converted here to 0 to 180 degrees. Opposite
            // directions give 180, which is why callers also test against 180.
            XYZ direction1 = line1.Direction;
            XYZ direction2 = line2.Direction;
            return direction1.AngleTo(direction2) * 180 / Math.PI;
        }

        /// <summary>
        /// 得到两线端点间的最短距离.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double DistanceTwoPoints(Line line1, Line line2)
        {
            try
            {
                // Smallest of the four end-point distances, each rounded to 4 decimals before the
                // minimum is taken; -1 on an exception. Rounding makes near-equal distances
                // compare as equal in the == test of GetGroupsReferences.
                XYZ xyz1 = line1.GetEndPoint(0);
                XYZ xyz2 = line1.GetEndPoint(1);
                XYZ xyz3 = line2.GetEndPoint(0);
                XYZ xyz4 = line2.GetEndPoint(1);
                double dLength1 = xyz1.DistanceTo(xyz3);
                dLength1 = System.Math.Round(dLength1, 4);
                double dLength2 = xyz1.DistanceTo(xyz4);
                dLength2 = System.Math.Round(dLength2, 4);
                double dLength3 = xyz2.DistanceTo(xyz3);
                dLength3 = System.Math.Round(dLength3, 4);
                double dLength4 = xyz2.DistanceTo(xyz4);
                dLength4 = System.Math.Round(dLength4, 4);

                double dTemped = new List<double>(){
                                                dLength1,dLength2,
                                                dLength3,dLength4
                                                        }.Min();
                return dTemped;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        #endregion
    }
}
