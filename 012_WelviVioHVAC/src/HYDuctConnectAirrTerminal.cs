/*
 * Runs a Revit command that repeatedly lets the user pick a duct and one or two air terminals,
 * then joins them in the connection style currently chosen on a modeless ConnectTerminalForm.
 * Execute checks the active view, shows the form and loops; each pass opens a transaction and
 * calls dealData. dealData first calls selectElements to pick and validate the elements, then
 * dispatches on form.TerminalConn to HYDuctConnect or HYDuctConnectUtil routines. A non-empty
 * message from dealData is shown and that pass is rolled back, while an empty one commits. The
 * loop ends only through an exception: a Revit cancel closes the form and returns Succeeded, and
 * any other exception returns Failed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Attributes;

using System.Runtime.InteropServices;
using Autodesk.Revit;
using WelviVio.Controls;
using WelviVio.Revit;
using Autodesk.Revit.UI.Events;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so Execute starts
    /// and ends its own transaction on every pass of its loop.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class HYDuctConnectAirrTerminal : IExternalCommand
    {
        /// <summary>
        /// These three fields are set at the start of Execute and read by selectElements, so
        /// Execute must assign them before any picking method runs.
        /// </summary>
        private UIApplication _uiApp;
        private Document _doc;
        private Selection _sel;
        /// <summary>
        /// Used once, in Execute, to send a message to the Revit main window after the form has
        /// been shown.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Static, so it is created on the first run and reused by every later run of this command
        /// in the same process.
        /// </summary>
        public static WelviVio.LIB.HYWindowHandle hWndRevit;
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //commandData 不为空
            if (commandData == null)
            {
                throw new ArgumentNullException("commandData", "ExternalCommandData is null!");
            }
            // ActiveUIDocument is used without a null check, so the command expects an open
            // document.
            this._uiApp = commandData.Application; this._doc = this._uiApp.ActiveUIDocument.Document; this._sel = this._uiApp.ActiveUIDocument.Selection;
            List<ViewType> viewTypeFilter = new List<ViewType>();
            viewTypeFilter.Add(ViewType.FloorPlan);
            viewTypeFilter.Add(ViewType.CeilingPlan);
            viewTypeFilter.Add(ViewType.ThreeD);
            // Only floor plans, ceiling plans and 3D views pass; in any other view the command
            // returns Cancelled before the form is created.
            if (!WelviVio.Revit.BradaDor.ViewCheck(_uiApp.ActiveUIDocument, viewTypeFilter, false, ""))
            {
                return Result.Cancelled;//转换放弃
            }
            // Clears any existing selection before the first pick.
            Assist.RevitVersionFuncs.ClearSelection(_sel);

            if (hWndRevit == null)
            {
                hWndRevit = new WelviVio.LIB.HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            }
            ConnectTerminalForm form = new ConnectTerminalForm();
            // Show is modeless, so Execute keeps running and the loop below can pick elements
            // while the user changes TerminalConn on the form. The Revit window is passed as owner
            // only when its handle is non-zero.
            if (hWndRevit.Handle != IntPtr.Zero) form.Show(hWndRevit); else form.Show();
            // Message 0x0007 with zero parameters goes to the Revit main window, not to the form.
            SendMessage(hWndRevit.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero);

            // There is no exit condition here. Only the two catch blocks return, so the command
            // runs until a pick is cancelled or an exception escapes.
            while (true)
            {
                // Declared inside the loop so both catch blocks can see this pass's transaction.
                // It is still null if the Transaction constructor throws, which
                // RollbackTransaction allows.
                Transaction traction = null;
                try
                {
                    // One transaction per pick-and-connect pass, so each successful connection
                    // becomes its own undo step.
                    traction = new Transaction(_doc, "CADPro_风管与附件连接");
                    traction.Start();

                    string s = dealData(form);
                    // Clears the flag after every pass, so an auto-cancel only affects the pick
                    // that was in progress.
                    form.BeAutoCancel = false;

                    if (!string.IsNullOrEmpty(s))
                    {
                        // A validation or connection message is shown, everything this pass
                        // changed is rolled back, and the loop starts a new pick.
                        BelbeTec.Show(s,MessageBoxButtons.OK, MessageBoxIcon.Information);
                        RollbackTransaction(traction);
                        continue;
                    }
                    else
                    {
                        // Regenerates before committing so the connected geometry is up to date in
                        // the committed model.
                        _doc.Regenerate();
                        traction.Commit();
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
                {
                    // isSave is true, so changes already made in this pass are committed if the
                    // transaction is still Started, not discarded. The command then ends as
                    // Succeeded.
                    RollbackTransaction(traction,true);
                    form.Close();
                    return Result.Succeeded;
                }
                catch (System.Exception ex)
                {
                    // An exception whose message is exactly "-1" ends the command silently and
                    // commits the open transaction. Any other message is shown and its changes are
                    // rolled back. Both paths close the form and return Failed.
                    if (!ex.Message.Equals("-1"))
                    {
                        BelbeTec.Show(ex.Message);
                        RollbackTransaction(traction);
                    }
                    else
                    {
                        RollbackTransaction(traction, true);
                    }
                    form.Close();
                    return Result.Failed;
                }
            }
        }
        
        
        //回滚记录当前事务的状态
        private void RollbackTransaction(Transaction tr, bool isSave = false)
        {
            // Acts only on a Started or Error transaction. Started is committed when isSave is
            // true and rolled back otherwise, and Error is always rolled back. Any other status,
            // such as an already committed transaction, is left untouched.
            if(null != tr)
            {
                //回滚记录当前事务的状态
                TransactionStatus ret = TransactionStatus.Uninitialized;
                ret = tr.GetStatus();

                if (ret == TransactionStatus.Started)
                {
                    if (isSave)
                    {
                        tr.Commit();
                    }
                    else
                    {
                        tr.RollBack();
                    }
                }
                else if (ret == TransactionStatus.Error)
                {
                    tr.RollBack();
                }
            }
        }
        
        /// <summary>
        /// Returns "" when the pass either succeeded or was auto-cancelled, and otherwise returns a
        /// message for Execute to show. Example: in Elbow style, if the user closes FormConnAlign
        /// without OK, result stays false but errMsg is still the empty string from selectElements.
        /// getResultInfo is never called, so Execute commits an unchanged pass.
        /// </summary>
        private string dealData(ConnectTerminalForm form)
        {
            string errMsg = "";

            //选择元素
            Duct duct = null;
            List<FamilyInstance> fis = null;
            // For OnDuct, selectElements sets this value. For Tee and DirectDuct it is computed
            // again below, and the other styles do not read it.
            int closeOrOpen = -1;
            // The point where the duct was clicked. The Elbow, Tee, Cross and DirectDuct branches
            // use it to place the connection.
            XYZ pt = XYZ.Zero;
            //判断选择的图元是否是需要的图元
            errMsg = selectElements(form, ref duct, ref fis, ref closeOrOpen, ref pt);
            // "CANCEL" is the marker selectElements returns when the form auto-cancelled the pick.
            // It becomes an empty result so the loop simply restarts.
            if (errMsg.Equals("CANCEL"))
            {
                return "";
            }
            else if (!string.IsNullOrEmpty(errMsg))
            {
                return errMsg;
            }

            bool result = false;
            
            HYDuctConnect connect = new HYDuctConnect();
            HYDuctConnectUtil util = new HYDuctConnectUtil();
            // Every branch that needs an alignment choice creates its own dialog, and each dialog
            // is shown modally before its connection is made.
            FormConnAlign alignForm = null;
            switch (form.TerminalConn)
            {
                case ConnectTerminalForm.ConnStyle.Elbow://风管与风口
                    #region 
                    alignForm = new FormConnAlign();
                    if (alignForm.ShowDialog() == DialogResult.OK)
                    {
                        result = connect.DuctConnectTerminalByElbow(duct, fis[0], ref errMsg, alignForm.AlignType, pt);
                        errMsg = getResultInfo(result, errMsg);
                    }
                    #endregion
                    break;
                case ConnectTerminalForm.ConnStyle.TakeOff://风管与附件
                    #region 
                    alignForm = new FormConnAlign();
                    if (alignForm.ShowDialog() == DialogResult.OK)
                    {
                        // Unlike Elbow, the take-off connection does not receive the clicked point
                        // pt.
                        result = connect.DuctConnectAirTerminalTakeOff(duct, fis[0], ref errMsg, alignForm.AlignType);
                        errMsg = getResultInfo(result, errMsg);
                    }
                    #endregion
                    break;
                case ConnectTerminalForm.ConnStyle.Tee://风管与附件
                    #region 
                    // Sets closeOrOpen to the terminal's orientation relative to the duct. For
                    // ChangeToTee_N a non-empty errMsg switches to the alignment dialog and a tee
                    // fitting. For the two vertical cases a non-empty errMsg skips connecting, and
                    // getResultInfo returns that message.
                    errMsg = connect.CheckTerminalBeCovered(duct, fis[0], ref closeOrOpen, false);
                    if (closeOrOpen == (int)TypeRectOrCircle.ChangeToTee_N)
                    {
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            // Success is judged only by whether any ducts came back. A null or
                            // empty list counts as failure.
                            IList<Duct> resultDucts = util.ConnectHorTerminal(duct, fis[0], pt, ref errMsg, false);
                            if (resultDucts == null || resultDucts.Count <= 0)
                            {
                                result = false;
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            alignForm = new FormConnAlign();
                            if (alignForm.ShowDialog() == DialogResult.OK)
                            {
                                result = connect.ConnectAirTerminalByTee(duct, fis[0], pt, ref errMsg, alignForm.AlignType);
                            }
                            else
                            {
                                // Cancelling the dialog counts as success with no message. The
                                // break leaves the whole switch and skips getResultInfo, so
                                // Execute commits a pass that changed nothing.
                                errMsg = string.Empty;
                                result = true;
                                break;
                            }
                        }
                    }
                    // If closeOrOpen matches none of ChangeToTee_N, ChangeToTee_V_R or
                    // ChangeToTee_V_L, result stays false. getResultInfo then reports errMsg, or
                    // "DO_ERROR!" if errMsg is empty.
                    if (closeOrOpen == (int)TypeRectOrCircle.ChangeToTee_V_R || closeOrOpen == (int)TypeRectOrCircle.ChangeToTee_V_L)
                    {
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            alignForm = new FormConnAlign();
                            if (alignForm.ShowDialog() != DialogResult.OK)
                            {
                                errMsg = string.Empty;
                                result = true;
                                break;
                            }
                            IList<Duct> resultDucts = util.ConnectSideTerminal(duct, fis[0], pt, alignForm.AlignType, ref errMsg, false);
                            if (resultDucts == null || resultDucts.Count <= 0)
                            {
                                result = false;
                            }
                            else
                            {
                                result = true;
                            }
                        }
                    }
                    errMsg = getResultInfo(result, errMsg);
                    #endregion
                    break;
                case ConnectTerminalForm.ConnStyle.Cross://风管与附件
                    #region 
                    alignForm = new FormConnAlign();
                    if (alignForm.ShowDialog() == DialogResult.OK)
                    {
                        // fis[1] exists here only because selectElements adds a second terminal in
                        // the Cross style.
                        result = connect.DuctConnectAirTerminalCross(duct, fis[0], fis[1], ref errMsg, alignForm.AlignType, pt);
                        errMsg = getResultInfo(result, errMsg);
                    }
                    #endregion
                    break;
                case ConnectTerminalForm.ConnStyle.OnDuct://附件自身开口
                    #region 
                    // closeOrOpen comes from the covered-check in selectElements, which must have
                    // returned no message for this code to be reached. The terminal is moved first
                    // and then connected. errMsg is returned directly, without getResultInfo, so
                    // this branch never produces "DO_ERROR!".
                    connect.MoveTerminal(duct,fis[0],closeOrOpen);
                    connect.DuctConnSideTerminalTakeOff(duct, fis[0], ref errMsg, closeOrOpen,false);
                    #endregion
                    break;
                case ConnectTerminalForm.ConnStyle.DirectDuct://直圆附件直接连接风管
                    #region 
                    // selectElements leaves closeOrOpen at -1 for DirectDuct, so the orientation
                    // is determined here, with false as the last argument instead of true.
                    errMsg = connect.CheckTerminalBeCovered(duct, fis[0], ref closeOrOpen, false);
                    if (closeOrOpen == (int)TypeRectOrCircle.ChangeToTee_N)
                    {
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            // With no message from the check, the straight terminal connects
                            // directly. With a message, the side connection below is used after an
                            // alignment choice.
                            result = util.DirectConnectTerminal(duct, fis[0], ref errMsg,false);
                        }
                        else
                        {
                            alignForm = new FormConnAlign();
                            if (alignForm.ShowDialog() != DialogResult.OK)
                            {
                                errMsg = string.Empty;
                                result = true;
                                break;
                            }
                            result = util.DirectSideConnectTerminal(duct, fis[0], closeOrOpen, alignForm.AlignType, ref errMsg,false);
                        }
                    }
                    if (closeOrOpen == (int)TypeRectOrCircle.ChangeToTee_V_R || closeOrOpen == (int)TypeRectOrCircle.ChangeToTee_V_L)
                    {
                        if (string.IsNullOrEmpty(errMsg))
                        {
                            alignForm = new FormConnAlign();
                            if (alignForm.ShowDialog() != DialogResult.OK)
                            {
                                errMsg = string.Empty;
                                result = true;
                                break;
                            }
                            result = util.DirectSideConnectTerminal(duct, fis[0], closeOrOpen, alignForm.AlignType, ref errMsg,false);
                        }
                    }
                    // Any closeOrOpen outside the three handled cases leaves result false and
                    // yields errMsg or "DO_ERROR!".
                    errMsg = getResultInfo(result, errMsg);
                    #endregion
                    break;
            }

            return errMsg;
        }

        /// <summary>
        /// Maps an outcome to the text shown to the user. (false, "") gives "DO_ERROR!", (false,
        /// "x") gives "x", and true always gives "", so a message returned together with success is
        /// dropped.
        /// </summary>
        private string getResultInfo(bool result, string errMsg)
        {
            string info = "";
            if (!result)
            {
                if (string.IsNullOrEmpty(errMsg))
                {
                    info = "DO_ERROR!";
                }
                else
                {
                    info = errMsg;
                }
            }
            else
            {
                info = "";
            }
            return info;
        }

        #region pick obj
        /// <summary>
        /// 选择元素
        /// </summary>
        private string selectElements(ConnectTerminalForm form, ref Duct duct, ref List<FamilyInstance> fis, ref int closeOrOpen, ref XYZ pt)
        {
            // Fills duct, fis, pt and closeOrOpen for the current style and returns "" when the
            // selection is usable. Otherwise it returns a message, or "CANCEL" for an
            // auto-cancelled pick. fis is replaced with a new list on every call.
            string s = "";
            fis = new List<FamilyInstance>();
            WelviVio.Revit.ConnectHelper helper = new WelviVio.Revit.ConnectHelper();
            FamilyInstance terminalIns = null;
            Reference terminalRef = null;
            Connector connTerminal = null;
            try
            {
                switch (form.TerminalConn)//选择的连接类型
                {
                    case ConnectTerminalForm.ConnStyle.Elbow:
                    case ConnectTerminalForm.ConnStyle.TakeOff:
                    case ConnectTerminalForm.ConnStyle.Tee:
                    case ConnectTerminalForm.ConnStyle.Cross:
                        // Elbow, TakeOff, Tee and Cross require a horizontal duct. The clicked
                        // point on it becomes pt.
                        terminalRef = _sel.PickObject(ObjectType.Element, new WelviVio.Revit.HorizonDuctFilter(), "请选择风管");//选择水平风管
                        duct = _doc.GetElementByRef(terminalRef) as Duct;
                        pt = terminalRef.GlobalPoint;

                        // Tee accepts any duct terminal. The other three styles accept only
                        // terminals that pass the horizontal terminal filter.
                        if (form.TerminalConn == ConnectTerminalForm.ConnStyle.Tee)//选择三通
                        {
                            terminalRef = _sel.PickObject(ObjectType.Element, new DuctTerminalSelectionFilter(), "请选择风口");
                        }
                        else
                        {
                            terminalRef = _sel.PickObject(ObjectType.Element, new DuctTerminalHorizontalSelectionFilter(), "请选择风口");
                        }
                        terminalIns = _doc.GetElementByRef(terminalRef) as FamilyInstance;
                        fis.Add(terminalIns);

                        // Only the duct's first connector is used for the shape and position
                        // checks.
                        Connector ductConn = helper.GetDuctConnector(duct)[0];//风管连接件
                        var g1 = WelviVio.Revit.BradaDor.GetElementConnector(fis[0], Domain.DomainHvac);
                        // The loop does not stop at the first match, so the last HVAC connector
                        // whose shape is not Invalid becomes connTerminal.
                        foreach (Connector conn in g1)
                        {
                            if (conn.Shape != ConnectorProfileType.Invalid)
                            {
                                connTerminal = conn;//风口连接件
                            }
                        }
                        //确定2个连接件是否是要求的类型
                        if (!helper.IsSupportConnect(ductConn, connTerminal))
                        {
                            s = "仅支持在圆形风管(矩形风管)中连接圆形风口(矩形风口)！";
                            return s;
                        }

                        // For Tee, a terminal connector perpendicular to the duct skips the
                        // position check. position then stays 0, and getStatu turns 0 into a
                        // message only if 0 equals Error, ChangeToOffSet or ChangeToElbow.
                        int position = 0;
                        if (form.TerminalConn == ConnectTerminalForm.ConnStyle.Tee)
                        {
                            if (!connTerminal.CoordinateSystem.BasisZ.IsPerpendicularTo(ductConn.CoordinateSystem.BasisZ))
                            {
                                position = ConnectHelper.CheckPositionBetweenElement(connTerminal, ductConn);
                            }
                        }
                        else
                        {
                            position = ConnectHelper.CheckPositionBetweenElement(connTerminal, ductConn);
                        }

                        s = getStatu(position);

                        // The second Cross terminal is picked only when the first one produced no
                        // message.
                        if (form.TerminalConn == ConnectTerminalForm.ConnStyle.Cross && string.IsNullOrEmpty(s))//十字交叉连接方式
                        {
                            terminalRef = _sel.PickObject(ObjectType.Element, new DuctTerminalSelectionFilter(), "请选择风口");
                            var v = _doc.GetElement(terminalRef) as FamilyInstance;
                            fis.Add(v);
                            var f1 = fis[0];
                            var f2 = fis[1];
                            // Picking the same terminal twice is rejected before any size
                            // comparison.
                            if (f1.Id.Equals(f2.Id))
                            {
                                s = "需要连接的两个元素是同一个图元!";
                                return s;
                            }
                            if (!judgeTerminalValid(duct, fis[0], fis[1], ref s))
                            {
                                return s;
                            }
                            int ret = 0;
                            // The second terminal's connector comes from GetHYElementConnector,
                            // not from the shape loop used for the first terminal. Its position
                            // result replaces s.
                            ret = ConnectHelper.CheckPositionBetweenElement(helper.GetHYElementConnector(fis[1]), ductConn);
                            s = getStatu(ret);
                        }
                        break;
                    case ConnectTerminalForm.ConnStyle.OnDuct:
                    case ConnectTerminalForm.ConnStyle.DirectDuct:
                        if (form.TerminalConn == ConnectTerminalForm.ConnStyle.OnDuct)
                        {
                            // OnDuct and DirectDuct differ only in prompt text here. In both, the
                            // duct pick also supplies pt.
                            terminalRef = _sel.PickObject(ObjectType.Element, new WelviVio.Revit.NRDuctFilter(), "请在风管上选择要自身开口的附件");
                        }
                        else
                        {
                            terminalRef = _sel.PickObject(ObjectType.Element, new WelviVio.Revit.NRDuctFilter(), "请选择风管上要连接附件的开口点");
                        }
                        pt = terminalRef.GlobalPoint;
                        duct = _doc.GetElementByRef(terminalRef) as Duct;
                        terminalRef = _sel.PickObject(ObjectType.Element, new WelviVio.Revit.DuctTerminalFilter(), "请选择风口");
                        terminalIns = _doc.GetElementByRef(terminalRef) as FamilyInstance;
                        fis.Add(terminalIns);

                        Connector ductConnector = helper.GetDuctConnector(duct)[0];//风管连接件
                        var g = WelviVio.Revit.BradaDor.GetElementConnector(fis[0], Domain.DomainHvac);
                        foreach (Connector conn1 in g)
                        {
                            if (conn1.Shape != ConnectorProfileType.Invalid)
                            {
                                connTerminal = conn1;//风口连接件
                            }
                        }

                        //确定2个连接件是否是要求的类型
                        if (!helper.IsSupportConnect(ductConnector, connTerminal))
                        {
                            s = "仅支持在圆形风管(矩形风管)中连接圆形风口(矩形风口)！";
                            return s;
                        }

                        // Reset for both styles. Only OnDuct computes a value here, with true as
                        // the last argument; DirectDuct leaves -1 for dealData.
                        closeOrOpen = -1;
                        HYDuctConnect connect = new HYDuctConnect();
                        if (form.TerminalConn == ConnectTerminalForm.ConnStyle.OnDuct)
                        {
                            s = connect.CheckTerminalBeCovered(duct, fis[0], ref closeOrOpen,true);//尺寸判断
                        }
                        break;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException ex)
            {
                // When the form set BeAutoCancel, the cancelled pick becomes the "CANCEL" marker.
                // Otherwise the exception is rethrown to Execute, which ends the command.
                if (form.BeAutoCancel)
                {
                    return "CANCEL";
                }
                throw ex;
            }
            catch (System.Exception ex)
            {
                // Any other exception becomes the returned message. Execute then shows it, rolls
                // back the pass and keeps looping.
                s = ex.Message;
                return s;
            }
            return s;
        }

        private string getStatu(int closeOrOpen)
        {
            // Only Error, ChangeToOffSet and ChangeToElbow produce a message; every other value
            // returns "", which callers treat as an acceptable position. The two angle messages
            // split at 45 degrees: ChangeToOffSet for 45 or more, ChangeToElbow for less than 45.
            string s = "";
            switch (closeOrOpen)
            {
                case (int)TypeRectOrCircle.Error:
                    s = "请选择另外的风口和风管!";
                    break;
                case (int)TypeRectOrCircle.ChangeToOffSet:
                    s = "风管与所选风口夹角角度大于等于45度，需要把弯头改成为偏移或放弃执行此命令！";
                    break;
                case (int)TypeRectOrCircle.ChangeToElbow:
                    s = "风管与所选风口夹角角度小于45度，需要把弯头改成为偏移或放弃执行此命令！";
                    break;
            }
            return s;
        }
        /// <summary>
        /// 两个风口尺寸辅助判断
        /// </summary>
        private bool judgeTerminalValid(Duct duct, FamilyInstance terminal1, FamilyInstance terminal2, ref string errMsg)
        {
            // The check applies only to the OrdinaryNormalAirTerminal family. If both terminals
            // belong to it, their widths must match the duct. If exactly one does, the pair is
            // rejected. If neither does, the method returns true without any check.
            bool r = true;
            string t1 = terminal1.Symbol.Family.Name;
            string t2 = terminal2.Symbol.Family.Name;
            if (t1 == HY.Revit.Resources.Names.FamilyResource.OrdinaryNormalAirTerminal && t2 == HY.Revit.Resources.Names.FamilyResource.OrdinaryNormalAirTerminal)
            {
                double terminalW = duct.GetParameter(HY.Revit.Resources.Names.ParameterResource.DuctWidth).AsDouble();

                double w1 = terminal1.GetParameter(HY.Revit.Resources.Names.ParameterResource.DuctWidth).AsDouble();
                double w2 = terminal2.GetParameter(HY.Revit.Resources.Names.ParameterResource.DuctWidth).AsDouble();
                // Exact double equality with no tolerance. Example: a duct width of 1.0 with
                // terminal widths 1.0 and 0.8 fails, and errMsg is set.
                if (w1 == terminalW && w2 == terminalW)
                {
                    r = true;
                }
                else
                {
                    errMsg = "风口与风管尺寸不一致,请移动另外的风口!";
                    r = false;
                }
            }
            else if (t1 == HY.Revit.Resources.Names.FamilyResource.OrdinaryNormalAirTerminal || t2 == HY.Revit.Resources.Names.FamilyResource.OrdinaryNormalAirTerminal)
            {
                errMsg = "一个风口是普通圆形风口，另外一个不是，请选择一个圆形的风口!";
                r = false;
            }
            return r;
        }
        #endregion
    }
}
