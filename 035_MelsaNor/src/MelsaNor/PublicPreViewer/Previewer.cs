/*
 * Hosts a PictureBox that shows curves and text notes with mouse pan and zoom. Zoom is kept in
 * m_MouseDeltaSum and pan in m_OffsetX/m_OffsetY. Each paint turns them into a Graphics matrix,
 * sends WM_FICBOX_PAINT to the enclosing form, and hands DrawingPlotter a copy of the curves with
 * adjusted widths. A drag shows a reversible line and adds its length to the offsets on mouse-up,
 * the wheel scales about the cursor, and a double-click resets both. MouseWheel is public and the
 * constructor does not attach it, so the owner must forward wheel events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using NorvaDor;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;

namespace MelsaNor.PublicPreViewer
{
	public class Previewer
	{
		public const int USER = 0x400;

		/// <summary>
		/// Window message ID 0x400 + 101, which is 101 past the Win32 WM_USER base.
		/// </summary>
		public const int WM_FICBOX_PAINT = USER + 101;

		private uint m_messageFlag;

		private PictureBox m_pictureBox;

		private List<CurveInfo> m_Curves = new List<CurveInfo>();

		private List<TextNoteInfo> m_TextNotes = new List<TextNoteInfo>();

		/// <summary>
		/// 累计缩放比例(由滚轮中心缩放)
		/// </summary>
		private float m_MouseDeltaSum;

		/// <summary>
		/// 鼠标按下后自动开始拖拽
		/// </summary>
		private bool m_StartDrag;

		/// <summary>
		/// 拖拽起始点(pictureBox客户端坐标系)
		/// </summary>
		private Point m_StartPoint;

		/// <summary>
		/// 拖拽中间点
		/// </summary>
		private Point m_MiddlePoint;

		/// <summary>
		/// Translation in pixels, applied after scaling in the paint matrix. Init sets it to the
		/// box center, which is where DrawingPlotter places the drawing's center.
		/// </summary>
		private float m_OffsetX;

		private float m_OffsetY;

		private Form m_CurrentForm;

		/// <summary>
		/// 向窗体发消息
		/// </summary>
		[DllImportAttribute("user32.dll")] //模板方法取名SendMessage的作用是发送消息到某个窗口中  
		private static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

		public List<CurveInfo> Curves
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Null is ignored and the previous list kept. A non-null list is stored by
				// reference, so later changes by the caller show on the next paint.
				if (value != null)
				{
					m_Curves = value;
				}
			}
		}

		public List<TextNoteInfo> TextNotes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (value != null)
				{
					m_TextNotes = value;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Previewer(Control parent, int left, int top, int width, int height, uint messageFlag)
		{
			this.m_pictureBox = new PictureBox
			{
				BackColor = Color.White,
				BorderStyle = BorderStyle.FixedSingle,
				Location = new Point(left, top),
				Size = new Size(width, height),
				SizeMode = PictureBoxSizeMode.AutoSize,
				TabStop = false,
				Parent = parent
			};

			this.m_pictureBox.Paint += new PaintEventHandler(this.PreViewerBox_Paint);
			this.m_pictureBox.MouseDoubleClick += new MouseEventHandler(this.PreViewerBox_MouseDoubleClick);
			this.m_pictureBox.MouseDown += new MouseEventHandler(this.PreViewerBox_MouseDown);
			this.m_pictureBox.MouseMove += new MouseEventHandler(this.PreViewerBox_MouseMove);
			this.m_pictureBox.MouseEnter += new EventHandler(this.PreViewerBox_MouseEnter);
			this.m_pictureBox.MouseLeave += new EventHandler(this.PreViewerBox_MouseLeave);
			this.m_pictureBox.MouseUp += new MouseEventHandler(this.PreviewerBox_MouseUp);

			this.m_messageFlag = messageFlag;

			// Walks up the parents to the enclosing Form, which receives the paint messages and
			// full refreshes. The picture box must sit somewhere under a Form.
			Control p = this.m_pictureBox.Parent;
			while (!(p is Form))
			{
				p = p.Parent;
			}
			this.m_CurrentForm = p as Form;

			this.Init();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Refresh()
		{
			this.m_pictureBox.Refresh();
		}

		#region 事件函数

		/// <summary>
		/// 响应滚轮,实现缩放
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void MouseWheel(object sender, MouseEventArgs e)
		{
			// Focus is given on MouseEnter and cleared on MouseLeave, so the wheel only zooms
			// while the cursor is over the box.
			if (!this.m_pictureBox.Focused)
			{
				return;
			}

			//缩放倍数5倍
			float scaleN = 5;

			float prevScale = GetScale();

			//处理边界
			if (Geometry.Lessthan_Or_Equal(prevScale, 1 / scaleN) && e.Delta < 0)
			{
				return;
			}
			if (Geometry.Greaterthan_Or_Equal(prevScale, scaleN) && e.Delta > 0)
			{
				return;
			}

			m_MouseDeltaSum += (float)e.Delta;


			float currentScale = GetScale();
			float deltaScale = (currentScale - prevScale) / prevScale;

            Point ZoomPoint = new Point(e.X - m_pictureBox.Left, e.Y - m_pictureBox.Top);

            float pointX = m_OffsetX - ZoomPoint.X;
            float pointY = m_OffsetY - ZoomPoint.Y;

            // A point p shows at s·p + offset. Keeping the point under ZoomPoint fixed needs
            // offset' = ZoomPoint + (offset − ZoomPoint)·s'/s, which equals offset + (offset −
            // ZoomPoint)·deltaScale.
            m_OffsetX += (pointX) * deltaScale;
            m_OffsetY += (pointY) * deltaScale;

            //强制刷新
            m_CurrentForm.Refresh();
		}

		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Init()
		{
			this.m_MouseDeltaSum = 0;

			this.m_StartDrag = false;
			this.m_StartPoint = Point.Empty;
			this.m_MiddlePoint = Point.Empty;

			Size size = m_pictureBox.Size;

			this.m_OffsetX = size.Width / 2;
			this.m_OffsetY = size.Height / 2;
		}

		/// <summary>
		/// 得到当前图的缩放倍数
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private float GetScale()
		{
			Size size = m_pictureBox.Size;

			// Scale grows linearly with the accumulated wheel delta as 1 + sum/(5·width). With a
			// 500-pixel-wide box, one 120-unit notch gives 1.048, and reaching scale 5 needs a sum
			// of 10000.
			float n = m_MouseDeltaSum / (float)size.Width;
			float n2 = n / 5;

			return 1 + n2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreViewerBox_Paint(object sender, PaintEventArgs e)
		{
            float scale = GetScale();
            // Scales first, then translates by the offsets; everything DrawingPlotter draws goes
            // through this matrix.
            Matrix matrix = new Matrix(scale, 0, 0, scale, m_OffsetX, m_OffsetY);
            e.Graphics.Transform = matrix;

            // SendMessage returns only after the form has handled the message. Anything the
            // handler sets, such as Curves or TextNotes, is therefore in place before the lists
            // are read below.
            SendMessage(this.m_CurrentForm.Handle, WM_FICBOX_PAINT, new IntPtr(m_messageFlag), IntPtr.Zero);


            // Divides line width by the scale so strokes keep a constant screen thickness; the
            // divided widths go to a copy, so the stored widths stay as set on every paint, and
            // dash styles become Solid.
            List<CurveInfo> drawCurves = new List<CurveInfo>();
            for (int i = 0; i < m_Curves.Count; i++)
            {
                CurveInfo curveInfo = m_Curves[i];
                //先绘制,再根据缩放调整线宽
                //将自定义的线型改为Solid,以适应放大过程中的线宽控制
                drawCurves.Add(new CurveInfo(curveInfo.CurveObj, curveInfo.Color, curveInfo.LineWidth / scale));
            }

            // The plotter fits the drawing to the picture box's own size, so the fit is done at
            // scale 1 and the Graphics matrix adds zoom and pan.
            DrawingPlotter drawingPlotter = new DrawingPlotter(
                this.m_pictureBox,
                e.Graphics,
                drawCurves,
                m_TextNotes);

			drawingPlotter.Draw();
		}

		#region 平移函数

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreViewerBox_MouseEnter(object sender, EventArgs e)
		{
			//在Focused属性确定之前先获得焦点
			this.m_pictureBox.Focus();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreViewerBox_MouseLeave(object sender, EventArgs e)
		{
			// Clearing the active control takes focus from the picture box, which turns wheel zoom
			// off.
			m_CurrentForm.ActiveControl = null;

		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreViewerBox_MouseDown(object sender, MouseEventArgs e)
		{
			this.m_StartPoint = new Point(e.X, e.Y);
			this.m_StartDrag = true;
			this.m_pictureBox.Capture = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreviewerBox_MouseUp(object sender, MouseEventArgs e)
		{
			// The drag is committed as the vector from the start point to the last clipped point.
			// m_MiddlePoint stays empty on a click without motion, and a drag ending exactly at
			// (0,0) also counts as no move.
			if (!this.m_MiddlePoint.IsEmpty)
			{
				this.m_OffsetX += m_MiddlePoint.X - m_StartPoint.X;
				this.m_OffsetY += m_MiddlePoint.Y - m_StartPoint.Y;
			}

			this.m_MiddlePoint = Point.Empty;
			this.m_StartDrag = false;
			this.m_pictureBox.Capture = false;

			m_CurrentForm.Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreViewerBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.m_StartDrag)
			{
				Point point = System.Drawing.Point.Empty;
				// Reversible lines invert pixels, so drawing the previous line again erases it
				// before the new one is drawn. Both ends are converted to screen coordinates, as
				// DrawReversibleLine expects.
				if (m_MiddlePoint != Point.Empty)
				{
					point = this.m_pictureBox.PointToScreen(m_MiddlePoint);
					ControlPaint.DrawReversibleLine(this.m_pictureBox.PointToScreen(this.m_StartPoint), point, Color.Black);
				}

				//处理边界
				Point newMiddlePoint = RollBackTo(new Point(e.X, e.Y));

				m_MiddlePoint = newMiddlePoint;

				point = this.m_pictureBox.PointToScreen(this.m_MiddlePoint);
				ControlPaint.DrawReversibleLine(this.m_pictureBox.PointToScreen(this.m_StartPoint), point, Color.Black);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PreViewerBox_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Resets zoom, drag state and offsets without requesting a repaint, so the reset shows
			// on the next paint.
			this.Init();
		}

		#endregion

		#region 平移函数2

		/// <summary>
		/// 边界处理
		/// </summary>
		/// <param name="originPoint"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Point RollBackTo(Point originPoint)
		{
			int border = 2;
			// The border rectangle runs from (−2,−2) to (Width−4, Height−4); a 200×100 box gives
			// corners (−2,−2), (196,−2), (196,96) and (−2,96).
			int width = this.m_pictureBox.Width - border * 2;
			int height = this.m_pictureBox.Height - border * 2;
			Point ptLeftTop = new Point(-border, -border);
			Point ptRightTop = new Point(width, -border);
			Point ptRightBottom = new Point(width, height);
			Point ptLeftBottom = new Point(-border, height);

			Point returnPoint = Point.Empty;
			//边界处理
			if (GetIntersectionWithBorder(m_StartPoint, originPoint, ptLeftTop, ptRightTop, ref returnPoint))
			{
				return returnPoint;
			}
			else if (GetIntersectionWithBorder(m_StartPoint, originPoint, ptRightTop, ptRightBottom, ref returnPoint))
			{
				return returnPoint;
			}
			else if (GetIntersectionWithBorder(m_StartPoint, originPoint, ptRightBottom, ptLeftBottom, ref returnPoint))
			{
				return returnPoint;
			}
			else if (GetIntersectionWithBorder(m_StartPoint, originPoint, ptLeftBottom, ptLeftTop, ref returnPoint))
			{
				return returnPoint;
			}
			else
			{
				return originPoint;
			}
		}

		/// <summary>
		/// 获取平移线与包围框的交点
		/// </summary>
		/// <param name="startPoint"></param>
		/// <param name="endPoint"></param>
		/// <param name="bdLeftTop"></param>
		/// <param name="bdRightTop"></param>
		/// <param name="intersection"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool GetIntersectionWithBorder(System.Drawing.Point startPoint, System.Drawing.Point endPoint, System.Drawing.Point bdLeftTop, System.Drawing.Point bdRightTop, ref System.Drawing.Point intersection)
		{
			Line lr = null;
			Line lb = null;
			try
			{
				lr = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(new XYZ(startPoint.X, startPoint.Y, 0), new XYZ(endPoint.X, endPoint.Y, 0));
				lb = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(new XYZ(bdLeftTop.X, bdLeftTop.Y, 0), new XYZ(bdRightTop.X, bdRightTop.Y, 0));
			}
			catch (Exception)
			{

				// If HYGetBound throws for either line, the edge is reported as not crossed.
				return false;
			}

			// Only an Overlap result with at least one point counts. The first point is used,
			// truncated to whole pixels.
			if (lr.Intersect(lb, out IntersectionResultArray outArray) == SetComparisonResult.Overlap && outArray.Size > 0)
			{
				XYZ p = outArray[0].XYZPoint;
				intersection = new System.Drawing.Point((int)p.X, (int)p.Y);
				return true;
			}
			else
			{
				return false;
			}
		}

		#endregion
	}
}
