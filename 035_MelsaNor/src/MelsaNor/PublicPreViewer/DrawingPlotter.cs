/*
 * Renders lists of curves and text notes onto a GDI+ Graphics surface. Draw clears the surface and
 * fits all geometry into 80% of the control through one Revit Transform, which GetCurrentTransform
 * builds from the combined extents found by GetBoundingBox. It then draws each Line or Arc with a
 * Pen from GetPenWithCurveInfo, and the text notes last. Coordinates go to Graphics exactly as the
 * transform produces them, so any transform already set on the Graphics, as Previewer sets for pan
 * and zoom, applies on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Assist;
using WelviVio.Revit;
using NorvaDor;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;

namespace MelsaNor.PublicPreViewer
{
	public class DrawingPlotter
	{
		private const string TextFontName = "FONT_NAME";

		private List<CurveInfo> m_Curves;

		private List<TextNoteInfo> m_TextNotes;

		private Graphics m_Graphics;

		private Control m_Control;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DrawingPlotter(Control control, Graphics graphics, List<CurveInfo> curves, List<TextNoteInfo> textNotes)
		{
			// These empty lists are replaced a few lines later by the caller's lists, so the
			// plotter shares the caller's list objects rather than copying them.
			m_Curves = new List<CurveInfo>();
			m_TextNotes = new List<TextNoteInfo>();

			m_Control = control;
			m_Graphics = graphics;
			m_Curves = curves;
			m_TextNotes = textNotes;
		}

		/// <summary>
		/// 绘制图纸
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Draw()
		{
			// With no curves nothing is drawn at all: text notes are skipped and the surface is
			// not cleared.
			if (m_Curves.Count < 1)
			{
				return;
			}

			//先清空画板
			m_Graphics.SmoothingMode = SmoothingMode.HighQuality;
			m_Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
			m_Graphics.Clear(Color.White);

			//计算外边界
			Size size = m_Control.Size;
			// Fits to 80% of the control in each direction to leave a margin. For example, a
			// 500×375 control gives a 400×300 target.
			Size size2 = new Size((int)(0.8 * size.Width), (int)(0.8 * size.Height));

			Transform matrix = GetCurrentTransform(size2);

			foreach (CurveInfo item in m_Curves)
			{
				Pen pen = GetPenWithCurveInfo(item.Color, item.CurveDashStyle, item.LineWidth);

				// Entries without a curve are skipped. Curves that are neither Line nor Arc fall
				// through both type tests and are not drawn.
				if (null == item.CurveObj)
				{
					continue;
				}

				if (item.CurveObj is Line line)
				{
					DrawLine(pen, line, matrix);
				}
				else if (item.CurveObj is Arc arc)
				{
					DrawArc(pen, arc, matrix);
				}
			}

			// Text notes come after every curve, so their white ellipse backgrounds and labels sit
			// on top of the lines.
			foreach (TextNoteInfo textNote in m_TextNotes)
			{

				DrawText(textNote, matrix);
			}
		}

		/// <summary>
		/// 根据CurveInfo对象,生成画笔
		/// </summary>
		/// <param name="penColor"></param>
		/// <param name="dashStyle"></param>
		/// <param name="lineWidth"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected Pen GetPenWithCurveInfo(PenColor penColor, DashStyle dashStyle, float lineWidth)
		{
			Pen pen = new Pen(PenColorToColor(penColor), lineWidth)
			{
				DashStyle = dashStyle
			};

			return pen;
		}

		/// <summary>
		/// 将自定义PenColor转换为Color
		/// </summary>
		/// <param name="penColor"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected Color PenColorToColor(PenColor penColor)
		{
			// Any PenColor not listed maps to White, which matches the cleared background and so
			// does not show.
			Color color = Color.White;
			switch (penColor)
			{
				case PenColor.PC_Red:
					color = Color.Red;
					break;
				case PenColor.PC_Blue:
					color = Color.Blue;
					break;
				case PenColor.PC_Green:
					color = Color.Green;
					break;
				case PenColor.PC_Yellow:
					color = Color.Yellow;
					break;
				case PenColor.PC_Gray:
					color = Color.Gray;
					break;
				case PenColor.PC_Black:
					color = Color.Black;
					break;
				case PenColor.PC_Pink:
					color = Color.DeepPink;
					break;
				default:
					color = Color.White;
					break;
			}

			return color;
		}

		/// <summary>
		/// 根据目标大小,计算当前变换
		/// </summary>
		/// <param name="rectangle"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private Transform GetCurrentTransform(System.Drawing.Size rectangle)
		{
			Transform tm0 = Transform.Identity;
			tm0.Origin = XYZ.Zero;
			tm0.BasisX = XYZ.BasisX;
			// Negating BasisY turns the model's upward Y into the screen's downward Y. This flip
			// is its own inverse.
			tm0.BasisY = -XYZ.BasisY;
			tm0.BasisZ = XYZ.BasisZ;

			//得到边线的bouding boxx
			BoundingBoxUV boundBox = GetBoundingBox();
			UV maxPoint = boundBox.Max;
			UV minPoint = boundBox.Min;

            // The integer pixel size divided by the double model extent gives pixels per model
            // unit. A zero extent on one axis gives infinity for that axis, so the other axis
            // decides.
            var widthScale = rectangle.Width / (maxPoint.U - minPoint.U);
            var heightScale = rectangle.Height / (maxPoint.V - minPoint.V);
            //缩放最小比例,保证线条在屏幕中可见
            double minScale = widthScale <= heightScale ? widthScale : heightScale;

            //根据缩放比例缩放图元
            Transform tm1 = Transform.Identity;
            // Example: a 400×300 target and a box 100 wide by 50 high give widthScale 4 and
            // heightScale 6. minScale 4 makes the drawing 400×200, which fills the width and fits
            // the height.
            tm1 = tm1.ScaleBasis(minScale);

            // Translation to the box center; its inverse in the product below brings that center
            // to the origin. The drawing therefore comes out centered on (0,0), and the Graphics
            // transform places it in the control.
            Transform tm2 = RevitVersionFuncs.CreateTranslation(new XYZ((minPoint.U + maxPoint.U) / 2.0, (minPoint.V + maxPoint.V) / 2.0, 0));

            //合并变换矩阵
            Transform matrix = Transform.Identity
                .Multiply(tm0.Inverse)
                .Multiply(tm1)
                .Multiply(tm2.Inverse);

            return matrix;
        }

		/// <summary>
		/// 获得所有CurveInfo的外框
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected BoundingBoxUV GetBoundingBox()
		{
			// Stays null if no curve is a Line or Arc and there are no text notes. Otherwise the
			// first shape found seeds the box and later shapes are merged into it.
			BoundingBoxUV boundBox = null;

			#region curves
			foreach (CurveInfo item in m_Curves)
			{
				if (item.CurveObj is Line line1)
				{
					if (null == boundBox)
					{
						boundBox = Geometry.CalculateBoundingBox2D(line1);
						continue;
					}
					BoundingBoxUV boundBox2 = Geometry.CalculateBoundingBox2D(line1);
					boundBox = Geometry.BoundingBoxesMerge(boundBox, boundBox2);
					continue;
				}

				if (item.CurveObj is Arc arc)
				{
					if (null == boundBox)
					{
						boundBox = Geometry.CalculateBoundingBox2D(arc);
						continue;
					}
					BoundingBoxUV boundBox2 = Geometry.CalculateBoundingBox2D(arc);
					boundBox = Geometry.BoundingBoxesMerge(boundBox, boundBox2);
					continue;
				}

			}

			#endregion


			#region textNotes

			foreach (TextNoteInfo item in m_TextNotes)
			{
                // These are half extents along X and Y. The note box's top-left to bottom-right
                // diagonal is made into a Line so it can pass through the same 2D bounding-box
                // helper as the curves.
                XYZ pointW = XYZ.BasisX * item.m_BoundingBoxWidth / 2;
                XYZ pointH = XYZ.BasisY * item.m_BoundingBoxHeight / 2;

                XYZ textCenter = item.m_Center;

                XYZ startPoint = textCenter + pointH - pointW;
                XYZ endPoint = textCenter - pointH + pointW;

                Line line = Line.CreateBound(startPoint, endPoint);

                if (null == boundBox)
                {
                    boundBox = Geometry.CalculateBoundingBox2D(line);
                    continue;
                }

                BoundingBoxUV boundBox2 = Geometry.CalculateBoundingBox2D(line);
                boundBox = Geometry.BoundingBoxesMerge(boundBox, boundBox2);
            }
			#endregion


			return boundBox;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void DrawLine(Pen pen, Line line, Transform trans)
		{
			XYZ startPoint = RevitDocumentExtension.GetHYEndPoint(line, 0);
			XYZ endPoint = RevitDocumentExtension.GetHYEndPoint(line, 1);
			startPoint = Geometry.TransformPoint(startPoint, trans);
			endPoint = Geometry.TransformPoint(endPoint, trans);

			System.Drawing.PointF startPointF = new System.Drawing.PointF((float)startPoint.X, (float)startPoint.Y);
			System.Drawing.PointF endPointF = new System.Drawing.PointF((float)endPoint.X, (float)endPoint.Y);

			this.m_Graphics.DrawLine(pen, startPointF, endPointF);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void DrawArc(Pen pen, Arc arc, Transform trans)
		{
			XYZ startPoint = RevitDocumentExtension.GetHYEndPoint(arc, 0);
			XYZ endPoint = RevitDocumentExtension.GetHYEndPoint(arc, 1);
			XYZ arcCenter = arc.Center;

			// The model radius times the transform's scale gives the radius in drawing units. The
			// center is transformed separately below.
			float arcRadius = (float)(arc.Radius * trans.Scale);
			XYZ arcNormal = arc.Normal;

			#region 得到圆弧的两个角度

			double startAngle = 0;
			double endAngle = 0;
			Geometry.GetArcAngles(arc, ref startAngle, ref endAngle);

			// Negating Y mirrors every angle θ to 2π − θ and reverses the direction of travel. The
			// mirrored start therefore comes from the end angle, and the mirrored end from the
			// start angle.
			float refStartAngle = (float)Math.PI * 2 - (float)endAngle;
			float refEndAngle = (float)Math.PI * 2 - (float)startAngle;


			// Keeps the sweep positive across the 0/2π seam. Example: start 0 and end π/2 give
			// refStart 3π/2 and refEnd 2π, a sweep of π/2, which becomes a 270° start and a 90°
			// sweep.
			if (refStartAngle > refEndAngle)
			{
				refEndAngle += (float)Math.PI * 2;
			}

			float refAngel = refEndAngle - refStartAngle;
            
            #region 弧度转角度

            refStartAngle = (float)refStartAngle * 180 / (float)Math.PI;
			refAngel = (float)refAngel * 180 / (float)Math.PI;
            #endregion

            #endregion

            XYZ refArcCenter = Geometry.TransformPoint(arcCenter, trans);

			// Graphics.DrawArc takes the bounding square of the whole circle, so its top-left
			// corner is the transformed center minus the radius on both axes.
			float X = (float)(refArcCenter.X - arcRadius);
			float Y = (float)(refArcCenter.Y - arcRadius);
			float width = arcRadius * 2;

			this.m_Graphics.DrawArc(pen, X, Y, width, width, refStartAngle, refAngel);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void DrawText(TextNoteInfo textNoteInfo, Transform trans)
		{
			// Empty text draws nothing, not even its white background.
			if (textNoteInfo.m_Text.CompareTo("") == 0)
			{
				return;
			}

			float textHeight = (float)(textNoteInfo.m_Height * trans.Scale);
			Font font = new Font(TextFontName, textHeight);
			SolidBrush brush = new SolidBrush(PenColorToColor(textNoteInfo.m_Color));

			XYZ newTextCenter = Geometry.TransformPoint(textNoteInfo.m_Center, trans);

			var widthtScale = textNoteInfo.m_BoundingBoxWidth * trans.Scale;
			var heightScale = textNoteInfo.m_BoundingBoxHeight * trans.Scale;

            // The rectangle is centered on the transformed note center, with the note's box size
            // scaled to drawing units; each value is truncated to int.
            double rectangleX = newTextCenter.X - widthtScale / 2.0;
            double rectangleY = newTextCenter.Y - heightScale / 2.0;
            var rectangle = new System.Drawing.Rectangle((int)rectangleX, (int)rectangleY, (int)widthtScale, (int)heightScale);
            var stringFormat = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };

            // A white ellipse inscribed in the rectangle is filled first to hide the lines behind
            // the label. The text is then centered in the same rectangle on both axes.
            this.m_Graphics.FillEllipse(Brushes.White, rectangle);
            this.m_Graphics.DrawString(textNoteInfo.m_Text, font, brush, rectangle, stringFormat);
        }
	}
}
