/*
 * Holds a loop of edges with one fill colour, and can move every edge's endpoints through a Revit
 * Transform. The copy constructor shares the same list, so a transform applied through one copy
 * changes the edges seen by all.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace SystemDiagramNew.SystemDiagramLegend
{
   public struct FillRegion
    {
        public FillRegion(FillRegion rhs)
        {
            m_edgeLoop = rhs.m_edgeLoop;
            m_Color = rhs.Color;
        }
        public FillRegion(List<TypeDefinition.EdgeInfo> edgeLoop, PenColor color)
        {
            m_edgeLoop = edgeLoop;
            m_Color = color;
        }

        public List<TypeDefinition.EdgeInfo> EdgeLoop
        {
            get
            {
                return this.m_edgeLoop;
            }
        }
        public PenColor Color
        {
            get
            {
                return this.m_Color;
            }
        }

        /// <summary>
        /// True for default(FillRegion); foreach over the null loop in ScalingTransformation would
        /// throw, so test this first.
        /// </summary>
        public bool IsNull()
        {
            if(m_edgeLoop == null)
                return true;
            return false;
        }

        //变换
        public void ScalingTransformation(Transform transform)
        {
            // Edges are changed in place through their reference, since the loop variable itself
            // cannot be reassigned.
            foreach(TypeDefinition.EdgeInfo curveInfo in m_edgeLoop)
            {
                XYZ startPoint = TypeDefinition.Geometry.TransformPoint(curveInfo.StartPoint, transform);
                XYZ endPoint = TypeDefinition.Geometry.TransformPoint(curveInfo.EndPoint, transform);
                curveInfo.StartPoint = startPoint;
                curveInfo.EndPoint = endPoint;
            }
        }

        private readonly List<TypeDefinition.EdgeInfo> m_edgeLoop;
        private readonly PenColor m_Color;//颜色
    }
}
