/*
 * Describes a text note by content, colour, height, centre point and bounding-box size, all as
 * public fields, and rescales them with a Revit Transform.
 */
using Autodesk.Revit.DB;

namespace SystemDiagramNew.SystemDiagramLegend
{
   public struct TextNoteInfo
   {
       public TextNoteInfo(TextNoteInfo rhs)
       {
           m_Text = rhs.m_Text;
           m_Color = rhs.m_Color;
           m_Height = rhs.m_Height;
           m_Center = rhs.m_Center;
           m_BoundingBoxWidth = rhs.m_BoundingBoxWidth;
           m_BoundingBoxHeight = rhs.m_BoundingBoxHeight;
       }
       public TextNoteInfo(string text, PenColor color, double height, XYZ center, double boundingBoxWidth, double boundingBoxHeight)
       {
           m_Text = text;
           m_Color = color;
           m_Height = height;
           m_Center = center;
           m_BoundingBoxWidth = boundingBoxWidth;
           m_BoundingBoxHeight = boundingBoxHeight;
       }


       //变换
       public void ScalingTransformation(Transform transform)
       {
           // Sizes multiply by transform.Scale, so scale 2 turns height 2.5 into 5, while the
           // centre is mapped as a point; called on a struct copy read from a collection, the
           // change is lost.
           m_Height = m_Height * transform.Scale;
           m_BoundingBoxWidth = m_BoundingBoxWidth * transform.Scale;
           m_BoundingBoxHeight = m_BoundingBoxHeight * transform.Scale;
           m_Center = TypeDefinition.Geometry.TransformPoint(m_Center, transform);
       }


       public double m_BoundingBoxHeight;
        public double m_BoundingBoxWidth;
        public XYZ m_Center;
        public PenColor m_Color;
        public double m_Height;
        public string m_Text;
   }
}
