using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using Drawing = System.Drawing;
using Forms = System.Windows.Forms;

using NorvaDor;

namespace AlnoVia.Previewer
{
    /// <summary>
    /// The class of the form previewer
    /// </summary>
    public class FormPreviewer
    {
        #region The Constants

        /// <summary>
        /// The user flag
        /// </summary>
        public const int USER = 0x400;

        /// <summary>
        /// The redraw message flag, when the form previewer has redraw, it send the message
        /// </summary>
        //需要刷新外部几何图及其投影时候会发送1125,否则不出现1125
        public const int WM_FICBOX_PAINT = USER + 101;

        #endregion //The Constants

        #region External Functions

        /// <summary>
        /// Send the Window Message
        /// </summary>
        //SendMessage方法 用于发送消息通知
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        extern static int SendMessage(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam);

        #endregion External Functions

        #region The Public Members

        /// <summary>
        /// The Curves list
        /// </summary>
        public List<FormCurveInfo> Curves
        {
            // A null value is ignored and the previous list stays in place.
            set
            {
                if (null != value)
                    m_Curves = value;
            }
        }

        /// <summary>
        /// The text note list
        /// </summary>
        public List<FormTextNoteInfo> TextNotes
        {
            set
            {
                if (null != value)
                    m_TextNotes = value;
            }
        }

        /// <summary>
        /// The picture box(the view form)
        /// </summary>
        public Forms.PictureBox PictureBoxView
        {
            get { return m_pictureBox; }
            private set { m_pictureBox = value; }
        }
        #endregion The Public Members

        #region The Public Methods

        /// <summary>
        /// Create the instance of the form previewer
        /// </summary>
        /// <param name="parent">The parent form</param>
        /// <param name="left">The left of the view form relative the parent form</param>
        /// <param name="top">The top of the view form relative the parent form</param>
        /// <param name="width">The width of the view form</param>
        /// <param name="height">The height of the view form</param>
        /// <param name="messageFlag">The message flag, if it is 0, the form will not send messages</param>
        public FormPreviewer(Forms.Form parent, int left, int top, 
            int width, int height, uint messageFlag)
        {
            m_Curves = new List<FormCurveInfo>();
            m_TextNotes = new List<FormTextNoteInfo>();

            m_DownPT = System.Drawing.Point.Empty;
            m_UpPT = System.Drawing.Point.Empty;

            PictureBoxView = new Forms.PictureBox();
            PictureBoxView.BackColor = Drawing.Color.White;
            PictureBoxView.BorderStyle = Forms.BorderStyle.Fixed3D;
            PictureBoxView.Location = new System.Drawing.Point(left, top);
            PictureBoxView.Size = new System.Drawing.Size(width, height);
            PictureBoxView.SizeMode = Forms.PictureBoxSizeMode.AutoSize;
            PictureBoxView.TabStop = false;
            PictureBoxView.Parent = parent;

            PictureBoxView.Paint += new Forms.PaintEventHandler(PictureBoxView_Paint);
            PictureBoxView.MouseDoubleClick += new Forms.MouseEventHandler(PictureBoxView_MouseDoubleClick);
            PictureBoxView.MouseDown += new Forms.MouseEventHandler(PictureBoxView_MouseDown);
            PictureBoxView.MouseEnter += new EventHandler(PictureBoxView_MouseEnter);
            PictureBoxView.MouseLeave += new EventHandler(PictureBoxView_MouseLeave);
            PictureBoxView.MouseMove += new Forms.MouseEventHandler(PictureBoxView_MouseMove);
            PictureBoxView.MouseUp += new Forms.MouseEventHandler(PictureBoxView_MouseUp);

            m_MessageFlag = messageFlag;

            ResetTransMatrix();
        }

        /// <summary>
        /// Redraw the view form
        /// </summary>
        /// <param name="picBox">The control giving the location and size of the view form</param>
        public void Redraw(Forms.Control picBox)
        {
            PictureBoxView.Location = new System.Drawing.Point(picBox.Left, picBox.Top);
            PictureBoxView.Size = new System.Drawing.Size(picBox.Width, picBox.Height);
            ResetTransMatrix();
            PictureBoxView.Parent.Refresh();
        }

        /// <summary>
        /// The process of the mouse wheel, it is the event handler
        /// </summary>
        public void MouseWheel(object sender, Forms.MouseEventArgs e)
        {
            if (PictureBoxView.Focused)
            {
                float maxScale = 5;

                float scale = CalculateScale();
                // Zoom is kept within 1/5 to 5 times. At a limit, only wheel motion back toward 1
                // is accepted.
                if (NorvaDor.Geometry.Lessthan_Or_Equal(scale, 1.0f / maxScale) && e.Delta < 0)
                    return;

                if (NorvaDor.Geometry.Greaterthan_Or_Equal(scale, maxScale) && e.Delta > 0)
                    return;

                // Zoom is linear in the accumulated wheel delta. CalculateScale gives 1 + progress
                // / width / 5. For example, progress 1200 on a 400-wide box gives 1.6.
                m_Progress += e.Delta;

                //当前的缩放原点
                System.Drawing.Point curFocus = new System.Drawing.Point(e.X - PictureBoxView.Left, e.Y - PictureBoxView.Top);
                // The offset from the cursor to the view origin is stretched by the relative scale
                // change. This keeps the point under the cursor fixed while zooming.
                float lastPTx = m_PTX - curFocus.X;
                float lastPTy = m_PTY - curFocus.Y;
                float lastScale = scale;
                scale = CalculateScale();
                // The change is relative to the old scale. Going from 1.2 to 1.5 gives 0.25, so
                // the origin moves by a quarter of its distance from the cursor.
                float diffScale = (scale - lastScale) / lastScale;
                //(新的位置 - 缩放中心) * diff != (旧的位置 - 缩放中心) * diff
                m_PTX += lastPTx * diffScale;
                m_PTY += lastPTy * diffScale;

                PictureBoxView.Parent.Refresh();
            }
        }
        #endregion The Public Methods

