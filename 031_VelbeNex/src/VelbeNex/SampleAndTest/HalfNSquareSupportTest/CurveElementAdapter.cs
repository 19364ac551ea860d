using Autodesk.Revit.DB;
using ZalreNor.AsyncUtility.AsyncSupport;

namespace VelbeNex.SampleAndTest.HalfNSquareSupportTest
{
    /// <summary> Adapters that let Revit elements take part in the pairwise (N×N/2) checks. </summary>
    internal static class AsyncElementHost
    {
        /// <summary>
        /// A model curve; its interaction with another curve is whether the two intersect, as in
        /// the sequential test.
        /// </summary>
        internal class CurveElementAdapter : IElement
        {
            private readonly ModelCurve m_curve;

            internal CurveElementAdapter(ModelCurve curve)
            {
                m_curve = curve;
            }

            public object Interactive(IElement anotherElement)
            {
                CurveElementAdapter another = anotherElement as CurveElementAdapter;
                if (another == null)
                {
                    return false;
                }
                IntersectionResultArray result = new IntersectionResultArray();
                m_curve.GeometryCurve.Intersect(another.m_curve.GeometryCurve, out result);
                return result != null && !result.IsEmpty;
            }
        }
    }
}
