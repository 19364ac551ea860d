/*
 * Base for jigs that draw previews over the Revit view while a PickPoint call is pending. The
 * constructor hooks window-message events from WndMsgManager. Mouse moves record the cursor in
 * m_ptCur and reposition the optional prompt dialog, paints go to the virtual Draw, and keys and
 * focus changes go to Key and the dialog. Subclasses override Draw and CreateCurves and use the
 * helpers that map between model points, screen pixels and jig-form client pixels through the
 * active view's crop-box transform and zoom corners. Dispose unhooks the handlers and closes the
 * dialog.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using RevitViewExtension = WelviVio.Revit.RevitViewExtension;
using RevitVersionFuncs = Assist.RevitVersionFuncs;

namespace TelviNex
{
    // Revit 交互(Jig)基类, 用于交互时使用鼠标在绘图界面绘制矩形框.
    public class XUiJigBase : WndMsgManager, IDisposable
    {
        public enum EJigResult : int
        {
            eRtUnknown,
            eRtOk,
            eRtCancel
        }
        public enum ECmdEndType
        {
            eOther,      //  其它按键结束交互操作.
            eEscape,    // ESC 按键退出交互操作.
            eEnter,     // 回车按键退出交互操作.
            eKeyWord    // 键盘输入关键词退出交互操作.
        }
        public enum EResetPoint : int
        {
            eNoOper,
            eByAngle,
            eByOrtho,
            eByAxis,
            ByMouse,
            ByMouseAndKey
        }
        /// <summary>
        /// Floating prompt and input box, created on demand by SetPromptState; null whenever
        /// neither part is shown.
        /// </summary>
        public PromptDlg m_prompDlg = null;
        /// <summary>
        /// Last mouse position in client pixels of the jig form, or Point.Empty before the first
        /// move.
        /// </summary>
        protected System.Drawing.Point m_ptCur = System.Drawing.Point.Empty;
        public ECmdEndType CmdEndType { get; set; }  // 退出交互模式的方式.  

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XUiJigBase(UIDocument uiDoc) : base(uiDoc)
        {
            m_prompDlg = null;
            m_ptCur = System.Drawing.Point.Empty;

            // Hooked here so the jig receives window messages from construction until Dispose.
            OnMouseActivity += new MouseEventHandler(view_OnMouseActivity);
            OnPaintEvent += new PaintEventHandler(view_OnPaintEvent);
            OnKeyDownEvent += new KeyEventHandler(view_OnKeyDownEvent);
            OnFocusEvent += new FocusChangeEvent(view_OnFocusEvent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            base.Dispose();

            // Removing through new delegate instances works because delegates compare equal by
            // target and method.
            OnMouseActivity -= new MouseEventHandler(view_OnMouseActivity);
            OnPaintEvent -= new PaintEventHandler(view_OnPaintEvent);
            OnKeyDownEvent -= new KeyEventHandler(view_OnKeyDownEvent);
            OnFocusEvent -= new FocusChangeEvent(view_OnFocusEvent);

            if (m_prompDlg != null)
            {
                m_prompDlg.Dispose();
                m_prompDlg = null;
            }
        }
        /// <summary>
        /// Either flag keeps the dialog and updates its contents. Both false disposes it, so a
        /// later call recreates it using the current view background colour.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPromptState(string strPrompt, bool bShowPrompt, string strInput, bool bShowInput)
        {
            if (bShowPrompt || bShowInput)
            {
                if (m_prompDlg == null)
                {
                    System.Drawing.Color color = Assist.RevitVersionFuncs.GetViewBackgroundReverseColor(UiDoc.Application.Application);

                    m_prompDlg = new PromptDlg(m_hMDIActiveChildClientWnd, color);
                    m_prompDlg.Opacity = 0.5;  // 设置透明度.
                }
                m_prompDlg.SetDlgState(strPrompt, bShowPrompt, strInput, bShowInput);
            }
            else
            {
                if (m_prompDlg != null)
                {
                    m_prompDlg.Dispose();
                    m_prompDlg = null;
                }
            }
        }

        // 计算两个点的距离.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int TwoPointDist(System.Drawing.Point pt1, System.Drawing.Point pt2)
        {
            // The pixel distance is truncated toward zero: (0,0) to (3,4) gives 5, while (0,0) to
            // (1,1) gives 1.
            int dx = pt1.X - pt2.X;
            int dy = pt1.Y - pt2.Y;
            return (int)Math.Sqrt(dx * dx + dy * dy);
        }

        // 取得两点正向夹角. (Y 轴负方向为角度起始轴.) 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double TwoPointAngle(System.Drawing.Point ptFrom, System.Drawing.Point ptTo)
        {
            // The angle is measured counterclockwise on screen from the positive X direction, so a
            // target to the right gives 0 and one straight above gives π/2.
            int dx = ptTo.X - ptFrom.X;
            int dy = ptTo.Y - ptFrom.Y;

            // Vertical pairs are answered directly: a target below (dy > 0) gives 3π/2, and one
            // above, or the same point, gives π/2.
            if (dx == 0)
            {
                return (dy > 0 ? Math.PI * 3 / 2 : Math.PI / 2);
            }
            // Screen Y grows downward, so the Y component is negated. Atan2 covers all four
            // quadrants, and the result is folded into 0..2π. For example,
            // (-1,-1) gives 3π/4.
            double angle = Math.Atan2(-(double)dy, (double)dx);
            if (angle < 0.0)
            {
                angle += Math.PI * 2;
            }
            return angle;
        }

        // 根据偏移角度, 偏移距离偏移某一点.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Drawing.Point OffsetPoint(System.Drawing.Point ptFrom, double dAngle, int nDistance)
        {
            // Uses the same angle convention as TwoPointAngle, so the sine part is subtracted from
            // Y. Both parts are truncated; for example, (100,100) at π/2 over 10 gives (100,90).
            int dx = (int)(nDistance * Math.Cos(dAngle));
            int dy = (int)(nDistance * Math.Sin(dAngle));

            return new System.Drawing.Point(ptFrom.X + dx, ptFrom.Y - dy);
        }

        // 并排序.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SortTwoPoint(ref System.Drawing.Point pt1, ref System.Drawing.Point pt2)
        {
            // 按照横坐标方向排序.
            if (pt1.X == pt2.X)
            {
                // 点1在点2之下.
                if (pt1.Y < pt2.Y)
                {
                    // After any swap pt1.X <= pt2.X, and for equal X pt1 holds the larger Y, which
                    // is the lower point on screen.
                    System.Drawing.Point ptTmp = pt1;
                    pt1 = pt2;
                    pt2 = ptTmp;
                }
            }
            // 点1在点2的右侧.
            else if (pt1.X > pt2.X)
            {
                System.Drawing.Point ptTmp = pt1;
                pt1 = pt2;
                pt2 = ptTmp;
            }
        }

        // 将Revit点坐标转换为客户视口坐标系坐标.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Point Revit2Client(XYZ point)
        {
            // Any failure returns Point.Empty, which is also the client origin (0,0).
            System.Drawing.Point pt;
            try
            {
                pt = Revit2Screen(point);

                // 全局转局域视口.
                JigFuncs.Screen2Client(JigForm.Handle, ref pt);
            }
            catch
            {
                return System.Drawing.Point.Empty;
            }

            return pt;
        }

        // 将视口坐标系坐标转换为Revit点坐标.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ Client2Revit(System.Drawing.Point point)
        {
            // point is a value copy, so converting it in place leaves the caller's value alone;
            // failure returns null.
            XYZ pt;
            try
            {
                // 局域视口转全局.
                JigFuncs.Client2Screen(JigForm.Handle, ref point);
                pt = Screen2Revit(point);
            }
            catch
            {
                return null;
            }

            return pt;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Drawing.Point Revit2Screen(XYZ point)
        {
            try
            {
                // The point and the zoom corners are taken into view coordinates with the inverse
                // crop-box transform, so X runs right and Y up. GetZoomCorners gives the
                // lower-left and upper-right corners, and the scale is window width over visible
                // model width. For example, 1000 pixels showing 50 units gives 20 pixels per unit,
                // so a point 10 units right of the left edge and 5 below the top lands at
                // (left+200, top+100).
                int left = 0, top = 0, right = 0, bottom = 0;
                RevitViewExtension.GetRevitWndRectangle(UiViewActive, ref left, ref top, ref right, ref bottom);
                Transform transform = ViewActive.CropBox.Transform.Inverse;
                IList<XYZ> corners = UiViewActive.GetZoomCorners();
                XYZ v1 = transform.OfPoint(point);
                XYZ v2 = transform.OfPoint(corners[0]);
                XYZ v3 = transform.OfPoint(corners[1]);


                double fScale = (right - left) / (v3.X - v2.X);
                int x = left + (int)((v1.X - v2.X) * fScale);
                int y = top + (int)((v3.Y - v1.Y) * fScale);

                return new System.Drawing.Point(x, y);
            }
            catch
            {
                return System.Drawing.Point.Empty;
            }
        }

        // 屏幕像素坐标转换为图纸坐标.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ Screen2Revit(System.Drawing.Point point)
        {
            try
            {
                int left = 0, top = 0, right = 0, bottom = 0;
                RevitViewExtension.GetRevitWndRectangle(UiViewActive, ref left, ref top, ref right, ref bottom);
                Transform transform = ViewActive.CropBox.Transform.Inverse;
                IList<XYZ> corners = UiViewActive.GetZoomCorners();
                XYZ v1 = transform.OfPoint(corners[0]);
                XYZ v2 = transform.OfPoint(corners[1]);

                // Here the scale is model units per pixel, taken from the vertical extents, and Y
                // is measured upward from the window's bottom edge. The result has z = 0 in view
                // coordinates, on the crop box's XY plane, and is carried back to model space with
                // the forward crop-box transform.
                double fScale = (v2.Y - v1.Y) / (bottom - top);
                double x = v1.X + (point.X - left) * fScale;
                double y = v1.Y + (bottom - point.Y) * fScale;

                var v = new XYZ(x, y, 0);
                Transform transform_CropBoxTransform = ViewActive.CropBox.Transform;
                XYZ v_ = transform_CropBoxTransform.OfPoint(v);

                return v_;
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void view_OnMouseActivity(object sender, MouseEventArgs e)
        {
            // The cursor is stored first so Draw can use it on the next paint even when no prompt
            // dialog exists.
            m_ptCur = e.Location;
            // 提示矩形框跟随标记.
            if (m_prompDlg != null)
            {
                // 这里 -2，是为了防止细微晃动时提示框闪烁. 注意, 要全局改这两个数据.
                Size offsetPix = new Size(2, 2);

                System.Drawing.Point ptG = m_ptCur;
                JigFuncs.Client2Screen(JigForm.Handle, ref ptG);

                int left = 0, top = 0, right = 0, bottom = 0;
                RevitViewExtension.GetRevitWndRectangle(UiViewActive, ref left, ref top, ref right, ref bottom);

                if (left < ptG.X && right > ptG.X && top < ptG.Y && bottom > ptG.Y)
                {
                    // The dialog sits 2 pixels right of and above the cursor. When it would cross
                    // the window's right edge, it shifts left by the overflow. For example, right
                    // 1000, cursor X 900 and width 150 give delta 52 and a left edge of 850, so
                    // the dialog ends exactly at the edge.
                    if (right - ptG.X < m_prompDlg.Width + offsetPix.Width)
                    {
                        int delta = m_prompDlg.Width + offsetPix.Width - (right - ptG.X);
                        m_prompDlg.Location = new System.Drawing.Point(ptG.X + offsetPix.Width - delta, ptG.Y - m_prompDlg.Height - offsetPix.Height);
                        m_prompDlg.DlgVisible(true);
                    }
                    else
                    {
                        m_prompDlg.Location = new System.Drawing.Point(ptG.X + offsetPix.Width, ptG.Y - m_prompDlg.Height - offsetPix.Height);
                        m_prompDlg.DlgVisible(true);
                    }
                }
                else
                {
                    // Outside the view window the dialog is hidden instead of clamped.
                    m_prompDlg.DlgVisible(false);
                }

                //自定义初始位置.
                if (m_prompDlg.Visible && m_prompDlg.MouseMoveArgs != null)
                {
                    // The callback runs after the default placement, so a location it sets takes
                    // precedence.
                    m_prompDlg.MouseMoveArgs();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void view_OnKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Key runs first, so CmdEndType is already updated when the dialog handles the same
            // key.
            Key(e);

            if (m_prompDlg != null && m_prompDlg.Visible)
            {
                m_prompDlg.OnKeyDown(sender, e);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void view_OnFocusEvent(object sender, bool bFocus)
        {
            if (m_prompDlg != null && m_prompDlg.Visible)
            {
                m_prompDlg.OnFocusChangeEvent(sender, bFocus);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void view_OnPaintEvent(object sender, PaintEventArgs e)
        {
            // Every paint message, for drafting and other views alike, is passed to the virtual
            // Draw.
            if (ViewActive is ViewDrafting)
            {
                Draw(e);
            }
            else
            {
                Draw(e);
            }
        }

        // 模拟 ESC 按键结束当前命令.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndCommand()
        {
            // Sends a key-down and then a key-up of the Escape virtual key through keybd_event,
            // where flag 2 marks the release. A pending PickPoint is then cancelled as if the user
            // had pressed ESC.
            byte bVk = 27;
            int nFlags = 0;
            int nEvent = 2;
            Win32Interop.NativeMethods.KeybdEvent(bVk, 0, nFlags, 0);
            Win32Interop.NativeMethods.KeybdEvent(bVk, 0, nEvent, 0);
        }

        /// <summary>
        /// Paint hook for subclasses; the base draws nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Draw(PaintEventArgs paintEventArgs)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Key(KeyEventArgs keyArg)
        {
            // Enter ends the pick only when the dialog holds non-empty input: it records eEnter,
            // then sends a synthetic ESC to leave PickPoint. Enter without input changes nothing,
            // and ESC only records eEscape, leaving the cancel itself to Revit.
            if (keyArg.KeyCode == Keys.Return)
            {
                if (m_prompDlg != null && !string.IsNullOrEmpty(m_prompDlg.GetInputValue()))
                {
                    CmdEndType = ECmdEndType.eEnter;
                    EndCommand();
                }
            }
            else if (keyArg.KeyCode == Keys.Escape)
            {
                CmdEndType = ECmdEndType.eEscape;
            }
            else
            {
                CmdEndType = ECmdEndType.eOther;
            }
        }

        // 生成交互结果曲线.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual List<Curve> CreateCurves()
        {
            // The base jig makes no geometry and returns null, not an empty list.
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DrawAxisLine(System.Drawing.Graphics graphis, XYZ ptBase1, XYZ ptBase2)
        {
            // The length is a fixed 50 scaled by JigFuncs.RevitToScreenScale for the active view.
            // Dashed extensions run outward from each base point along the ptBase1 to ptBase2
            // direction, leaving the span between the points undrawn.
            double lineModelLen = 50.0 * JigFuncs.RevitToScreenScale(UiViewActive, ViewActive);
            // 在指定远端延伸一段.
            XYZ direction = (ptBase2 - ptBase1).Normalize();
            XYZ ptEx1 = ptBase1 - direction * lineModelLen;
            XYZ ptEx2 = ptBase2 + direction * lineModelLen;

            System.Drawing.Point pt1 = Revit2Client(ptBase1);
            System.Drawing.Point pt2 = Revit2Client(ptBase2);
            System.Drawing.Point pt3 = Revit2Client(ptEx1);
            System.Drawing.Point pt4 = Revit2Client(ptEx2);

            // A separate pen copies JigPen's colour and width so the dash style does not change
            // JigPen; it is disposed after drawing.
            Pen pen = new Pen(JigPen.Color, JigPen.Width);
            pen.DashStyle = DashStyle.Dash;
            XGraphics drawGis = new XGraphics(graphis, pen);
            XLine2D line1 = new XLine2D(pt1, pt3);
            XLine2D line2 = new XLine2D(pt2, pt4);
            line1.Draw(drawGis);
            line2.Draw(drawGis);
            pen.Dispose();
        }
    }
}