        #region The Private Methods

        /// <summary>
        /// Reset the transform matrix
        /// </summary>
        private void ResetTransMatrix()
        {
            m_Progress = 0;
            m_Pan = false;

            m_DownPT = System.Drawing.Point.Empty;
            m_UpPT = System.Drawing.Point.Empty;

            // The view origin starts at the picture box centre, which matches the plotter's
            // origin-centred fit.
            Size ptSize = PictureBoxView.Size;
            m_PTX = ptSize.Width / 2;
            m_PTY = ptSize.Height / 2;
        }

        /// <summary>
        /// Calculate the scale
        /// </summary>
        private float CalculateScale()
        {
            Size ptSize = PictureBoxView.Size;

            // A non-positive width divides by zero here. The float result becomes infinity or NaN.
            float scaleSpeed = m_Progress / ptSize.Width / 5.0f;

            return 1.0f + scaleSpeed;
        }

        /// <summary>
        /// The paint event handler
        /// </summary>
        private void PictureBoxView_Paint(object sender, PaintEventArgs e)
        {
            Size ptSize = PictureBoxView.Size;

            float actScale = CalculateScale();

            // The Graphics matrix applies the zoom and pan. Its translation m_PTX, m_PTY places
            // the plotter's origin-centred drawing.
            e.Graphics.Transform = new Matrix(actScale, 0, 0, actScale, m_PTX, m_PTY);

            //画外部图形
            SendMessage(PictureBoxView.Parent.Handle, WM_FICBOX_PAINT, new IntPtr(m_MessageFlag), IntPtr.Zero);

            // Dividing by actScale keeps the on-screen pen width constant under zoom. The divided
            // widths go to a copy, so the stored widths stay as set on every repaint.
            List<FormCurveInfo> drawCurves = new List<FormCurveInfo>();
            for (int i = 0; i < m_Curves.Count; ++i)
            {
                FormCurveInfo item = m_Curves[i];
                // The entry is rebuilt rather than edited in place. This may indicate
                // FormCurveInfo is a value type with fields that cannot be changed.
                drawCurves.Add(new FormCurveInfo(item.CurveObj, item.Color, item.LineWidth / actScale, item.Scaled));
            }

            FormDrawingPlotter plotter = new FormDrawingPlotter(PictureBoxView, e.Graphics, drawCurves, m_TextNotes);
            plotter.Draw();
        }

        /// <summary>
        /// The witch focus event handler
        /// </summary>
        private void PictureBoxView_MouseEnter(object sender, EventArgs e)
        {
            PictureBoxView.Focus();
        }

        /// <summary>
        /// The lost focus event handler
        /// </summary>
        private void PictureBoxView_MouseLeave(object sender, EventArgs e)
        {
            ((Forms.Form)PictureBoxView.Parent).ActiveControl = null;
        }

        /// <summary>
        /// The mouse press down event handler
        /// </summary>
        private void PictureBoxView_MouseDown(object sender, Forms.MouseEventArgs e)
        {
            m_DownPT = new System.Drawing.Point(e.X, e.Y);

            m_Pan = true;
            PictureBoxView.Capture = true;
        }

        /// <summary>
        /// The mouse release event handler
        /// </summary>
        private void PictureBoxView_MouseUp(object sender, Forms.MouseEventArgs e)
        {
            // The pan is applied only if the mouse moved. m_UpPT stays empty after a click with no
            // drag.
            if (!m_UpPT.IsEmpty)
            {
                // The pan offset is added in screen pixels and is not divided by the zoom scale.
                m_PTX += m_UpPT.X - m_DownPT.X;
                m_PTY += m_UpPT.Y - m_DownPT.Y;
            }
            m_UpPT = System.Drawing.Point.Empty;

            m_Pan = false;
            PictureBoxView.Capture = false;

            PictureBoxView.Parent.Refresh();
        }

