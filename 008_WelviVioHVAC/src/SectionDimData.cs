/*
 * Carries data for one section dimension: the element, its OperatorType, the VercialPipe flag, two
 * ObmeMex lines (Line and LocationLine) and two points, PointPro and PointProNew. Each property
 * reads or writes its field directly with no validation, so null references are stored as given.
 * It matches BaseMark's fields but adds an operator type and a second line.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public class SectionDimData
    {
        private Element mElement;
        private OperatorType mType;
        private bool mVercialPipe;
        private ObmeMex mLine;
        private ObmeMex mLocationLine;
        private XYZ mPointPro;
        private XYZ mPointProNew;

        public Element Element
        {
            get { return mElement; }
            set { mElement = value; }
        }

        public OperatorType Type
        {
            get { return mType; }
            set { mType = value; }
        }

        public bool VercialPipe
        {
            get { return mVercialPipe; }
            set { mVercialPipe = value; }
        }

        public ObmeMex Line
        {
            get { return mLine; }
            set { mLine = value; }
        }

        public ObmeMex LocationLine
        {
            get { return mLocationLine; }
            set { mLocationLine = value; }
        }

        public XYZ PointPro
        {
            get { return mPointPro; }
            set { mPointPro = value; }
        }

        public XYZ PointProNew
        {
            get { return mPointProNew; }
            set { mPointProNew = value; }
        }
    }
}
