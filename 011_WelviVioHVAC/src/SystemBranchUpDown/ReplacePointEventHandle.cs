using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TelviNex;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Follows the cursor while BranchUpHillCommand asks for the direction a branch moves along
    /// its main run (a PickPoint whose answer the command does not read): the cursor, taken onto
    /// the main run's line, is the centre point; the direction runs from the base point to it.
    /// Used in a using block, like the jigs it is built on.
    /// </summary>
    public class ReplacePointEventHandle : XUiJigBase
    {
        private XYZ m_basePoint;

        public ReplacePointEventHandle(UIDocument uiDoc, Element mainElement) : base(uiDoc)
        {
        }

        /// <summary>The main run's line.</summary>
        public Line DlineMain { get; set; }

        /// <summary>The view the pick is made in.</summary>
        public View Dview { get; set; }

        /// <summary>The point on the main run the move starts from.</summary>
        public void SetBaseDistance(XYZ basePoint)
        {
            m_basePoint = basePoint;
        }

        public XYZ OrginalPoint
        {
            get { return m_basePoint; }
        }

        /// <summary>The last cursor position on the main run's line; null before the cursor moved.</summary>
        public XYZ CenterPoint
        {
            get
            {
                XYZ cursor = m_ptCur.IsEmpty ? null : Client2Revit(m_ptCur);
                if (cursor == null || DlineMain == null)
                {
                    return cursor;
                }
                Line line = DlineMain.Clone() as Line;
                line.MakeUnbound();
                return line.Project(cursor).XYZPoint;
            }
        }

        public XYZ NewDirection
        {
            get
            {
                XYZ center = CenterPoint;
                return center == null || m_basePoint == null ? null : (center - m_basePoint).Normalize();
            }
        }

        public XYZ OvDirection
        {
            get { return DlineMain == null ? null : DlineMain.Direction; }
        }

        public Line NewLine
        {
            get
            {
                XYZ center = CenterPoint;
                return center == null || m_basePoint == null || center.IsAlmostEqualTo(m_basePoint) ? null : Line.CreateBound(m_basePoint, center);
            }
        }
    }
}
