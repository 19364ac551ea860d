/*
 * Shows a pannable, zoomable preview of curves, text notes and fill regions in a picture box it
 * creates on a given form. Wheel input accumulates into wheelValue, from which Zoom() derives the
 * scale, while dragging and zooming move the centre offset. Both feed the transform that the paint
 * handler sets before handing width-adjusted copies of the curves, plus the stored lists, to
 * DrawingPlotter. Each paint first sends a custom window message to the parent, and double-click
 * or Update() restores the unscaled, centred view.
 */
using System;
using System.Collections.Generic;
using SystemDiagramNew.TypeDefinition;

namespace SystemDiagramNew.SystemDiagramLegend
{
    public class Previewer
    {
        public const int USER = 0x0400;
        /// <summary>
        /// Custom window message sent to the parent at the start of every paint, offset from the
        /// Win32 WM_USER base.
        /// </summary>
        public const int WM_FICBOX_PAINT = USER + 101;

        /// <summary>
        /// Passed unchanged as the wParam of that message.
        /// </summary>
        readonly uint messageFlag;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        readonly System.Windows.Forms.PictureBox picBox;

        /// <summary>
        /// Last positive zoom from Zoom(); it scales each wheel step and is kept whenever a new
        /// value would be zero or negative.
        /// </summary>
        float zoom = 1f;

        List<CurveInfo> curvePaintList = new List<CurveInfo>();
        List<FillRegion> fillRegions = new List<FillRegion>();

        bool isMouseDown = false;
        /// <summary>
        /// Offset of the drawing origin in picture box pixels, set to the box centre on reset and
        /// moved by wheel zoom and drags.
        /// </summary>
        float center_X;
        float center_Y;
        System.Drawing.Point mouseDownPoint = System.Drawing.Point.Empty;
        /// <summary>
        /// Point.Empty here means the pointer has not moved since the button went down.
        /// </summary>
        System.Drawing.Point mouseCurrentPoint = System.Drawing.Point.Empty;
        List<TextNoteInfo> textNotes = new List<TextNoteInfo>();
        
        /// <summary>
        /// Accumulated wheel delta; zoom is 1 + wheelValue / width / 5, so 0 means unscaled.
        /// </summary>
        float wheelValue = 0f;

        bool reference = false;
        
