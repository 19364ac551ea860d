/*
 * Limits interactive picking to duct elements. AllowReference accepts every reference, so only the
 * element's type decides.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters.Duct
{
    internal class DuctSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Autodesk.Revit.DB.Mechanical.Duct;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
