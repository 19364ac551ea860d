/*
 * Limits an interactive pick to family instances in the Generic Model category; AllowReference
 * rejects every reference, so only whole elements can be picked.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace SelectionFilters2
{
    internal class FamilyInstanceSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance && elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
