/*
 * Holds the data for one mark: the element, whether it is linked, a VercialPipe flag, an ObmeMex
 * line, and two points, PPoint and PPointNew. Every property reads or writes its field directly,
 * with no checks, so null or any value is stored as given.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public class BaseMark
    {
        private XYZ mPPoint;
        private XYZ mPPointNew;
        private ObmeMex mLine;
        private Element mElement;
        /// <summary>
        /// Stays false unless a caller sets it.
        /// </summary>
        private bool mIsLinkedElement;
        private bool mVercialPipe;

        public XYZ PPoint
        {
            get { return mPPoint; }
            set { mPPoint = value; }
        }

        public XYZ PPointNew
        {
            get { return mPPointNew; }
            set { mPPointNew = value; }
        }

        public ObmeMex Line
        {
            get { return mLine; }
            set { mLine = value; }
        }

        public Element element
        {
            get { return mElement; }
            set { mElement = value; }
        }

        public bool IsLinkedElement
        {
            get { return mIsLinkedElement; }
            set { mIsLinkedElement = value; }
        }

        public bool VercialPipe
        {
            get { return mVercialPipe; }
            set { mVercialPipe = value; }
        }
    }
}
