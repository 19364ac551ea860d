/*
 * A tee variant of ConnAlignment that supplies the pre-split alignment from
 * GetAlignmentTeeBeforeSperate.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Public;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public class TeeConnAlignment : ConnAlignment
    {
        public TeeConnAlignment(Document doc) : base(doc)
        {
        }

        /// <summary>
        /// Uses ducts 0 and 2; horizontal is always Horizontal.
        /// </summary>
        public override System.Collections.Generic.List<Alignments> GetAlignmentBeforeSperate(System.Collections.Generic.List<Duct> ducts)
        {
            return base.GetAlignmentTeeBeforeSperate(ducts);
        }


    }
}
