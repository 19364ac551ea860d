using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Assist
{
    public static partial class CurveAssistFunc
    {
        /// <summary>
        /// The one curve two curves make when they continue each other: two lines on one line, or two arcs on one
        /// circle, that meet end to end. Null when they do not combine.
        /// </summary>
        public static Curve Combine2Curve(UIApplication uiApp, Curve curve1, Curve curve2)
        {
            XYZ shared = null, far1 = null, far2 = null;
            for (int i = 0; i < 2 && shared == null; i++)
            {
                for (int j = 0; j < 2 && shared == null; j++)
                {
                    if (curve1.GetEndPoint(i).IsAlmostEqualTo(curve2.GetEndPoint(j)))
                    {
                        shared = curve1.GetEndPoint(i);
                        far1 = curve1.GetEndPoint(1 - i);
                        far2 = curve2.GetEndPoint(1 - j);
                    }
                }
            }
            if (shared == null || far1.IsAlmostEqualTo(far2))
            {
                return null;
            }
            if (curve1 is Line line1 && curve2 is Line line2)
            {
                // On one line, and running on from each other rather than folding back.
                if (!line1.Direction.CrossProduct(line2.Direction).IsZeroLength()
                    || (far1 - shared).DotProduct(far2 - shared) > 0.0)
                {
                    return null;
                }
                return Line.CreateBound(far1, far2);
            }
            if (curve1 is Arc arc1 && curve2 is Arc arc2)
            {
                if (!arc1.Center.IsAlmostEqualTo(arc2.Center) || System.Math.Abs(arc1.Radius - arc2.Radius) > 1e-9
                    || !arc1.Normal.CrossProduct(arc2.Normal).IsZeroLength())
                {
                    return null;
                }
                return Arc.Create(far1, far2, shared);
            }
            return null;
        }
    }
}
