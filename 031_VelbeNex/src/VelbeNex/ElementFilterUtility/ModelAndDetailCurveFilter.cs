/*
 * Accepts any element that is a ModelCurve or DetailCurve, subclasses included because it tests
 * with is rather than exact type; references are always rejected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    public class ModelAndDetailCurveFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            bool bT1 = elem is ModelCurve;
            bool bT2 = elem is DetailCurve;
            if ((bT1 || bT2))
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
