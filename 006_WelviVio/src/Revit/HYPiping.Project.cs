using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// Points on the run's location line: projections, the far end, and whether a point lies on
    /// the line beyond the run's two ends.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>
        /// 点在定位线上的投影（unBound 时投影到定位线的延长线上）
        /// </summary>
        public XYZ GetProject(XYZ point, bool unBound = false)
        {
            Curve curve = GetLocationCurve().Clone();
            return new HYCurve(curve).GetProject(point, unBound);
        }

        /// <summary>
        /// 返回距离点较远的端点
        /// </summary>
        public XYZ GetDistancePoint(XYZ point)
        {
            return GetDistanceConnector(point).Origin;
        }

        /// <summary>
        /// 点是否在定位线的延长线上（两端之外）
        /// </summary>
        public bool IsPointOnPipingCurveExtension(XYZ point)
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            double length = start.DistanceTo(end);
            return point.DistanceTo(start) + point.DistanceTo(end) > length + 0.0001;
        }
    }
}
