/*
 * Limits interactive picking to walls. Every reference passes, so only the element's type decides.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WallFilters
{
    internal class WallSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Wall;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
