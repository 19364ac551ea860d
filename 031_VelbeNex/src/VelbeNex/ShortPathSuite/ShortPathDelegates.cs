/*
 * Callbacks and a result code for a shortest-path search. One callback vets connecting midpoints,
 * one routes between two end points over the usable curves into a point list, and RouteResult
 * reports the outcome.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace VelbeNex.ShortPathSuite
{
    /// <summary> 判断连接线中点是否可用（例如是否在楼板范围内） </summary>
    public delegate bool MidPointUsefulDel(XYZ inputPoint);

    /// <summary> 两端点之间的最短路径计算方法 </summary>
    public delegate bool GenericShortWayCalculatDel<X>(X startPoint, X endPoint, List<Curve> lstAllCanGoCurve, out List<XYZ> ptsAll) where X : BaseEndPointPacker;

    /// <summary> 最短路径计算结果 </summary>
    public enum RouteResult
    {
        eOK,
        eInvalidVertex,
        eUnconnected
    }
}
