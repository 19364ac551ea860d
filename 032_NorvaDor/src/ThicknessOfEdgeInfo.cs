/*
 * Pairs an edge with a wall thickness and derives the wall's two faces by offsetting the edge half
 * the thickness each way. The constructor hands the curve to EdgeInfo and sets only the thickness,
 * so Element, Curve and BIsSameNormal keep their defaults until assigned.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;


namespace NorvaDor
{
    //附带厚度的墙信息
    public class ThicknessOfEdgeInfo : EdgeInfo
    {
        private double m_Thickness;                       //厚度
        private bool m_BIsSameNormal;                     //曲线的normal是否同一
        private Element m_Element;                         //保存原始元素
        private Curve m_Curve;                             //元素的曲线
        public double Thickness { get { return m_Thickness; } set { m_Thickness = value; } }
        public bool BIsSameNormal { get { return m_BIsSameNormal; } set { m_BIsSameNormal = value; } }
        public Element Element { get { return m_Element; } set { m_Element = value; } }
        public Curve Curve { get { return m_Curve; } set { m_Curve = value; } }
        //构造函数
        public ThicknessOfEdgeInfo(Curve curve, double thickness) : base(curve)
        {
            m_Thickness = thickness;
        }

        //取双线
        public void GetDoubleLine(ref EdgeInfo negativeLine, ref EdgeInfo positiveLine)
        {
            if (IsArc == true)
            {
                bool bIf = true;
                // For an arc whose Normal is −Z, both offset signs flip. With thickness 0.2, such
                // an arc gets +0.1 for negativeLine and −0.1 for positiveLine, while lines and
                // other arcs get −0.1 and +0.1.
                if (Normal.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    bIf = false;
                }
                double moveDis = -1;
                if (bIf == true)
                {
                    moveDis = 1;
                }

                negativeLine = Offset(this, -m_Thickness / 2 * moveDis);
                positiveLine = Offset(this, m_Thickness / 2 * moveDis);
                return;
            }
            negativeLine = Offset(this, -m_Thickness / 2);
            positiveLine = Offset(this, m_Thickness / 2);
        }

    }
}
