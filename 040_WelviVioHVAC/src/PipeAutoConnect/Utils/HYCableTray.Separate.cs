using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public partial class HYCableTray<T> where T : CableTrayConduitBase
    {
        /// <summary>
        /// Splits the run at the point: this run keeps the part from its start to the point, a copy
        /// takes the part from the point to its end with what that end was joined to. Returns both,
        /// this one first; null, changing nothing, when the point is not inside the run.
        /// </summary>
        public IList<T> Separate(XYZ xyz)
        {
            XYZ start = m_ConnectorStart.Connector.Origin;
            XYZ end = m_ConnectorEnd.Connector.Origin;
            if (!IsPointOnCableTrayCurve(xyz) || xyz.IsAlmostEqualTo(start) || xyz.IsAlmostEqualTo(end))
            {
                return null;
            }
            Document doc = m_cableTray.Document;
            Connector endConnector = m_ConnectorEnd.Connector;
            List<Connector> joined = endConnector.AllRefs.Cast<Connector>().Where(c => c.Owner.Id != m_cableTray.Id).ToList();
            foreach (Connector connector in joined)
            {
                endConnector.DisconnectFrom(connector);
            }
            T copy = doc.GetElement(ElementTransformUtils.CopyElement(doc, m_cableTray.Id, XYZ.Zero).First()) as T;
            (m_cableTray.Location as LocationCurve).Curve = Line.CreateBound(start, xyz);
            (copy.Location as LocationCurve).Curve = Line.CreateBound(xyz, end);
            doc.Regenerate();
            Connector copyEnd = new HYCableTray<T>(copy).GetCloseConnector(end);
            foreach (Connector connector in joined)
            {
                copyEnd.ConnectTo(connector);
            }
            ChangeCableTray(m_cableTray);
            return new List<T> { m_cableTray, copy };
        }
    }
}
