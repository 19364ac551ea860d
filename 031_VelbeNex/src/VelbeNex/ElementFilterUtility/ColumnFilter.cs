/*
 * Selection filter that accepts an element only when its exact type is FamilyInstance and its
 * category is architectural or structural columns; references are never accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    public class ColumnFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            bool bFamilyInstance = typeof(FamilyInstance) == elem.GetType();
            // Casting the category id's integer to BuiltInCategory lets it be compared with the
            // two enum members.
            BuiltInCategory buildInCate = (BuiltInCategory)elem.Category.Id.IntegerValue;
            bool boutCategory = ((BuiltInCategory.OST_Columns == buildInCate) || (BuiltInCategory.OST_StructuralColumns == buildInCate));
            if (bFamilyInstance && boutCategory)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
}
