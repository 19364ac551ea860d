/*
 * Restricts interactive Revit picking to floors and plumbing pipes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace FloorPipeFilters
{
    internal class FloorPipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            // Either type passes; any other element, or null, is rejected.
            return e is Floor || e is Autodesk.Revit.DB.Plumbing.Pipe;
        }

        public bool AllowReference(Reference e, XYZ o)
        {
            return true;
        }
    }
}
