using System.Collections.Generic;
using Autodesk.Revit.DB.Electrical;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public partial class HYCableTrayConnect
    {
        /// <summary>
        /// Set when one of the trays to join is vertical (the angle is then 90°): the join is made
        /// with the vertical fittings.
        /// </summary>
        public bool bIsVertical;

        /// <summary>
        /// Joins two, three or four trays with an elbow, a tee or a cross. Trays in one plan, or a
        /// vertical tray with another, take the plain fittings; trays on different levels are
        /// joined at dAngle (the Has-Level fittings). False for any other count.
        /// </summary>
        public bool NewSomeConnect(IList<CableTray> cableTrays)
        {
            if (cableTrays == null || cableTrays.Count < 2 || cableTrays.Count > 4)
            {
                return false;
            }
            if (cableTrays.Count == 4)
            {
                return NewCrossFitting(cableTrays);
            }
            bool plain = bIsVertical || new HYCableTray<CableTray>(cableTrays[0]).IsSamePlan(cableTrays[1]);
            if (cableTrays.Count == 2)
            {
                return plain ? NewElbowFitting(cableTrays) : NewElbowFittingHasLevel(cableTrays);
            }
            int flag = 0;
            return plain ? NewTeeFitting(cableTrays, ref flag) : NewTeeFittingHasLevel(cableTrays);
        }
    }
}
