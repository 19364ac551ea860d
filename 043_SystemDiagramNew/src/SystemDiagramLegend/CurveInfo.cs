/*
 * Pairs one edge with the pen colour, dash style and width used to draw it, and can move that
 * edge's endpoints through a Revit Transform. The edge is a reference type held by reference, so
 * copies of the struct share it and all see a transform applied through any of them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Autodesk.Revit.DB;

namespace SystemDiagramNew.SystemDiagramLegend
{
   public struct CurveInfo
    {
        public CurveInfo(CurveInfo rhs)
        {
            m_CurveObj = rhs.CurveObj;
            m_Color = rhs.Color;
            m_DashStyle = rhs.m_DashStyle;
            m_LineWidth = rhs.m_LineWidth;
        }
        /// <summary>
        /// The three-argument form always draws solid; use the four-argument overload for any other
        /// dash style.
        /// </summary>
        public CurveInfo(TypeDefinition.EdgeInfo curve, PenColor color, float lineWidth)
        {
            m_CurveObj = curve;
            m_Color = color;
            m_DashStyle = DashStyle.Solid;
            m_LineWidth = lineWidth;
        }
        public CurveInfo(TypeDefinition.EdgeInfo curve, PenColor color, DashStyle dashStyle, float lineWidth)
        {
            m_CurveObj = curve;
            m_Color = color;
            m_DashStyle = dashStyle;
            m_LineWidth = lineWidth;
        }

        public TypeDefinition.EdgeInfo CurveObj
        {
            get
            {
                return this.m_CurveObj;
            }
        }

        public PenColor Color
        {
            get
            {
                return this.m_Color;
            }
        }
        public DashStyle PenDashStyle
        {
            get
            {
                return this.m_DashStyle;
            }
            // Being a struct, this changes only the instance it is called on, not the value stored
            // in a collection it was read from.
            set
            {
                this.m_DashStyle = value;
            }
        }
        public float LineWidth
        {
            get
            {
                return this.m_LineWidth;
            }
        }

        /// <summary>
        /// True for default(CurveInfo), whose edge is null; check it before ScalingTransformation,
        /// which throws on a null edge.
        /// </summary>
        public bool IsNull()
        {
            if(m_CurveObj == null)
                return true;
            return false;
        }

        //变换
        public void ScalingTransformation(Transform transform)
        {
            // Both endpoints are mapped and written back into the shared edge; line width and dash
            // style keep their values.
            XYZ startPoint = TypeDefinition.Geometry.TransformPoint(m_CurveObj.StartPoint, transform);
            XYZ endPoint = TypeDefinition.Geometry.TransformPoint(m_CurveObj.EndPoint, transform);
            m_CurveObj.StartPoint = startPoint;
            m_CurveObj.EndPoint = endPoint;
        }


        private readonly TypeDefinition.EdgeInfo m_CurveObj;
        private readonly PenColor m_Color;//颜色
        private readonly float m_LineWidth;
        private DashStyle m_DashStyle;//线型
    }
}
