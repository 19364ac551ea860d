/*
 * Runs an interactive outline-editing session in the active Revit view: a modeless
 * EditingInterfaceForm selects a drawing mode, and SelectAreaNewManager keeps asking the user to
 * pick points, detail curves or floor faces and turns them into detail curves in that view.
 * EditOutLine reads the form's current mode on each pass and calls one mode method, which loops
 * over picks until a pick ends and then returns Cancelled, or returns Failed on an exception.
 * Drawn curves get a magenta line style named from m_StrLineNamePrefix and the weight, made on
 * demand by MakeLineStyle, and their ids gather in m_lstDetailCurveId. Temporary cross markers at
 * picked points are tracked in m_lstTag and deleted by RemoveAllHelperLines, while m_StartPoint
 * carries the last picked point between picks and between mode calls so continuous lines and arcs
 * can chain. _hWndRevit must be set before EditOutLine runs.
 */
using NorvaDor;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using DB = Autodesk.Revit.DB;

using LanviLia;

using WelviVio.Controls;
using ZalreNor.WinForm;

using TelviNex;

namespace AlnoVia.ControlUtility
{
    /// <summary>
    /// Instance fields carry the session state between the mode methods; m_LineStyle,
    /// m_StrLineNamePrefix, m_LinePatternName, lineWeightInt and _hWndRevit are static and
    /// therefore shared by every instance.
    /// </summary>
    public class SelectAreaNewManager
    {
        #region 成员变量
        /// <summary>
        /// 成员变量
        /// </summary>
        private ExternalCommandData m_commandData;
        /// <summary>
        /// Selection calls go through m_inputUIApplication.ActiveUIDocument each time they run,
        /// whereas m_ActiveDocument is fixed at construction and is the document every transaction
        /// in the class opens on.
        /// </summary>
        private UIApplication m_inputUIApplication;
        private Document m_ActiveDocument;

        //是否关闭，对话框的
        private bool m_bIsCloseBtn = true;

        /// <summary>
        /// These three flags are copied from the form only after EditOutLine's loop ends without an
        /// exception; before that, and after an escaped exception, they keep false.
        /// </summary>
        private bool m_bIfOk = false;
        private bool m_bIfClose = false;
        private bool m_bIfWinFormClose = false;
        /// <summary>
        /// Meant to be read after EditOutLine returns; it holds the form's IfWinFormClose value as
        /// read right after the form was closed.
        /// </summary>
        public bool IfWinFormClose
        {
            get
            {
                return m_bIfWinFormClose;
            }
        }
        
        //线图标
        private static DB.GraphicsStyle m_LineStyle = null;
        //线的名星增加的类型
        public static string m_StrLineNamePrefix = "范围";

        //创建的线的id
        public List<ElementId> m_lstDetailCurveId = new List<ElementId>();

        /// <summary>
        /// Shared window wrapper: EditOutLine dereferences its Handle without a null check, uses it
        /// as the form's owner when the handle is non-zero and sends the focus message to it.
        /// </summary>
        public static WindowHandle _hWndRevit = null;

        /// <summary>
        /// Win32 SendMessage through its ANSI entry point in user32; EditOutLine uses it once, to
        /// send WM_SETFOCUS to the handle in _hWndRevit right after showing the form.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region 区域功能
        /// <summary>
        /// 区域功能
        /// </summary>
        //生成的标记线的id 用来删除
        List<ElementId> m_lstTag = new List<ElementId>();
        //当前样式
        static string m_LinePatternName = "ByLineStyle";
        //线宽
        static int lineWeightInt = 3;
        #endregion
        #region  端点坐标
        /// <summary>
        /// 端点坐标
        /// </summary>
        XYZ m_StartPoint = null;
        /// <summary>
        /// Assigned only by the third constructor; PickOtherPoint hands it to the RevitExtensionAPI
        /// rubber-band pick helpers.
        /// </summary>
        UIDocument m_CurrentDocument = null;
        /// <summary>
        /// Overwritten with the picked detail curve's line style on every successful PickRefCurve
        /// call.
        /// </summary>
        public GraphicsStyle m_LineStyleOld = null;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数1
        /// </summary>
        /// <param name="commandData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectAreaNewManager(ExternalCommandData commandData)
        {
            this.m_bIsCloseBtn = true;

            m_commandData = commandData;
            m_inputUIApplication = m_commandData.Application;
            // Only the document is cached; each method reads ActiveView from it again, so the view
            // used is whichever is active on that document when the method runs.
            m_ActiveDocument = m_inputUIApplication.ActiveUIDocument.Document;
        }

        /// <summary>
        /// 构造函数2
        /// </summary>
        /// <param name="inputUIApplication"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectAreaNewManager(UIApplication inputUIApplication)
        {
            this.m_bIsCloseBtn = true;

            // This overload leaves m_commandData and m_CurrentDocument null.
            m_inputUIApplication = inputUIApplication;
            m_ActiveDocument = m_inputUIApplication.ActiveUIDocument.Document;
        }

        /// <summary>
        /// 构造函数3
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="bIsCloseBtn"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SelectAreaNewManager(ExternalCommandData commandData, bool bIsCloseBtn)
        {
            // The value set here is overwritten below, so m_bIsCloseBtn ends up equal to
            // bIsCloseBtn.
            m_bIsCloseBtn = true;

            m_commandData = commandData;
            // Captured from the active UI document at construction, the same one whose Document
            // becomes m_ActiveDocument.
            m_CurrentDocument = m_commandData.Application.ActiveUIDocument;
            m_inputUIApplication = m_commandData.Application;
            m_ActiveDocument = m_inputUIApplication.ActiveUIDocument.Document;

            m_bIsCloseBtn = bIsCloseBtn;
        }
        #endregion

