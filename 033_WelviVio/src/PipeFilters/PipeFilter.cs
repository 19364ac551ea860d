/*
 * Restricts interactive Revit picking to plumbing pipes only.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;

namespace PipeFilters
{
    internal class PipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element e)
        {
            return e is Pipe;
        }

        public bool AllowReference(Reference e, XYZ o)
        {
            // Any reference is accepted, whatever the picked point.
            return true;
        }
    }
}
