/*
 * Bundles a Revit curve with the pen color and line width to draw it with, as a read-only value:
 * the fields are set only by the two constructors and exposed through getters.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace TableTools.Kits
{
    public struct CurveInfo
    {
        private Curve m_Curve;
        private PenColor m_Color;
        private float m_LineWidth;

        public Autodesk.Revit.DB.Curve CurveObj
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Curve; }
        }

        public PenColor Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Color; }
        }

        public float LineWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_LineWidth; }
        }

        /// <summary>
        /// Copies the three fields of another instance; the Curve is a Revit object reference, so
        /// both instances point to the same curve.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurveInfo( CurveInfo rhs )
        {
            m_Curve = rhs.CurveObj;
            m_Color = rhs.Color;
            m_LineWidth = rhs.m_LineWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurveInfo(Curve curve, PenColor color, float lineWidth)
        {
            m_Curve = curve;
            m_Color = color;
            m_LineWidth = lineWidth;
        }
    }
}
