/*
 * Limits interactive picking to cable tray elements. AllowReference accepts every reference, so
 * only the element's type decides.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters.CableTray
{
    internal class CableTraySelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Autodesk.Revit.DB.Electrical.CableTray;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
