/*
 * A base for 2D preview shapes, with a no-op virtual Draw and a pixel distance truncated to int;
 * (0,0) to (1,1) gives 1.
 */
using System;
using System.Drawing;

namespace TelviNex
{
	/// <summary>
	/// 所有2维控制的基类,统一绘制函数
	/// </summary>
	public class XDrawable2D
	{
		/// <summary>
		/// 计算两点之间的距离（单位：像素）
		/// </summary>
		public static int GetDistance(Point pt1, Point pt2)
		{
			try
			{
				return (int)Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2.0) + Math.Pow(pt1.Y - pt2.Y, 2.0));
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// 绘图,使用XGraphics作为图形包装
		/// </summary>
		public virtual void Draw(XGraphics g)
		{
		}
	}
}
