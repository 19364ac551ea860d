/*
 * Holds the text, pen color, text height, center point and bounding-box width and height for one
 * text note; all fields are public, so callers may change them after construction.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace TableTools.Kits
{
    public struct TextNoteInfo
    {
        public string m_Text;
        public PenColor m_Color;
        public double m_Height;
        public XYZ m_Center;
        public double m_BoundingBoxWidth;
        public double m_BoundingBoxHeight;

        /// <summary>
        /// Field-by-field copy of another instance; the center XYZ and the string are references
        /// shared with the source, not duplicated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextNoteInfo(TextNoteInfo rhs)
        {
            m_Text = rhs.m_Text;
            m_Color = rhs.m_Color;
            m_Height = rhs.m_Height;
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
