/*
 * A 2D preview arc in pixel coordinates, defined by start, end and a point on the arc. Draw asks
 * ArcGeometry for the bounding rectangle and angles, then draws with the shared pen. Exceptions
 * are swallowed, so a failed arc is simply not drawn. Clone copies the three points.
 */
using System;
using System.Drawing;
using ArcJigGeometry;

namespace TelviNex
{
	/// <summary>
	/// 绘制圆弧--2D
	/// </summary>
	public class XArc2D : XDrawable2D, ICloneable
	{
		/// <summary>
		/// 半径
		/// </summary>
		private int m_iRadius;

		public Point PointStart { get; set; }

		public Point PointEnd { get; set; }

		public Point PointOnArc { get; set; }

		public int Radius => m_iRadius;

		public XArc2D(Point ptStart, Point ptEnd, Point ptOnArc)
		{
			m_iRadius = 0;
			PointStart = ptStart;
			PointEnd = ptEnd;
			PointOnArc = ptOnArc;
		}

		/// <summary>
		/// 绘制
		/// </summary>
		public override void Draw(XGraphics g)
		{
			try
			{
				RectangleF rect = default(RectangleF);
				double startAngle = 0.0;
				double sweepAngle = 0.0;
				ArcGeometry.TryGetArcAngles(PointStart, PointEnd, PointOnArc, ref rect, ref startAngle, ref sweepAngle);
				g.m_graphics.DrawArc(g.m_pen, rect, (float)startAngle, (float)sweepAngle);
			}
			catch
			{
			}
		}

		public object Clone()
		{
			try
			{
				return new XArc2D(PointStart, PointEnd, PointOnArc);
			}
			catch
			{
				return null;
			}
		}
	}
}
