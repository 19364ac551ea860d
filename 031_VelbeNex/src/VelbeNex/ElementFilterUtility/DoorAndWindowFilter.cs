/*
 * Accepts family instances, subclasses included because it tests with is, in the doors or windows
 * category. Both methods are explicit ISelectionFilter implementations, reachable only through
 * that interface.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace VelbeNex.ElementFilterUtility
{
    public class DoorAndWindowFilter : ISelectionFilter
    {
        bool ISelectionFilter.AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors		///门属性	
                    || elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows)	///窗属性
                {
                    return true;
                }
            }
            return false;
        }

        bool ISelectionFilter.AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
