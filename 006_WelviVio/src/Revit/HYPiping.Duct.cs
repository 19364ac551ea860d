using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>The section shape of the run, as its start connector gives it.</summary>
        public ConnectorProfileType Shape
        {
            get { return m_ConnectorStart.Connector.Shape; }
        }

        /// <summary>Width of a rectangular or oval run; the diameter of a round one (feet).</summary>
        public double GetWeightOrDiameter()
        {
            return Shape == ConnectorProfileType.Round ? Piping.Diameter : Piping.Width;
        }

        /// <summary>Height of a rectangular or oval run; the diameter of a round one (feet).</summary>
        public double GetHeightOrDiameter()
        {
            return Shape == ConnectorProfileType.Round ? Piping.Diameter : Piping.Height;
        }

        /// <summary>The end connector nearer the point.</summary>
        public Connector GetNearConnectorToPoint(XYZ point)
        {
            return GetCloseConnector(point);
        }

        /// <summary>Whether the point lies within the distance of the run's location curve (between its ends).</summary>
        public bool IsPointOnPipingCurve(XYZ point, double distance)
        {
            return GetLocationCurve().Distance(point) <= distance;
        }
    }
}