        public Previewer(
            System.Windows.Forms.Form parent,
            int left, int top, int width, int height,
            uint messageFlag)
        {
            picBox = new System.Windows.Forms.PictureBox();
            picBox.BackColor = System.Drawing.Color.White;
            picBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            picBox.Location = new System.Drawing.Point(left, top);
            picBox.Size = new System.Drawing.Size(width, height);
            picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            picBox.TabStop = false;
            picBox.Parent = parent;
            picBox.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintHandler);
            picBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MouseDoubleClickHandler);
            picBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDownHandler);
            picBox.MouseEnter += new System.EventHandler(this.MouseEnterHandler);
            picBox.MouseLeave += new System.EventHandler(this.MouseLeaveHandler);
            picBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MouseMoveHandler);
            picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MouseUpHandler);
            picBox.BringToFront();
            this.messageFlag = messageFlag;
            // Run after the size is set, because the centre is taken from it.
            ResetPictureBox();
        }

        /// <summary>
        /// Null is ignored and the previous list kept; a non-null list is stored by reference, so
        /// the caller's later changes show on the next paint.
        /// </summary>
        public List<CurveInfo> Curves
        {
            set
            {
                if (value != null)
                    curvePaintList = value;
            }
        }

        public bool DrawReferenceBox
        {
            get
            {
                return reference;
            }

            set
            {
                reference = value;
            }
        }

        public List<TextNoteInfo> TextNotes
        {
            set
            {
                if (value != null)
                    textNotes = value;
            }
        }

        public List<FillRegion> FillRegions
        {
            set
            {
                if (value != null)
                    fillRegions = value;
            }
        }

        /// <summary>
        /// Only resets zoom, pan and drag state; it does not repaint.
        /// </summary>
        public void Update() { ResetPictureBox(); }

        public void MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Focus is given on mouse enter and cleared on leave, so wheel zoom works only while
            // the pointer is over the box.
            if (picBox.Focused == false) return;

            float ZoomMax = 5;

            float tmpZoom = Zoom();
            // Zoom is held between 1/5 and 5: at a limit only wheel motion back toward 1 is
            // accepted, and since the check comes before the step, one step can pass the limit
            // slightly.
            if (Geometry.Lessthan_Or_Equal(tmpZoom, (1 / ZoomMax)) &&
                  e.Delta < 0)
                return;

            if (Geometry.Greaterthan_Or_Equal(tmpZoom, ZoomMax) &&
                e.Delta > 0)
                return;

            // Scaling the delta by the current zoom keeps steps proportional. Example: width 500,
            // zoom 1, delta 120 gives wheelValue 120 and zoom 1 + 120 / 500 / 5 = 1.048, so
            // zoomChanged is 0.048.
            wheelValue += e.Delta * zoom;
            float zoomChanged = (Zoom() - tmpZoom) / tmpZoom;

            // The event position is shifted by the box location into box coordinates.
            var mousePoint = new System.Drawing.Point(e.X - picBox.Left, e.Y - picBox.Top);
            float deltaX = center_X - mousePoint.X;
            float deltaY = center_Y - mousePoint.Y;

            // Moving the origin away from the pointer by the relative zoom change keeps the
            // drawing point under the pointer in place.
            center_X += deltaX * zoomChanged;
            center_Y += deltaY * zoomChanged;

            picBox.Parent.Refresh();
        }

        void ResetPictureBox()
        {
            wheelValue = 0;

            isMouseDown = false;
            mouseDownPoint = System.Drawing.Point.Empty;
            mouseCurrentPoint = System.Drawing.Point.Empty;

            System.Drawing.Size size = picBox.Size;
            // Integer division, so an odd size truncates: width 301 gives 150.
            center_X = size.Width / 2;
            center_Y = size.Height / 2;
        }

        float Zoom()
        {
            System.Drawing.Size size = picBox.Size;

            // Each positive result is also stored in the zoom field, so calling this changes
            // state; a result at or below zero falls back to the stored zoom.
            float zoomValue = wheelValue / size.Width / 5;
            float result = 1 + zoomValue;

            if (Geometry.Lessthan_Or_Equal(result, 0)) result = zoom;
            else zoom = result;

            return result;
        }

        void PaintHandler(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Size size = picBox.Size;
            float zoom = Zoom();
            // A point (x, y) is drawn at (x * zoom + center_X, y * zoom + center_Y).
            e.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(zoom, 0, 0, zoom, center_X, center_Y);

            // SendMessage returns only after the parent has handled the message, so its handling
            // finishes before the plotter draws.
            SendMessage(picBox.Parent.Handle, WM_FICBOX_PAINT, (IntPtr)messageFlag, IntPtr.Zero);

            List<CurveInfo> drawCurves = new List<CurveInfo>();
            for (int i = 0; i < curvePaintList.Count; ++i)
            {
                CurveInfo ps = curvePaintList[i];
                // The pen width is divided by zoom so that the scaled stroke keeps its on-screen
                // width, capped at 1. The divided widths go to a copy, so the stored widths stay
                // as set on every paint.
                float lineWidth = ps.LineWidth / zoom;
                if (Geometry.GreaterThan(lineWidth, 1))
                    lineWidth = 1;
                drawCurves.Add(new CurveInfo(ps.CurveObj, ps.Color, lineWidth));
            }

            DrawingPlotter plotter = new DrawingPlotter(picBox, e.Graphics, drawCurves, textNotes, fillRegions);
            plotter.DrawReferenceBox = DrawReferenceBox;

            plotter.Draw();
        }

        /// <summary>
        /// Focusing here lets MouseWheel pass its focus check.
        /// </summary>
        void MouseEnterHandler(object sender, System.EventArgs e)
        {
            picBox.Focus();
        }

        /// <summary>
        /// Clearing the form's active control takes focus from the box; the parent must be a Form
        /// or the cast throws.
        /// </summary>
        void MouseLeaveHandler(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.Form)(picBox.Parent)).ActiveControl = null;
        }

        void MouseDownHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            mouseDownPoint = new System.Drawing.Point(e.X, e.Y);
            isMouseDown = true;
            // Capture keeps move and up events arriving while the pointer is outside the box.
            picBox.Capture = true;
        }

        void MouseUpHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A click with no movement leaves mouseCurrentPoint empty, so nothing pans. Example:
            // down at (10, 10) and last move at (40, 25) shift the centre by (30, 15).
            if (mouseCurrentPoint.IsEmpty == false)
            {
                center_X += mouseCurrentPoint.X - mouseDownPoint.X;
                center_Y += mouseCurrentPoint.Y - mouseDownPoint.Y;
            }

            mouseCurrentPoint = System.Drawing.Point.Empty;
            isMouseDown = false;
            picBox.Capture = false;
            picBox.Parent.Refresh();
        }

        void MouseMoveHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isMouseDown == false) return;

            System.Drawing.Point tmpPoint = System.Drawing.Point.Empty;
            // Drawing the previous reversible line a second time inverts it back, erasing it
            // before the new one is drawn.
            if (mouseCurrentPoint != System.Drawing.Point.Empty)
            {
                tmpPoint = picBox.PointToScreen(mouseCurrentPoint);
                System.Windows.Forms.ControlPaint.DrawReversibleLine(
                picBox.PointToScreen(mouseDownPoint), tmpPoint, System.Drawing.Color.Black);
            }

            // The end point is clipped to the box edge so the rubber-band line stays over the box.
            System.Drawing.Point currPoint = PointOutside(new System.Drawing.Point(e.X, e.Y));
            mouseCurrentPoint = currPoint;
            tmpPoint = picBox.PointToScreen(mouseCurrentPoint);
            System.Windows.Forms.ControlPaint.DrawReversibleLine(
                picBox.PointToScreen(mouseDownPoint), tmpPoint, System.Drawing.Color.Black);
        }

        void MouseDoubleClickHandler(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResetPictureBox();
        }

        /// <summary>
        /// Tests the segment from the drag start to p against the edges of a rectangle from (-2,
        /// -2) to (width - 4, height - 4), in top, right, bottom, left order, and returns the first
        /// crossing, or p when no edge is crossed, as when p lies inside.
        /// </summary>
        System.Drawing.Point PointOutside(System.Drawing.Point p)
        {
            int b = 2;
            int Width = picBox.Width - 2 * b;
            int Height = picBox.Height - 2 * b;

            System.Drawing.Point p1 = new System.Drawing.Point(-b, -b);
            System.Drawing.Point p2 = new System.Drawing.Point(Width, -b);
            System.Drawing.Point p3 = new System.Drawing.Point(Width, Height);
            System.Drawing.Point p4 = new System.Drawing.Point(-b, Height);

            System.Drawing.Point ip = System.Drawing.Point.Empty;

            if (GetIntersection(mouseDownPoint, p, p1, p2, ref ip))
                return ip;
            if (GetIntersection(mouseDownPoint, p, p2, p3, ref ip))
                return ip;
            if (GetIntersection(mouseDownPoint, p, p3, p4, ref ip))
                return ip;
            if (GetIntersection(mouseDownPoint, p, p4, p1, ref ip))
                return ip;

            return p;
        }

        /// <summary>
        /// Builds Revit lines in the z = 0 plane; if either line cannot be created, for example
        /// because its end points are too close together, no intersection is reported.
        /// </summary>
        bool GetIntersection(System.Drawing.Point p1, System.Drawing.Point p2, System.Drawing.Point p3, System.Drawing.Point p4, ref System.Drawing.Point iPoint)
        {
            Autodesk.Revit.DB.Line line1 = null;
            Autodesk.Revit.DB.Line line2 = null;

            try
            {
                line1 = Autodesk.Revit.DB.Line.CreateBound(
                    new Autodesk.Revit.DB.XYZ(p1.X, p1.Y, 0),
                    new Autodesk.Revit.DB.XYZ(p2.X, p2.Y, 0));

                line2 = Autodesk.Revit.DB.Line.CreateBound(
                    new Autodesk.Revit.DB.XYZ(p3.X, p3.Y, 0),
                    new Autodesk.Revit.DB.XYZ(p4.X, p4.Y, 0));
            }
            catch (Exception) { return false; }

            Autodesk.Revit.DB.IntersectionResultArray resultArray;
            var result = line1.Intersect(line2, out resultArray);

            // Overlap with results means the bounded segments meet at a point, whose coordinates
            // are truncated to integers.
            if (result == Autodesk.Revit.DB.SetComparisonResult.Overlap && resultArray.Size > 0)
            {
                var tmpPoint = resultArray[0].XYZPoint;
                iPoint = new System.Drawing.Point((int)tmpPoint.X, (int)tmpPoint.Y);
                return true;
            }

            return false;
        }
    }
}
