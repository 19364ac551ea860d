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
    }
}
