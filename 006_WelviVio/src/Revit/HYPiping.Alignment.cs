using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// What 017's duct alignment (DetermineTwoDuctsAlignment) asks of a piping: whether another runs parallel or
    /// at right angles to it (ObmeMex's tests on the two centre lines), and its end nearest a point.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        public bool IsParallel(T otherPiping)
        {
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            ObmeMex obmeMex1 = new ObmeMex(this.StartConnector.Origin, this.EndConnector.Origin);
            ObmeMex obmeMex2 = new ObmeMex(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            return obmeMex1.IsParallel(obmeMex2.Line);
        }

        public bool IsVertical(T otherPiping)
        {
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            ObmeMex obmeMex1 = new ObmeMex(this.StartConnector.Origin, this.EndConnector.Origin);
            ObmeMex obmeMex2 = new ObmeMex(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
            return obmeMex1.IsVertical(obmeMex2.Line);
        }

        /// <summary>
        /// The end nearest the point; with onlyUnconnected, an end already joined to something is passed over
        /// (null when both are). Every caller passes false: the nearest end, as GetCloseConnector(xyz).
        /// </summary>
        public Connector GetCloseConnector(XYZ xyz, bool onlyUnconnected)
        {
            if (!onlyUnconnected)
            {
                return GetCloseConnector(xyz);
            }
            Connector start = m_ConnectorStart.Connector.IsConnected ? null : m_ConnectorStart.Connector;
            Connector end = m_ConnectorEnd.Connector.IsConnected ? null : m_ConnectorEnd.Connector;
            if (start == null || end == null)
            {
                return start ?? end;
            }
            return GetCloseConnector(xyz);
        }
    }
}
