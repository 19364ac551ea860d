/*
 * A 2D preview line segment between two pixel points. The default constructor puts both ends at
 * Point.Empty, (0,0). Draw swallows exceptions, and Clone copies both endpoints.
 */
using System;
using System.Drawing;

namespace TelviNex
{
	/// <summary>
	/// 绘制线--2D
	/// </summary>
	public class XLine2D : XDrawable2D, ICloneable
	{
		public Point PointStart { get; set; }

		public Point PointEnd { get; set; }

		public XLine2D()
		{
			PointStart = Point.Empty;
			PointEnd = Point.Empty;
		}

		public XLine2D(Point ptStart, Point ptEnd)
		{
			PointStart = ptStart;
			PointEnd = ptEnd;
		}

		/// <summary>
		/// 绘制
		/// </summary>
		public override void Draw(XGraphics g)
		{
			try
			{
				g.m_graphics.DrawLine(g.m_pen, PointStart, PointEnd);
			}
			catch
			{
			}
		}

		public object Clone()
		{
			try
			{
				return new XLine2D(PointStart, PointEnd);
			}
			catch
			{
				return null;
			}
		}
	}
}
