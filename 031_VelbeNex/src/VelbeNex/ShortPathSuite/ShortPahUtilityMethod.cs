/*
 * Finds where the perpendicular bisector of two points crosses a set of boundary curves. The
 * segment between the points gives a midpoint and a direction turned a quarter turn in plan. An
 * unbound line through the midpoint along that direction is intersected with each curve. Either
 * every intersection is returned, or only the closest one on each side of the midpoint.
 */
using Autodesk.Revit.DB;
using ZalreNor.Math;
using System.Collections.Generic;

namespace VelbeNex.ShortPathSuite
{
    /// <summary>
    /// 路径查找数学方法
    /// </summary>
    public class ShortPahUtilityMethod
    {
        /// <summary>
        /// 尝试计算中线垂足点
        /// </summary>
        public static bool TryCalCulateMidVerticalPoints(XYZ inputPointOne, XYZ inputPointTwo,List<Curve> inputBoundary,
            out List<XYZ> lstAppendPoints,bool ifOnlyFastest=true)
        {
            lstAppendPoints = new List<XYZ>();

            // Null or coincident points give no segment and so no bisector; the out list is left
            // empty.
            if(null==inputPointOne ||null==inputPointTwo ||inputPointOne.IsAlmostEqualTo(inputPointTwo))
            {
                return false;
            }

            Line line;
            try
            {
                line = Line.CreateBound(inputPointOne, inputPointTwo);
            }
            catch(Autodesk.Revit.Exceptions.ArgumentsInconsistentException)
            {
                return false;
            }

            XYZ mid = line.Evaluate(0.5, true);

            // Swaps X and Y and negates the new Y, so a direction of (1,0,0) becomes (0,-1,0),
            // perpendicular to the segment in the XY plane.
            XYZ newDirection = new XYZ(line.Direction.Y, -line.Direction.X, line.Direction.Z);
            Line unBoundLine = Line.CreateUnbound(mid, newDirection);

            // Reference parameter that sorts each intersection onto one side of the midpoint or
            // the other.
            double midParameter = unBoundLine.Project(mid).Parameter;

            XYZ oppositePoint = null;
            double dMinOppositeParameter = double.MaxValue;

            XYZ velinePoint = null;
            double dMaxVelineParameter = double.MinValue;

            foreach (Curve curve in inputBoundary)
            {
                XYZ intersectionPoint;
                if (CurveUtility.CurveUtilityMethod.TryGetIntersectionPoint(curve, unBoundLine, out intersectionPoint))
                {
                    // With ifOnlyFastest false, every intersection is kept in curve order with no
                    // side filtering.
                    if (!ifOnlyFastest)
                    {
                        lstAppendPoints.Add(intersectionPoint);
                        continue;
                    }

                    double intersectionParameter = unBoundLine.Project(intersectionPoint).Parameter;

                    // Keeps the smallest parameter above the midpoint, and the else branch keeps
                    // the largest below it. A hit whose parameter equals midParameter within
                    // tolerance falls into neither branch.
                    if (!MathUtility.Lessthan_Or_Equal(intersectionParameter, midParameter) &&
                        MathUtility.LessThan(intersectionParameter, dMinOppositeParameter))
                    {
                        dMinOppositeParameter = intersectionParameter;
                        oppositePoint = intersectionPoint;
                    }
                    else if (MathUtility.LessThan(intersectionParameter, midParameter) &&
                        !MathUtility.Lessthan_Or_Equal(intersectionParameter, dMaxVelineParameter))
                    {
                        dMaxVelineParameter = intersectionParameter;
                        velinePoint = intersectionPoint;
                    }
                }
            }

            // The point on the positive side is added first, then the point on the negative side.
            if(null!=oppositePoint)
            {
                lstAppendPoints.Add(oppositePoint);
            }
            if(null!=velinePoint)
            {
                lstAppendPoints.Add(velinePoint);
            }


            return lstAppendPoints.Count != 0;
        }


    }
}
