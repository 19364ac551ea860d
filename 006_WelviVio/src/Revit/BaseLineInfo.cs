/*
 * Plain holder pairing a base line element id with a top level id and an integer direction code.
 * It has no logic, so callers decide what each value means and whether the ids are set.
 */
using Autodesk.Revit.DB;


namespace WelviVio.Revit
{
    public class BaseLineInfo
    {
        private ElementId baseLineId;
        private ElementId topLevelId;
        private int baseLineDirection;

        public ElementId BaseLineID
        {
            get { return baseLineId; }
            set { baseLineId = value; }
        }

        public ElementId TopLevelID
        {
            get { return topLevelId; }
            set { topLevelId = value; }
        }

        public int BaseLineDirection
        {
            get { return baseLineDirection; }
            set { baseLineDirection = value; }
        }
    }
}
