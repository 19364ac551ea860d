/*
 * Reports the spatial relation between two HYPolygon objects, either as the raw DE-9IM matrix or
 * as one TopologyRelateKindEnum value. The enum overload gets the matrix from the matrix overload,
 * which converts both polygons to NTS and defers to the base-class RelateOp call. It then tests
 * that matrix against a fixed sequence of predicates.
 */
using System;
using GeometryBuilding;

using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries;

namespace ZalreNor.TopologySuite
{
    /// <summary>
    /// 判断面对象之间的拓扑关系（包括计算获取空间几何相交矩阵等）
    /// </summary>
    public class HYPolygonRelateOperater : BaseRelateOperater
    {



        public bool TryGetGeometryRelate(ZalreNor.Geometry.HYPolygon inputPolygonOne, ZalreNor.Geometry.HYPolygon inputPolygonTwo, out IntersectionMatrix relateResult)
        {
            relateResult = null;
            if (inputPolygonOne == null || inputPolygonTwo == null)
                return false;

            GeometryConverter convertHelper = GeometryConverter.GetInstance();
            Polygon polygon1, polygon2;
            if (!convertHelper.TryConvertPolygon(inputPolygonOne, out polygon1, true) ||
                !convertHelper.TryConvertPolygon(inputPolygonTwo, out polygon2, true))
                return false;

            // With NTS Polygon arguments this resolves to the protected base overload rather than
            // calling this method again.
            return TryGetGeometryRelate(polygon1, polygon2, out relateResult);

        }

        public bool TryGetGeometryRelate(ZalreNor.Geometry.HYPolygon inputPolygonOne, ZalreNor.Geometry.HYPolygon inputPolygonTwo, out TopologyRelateKindEnum relateResult)
        {
            // Disjoint is also the value left in the output when the method returns false, so
            // callers must check the return value before using it.
            relateResult = TopologyRelateKindEnum.Disjoint;
            IntersectionMatrix matrix = null;
            if (!TryGetGeometryRelate(inputPolygonOne, inputPolygonTwo, out matrix) || matrix == null)
                return false;
            try
            {
                // The order matters because the predicates overlap. Disjoint is tested first, and
                // two identical squares would also pass within and contains, so equality has to be
                // tested before those two. Two squares sharing only one edge have no interior in
                // common but touching boundaries, so they come out as Touches.
                if (matrix.IsDisjoint())
                {
                    relateResult = TopologyRelateKindEnum.Disjoint;
                }
                else if (matrix.IsTouches(Dimension.Curve, Dimension.Curve))
                {
                    relateResult = TopologyRelateKindEnum.Touches;
                }
                else if (matrix.IsEquals(Dimension.Curve, Dimension.Curve))
                {
                    relateResult = TopologyRelateKindEnum.Equal;
                }
                else if (matrix.IsWithin())
                {
                    relateResult = TopologyRelateKindEnum.Within;
                }
                else if (matrix.IsContains())
                {
                    relateResult = TopologyRelateKindEnum.Contains;
                }
                else if (matrix.IsOverlaps(Dimension.Surface, Dimension.Surface))
                {
                    relateResult = TopologyRelateKindEnum.Overlaps;
                }
                else
                {
                    relateResult = TopologyRelateKindEnum.Intersection;
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
