using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanviLia
{
    /// <summary>
    /// One closed loop of linked curves, as the loop search hands it back (the curves in loop order).
    /// </summary>
    public class LinkCurve
    {
        public LinkCurve(List<Curve> curveList)
        {
            CurveList = curveList;
        }

        public List<Curve> CurveList { get; }
    }
}
