using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public partial class HYPiping<T> where T : MEPCurve
    {
        /// <summary>The diameter of the piping (feet); a rectangular or oval duct's equivalent diameter.</summary>
        public double GetDiameter()
        {
            return Piping is Autodesk.Revit.DB.Mechanical.Duct ? GetDuctEQDiameter() : Piping.Diameter;
        }

        /// <summary>The unit direction of the piping, from the start of its location curve to the end.</summary>
        public XYZ PipeVector
        {
            get
            {
                Curve curve = GetLocationCurve();
                return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            }
        }
    }
}
