/*
 * Wraps a Revit Connector together with its Origin, which is read once in the constructor, so XYZ
 * returns that stored point rather than reading it again.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public class HYConnector
    {
        private XYZ xyz;
        private Connector connector;

        public HYConnector(Connector connector)
        {
            this.connector = connector;
            this.xyz = connector.Origin;
        }


        public XYZ XYZ { get { return xyz; } }
        public Connector Connector { get { return connector; } }
    }
}
