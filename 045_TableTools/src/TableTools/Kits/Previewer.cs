/*
 * Hosts a PictureBox that draws a list of curves and text notes with pan and zoom. The view state
 * is three numbers: wheelDelta, from which GetScale derives the zoom factor, and offsetX and
 * offsetY, the pixel position of the drawing's origin. Each paint builds a matrix from them and
 * hands scaled copies of the curves to DrawingPlotter. Focus follows the mouse, so wheel zoom
 * applies only while the cursor is over the box. A drag shows a rubber-band line and moves the
 * view on release, a double-click resets the view, and every paint first sends a custom window
 * message to the owner form.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.Revit.RevitExtension;
using TableTools.Utilities;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Kits
{
    public class Previewer
    {
        /// <summary>
        /// Base of the application-defined window message range; the paint message constant lies
        /// above it.
        /// </summary>
        public const int USER = 1024;

        public const int WM_FICBOX_PAINT = 1125;

        /// <summary>
        /// Sent as the wParam of the paint message to ownerForm.
        /// </summary>
        private uint messageFlag;

        private Form ownerForm;

        private PictureBox pictureBox;

        private List<CurveInfo> curves;

        private List<TextNoteInfo> textNotes;

        /// <summary>
        /// Sum of all wheel deltas since the last reset; zero means scale 1.
        /// </summary>
        private float wheelDelta;

        private bool isDragging;

        private Point dragStart;

        private Point dragEnd;

        /// <summary>
        /// Translation part of the paint transform: a drawing point p lands at scale * p + offset
        /// in box pixels.
        /// </summary>
        private float offsetX;

        private float offsetY;

        private string fontName;

        private double fontHeight;

        /// <summary>
        /// Write-only, and null is ignored, so curves is never null when painted.
        /// </summary>
        public List<CurveInfo> Curves
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value != null)
                {
                    curves = value;
                }
            }
        }

        /// <summary>
        /// Null is ignored here too, so textNotes stays non-null.
        /// </summary>
        public List<TextNoteInfo> TextNotes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (value != null)
                {
                    textNotes = value;
                }
            }
        }

        public string FontName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fontName = value;
            }
        }

        public double FontHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                fontHeight = value;
            }
        }

        /// <summary>
        /// ResetView runs after Size is set because it centres the origin on that size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Previewer(Form form, Control parent, int left, int top, int width, int height, uint messageFlag)
        {
            curves = new List<CurveInfo>();
            textNotes = new List<TextNoteInfo>();
            dragStart = Point.Empty;
            dragEnd = Point.Empty;
            fontName = "simsun.shx";
            fontHeight = 3.5;
            ownerForm = form;
            pictureBox = new PictureBox();
            pictureBox.BackColor = System.Drawing.Color.White;
            pictureBox.BorderStyle = BorderStyle.Fixed3D;
            pictureBox.Location = new System.Drawing.Point(left, top);
            pictureBox.Size = new System.Drawing.Size(width, height);
            pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBox.TabStop = false;
            pictureBox.Parent = parent;
            pictureBox.Paint += PictureBox_Paint;
            pictureBox.MouseDoubleClick += PictureBox_MouseDoubleClick;
            pictureBox.MouseDown += PictureBox_MouseDown;
            pictureBox.MouseEnter += PictureBox_MouseEnter;
            pictureBox.MouseLeave += PictureBox_MouseLeave;
            pictureBox.MouseMove += PictureBox_MouseMove;
            pictureBox.MouseUp += PictureBox_MouseUp;
            this.messageFlag = messageFlag;
            ResetView();
        }

        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The box does not subscribe to this handler itself, so the caller wires it to a wheel
        /// event. Zooming keeps the point under the cursor fixed: with old scale s and new scale
        /// s', the offset moves by (offset - p) * (s' - s) / s. Example: offset 250, cursor 350, s
        /// 1 and s' 1.048 give 250 + (-100)(0.048) = 245.2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MouseWheel(object sender, MouseEventArgs e)
        {
            if (!pictureBox.Focused)
            {
                return;
            }

            float maxScale = 5f;
            float oldScale = GetScale();
            // The limits are checked against the scale before this step, so one step can pass 5 or
            // 0.2 slightly, and the next step in that direction is refused.
            if (Geometry.Lessthan_Or_Equal(oldScale, 1f / maxScale) && e.Delta < 0)
            {
                return;
            }

            if (Geometry.Greaterthan_Or_Equal(oldScale, maxScale) && e.Delta > 0)
            {
                return;
            }

            wheelDelta += e.Delta;
            float scaleChange = (GetScale() - oldScale) / oldScale;
            // Subtracting the box's Left and Top turns coordinates given in the parent's space
            // into box space.
            Point point = new Point(e.X - pictureBox.Left, e.Y - pictureBox.Top);
            float deltaX = offsetX - point.X;
            float deltaY = offsetY - point.Y;
            offsetX += deltaX * scaleChange;
            offsetY += deltaY * scaleChange;
            ownerForm.Refresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetView()
        {
            wheelDelta = 0f;
            isDragging = false;
            dragStart = Point.Empty;
            dragEnd = Point.Empty;
            System.Drawing.Size size = pictureBox.Size;
            offsetX = size.Width / 2;
            offsetY = size.Height / 2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private float GetScale()
        {
            System.Drawing.Size size = pictureBox.Size;
            float zoomValue = wheelDelta / (float)size.Width / 5f;
            return 1f + zoomValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            float scale = GetScale();
            // The transform is set before the plotter runs, so it draws under the current pan and
            // zoom.
            e.Graphics.Transform = new Matrix(scale, 0f, 0f, scale, offsetX, offsetY);
            // SendMessage is synchronous, so the owner handles this message before the box content
            // is drawn.
            SendMessage(ownerForm.Handle, WM_FICBOX_PAINT, new IntPtr(unchecked((long)messageFlag)), IntPtr.Zero);
            List<CurveInfo> drawCurves = new List<CurveInfo>();
            for (int i = 0; i < curves.Count; i++)
            {
                CurveInfo curveInfo = curves[i];
                // Line width is divided by scale so strokes keep their on-screen thickness under
                // the transform. The divided widths go to a copy, so the stored widths stay as
                // set on every paint.
                drawCurves.Add(new CurveInfo(curveInfo.CurveObj, curveInfo.Color, curveInfo.LineWidth / scale));
            }

            DrawingPlotter drawingPlotter = new DrawingPlotter(pictureBox, e.Graphics, drawCurves, textNotes, fontName, fontHeight);
            drawingPlotter.Draw();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_MouseEnter(object sender, EventArgs e)
        {
            // Taking focus on enter and clearing it on leave makes MouseWheel's Focused check pass
            // only while the cursor is over the box.
            pictureBox.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_MouseLeave(object sender, EventArgs e)
        {
            ownerForm.ActiveControl = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            dragStart = new Point(e.X, e.Y);
            isDragging = true;
            // Capture keeps mouse moves and the release coming to the box even after the cursor
            // leaves it.
            pictureBox.Capture = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Panning applies only on release, by the whole drag vector. A press and release with
            // no move leaves dragEnd empty, so nothing shifts; a drag ending exactly at (0,0) also
            // reads as empty.
            if (!dragEnd.IsEmpty)
            {
                offsetX += (unchecked((float)dragEnd.X) - unchecked((float)dragStart.X));
                offsetY += (unchecked((float)dragEnd.Y) - unchecked((float)dragStart.Y));
            }

            dragEnd = Point.Empty;
            isDragging = false;
            pictureBox.Capture = false;
            ownerForm.Refresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging)
            {
                return;
            }

            // DrawReversibleLine inverts screen pixels, so drawing the previous line again erases
            // it before the new one is drawn. Points are converted to screen coordinates because
            // it draws on the screen, not in the box.
            Point point = Point.Empty;
            if (dragEnd != Point.Empty)
            {
                point = pictureBox.PointToScreen(dragEnd);
                ControlPaint.DrawReversibleLine(pictureBox.PointToScreen(dragStart), point, System.Drawing.Color.Black);
            }

            // Clamping the end to the box border keeps the rubber band inside the box.
            Point p = ClampToBorder(new Point(e.X, e.Y));
            dragEnd = p;
            point = pictureBox.PointToScreen(dragEnd);
            ControlPaint.DrawReversibleLine(pictureBox.PointToScreen(dragStart), point, System.Drawing.Color.Black);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PictureBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ResetView();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Point ClampToBorder(Point target)
        {
            // The border rectangle runs from (-2,-2) to (width-4, height-4); for width 300, right
            // is 296. The drag segment is tested against the top, right, bottom and left sides in
            // that order, and the first hit wins. With no hit, the target is inside and is
            // returned unchanged.
            int inset = 2;
            int right = pictureBox.Width - 2 * inset;
            int bottom = pictureBox.Height - 2 * inset;
            Point topLeft = new Point(-inset, -inset);
            Point topRight = new Point(right, -inset);
            Point bottomRight = new Point(right, bottom);
            Point bottomLeft = new Point(-inset, bottom);
            Point result = Point.Empty;
            if (TryIntersect(dragStart, target, topLeft, topRight, ref result))
            {
                return result;
            }

            if (TryIntersect(dragStart, target, topRight, bottomRight, ref result))
            {
                return result;
            }

            if (TryIntersect(dragStart, target, bottomRight, bottomLeft, ref result))
            {
                return result;
            }

            if (TryIntersect(dragStart, target, bottomLeft, topLeft, ref result))
            {
                return result;
            }

            return target;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool TryIntersect(Point start1, Point end1, Point start2, Point end2, ref Point intersection)
        {
            Line line;
            Line other;
            try
            {
                line = new XYZ(unchecked((double)start1.X), unchecked((double)start1.Y), 0.0).HYGetBound(new XYZ(unchecked((double)end1.X), unchecked((double)end1.Y), 0.0));
                other = new XYZ(unchecked((double)start2.X), unchecked((double)start2.Y), 0.0).HYGetBound(new XYZ(unchecked((double)end2.X), unchecked((double)end2.Y), 0.0));
            }
            catch (Exception)
            {
                return false;
            }

            if (line.Intersect(other, out IntersectionResultArray intersectionResultArray) == SetComparisonResult.Overlap && intersectionResultArray.Size > 0)
            {
                XYZ xYZPoint = intersectionResultArray[0].XYZPoint;
                intersection = new Point((int)xYZPoint.X, (int)xYZPoint.Y);
                return true;
            }

            return false;
        }
    }
}
