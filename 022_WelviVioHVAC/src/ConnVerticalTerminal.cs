/*
 * Holds the data for joining a terminal vertically to a duct as plain settable properties: the
 * target duct and its connector, an integer position type, and several Revit XYZ points, with no
 * checks or logic between them.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{
    public class ConnVerticalTerminal
    {
        /// <summary>
        /// Starts at -1 until a caller sets PositionType, and no other value is assigned within
        /// this class.
        /// </summary>
        private int pPositionType = -1;
        private Autodesk.Revit.DB.Mechanical.Duct pConnDuct;
        private Autodesk.Revit.DB.Connector pConnector;
        private XYZ pLocationPoint;
        private XYZ pPointOnDuct;
        private XYZ pPointOnFace;
        private XYZ pTerminalLinePoint;
        /// <summary>
        /// Each property here only reads or writes its backing field, so null or any XYZ is stored
        /// exactly as given.
        /// </summary>
        public XYZ TerminalLinePoint
        {
            get { return pTerminalLinePoint; }
            set { pTerminalLinePoint = value; }
        }
        public Autodesk.Revit.DB.Mechanical.Duct ConnDuct
        {
            get { return pConnDuct; }
            set { pConnDuct = value; }
        }

        public int PositionType
        {
            get { return pPositionType; }
            set { pPositionType = value; }
        }

        public Connector Connector
        {
            get { return pConnector; }
            set { pConnector = value; }
        }

        public XYZ LocationPoint
        {
            get { return pLocationPoint; }
            set { pLocationPoint = value; }
        }

        public XYZ PointOnDuct
        {
            get { return pPointOnDuct; }
            set { pPointOnDuct = value; }
        }
        public XYZ PointOnFace
        {
            get { return pPointOnFace; }
            set { pPointOnFace = value; }
        }

    }
}
