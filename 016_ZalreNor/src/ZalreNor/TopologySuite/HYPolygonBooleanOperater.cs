/*
 * Runs a boolean overlay between two HYPolygon objects. Both are converted to NTS polygons, the
 * base class computes the overlay, and the result is converted back into a list of HYPolygon. A
 * single Polygon result gives a one-item list, while a MultiPolygon is converted as a whole by
 * ShapeConverter.TryToPolygonList.
 */
using GeometryBuilding;
using GeometryConversion;
using NetTopologySuite.Geometries;
using System.Collections.Generic;

namespace ZalreNor.TopologySuite
{
    /// <summary>
    /// 提供HYPolygon之间的布尔运算（并、交、异或等等）
    /// </summary>
    public class HYPolygonBooleanOperater : BaseBooleanOperater
    {

        public bool TryGetOperateResult(ZalreNor.Geometry.HYPolygon inputPolygonOne,
            ZalreNor.Geometry.HYPolygon inputPolygonTwo,
            BooleanOperatorKindEnum useKind, out List<ZalreNor.Geometry.HYPolygon> creatResults)
        {
            // This stays null when conversion or the overlay fails; a failure later, while
            // converting the result back, can leave a non-null list instead.
            creatResults = null;

            GeometryConverter convertHelper = GeometryConverter.GetInstance();
            Polygon polygon1, polygon2;
            if (!convertHelper.TryConvertPolygon(inputPolygonOne, out polygon1, true) ||
                !convertHelper.TryConvertPolygon(inputPolygonTwo, out polygon2, true))
                return false;
            NetTopologySuite.Geometries.Geometry rawResult;
            // The four-argument call resolves to the protected base overload, since the NTS
            // polygons match its Geometry parameters.
            if (!TryGetOperateResult(polygon1, polygon2, useKind, out rawResult))
                return false;

            // Results of other kinds, such as an empty or mixed collection, are rejected rather
            // than partly converted; so is an empty result (an empty polygon from NTS 2).
            if (rawResult.IsEmpty || !(rawResult is Polygon) && 
                !(rawResult is MultiPolygon))
                return false;
            creatResults = new List<ZalreNor.Geometry.HYPolygon>();
            if (rawResult is Polygon)
            {
                ZalreNor.Geometry.HYPolygon tmpHyPolygon;
                if (!ShapeConverter.TryToShapePolygon((rawResult as Polygon), out tmpHyPolygon))
                    return false;
                creatResults.Add(tmpHyPolygon);
            }
            else if (!ShapeConverter.TryToPolygonList(rawResult as MultiPolygon, out creatResults))
            {
                return false;
            }
            return true;
        }
    }
}
