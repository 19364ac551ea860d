using System.Drawing;

namespace TelviNex
{
	/// <summary>
	/// XGraphics
	/// </summary>
	public class XGraphics
	{
		/// <summary>
		/// 图形对象
		/// </summary>
		public Graphics m_graphics;

		/// <summary>
		/// Pen
		/// </summary>
		public Pen m_pen;

		/// <summary>
		/// 构造函数
		/// </summary>
		public XGraphics(Graphics g, Pen pen)
		{
			// The graphics and pen are shared references; every 2D shape draws with this one pen.
			m_graphics = g;
			m_pen = pen;
		}
	}
}
