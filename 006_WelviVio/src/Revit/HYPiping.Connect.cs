using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// What the pipe joins ask of a run: projections, the ends facing a point or another run,
    /// where two axes meet, whether runs line up, merging two runs into one, and its size and
    /// level. The same tests HYCableTray makes for trays.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>点在定位线上的投影（unBound 时投影到延长线上）</summary>
        public XYZ GetProjectPoint(XYZ point, bool unBound)
        {
            return GetProject(point, unBound);
        }

        /// <summary>点在无限延长的定位线上的投影</summary>
        public XYZ GetLineProject(XYZ point)
        {
            return GetProject(point, true);
        }

        /// <summary>距离点最近的 Connector</summary>
        public Connector GetNearConnectorToPoint(XYZ point)
        {
            return GetCloseConnector(point);
        }

        /// <summary>GlobalPoint 在定位线上的投影（两端之外的点落到最近的端点）</summary>
        public XYZ GetGlobalOnCenterLinePoint(XYZ gPoint)
        {
            return gPoint == null ? null : GetLocationCurve().Project(gPoint).XYZPoint;
        }

        /// <summary>点是否在两端之间的定位线上</summary>
        public bool IsPointOnPipingCurve(XYZ xyz)
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            return Math.Abs(xyz.DistanceTo(start) + xyz.DistanceTo(end) - start.DistanceTo(end)) < 0.0001;
        }

        /// <summary>另一段的两端是否都在本段的（无限）轴线上</summary>
        public bool IsPipingOnLine(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return IsPointOnAxis(other.StartConnector.Origin) && IsPointOnAxis(other.EndConnector.Origin);
        }

        private bool IsPointOnAxis(XYZ xyz)
        {
            return GetProject(xyz, true).DistanceTo(xyz) < 0.0001;
        }

        /// <summary>在 XY 平面上的投影是否平行</summary>
        public bool IsXYParallel(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            XYZ vector1 = new XYZ(m_ConnectorEnd.Origin.X - m_ConnectorStart.Origin.X, m_ConnectorEnd.Origin.Y - m_ConnectorStart.Origin.Y, 0);
            XYZ vector2 = new XYZ(other.EndConnector.Origin.X - other.StartConnector.Origin.X, other.EndConnector.Origin.Y - other.StartConnector.Origin.Y, 0);
            double angle = vector1.AngleTo(vector2);
            return Math.Abs(angle - Math.PI) < 0.0001 || angle < 0.0001;
        }

        /// <summary>是否竖直（沿 Z 轴）</summary>
        public bool IsZAxis()
        {
            XYZ direction = (m_ConnectorStart.Origin - m_ConnectorEnd.Origin).Normalize();
            return direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.IsAlmostEqualTo(-XYZ.BasisZ);
        }

        /// <summary>是否矩形截面</summary>
        public bool IsRect()
        {
            return m_ConnectorStart.Connector.Shape == ConnectorProfileType.Rectangular;
        }

        /// <summary>宽度，圆管为直径</summary>
        public double GetWeightOrDiameter()
        {
            return IsRound() ? m_piping.Diameter : m_piping.Width;
        }

        /// <summary>高度，圆管为直径</summary>
        public double GetHeightOrDiameter()
        {
            return IsRound() ? m_piping.Diameter : m_piping.Height;
        }

        private bool IsRound()
        {
            return m_ConnectorStart.Connector.Shape == ConnectorProfileType.Round;
        }

        /// <summary>设置直径（毫米）</summary>
        public void SetDiameter(double diameterMM)
        {
            m_piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(diameterMM / 304.8);
        }

        /// <summary>设置参照标高</summary>
        public void SetLevel(ElementId levelId)
        {
            m_piping.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM).Set(levelId);
        }

        /// <summary>两轴线（无限延长）的交点，不相交为 null</summary>
        public XYZ IntersectionPoint(T otherPiping)
        {
            Line line1 = Line.CreateBound(m_ConnectorStart.Origin, m_ConnectorEnd.Origin);
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            Line line2 = Line.CreateBound(other.StartConnector.Origin, other.EndConnector.Origin);
            line1.MakeUnbound();
            line2.MakeUnbound();
            IntersectionResultArray results;
            if (line1.Intersect(line2, out results) != SetComparisonResult.Disjoint && results != null && !results.IsEmpty)
            {
                return results.get_Item(0).XYZPoint;
            }
            return null;
        }

        /// <summary>
        /// 两轴线的交点，允许两轴线相距不超过 dev（异面时取本段轴线上离另一段最近的点）
        /// </summary>
        public XYZ IntersectionPoint(T otherPiping, double dev)
        {
            XYZ result = IntersectionPoint(otherPiping);
            if (result != null)
            {
                return result;
            }
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            XYZ p1 = m_ConnectorStart.Origin, d1 = (m_ConnectorEnd.Origin - p1).Normalize();
            XYZ p2 = other.StartConnector.Origin, d2 = (other.EndConnector.Origin - p2).Normalize();
            XYZ n = d1.CrossProduct(d2);
            if (n.GetLength() < 0.0001)
            {
                return null;
            }
            XYZ w = p2 - p1;
            double t1 = w.CrossProduct(d2).DotProduct(n) / n.DotProduct(n);
            double t2 = w.CrossProduct(d1).DotProduct(n) / n.DotProduct(n);
            XYZ q1 = p1 + d1 * t1;
            XYZ q2 = p2 + d2 * t2;
            return q1.DistanceTo(q2) <= dev ? q1 : null;
        }

        /// <summary>
        /// 另一段两端的投影落在本段轴线的同一点时（两段异面垂直），返回该点；否则返回 null
        /// </summary>
        public XYZ GetDefPlaneInterPoint(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            XYZ projectStart = GetProject(other.StartConnector.Origin, true);
            XYZ projectEnd = GetProject(other.EndConnector.Origin, true);
            if (projectStart.IsAlmostEqualTo(projectEnd) && !IsParallel(otherPiping))
            {
                return projectStart;
            }
            return null;
        }

        /// <summary>
        /// 交点所在一侧要连接的 Connector：在延长线上取近端；在管段上取远离选取点的一端（没有选取点时取近端）；
        /// 都不在时为 null
        /// </summary>
        public Connector GetAppropriateConnector(XYZ point)
        {
            if (IsPointOnPipingCurveExtension(point))
            {
                return GetCloseConnector(point);
            }
            if (IsPointOnPipingCurve(point))
            {
                if (m_selectedPoint != null)
                {
                    double disStart = Math.Abs(m_selectedPoint.DistanceTo(point) + m_selectedPoint.DistanceTo(m_ConnectorStart.Origin) - point.DistanceTo(m_ConnectorStart.Origin));
                    double disEnd = Math.Abs(m_selectedPoint.DistanceTo(point) + m_selectedPoint.DistanceTo(m_ConnectorEnd.Origin) - point.DistanceTo(m_ConnectorEnd.Origin));
                    return disStart > disEnd ? m_ConnectorStart.Connector : m_ConnectorEnd.Connector;
                }
                return GetCloseConnector(point);
            }
            return null;
        }

        /// <summary>两段相对的两端，[本段, 另一段]</summary>
        public IList<Connector> GetAppropriateConnector(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            HYPipingConnector otherEnd = m_ConnectorStart.Origin.DistanceTo(other.StartConnector.Origin) < m_ConnectorStart.Origin.DistanceTo(other.EndConnector.Origin)
                ? other.StartConnector : other.EndConnector;
            HYPipingConnector thisEnd = m_ConnectorStart.Origin.DistanceTo(otherEnd.Origin) < m_ConnectorEnd.Origin.DistanceTo(otherEnd.Origin)
                ? m_ConnectorStart : m_ConnectorEnd;
            return new List<Connector> { thisEnd.Connector, otherEnd.Connector };
        }

        /// <summary>把管段改为 from 到 to 的直线，返回本段</summary>
        public T Extend(XYZ from, XYZ to)
        {
            (m_piping.Location as LocationCurve).Curve = Line.CreateBound(from, to);
            m_piping.Document.Regenerate();
            Init(m_piping);
            return m_piping;
        }

        /// <summary>
        /// 合并同一直线上的两段：本段伸到两段最远的两端，另一段删除，外端原有的连接重新接上。
        /// 相对的两端已有连接时拒绝合并。
        /// </summary>
        public bool Combine(T otherPiping)
        {
            IList<Connector> facing = GetAppropriateConnector(otherPiping);
            if (facing[0].IsConnected || facing[1].IsConnected)
            {
                throw new Exception("管道需要先删除管件，然后再进行合并");
            }
            Document document = m_piping.Document;
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            Connector farThis = facing[0] == m_ConnectorStart.Connector ? m_ConnectorEnd.Connector : m_ConnectorStart.Connector;
            Connector farOther = facing[1] == other.StartConnector.Connector ? other.EndConnector.Connector : other.StartConnector.Connector;
            List<Connector> partners = new List<Connector>();
            foreach (Connector end in new[] { farThis, farOther })
            {
                foreach (Connector partner in end.AllRefs)
                {
                    if (partner.Owner.Id != end.Owner.Id && partner.ConnectorType == ConnectorType.End)
                    {
                        partners.Add(partner);
                        end.DisconnectFrom(partner);
                    }
                }
            }
            XYZ start = farThis.Origin;
            XYZ end2 = farOther.Origin;
            document.Delete(otherPiping.Id);
            (m_piping.Location as LocationCurve).Curve = Line.CreateBound(start, end2);
            document.Regenerate();
            Init(m_piping);
            foreach (Connector partner in partners)
            {
                GetCloseConnector(partner.Origin).ConnectTo(partner);
            }
            return true;
        }
    }
}
