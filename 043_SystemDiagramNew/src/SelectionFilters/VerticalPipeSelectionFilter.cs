/*
 * Lets Revit's pick prompt accept only elements that VerticalPipeIsoDiagram.IsVertical accepts,
 * and rejects every reference to a part of an element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters
{
    internal class VerticalPipeSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element a)
        {
            return SystemDiagramNew.VerticalPipeIsoDiagram.IsVertical(a);
        }

        public bool AllowReference(Reference a, XYZ b)
        {
            return false;
        }
    }
}
