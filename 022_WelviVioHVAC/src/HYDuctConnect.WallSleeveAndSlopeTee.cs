using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The two joins HYDuctFittingConnect (012) names beside the F tee; both take its three picks in the F tee's
    /// order (the crossing or branch duct, then the duct on either side).
    /// </summary>
    public partial class HYDuctConnect
    {
        /// <summary>
        /// Wall or coaxial sleeve: the crossing duct and the ducts on either side of the wall joined by the style's
        /// family, as the F tee joins a branch and its two mains.
        /// </summary>
        public FamilyInstance NewWallSleevesFitting(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            return NewTeeFittingF(ducts, xyzs, listName, ref connMSG);
        }

        /// <summary>
        /// Slope tee (the FourW style): the F tee of the three picked ducts; the message comes back, the fitting
        /// through fitting.
        /// </summary>
        public string NewSingleSlopeTeeFittingF(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ConnSelectStyle style, XYZ basePoint, ref FamilyInstance fitting)
        {
            string connMSG = string.Empty;
            fitting = NewTeeFittingF(ducts, xyzs, listName, ref connMSG);
            return connMSG;
        }
    }
}
