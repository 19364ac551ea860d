/*
 * Plain data for one text label in the preview: text, color, model font height, center point and
 * box size. DrawingPlotter uses the center and box size both for the overall bounds and for the
 * white backing ellipse, and it scales m_Height into the font size.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace MelsaNor.PublicPreViewer
{
	public struct TextNoteInfo
	{
		public string m_Text;

		public PenColor m_Color;

		public double m_Height;

        public XYZ m_Center;

        public double m_BoundingBoxWidth;

        public double m_BoundingBoxHeight;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TextNoteInfo(TextNoteInfo rhs)
		{
			m_Text = rhs.m_Text;
			m_Color = rhs.m_Color;
			m_Height = rhs.m_Height;
			// XYZ is a class, so the copy shares the same center object as rhs.
			m_Center = rhs.m_Center;
            m_BoundingBoxWidth = rhs.m_BoundingBoxWidth;
            m_BoundingBoxHeight = rhs.m_BoundingBoxHeight;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
        public TextNoteInfo(string text, PenColor color, double height, XYZ center, double boundingBoxWidth, double boundingBoxHeight)
		{
			m_Text = text;
			m_Color = color;
			m_Height = height;
			m_Center = center;
            m_BoundingBoxWidth = boundingBoxWidth;
            m_BoundingBoxHeight = boundingBoxHeight;
		}
	}
}
