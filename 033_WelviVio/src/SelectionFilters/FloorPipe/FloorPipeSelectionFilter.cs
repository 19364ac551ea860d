/*
 * Lets a pick accept floors or pipes and reject any other element. AllowReference always returns
 * true, so references are never filtered.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters.FloorPipe
{
    internal class FloorPipeSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is Floor || elem is Autodesk.Revit.DB.Plumbing.Pipe;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
