/*
 * Lets a pick accept floors or cable trays and reject any other element. AllowReference always
 * returns true, so references are never filtered.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters.FloorCableTray
{
    internal class FloorCableTraySelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Floor || elem is Autodesk.Revit.DB.Electrical.CableTray;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
