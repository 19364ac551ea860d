/*
 * Previews a set of Revit curves following the cursor while the user picks an insertion point,
 * then produces copies moved to that point. DragCurves stores the curves and base point and
 * switches JigStage to ePickPoint, the only stage in which Draw paints anything beyond the base
 * class; when the pick ends the stage returns to eNoOper. Draw translates each curve by the vector
 * from BasePoint to the cursor and projects it to client pixels as 2D lines, arcs or circles.
 * CreateCurves applies the translation from BasePoint to the stored PickPoint, so DragCurves must
 * have run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WinPoint = System.Drawing.Point;
using System.Drawing;

namespace TelviNex
{
    /// <summary>
    /// 插入基类
    /// </summary>
    public class XCurvesJig : XUiJigBase
    {
        /// <summary>
        /// 绘制状态
        /// </summary>
        public enum EStage
        {
            /// <summary>
            /// Idle stage: Draw leaves only the base class drawing.
            /// </summary>
            eNoOper = 0,
            /// <summary>
            /// Held for the duration of DragCurves; Draw paints the curve preview only in this
            /// stage.
            /// </summary>
            ePickPoint = 1
        }

        /// <summary>
        /// 构件的曲线
        /// </summary>
        public List<Curve> Curves { get; set; }
        /// <summary>
        /// 基准点
        /// </summary>
        public XYZ BasePoint { get; set; }

        /// <summary>
        /// 捕捉点
        /// </summary>
        public XYZ PickPoint { get; set; } = null;

        /// <summary>
        /// 绘制状态
        /// </summary>
        public EStage JigStage { get; set; }

        /// <summary>
        /// Chooses in Draw between painting through an off-screen BufferedGraphics sized to the
        /// view's client area and painting straight onto the event's Graphics.
        /// </summary>
        private bool m_bGraphicsDoubleBuffer = false;
        /// <summary>
        /// 构造函数
        /// </summary>
        public XCurvesJig(UIDocument uiDoc, bool bGraphicsDoubleBuffer = false) : base(uiDoc)
        {
            m_bGraphicsDoubleBuffer = false;
            // Starts idle so a repaint before DragCurves does not read the still unset Curves and
            // BasePoint.
            JigStage = EStage.eNoOper;
            m_bGraphicsDoubleBuffer = bGraphicsDoubleBuffer;
        }

        /// <summary>
        /// 拖拽图元
        /// </summary>
        /// <param name="lstCurve"></param>
        /// <param name="ptBase"></param>
        /// <param name="strPrompt"></param>
        /// <returns></returns>
        public XYZ DragCurves(List<Curve> lstCurve, XYZ ptBase, string strPrompt = "请确定插入点：")
        {
            // When the pick ends in an exception instead of a point, the catch decides whether a
            // typed distance replaces the click.
            try
            {
                Curves = lstCurve;
                BasePoint = ptBase;
                JigStage = EStage.ePickPoint;
                PickPoint = RevitExtensionAPI.PickPoint(UiDoc.Selection, BasePoint, UiDoc, strPrompt);
            }
            catch
            {
                // Typed length path: when the prompt dialog exists and the command ended with
                // Enter, the dialog text is taken as a distance along the direction from BasePoint
                // toward the current cursor position.
                if(m_prompDlg!=null && this.CmdEndType==ECmdEndType.eEnter)
                {
                    // Resets the end type so this Enter is consumed and not reused by a later
                    // call.
                    this.CmdEndType = ECmdEndType.eOther;
                    XYZ wPt = Client2Revit(m_ptCur);
                    string strInput = m_prompDlg.GetInputValue();
                    double dlzInput;
                    bool bValidInput = double.TryParse(strInput, out dlzInput);
                    // Converts millimetres to Revit's internal feet: input "1000" gives 1000 /
                    // 304.8 ≈ 3.281 ft. When parsing fails the value here is 0, but bValidInput
                    // makes PickPoint null below.
                    dlzInput = dlzInput/304.8;
                    XYZ vDir = (wPt - BasePoint).Normalize();
                    PickPoint = bValidInput ? BasePoint + vDir * dlzInput : null;
                }
                else
                {
                    PickPoint = null;
                }
            }

            // Back to idle on every path so later repaints stop drawing the preview; the returned
            // point is null when the pick was cancelled or the typed value was not a number.
            JigStage = EStage.eNoOper;

            return PickPoint;
        }

        /// <summary>
        /// 绘制函数
        /// </summary>
        /// <param name="paintEventArgs"></param>
        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
       
            if (JigStage == EStage.ePickPoint)
            {
                WinPoint wPt = Revit2Client(BasePoint);
                WinPoint wCurPt = m_ptCur;

                // m_ptCur is in client coordinates of the active MDI child window, so it is turned
                // into screen coordinates before Screen2Revit.
                JigFuncs.Client2Screen(m_hMDIActiveChildClientWnd, ref wCurPt);
                XYZ revitCurPt = Screen2Revit(wCurPt);
                XYZ vMove = revitCurPt -  BasePoint ;
                // One translation is shared by all curves, so each preview curve keeps its offset
                // from BasePoint relative to the cursor.
                Transform transform = Transform.CreateTranslation(vMove);
                List<XDrawable2D> lstDraw = new List<XDrawable2D>();
                foreach (Curve curve in Curves)
                {
                    // Only Line and Arc are previewed; any other curve type is left out of the
                    // drawing but is still moved by CreateCurves.
                    if(curve is Line)
                    {
                        Line line = curve as Line;
                        XYZ ptStart = line.GetEndPoint(0);
                        XYZ ptEnd = line.GetEndPoint(1);
                        ptStart = transform.OfPoint(ptStart);
                        ptEnd = transform.OfPoint(ptEnd);
                        WinPoint winStart = Revit2Client(ptStart);
                        WinPoint winEnd = Revit2Client(ptEnd);
                        XLine2D lineDraw = new XLine2D(winStart, winEnd);
                        lstDraw.Add(lineDraw);
                    }
                    else if(curve is Arc)
                    {
                        Arc arc = curve as Arc;
                        if (arc.IsBound)
                        {
                            XYZ p0 = arc.GetEndPoint(0);
                            XYZ p1 = arc.GetEndPoint(1);
                            // Parameter 0.5 with normalized set to true is the arc's midpoint, the
                            // third point XArc2D needs to tell which way the arc bends between its
                            // ends.
                            XYZ p2 = arc.Evaluate(0.5, true);
                            p0 = transform.OfPoint(p0);
                            p1 = transform.OfPoint(p1);
                            p2 = transform.OfPoint(p2);
                            WinPoint ptStart = Revit2Client(p0);
                            WinPoint ptEnd = Revit2Client(p1);
                            WinPoint ptMid = Revit2Client(p2);
                            XArc2D arcDraw = new XArc2D(ptStart, ptEnd, ptMid);
                            lstDraw.Add(arcDraw);
                        }
                        else//画整圆
                        {
                            // An unbound arc is a full circle: a point one radius along the view's
                            // right direction is projected as well, and its pixel distance from
                            // the projected center becomes the circle radius, so the on-screen
                            // size follows the view zoom.
                            XYZ center = arc.Center;
                            XYZ p1 = center + this.UiDoc.ActiveView.RightDirection * arc.Radius;
                            center = transform.OfPoint(center);
                            p1 = transform.OfPoint(p1);
                            WinPoint ptCenter = Revit2Client(center);
                            WinPoint ptR1 = Revit2Client(p1);
                            int radius = XDrawable2D.GetDistance(ptR1, ptCenter);
                            XCircle2D circleDraw = new XCircle2D(ptCenter, radius);
                            lstDraw.Add(circleDraw);
                        }
                    }
                }
                Graphics g = paintEventArgs.Graphics;
                if(m_bGraphicsDoubleBuffer)
                {
                    Win32Interop.NativeMethods.NativeRect wndRect;
                    Win32Interop.NativeMethods.GetClientRect(m_hMDIActiveChildClientWnd, out wndRect);
                    System.Drawing.Rectangle renderRect = new System.Drawing.Rectangle(wndRect.Left, wndRect.Top, wndRect.Right - wndRect.Left, wndRect.Bottom - wndRect.Top);
                    // The buffer covers the whole client rectangle; items are drawn into it,
                    // copied to the paint Graphics in a single Render, and the buffer is disposed
                    // within the same paint.
                    BufferedGraphics bufferGraphic = BufferedGraphicsManager.Current.Allocate(g, renderRect);
                    Graphics graphic = bufferGraphic.Graphics;
                    graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    graphic.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                    XGraphics graphics = new XGraphics(graphic, JigPen);
                    foreach (var item in lstDraw)
                    {                        
                        item.Draw(graphics);
                    }
                    bufferGraphic.Render(g);
                    bufferGraphic.Dispose();
                }
                else
                {
                    XGraphics graphics = new XGraphics(g, JigPen);
                    foreach (var item in lstDraw)
                    {                       
                        item.Draw(graphics);
                    }
                }
            }
        }

        /// <summary>
        /// 插入构件
        /// </summary>
        public override List<Curve> CreateCurves()
        {            
            List<Curve> lstCurveTrans = new List<Curve>();
            try
            {                
                // Without a PickPoint, from a cancelled or invalid pick, the returned list stays
                // empty.
                if (PickPoint != null)
                {
                    // Example: BasePoint (0,0,0) and PickPoint (10,5,0) move every curve by
                    // (10,5,0).
                    Transform tr = Transform.CreateTranslation(PickPoint - BasePoint);
                    foreach (Curve c in Curves)
                    {
                        // CreateTransformed returns a new curve, so the stored Curves keep their
                        // original position.
                        Curve curveTrans = c.CreateTransformed(tr);
                        lstCurveTrans.Add(curveTrans);
                    }
                }
            }
            catch
            {                
            }
            // If a transform throws, the exception is dropped and the curves moved before it are
            // returned.
            return lstCurveTrans;
        }
    }
}
