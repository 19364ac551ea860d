using System;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>Whether the run has a rectangular profile (read from its start connector).</summary>
        public bool IsRect()
        {
            return StartConnector.Connector.Shape == ConnectorProfileType.Rectangular;
        }

        /// <summary>Width of a rectangular or oval run, else its diameter (feet).</summary>
        public double GetWeightOrDiameter()
        {
            return StartConnector.Connector.Shape == ConnectorProfileType.Round ? Piping.Diameter : Piping.Width;
        }

        /// <summary>Height of a rectangular or oval run, else its diameter (feet).</summary>
        public double GetHeightOrDiameter()
        {
            return StartConnector.Connector.Shape == ConnectorProfileType.Round ? Piping.Diameter : Piping.Height;
        }

        /// <summary>
        /// Equivalent diameter (feet): a round run's diameter; for a rectangle a x b the
        /// equal-friction diameter 1.3 (ab)^0.625 / (a + b)^0.25.
        /// </summary>
        public double GetDuctEQDiameter()
        {
            if (StartConnector.Connector.Shape == ConnectorProfileType.Round)
            {
                return Piping.Diameter;
            }
            double a = Piping.Width;
            double b = Piping.Height;
            return 1.3 * Math.Pow(a * b, 0.625) / Math.Pow(a + b, 0.25);
        }

        /// <summary>The run's offset from its reference level (feet).</summary>
        public double GetOffSet()
        {
            return Piping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
        }

        /// <summary>Sets the run's offset from its reference level (feet).</summary>
        public void SetOffSet(double offset)
        {
            Piping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).Set(offset);
        }

        /// <summary>
        /// Whether this run's cross-section is turned 90 degrees against the other's: their width
        /// directions (the connectors' BasisY) are at right angles.
        /// </summary>
        public bool BeRotateDuct(MEPCurve otherPiping)
        {
            XYZ mine = StartConnector.Connector.CoordinateSystem.BasisY;
            XYZ other = new HYPiping<MEPCurve>(otherPiping).StartConnector.Connector.CoordinateSystem.BasisY;
            return Math.Abs(mine.DotProduct(other)) < 0.0001;
        }
    }
}
