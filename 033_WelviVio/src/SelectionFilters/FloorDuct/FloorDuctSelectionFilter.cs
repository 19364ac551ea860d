/*
 * Lets a pick accept floors or ducts and reject any other element. AllowReference always returns
 * true, so references are never filtered.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters.FloorDuct
{
    internal class FloorDuctSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Floor || elem is Autodesk.Revit.DB.Mechanical.Duct;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
