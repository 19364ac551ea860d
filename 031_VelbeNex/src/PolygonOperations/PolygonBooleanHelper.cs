/*
 * Runs polygon relate and boolean operations on RevitPolygonDataBean values after rebuilding each
 * operand through MoveToElevation with a target of 0. Intersect and Subtract both go through
 * GetBooleanResult. GetBooleanResult first asks IsRelated, and returns an empty list when the pair
 * is disjoint or its relation can't be determined.
 */
using Autodesk.Revit.DB;
using ZalreNor.TopologySuite;
using VelbeNex.CurveUtility;
using VelbeNex.RevitTopologySuite;
using System.Collections.Generic;

namespace PolygonOperations
{
    /// <summary>
    /// RevitPolygonDataBean opration
    /// </summary>
    internal static class PolygonBooleanHelper
    {
        #region Fields
        /// <summary>
        /// Because the class is static, both operator instances are shared by every call.
        /// </summary>
        private static RevitPolygonRelateOperater RelateOperater = 
            new RevitPolygonRelateOperater();
        private static RevitPolygonBooleanOperater BooleanOperater = 
            new RevitPolygonBooleanOperater();
        #endregion
        #region Private Methods
        /// <summary>
        /// A failed relate call counts as unrelated, the same as Disjoint. Only the local
        /// parameters are reassigned, so the caller's polygons are not replaced.
        /// </summary>
        internal static bool IsRelated(RevitPolygonDataBean a, RevitPolygonDataBean b)
        {
            a = MoveToElevation(a, 0);
            b = MoveToElevation(b, 0);
            TopologyRelateKindEnum c;
            return RelateOperater.TryGetPolygonRelate(a, b, out c) &&
                    c != TopologyRelateKindEnum.Disjoint;
        }
        #endregion
        #region Internal Methods
        internal static List<RevitPolygonDataBean> Intersect
            (RevitPolygonDataBean a, RevitPolygonDataBean b) => 
            GetBooleanResult(a, b, BooleanOperatorKindEnum.Intersection);

        internal static List<RevitPolygonDataBean> Subtract
            (RevitPolygonDataBean a, RevitPolygonDataBean b) => 
            GetBooleanResult(a, b, BooleanOperatorKindEnum.Difference);

        private static List<RevitPolygonDataBean> GetBooleanResult(RevitPolygonDataBean a, RevitPolygonDataBean b, BooleanOperatorKindEnum e)
        {
            // This empty list is what an unrelated pair gets; the out argument below replaces it
            // otherwise.
            List<RevitPolygonDataBean> _ = new List<RevitPolygonDataBean>();
            BooleanOperatorKindEnum c = e;
            if (!IsRelated(a, b)) return _;

            a = MoveToElevation(a, 0);
            b = MoveToElevation(b, 0);
            // IsRelated worked on its own rebuilt copies, so the operands are rebuilt again here.
            // On failure a null out value becomes an empty list, and a non-null value is returned
            // as it is.
            if (!BooleanOperater
                .TryGetBooleanResult(a, b, c, out _))
            {
                _ = _ == null ? new List<RevitPolygonDataBean>() : _;
            }

            return _;
        }

        /// <summary>
        /// Builds a new polygon rather than changing a: the shell and every hole loop are rebuilt
        /// curve by curve through TransformCurveAtZAixs with b. When a has no hole list, the result
        /// gets an empty hole list rather than null.
        /// </summary>
        internal static RevitPolygonDataBean MoveToElevation(RevitPolygonDataBean a, double b)
        {
            List<Curve> tempcurves = new List<Curve>();
            foreach (Curve eachitem in a.ShellCurveLoop)
            {
                tempcurves.Add(CurveUtilityMethod
                    .TransformCurveAtZAixs
                    (eachitem, b, true));
            }

            CurveLoop posen = CurveLoop.Create(tempcurves);

            List<CurveLoop> holeCurves = new List<CurveLoop>();
            if (a.LstlstHolesCurves != null)
            {
                foreach (List<Curve> eachitem in a.LstlstHolesCurves)
                {
                    List<Curve> temHoleCurve = new List<Curve>();
                    foreach (Curve eachitemhole in eachitem)
                    {
                        temHoleCurve.Add(CurveUtilityMethod.TransformCurveAtZAixs(eachitemhole, b, true));
                    }

                    CurveLoop itemhole = CurveLoop.Create(temHoleCurve);
                    holeCurves.Add(itemhole);
                }
            }

            return new RevitPolygonDataBean(posen, holeCurves, 3);
        }
        #endregion
    }
}
