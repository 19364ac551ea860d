/*
 * Lets a pick accept linear MEP runs and their fittings, while picking by reference is always
 * refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道、风管、线管、桥架及其管件
    /// </summary>
    public class LinePipeAndFittingFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Anything LinePipeFilter accepts passes first.
            if (new LinePipeFilter().AllowElement(elem))
            {
                return true;
            }
            // An element without a category gets 0, which matches none of the fitting categories.
            int category = elem.Category == null ? 0 : elem.Category.Id.IntegerValue;
            return elem is FamilyInstance
                && (category == (int)BuiltInCategory.OST_PipeFitting || category == (int)BuiltInCategory.OST_DuctFitting
                    || category == (int)BuiltInCategory.OST_ConduitFitting || category == (int)BuiltInCategory.OST_CableTrayFitting);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
