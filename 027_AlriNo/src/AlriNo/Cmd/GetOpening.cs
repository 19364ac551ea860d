/*
 * Revit selection filter that accepts only whole elements whose category id equals one fixed
 * built-in category number, rejecting every sub-element reference.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace AlriNo.Cmd
{
    public class GetOpening : ISelectionFilter
    {
        bool ISelectionFilter.AllowElement(Element elem)
        {
            return elem.Category.Id.IntegerValue == -2000151L;
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            // Returning false means picked faces, edges or points never pass, so only elements
            // accepted by AllowElement count.
            return false;
        }

        public GetOpening()
        {
        }
    }
}