        #region 命令函数
        /// <summary>
        /// Entry point of a session: ensures a work plane, shows the form, runs the dispatch loop,
        /// then closes the form and copies its result flags. Returns Failed if the work plane
        /// cannot be created or an exception escapes the loop, and Succeeded otherwise, including
        /// when the loop stopped because a mode method returned Failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Result EditOutLine()
        {
            // Point picking in Revit needs a work plane on the view, so a view without a sketch
            // plane first gets one.
            if (m_ActiveDocument.ActiveView.SketchPlane == null)
            {

                Transaction transactionTest = null;
                try
                {
                    transactionTest = new Transaction(m_ActiveDocument);
                    transactionTest.Start("编辑轮廓线失败,强制设置工作平面");

                    // The plane passes through the view origin with the view direction as its
                    // normal, so picked points land on the plane parallel to the screen.
                    DB.Plane viewPlane = Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(m_ActiveDocument.ActiveView.ViewDirection, m_ActiveDocument.ActiveView.Origin);
                    DB.SketchPlane newSketchPlane = DB.SketchPlane.Create(m_ActiveDocument, viewPlane);
                    m_ActiveDocument.ActiveView.SketchPlane = newSketchPlane;

                    transactionTest.Commit();
                }
                catch (System.Exception)
                {
                    // On failure the transaction is rolled back and the session ends before the
                    // form is ever shown.
                    if (transactionTest != null)
                    {
                        transactionTest.RollBack();
                    }

                    return Result.Failed;
                }
            }

            //选择操作窗体
            HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.FormOperateStyle operateStyle = HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.FormOperateStyle.FOS_FLOOR;
            //选择窗口
            HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm form = new HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm(_hWndRevit.Handle, operateStyle);
            // Show rather than ShowDialog keeps the form modeless, which lets the loop below call
            // Revit's blocking pick methods while the form stays open; a zero handle means the
            // form is shown without an owner.
            if (_hWndRevit.Handle != IntPtr.Zero) form.Show(_hWndRevit); else form.Show();
            // WM_SETFOCUS has the value 0x7; it is sent with zero wParam and lParam to the window
            // in _hWndRevit once the form is up.
            const int WM_SETFOCUS = 0x7;
            SendMessage(_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            // Starts as Cancelled; if the form's mode matches none of the cases, this value or the
            // one left by the previous pass decides whether the loop goes on.
            Result operateResult = Result.Cancelled;
            try
            {
                // Each mode method blocks in Revit picks and returns only Cancelled or Failed, so
                // every pass ends in one of the two branches below and no path yields Succeeded
                // inside the loop.
                while (true)
                {
                    switch (form.CurrentOperateType)
                    {
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_DrawLine:
                            operateResult = AppendLine(form.IsContinuous, 0);
                            break;
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_DrawRect:
                            operateResult = AppendRect(1);
                            break;
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_DrawArc3Pt:
                            operateResult = AppendArc3Pt(form.IsContinuous, 2);
                            break;
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_DrawArcCenter:
                            operateResult = AppendArcCenter(3);
                            break;
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_SelectRefCurve:
                            operateResult = AppendRefCurve();
                            break;
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_SelectRefFloor:
                            operateResult = AppendRefFloor();
                            break;
                        case HYElementFinish.ColumnSurface.Forms.EditingInterfaceForm.OperateType.OT_Delete:
                            operateResult = Delete();
                            break;
                    }
                    // Cancelled means the user ended picking. If form.PickButton is set, the flag
                    // is cleared and the loop dispatches again on form.CurrentOperateType, which
                    // may now name another mode; otherwise the session ends.
                    if (operateResult == Result.Cancelled)
                    {
                        if (!form.PickButton)
                        {
                            break;
                        }
                        else
                        {
                            form.PickButton = false;
                            continue;
                        }
                    }
                    else if (operateResult == Result.Failed)
                    {
                        // A Failed mode still leads to the normal close and the Succeeded result
                        // below.
                        break;
                    }
                }
                // Markers left by the last mode are deleted before the form closes.
                RemoveAllHelperLines();
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                // On an escaped exception the markers are deleted and the form is closed, but the
                // result flags are not copied.
                RemoveAllHelperLines();
                form.Close();
                return Result.Failed;
            }

            form.Close();

            // The flags are read after Close, so they hold whatever the form set while closing.
            m_bIfOk = form.IfOk;
            m_bIfClose = form.IfClose;
            m_bIfWinFormClose = form.IfWinFormClose;
            return Result.Succeeded;
        }

        /// <summary>
        /// 生成唯一标签字符。在画线进行标记
        /// </summary>
        /// <param name="count">计数累加值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GenerateUniqueMark(int count)
        {
            // Returns "1" for an odd count and "0" otherwise; the string is the prompt passed to
            // the next pick, so 3 gives "1" and 4 gives "0".
            string c = "0";
            if (count % 2 == 1) c = "1";
            return c;
        }

        /// <summary>
        /// 检查选择的点是否存在
        /// </summary>
        /// <param name="isContinuous"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckIfSelectPointIsNull(bool isContinuous)
        {
            // Despite the name, returns true when a chain can continue: only in continuous mode
            // and only when m_StartPoint already holds a point from an earlier pick or an earlier
            // call.
            if (isContinuous && m_StartPoint != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="isContinuous"></param>
        /// <param name="operateType">0;直线;1:矩形</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.UI.Result AppendLine(bool isContinuous, int operateType)
        {
            // Non-continuous mode pairs clicks: an odd click marks a start, the next click draws
            // the segment and removes the marker. Continuous mode traced from an empty
            // m_StartPoint: click P1 marks P1, click P2 draws P1-P2, click P3 draws P2-P3, each
            // segment starting at m_StartPoint. Returns Cancelled when a pick ends and Failed on
            // an exception.
            try
            {
                int curCt = 0;
                // When a chain continues from an earlier call, the count starts at 1, so the very
                // first click already ends a segment from the stored m_StartPoint.
                if (CheckIfSelectPointIsNull(isContinuous))
                {
                    curCt += 1;
                }
                string uniqueMark = GenerateUniqueMark(curCt);

                //新的端点
                XYZ newEndPoint = null;

                //记录第一个点
                XYZ firstRePoint = null;

                // The pick's rubber band is anchored at m_StartPoint, which after every click
                // holds the latest picked point, including right after a finished segment.
                while (PickOtherPoint(uniqueMark, m_StartPoint, operateType, ref newEndPoint))
                {
                    curCt += 1;

                    // Reached when a start point is pending or a chain is active; either way the
                    // new click ends a segment.
                    if (firstRePoint != null || CheckIfSelectPointIsNull(isContinuous))
                    {
                        if (CheckIfSelectPointIsNull(isContinuous))
                        {
                            // In a chain the segment starts at the previous end point: the old
                            // marker is replaced by one there, curCt gets an extra step and the
                            // prompt becomes "1".
                            RemoveAllHelperLines();

                            firstRePoint = m_StartPoint;
                            DrawStartPointTag(firstRePoint);
                            curCt += 1;
                            uniqueMark = GenerateUniqueMark(1);
                        }
                        else
                        {
                            uniqueMark = GenerateUniqueMark(0);
                        }
                        //加入列表
                        List<SelAreaEdgeInfo> lstEdgeInfo = new List<SelAreaEdgeInfo>();
                        SelAreaEdgeInfo edgeInfo = new SelAreaEdgeInfo(firstRePoint, newEndPoint, 0.0);
                        lstEdgeInfo.Add(edgeInfo);
                        //画线
                        DrawLineXYZ(lstEdgeInfo);

                        // Clearing firstRePoint makes the next click start a new pair unless the
                        // chain branch applies.
                        firstRePoint = null;

                        // Outside a chain the start marker is removed once its segment exists; in
                        // a chain it stays until the next click replaces it.
                        if (!CheckIfSelectPointIsNull(isContinuous))
                        {
                            RemoveAllHelperLines();
                        }
                    }
                    else if (curCt % 2 == 1)
                    {
                        // An odd count with nothing pending: this click only marks the start of
                        // the next segment.
                        uniqueMark = GenerateUniqueMark(1);
                        firstRePoint = newEndPoint;
                        DrawStartPointTag(firstRePoint);
                    }

                    // Updated after every click, so when the call ends m_StartPoint is the last
                    // picked point and can start a chain in a later call.
                    m_StartPoint = newEndPoint;
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }

            // The loop stops only when PickOtherPoint returns false, so a normal end reports
            // Cancelled.
            return Autodesk.Revit.UI.Result.Cancelled;
        }

        /// <summary>
        /// 生成唯一标签字符。在画矩形进行标记
        /// </summary>
        /// <param name="count">计数累加值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GenerateUniqueMarkRect(int count)
        {
            // Same parity rule as GenerateUniqueMark: odd counts give "1", even counts "0".
            string c = "0";
            if (count % 2 == 1) c = "1";
            return c;
        }

        /// <summary>
        /// 绘制矩形
        /// </summary>
        /// <param name="operateType">1:矩形</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.UI.Result AppendRect(int operateType)
        {
            // Clearing m_StartPoint means a continuous line drawn after a rectangle does not chain
            // from it; picks here are anchored at firstRePoint instead.
            m_StartPoint = null;
            //逆变换
            Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
            // tf maps view coordinates (x right, y up, z along the view direction, origin at the
            // view origin) to model coordinates, and itf maps model coordinates back.
            tf.Origin = m_ActiveDocument.ActiveView.Origin;
            tf.BasisX = m_ActiveDocument.ActiveView.RightDirection;
            tf.BasisY = m_ActiveDocument.ActiveView.UpDirection;
            tf.BasisZ = m_ActiveDocument.ActiveView.ViewDirection;
            Autodesk.Revit.DB.Transform itf = tf.Inverse;
            try
            {
                int curCt = 0;
                string uniqueMark = GenerateUniqueMarkRect(curCt);

                //新的端点
                XYZ newEndPoint = null;

                //记录第一个点
                XYZ firstRePoint = null;

                // The first corner is picked freely; once firstRePoint is set the rectangle rubber
                // band is anchored at it.
                while (PickOtherPoint(uniqueMark, firstRePoint, operateType, ref newEndPoint))
                {
                    curCt += 1;
                    uniqueMark = GenerateUniqueMarkRect(curCt);

                    // Odd clicks fix the first corner, even clicks the opposite corner.
                    if (curCt % 2 == 1)
                    {
                        firstRePoint = newEndPoint;
                        DrawStartPointTag(firstRePoint);
                    }
                    else if (firstRePoint != null)
                    {
                        //转到视图坐标
                        XYZ ptFirst = itf.OfPoint(firstRePoint);
                        XYZ ptSecond = itf.OfPoint(newEndPoint);
                        // Sorting each axis lets the two corners be picked in any order. Example
                        // in view coordinates: first (5,1), second (2,4) gives X from 2 to 5 and Y
                        // from 1 to 4.
                        double dMinX = ptFirst.X;
                        double dMaxX = ptSecond.X;
                        double dMinY = ptFirst.Y;
                        double dMaxY = ptSecond.Y;
                        if (Geometry.LessThan(dMaxX, dMinX))
                        {
                            dMinX = ptSecond.X;
                            dMaxX = ptFirst.X;
                        }
                        if (Geometry.LessThan(dMaxY, dMinY))
                        {
                            dMinY = ptSecond.Y;
                            dMaxY = ptFirst.Y;
                        }

                        //矩形四个角点
                        XYZ ptLeftBottom = new XYZ(dMinX, dMinY, 0.0);
                        XYZ ptRightBottom = new XYZ(dMaxX, dMinY, 0.0);
                        XYZ ptRightTop = new XYZ(dMaxX, dMaxY, 0.0);
                        XYZ ptLeftTop = new XYZ(dMinX, dMaxY, 0.0);
                        // Corners are built with view z set to 0 before mapping back, so the
                        // rectangle lies on the plane through the view origin normal to the view
                        // direction, whatever depth the picks had; the example gives (2,1), (5,1),
                        // (5,4), (2,4).
                        ptLeftBottom = tf.OfPoint(ptLeftBottom);
                        ptRightBottom = tf.OfPoint(ptRightBottom);
                        ptRightTop = tf.OfPoint(ptRightTop);
                        ptLeftTop = tf.OfPoint(ptLeftTop);

                        //加入列表
                        List<SelAreaEdgeInfo> lstEdgeInfo = new List<SelAreaEdgeInfo>();
                        // The four edges form a closed loop; DrawLineXYZ leaves out edges it
                        // treats as zero length, so a rectangle with equal X or equal Y values
                        // still draws its non-zero sides.
                        lstEdgeInfo.Add(new SelAreaEdgeInfo(ptLeftBottom, ptRightBottom, 0.0));
                        lstEdgeInfo.Add(new SelAreaEdgeInfo(ptRightBottom, ptRightTop, 0.0));
                        lstEdgeInfo.Add(new SelAreaEdgeInfo(ptRightTop, ptLeftTop, 0.0));
                        lstEdgeInfo.Add(new SelAreaEdgeInfo(ptLeftTop, ptLeftBottom, 0.0));
                        //画线
                        DrawLineXYZ(lstEdgeInfo);

                        firstRePoint = null;
                        // Removing the marker and clearing firstRePoint restart the cycle for the
                        // next rectangle.
                        RemoveAllHelperLines();
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// 生成唯一标签字符。在画线进行标记
        /// </summary>
        /// <param name="count">计数累加值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GenerateUniqueMarkArc(int count)
        {
            // Maps the count modulo 3 to "0", "1" or "2"; for example 4 gives "1" and 5 gives "2".
            string c = "0";
            if (count % 3 == 1) c = "1";
            else if (count % 3 == 2) c = "2";
            return c;
        }
        /// <summary>
        /// 弧形
        /// </summary>
        /// <param name="isContinuous"></param>
        /// <param name="operateType">2:三点;  3: 圆心</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.UI.Result AppendArc3Pt(bool isContinuous, int operateType)
        {
            // Each arc takes three clicks: start, end, then a point the arc passes through, which
            // DB.Arc.Create takes as two ends and a point on the arc. The picks show no preview,
            // then a rubber line from the start, then an arc preview from both ends. In continuous
            // mode each new arc starts at the previous arc's end, held in m_StartPoint.
            try
            {
                int curCt = 0;
                // As in AppendLine, continuing a chain from an earlier call starts the count at 1.
                if (CheckIfSelectPointIsNull(isContinuous))
                {
                    curCt += 1;
                }
                string uniqueMark = GenerateUniqueMarkArc(curCt);

                //标记起始点
                XYZ startPoint = null;
                //标记结束点
                XYZ endPoint = null;
                //标记中点
                XYZ midPoint = null;

                // midPoint receives every picked point whatever role it plays; startPoint and
                // endPoint decide which preview PickOtherPoint shows.
                while (PickOtherPoint(uniqueMark, startPoint, endPoint, operateType, ref midPoint))
                {
                    curCt += 1;
                    uniqueMark = GenerateUniqueMarkArc(curCt);

                    // With both ends known, the click is the point on the arc.
                    if (startPoint != null && endPoint != null)
                    {
                        // Three collinear points cannot define an arc; the count is stepped back
                        // so the next click is again taken as the point on the arc.
                        if (Geometry.Is_Points_Collinear(startPoint, endPoint, midPoint))
                        {
                            BelbeTec.Show("起点,中点,终点不能在一条直线上!");

                            curCt -= 1;
                            uniqueMark = GenerateUniqueMarkArc(curCt);
                            continue;
                        }
                        //加入列表
                        List<DB.Curve> lstCurve = new List<DB.Curve>();
                        // The arc is recorded in m_lstDetailCurveId; afterwards startPoint takes
                        // m_StartPoint, which holds this arc's end, and endPoint is cleared so the
                        // next click picks a new end.
                        lstCurve.Add(DB.Arc.Create(startPoint, endPoint, midPoint));
                        //画线
                        DrawLineXYZ(lstCurve, true);

                        //赋值第二次起点
                        startPoint = m_StartPoint;
                        //清空
                        endPoint = null;

                        //清空保留的点
                        RemoveAllHelperLines();
                    }
                    else if (curCt % 3 == 2 || CheckIfSelectPointIsNull(isContinuous))
                    {
                        // In a chain the previous end becomes the new start: markers are replaced
                        // by one there and curCt gets an extra step. Trace after an arc A-B: click
                        // D runs this branch, giving start B and end D, and the following click
                        // draws the arc B-D through that point.
                        if (CheckIfSelectPointIsNull(isContinuous))
                        {
                            RemoveAllHelperLines();

                            startPoint = m_StartPoint;
                            DrawStartPointTag(startPoint);
                            curCt += 1;
                        }
                        // The clicked point becomes both the arc end and m_StartPoint; its marker
                        // replaces any earlier one because DrawStartPointTag removes all markers
                        // first.
                        this.m_StartPoint = midPoint;
                        endPoint = this.m_StartPoint;
                        DrawStartPointTag(endPoint);
                    }
                    else if (curCt % 3 == 1)//画起点
                    {
                        // First click of a new arc outside a chain: it becomes the start and
                        // m_StartPoint, so the next pick shows a rubber line from it.
                        startPoint = midPoint;

                        //引导端点
                        DrawStartPointTag(startPoint);

                        //中间点
                        this.m_StartPoint = midPoint;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// 生成唯一标签字符。在画线进行标记
        /// </summary>
        /// <param name="count">计数累加值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GenerateUniqueMarkArcCenter(int count)
        {
            // Same modulo-3 mapping as GenerateUniqueMarkArc.
            string c = "0";
            if (count % 3 == 1) c = "1";
            else if (count % 3 == 2) c = "2";
            return c;
        }

        /// <summary>
        /// 画弧线(圆心,起点,终点)
        /// </summary>
        /// <param name="operateType">3:圆心</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result AppendArcCenter(int operateType)
        {
            // Center-start-end arcs do not chain, so m_StartPoint is cleared and a continuous line
            // or arc started afterwards begins fresh.
            m_StartPoint = null;
            try
            {
                // Clicks cycle in threes: center, arc start, arc end; curCt modulo 3 tells them
                // apart.
                int curCt = 0;
                //提示符
                string uniqueMark = GenerateUniqueMarkArcCenter(curCt);

                //拾取的点
                XYZ pickPoint = null;
                //标记圆心
                XYZ centerPoint = null;
                //标记起点
                XYZ arcStartPoint = null;

                // arcStartPoint and centerPoint fill the midPoint and endPoint slots of
                // PickOtherPoint: while arcStartPoint is null the pick is plain, so center and
                // start are both picked freely, and the end pick uses PickArcEndPoint with start
                // and center.
                while (PickOtherPoint(uniqueMark, arcStartPoint, centerPoint, operateType, ref pickPoint))
                {
                    curCt += 1;
                    uniqueMark = GenerateUniqueMarkArcCenter(curCt);

                    if (curCt % 3 == 1)
                    {
                        // The center marker is later replaced by the start marker, since
                        // DrawStartPointTag removes existing markers.
                        centerPoint = pickPoint;

                        DrawStartPointTag(centerPoint);
                    }
                    else if (curCt % 3 == 2)
                    {
                        //第二次确定端点
                        arcStartPoint = pickPoint;

                        DrawStartPointTag(arcStartPoint);
                    }
                    //赋值数据
                    else if (centerPoint != null && arcStartPoint != null)
                    {
                        //圆心到起点的距离
                        double dRadius = centerPoint.DistanceTo(arcStartPoint);

                        //方向归一化
                        XYZ newArcEndDirt = centerPoint + (pickPoint - centerPoint).Normalize() * dRadius;

                        // Only the direction of the third click counts: it is pushed onto the
                        // circle through the start. Example: center (0,0,0), start (2,0,0), click
                        // (0,5,0) gives radius 2 and end (0,2,0). The two angles, taken by
                        // Geometry.getAngle against the view's right and view directions, feed the
                        // sweep check.
                        double dStartPtToArcEndAngle = Geometry.getAngle(centerPoint, arcStartPoint, m_ActiveDocument.ActiveView.RightDirection, m_ActiveDocument.ActiveView.ViewDirection);
                        double dStartPtToMidPtAngle = Geometry.getAngle(centerPoint, newArcEndDirt, m_ActiveDocument.ActiveView.RightDirection, m_ActiveDocument.ActiveView.ViewDirection);
                        double dArcAngle = Geometry.BetweenTheAngles(dStartPtToArcEndAngle, dStartPtToMidPtAngle, true);

                        // A near-zero sweep means start and end coincide; the count is stepped
                        // back so the next click is again read as the end.
                        if (Geometry.IsEqual(dArcAngle, 0.0, 0.0001))
                        {
                            BelbeTec.Show("圆弧起始点与终点不能重合");

                            curCt -= 1;
                            uniqueMark = GenerateUniqueMarkArcCenter(curCt);
                            continue;
                        }

                        //加入列表
                        List<DB.Curve> lstCurve = new List<DB.Curve>();

                        // CreateBound takes the center as its first argument and builds the arc
                        // with a sweep of at most half a turn.
                        lstCurve.Add(CreateBound(centerPoint, arcStartPoint, newArcEndDirt));
                        //画线
                        DrawLineXYZ(lstCurve, true);

                        //清空圆心和起点
                        centerPoint = null;
                        // Clearing both makes the next click start a new arc at its center.
                        arcStartPoint = null;

                        //清空保留的点
                        RemoveAllHelperLines();
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }
            return Result.Cancelled;
        }
        /// <summary>
        /// 创建弧
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint1"></param>
        /// <param name="newArcEndDirt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DB.Arc CreateBound(XYZ startPoint, XYZ endPoint1, XYZ newArcEndDirt)
        {
            //半径
            double radius = (endPoint1 - startPoint).GetLength();
            // startPoint holds the arc's center; vec1 and vec2 point from it to the start and end.
            // Angles are measured about the model Z axis with X and Y as the arc axes, so the
            // construction assumes the three points lie in a plane normal to Z.
            XYZ vec1 = endPoint1 - startPoint;
            XYZ vec2 = newArcEndDirt - startPoint;

            // AngleOnPlaneTo gives a counterclockwise angle from 0 up to 2π about BasisZ; when
            // that sweep is at most π the arc runs counterclockwise from start to end.
            if (vec1.AngleOnPlaneTo(vec2, XYZ.BasisZ) <= Math.PI)
            {
                double startPtToXDirtAngle = XYZ.BasisX.AngleOnPlaneTo(vec1, XYZ.BasisZ);

                double endPtToXDirtAngle = XYZ.BasisX.AngleOnPlaneTo(vec2, XYZ.BasisZ);

                // When the start angle exceeds the end angle the end wraps by a full turn.
                // Example: start 350°, end 20° becomes 380°, a 30° arc.
                if (startPtToXDirtAngle > endPtToXDirtAngle)
                {
                    endPtToXDirtAngle += 2.0 * Math.PI;
                }
                return Arc.Create(startPoint, radius, startPtToXDirtAngle, endPtToXDirtAngle, XYZ.BasisX, XYZ.BasisY);
            }
            else
            {
                // Otherwise the counterclockwise sweep exceeds π, so the arc runs the other way:
                // angles are measured from -X about -Z, and the arc axes -X and Y give the normal
                // -Z that matches this measurement.
                double startPtToXDirtAngle = XYZ.BasisX.Negate().AngleOnPlaneTo(vec1, XYZ.BasisZ.Negate());

                double endPtToXDirtAngle = XYZ.BasisX.Negate().AngleOnPlaneTo(vec2, XYZ.BasisZ.Negate());

                if (startPtToXDirtAngle > endPtToXDirtAngle)
                {
                    endPtToXDirtAngle += 2.0 * Math.PI;
                }
                return Arc.Create(startPoint, radius, startPtToXDirtAngle, endPtToXDirtAngle, XYZ.BasisX.Negate(), XYZ.BasisY);
            }
        }

        /// <summary>
        /// 选中已存在的线
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.UI.Result AppendRefCurve()
        {
            // Copying reference curves breaks any chain, so m_StartPoint is cleared.
            m_StartPoint = null;
            //逆变换
            Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
            // Same view frame as in AppendRect: tf maps view to model coordinates and itf maps
            // back.
            tf.Origin = m_ActiveDocument.ActiveView.Origin;
            tf.BasisX = m_ActiveDocument.ActiveView.RightDirection;
            tf.BasisY = m_ActiveDocument.ActiveView.UpDirection;
            tf.BasisZ = m_ActiveDocument.ActiveView.ViewDirection;
            Autodesk.Revit.DB.Transform itf = tf.Inverse;
            try
            {
                Curve curve = null;
                while (PickRefCurve(ref curve))
                {
                    XYZ ptFrom = curve.GetEndPoint(0);
                    // Each end is moved into view coordinates, its depth set to zero and moved
                    // back, projecting it onto the plane through the view origin normal to the
                    // view direction.
                    ptFrom = itf.OfPoint(ptFrom);
                    ptFrom = tf.OfPoint(new XYZ(ptFrom.X, ptFrom.Y, 0.0));

                    XYZ ptTo = curve.GetEndPoint(1);
                    ptTo = itf.OfPoint(ptTo);
                    ptTo = tf.OfPoint(new XYZ(ptTo.X, ptTo.Y, 0.0));
                    // A curve that collapses after projection, such as a line along the view
                    // direction, is skipped and the next pick follows.
                    if (Geometry.IsEqual(ptFrom.DistanceTo(ptTo), 0.0))
                    {
                        continue;
                    }
                    // Exact type checks: only Line and Arc are rebuilt, and any other curve type
                    // is passed over without a message.
                    if (curve.GetType() == typeof(Line))
                    {
                        //加入列表
                        List<DB.Curve> lstCurve = new List<DB.Curve>();
                        lstCurve.Add(Line.CreateBound(ptFrom, ptTo));
                        //画线
                        DrawLineXYZ(lstCurve, true);
                    }
                    else if (curve.GetType() == typeof(Arc))
                    {
                        Arc arc = curve as Arc;
                        XYZ center = arc.Center;
                        // The center gets the same projection as the ends.
                        center = itf.OfPoint(center);
                        center = tf.OfPoint(new XYZ(center.X, center.Y, 0.0));

                        // An arc whose normal is opposite to the view direction runs
                        // counterclockwise about ViewDirection from its second end to its first;
                        // swapping the ends makes it run from ptFrom to ptTo in that sense, as an
                        // arc with the view normal already does.
                        if (!Geometry.IsEqual(arc.Normal, m_ActiveDocument.ActiveView.ViewDirection))
                        {
                            XYZ temp = ptFrom;
                            ptFrom = ptTo;
                            ptTo = temp;
                        }

                        double dStartPtToArcEndPtAngle = Geometry.getAngle(center, ptFrom, m_ActiveDocument.ActiveView.RightDirection, m_ActiveDocument.ActiveView.ViewDirection);//弧线起点到开始点的角度
                        double dCenterToArcEndPtAngle = Geometry.getAngle(center, ptTo, m_ActiveDocument.ActiveView.RightDirection, m_ActiveDocument.ActiveView.ViewDirection);//弧线起点到结束点角度
                        double dArcAngle = Geometry.BetweenTheAngles(dStartPtToArcEndPtAngle, dCenterToArcEndPtAngle, true);

                        // The midpoint comes from rotating the center-to-start vector by half the
                        // sweep about the view direction; with the two ends it fixes the copied
                        // arc through Arc.Create.
                        XYZ normal1 = Geometry.RotateTo((ptFrom - center), dArcAngle / 2, m_ActiveDocument.ActiveView.ViewDirection);
                        XYZ newArcMid = center + normal1;


                        //加入列表
                        List<DB.Curve> lstCurve = new List<DB.Curve>();
                        // The copy is recorded in m_lstDetailCurveId through the true flag.
                        lstCurve.Add(Arc.Create(ptFrom, ptTo, newArcMid));
                        //画线
                        DrawLineXYZ(lstCurve, true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// 选中已存在的面
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.UI.Result AppendRefFloor()
        {
            // Picking a face edge also ends any chain, so m_StartPoint is cleared.
            m_StartPoint = null;

            //逆变换
            Autodesk.Revit.DB.Transform tf = Autodesk.Revit.DB.Transform.Identity;
            tf.Origin = m_ActiveDocument.ActiveView.Origin;
            tf.BasisX = m_ActiveDocument.ActiveView.RightDirection;
            tf.BasisY = m_ActiveDocument.ActiveView.UpDirection;
            tf.BasisZ = m_ActiveDocument.ActiveView.ViewDirection;
            Autodesk.Revit.DB.Transform itf = tf.Inverse;
            try
            {
                Curve curve = null;
                // PickRefFace hands back the face edge nearest the click; from here the edge gets
                // the same projection and Line or Arc rebuild as a picked reference curve.
                while (PickRefFace(ref curve))
                {
                    XYZ ptFrom = curve.GetEndPoint(0);
                    ptFrom = itf.OfPoint(ptFrom);
                    ptFrom = tf.OfPoint(new XYZ(ptFrom.X, ptFrom.Y, 0.0));

                    XYZ ptTo = curve.GetEndPoint(1);
                    ptTo = itf.OfPoint(ptTo);
                    ptTo = tf.OfPoint(new XYZ(ptTo.X, ptTo.Y, 0.0));
                    // Zero length after projection is skipped here too, for example an edge seen
                    // end-on.
                    if (Geometry.IsEqual(ptFrom.DistanceTo(ptTo), 0.0))
                    {
                        continue;
                    }
                    if (curve.GetType() == typeof(Line))
                    {
                        //加入列表
                        List<DB.Curve> lstCurve = new List<DB.Curve>();
                        lstCurve.Add(Line.CreateBound(ptFrom, ptTo));
                        //画线
                        DrawLineXYZ(lstCurve, true);
                    }
                    else if (curve.GetType() == typeof(Arc))
                    {
                        Arc arc = curve as Arc;
                        XYZ center = arc.Center;
                        center = itf.OfPoint(center);
                        center = tf.OfPoint(new XYZ(center.X, center.Y, 0.0));

                        // Same end swap as for reference arcs, based on the edge arc's normal.
                        if (!Geometry.IsEqual(arc.Normal, m_ActiveDocument.ActiveView.ViewDirection))
                        {
                            XYZ temp = ptFrom;
                            ptFrom = ptTo;
                            ptTo = temp;
                        }

                        double dStartPtToArcEndPtAngle = Geometry.getAngle(center, ptFrom, m_ActiveDocument.ActiveView.RightDirection, m_ActiveDocument.ActiveView.ViewDirection);//弧线起点到开始点的角度
                        double dCenterToArcEndPtAngle = Geometry.getAngle(center, ptTo, m_ActiveDocument.ActiveView.RightDirection, m_ActiveDocument.ActiveView.ViewDirection);//弧线起点到结束点角度
                        double dArcAngle = Geometry.BetweenTheAngles(dStartPtToArcEndPtAngle, dCenterToArcEndPtAngle, true);

                        XYZ normal1 = Geometry.RotateTo((ptFrom - center), dArcAngle / 2, m_ActiveDocument.ActiveView.ViewDirection);
                        XYZ newArcMid = center + normal1;


                        //加入列表
                        List<DB.Curve> lstCurve = new List<DB.Curve>();
                        lstCurve.Add(Arc.Create(ptFrom, ptTo, newArcMid));
                        //画线
                        DrawLineXYZ(lstCurve, true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// 删除所有图标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveAllHelperLines()
        {
            // With no markers nothing is done, so callers can call this freely without opening an
            // empty transaction.
            if (m_lstTag.Count == 0)
            {
                return;
            }

            // All markers are deleted in one transaction; the id list is cleared only after
            // Commit, so on failure the ids stay and the rollback leaves the markers in place.
            Transaction transactionTest = new Transaction(m_ActiveDocument);
            try
            {
                transactionTest.Start("删除标签");
                m_ActiveDocument.Delete(m_lstTag);
                transactionTest.Commit();

                m_lstTag.Clear();
            }
            catch (System.Exception ex2)
            {
                ex2.Message.ToString();

                if (transactionTest != null && transactionTest.HasStarted() && !transactionTest.HasEnded())
                {
                    transactionTest.RollBack();
                }
            }
        }

        /// <summary>
        /// 删除线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Autodesk.Revit.UI.Result Delete()
        {
            // Rectangle-selects outline curves again and again until the selection ends; each
            // batch is deleted in one transaction.
            try
            {
                List<Element> selectL = new List<Element>();
                while (PickLines(ref selectL))
                {
                    Transaction deleteT = new Transaction(m_ActiveDocument);
                    deleteT.Start("删除轮廓线-区域内");
                    //删除线
                    foreach (Element el in selectL)
                    {
                        try
                        {
                            // Each element is deleted inside its own try, so one failing delete
                            // does not stop the others or the commit.
                            m_ActiveDocument.Delete(el.Id);

                            // The id leaves m_lstDetailCurveId as soon as its delete call returns.
                            m_lstDetailCurveId.Remove(el.Id);
                        }
                        catch (System.Exception)
                        {

                        }
                    }

                    deleteT.Commit();

                    // Ids whose elements no longer exist are dropped from the record after each delete.
                    m_lstDetailCurveId.RemoveAll(id => m_ActiveDocument.GetElement(id) == null);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();

                return Result.Failed;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// 选择选定的轮廓线
        /// </summary>
        /// <param name="curveSel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickRefCurve(ref DB.Curve curveSel)
        {
            Reference reference = null;

            Selection sel = m_inputUIApplication.ActiveUIDocument.Selection;
            try
            {
                RefCurveFilter od = new RefCurveFilter();
                reference = sel.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Element, od, "点击选择选定的轮廓线");
                // A picked element that is not a DetailCurve makes the cast yield null, the style
                // read below throws, and the method returns false just as on cancel, which ends
                // the caller's loop.
                DetailCurve detailCurve = m_ActiveDocument.GetElement(reference) as DetailCurve;

                m_LineStyleOld = detailCurve.LineStyle as GraphicsStyle;

                // GeometryCurve is the model-space curve that AppendRefCurve projects onto the
                // view plane.
                curveSel = detailCurve.GeometryCurve;
            }
            catch (Exception ex)
            {
                ex.ToString();

                return false;
            }
            return true;
        }

        /// <summary>
        /// 确定区域
        /// </summary>
        /// <param name="selectL"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickLines(ref List<Element> selectL)
        {
            // Returns true even for an empty selection, and false when the selection throws, as it
            // does when the user cancels.
            Selection sel = m_inputUIApplication.ActiveUIDocument.Selection;
            try
            {
                // OutLineFilter(false) limits which elements the rectangle can select.
                OutLineFilter ologff = new OutLineFilter(false);
                foreach (Element e in sel.PickElementsByRectangle(ologff, "请选择轮廓线"))
                {
                    // Elements that are not DetailCurve become null entries in selectL.
                    DetailCurve dc = e as DetailCurve;
                    selectL.Add(dc);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();

                return false;
            }
            return true;
        }
        /// <summary>
        /// 单点选择
        /// </summary>
        /// <param name="promptAction">提示</param>
        /// <param name="pickResultPoint">数据接口</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickPoint(string promptAction, ref XYZ pickResultPoint)
        {
            // Selection.PickPoint throws when the user cancels, so any exception becomes false and
            // pickResultPoint is left unchanged.
            try
            {
                pickResultPoint = m_inputUIApplication.ActiveUIDocument.Selection.PickPoint(promptAction);
            }
            catch (Exception ex)
            {
                ex.ToString();

                return false;
            }
            return true;
        }
        /// <summary>
        /// 采集另一个点
        /// </summary>
        /// <param name="promptAction">提示</param>
        /// <param name="startPoint">引导点</param>
        /// <param name="operateMoveType">引导方式 0:线 1:矩形</param>
        /// <param name="pickResultPoint">数据接口</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickOtherPoint(string promptAction, XYZ startPoint, int operateMoveType, ref XYZ pickResultPoint)
        {
            // Without a start point a plain PickPoint is used; with one, operateMoveType picks a
            // rubber-band line (0) or rectangle (1) preview through RevitExtensionAPI. Any other
            // type with a start point leaves pickResultPoint unchanged and still returns true.
            try
            {
                if (startPoint == null)
                {
                    pickResultPoint = m_inputUIApplication.ActiveUIDocument.Selection.PickPoint(promptAction);
                }
                else if (operateMoveType == 0)
                {
                    pickResultPoint = RevitExtensionAPI.PickOtherPoint(startPoint, m_CurrentDocument, promptAction);
                }
                else if (operateMoveType == 1)
                {
                    pickResultPoint = RevitExtensionAPI.PickRectOtherPoint(startPoint, m_CurrentDocument, promptAction);
                }
            }
            catch (Exception ex)
            {
                // Any exception turns into false, which is how every caller's pick loop ends.
                ex.ToString();

                return false;
            }
            return true;
        }

        /// <summary>
        /// 采集另一个点
        /// </summary>
        /// <param name="promptAction">提示</param>
        /// <param name="midPoint">引导点</param>
        /// <param name="endPoint">引导点</param>
        /// <param name="operateMoveType">引导方式 2:三点 3:圆心</param>
        /// <param name="pickResultPoint">数据接口</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickOtherPoint(string promptAction, XYZ midPoint, XYZ endPoint, int operateMoveType, ref XYZ pickResultPoint)
        {
            // The first two point arguments are the known points: none gives a plain pick, one
            // gives a rubber line from it, and two give an arc preview, PickArcMidPoint for type 2
            // with the arc's start and end, or PickArcEndPoint for type 3, where AppendArcCenter
            // passes the arc start and the center.
            try
            {
                if (midPoint == null)
                {
                    pickResultPoint = m_inputUIApplication.ActiveUIDocument.Selection.PickPoint(promptAction);
                }
                else if (endPoint == null)
                {
                    pickResultPoint = RevitExtensionAPI.PickOtherPoint(midPoint, m_CurrentDocument, promptAction);
                }
                else if (operateMoveType == 2)
                {
                    pickResultPoint = RevitExtensionAPI.PickArcMidPoint(midPoint, endPoint, m_CurrentDocument, promptAction);
                }
                else if (operateMoveType == 3)
                {
                    pickResultPoint = RevitExtensionAPI.PickArcEndPoint(midPoint, endPoint, m_CurrentDocument, promptAction);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();

                return false;
            }
            return true;
        }
        /// <summary>
        /// 框选(用户的左下角点,右上角点)
        /// </summary>
        /// <param name="promptAction">提示</param>
        /// <param name="downLeftPoint">点1</param>
        /// <param name="upRightPoint">点2</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickBox(string promptAction, ref XYZ downLeftPoint, ref XYZ upRightPoint)
        {
            // A crossing-style box pick; Min and Max of the picked box come back as the two
            // corners, and any exception, cancel included, yields false.
            try
            {
                Autodesk.Revit.UI.Selection.PickedBox pickedBox = m_inputUIApplication.ActiveUIDocument.Selection.PickBox(Autodesk.Revit.UI.Selection.PickBoxStyle.Crossing, promptAction);

                downLeftPoint = pickedBox.Min;
                upRightPoint = pickedBox.Max;
            }
            catch (Exception ex)
            {
                ex.ToString();

                return false;
            }
            return true;
        }

        /// <summary>
        /// 选择已有的面的边线
        /// </summary>
        /// <param name="curveSel"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool PickRefFace(ref DB.Curve curveSel)
        {
            // Picks a face through EdgeFilter and returns the edge of that face nearest the click,
            // among edges whose two end points share a Z value.
            Reference reference = null;

            Selection sel = m_inputUIApplication.ActiveUIDocument.Selection;
            try
            {
                EdgeFilter od = new EdgeFilter(m_ActiveDocument);
                reference = sel.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Face, od, "选择地板");
            }
            catch (Exception)
            {
                return false;
            }
            if (reference == null)
            {
                return false;
            }

            // The picked geometry object must be a Face; anything else gives false.
            Autodesk.Revit.DB.Face face = m_ActiveDocument.GetElement(reference).GetGeometryObjectFromReference(reference) as Autodesk.Revit.DB.Face;
            if (null == face)
            {
                return false;
            }
            XYZ xYZ1 = reference.GlobalPoint;
            // Starting at double.MaxValue lets the first qualifying edge be taken.
            double dMinDistance = double.MaxValue;
            Curve curveT = null;
            foreach (Autodesk.Revit.DB.EdgeArray ea in face.EdgeLoops)
            {
                foreach (Autodesk.Revit.DB.Edge edge in ea)
                {
                    Curve curve = edge.AsCurve();
                    XYZ p1 = curve.GetEndPoint(0);
                    XYZ p2 = curve.GetEndPoint(1);
                    // Only edges whose end points share a Z value, as judged by Geometry.IsEqual,
                    // are considered.
                    if (Geometry.IsEqual(p1.Z, p2.Z))
                    {
                        // The click is moved to the edge's height before measuring, so for a
                        // horizontal edge the click's height adds nothing to the distance.
                        // Example: a click at (3,1,10) against an edge at Z 0 is measured from
                        // (3,1,0).
                        double distance = curve.Distance(new XYZ(xYZ1.X, xYZ1.Y, p1.Z));

                        if (Geometry.LessThan(distance, dMinDistance))
                        {
                            dMinDistance = distance;

                            curveT = curve;
                        }
                    }
                }
            }
            // With no qualifying edge, for example when every edge's ends differ in Z, the result
            // is false.
            if (curveT == null)
            {
                return false;
            }
            curveSel = curveT;


            return true;
        }
        #endregion

        #region 绘线功能
        /// <summary>
        /// 绘制起始标记点
        /// </summary>
        /// <param name="pos"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawStartPointTag(XYZ pos)
        {
            // Removing existing markers first keeps one marker at a time as long as that delete
            // succeeds.
            RemoveAllHelperLines();

            CurveArray arr = new CurveArray();


            double len = Assist.AssistFunc.mmToFeet(300.0);
            View view = m_ActiveDocument.ActiveView;

            // The marker is an X: p0-p1 and p2-p3 are the two diagonals through pos, each end
            // offset by len along the view's right and up directions, so each diagonal spans 2·len
            // across and 2·len up on screen.
            XYZ p0 = pos + (-len) * view.RightDirection + len * view.UpDirection;
            XYZ p1 = pos + (len) * view.RightDirection + (-len) * view.UpDirection;

            XYZ p2 = pos + (-len) * view.RightDirection + (-len) * view.UpDirection;
            XYZ p3 = pos + (len) * view.RightDirection + (len) * view.UpDirection;

            // p0 to p1 runs from upper left to lower right, and p2 to p3 from lower left to upper
            // right.
            Line l0 = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(p0, p1);
            arr.Append(l0);

            Line l2 = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(p2, p3);
            arr.Append(l2);


            Transaction deleteT = new Transaction(m_ActiveDocument);
            try
            {
                deleteT.Start("一点两线的轮廓线");

                // The marker lines are detail curves in the active view without the outline style;
                // their ids go to m_lstTag so RemoveAllHelperLines can delete them.
                foreach (DetailCurve dc in m_ActiveDocument.Create.NewDetailCurveArray(m_ActiveDocument.ActiveView, arr))
                {
                    m_lstTag.Add(dc.Id);
                }

                deleteT.Commit();


            }
            catch (System.Exception ex2)
            {
                ex2.Message.ToString();

                if (deleteT != null && deleteT.HasStarted() && !deleteT.HasEnded())
                {
                    deleteT.RollBack();
                }
            }
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="listEdgeInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLineXYZ(List<SelAreaEdgeInfo> listEdgeInfo)
        {
            // Creates the curves through the overload below, then records each created DetailCurve
            // in m_lstDetailCurveId once. That list is filled only when MakeLineStyle succeeded,
            // so curves created without the style are not recorded.
            List<Element> detailCurveList = new List<Element>();
            DrawLineXYZ(listEdgeInfo, ref detailCurveList);

            foreach (Element element in detailCurveList)
            {
                var detailCurve = element as DetailCurve;
                if (detailCurve != null)
                {
                    //记录所画的线
                    RecordDetailCurve(detailCurve);
                }
            }
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="listEdgeInfo"></param>
        /// <param name="detailCurveList">生成的线</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLineXYZ(List<SelAreaEdgeInfo> listEdgeInfo, ref List<Element> detailCurveList)
        {
            // An empty edge list returns before any transaction is opened.
            if (listEdgeInfo.Count == 0)
            {
                return;
            }


            Transaction deleteT = null;
            try
            {
                deleteT = new Transaction(m_ActiveDocument);
                // All edges become detail curves in one transaction, so any exception rolls back
                // the whole batch.
                deleteT.Start("两点一线的轮廓线");

                CurveArray ca = new CurveArray();
                //加入线
                foreach (SelAreaEdgeInfo edgeInfo in listEdgeInfo)
                {
                    XYZ ptStart = edgeInfo.StartPoint;
                    // Points are kept as they are, so they stay on the view plane.
                    XYZ ptEnd = edgeInfo.EndPoint;
                    // Edges whose end points coincide, by Geometry.IsEqual, are left out, since
                    // Line.CreateBound rejects lines that short.
                    if (!Geometry.IsEqual(ptStart.DistanceTo(ptEnd), 0.0))
                    {
                        ca.Append(Line.CreateBound(ptStart, ptEnd));
                    }
                }


                DetailCurveArray detailcurves = m_ActiveDocument.Create.NewDetailCurveArray(m_ActiveDocument.ActiveView, ca);

                // MakeLineStyle may create or edit a subcategory, which is why it runs inside this
                // open transaction; if it fails, the curves keep the style they were created with
                // and are not handed back.
                if (MakeLineStyle())
                {
                    List<ElementId> selectedElementIdL = new List<ElementId>();
                    foreach (DetailCurve dc in detailcurves)
                    {
                        dc.LineStyle = m_LineStyle as DB.Element;
                        detailCurveList.Add(dc);
                        selectedElementIdL.Add(dc.Id);
                    }


                    // The override uses the line pattern named by m_LinePatternName; when no
                    // pattern of that name exists, the override is skipped.
                    var ble = DB.LinePatternElement.GetLinePatternElementByName(m_ActiveDocument, m_LinePatternName);
                    if (ble != null)
                    {
                        WelviVio.Revit.RevitDocumentExtension.SetHYProjLinePatternOverrideByElement(m_ActiveDocument.ActiveView, selectedElementIdL, ble);
                    }
                }
                deleteT.Commit();
            }
            catch (System.Exception)
            {
                if (deleteT != null)
                {
                    deleteT.RollBack();
                }
            }
        }

        /// <summary>
        /// 绘制线
        /// </summary>
        /// <param name="lstCurve"></param>
        /// <param name="bIsDeleteOri"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DrawLineXYZ(List<DB.Curve> lstCurve, bool bIsDeleteOri = false)
        {
            // Curves are added as given, with no length check; if NewDetailCurveArray throws, the
            // whole batch is rolled back.
            if (lstCurve.Count == 0)
            {
                return;
            }


            Transaction deleteT = null;
            try
            {
                deleteT = new Transaction(m_ActiveDocument);
                deleteT.Start("两点一线的轮廓线");

                CurveArray ca = new CurveArray();
                //加入线
                foreach (DB.Curve line in lstCurve)
                {
                    ca.Append(line);
                }


                DetailCurveArray detailcurves = m_ActiveDocument.Create.NewDetailCurveArray(m_ActiveDocument.ActiveView, ca);

                if (MakeLineStyle())
                {
                    List<ElementId> selectedElementIdL = new List<ElementId>();
                    foreach (DetailCurve dc in detailcurves)
                    {
                        dc.LineStyle = m_LineStyle as DB.Element;
                        selectedElementIdL.Add(dc.Id);
                    }


                    var ble = DB.LinePatternElement.GetLinePatternElementByName(m_ActiveDocument, m_LinePatternName);
                    if (ble != null)
                    {
                        WelviVio.Revit.RevitDocumentExtension.SetHYProjLinePatternOverrideByElement(m_ActiveDocument.ActiveView, selectedElementIdL, ble);
                    }

                    // bIsDeleteOri only decides whether the new ids are appended to
                    // m_lstDetailCurveId, and every caller in the class passes true; unlike
                    // RecordDetailCurve, AddRange does no duplicate check.
                    if (bIsDeleteOri)
                    {
                        m_lstDetailCurveId.AddRange(selectedElementIdL);
                    }
                }
                deleteT.Commit();
            }
            catch (System.Exception)
            {
                if (deleteT != null)
                {
                    deleteT.RollBack();
                }
            }
        }

        /// <summary>
        /// 线的图标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool MakeLineStyle()
        {
            // Builds the outline style from the Lines category and returns false when the category
            // is missing, the subcategory cannot be made, or no matching GraphicsStyle is found.
            // It changes the document, so callers run it inside an open transaction.
            DB.Category lineCat = m_ActiveDocument.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            if (lineCat == null)
            {
                return false;
            }

            int lineWeight = lineWeightInt;
            // With the initial prefix "范围" and weight 3 the name is "范围3".
            String catName = m_StrLineNamePrefix + lineWeight.ToString();
            DB.Color lineColor = new DB.Color(255, 0, 255);
            // A missing subcategory is created; an existing one has its color and projection
            // weight reset on every call, so changes made to it elsewhere are overwritten whenever
            // curves are drawn.
            if (!lineCat.SubCategories.Contains(catName))
            {
                //不成功就返回
                if (!SetLineStyle(lineWeight, catName, lineColor, ref lineCat))
                {
                    return false;
                }
            }
            else
            {
                //颜色
                Category oristyle = lineCat.SubCategories[catName];
                oristyle.LineColor = lineColor;
                oristyle.SetLineWeight(lineWeight, GraphicsStyleType.Projection);
            }

            //查找自己创建类型
            foreach (Element e in new FilteredElementCollector(m_ActiveDocument).OfClass(typeof(DB.GraphicsStyle)))
            {
                GraphicsStyle gs = e as GraphicsStyle;
                if (gs != null)
                {
                    // The last GraphicsStyle whose Name equals catName is kept in the static
                    // m_LineStyle, shared by every instance.
                    if (gs.Name.CompareTo(catName) == 0)
                        m_LineStyle = gs;
                }
            }

            //如果没法找到就返回
            if (m_LineStyle == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 线条样式涉及线的属性
        /// </summary>
        /// <param name="lineWeight">线宽</param>
        /// <param name="catName">线条名称</param>
        /// <param name="lineColor">线颜色</param>
        /// <param name="lineCat"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SetLineStyle(int lineWeight, String catName, DB.Color lineColor, ref Category lineCat)
        {
            try
            {
                // NewSubcategory adds catName under lineCat; any exception from it or the setters
                // returns false, and lineCat is never reassigned.
                Category newSubcat = m_ActiveDocument.Settings.Categories.NewSubcategory(lineCat, catName);
                newSubcat.LineColor = lineColor;
                newSubcat.SetLineWeight(lineWeight, GraphicsStyleType.Projection);


                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 记录所画的线
        /// </summary>
        /// <param name="detailCurve"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RecordDetailCurve(DetailCurve detailCurve)
        {
            // Contains keeps each id once; the check scans the whole list, so its cost grows with
            // the number of recorded curves.
            if (!m_lstDetailCurveId.Contains(detailCurve.Id))
            {
                m_lstDetailCurveId.Add(detailCurve.Id);
            }
        }

        #endregion


    }
}
