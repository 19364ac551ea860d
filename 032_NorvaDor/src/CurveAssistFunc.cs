using Autodesk.Revit.DB;

namespace Assist
{
    /// <summary>
    /// Curve helpers of the Assist namespace, for the callers of 032_NorvaDor.
    /// </summary>
    public static partial class CurveAssistFunc
    {
        /// <summary>
        /// Two lines are parallel when their directions are (anti)parallel; two arcs when they
        /// share their centre and their normals are parallel. Other pairs are not parallel.
        /// </summary>
        public static bool IsParallel(Curve curve1, Curve curve2)
        {
            if (curve1 is Line line1 && curve2 is Line line2)
            {
                return line1.Direction.CrossProduct(line2.Direction).GetLength() < 1E-06;
            }
            if (curve1 is Arc arc1 && curve2 is Arc arc2)
            {
                return arc1.Center.IsAlmostEqualTo(arc2.Center) && arc1.Normal.CrossProduct(arc2.Normal).GetLength() < 1E-06;
            }
            return false;
        }
    }
}
