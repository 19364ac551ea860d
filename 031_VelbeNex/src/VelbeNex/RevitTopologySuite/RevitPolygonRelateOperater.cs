using Autodesk.Revit.DB;
using ZalreNor.Geometry;
using PolygonConversion;

using ZalreNor.TopologySuite;

namespace VelbeNex.RevitTopologySuite
{
    /// <summary>
    /// 曲线多边形关系运算类
    /// </summary>
    public class RevitPolygonRelateOperater
    {
        /// <summary>
        /// 尝试获取两个多边形之间存在的拓扑关系
        /// </summary>
        public bool TryGetPolygonRelate(RevitPolygonDataBean inputOne,RevitPolygonDataBean inputTwo,out TopologyRelateKindEnum relateResult)
        {
            // Disjoint is only a default for the out parameter; it carries no meaning when
            // false is returned.
            relateResult = TopologyRelateKindEnum.Disjoint;
            //解析并转换数据:
            HYPolygon polygonOne = null, polygonTwo = null;
            // Each bean is converted at its own precision degree, so the two polygons may be
            // rounded differently.
            if (!PolygonConverter.ToPolygon(inputOne, out polygonOne, inputOne.GetPrecisionDegree())
                || !PolygonConverter.ToPolygon(inputTwo, out polygonTwo, inputTwo.GetPrecisionDegree()))
            {
                return false;
            }
            //调用:
            return new HYPolygonRelateOperater().TryGetGeometryRelate(polygonOne, polygonTwo, out relateResult);
        }
    }
}
