using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// What the pipe joins (030, 040) ask of a piping, as 040's HYCableTray answers the same for
    /// cable trays: the end that suits a point or another run, whether points and runs lie on its
    /// line, where two runs meet, joining two runs into one, stretching an end, its size and
    /// system, and the fittings its type puts first.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>The point the piping was picked at (null when made without one).</summary>
        public XYZ GlobalPoint
        {
            get { return m_selectedPoint; }
            set { m_selectedPoint = value; }
        }

        /// <summary>0 level, 1 vertical (a riser), 2 sloped.</summary>
        public int PipingPositionType
        {
            get
            {
                XYZ vector = m_ConnectorEnd.Origin - m_ConnectorStart.Origin;
                if (Math.Abs(vector.Z) < 0.0001)
                {
                    return 0;
                }
                return Math.Abs(vector.X) < 0.0001 && Math.Abs(vector.Y) < 0.0001 ? 1 : 2;
            }
        }

        /// <summary>The end for a point: on the line beyond the run the nearer end; on the run the end away from
        /// GlobalPoint (the picked side is kept), or the nearer end when there is none; elsewhere null.</summary>
        public Connector GetAppropriateConnector(XYZ xyzIntersection)
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            if (IsPointOnPipingLine(xyzIntersection) && !IsPointOnPipingCurve(xyzIntersection))
            {
                return xyzIntersection.DistanceTo(start) < xyzIntersection.DistanceTo(end) ? m_ConnectorStart.Connector : m_ConnectorEnd.Connector;
            }
            if (IsPointOnPipingCurve(xyzIntersection))
            {
                if (m_selectedPoint != null)
                {
                    double disStart = Math.Abs(m_selectedPoint.DistanceTo(xyzIntersection) + m_selectedPoint.DistanceTo(start) - xyzIntersection.DistanceTo(start));
                    double disEnd = Math.Abs(m_selectedPoint.DistanceTo(xyzIntersection) + m_selectedPoint.DistanceTo(end) - xyzIntersection.DistanceTo(end));
                    return disStart > disEnd ? m_ConnectorStart.Connector : m_ConnectorEnd.Connector;
                }
                return xyzIntersection.DistanceTo(start) < xyzIntersection.DistanceTo(end) ? m_ConnectorStart.Connector : m_ConnectorEnd.Connector;
            }
            return null;
        }

        /// <summary>The facing ends of this run and another: [this, other].</summary>
        public IList<Connector> GetAppropriateConnector(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            HYPipingConnector otherEnd = m_ConnectorStart.Origin.DistanceTo(other.StartConnector.Origin) < m_ConnectorStart.Origin.DistanceTo(other.EndConnector.Origin) ? other.StartConnector : other.EndConnector;
            HYPipingConnector thisEnd = m_ConnectorStart.Origin.DistanceTo(otherEnd.Origin) < m_ConnectorEnd.Origin.DistanceTo(otherEnd.Origin) ? m_ConnectorStart : m_ConnectorEnd;
            return new List<Connector> { thisEnd.Connector, otherEnd.Connector };
        }

        /// <summary>The end nearest a point.</summary>
        public Connector GetNearConnectorToPoint(XYZ point)
        {
            return GetCloseConnector(point);
        }

        /// <summary>Whether the facing ends of two parallel runs are apart across the line (so an offset is needed).</summary>
        public bool IsTwoPipeNeedYZWConnect(T otherPiping, double dTol = 0.16404199475065617)
        {
            IList<Connector> connectors = GetAppropriateConnector(otherPiping);
            XYZ projectStart = GetProject(connectors[0].Origin, true);
            XYZ projectEnd = GetProject(connectors[1].Origin, true);
            return projectStart.DistanceTo(projectEnd) >= dTol;
        }

        /// <summary>Whether the point lies on the run between its ends.</summary>
        public bool IsPointOnPipingCurve(XYZ xyz, double tolerance = 0.0001)
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            return Math.Abs(xyz.DistanceTo(start) + xyz.DistanceTo(end) - start.DistanceTo(end)) < tolerance;
        }

        /// <summary>Whether the point lies on the run's line, on the run or beyond its ends.</summary>
        public bool IsPointOnPipingLine(XYZ xyz)
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            return Math.Abs(Math.Abs(xyz.DistanceTo(start) - xyz.DistanceTo(end)) - start.DistanceTo(end)) < 0.0001 || IsPointOnPipingCurve(xyz);
        }

        /// <summary>Whether both ends of the other run lie on this run's line.</summary>
        public bool IsPipingOnLine(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return IsPointOnPipingLine(other.StartConnector.Origin) && IsPointOnPipingLine(other.EndConnector.Origin);
        }

        /// <summary>Whether the two runs are parallel seen from above.</summary>
        public bool IsXYParallel(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            XYZ vector1 = new XYZ(m_ConnectorEnd.Origin.X - m_ConnectorStart.Origin.X, m_ConnectorEnd.Origin.Y - m_ConnectorStart.Origin.Y, 0);
            XYZ vector2 = new XYZ(other.EndConnector.Origin.X - other.StartConnector.Origin.X, other.EndConnector.Origin.Y - other.StartConnector.Origin.Y, 0);
            double angle = vector1.AngleTo(vector2);
            return !vector1.IsZeroLength() && !vector2.IsZeroLength() && (Math.Abs(angle - Math.PI) < 0.0001 || angle < 0.0001);
        }

        /// <summary>Where the two runs' lines meet (null when they don't).</summary>
        public XYZ IntersectionPoint(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return new ObmeMex(m_ConnectorStart.Origin, m_ConnectorEnd.Origin).IntersectionPoint(Line.CreateBound(other.StartConnector.Origin, other.EndConnector.Origin), true);
        }

        /// <summary>As IntersectionPoint, but lines passing within dev of each other meet at the foot on this run's line.</summary>
        public XYZ IntersectionPoint(T otherPiping, double dev)
        {
            XYZ result = IntersectionPoint(otherPiping);
            if (result == null && !IsParallel(otherPiping))
            {
                HYPiping<T> other = new HYPiping<T>(otherPiping);
                XYZ foot = BradaDor.GetDLineP(m_ConnectorStart.Origin, m_ConnectorEnd.Origin, other.StartConnector.Origin, other.EndConnector.Origin);
                XYZ otherFoot = BradaDor.GetDLineP(other.StartConnector.Origin, other.EndConnector.Origin, m_ConnectorStart.Origin, m_ConnectorEnd.Origin);
                if (foot != null && otherFoot != null && foot.DistanceTo(otherFoot) < dev)
                {
                    result = foot;
                }
            }
            return result;
        }

        public bool IsIntersection(T otherPiping)
        {
            return IntersectionPoint(otherPiping) != null;
        }

        /// <summary>For runs that don't meet: the foot on this run's line that both ends of the other (at right angles) project to; else null.</summary>
        public XYZ GetDefferentPlaneInstersection(T otherPiping)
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

        /// <summary>The distance between two parallel runs' lines (-1 when not parallel).</summary>
        public double GetDistance(T otherPiping)
        {
            if (!IsParallel(otherPiping))
            {
                return -1;
            }
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            Line line = Line.CreateBound(other.StartConnector.Origin, other.EndConnector.Origin);
            line.MakeUnbound();
            return line.Distance(m_ConnectorStart.Origin);
        }

        /// <summary>The shortest distance between the two runs' lines (-1 when parallel).</summary>
        public double GetDPPipeDistance(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            return new ObmeMex(m_ConnectorStart.Origin, m_ConnectorEnd.Origin).GetDPLineDistance(Line.CreateBound(other.StartConnector.Origin, other.EndConnector.Origin));
        }

        /// <summary>
        /// How two runs lie: 10 on one line; 11 parallel on one level or one line seen from above, 21 other
        /// parallel; lines that meet: 14 inside both runs, 13 inside one, 12 inside neither; runs at right
        /// angles on different levels: 24, 23, 22 alike; 0 none of these. "Inside" keeps a diameter off the ends.
        /// </summary>
        public int CheckPipingsPosition(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            double deviation = m_piping.Diameter;
            if (IsPipingOnLine(otherPiping))
            {
                return 10;
            }
            if (IsParallel(otherPiping))
            {
                bool level = Math.Abs(m_ConnectorStart.Origin.Z - m_ConnectorEnd.Origin.Z) < 0.0001 && Math.Abs(other.StartConnector.Origin.Z - other.EndConnector.Origin.Z) < 0.0001 && Math.Abs(m_ConnectorStart.Origin.Z - other.EndConnector.Origin.Z) < 0.0001;
                ObmeMex thisXY = GetXYProject();
                ObmeMex otherXY = other.GetXYProject();
                return level || (thisXY != null && otherXY != null && thisXY.IsLineOnLine(otherXY.Line)) ? 11 : 21;
            }
            XYZ intersection = IntersectionPoint(otherPiping);
            if (intersection != null)
            {
                int inside = (IsPointInside(intersection, deviation) ? 1 : 0) + (other.IsPointInside(intersection, deviation) ? 1 : 0);
                return 12 + inside;
            }
            XYZ thisFoot = GetDefferentPlaneInstersection(otherPiping);
            XYZ otherFoot = other.GetDefferentPlaneInstersection(m_piping);
            if (thisFoot != null && otherFoot != null)
            {
                int inside = (IsPointInside(thisFoot, deviation) ? 1 : 0) + (other.IsPointInside(otherFoot, deviation) ? 1 : 0);
                return 22 + inside;
            }
            return 0;
        }

        private bool IsPointInside(XYZ xyz, double deviation)
        {
            return IsPointOnPipingCurve(xyz) && xyz.DistanceTo(m_ConnectorStart.Origin) > deviation && xyz.DistanceTo(m_ConnectorEnd.Origin) > deviation;
        }

        private ObmeMex GetXYProject()
        {
            XYZ start = new XYZ(m_ConnectorStart.Origin.X, m_ConnectorStart.Origin.Y, 0);
            XYZ end = new XYZ(m_ConnectorEnd.Origin.X, m_ConnectorEnd.Origin.Y, 0);
            return start.IsAlmostEqualTo(end) ? null : new ObmeMex(start, end);
        }

        /// <summary>
        /// For two parallel runs on different levels: the free end of one and the point across from it on the
        /// other, where the first end, moved across by their distance seen from above, lands on the other run
        /// itself; empty when no free end does.
        /// </summary>
        public IList<XYZ> GetAppAndEndPoint(T otherPiping)
        {
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            foreach (HYPiping<T>[] pair in new[] { new[] { this, other }, new[] { other, this } })
            {
                foreach (HYPipingConnector end in new[] { pair[0].StartConnector, pair[0].EndConnector })
                {
                    if (end.Connector.IsConnected)
                    {
                        continue;
                    }
                    XYZ moved = end.Origin - pair[0].GetXYVector(pair[1].Piping) * pair[0].GetXYDistance(pair[1].Piping);
                    XYZ across = pair[1].GetProject(end.Origin);
                    if (across != null && new XYZ(moved.X, moved.Y, across.Z).IsAlmostEqualTo(across))
                    {
                        return new List<XYZ> { end.Origin, across };
                    }
                }
            }
            return new List<XYZ>();
        }

        /// <summary>The point's projection onto the run (onto its line with unBound).</summary>
        public XYZ GetProjectPoint(XYZ point, bool unBound = false)
        {
            return GetProject(point, unBound);
        }

        /// <summary>Sets the run's reference level.</summary>
        public void SetLevel(ElementId levelId)
        {
            m_piping.ReferenceLevel = m_piping.Document.GetElement(levelId) as Level;
        }

        /// <summary>The point's projection onto the run's line.</summary>
        public XYZ GetLineProject(XYZ point)
        {
            return GetProject(point, true);
        }

        /// <summary>The point on the centre line nearest the given point (null for null).</summary>
        public XYZ GetGlobalOnCenterLinePoint(XYZ gPoint)
        {
            return gPoint == null ? null : GetProject(gPoint, true);
        }

        /// <summary>The sum of the point's distances to the two ends.</summary>
        public double GetDistanceSumEnd(XYZ point)
        {
            return point.DistanceTo(m_ConnectorStart.Origin) + point.DistanceTo(m_ConnectorEnd.Origin);
        }

        /// <summary>The unit vector, seen from above, from the point across to the run's line (null when the point is on it).</summary>
        public XYZ GetXYVectorPointToPiping(XYZ point)
        {
            XYZ flat = new XYZ(point.X, point.Y, 0);
            XYZ start = new XYZ(m_ConnectorStart.Origin.X, m_ConnectorStart.Origin.Y, 0);
            XYZ end = new XYZ(m_ConnectorEnd.Origin.X, m_ConnectorEnd.Origin.Y, 0);
            if (start.IsAlmostEqualTo(end))
            {
                return flat.IsAlmostEqualTo(start) ? null : (start - flat).Normalize();
            }
            ObmeMex line = new ObmeMex(start, end);
            line.MakeUnBound();
            XYZ foot = line.GetProject(flat);
            return foot.IsAlmostEqualTo(flat) ? null : (foot - flat).Normalize();
        }

        /// <summary>The piping system type (pipes) or duct system type (ducts) the run belongs to.</summary>
        public ElementId GetSystemElementId()
        {
            BuiltInParameter parameter = m_piping is Pipe ? BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM : BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM;
            return m_piping.get_Parameter(parameter).AsElementId();
        }

        /// <summary>The system kinds of the run's start connector.</summary>
        public PipingSystemTypes GetConnectorPipingSystemType()
        {
            Connector connector = m_ConnectorStart.Connector;
            PipingSystemTypes result = new PipingSystemTypes();
            if (connector.Domain == Domain.DomainPiping)
            {
                result.pipeSystemType = connector.PipeSystemType;
            }
            else if (connector.Domain == Domain.DomainHvac)
            {
                result.ductSystemType = connector.DuctSystemType;
            }
            return result;
        }

        /// <summary>The outer diameter (feet): the pipe's outside size, or its diameter where it has none.</summary>
        public double GetOuterDiameter()
        {
            Parameter parameter = m_piping.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
            return parameter != null && parameter.AsDouble() > 0 ? parameter.AsDouble() : m_piping.Diameter;
        }

        /// <summary>Sets the diameter, given in millimetres.</summary>
        public void SetDiameter(double diameter)
        {
            BuiltInParameter parameter = m_piping is Pipe ? BuiltInParameter.RBS_PIPE_DIAMETER_PARAM : BuiltInParameter.RBS_CURVE_DIAMETER_PARAM;
            m_piping.get_Parameter(parameter).Set(diameter / 304.8);
        }

        /// <summary>Lays the run from one point to the other, keeping what its ends were joined to; returns it.</summary>
        public T Extend(XYZ startPoint, XYZ endPoint)
        {
            BradaDor.WritePipingLocationCurve(m_piping, startPoint, endPoint);
            m_piping.Document.Regenerate();
            this.Init(m_piping);
            return m_piping;
        }

        /// <summary>Moves the run's end nearest the connector onto it and joins them.</summary>
        public void Extend(Connector connector)
        {
            XYZ far = GetDistanceConnector(connector.Origin).Origin;
            bool startFar = far.IsAlmostEqualTo(m_ConnectorStart.Origin);
            Extend(startFar ? far : connector.Origin, startFar ? connector.Origin : far);
            ConnectCloseConnector(connector);
        }

        /// <summary>Joins the run's end nearest the connector to it.</summary>
        public void ConnectCloseConnector(Connector connector)
        {
            Connector close = GetCloseConnector(connector.Origin);
            if (!close.IsConnectedTo(connector))
            {
                close.ConnectTo(connector);
            }
        }

        /// <summary>
        /// Joins the other run, lying on this one's line, into this one: this run then reaches from its far end
        /// to the other's far end, takes what that end was joined to, and the other is deleted. Refused
        /// (exception) when the facing ends are joined to something.
        /// </summary>
        public bool Combine(T otherPiping)
        {
            Document document = m_piping.Document;
            IList<Connector> facing = GetAppropriateConnector(otherPiping);
            if (facing[0].IsConnected || facing[1].IsConnected)
            {
                throw new Exception("管道需要先删除管件，然后再进行合并");
            }
            HYPiping<T> other = new HYPiping<T>(otherPiping);
            Connector thisFar = facing[0] == m_ConnectorStart.Connector ? m_ConnectorEnd.Connector : m_ConnectorStart.Connector;
            Connector otherFar = facing[1] == other.StartConnector.Connector ? other.EndConnector.Connector : other.StartConnector.Connector;
            List<Connector> joined = new List<Connector>();
            foreach (Connector connector in new[] { thisFar, otherFar })
            {
                foreach (Connector linked in new List<Connector>(ConnectedTo(connector)))
                {
                    connector.DisconnectFrom(linked);
                    joined.Add(linked);
                }
            }
            XYZ start = thisFar.Origin;
            XYZ end = otherFar.Origin;
            document.Delete(otherPiping.Id);
            Extend(start, end);
            foreach (Connector linked in joined)
            {
                GetCloseConnector(linked.Origin).ConnectTo(linked);
            }
            return true;
        }

        private static IEnumerable<Connector> ConnectedTo(Connector connector)
        {
            foreach (Connector linked in connector.AllRefs)
            {
                if (linked.Owner.Id != connector.Owner.Id)
                {
                    yield return linked;
                }
            }
        }

        /// <summary>Puts the tee first among the run type's junctions.</summary>
        public bool ChangeFirstTee(FamilySymbol fs)
        {
            return ChangeFirst(RoutingPreferenceRuleGroupType.Junctions, fs);
        }

        /// <summary>Puts the elbow first among the run type's elbows.</summary>
        public bool ChangeFirstElbow(FamilySymbol fs)
        {
            return ChangeFirst(RoutingPreferenceRuleGroupType.Elbows, fs);
        }

        /// <summary>Puts the transition first among the run type's transitions.</summary>
        public bool ChangeFirstTransition(FamilySymbol fs)
        {
            return ChangeFirst(RoutingPreferenceRuleGroupType.Transitions, fs);
        }

        /// <summary>True when the rule was set (false without a run type or fitting).</summary>
        private bool ChangeFirst(RoutingPreferenceRuleGroupType group, FamilySymbol fs)
        {
            MEPCurveType type = m_piping.Document.GetElement(m_piping.GetTypeId()) as MEPCurveType;
            if (type == null || fs == null)
            {
                return false;
            }
            UnifiedModified.SetRuleFirst(type.RoutingPreferenceManager, group, fs, "");
            return true;
        }

        /// <summary>Whether the run lies along the X axis.</summary>
        public bool IsXAxis()
        {
            return IsAlong(XYZ.BasisX);
        }

        /// <summary>Whether the run lies along the Y axis.</summary>
        public bool IsYAxis()
        {
            return IsAlong(XYZ.BasisY);
        }

        /// <summary>Whether the run is vertical.</summary>
        public bool IsZAxis()
        {
            return IsAlong(XYZ.BasisZ);
        }

        private bool IsAlong(XYZ axis)
        {
            XYZ vector = (m_ConnectorStart.Origin - m_ConnectorEnd.Origin).Normalize();
            return vector.IsAlmostEqualTo(axis) || vector.IsAlmostEqualTo(-axis);
        }

        /// <summary>The angle (0 to π) between the X axis and the run, taken pointing to +Y; a run along X gives 0.</summary>
        public double GetXAxisAngle()
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            XYZ vector = XYZ.BasisX;
            if (Math.Abs(start.Y - end.Y) > 0.0001)
            {
                vector = start.Y > end.Y ? end - start : start - end;
            }
            return vector.AngleTo(XYZ.BasisX);
        }

        /// <summary>Turns the run a quarter turn about its own axis.</summary>
        public void Rotate90()
        {
            Line axis = Line.CreateBound(m_ConnectorStart.Origin, m_ConnectorEnd.Origin);
            ElementTransformUtils.RotateElement(m_piping.Document, m_piping.Id, axis, Math.PI / 2);
        }

        /// <summary>Turns a run that isn't level about its own axis (taken upward) by the angle; a level run stays.</summary>
        public void Rotate(double angle)
        {
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            if (Math.Abs(start.Z - end.Z) > 0.0001)
            {
                Line axis = start.Z < end.Z ? Line.CreateBound(start, end) : Line.CreateBound(end, start);
                axis.MakeUnbound();
                ElementTransformUtils.RotateElement(m_piping.Document, m_piping.Id, axis, angle);
            }
        }
    }

    /// <summary>The system kinds of a piping's connector (GetConnectorPipingSystemType).</summary>
    public class PipingSystemTypes
    {
        public PipeSystemType pipeSystemType = PipeSystemType.UndefinedSystemType;
        public DuctSystemType ductSystemType = DuctSystemType.UndefinedSystemType;
    }

    public partial class HYPipingConnector
    {
        /// <summary>The way the end faces, out of the run.</summary>
        public XYZ Direction
        {
            get { return m_connector.CoordinateSystem.BasisZ; }
        }
    }
}
