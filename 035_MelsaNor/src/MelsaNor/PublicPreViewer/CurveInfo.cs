/*
 * Bundles one Revit curve with the color, dash style and line width used to draw it in the
 * preview. Fields are set only by the constructors and read through getters, so a value is fixed
 * once built. DrawingPlotter reads the getters to build a Pen, and Previewer rebuilds each entry
 * with the three-argument constructor to rescale widths.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using NorvaDor;

namespace MelsaNor.PublicPreViewer
{
	public struct CurveInfo
	{
		private Curve m_Curve;

		private PenColor m_Color;

		private DashStyle m_DashStyle;

		private float m_LineWidth;

		public Curve CurveObj
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_Curve;
			}
		}

		public PenColor Color
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_Color;
			}
		}

		public DashStyle CurveDashStyle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_DashStyle;
			}
		}

		public float LineWidth
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return m_LineWidth;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveInfo(CurveInfo rhs)
		{
			m_Curve = rhs.CurveObj;
			m_Color = rhs.Color;
			m_DashStyle = rhs.m_DashStyle;
			m_LineWidth = rhs.m_LineWidth;
		}

		/// <summary>
		/// This overload takes no dash style, so every value it builds is Solid. The preview's
		/// paint step relies on this to drop custom dashes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveInfo(Curve curve, PenColor color, float lineWidth)
		{
			m_Curve = curve;
			m_Color = color;
			m_DashStyle = DashStyle.Solid;
			m_LineWidth = lineWidth;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveInfo(Curve curve, PenColor color, DashStyle dashStyle, float lineWidth)
		{
			m_Curve = curve;
			m_Color = color;
			m_DashStyle = dashStyle;
			m_LineWidth = lineWidth;
		}

		/// <summary>
		/// 直线变换
		/// </summary>
		/// <param name="matrix"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveInfo LineTransformTo(Transform matrix)
		{
			//点变换
			XYZ startPoint = m_Curve.GetEndPoint(0);
			// Only the two end points are transformed, so the result is always a straight segment
			// between them, even if the stored curve was an arc.
			XYZ endPoint = m_Curve.GetEndPoint(1);
			startPoint = Geometry.TransformPoint(startPoint, matrix);
			endPoint = Geometry.TransformPoint(endPoint, matrix);

			Curve curve = null;
			try
			{
				curve = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(startPoint, endPoint);

				return new CurveInfo(curve, m_Color, m_DashStyle, m_LineWidth);
			}
			catch (Exception)
			{

				// Reached when HYGetBound throws, in which case curve is still null.
				// DrawingPlotter.Draw skips entries whose curve is null.
				return new CurveInfo(curve, m_Color, m_DashStyle, m_LineWidth);
			}

		}
	}
}
