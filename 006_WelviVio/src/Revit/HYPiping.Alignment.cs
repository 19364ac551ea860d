using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// What 017's duct alignment and duct connection (DetermineTwoDuctsAlignment, ConnectDuctsByFitting) ask of a
    /// piping: whether another runs parallel or at right angles to it (ObmeMex's tests on the two centre lines),
    /// its end nearest a point, and splitting it in two at a point.
    /// </summary>
    public partial class HYPiping<T> where T : MEPCurve
    {
        private XYZ m_selectedPoint;

        /// <summary>The piping as picked at a point.</summary>
        public HYPiping(T piping, XYZ selectedPoint) : this(piping)
        {
            m_selectedPoint = selectedPoint;
        }

        /// <summary>
        /// Splits the piping at the point (projected onto it): it keeps the part from its start to the point, a
        /// copy takes the part from the point to its end along with what that end was joined to. Returns both,
        /// this one first; a point at an end splits nothing and returns null.
        /// </summary>
        public List<T> Separate(XYZ point)
        {
            List<T> result = new List<T> { m_piping };
            Document doc = m_piping.Document;
            XYZ start = m_ConnectorStart.Origin;
            XYZ end = m_ConnectorEnd.Origin;
            XYZ cut = GetProject(point);
            if (cut.IsAlmostEqualTo(start) || cut.IsAlmostEqualTo(end))
            {
                return null;
            }
            Connector endConnector = m_ConnectorEnd.Connector;
            List<Connector> joined = endConnector.AllRefs.Cast<Connector>().Where(c => c.Owner.Id != m_piping.Id).ToList();
            foreach (Connector connector in joined)
            {
                endConnector.DisconnectFrom(connector);
            }
            T copy = doc.GetElement(ElementTransformUtils.CopyElement(doc, m_piping.Id, XYZ.Zero).First()) as T;
            (m_piping.Location as LocationCurve).Curve = Line.CreateBound(start, cut);
            (copy.Location as LocationCurve).Curve = Line.CreateBound(cut, end);
            Connector copyEnd = new HYPiping<T>(copy).GetCloseConnector(end);
            foreach (Connector connector in joined)
            {
                copyEnd.ConnectTo(connector);
            }
            this.Init(m_piping);
            result.Add(copy);
            return result;
        }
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
        /// The end nearest the point, or with bFar the other end (as 022's terminal joins read it: their near and far ends).
        /// </summary>
        public Connector GetCloseConnector(XYZ xyz, bool bFar)
        {
            if (bFar)
            {
                return GetDistanceConnector(xyz);
            }
            return GetCloseConnector(xyz);
        }
    }
}