        /// <summary>
        /// The mouese moving event handler, it's used to display ractangle
        /// </summary>
        private void PictureBoxView_MouseMove(object sender, Forms.MouseEventArgs e)
        {
            if (m_Pan)
            {
                System.Drawing.Point lastUpPT = System.Drawing.Point.Empty;

                // The reversible line is drawn with XOR. Redrawing the previous line erases it
                // before the new one is drawn.
                if (m_UpPT != System.Drawing.Point.Empty)
                {
                    lastUpPT = PictureBoxView.PointToScreen(m_UpPT);

                    Forms.ControlPaint.DrawReversibleLine(PictureBoxView.PointToScreen(m_DownPT), lastUpPT, Drawing.Color.Black);
                }

                // The end of the rubber band is clipped to the picture box edge, so the XOR line
                // stays inside the control.
                System.Drawing.Point curPoint = OptimizePoint(new System.Drawing.Point(e.X, e.Y));
                m_UpPT = curPoint;
                lastUpPT = PictureBoxView.PointToScreen(m_UpPT);

                Forms.ControlPaint.DrawReversibleLine(PictureBoxView.PointToScreen(m_DownPT), lastUpPT, Drawing.Color.Black);
            }
        }

        /// <summary>
        /// The double mouse click event handler
        /// </summary>
        private void PictureBoxView_MouseDoubleClick(object sender, Forms.MouseEventArgs e)
        {
            // This resets the zoom and the pan but does not call Refresh, so the view updates on
            // the next repaint.
            ResetTransMatrix();
        }

        /// <summary>
        /// Optimize the point in the picturebox
        /// </summary>
        /// <param name="originalPoint">The original point</param>
        private System.Drawing.Point OptimizePoint(System.Drawing.Point originalPoint)
        {
            int gap = 2;
            int maxX = PictureBoxView.Width - 2 * gap;
            int maxY = PictureBoxView.Height - 2 * gap;

            // The clip rectangle runs from −gap to the size minus 2·gap. Edges are tested in order
            // top, right, bottom, left, and the first hit wins.
            System.Drawing.Point leftTop = new System.Drawing.Point(-gap, -gap);
            System.Drawing.Point rightTop = new System.Drawing.Point(maxX, -gap);
            System.Drawing.Point rightBottom = new System.Drawing.Point(maxX, maxY );
            System.Drawing.Point leftBottom = new System.Drawing.Point(-gap, maxY );

            System.Drawing.Point destPt = System.Drawing.Point.Empty;
            //上边界
            if (JudgeLineSegmentIntersectPoint(m_DownPT, originalPoint, leftTop, rightTop, out destPt))
                return destPt;
            //右边界
            if (JudgeLineSegmentIntersectPoint(m_DownPT, originalPoint, rightTop, rightBottom, out destPt))
                return destPt;
            //下边界
            if (JudgeLineSegmentIntersectPoint(m_DownPT, originalPoint, rightBottom, leftBottom, out destPt))
                return destPt;
            //左边界
            if (JudgeLineSegmentIntersectPoint(m_DownPT, originalPoint, leftBottom, leftTop, out destPt))
                return destPt;

            return originalPoint;
        }

        /// <summary>
        /// Judge the point is in the rectangle and find the point in the rectangle
        /// </summary>
        /// <param name="srcPoint1">The start position of the line</param>
        /// <param name="srcPoint2">The end position of the line</param>
        /// <param name="destPoint1">The rectangle point1</param>
        /// <param name="destPoint2">The rectangle point2</param>
        /// <param name="destPoint3">The intersect point</param>
        private bool JudgeLineSegmentIntersectPoint(
            System.Drawing.Point srcPoint1, System.Drawing.Point srcPoint2,
            System.Drawing.Point destPoint1, System.Drawing.Point destPoint2,
            out System.Drawing.Point destPoint3) //相交的第三个点
        {
            Line line1 = null;
            Line line2 = null;

            try
            {
                line1 = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(new XYZ(srcPoint1.X, srcPoint1.Y, 0), new XYZ(srcPoint2.X, srcPoint2.Y, 0));
                line2 = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(new XYZ(destPoint1.X, destPoint1.Y, 0), new XYZ(destPoint2.X, destPoint2.Y, 0));
            }
            catch(Exception)
            {
                destPoint3 = new System.Drawing.Point(0, 0);
                return false;
            }

            IntersectionResultArray ppResArray;
            if (SetComparisonResult.Overlap == line1.Intersect(line2, out ppResArray))
            {
                if (ppResArray.Size > 0)
                {
                    XYZ xyz = ppResArray[0].XYZPoint;
                    // The intersection point is truncated to whole pixels.
                    destPoint3 = new System.Drawing.Point((int)xyz.X, (int)xyz.Y);
                    return true;
                }
                else
                {
                    destPoint3 = new System.Drawing.Point(0, 0);
                    return false;
                }
            }

            destPoint3 = new System.Drawing.Point(0, 0);
            return false;
        }

        #endregion The Private Methods

        #region The Private Members

        private uint m_MessageFlag;
        private Forms.PictureBox m_pictureBox;
        private List<FormCurveInfo> m_Curves;
        private List<FormTextNoteInfo> m_TextNotes;

        private int m_Progress;
        private bool m_Pan;
        private System.Drawing.Point m_DownPT;
        private System.Drawing.Point m_UpPT;

        private float m_PTX;
        private float m_PTY;

        #endregion The Private Members
    }
}
