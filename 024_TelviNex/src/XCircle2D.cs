/*
 * A 2D preview circle of Radius pixels around PointCenter, drawn as a 360° arc in its bounding
 * square; for example, center (10,10) with radius 5 gives rectangle (5,5,10,10).
 */
using System;
using System.Drawing;

namespace TelviNex
{
	/// <summary>
	/// 绘制圆形--2D
	/// </summary>
	public class XCircle2D : XDrawable2D, ICloneable
	{
		public Point PointCenter { get; set; }

		public int Radius { get; set; }

		public XCircle2D(Point ptCenter, int iRadius)
		{
			PointCenter = ptCenter;
			Radius = iRadius;
		}

		/// <summary>
		/// 绘制
		/// </summary>
		public override void Draw(XGraphics g)
		{
			try
			{
				RectangleF rect = new RectangleF(PointCenter.X - Radius, PointCenter.Y - Radius, 2 * Radius, 2 * Radius);
				g.m_graphics.DrawArc(g.m_pen, rect, 0f, 360f);
			}
			catch
			{
			}
		}

		public object Clone()
		{
			try
			{
				return new XCircle2D(PointCenter, Radius);
			}
			catch
			{
				return null;
			}
		}
	}
}
