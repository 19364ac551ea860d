/*
 * Carries one curve endpoint through the sort in CurveChainBuilder: the curve it belongs to, the
 * endpoint itself, and its parameter on the base curve, which is the sort key.
 */
using Autodesk.Revit.DB;

namespace CurveEndpoints
{
    /// <summary>
    /// 反馈信息封装
    /// </summary>
    internal class EndpointInfo
    {
        private Curve m_Curve;   //当前Curve
        private XYZ m_Point;		//当前点
        /// <summary>
        /// Parameter of this point projected onto the base curve; CurveChainBuilder orders
        /// endpoints by it.
        /// </summary>
        private double m_Double;	//映射用的值

        internal Curve GetCurve()
        {
            return m_Curve;
        }
        internal void SetCurve(Curve curve)
        {
            m_Curve = curve;
        }
        internal XYZ GetPoint()
        {
            return m_Point;
        }
        internal void SetPoint(XYZ point)
        {
            m_Point = point;
        }
        internal double GetParameterValue()
        {
            return m_Double;
        }
        internal void SetParameterValue(double value)
        {
            m_Double = value;
        }

        internal EndpointInfo(double outputDouble, Curve outputCurve,XYZ outputPoint)
        {
            SetParameterValue(outputDouble);
            SetPoint(outputPoint);
            SetCurve(outputCurve);
        }
    }
}
