using Autodesk.Revit.DB;

namespace AlnoVia.Previewer
{
    /// <summary>
    /// A curve the previewer draws: its pen colour and width, and whether it scales with the view
    /// (FormPreviewer rebuilds the entry to change the width, so it is a value type).
    /// </summary>
    public struct FormCurveInfo
    {
        public FormCurveInfo(Curve curve, PenColor color, float lineWidth, bool scaled)
        {
            CurveObj = curve;
            Color = color;
            LineWidth = lineWidth;
            Scaled = scaled;
        }

        public Curve CurveObj { get; }
        public PenColor Color { get; }
        public float LineWidth { get; }
        public bool Scaled { get; }
    }

    /// <summary>
    /// A text the previewer draws: the text, its colour and height, and the centre and size of its box.
    /// </summary>
    public struct FormTextNoteInfo
    {
        public string m_Text;
        public PenColor m_Color;
        public double m_Height;
        public XYZ m_Center;
        public double m_BoundingBoxWidth;
        public double m_BoundingBoxHeight;

        public FormTextNoteInfo(string text, PenColor color, double height, XYZ center, double boundingBoxWidth, double boundingBoxHeight)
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
