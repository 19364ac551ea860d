/*
 * Restricts interactive Revit picking so that only cable tray elements can be selected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;

namespace CableTrayFilters
{
    internal class CableTrayFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            return e is CableTray;
        }

        public bool AllowReference(Reference e, XYZ o)
        {
            // Every reference passes, so the element type check alone decides what can be picked.
            return true;
        }
    }
}
